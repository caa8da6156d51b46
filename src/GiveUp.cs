/*
 * A button bar for pausing, resuming or surrendering a match, reachable through the static
 * instance set in Awake. Start looks up its child buttons by name and wires their clicks. It then
 * hides the confirmation panel and the bar itself, so the bar shows only once other code activates
 * it. Surrender first opens the confirmation panel, and the give-up request goes to the server
 * through the local player's Avatar only from that panel's yes button.
 */
using DG.Tweening;
using GameFramework.Sound;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using Color = UnityEngine.Color;

public class GiveUp : MonoBehaviour
{
    private Button giveup;
    private Button pause;
    private Button resume;
    private GameObject panel;
    private Button yes;
    private Button no;
    public static GiveUp instance;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        giveup = transform.Find("surrender").GetComponent<Button>();
        pause = transform.Find("pause").GetComponent<Button>();
        resume = transform.Find("resume").GetComponent<Button>();
        panel = transform.Find("Panel").gameObject;
        yes = panel.transform.Find("yes").GetComponent<Button>();
        no = panel.transform.Find("no").GetComponent<Button>();

        giveup.onClick.AddListener(() =>
        {
            // The panel opens at half size and grows to full size over a tenth of a second.
            panel.transform.localScale = new Vector3(0.5f, 0.5f,0.5f);
            panel.SetActive(true);
            panel.transform.DOScale(Vector3.one,0.1f);
        });
        
        pause.onClick.AddListener(() =>
        {
            Block.instence.CloseImmediately();
            // Only simplified Chinese and English get a tip; other languages pause without one.
            if(GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
            {
                Tip.tip.showresumetip("游戏已被暂停", "继续");
            }
            else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
            {
                Tip.tip.showresumetip("The game has been paused", "Resume");
            }

            // Every sound group is muted while paused.
            foreach (ISoundGroup soundGroup in GameEntry.GetComponent<SoundComponent>().GetAllSoundGroups())
            {
                soundGroup.Mute = true;
            }
            gameObject.SetActive(false);
        });
        
        resume.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

        yes.onClick.AddListener(() =>
        {
            (KBEngine.KBEngineApp.app.player() as Avatar).reqGiveUP();
            panel.SetActive(false);
            gameObject.SetActive(false);
        });

        no.onClick.AddListener(() =>
        {
            panel.SetActive(false);
        });


        panel.SetActive(false);
        gameObject.SetActive(false);
    }
}
