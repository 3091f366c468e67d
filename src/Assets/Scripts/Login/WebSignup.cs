/*
 * Signup screen logic. Posts the username, gamertag, password and its confirmation, then shows the
 * server's reply. Only when the reply is exactly Signup Success does it chain a second post that
 * creates default settings for the new user.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using System.Threading.Tasks;

public class WebSignup : MonoBehaviour
{
    public TMP_InputField UsernameText;
    public TMP_InputField GamertagText;
    public TMP_InputField PasswordText;
    public TMP_InputField ConfirmPasswordText;
    public TMP_Text Text;

    public void sentuserpass(){
        StartCoroutine(Signup(UsernameText.text, GamertagText.text, PasswordText.text, ConfirmPasswordText.text));
    }

    IEnumerator Signup(string username, string gamertag, string password, string confirmpassword){
        WWWForm form = new WWWForm();
        form.AddField("signupUser", username);
        form.AddField("signupTag", gamertag);
        form.AddField("signupPass", password);
        form.AddField("signupConfpass", confirmpassword);


        UnityWebRequest www = UnityWebRequest.Post("http://localhost/fuzzy-robot/RegisterUser.php", form);
        yield return www.SendWebRequest();
        // A transport or HTTP failure is only logged, leaving the status text unchanged.
        if(www.result != UnityWebRequest.Result.Success){
            Debug.Log(www.error);
        }
        else {
            Debug.Log(www.downloadHandler.text);
            Text.text = www.downloadHandler.text;
            if(Text.text == "Signup Success."){
                // Started from inside the first coroutine, so the settings post always follows the
                // signup reply.
                StartCoroutine(defaultSetting(username, gamertag));
            }
        }
    }

    IEnumerator defaultSetting(string username, string gamertag){
        WWWForm form = new WWWForm();
        form.AddField("signupUser", username);
        form.AddField("signupTag", gamertag);


        UnityWebRequest www = UnityWebRequest.Post("http://localhost/fuzzy-robot/insertSetting.php", form);
        yield return www.SendWebRequest();
        if(www.result != UnityWebRequest.Result.Success){
            Debug.Log(www.error);
        }
        else {
            Debug.Log(www.downloadHandler.text);
            // An empty reply keeps the Signup Success message on screen, and any other reply
            // replaces it.
            if(www.downloadHandler.text != ""){
                Text.text = www.downloadHandler.text;
            }
        }
    }
}
