// Stand-in for FairyGUI: UIPanel, a MonoBehaviour that builds a package component into its own GameObject.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class UIPanel : MonoBehaviour
    {
        internal static List<UIPanel> all = new List<UIPanel>();
        public string packagePath;
        public string packageName;
        public string componentName;
        Container _container;
        GComponent _ui;
        bool _created;

        public Container container
        {
            get
            {
                if (_container == null) { _container = new Container(gameObject); all.Add(this); }
                return _container;
            }
        }

        public GComponent ui
        {
            get
            {
                if (!_created) CreateUI();
                return _ui;
            }
        }

        internal GComponent createdUI => _ui;

        void Start()
        {
            if (!_created) CreateUI();
        }

        void CreateUI()
        {
            _created = true;
            if (!string.IsNullOrEmpty(packagePath) && UIPackage.GetByName(packageName) == null) UIPackage.AddPackage(packagePath);
            if (string.IsNullOrEmpty(packageName) || string.IsNullOrEmpty(componentName)) return;
            _ui = (GComponent)UIPackage.CreateObject(packageName, componentName);
            if (_ui == null) { Debug.LogError("FairyGUI: Cannot create " + componentName + " in " + packageName); return; }
            _ui.displayObject.SetParent(container);
        }

        /// <summary>
        /// An empty body in this stub, so the order is neither stored nor applied; FairyGUI sets it
        /// on the panel and its container.
        /// </summary>
        public void SetSortingOrder(int value, bool apply) { }

        void OnDestroy()
        {
            all.Remove(this);
            _ui?.Dispose();
        }
    }
}
