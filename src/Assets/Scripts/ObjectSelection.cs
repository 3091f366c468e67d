/*
 * Gives form fields keyboard navigation: Tab moves to the next selectable below, Shift+Tab to the
 * one above, and Return invokes the submit button; firstInput is selected at start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ObjectSelection : MonoBehaviour
{
    private EventSystem system;
	
	public Selectable firstInput;
	public Button submitButton;

    // Use this for initialization
    void Start ()
    {
        system = EventSystem.current;

		firstInput.Select();
    }

    // Update is called once per frame
    void Update()
    {
        // The Shift check comes first because plain Tab would also match the later branch; a
        // selected object with a Selectable is needed or the lookup fails.
        if(Input.GetKeyDown(KeyCode.Tab) && Input.GetKey(KeyCode.LeftShift))
        {
            Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();

            if (next != null)
            {
                next.Select();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Tab)) 
        {
            Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (next != null)
            {
                next.Select();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            submitButton.onClick.Invoke();
        }
    }
}
