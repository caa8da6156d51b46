/*
 * Base for FairyGUI windows. InitWindow records a package and component name, which OnInit needs,
 * so InitWindow must come first. OnInit builds that component as the content pane and keeps its
 * GameObject's parent as _root.
 */
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public abstract class FairyGUIBaseWindow : FairyGUI.Window
    {
        protected string _pkgName;
        protected string _resName;
        protected GameObject _root;

        public void InitWindow(string pkgName, string resName)
        {
            _pkgName = pkgName;
            _resName = resName;
        }

        protected override void OnInit()
        {
            base.OnInit();

            this.contentPane = FairyGUI.UIPackage.CreateObject(_pkgName, _resName).asCom;
            _root = this.contentPane.displayObject.gameObject.transform.parent.gameObject;
        }
    }
}
