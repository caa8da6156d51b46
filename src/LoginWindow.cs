using FairyGUI;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Resource;
using GameFramework.ObjectPool;
using System.Text;

public class LoginWindow : FairyGUIBaseWindow
{
    GTextInput m_AccountInput;
    GTextInput m_PassWordInput;
    GButton m_LoginBtn;
    GButton m_RegisterBtn;
    public LoginWindow()
    {

    }

    //界面注册好之后触发。
    protected override void OnInit()
    {
        base.OnInit();
     
        m_AccountInput = contentPane.GetChild("n6").asTextInput;
        m_PassWordInput = contentPane.GetChild("n7").asTextInput;
        m_LoginBtn = contentPane.GetChild("n1").asButton;
        m_RegisterBtn= contentPane.GetChild("n9").asButton;
        m_LoginBtn.onClick.Add(OnClickLoginBtn);
        m_RegisterBtn.onClick.Add(OnClickRegisterBtn);
        // The account is stored under "ACCOUNT". On first run the device's unique ID is used and
        // saved with a random password under "PASSWORD", so later runs sign in to the same account.
        var acc = GameEntry.GetComponent<SettingComponent>().GetString("ACCOUNT");
        if (string.IsNullOrEmpty(acc))
        {
            acc = SystemInfo.deviceUniqueIdentifier;
            GameEntry.GetComponent <SettingComponent>().SetString("ACCOUNT", acc);
            var key = new byte[16];
            System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(key);
            GameEntry.GetComponent<SettingComponent>().SetString("PASSWORD", System.Convert.ToBase64String(key));
        }
        m_AccountInput.text = acc;
        // The password is prefilled so the automatic login below has both fields. An account saved
        // before it had a password of its own was registered with "1111".
        var pwd = GameEntry.GetComponent<SettingComponent>().GetString("PASSWORD");
        m_PassWordInput.text = string.IsNullOrEmpty(pwd) ? "1111" : pwd;
        Debug.LogError("设置唯一标示:" + SystemInfo.deviceUniqueIdentifier);
        OnClickLoginBtn();
    }

 

    void OnClickLoginBtn()
    {
        var appName = "DaydreamClient";
        // Login and createAccount take the same arguments in the same order: account, password,
        // app name as UTF-8 bytes.
        KBEngine.Event.fireIn("login", new object[] { m_AccountInput.text, m_PassWordInput.text, Encoding.UTF8.GetBytes(appName) });
    }

    void OnClickRegisterBtn()
    {
        var appName = "DaydreamClient";
        KBEngine.Event.fireIn("createAccount", new object[] { m_AccountInput.text, m_PassWordInput.text, Encoding.UTF8.GetBytes(appName) });
    }
}
