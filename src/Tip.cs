using System.Collections;
using GameFramework.Sound;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

/// <summary>
/// Notice in front of the camera with a message and a button. It lives in the launch scene, so it
/// can be shown from any procedure.
/// </summary>
public class Tip : MonoBehaviour
{
    public static Tip tip;

    Text message;
    Text label;
    bool resume;

    void Awake()
    {
        tip = this;
        message = UITools.AddText(transform, "message");
        label = UITools.AddText(transform, "button");
        label.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows text with a button labelled button (no button when it is empty). A time of -1 keeps
    /// the notice up until the button is clicked.
    /// </summary>
    public void showtip(string text, string button, float time)
    {
        show(text, button);
        resume = false;
        if (time > 0)
        {
            StartCoroutine(hide(time));
        }
    }

    /// <summary>
    /// Pause notice: its button resumes the game, opening the view and unmuting the sound again.
    /// </summary>
    public void showresumetip(string text, string button)
    {
        show(text, button);
        resume = true;
    }

    void show(string text, string button)
    {
        transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.5f;
        transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward);
        message.text = text;
        label.text = button;
        label.gameObject.SetActive(!string.IsNullOrEmpty(button));
        gameObject.SetActive(true);
        StopAllCoroutines();
    }

    void onClick()
    {
        if (resume)
        {
            Block.instence.QuickOpen();
            foreach (ISoundGroup soundGroup in GameEntry.GetComponent<SoundComponent>().GetAllSoundGroups())
            {
                soundGroup.Mute = false;
            }
        }
        gameObject.SetActive(false);
    }

    IEnumerator hide(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
