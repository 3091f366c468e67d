/*
 * Menu buttons that each load one named scene and flip the enabled state of the sprite renderer on
 * the object tagged Player, found in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Screen space overlay affect GO to another page

public class Goanotherpage : MonoBehaviour {

    SpriteRenderer player;

    public void Start() {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<SpriteRenderer>();
    }

    public void ToMain(){
        SceneManager.LoadScene("Main");
        // LoadScene completes on a later frame, so the flip happens while the current scene is
        // still loaded; it toggles rather than sets, so the result depends on the current state.
        player.enabled = !player.enabled;
    }

    public void ToAchievement(){
        SceneManager.LoadScene("Achievements");
        player.enabled = !player.enabled;
    }

    public void ToSetting(){
        SceneManager.LoadScene("Settings");
        player.enabled = !player.enabled;
    }

    public void ToLogin(){
        SceneManager.LoadScene("Login");
        player.enabled = !player.enabled;
    }

    public void ToLeaderboard(){
        SceneManager.LoadScene("Leaderboard");
        player.enabled = !player.enabled;
    }
    public void ToUnlockables(){
        SceneManager.LoadScene("Unlockable");
        player.enabled = !player.enabled;
    }
}
