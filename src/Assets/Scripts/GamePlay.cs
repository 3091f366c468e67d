using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions; 
using System.Linq;



/// <summary>
/// Sits on a word Text. It reads the whole word list at Start, and each correct keystroke advances
/// pointer through original_word.
/// </summary>
public class GamePlay : MonoBehaviour
{
    public int pointer = 0;
    private string original_word;
    public GameObject bullet;


    public GameObject canvas;
        
    public GameObject enemy;
    
    private Transform player;

    private string[] words;
    /// <summary>
    /// Static, so it is shared by every word object rather than counted per word.
    /// </summary>
    public static int wordcount;
    public AudioSource source;
    
    void Start()
    {
        
        
        words = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "word_database.txt"));
        
        player = GameObject.FindGameObjectWithTag("Player").transform;
        canvas = GameObject.FindGameObjectWithTag("Canvas");
        
        //load the components that you need from the game obejct 
        if (this.gameObject.GetComponent<Text>().text != "start"){
        original_word = words[Random.Range(0, words.Length)];

        //an array[x] used to generate a random word out of a txt file
        
        //assign a word that we want to display
        this.gameObject.GetComponent<Text>().text = original_word;
        }else{
        original_word = "start";
        }
        pointer = 0;
    }

    void GenerateWord()
    {
        original_word = words[Random.Range(0, words.Length)];
        this.gameObject.GetComponent<Text>().text = original_word;
        pointer = 0;
    }
    
    void CorrectLetter()
    {
        // Example: for "ship" with pointer 1 this gives "<color=yellow>sh</color>ip", because the
        // tail length is 4 - 1 - 1 = 2.
        this.gameObject.GetComponent<Text>().text = "<color=yellow>" + original_word.Substring(0, pointer+1)+ "</color>" + original_word.Substring(pointer + 1, original_word.Length - 1 - pointer);
        //Highlight the letters that you typed in correct with <color=COLOR> whatever text that you typed  </color> <<-- begining to close the tag ,if i remove the slash on the backside it will highlight the rest of the text
        
        //Substring(int startIndex,int length)

        // the group for the color tag <color =?> ? => whatever color that you want 
        
        
        if (pointer == original_word.Length - 1){
            if (original_word == "start"){
                GameManager.gameStarted = true;
                canvas.GetComponent<Animator>().SetBool("gameStart",true);
            }
            else{
                // With no enemy present, pointer stays on the last index, so the next matching key
                // retries the shot.
                if (GameObject.FindGameObjectWithTag("Enemy") != null){
                Shoot(enemy);
                // GenerateWord also resets pointer to 0.
                GenerateWord();
                wordcount++;
                Debug.Log(wordcount);
                if(wordcount >= 1){
                    EarnAchievement("Shot at the first ship","First Blood");
                }
                
                if(wordcount >= 1000){
                    EarnAchievement("1000 Words typed in one round","Fire Finger");
                }
                
                if(wordcount >= 5000){
                    EarnAchievement("5000 Words typed in one round","Why?");
                }
                }
                
            }  
        }
        else{
            pointer++;
        }
        
    }
    void WrongLetter()
    {
        // Any wrong key restarts the word from its first letter.
        pointer = 0;
        this.gameObject.GetComponent<Text>().text = original_word;
        
    }
    void Shoot(GameObject target){
        
        GameObject bulletGO = Instantiate(bullet, player.transform.position, player.rotation);
        bulletGO.GetComponent<HomingBullet>().target = target;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        //check whether a keyboard is pressed
        {
            // Non-character keys leave inputString empty, so they also count as wrong and reset
            // progress.
            if ((Input.inputString == original_word[pointer].ToString()))
            {
                CorrectLetter();
            }
            else
            {
                WrongLetter();
            }
        }   
    }

    
    
    
    
    public void EarnAchievement(string ach_condition,string ach_name){
        // The shared static coroutine runs on this object.
        StartCoroutine(GameManager.CallEarnAchievement(ach_condition,ach_name));
    }
    
}
