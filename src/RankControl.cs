using FairyGUI;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// The Rank panel at home (Resources Rank, a UIPanel of the Rank package's RankWindow). Open shows
/// it; Close hides it and lets the Match panel take pointer input again.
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
        window.Refresh();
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
