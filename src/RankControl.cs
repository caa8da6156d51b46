using System.Collections.Generic;
using FairyGUI;
using KBEngine;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// The Rank panel at home (Resources Rank, a UIPanel of the Rank package's RankWindow). Open shows
/// it and asks the server for the ranking, whose rows fill the window; Close hides it and lets the Match panel take pointer input again.
/// </summary>
public class RankControl : MonoBehaviour
{
    private static RankControl instance;

    public static RankControl Instance
    {
        get { return instance; }
    }

    RankWindow window;

    void Awake()
    {
        instance = this;
        KBEngine.Event.registerOut("OnRankList", this, "Refresh");
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    void Start()
    {
        window = GetComponentInChildren<UIPanel>().ui as RankWindow;
        gameObject.SetActive(false);
    }

    public void Open()
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.ui_open, null);
        gameObject.SetActive(true);
        (KBEngineApp.app.player() as Avatar).reqRankList();
    }

    void Refresh(List<object> rows)
    {
        window.Refresh(rows);
    }

    public void Close()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.ui_close, null);
        gameObject.SetActive(false);
        GameEntry.GetComponent<EventComponent>().Fire(this, new ClickEventArgs((int)GameEventId.ENABLE_GVR_RAYCASTER));
    }
}
