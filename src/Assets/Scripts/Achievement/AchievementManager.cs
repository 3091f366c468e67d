/*
 * Builds the achievement screen and marks the achievements a user has already unlocked. Start
 * first sends a POST for the logged-in user's unlocked list, then creates each achievement. Each
 * one gets a list entry under its category object, is registered by title in achievements and
 * achMapping, and gets a second copy under EarnCanvas. When the server reply arrives in a later
 * frame, each returned title is looked up in achMapping and recolored by ShowAchievement. Category
 * buttons swap the ScrollRect content and toggle the old and new lists through
 * AchievementButton.Click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AchievementManager : MonoBehaviour
{
    public Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
    public Dictionary<string, GameObject> achMapping = new Dictionary<string, GameObject>();
    public GameObject achievementPrefab;
    public Sprite[] sprites;
    public List<string> unlockedAch;
    private AchievementButton activeButton;
    public ScrollRect scrollRect;
    public GameObject achievementMenu;
    public GameObject visualAchievement;

    // Start is called before the first frame update
    void Start()
    {
        // The coroutine runs only up to its first yield here, so the achievements created below
        // are already in achMapping when the reply is handled in a later frame.
        GetUnlockedAchievements(Web.thisusername);
        // Create initial achievements
        activeButton = GameObject.FindGameObjectWithTag("GeneralBt").GetComponent<AchievementButton>();

        CreateAchievement("GeneralCategory", "First Blood", "Shot at the first ship", 1, 0);
        CreateAchievement("GeneralCategory", "First Step", "Earn 10 points in one round", 1, 0);
        CreateAchievement("GeneralCategory", "Halfway there", "Earn 150 points in one round", 1, 0);
        CreateAchievement("GeneralCategory", "Beyond All", "Earn 300 points in one round", 1, 0);
        CreateAchievement("GeneralCategory", "First Round", "Play This game for the first time", 1, 0);
        CreateAchievement("GeneralCategory", "Bigger Please", "Destroy a boss spaceship for the first time in hard mode", 1, 0);
        CreateAchievement("Other", "Stylish!", "Unlock all ship skins", 1, 0);
        CreateAchievement("Other", "Too Easy", "Play on hard for the first time", 1, 0);
        CreateAchievement("Other", "Harder Please", "Earn 100 points on hard", 1, 0);
        CreateAchievement("Other", "Fire Finger", "1000 Words typed in one round", 1, 0);
        CreateAchievement("Other", "Why?", "5000 Words typed in one round", 1, 0);

        // Hide al achievement lists
        foreach (GameObject a in GameObject.FindGameObjectsWithTag("AchievementList"))
        {
            a.SetActive(false);
        }

        // Toggles the general category button once, changing its sprite and its list's visibility
        // from the hidden state set just above.
        activeButton.Click();
    }

    // Update is called once per frame
    void Update()
    {
        // Check for input 'w' for testing
        if (Input.GetKeyDown(KeyCode.W))
        {
            // Show the achievement named 'First Blood'
            ShowAchievement("First Blood");
        }
    }

    public void ShowAchievement(string title)
    {
        Debug.Log(title);
        // Throws KeyNotFoundException for a title that CreateAchievement has not registered, for
        // example a server line that matches no title.
        achMapping[title].GetComponent<AchievementChildren>().title.color = new Color(255, 255, 255);
        achMapping[title].GetComponent<AchievementChildren>().description.color = new Color(255, 255, 255);
    }
    public void GetUnlockedAchievements(string username){
        StartCoroutine(CallUnlockedAchievements(username));
        Debug.Log(username);
    }
    IEnumerator CallUnlockedAchievements(string username){
        WWWForm form = new WWWForm();
        form.AddField("loginUser", username);
        UnityWebRequest www = UnityWebRequest.Post("http://localhost/fuzzy-robot/SelectAchievements.php", form);
        yield return www.SendWebRequest();
        if(www.result != UnityWebRequest.Result.Success){
            Debug.Log(www.error);
        }
        else {
            // The reply is one title per line, and blank pieces, such as the one after a trailing
            // newline, are skipped. Example: a reply of First Blood, newline, First Round, newline
            // adds two titles.
            string[] unlocked = (www.downloadHandler.text.Split("\n"));
            foreach(string a in unlocked){
                if(a != ""){
                    unlockedAch.Add(a);
                }
            }
        }
        // Also runs after a failed request, and then shows only titles already in the list.
        foreach(string a in unlockedAch){
            ShowAchievement(a);
        }
    }

    public IEnumerator HideAchievement(GameObject achievement)
    {
        // Wait 3 seconds then remove it
        yield return new WaitForSeconds(3);
        Destroy(achievement);
    }

    public void CreateAchievement(string parent, string title, string description, int points, int spriteIndex)
    {
        GameObject prefab = Instantiate(achievementPrefab);
        prefab.SetActive(false);
        // Create the achievement object
        Achievement achievement = new Achievement(name, description, points, spriteIndex, prefab);
        // Dictionary.Add throws on a duplicate title, so each title can be created only once. Both
        // maps must be filled before SetAchievementInfo, which reads achievements[title].
        achievements.Add(title, achievement);
        achMapping.Add(title, prefab);

        // Update the UI image and the associated objects
        SetAchievementInfo(parent, prefab, title);

        // A second copy from visualAchievement gets the same text and sprite and is placed under
        // the object named EarnCanvas.
        GameObject visual = Instantiate(visualAchievement);
        achievements[title].achievementRef.SetActive(true);
        SetAchievementInfo("EarnCanvas", visual, title);
    }

    public void SetAchievementInfo(string parent, GameObject achievement, string title)
    {
        // Requires an active scene object with exactly this name, since GameObject.Find returns
        // only active objects.
        achievement.transform.SetParent(GameObject.Find(parent).transform);
        achievement.transform.localScale = new Vector3(1, 1, 1);

        // gets the childrens' components
        achievement.transform.GetChild(0).GetComponent<Text>().text = title;
        achievement.transform.GetChild(1).GetComponent<Text>().text = achievements[title].Description;
        achievement.transform.GetChild(2).GetComponent<Text>().text = achievements[title].Point.ToString();
        achievement.transform.GetChild(3).GetComponent<Image>().sprite = sprites[achievements[title].SpriteIndex];
    }

    public void ChangeCategory(GameObject button)
    {
        AchievementButton current = button.GetComponent<AchievementButton>();

        // changes the current viewing items
        scrollRect.content = current.achievementList.GetComponent<RectTransform>();

        // Hide the content and change the state of the buttons
        current.Click();
        // Clicking both buttons flips the new one on and the old one off. If the active button is
        // passed again, it is toggled twice and ends as it was.
        activeButton.Click();

        activeButton = current;
    }
}
