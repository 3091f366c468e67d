/*
 * Opens the results panel by setting its animator's open flag.
 */
using UnityEngine;

public class scoreboard_movement : MonoBehaviour
{
    public GameObject scoreboard_Panel;
    public void OpenPanel()
    {
        scoreboard_Panel.GetComponent<Animator>().SetBool("open",true);
    }
}
