/*
 * Small FairyGUI window that starts hidden; clicking its child button "n0" asks FairyGUIComponent
 * to open a ShopWindow using the "Shop" and "shop" names.
 */
using GameFramework.Event;
using UnityEngine;
using FairyGUI;
using UnityGameFramework.Runtime;
using CALMENO;
using DG.Tweening;

public class ShopOpen : FairyGUIBaseWindow
{
    GButton m_Open;

    protected override void OnInit()
    {
        base.OnInit();
        Hide();
        m_Open = contentPane.GetChild("n0").asButton;
        m_Open.onClick.Add(OnClickOpenShop);
    }

    private void OnClickOpenShop()
    {
        GameEntry.GetComponent<FairyGUIComponent>().OpenUIForm<ShopWindow>(new string[] { "Shop" }, "Shop", "shop", null);
    }

    void RequestShopList()
    {
    }
}
