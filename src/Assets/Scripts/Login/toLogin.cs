/*
 * Loads the Login scene and destroys the object tagged Player.
 */
using UnityEngine;

public class toLogin : MonoBehaviour
{
    public void goLogin () {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Login");
        Destroy(GameObject.FindGameObjectWithTag("Player"));
    }
}
