/*
 * Base UI form logic that waits for two independent signals: the framework's OnInit and an
 * InitFinish call that supplies the root GComponent. Whichever signal arrives second calls
 * OnInitFinish with the stored user data, so overrides can rely on both mRootUI and mUserData
 * being set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using DG.Tweening;
using FairyGUI;
using UnityGameFramework.Runtime;
using GameFramework.Resource;
using GameFramework.Event;

using CALMENO;

public class UIWindows : UIFormLogic
{
    protected object mUserData;

    private bool isInit = false;
    private bool isFinish = false;
    protected GComponent mRootUI;

    protected virtual void OnInitFinish(object userData)
    {
    }

    public void InitFinish(GComponent ui)
    {
        isFinish = true;
        mRootUI = ui;
        if (isInit)
        {
            OnInitFinish(mUserData);
        }
    }


    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        isInit = true;
        mUserData = userData;
        if (isFinish)
        {
            OnInitFinish(mUserData);
        }
    }
}
