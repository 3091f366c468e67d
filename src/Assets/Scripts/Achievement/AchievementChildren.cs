/*
 * Holds references to an achievement entry's title, description and point Text elements.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AchievementChildren : MonoBehaviour
{
    public Text title;
    public Text description;
    public Text point;
}
