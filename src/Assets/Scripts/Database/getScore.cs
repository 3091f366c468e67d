/*
 * When the scene starts, fetches score text with a GET request and puts the whole response into
 * the TMP text. On a network or HTTP error it only logs the error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;

public class getScore : MonoBehaviour
{
    public TMP_Text text;

    void Start(){
        StartCoroutine(GetText());
    }

    IEnumerator GetText() {
        using (UnityWebRequest www = UnityWebRequest.Get("http://localhost/fuzzy-robot/ReadScore.php")){
            yield return www.Send();

            if(www.isNetworkError || www.isHttpError) {
                Debug.Log(www.error);
            }
            else {
                Debug.Log(www.downloadHandler.text);
                text.text = www.downloadHandler.text;
            }
        }
    }
}
