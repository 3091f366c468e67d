using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Category tab button. The sprite it shows also serves as its state: button_unp means its list is
/// showing.
/// </summary>
public class AchievementButton : MonoBehaviour
{
    public GameObject achievementList;
    public Sprite button_unp;
    public Sprite button_np;

    // event functionality
    Image sprite;
    void Awake()
    {
        // Get the image component
        sprite = GetComponent<Image>();
    }

    /// <summary>
    /// Each call flips both the sprite and the list's visibility, so they always change together.
    /// </summary>
    public void Click()
    {
        // Change the button image and hides the corresponding achievement list

        if (sprite.sprite == button_unp)
        {
            // for button images
            sprite.sprite = button_np;
            achievementList.SetActive(false);
        }
        else
        {
            // for button images
            sprite.sprite = button_unp;
            // For achievement category
            achievementList.SetActive(true);
        }
    }
}
