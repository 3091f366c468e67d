/*
 * Loads the scene named Signup when toSignup is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class goSignup : MonoBehaviour
{
    public void toSignup(){
        SceneManager.LoadScene("Signup");
    }
}
