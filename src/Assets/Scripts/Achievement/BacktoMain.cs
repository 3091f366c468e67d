using UnityEngine;
using UnityEngine.SceneManagement;

public class BacktoMain : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Button handler; the "Main" scene must be in the build settings.
    /// </summary>
    public void Click(){
        SceneManager.LoadScene("Main");
    }

    // Update is called once per frame
    void Update()
    {
    }

}
