using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

/// <summary>
/// Small helpers shared by the FairyGUI panels and the world-space UI.
/// </summary>
public static class UITools
{
    static readonly Dictionary<Image, IEnumerator> fills = new Dictionary<Image, IEnumerator>();

    /// <summary>
    /// Enlarges the font by 1/scale and shrinks the field by scale, so the text keeps its size on
    /// screen but is drawn sharper. A null font keeps the current one.
    /// </summary>
    public static void AdjustFormat(this GTextField field, float scale, string font = null)
    {
        TextFormat format = field.textFormat;
        format.size = (int)(format.size / scale);
        if (font != null)
        {
            format.font = font;
        }
        field.textFormat = format;
        field.scale = Vector2.one * scale;
    }

    /// <summary>
    /// Calls onDrop with data on the nearest T at or above the object under the pointer. Returns
    /// false when there is no T there.
    /// </summary>
    public static bool CallOnDrop<T>(object data) where T : GObject
    {
        GObject target = GRoot.inst.touchTarget;
        while (target != null && !(target is T))
        {
            target = target.parent;
        }
        if (target == null)
        {
            return false;
        }
        target.onDrop.Call(data);
        return true;
    }

    /// <summary>
    /// Moves image.fillAmount to value over time seconds; a new call for the same image replaces
    /// the running one.
    /// </summary>
    public static void TweenFillAmount(Image image, float value, float time)
    {
        CoroutineComponent coroutine = GameEntry.GetComponent<CoroutineComponent>();
        IEnumerator running;
        if (fills.TryGetValue(image, out running))
        {
            coroutine.StopCoroutine(running);
        }
        fills[image] = fill(image, value, time);
        coroutine.StartCoroutine(fills[image]);
    }

    static IEnumerator fill(Image image, float value, float time)
    {
        float from = image.fillAmount;
        float start = Time.time;
        while (Time.time - start < time)
        {
            image.fillAmount = Mathf.Lerp(from, value, (Time.time - start) / time);
            yield return null;
        }
        image.fillAmount = value;
        fills.Remove(image);
    }

    /// <summary>
    /// Adds a child object named name holding a UI Text, for the world-space tips and labels.
    /// </summary>
    public static Text AddText(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<Text>();
    }
}
