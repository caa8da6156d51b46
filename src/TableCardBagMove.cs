/*
 * Drag handler for a card bag on the table: on grab it reserves a new entity id for the bag left
 * behind, and on release it either flies the bag into the open area and starts opening it or drops
 * it and restores the desk bag. Target, UserData, ID and Crash come from ItemMoveEvent; UserData
 * is the list the bag's TableEntityLogic received, with the TableWindow at index 0 and the
 * TItemInfos at index 1.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

class TableCardBagMove : ItemMoveEvent
{
    List<object> data;
    TableWindow tw;
    int id;
    int hold_sound;

    protected override void BeginDrag(BaseEventData arg)
    {
        base.BeginDrag(arg);
        Target.transform.Find("EF_UI_Glow_01").gameObject.SetActive(true);

        data = UserData as List<object>;
        tw = data[0] as TableWindow;
        // With more than one bag in the stack a new bag entity is shown at once from the same data
        // under the reserved id; with exactly one, only the id is reserved and the parent's Canvas
        // is hidden until the drop.
        if ((data[1] as TItemInfos).itemCount>1)
        {
            id = LocalEntityId.instence.GetNextLocalEntityId();
            tw.SceneShowCardBag(id, ID);
            GameEntry.GetComponent<EntityComponent>().ShowEntity(id, typeof(TableEntityLogic), "Assets/Model/Packge/jy_wj_Package_01.prefab", "CardBag", data);
        }
        else if((data[1] as TItemInfos).itemCount==1)
        {
            id = LocalEntityId.instence.GetNextLocalEntityId();
            tw.SceneShowCardBag(id, ID);
            transform.parent.FindChild("Canvas").gameObject.SetActive(false);
        }

        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.package_grab);

        // Until the player has guide 3, which FunReceiveOpenCardBag sets, an arrow points to the
        // platform.
        if (!(KBEngine.KBEngineApp.app.player() as Avatar).Guides.Contains(3))
        {
            DetailArrow.Instance.HideALL();
            DetailArrow.Instance.GetArrowByPosition(DetailArrowPosition.platform).SetActive(true);
        }
    }

    #region 拖拽
    protected override void Drag(BaseEventData arg)
    {
        base.Drag(arg);
    }

    protected override void EndDrag(BaseEventData arg)
    {
        base.EndDrag(arg);

        Target.transform.Find("EF_UI_Glow_01").gameObject.SetActive(false);
        HideCardBag();
    }
    #endregion

    #region 工具方法
    void HideCardBag()
    {
        if (Crash)
        {
            transform.LookAt(Target.transform);
            transform.DORotateQuaternion(Target.transform.rotation, 0.5f);
            transform.DOMove(Target.transform.position, 0.5f).OnComplete(OpenCard);
            // Removing the EventTrigger stops further drags once the bag is committed to opening.
            Destroy(GetComponent<EventTrigger>());
        }
        else
        {
            // On a miss the dragged bag is hidden; for a single bag the replacement is only shown
            // now, under the id reserved in BeginDrag.
            tw.SceneHideCardBag(ID);
            if ((data[1] as TItemInfos).itemCount == 1)
            {
                GameEntry.GetComponent<EntityComponent>().ShowEntity(id, typeof(TableEntityLogic), "Assets/Model/Packge/jy_wj_Package_01.prefab", "CardBag", data);
                transform.parent.FindChild("Canvas").gameObject.SetActive(true);
            }
        }
    }

    void OpenCard()
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.package_open);
        tw.SceneOpenCardBag((data[1] as TItemInfos).itemID,ID);
        StartCoroutine(waithide());
        DetailArrow.Instance.HideALL();
    }

    IEnumerator waithide()
    {
        yield return new WaitForSeconds(1);
        tw.SceneHideCardBag(ID);
    }

    #endregion

}
