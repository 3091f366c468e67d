/*
 * Builds the skin selection screen. Start requests the player's unlocked skin names and creates
 * the default skin, and CheckSkins adds the Big Boss and The Legend skins once each when their
 * names arrive. NextOption and BackOption cycle through the available sprites and show the
 * matching info panel; using_skins and SkinNames are appended in the same order, so one
 * selectedSkin index addresses both. PlayGame copies the chosen sprite onto the Player object and
 * loads Main.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class Skinmanager : MonoBehaviour
{
    public List<Sprite> skins = new List<Sprite>();
    public List<Sprite> using_skins = new List<Sprite>();
    public SpriteRenderer sr;
    public Sprite [] sprites;
    /// <summary>
    /// Index into using_skins and SkinNames; 0 is the default skin created in Start.
    /// </summary>
    int selectedSkin = 0;
    public Dictionary<string, Skin> skindict = new Dictionary<string, Skin>();
    private List<string> SkinNames = new List<string>();
    public GameObject Unlock;
    public Dictionary<string, GameObject> skinMapping = new Dictionary<string, GameObject>();
    /// <summary>
    /// Guards so each extra skin is created once; a second CreateSkin with the same title would
    /// throw on the dictionary Add.
    /// </summary>
    bool bigBoss = false, theLegend = false;
    GameObject currObj, player;
    public List <string> unlockedSkin;
    
    // Start is called before the first frame update
    void Start()
    {
        GetUnlockedSkin(Web.thisusername);
        CreateSkin("Normal", "Unseen", "Ship that hasn't been seen for a long time", true, 0);
        // The default sprite is skins[0]; GetUnlockedSkin has only started its request, and the
        // reply arrives on a later frame.
        using_skins.Add(skins[0]);
        currObj = skindict[SkinNames[0]].skinObject;
        skindict[SkinNames[0]].skinObject.SetActive(true);
        player = GameObject.FindGameObjectWithTag("Player");

       
    }

    public void CheckSkins(){
        if(unlockedSkin.Contains("Big Boss") && !bigBoss){
            CreateSkin("Normal", "Big Boss", "Isn't that a boss?", true, 1);
            using_skins.Add(skins[1]);
            bigBoss = true;
        }
        if(unlockedSkin.Contains("The Legend") && !theLegend){
            CreateSkin("Normal", "The Legend", "Legendary ship that never shows up in this space", true, 2);
            using_skins.Add(skins[2]);
            theLegend = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame so the extra skins appear as soon as unlockedSkin gains their names.
        CheckSkins();
    }


    /// <summary>
    /// Expects the prefab's first three children to be the title Text, the description Text and the
    /// preview Image; scale is reset to 1 after reparenting under the object named parent.
    /// </summary>
    public void SetSkinInfo(string parent, GameObject Unlock, string title)
    {
        Unlock.transform.SetParent(GameObject.Find(parent).transform);
        Unlock.transform.localScale = new Vector3(1f,1f,1f);

        Unlock.transform.GetChild(0).GetComponent<Text>().text = title;
        Unlock.transform.GetChild(1).GetComponent<Text>().text = skindict[title].Description;
        Unlock.transform.GetChild(2).GetComponent<Image>().sprite = sprites[skindict[title].SpriteIndex];
    }
    //Source = https://www.youtube.com/watch?v=qpyNc9m6h_o&t=60s

    public void CreateSkin(string parent, string title, string description, bool unlock, int spriteIndex)
    {
        GameObject newUnlock = Instantiate(Unlock, new Vector3(340, 450, 0), Quaternion.identity);
        var newSkin = new Skin(name, description, unlock,spriteIndex,newUnlock);
        newUnlock.SetActive(false);
        skindict.Add(title, newSkin);
        SkinNames.Add(title);
        skinMapping.Add(title, newUnlock);
        Debug.Log("title: "+ title);

        SetSkinInfo(parent, newUnlock, title);
    }

    public void EarnSkin(string title)
    {
        if (skindict[title].EarnSkin() == true)
        {
            GameObject newUnlock = Instantiate(Unlock, new Vector3(0, 0, 0), Quaternion.identity);
            skindict[title].skinRef.SetActive(true);
            SetSkinInfo("EarnCanvas", newUnlock, title);
            newUnlock.SetActive(true);
        }
    }
    public void NextOption()
    {
        currObj.SetActive(false);
        selectedSkin += 1;
        // Wraps forward: with three skins, index 2 becomes 3 and then 0.
        if (selectedSkin == using_skins.Count)
        {
            selectedSkin = 0;
        }

        sr.sprite = using_skins[selectedSkin];
        
        skindict[SkinNames[selectedSkin]].skinObject.SetActive(true);
        currObj = skindict[SkinNames[selectedSkin]].skinObject;

    }

    public void BackOption()
    {
        currObj.SetActive(false);
        selectedSkin -= 1;
        // Wraps backward: index 0 becomes -1 and then Count-1.
        if (selectedSkin < 0)
        {
            selectedSkin = using_skins.Count-1;
        }

        sr.sprite = using_skins[selectedSkin];

        currObj = skindict[SkinNames[selectedSkin]].skinObject;
        skindict[SkinNames[selectedSkin]].skinObject.SetActive(true);
    }
    
    public void PlayGame()
    {
        // The Player object persists across loads, so the sprite set here carries into Main.
        player.GetComponent<SpriteRenderer>().sprite = sr.sprite;
        player.GetComponent<SpriteRenderer>().enabled = true;
        
        SceneManager.LoadScene("Main");
        
    }

    public void GetUnlockedSkin(string username)
    {
        
        StartCoroutine(CallUnlockedSkin(username));
        Debug.Log(username);
        
    }
    IEnumerator CallUnlockedSkin(string username)
    {
        WWWForm userdata = new WWWForm();
        userdata.AddField("loginUser", username);
    

        UnityWebRequest www;
        www = UnityWebRequest.Post("http://localhost/fuzzy-robot/SelectSkin.php", userdata);
        yield return www.SendWebRequest();
        
        if(www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            // Empty lines, such as the one after a trailing newline, are skipped.
            var lines = www.downloadHandler.text.Split("\n");
            foreach (var line in lines){
                //filling in the skins
                if (line != ""){
                    unlockedSkin.Add(line);
                }
            }
        }

        // Runs whether or not the request succeeded; each name in unlockedSkin needs a skinMapping
        // entry, which CheckSkins creates just before ShowSkin looks it up.
        CheckSkins();
        foreach(string skinname in unlockedSkin){
            ShowSkin(skinname);
        }
    }

    public void ShowSkin(string title)
    { 
        Debug.Log(title);
        skinMapping[title].GetComponent<AchievementChildren>().title.color = new Color(255, 255, 255);
        skinMapping[title].GetComponent<AchievementChildren>().description.color = new Color(255, 255, 255);
    }
}
