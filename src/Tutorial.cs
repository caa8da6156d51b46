/*
 * Drives a step-by-step tutorial across six move points in the scene, showing and hiding boards,
 * arrows and point markers for whichever step comes next. The completed step numbers come from the
 * avatar's Guides list at start and from each OnSetGuides event afterwards. ChangeProcedure picks
 * the lowest number not yet in that list, and UpdateCallback sets up the scene for it. Per-step
 * handlers hooked onto the points' OnMove events open the next board and, one frame later, report
 * their step through avatar.setNewGuides. Once the next step is past 7, the component removes
 * itself and OnDestroy drops the event subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;
using KBEngine;
using GameFramework.Event;

/// <summary>
/// 新手引导脚本
/// </summary>
public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// 各個引導界面父節點
    /// </summary>
    private Transform guide;
    /// <summary>
    /// 各箭頭父節點
    /// </summary>
    private Transform arrows;
    /// <summary>
    /// 角色屬性
    /// </summary>
    private Avatar avatar;
    /// <summary>
    /// 當前引導步驟
    /// </summary>
    private List<int> procedure;
    /// <summary>
    /// WAD動畫
    /// </summary>
    private GameObject keyboard;
    /// <summary>
    /// 問號等待引導
    /// </summary>
    private GameObject questionMarks;
    /// <summary>
    /// 玩家對象
    /// </summary>
    private Transform player;
    /// <summary>
    /// moveplace數組
    /// </summary>
    MovePlayer[] moveplace = new MovePlayer[6];
    /// <summary>
    /// Order matters here: the guide and arrow parents are found and hidden before the handlers
    /// that index their children are attached, and ChangeProcedure runs last so the first step is
    /// shown on a fully prepared scene.
    /// </summary>
    void Start()
    {
        avatar = KBEngine.KBEngineApp.app.player() as Avatar;
        // Uses the object named Player if present, otherwise PlayerPC; if neither exists this line
        // throws.
        player = GameObject.Find("Player") != null ? GameObject.Find("Player").transform : GameObject.Find("PlayerPC").transform;

        GameObject _3d_ui = GameObject.Find("3d_ui");
        guide = GameObject.Find("Guide").transform;
        hideAllGuides();
        for (int i = 0; i < 6; i++)
        {
            // Each move point is the first child of the first child of one of the first six
            // children of 3d_ui, so index i here is the number used by every moveplace[i] below.
            moveplace[i] = _3d_ui.transform.GetChild(i).GetChild(0).GetComponent<MovePlayer>();
        }

        keyboard = GameObject.Find("Keyboard");
        questionMarks = GameObject.Find("QuestionMarks");
        for (int i = 0; i < questionMarks.transform.childCount; i++)
        {
            questionMarks.transform.GetChild(i).gameObject.SetActive(false);
        }

        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.OnSetGuides, OnSetGuides);

        // Starts from the avatar's recorded step list; OnSetGuides replaces it later.
        procedure = ((Avatar)KBEngine.KBEngineApp.app.player()).Guides;
        arrows = GameObject.Find("Arrows").transform;
        hideAllArrows();

        for (int i = 0; i < moveplace.Length; i++)
        {
            moveplace[i].OnLeave += () =>
            {
                // Leaving any point hides every guide board, including one just opened by a step
                // handler.
                for (int j = 0; j < guide.childCount; j++)
                {
                    guide.GetChild(j).gameObject.SetActive(false);
                }
            };
        }

        // Arriving at a point hides the arrow that leads to it: point 3 uses arrow 0, 5 uses 4, 4
        // uses 1, 0 uses 2 and 1 uses 3.
        moveplace[3].OnMove += () => { arrows.GetChild(0).gameObject.SetActive(false); };
        moveplace[5].OnMove += () => { arrows.GetChild(4).gameObject.SetActive(false); };
        moveplace[4].OnMove += () => { arrows.GetChild(1).gameObject.SetActive(false); };
        moveplace[0].OnMove += () => { arrows.GetChild(2).gameObject.SetActive(false); };
        moveplace[1].OnMove += () => { arrows.GetChild(3).gameObject.SetActive(false); };
        // Arrow 2 comes back when the player leaves point 0, until step 6 appears in the avatar's
        // Guides.
        moveplace[0].OnLeave += () => { if (!avatar.Guides.Contains(6)) arrows.GetChild(2).gameObject.SetActive(true); };

        ChangeProcedure();
    }

    private void OnSetGuides(object sender, GameEventArgs e)
    {
        OnSetGuidesEventArgs guideEventArgs = e as OnSetGuidesEventArgs;
        // The incoming list replaces the old one rather than being merged, so ChangeProcedure
        // works only from the newest set.
        procedure = guideEventArgs.guides;
        ChangeProcedure();
    }

    void OnDestroy()
    {
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.OnSetGuides, OnSetGuides);
    }
    /// <summary>
    /// 引导类型改变
    /// </summary>
    private void ChangeProcedure()
    {
        int p = 0;
        keyboard.SetActive(false);
        // Finds the lowest step not yet in the list: for {0, 1, 3} the loop stops at p = 2, so
        // step 2 runs even though step 3 is recorded; an empty list gives 0.
        for (; procedure.Contains(p); p++){}

		// Every point marker is hidden first, so each step below re-enables only the points it
		// needs.
		foreach (var item in moveplace) {
			item.transform.parent.gameObject.SetActive (false);
		}
        UpdateCallback(p);
    }

    /// <summary>
    /// Each case enables the arrows, points and boards for one step and hooks the handler that
    /// advances it; any step above 7 ends the tutorial.
    /// </summary>
    private void UpdateCallback(int procedure)
    {
        switch (procedure)
        {
            case 0:
                keyboard.SetActive(true);
                break;
            case 1:
                arrows.GetChild(0).gameObject.SetActive(true);
                moveplace[3].transform.parent.gameObject.SetActive(true);
                // Calls the EventTrigger's PointerExit entries directly with a fresh event, as if
                // the pointer had just left the newly shown point.
                moveplace[3].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                // Handlers added in a step remove themselves on first use, and are removed before
                // they are added, so a step replayed by a later server update does not stack calls.
                moveplace[3].OnMove -= OpenEgg;
                moveplace[3].OnMove += OpenEgg;
                break;
            case 2:
                // Point 3 and arrow 0 are shown again only when the player stands on point 5,
                // since ChangeProcedure hid every point.
                if (MovePlayer.nowpos == moveplace[5])
                {
                    moveplace[3].transform.parent.gameObject.SetActive(true);
                    arrows.GetChild(0).gameObject.SetActive(true);
                }
                DetailArrow.Instance.HideALL();
                DetailArrow.Instance.GetArrowByPosition(DetailArrowPosition.cupboard).SetActive(true);
                guide.FindChild("Egg").GetComponent<Board>().TweenClose(false);
                // Closes the Egg board from step 1 and opens the Shop board; BuyPackge then starts
                // the camera wait.
                guide.FindChild("Shop").GetComponent<Board>().TweenOpen(5);
                BuyPackge();
                break;
            case 3:
                if (MovePlayer.nowpos == moveplace[5])
                {
                    moveplace[3].transform.parent.gameObject.SetActive(true);
                    arrows.GetChild(0).gameObject.SetActive(true);
                }
                DetailArrow.Instance.HideALL();
                DetailArrow.Instance.GetArrowByPosition(DetailArrowPosition.table).SetActive(true);
                guide.FindChild("Shop").GetComponent<Board>().TweenClose(false);
                guide.FindChild("Platform").GetComponent<Board>().TweenOpen(5);
                OpenPackge();
                break;
            case 4:
                // Puts the player 1.6 units above point 3, whatever point they were on.
                player.position = moveplace[3].transform.position + Vector3.up * 1.6f;
                moveplace[5].transform.parent.gameObject.SetActive(true);
                moveplace[5].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                arrows.GetChild(4).gameObject.SetActive(true);
                moveplace[5].OnMove -= transfer;
                moveplace[5].OnMove += transfer;
                moveplace[4].OnMove -= Task;
                moveplace[4].OnMove += Task;
                break;
            case 5:
                // Points 4, 5, 3 and 0 are all re-enabled, but only point 0 carries a step
                // handler, JoinMatch.
                moveplace[4].transform.parent.gameObject.SetActive(true);
                moveplace[4].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                moveplace[5].transform.parent.gameObject.SetActive(true);
                moveplace[5].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                moveplace[3].transform.parent.gameObject.SetActive(true);
                moveplace[3].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                arrows.GetChild(2).gameObject.SetActive(true);
                moveplace[0].transform.parent.gameObject.SetActive(true);
                moveplace[0].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                moveplace[0].OnMove -= JoinMatch;
                moveplace[0].OnMove += JoinMatch;
                break;
            case 6:
                // Step 6 only restores four points; no handler is hooked here, and nothing in this
                // class reports step 6.
                moveplace[5].transform.parent.gameObject.SetActive(true);
                moveplace[5].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                moveplace[3].transform.parent.gameObject.SetActive(true);
                moveplace[3].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                moveplace[0].transform.parent.gameObject.SetActive(true);
                moveplace[0].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
                moveplace[4].transform.parent.gameObject.SetActive(true);
                moveplace[4].GetComponent<EventTrigger>().OnPointerExit(new PointerEventData(EventSystem.current));
				break;
            case 7:
                arrows.GetChild(3).gameObject.SetActive(true);
                release();
                moveplace[1].OnMove -= EquipCard;
                moveplace[1].OnMove += EquipCard;
                break;
            default:
                // Question mark 3 is hidden for good here.
                questionMarks.transform.GetChild(3).gameObject.SetActive(false);
                release();
                // Removing the component also runs OnDestroy, which unsubscribes from OnSetGuides.
                Destroy(this);           //指引結束後刪除自身組件
                break;
        }
    }

    /// <summary>
    /// Opens every point except the one the player stands on, and clears Hand on the first three
    /// guide boards.
    /// </summary>
    private void release()
    {
        for (int i = 0; i < moveplace.Length; i++)
        {
            // Example: if nowpos is moveplace[2], parent 2 is hidden and the other five are shown.
            moveplace[i].transform.parent.gameObject.SetActive(moveplace[i] == MovePlayer.nowpos ? false : true);
        }

        for (int i = 0; i < 3; i++)
        {
            guide.GetChild(i).GetComponent<Board>().Hand = null;
        }
    }

    private void Name()
	{
		
	}

    /// <summary>
    /// Runs on reaching point 3 in step 1: hides point 5, opens the Egg board with its egg arrow,
    /// then unhooks itself.
    /// </summary>
    void OpenEgg()
    {
        moveplace[5].transform.parent.gameObject.SetActive(false);
        guide.FindChild("Egg").GetComponent<Board>().TweenOpen(5);
        DetailArrow.Instance.GetArrowByPosition(DetailArrowPosition.egg).SetActive(true);
        moveplace[3].OnMove -= OpenEgg;
    }
    void BuyPackge()
    {
        // The coroutine is started by name so that this StopCoroutine can end an earlier run
        // before a replayed step starts a new one.
        StopCoroutine("waitforbuy");
        StartCoroutine("waitforbuy");
        moveplace[3].OnMove -= BuyPackge;
    }
    void OpenPackge()
    {
        StopCoroutine("waitforopen");
        StartCoroutine("waitforopen");
        moveplace[3].OnMove -= OpenPackge;
    }
    void Task()
    {
        guide.FindChild("Task").GetComponent<Board>().TweenOpen(5);
        // The step is reported one frame after the board opens, through delay.
        StartCoroutine(delay(() =>
        {
            avatar.setNewGuides(4);
        }));
        moveplace[4].OnMove -= Task;
    }
    /// <summary>
    /// Set when the Chest board opens in step 5; CloseChest reads it so the Match board opens only
    /// once.
    /// </summary>
    bool isWaitingForChest = false;
    void JoinMatch()
	{
        guide.FindChild("Chest").GetComponent<Board>().TweenOpen(5);
        isWaitingForChest = true;
        StartCoroutine(delay(() =>
        {
            avatar.setNewGuides(5);
        }));
        moveplace[0].OnMove -= JoinMatch;
    }
	
	void Battle()
	{
    }

    /// <summary>
    /// Step 7 handler on point 1: opens the Config board, reports step 7 on the next frame and
    /// re-enables every point.
    /// </summary>
    void EquipCard()
	{
        guide.FindChild("Config").GetComponent<Board>().TweenOpen(5);
        StartCoroutine(delay(() =>
        {
            avatar.setNewGuides(7);
        }));
        foreach (var item in moveplace)
        {
            item.transform.parent.gameObject.SetActive(true);
        }
        moveplace[1].OnMove -= EquipCard;
    }

    IEnumerator waitforbuy()                                //判断视角是否到商店卡牌区域
    {
        // Polls each frame until the camera's yaw lies from 80 to 140 degrees; a yaw of 100 ends
        // the loop at once, while 200 keeps it waiting.
        while (Camera.main.transform.eulerAngles.y < 80 || Camera.main.transform.eulerAngles.y > 140)
        {
            yield return 0;
        }
        StopCoroutine("waitforbuy");
    }
    IEnumerator waitforopen()                                //判断视角是否到商店卡包区域
    {
        // Same wait as waitforbuy, but for a yaw from 160 to 230 degrees.
        while (Camera.main.transform.eulerAngles.y < 160 || Camera.main.transform.eulerAngles.y > 230)
        {
            yield return 0;
        }
        StopCoroutine("waitforopen");
    }

    /// <summary>
    /// Step 4 handler on point 5: shows point 4 with arrow 1 and shows point 3 again, then unhooks
    /// itself.
    /// </summary>
    void transfer()
    {
        moveplace[4].transform.parent.gameObject.SetActive(true);
        arrows.GetChild(1).gameObject.SetActive(true);
        moveplace[3].transform.parent.gameObject.SetActive(true);
        moveplace[5].OnMove -= transfer;
    }

    void hideAllGuides()
    {
        for (int i = 0; i < guide.childCount; i++)
        {
            guide.GetChild(i).gameObject.SetActive(false);
        }
    }
    void hideAllArrows()
    {
        for (int i = 0; i < arrows.childCount; i++)
        {
            arrows.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Yields one frame, then runs the action.
    /// </summary>
    IEnumerator delay(System.Action action)
    {
        yield return null;
        action();
    }

    public void CloseChest()
    {
        // Only the first call after JoinMatch opens the Match board; later calls do nothing until
        // JoinMatch runs again.
        if (isWaitingForChest)
        {
            guide.FindChild("Match").GetComponent<Board>().TweenOpen(5);
            isWaitingForChest = false;
        }
    }
}
