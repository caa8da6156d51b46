/*
 * Sits on a move point inside a room and teleports the player there. The static nowpos holds the
 * current point. move() fires the old point's OnLeave, waits for block.QuickClose, places the
 * player, and swaps the rooms, walls and shop door. It then fires this point's OnMove, records
 * itself as nowpos, closes the panels and updates the task board. Start collects the rooms and the
 * walls, deactivates itself and registers question-mark handlers through EndTutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KBEngine;
using UnityGameFramework.Runtime;
using FairyGUI;

public class MovePlayer : MonoBehaviour
{

    public delegate void OnMoveEvent();
    public event OnMoveEvent OnMove;
    public event OnMoveEvent OnLeave;

    private GiftAndChest gac;
    private TaskBoard tb;

    GameObject player;
    /// <summary>
    /// 各个房间
    /// </summary>
    public List<GameObject> all;
    /// <summary>
    /// 各个房间的墙
    /// </summary>
    public GameObject[] wall;
    /// <summary>
    /// 当前房间的墙
    /// </summary>
    public GameObject mywall;
    public Door door;
    Block block;
    /// <summary>
    /// Shared by every instance. Each Awake sets it to the point under the grandparent's child at
    /// index 5, so that point counts as the starting position.
    /// </summary>
    public static MovePlayer nowpos;

    private GameObject s10000;

    //问号
    private GameObject questionMarks;
    private Avatar avatar;

    private void Awake()
    {
        nowpos = transform.parent.parent.GetChild(5).GetComponentInChildren<MovePlayer>();
    }

    // Use this for initialization
    void Start()
    {
        // Falls back to "PlayerPC" when no "Player" object exists.
        player = GameObject.Find("Player");
        if (player == null)
        { player = GameObject.Find("PlayerPC"); }

        door = FindObjectOfType<Door>().GetComponent<Door>();
        // Rooms are added in sibling order, so a room's index in all equals its sibling index;
        // EndTutorial's switch depends on this.
        for (int i = 0; i < transform.parent.parent.childCount; i++)
        {
            all.Add(transform.parent.parent.GetChild(i).gameObject);
        }
        gameObject.SetActive(false);

        block = Camera.main.GetComponent<Block>();
        GameObject wallObjects = GameObject.Find("wall");
        wall = new GameObject[wallObjects.transform.childCount];
        for (int i = 0; i < wallObjects.transform.childCount; i++)
        {
            wall[i] = wallObjects.transform.GetChild(i).gameObject;
            // wall children line up with rooms by index, so mywall is the wall of the room holding
            // this point.
            if (i == transform.parent.GetSiblingIndex())
            {
                mywall = wall[i];
            }
        }

        s10000 = GameObject.Find("s10000");
        questionMarks = GameObject.Find("QuestionMarks");

        // This must run after all is filled, because it looks up the parent's index in all. avatar
        // is set afterwards, but the handlers only read it when they fire.
        EndTutorial();

        avatar = KBEngineApp.app.player() as Avatar;
    }

    void Click(object data)
    {
        door.shop_open();
    }


    public void Move()
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.move);
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(move());
    }

    IEnumerator move()
    {
        if (nowpos != null && nowpos.OnLeave != null)
        { nowpos.OnLeave(); }

        // Waits for the number of seconds QuickClose returns before moving the player; QuickOpen
        // follows once the rooms are switched.
        yield return new WaitForSeconds(block.QuickClose());
        Vector3 v = transform.position;
        v.y = 1.6f;
        player.transform.position = v;
        // Every wall is enabled. The shop door opens only when this point's parent is "move_04".
        // Without a Tutorial on s10000, each room is activated with child 0 hidden and child 1
        // shown. wall must have at least as many entries as all.
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].name == "move_04")
            {
                if (transform.parent.name == "move_04")
                { door.shop_open(); }
                else
                { door.shop_close(); }
            }
            if (s10000.GetComponent<Tutorial>() == null)
            {
                all[i].SetActive(true);
                all[i].transform.GetChild(0).gameObject.SetActive(false);
                all[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            wall[i].SetActive(true);
        }

        // The parent of the point just left is reactivated, and this point's parent and wall are
        // turned off.
        nowpos.transform.parent.gameObject.SetActive(true);
        transform.parent.gameObject.SetActive(false);
        mywall.SetActive(false);
        block.QuickOpen();




        // OnMove fires before nowpos is updated, but these handlers belong to this point. The old
        // point's OnLeave already ran at the start of the coroutine.
        if (OnMove != null)
        { OnMove(); }
        nowpos = this;
        ConfigControl.Instance.Close();
        RankControl.Instance.Close();
        // Looked up once from the FairyGUI panel and then kept.
        if (tb == null)
            tb = GameObject.Find("TaskBoardPanel").GetComponent<UIPanel>().ui as TaskBoard;
        if (transform.parent.name == "move_05")
        {

            // The Distance controller is 0 in "move_05" and 1 in every other room.
            tb.Distance.selectedIndex = 0;
        }
        else
        {
            tb.Distance.selectedIndex = 1;
        }
        GiftAndChest.Instance.Leave();

        if (CoinShop.coinshop != null)
            Destroy(CoinShop.coinshop);
    }

    /// <summary>
    /// By the room's index in all, it adds OnMove handlers that show certain question-mark children
    /// once the avatar's Guides count passes a threshold. It also adds OnLeave handlers that hide
    /// them. Room 4, for example, shows child 1 once Guides has five or more entries. Indexes 2 and
    /// 5 and up get no handlers.
    /// </summary>
    private void EndTutorial()
    {
        switch (all.IndexOf(transform.parent.gameObject))
        {
            case 3:
                OnMove += delegate
                {
                    if(avatar.Guides.Count > 2)
                    {
                        questionMarks.transform.GetChild(0).gameObject.SetActive(true);
                        questionMarks.transform.GetChild(5).gameObject.SetActive(true);
                        questionMarks.transform.GetChild(6).gameObject.SetActive(true);
                    }
                };
                OnLeave += delegate
                {
                    questionMarks.transform.GetChild(0).gameObject.SetActive(false);
                    questionMarks.transform.GetChild(5).gameObject.SetActive(false);
                    questionMarks.transform.GetChild(6).gameObject.SetActive(false);
                };
                break;
            case 4:
                OnMove += delegate
                {
                    if (avatar.Guides.Count > 4)
                    {
                        questionMarks.transform.GetChild(1).gameObject.SetActive(true);
                    }
                };
                OnLeave += delegate
                {
                    questionMarks.transform.GetChild(1).gameObject.SetActive(false);
                };
                break;
            case 0:
                OnMove += delegate
                {
                    if (avatar.Guides.Count > 5)
                    {
                        questionMarks.transform.GetChild(2).gameObject.SetActive(true);
                        questionMarks.transform.GetChild(4).gameObject.SetActive(true);
                    }
                };
                OnLeave += delegate
                {
                    questionMarks.transform.GetChild(2).gameObject.SetActive(false);
                    questionMarks.transform.GetChild(4).gameObject.SetActive(false);
                };
                break;
            case 1:
                OnMove += delegate
                {
                    if (avatar.Guides.Count > 7)
                    { questionMarks.transform.GetChild(3).gameObject.SetActive(true); }
                };
                OnLeave += delegate
                {
                    questionMarks.transform.GetChild(3).gameObject.SetActive(false);
                };
                break;
        }
    }

}
