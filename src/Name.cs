/*
 * Shows the player's name in a Text and shows it again on each OnNameChange event.
 */
using KBEngine;
using UnityEngine;
using UnityEngine.UI;

public class Name : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Registered by method name; OnDestroy removes the registration.
        KBEngine.Event.registerOut("OnNameChange", this, "showName");
        Avatar avatar = KBEngineApp.app.player() as Avatar;
        string name = avatar.getDefinedProperty("name").ToString();
        GetComponent<Text>().text = name;
        // A name starting with '/' hides the object at start; showName shows it again on any later
        // change.
        if (name[0] == '/')
        {
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    public void showName()
    {
        gameObject.SetActive(true);
        Avatar avatar = KBEngineApp.app.player() as Avatar;
        GetComponent<Text>().text = avatar.getDefinedProperty("name").ToString();
    }
}
