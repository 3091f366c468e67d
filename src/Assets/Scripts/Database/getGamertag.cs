/*
 * On start, posts the logged-in username and shows the returned gamertag. It also stores the tag
 * in the static gamertag for other scenes. A failed request is only logged and leaves both
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;

public class getGamertag : MonoBehaviour
{
    public TMP_Text text;
    public static string gamertag;

    private void Start(){
        StartCoroutine(Tag(Web.thisusername));
    }

    IEnumerator Tag(string username){
        WWWForm form = new WWWForm();
        form.AddField("loginUser", username);
        UnityWebRequest www = UnityWebRequest.Post("http://localhost/fuzzy-robot/ReadGamerTag.php", form);
        yield return www.SendWebRequest();
        if(www.result != UnityWebRequest.Result.Success){
            Debug.Log(www.error);
        }
        else{
            // The whole response body is used as the tag.
            text.text = "Your gamertag : #" + www.downloadHandler.text;
            gamertag = www.downloadHandler.text;
        }
    }
}
