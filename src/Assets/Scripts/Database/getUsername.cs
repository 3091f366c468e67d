/*
 * Greets the player by the name that login stored in Web.thisusername.
 */
using UnityEngine;
using UnityEngine.Networking;
using TMPro;

public class getUsername : MonoBehaviour
{
    public TMP_Text usernametext;
    void Start(){
        usernametext.text = "Hello " + Web.thisusername + "!";
    }
}
