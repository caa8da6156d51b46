/*
 * Handles an island button in the mode-selection scene that starts or cancels 1v1 or 3v3
 * matchmaking. Hovering shows the parent's first child, sets the "dao" child's animator to fight
 * and tweens it to unit scale; leaving the island reverses both. Clicks are routed by the
 * GameObject's name. The static ismatch flag and static go overlay are shared by every island, so
 * a join on one island is cancelled by a click on any island. matching() shows, hides or creates
 * the localized matching overlay under the main camera.
 */
using DG.Tweening;
using GameFramework.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;
public class island : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Shared by all islands and reset to false whenever any island is enabled.
    /// </summary>
    private static bool ismatch = false;
    private Vector3 dao;
    private void Start()
    {
        // Remembers the child's original scale so that OnPointerExit can tween back to it after
        // hover scaled it to one.
        dao = transform.FindChild("dao").localScale;
    }
    private void OnEnable()
    {
        ismatch = false;
    }

    public void OnPointerEnter(PointerEventData arg0)
    {
        transform.parent.GetChild(0).gameObject.SetActive(true);
        if (transform.FindChild("dao") != null)
        {
            transform.FindChild("dao").GetComponent<Animator>().SetBool("fight", true);
            transform.FindChild("dao").DOScale(Vector3.one, 0.5f);
        }
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.lazer_directing);
    }

    public void OnPointerExit(PointerEventData arg0)
    {
        transform.parent.GetChild(0).gameObject.SetActive(false);

        if (transform.FindChild("dao") != null)
        {
            transform.FindChild("dao").GetComponent<Animator>().SetBool("fight", false);
            transform.FindChild("dao").DOScale(dao, 0.5f);
        }
    }

    public void OnPointerClick(PointerEventData arg0)
    {
        // Objects with names other than "1v1" and "3v3" ignore clicks.
        if (this.gameObject.name.Equals("1v1"))
        {
            OnClick1V1();
        }
        else if (this.gameObject.name.Equals("3v3"))
        {
            OnClick3V3();
        }
    }
    private void OnClick1V1()
    {

        Avatar avatar = (Avatar)KBEngine.KBEngineApp.app.player();
        // 1v1 needs at least one battle pet, and 3v3 needs three. With fewer, localized text 210
        // is shown and no request is sent.
        if (avatar != null && avatar.BattlePetList.Count < 1)
        {
            Tooltip.Instance.Tip(GameEntry.GetComponent<LocalizationComponent>().Get(210));
            return;
        }
        if (avatar != null)
        {
            if (!ismatch)
            {
                //加入比赛
                avatar.reqJoinMatchs(1);
                matching();
            }
            else
            {
                //退出比赛
                avatar.reqExitMatchs(1);
                avatar.reqExitMatchs(3);
                matching();
            }
            // The flag flips after matching(), so matching reads the state before the click. False
            // means a join was just sent and the overlay is shown; true means an exit was sent and
            // the overlay is hidden.
            ismatch = !ismatch;
            GameEntry.GetComponent<DataNodeComponent>().SetData<VarULong>("BattleMode", 1);

            // The guide flag is raised only from 1v1, and only while guide step 6 is missing from
            // the avatar's Guides.
            if (!avatar.Guides.Contains(6))
            {
                GameEntry.GetComponent<DataNodeComponent>().SetData<VarBool>("Guide", true);
            }
        }
    }

    private void OnClick3V3()
    {

        Avatar avatar = (Avatar)KBEngine.KBEngineApp.app.player();
        if (avatar != null && avatar.BattlePetList.Count < 3)
        {
            Tooltip.Instance.Tip(GameEntry.GetComponent<LocalizationComponent>().Get(210));
            return;
        }
        if (avatar != null)
        {
            if (!ismatch)
            {
                //加入比赛
                avatar.reqJoinMatchs(3);
                matching();
            }
            else
            {
                //退出比赛
                avatar.reqExitMatchs(1);
                avatar.reqExitMatchs(3);
                matching();
            }
            ismatch = !ismatch;
            GameEntry.GetComponent<DataNodeComponent>().SetData<VarULong>("BattleMode", 3);
        }
    }
    private void matching()
    {
        if (ismatch)
        {
            if (go != null)
            {
                go.SetActive(false);
            }

            return;
        }
        // Reuses the existing overlay if there is one; otherwise the overlay prefab is loaded and
        // instantiated.
        if (go != null)
        {
            go.SetActive(true);
        }
        else
        {
            GameObject go1 = null;


            // "matching" is used for Simplified Chinese and "matching-en" for English.
            if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.ChineseSimplified)
                go1 = Resources.Load<GameObject>("matching");
            else if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.English)
                go1 = Resources.Load<GameObject>("matching-en");


            // The overlay is parented to the main camera so it stays in view.
            go = Instantiate(go1, Camera.main.transform);
        }
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_correct);
    }
    private void OnDisable()
    {
        // Because go is static, disabling any island destroys the overlay shared by all of them.
        // The next matching() call then creates a new one.
        Destroy(go);
    }

    static GameObject go;
}
