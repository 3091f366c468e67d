/*
 * When the scene starts, fetches the gamertag leaderboard text with a GET request and shows the
 * raw response. Errors are only logged, and the using block disposes the request afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;

public class getTopTag : MonoBehaviour
{
    public TMP_Text text;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GetText());
    }

    IEnumerator GetText() {
        using (UnityWebRequest www = UnityWebRequest.Get("http://localhost/fuzzy-robot/ReadGamerTagLeaderboard.php")){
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
