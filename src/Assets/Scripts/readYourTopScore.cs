/*
 * On start, posts the current gamertag to the score endpoint and writes the raw reply text into
 * the label; on failure only the error is logged and the label keeps its previous text.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

public class readYourTopScore : MonoBehaviour
{
    public TMP_Text text;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GetText(getGamertag.gamertag));

    }

      IEnumerator GetText(string gamertag) {
        WWWForm form = new WWWForm();
        form.AddField("GamerTag",gamertag);
       
        UnityWebRequest www;

        www = UnityWebRequest.Post("http://localhost/fuzzy-robot/ReadYourScore.php", form);

        yield return www.SendWebRequest();
        
        if(www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            
            Debug.Log(www.downloadHandler.text);
            text.text = www.downloadHandler.text;
            

            
            
        }
    }
}
