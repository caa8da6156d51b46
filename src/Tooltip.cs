using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short hint with a title and a text, shown for 3 seconds in front of the camera or at a given
/// pose. A new hint replaces the one on screen.
/// </summary>
public class Tooltip : MonoBehaviour
{
    private static Tooltip instance;

    public static Tooltip Instance
    {
        get { return instance; }
    }

    Text title;
    Text detail;

    void Awake()
    {
        instance = this;
        title = UITools.AddText(transform, "title");
        detail = UITools.AddText(transform, "detail");
        gameObject.SetActive(false);
    }

    public void Tip(string text)
    {
        Tip(string.Empty, text);
    }

    public void Tip(string title, string text)
    {
        Tip(Camera.main.transform.position + Camera.main.transform.forward * 1.5f, Quaternion.LookRotation(Camera.main.transform.forward), title, text);
    }

    public void Tip(Vector3 position, Quaternion rotation, string title, string text)
    {
        transform.position = position;
        transform.rotation = rotation;
        this.title.text = title;
        detail.text = text;
        gameObject.SetActive(true);
        StopCoroutine("display");
        StartCoroutine("display");
    }

    IEnumerator display()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
}
