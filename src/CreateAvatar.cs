/*
 * Builds the avatar creation form and sends its name, role index and sex index to the server
 * through the current Account player. A creation request goes out as soon as the form is
 * initialised, before any click.
 */
using FairyGUI;
using System;
using UnityGameFramework.Runtime;
using UnityEngine;
using UnityEngine.UI;
using DateTime = System.DateTime;

public class CreateAvatar :FairyGUIBaseWindow
{
    
    GTextInput m_AvatarNameInput;
    GComboBox m_RoleType;
    GComboBox m_SexBox;
    GButton m_CreateAvatar;
    public CreateAvatar()
    {
     
    }

    //界面注册好之后触发。
    protected override void OnInit()
    {
        base.OnInit();
        m_AvatarNameInput = contentPane.GetChild("n5").asTextInput;
        m_RoleType = contentPane.GetChild("n7").asComboBox;
        m_SexBox = contentPane.GetChild("n9").asComboBox;
        m_CreateAvatar = contentPane.GetChild("n10").asButton;
        m_CreateAvatar.onClick.Add(OnClickCreate);
        // The default name is "/" followed by the current tick count, so each run proposes a
        // different name.
        m_AvatarNameInput.text = $"/{ DateTime.Now.Ticks.ToString()}";
        OnClickCreate(null);
    }

    private void OnClickCreate(EventContext context)
    {
        var name = m_AvatarNameInput.text;
        var type = m_RoleType.selectedIndex;
        var sex = m_SexBox.selectedIndex;
        var acc = (Account)KBEngine.KBEngineApp.app.player();
        // If there is no player entity yet, the request is dropped.
        if (acc != null)
        {
            acc.reqCreateNewAvatar(name, type, sex);
        }
    }
}
