/*
 * Keeps the static difficulty string, which BlockSpawner reads, in sync with a dropdown, and sends
 * the settings to the server. Start selects the option whose text matches difficulty. FindIndex
 * gives -1 when no option matches.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;



public class DropdownSetting : MonoBehaviour
{
	public TMP_Dropdown dropdown;
	public static string difficulty;

	void Start()
	{
		dropdown.value = dropdown.options.FindIndex(option => option.text == difficulty);
	}

	public void getInputChanged()
	{
		// The option text itself is stored, so its labels decide whether BlockSpawner's Easy,
		// Normal and Hard boss checks match.
		difficulty = dropdown.options[dropdown.value].text;
	}

	public void sendSetting(){
		StartCoroutine(Setting(difficulty, VolumeSetting.Volume, Web.thisusername));
	}


	public static IEnumerator Setting(string difficulty, float audio_volume, string username)
	{
		WWWForm form = new WWWForm();
        form.AddField("Difficulty", difficulty);
        form.AddField("Audio_volume", audio_volume.ToString());
		form.AddField("Username", username);


		UnityWebRequest www = UnityWebRequest.Post("http://localhost/fuzzy-robot/sentSetting.php", form);
        yield return www.SendWebRequest();
        if(www.result != UnityWebRequest.Result.Success){
            Debug.Log(www.error);
        }
        else {
            Debug.Log(www.downloadHandler.text);
        }

	}

	
}
