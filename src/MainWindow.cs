/*
 * Matchmaking window that hides itself on init, moves its root far to the side and immediately
 * joins a match queue. Its button then toggles between joining and leaving.
 */
using System;

public class MainWindow :UnityGameFramework.Runtime.FairyGUIBaseWindow
{
    FairyGUI.GTextField m_Tips;
    FairyGUI.GButton m_Matching;
    public MainWindow()
    {

    }

    //界面注册好之后触发。
    protected override void OnInit()
    {
        base.OnInit();
        try
		{
            visible = false;
            Hide();
        }
        catch (Exception)
        {
            throw;
        }

        m_Matching = contentPane.GetChild("n0").asButton;
        m_Tips = contentPane.GetChild("n1").asTextField;
        m_Tips.visible = false;
        m_Matching.onClick.Add(OnClickMatching);
        _root.transform.position = new UnityEngine.Vector3(1000, 0);
        OnClickMatching(null);
    }

    void OnClickMatching (FairyGUI.EventContext context)
	{
		var player = (Avatar) KBEngine.KBEngineApp.app.player ();
		if (player != null)
		{
            // The tips label's visibility is the only record of a pending join, so each click
            // sends the opposite request.
            if (m_Tips.visible)
            {
                m_Tips.visible = false;
                player.reqExitMatchs(3);
            }
            else
            {
                m_Tips.visible = true;
                player.reqJoinMatchs(3);
            }
        }
            

    }

    protected override void OnHide()
    {
        base.OnHide();
        // Hiding clears the tips, so the next click after the window is hidden sends a join again.
        m_Tips.visible = false;
    }

}
