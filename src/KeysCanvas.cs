using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Label beside the score chests, shown while a chest is pointed at.
/// </summary>
public class KeysCanvas : MonoBehaviour
{
    Text info;

    void Awake()
    {
        info = UITools.AddText(transform, "info");
    }

    public void DisplayInfo(string text)
    {
        gameObject.SetActive(true);
        info.text = text;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
