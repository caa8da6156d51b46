/*
 * Paged grid of the player's skill cards, eight cards to a page, with a property filter, a row of
 * page dots and swipe paging on the touchpad. UpdateList rebuilds the grid from the player's skill
 * list and then resets to the first page. It runs when the filter changes, when the
 * "OnSkillListUpdate" event fires, or when ConfigControl asks. A second controller folds and
 * unfolds the panel and switches the parent's collider to match.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using GameFramework.Fsm;
using GameFramework.Localization;
using CALMENO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class CardList : GComponent
{
    GList cardList;
    GList pageIndex;

    Controller propFilter;

    Controller scroll;

    /// <summary>
    /// Listener for the "onTouchDown" event name on this component. Each dispatch starts one swipe
    /// check.
    /// </summary>
    EventListener onTouchDown;

    IFsm<ConfigControl> iFsm;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        iFsm = GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>();
        cardList = GetChild("cards").asList;

        pageIndex = GetChild("index").asList;

        propFilter = GetController("propFilter");
        propFilter.onChanged.Add(UpdateList);

        scroll = GetController("scroll");
        scroll.onChanged.Add(() =>
        {
            // The parent's collider is enabled only when the panel is unfolded, that is, at any
            // index other than 0.
            displayObject.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = scroll.selectedIndex == 0 ? false : true;
        });

        cardList.scrollPane.onScroll.Add(updatePointer);

        UpdateList();

        onTouchDown = new EventListener(this, "onTouchDown");
        onTouchDown.Add(() =>
        {
            // Runs on the framework's coroutine host, since this UI component is not a
            // MonoBehaviour.
            GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(swipe());

        });

        KBEngine.Event.registerOut("OnSkillListUpdate", this, "UpdateList");
    }

    /// <summary>
    /// Compares the touch position at press and at release. A move longer than 0.3 changes the page
    /// once: moves to the right go back a page and moves to the left go forward.
    /// </summary>
    IEnumerator swipe()
    {
        Vector2 original = GvrController.TouchPos;

        while (true)
        {
            yield return null;
            if(GvrController.ClickButtonDown ||  GvrController.TouchUp || !GvrController.IsTouching)
            {
                
                break;
            }
        }

        Vector2 offset = GvrController.TouchPos - original;
        if (offset.magnitude > 0.3f)
        {
            
            if(offset.x > 0)
            {

                int prev = cardList.scrollPane.currentPageX;
                cardList.scrollPane.currentPageX--;
                // The transition plays only when the page index actually changed after the
                // assignment.
                if (prev!= cardList.scrollPane.currentPageX)
                {
                    GetTransition("right").Play();
                }
                
            }
            else
            {

                int prev = cardList.scrollPane.currentPageX;
                cardList.scrollPane.currentPageX ++;
                if (prev != cardList.scrollPane.currentPageX)
                {
                    GetTransition("left").Play();
                }

            }
        }
        
    }

    public void UpdateList()
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click, null);
        var list = ((Avatar)KBEngine.KBEngineApp.app.player()).SkillList;
        List<TSkillInfos> infos = new List<TSkillInfos>(list.Values);
        // Items return to the pool and are reused by AddItemFromPool below.
        cardList.RemoveChildrenToPool();
        if (propFilter.selectedPage =="All")
        {
            foreach (TSkillInfos info in infos)
            {
                // Skills whose ID equals the first CluthSkill entry of any pet row are left out of
                // the grid.
                if(!GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRpet>().HasDataRow(x=>x.CluthSkill[0]==info.skillID))
                {
                    ((CardItem)cardList.AddItemFromPool()).SkillInfo = info;
                }
                
            }
        }
        else
        {
            foreach (TSkillInfos info in infos)
            {
                // With a filter other than "All", the skill's property name must also equal the
                // selected page name.
                if (!GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRpet>().HasDataRow(x => x.CluthSkill[0] == info.skillID) && info.GetProp()== propFilter.selectedPage)
                {
                    ((CardItem)cardList.AddItemFromPool()).SkillInfo = info;
                }

                
            }
        }
        // With a pet selected outside the shop, cards whose intensity exceeds the pet's value for
        // that property are removed. Looping backwards keeps the indices still to visit valid
        // after each removal.
        if(ConfigControl.Instance.Config.PetInfo!=null && !(iFsm.CurrentState is ShopState))
        {
            for (int i = cardList.numItems - 1; i >= 0; i--)
            {
                CardItem ci = cardList.GetChildAt(i) as CardItem;
                int prop = ConfigControl.Instance.Config.PetInfo.GetPropValueByName(ci.SkillInfo.GetProp());
                if (prop < ci.SkillInfo.GetIntensity())
                {
                    cardList.RemoveChildToPoolAt(i);
                }
            }
        }

        updatePageIndex();
    }

    void updatePageIndex()
    {
        // The page count is the ceiling of items over 8: 17 cards give 3 pages, 16 give 2, and 0
        // give none.
        pageIndex.numItems = cardList.numItems%8 == 0 ? cardList.numItems/8: cardList.numItems / 8 + 1;
        cardList.scrollPane.currentPageX = 0;
        updatePointer();
    }

    void updatePointer()
    {
        // With no pages there is no dot to mark.
        if (pageIndex.numItems == 0)
        {
            return;
        }

        // Clears every dot, then marks the one for the current page.
        for (int i = 0; i < pageIndex.numItems; i++)
        {
            pageIndex.GetChildAt(i).asCom.GetController("pointer").selectedIndex = 0;
        }
        pageIndex.GetChildAt(cardList.scrollPane.currentPageX).asCom.GetController("pointer").selectedIndex = 1;
        
    }


    public void Switch()
    {
        // Cycles through the controller's pages, wrapping back to 0 after the last.
        scroll.selectedIndex = (scroll.selectedIndex + 1) % scroll.pageCount;
    }

    public void Fold()
    {
        scroll.selectedIndex = 0;
    }

    public void Unfold()
    {
        scroll.selectedIndex = 1;
    }

 
    public override void Dispose()
    {
        base.Dispose();
        KBEngine.Event.deregisterOut(this);
    }

}
