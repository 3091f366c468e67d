/*
 * Login screen logic. sentuserpass posts the typed username and password and, at the same time,
 * requests that user's saved settings, and the two replies can arrive in either order. The login
 * reply is shown in the status text. A login counts as successful only when that text is exactly
 * Login Success. On success, the username is stored in the static thisusername, which other scenes
 * read, and Main is loaded. The settings reply fills the static difficulty and volume.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class Web : MonoBehaviour
{
    public TMP_InputField UsernameText;
    public TMP_InputField PasswordText;
    public TMP_Text textMeshPro;
    public static string thisusername;

    void Start(){
    }

    public void sentuserpass(){
        StartCoroutine(Login(UsernameText.text, PasswordText.text));
        StartCoroutine(getCurrentSettings(UsernameText.text));
    }

    IEnumerator GetText() {
        using (UnityWebRequest www = UnityWebRequest.Get("http://localhost/fuzzy-robot/Read.php")){
            yield return www.Send();

            if(www.isNetworkError || www.isHttpError) {
                Debug.Log(www.error);
            }
            else {
                Debug.Log(www.downloadHandler.text);
                textMeshPro.text = www.downloadHandler.text;
            }
        }
    }

    IEnumerator getCurrentSettings(string user){
        WWWForm form = new WWWForm();
        form.AddField("loginUser", user);
        UnityWebRequest www = UnityWebRequest.Post("http://localhost/fuzzy-robot/GetCurrentSettings.php", form);
        yield return www.SendWebRequest();
        if(www.result != UnityWebRequest.Result.Success){
            Debug.Log(www.error);
        }
        else {
            Debug.Log(www.downloadHandler.text);
            // Expects the difficulty on the first line and the volume on the second. Example:
            // Normal, newline, 0.5 sets difficulty Normal and volume 0.5. float.Parse throws if
            // the second line is missing or not a number.
            string[] settings = www.downloadHandler.text.Split("\n");
            VolumeSetting.Volume = float.Parse(settings[1]);
            DropdownSetting.difficulty = settings[0];
            Debug.Log(VolumeSetting.Volume);
            Debug.Log(DropdownSetting.difficulty);
        }
    }

    IEnumerator Login(string username, string password){
        WWWForm form = new WWWForm();
        form.AddField("loginUser", username);
        form.AddField("loginPass", password);
        UnityWebRequest www = UnityWebRequest.Post("http://localhost/fuzzy-robot/Sent.php", form);
        yield return www.SendWebRequest();
        if(www.result != UnityWebRequest.Result.Success){
            Debug.Log(www.error);
        }
        else {
            Debug.Log(www.downloadHandler.text);
            textMeshPro.text = www.downloadHandler.text;
            // An exact match is needed, so any extra whitespace in the reply counts as a failure.
            if(textMeshPro.text == "Login Success."){
                thisusername = username;
                UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
            }
        }
    }
}
