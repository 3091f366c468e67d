/*
 * Loads the scene named Login when SignuptoLogin is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SIgnuptoLogin : MonoBehaviour
{
    public void SignuptoLogin(){
        SceneManager.LoadScene("Login");
    }
}
