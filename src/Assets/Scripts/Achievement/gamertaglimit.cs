using UnityEngine;
using TMPro;

public class gamertaglimit : MonoBehaviour
{
    public TMP_InputField mainInputField;

    // Start is called before the first frame update
    void Start()
    {
        // Caps gamertag input at five characters, set before the first frame update.
        mainInputField.characterLimit = 5;
    }
}
