using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Both Unity callbacks below are empty, so this component does nothing at runtime.
/// </summary>
public class GetInputLoginScreen : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    void Update()
    {
    }


}
