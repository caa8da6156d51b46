using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Label beside the score chests; the text goes to the Text on this object or a child.
/// </summary>
public class KeysCanvas : MonoBehaviour
{
    public void DisplayInfo(string info)
    {
        GetComponentInChildren<Text>(true).text = info;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
