/*
 * A scene-wide singleton that runs the quest-replacement drag started by AvailableTask. It shows a
 * CloseScroll instance one unit in front of this object, keeps it there facing the laser every
 * frame, and acts on button release. Releasing over the dragged card cancels the drag; releasing
 * anywhere else asks the server to replace the quest.
 */
using CALMENO;
using FairyGUI;
using GameFramework.Resource;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class TaskAgent : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken instance is the one cards reach.
    /// </summary>
    public static TaskAgent Agent;
    private Avatar player;
    private AvailableTask pointer;
    private TQuestInfo questInfo;
    private GameObject closeScroll;
    private Dictionary<string, Text> texts;

    private void Awake()
    {
        Agent = this;
    }

    void Start()
    {
        player = KBEngine.KBEngineApp.app.player() as Avatar;
        var asset = Resources.Load("CloseScroll");
        // The Resources prefab is instantiated under the "agent" object and kept hidden until a
        // drag begins.
        closeScroll = Instantiate(asset, GameObject.Find("agent").transform) as GameObject;
        closeScroll.SetActive(false);
        texts = new Dictionary<string, Text>();
    }

    /// <summary>
    /// Stores the quest and the card that the onDrag coroutine reads. A second call before release
    /// overwrites both fields.
    /// </summary>
    public void BeginDrag(TQuestInfo info, AvailableTask reference)
    {
        questInfo = info;
        pointer = reference;
        StartCoroutine(onDrag());
    }

    private IEnumerator onDrag()
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.task_hold);
        closeScroll.transform.position = transform.position + transform.forward;
        closeScroll.transform.LookAt(HandleInput.Laser.position);
        closeScroll.SetActive(true);

        while (true)
        {
            yield return null;
            closeScroll.transform.position = transform.position + transform.forward;
            closeScroll.transform.LookAt(HandleInput.Laser.position);
            if (GvrController.ClickButtonUp)
            {
                // A release counts as a cancel only when the touch target is the dragged card or a
                // descendant of it. A release over nothing or over any other object triggers the
                // replacement request.
                if (GRoot.inst.touchTarget != null&&isClickUpOnBefore())
                {
                    pointer.Cancel();
                    GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.task_return);
                }
                else
                {
                    player.reqReplaceQuest(questInfo.QuestID);
                    GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.task_replace);
                }
                break;
            }
        }

        closeScroll.SetActive(false);
        // Only the quest is cleared; pointer keeps the last card.
        questInfo = null;
    }

    public void BeginTouch(TQuestInfo info)
    {

    }

    /// <summary>
    /// Walks up the parent chain from the current touch target, looking for the dragged card.
    /// </summary>
    private bool isClickUpOnBefore()
    {
        for (var gobj = GRoot.inst.touchTarget; gobj != null; gobj = gobj.parent)
        {
            if (gobj == pointer)
                return true;
        }
        return false;
    }
}
