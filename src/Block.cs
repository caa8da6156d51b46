using System.Collections;
using UnityEngine;

/// <summary>
/// Fade of the view on the main camera: Close darkens it, Open clears it. The shade object is
/// active while the view is not fully clear.
/// </summary>
public class Block : MonoBehaviour
{
    public static Block instence;

    GameObject shade;
    float alpha;

    void Awake()
    {
        instence = this;
        shade = new GameObject("block");
        shade.transform.SetParent(transform, false);
        shade.SetActive(false);
    }

    public void Open()
    {
        fade(0, 1f);
    }

    /// <summary>
    /// Returns how long the fade takes, so callers can wait for the dark view.
    /// </summary>
    public float Close()
    {
        return fade(1, 1f);
    }

    public void QuickOpen()
    {
        fade(0, 0.3f);
    }

    public float QuickClose()
    {
        return fade(1, 0.3f);
    }

    public void CloseImmediately()
    {
        StopAllCoroutines();
        set(1);
    }

    float fade(float to, float time)
    {
        StopAllCoroutines();
        StartCoroutine(fading(to, time));
        return time;
    }

    IEnumerator fading(float to, float time)
    {
        float from = alpha;
        float start = Time.time;
        while (Time.time - start < time)
        {
            set(Mathf.Lerp(from, to, (Time.time - start) / time));
            yield return null;
        }
        set(to);
    }

    void set(float value)
    {
        alpha = value;
        shade.SetActive(alpha > 0);
    }
}
