/*
 * Shows the current getGamertag.gamertag in a label at start.
 */
using UnityEngine;
using TMPro;

public class getLocalGamerTag : MonoBehaviour
{
    public TMP_Text m_Text;
    void Start()
    {
        m_Text.text = "Your gamertag : " + getGamertag.gamertag;
        
    }
}
