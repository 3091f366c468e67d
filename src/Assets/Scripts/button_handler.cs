/*
 * Scene-switching handlers: RestartGame reloads the active scene by its build index, and the
 * others load Settings or Main by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//just standard button handlers
public class button_handler : MonoBehaviour
{
    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void Settings()
    {
        SceneManager.LoadScene("Settings");
    }
    public void MainMenu()
    {
        SceneManager.LoadScene("Main");
    }
}
