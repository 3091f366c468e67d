/*
 * Ends a round and reports it to a server. updateScore adds points to a running total shown on the
 * scoreboard text. gameEnd copies that text onto the final score panel and posts the score with a
 * local timestamp. It then posts each achievement or unlockable whose score or
 * DropdownSetting.difficulty condition is met, and after two seconds opens the results panel and
 * hides the in-game texts. Each request runs as its own coroutine with no order among them, and
 * the server reply is only logged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Collections;
using TMPro;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static so GamePlay can set it true when "start" is typed; initResultsPage clears it again at
    /// the end of a round.
    /// </summary>
    public static bool gameStarted = false;
    public GameObject final_score_panel;
    public Text scoreboard;
    public Text word;
    public Text next_word;
    public ScorePanel_Child[] arrayScoreChild;
    private int score;
    private AudioSource audioSource;
    /// <summary>
    /// Adds a delta (HomingBullet sends 1 per ship and 20 per boss), refreshes the scoreboard text
    /// and plays the sound cached in Awake.
    /// </summary>
    public void updateScore(int toUpdate){
        score += toUpdate;
        scoreboard.text = score.ToString();
        audioSource.Play();
        
    }
    
    public void gameEnd(){
        
        audioSource.Play();
        BlockSpawner.bossAlive = false;
        // The true argument includes inactive children, since the panel may still be hidden;
        // indices 2 and 4 depend on the hierarchy order of the ScorePanel_Child objects under the
        // panel.
        arrayScoreChild = final_score_panel.transform.GetComponentsInChildren<ScorePanel_Child>(true);
    
        arrayScoreChild[2].GetComponent<Text>().text = scoreboard.text;
        string datetime = DateTime.UtcNow.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        // The score sent is parsed back from the text just copied, so it matches the displayed
        // total.
        StartCoroutine(sendScore(Int32.Parse(arrayScoreChild[2].GetComponent<Text>().text),datetime));
        
        arrayScoreChild[4].GetComponent<Text>().text = scoreboard.text;
        // The conditions are independent ifs, so every threshold that is met posts. A score of 160
        // on Hard starts five achievement requests plus The Legend unlockable, and score >= 0
        // holds for any non-negative total.
        if(score >= 0){
            EarnAchievement("Play This game for the first time.","First Round");
        }

        if(score >= 10){
            EarnAchievement("score >= 10","First Step");
        }

        if(score >= 100 && DropdownSetting.difficulty == "Hard"){
            EarnAchievement("score >= 100", "Harder Please");
            EarnUnlockables("score >= 100 && Hard", "The Legend");
        }

        if(score >= 150){
            EarnAchievement("score >= 150","Halfway there");
        }

        if(score >= 300){
            EarnAchievement("score >= 300","Beyond All");
        }

        if (DropdownSetting.difficulty == "Hard"){
            EarnAchievement("Play on hard for the first time", "Too Easy");
        }
        
        // Started last, so the results panel opens two seconds after the requests start, not after
        // they finish.
        StartCoroutine(initResultsPage());
    }
    IEnumerator initResultsPage(){
        yield return new WaitForSeconds(2);
        final_score_panel.GetComponent<scoreboard_movement>().OpenPanel();
        scoreboard.gameObject.SetActive(false);
        word.gameObject.SetActive(false);
        next_word.gameObject.SetActive(false);
        gameStarted = false;
    }
    IEnumerator sendScore(int score,string datetime)
    {
        
        WWWForm score_form = new WWWForm();
        score_form.AddField("Score",score);
        score_form.AddField("DateTime",datetime);
        score_form.AddField("Username",Web.thisusername);
        score_form.AddField("GamerTag",getGamertag.gamertag);

        UnityWebRequest www;
        www = UnityWebRequest.Post("http://localhost/fuzzy-robot/sentScore.php", score_form);
        yield return www.SendWebRequest();
        
        if(www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(score);
            Debug.Log(datetime);
            Debug.Log(Web.thisusername);
            Debug.Log(getGamertag.gamertag);
            Debug.Log(www.downloadHandler.text);
        }
    }




    public void EarnAchievement(string ach_condition,string ach_name){
        StartCoroutine(CallEarnAchievement(ach_condition,ach_name));
    }
    
    /// <summary>
    /// Static so GamePlay can run the same request on its own component through StartCoroutine; the
    /// form sends the name, the condition text, Web.thisusername and getGamertag.gamertag.
    /// </summary>
    public static IEnumerator CallEarnAchievement(string ach_condition,string ach_name)
    {
        
        Debug.Log(Web.thisusername);
        Debug.Log(getGamertag.gamertag);

        WWWForm form = new WWWForm();
        form.AddField("ach_name", ach_name);
        form.AddField("ach_condition",ach_condition);
        form.AddField("username",Web.thisusername);
        form.AddField("gamertag",getGamertag.gamertag);
        

        UnityWebRequest www;

        www = UnityWebRequest.Post("http://localhost/fuzzy-robot/EarnAchievement.php", form);

        yield return www.SendWebRequest();
        
        if(www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            
            Debug.Log(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// Same pattern as EarnAchievement, but it posts to the unlockables endpoint with unl_ field
    /// names.
    /// </summary>
    public void EarnUnlockables(string unl_condition,string unl_name){
        StartCoroutine(CallUnlock(unl_condition,unl_name));
    }
    
    public static IEnumerator CallUnlock(string unl_condition,string unl_name)
    {
        WWWForm form = new WWWForm();
        form.AddField("unl_name", unl_name);
        form.AddField("unl_condition",unl_condition);
        form.AddField("username",Web.thisusername);
        form.AddField("gamertag",getGamertag.gamertag);
        
        UnityWebRequest www;

        www = UnityWebRequest.Post("http://localhost/fuzzy-robot/UnlockUnlockables.php", form);

        yield return www.SendWebRequest();
        
        if(www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
        }
    }
    
    
    
    /// <summary>
    /// Caches the AudioSource in Awake so it is ready before any updateScore or gameEnd call plays
    /// it.
    /// </summary>
    void Awake(){
        audioSource = GetComponent<AudioSource>();
    }
    
    

}
