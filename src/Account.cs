/*
 * Handles avatar selection for a logged-in account. On init it asks the base entity for the avatar
 * list. The reply either opens the create-avatar panel or selects an avatar by dbid. Creation and
 * selection go to the base as remote calls.
 */
using System;
using System.Collections.Generic;
using KBEngine;
using UnityGameFramework.Runtime;

public class Account : GameObj
{
    public override void __init__()
    {
        base.__init__();
        baseCall("reqAvatarList");
    }

    // With no avatar yet the player makes one; the server then enters the game with it.
    public void onReqAvatarList(Dictionary<string, Object> infos)
    {
        var avatars = (List<Object>)infos["values"];
        if (avatars.Count == 0)
        {
            GameEntry.GetComponent<FairyGUIComponent>().OpenUIForm<CreateAvatar>(new string[] { "panel_createavatar" }, "panel_createavatar", "main", null);
            return;
        }
        // Only the first entry is used: each entry is a dictionary, and its dbid is cast to UInt64
        // and sent to selectAvatarGame.
        selectAvatarGame((UInt64)((Dictionary<string, Object>)avatars[0])["dbid"]);
    }

    public void reqCreateNewAvatar(string name, int type, int sex)
    {
        baseCall("reqCreateNewAvatar", name, type, sex);
    }

    public void selectAvatarGame(UInt64 dbid)
    {
        baseCall("selectAvatarGame", dbid);
    }
}
