using UnityEngine;
using TMPro;

public class PasswordField : MonoBehaviour
{
    public TMP_InputField password;
    // Start is called before the first frame update
    void Start()

    {

    // Masks the input at runtime, whatever the inspector setting says.
    password.contentType = TMP_InputField.ContentType.Password;
        
    }
}
