// Stand-in for UnityGameFramework's UI forms: UIComponent, UIForm and UIFormLogic (a form's GameObject is built from its asset file).
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityGameFramework.Runtime
{
    public sealed class UIComponent : GameFrameworkComponent
    {
        private sealed class UIFormToOpen
        {
            public int SerialId;
            public string AssetName;
            public string GroupName;
        }

        private readonly List<UIForm> m_UIForms = new List<UIForm>();
        private readonly List<UIFormToOpen> m_UIFormsToOpen = new List<UIFormToOpen>();
        private readonly HashSet<string> m_UIGroups = new HashSet<string>();

        public bool HasUIGroup(string uiGroupName) => m_UIGroups.Contains(uiGroupName);

        /// <summary>
        /// A group that does not exist yet is created here, whereas UnityGameFramework refuses to
        /// open a form into a missing group.
        /// </summary>
        public void OpenUIForm(int serialId, string uiFormAssetName, string uiGroupName)
        {
            m_UIGroups.Add(uiGroupName);
            m_UIFormsToOpen.Add(new UIFormToOpen { SerialId = serialId, AssetName = uiFormAssetName, GroupName = uiGroupName });
        }

        public UIForm GetUIForm(int serialId, string uiGroupName)
        {
            return m_UIForms.Find(f => f.SerialId == serialId && f.UIGroupName == uiGroupName);
        }

        public void CloseUIForm(UIForm uiForm)
        {
            m_UIForms.Remove(uiForm);
            uiForm.Logic.OnClose(null);
            // The form is destroyed here instead of being returned to a pool for reuse, as
            // UnityGameFramework does.
            Object.Destroy(uiForm.gameObject);
        }

        private void Update()
        {
            foreach (UIFormToOpen toOpen in m_UIFormsToOpen.ToArray())
            {
                m_UIFormsToOpen.Remove(toOpen);
                GameObject gameObject = (GameObject)Object.Instantiate(ViewFile.LoadAsset(toOpen.AssetName, typeof(GameObject)), transform);
                UIForm uiForm = gameObject.AddComponent<UIForm>();
                uiForm.SerialId = toOpen.SerialId;
                uiForm.UIGroupName = toOpen.GroupName;
                uiForm.Logic = gameObject.GetComponent<UIFormLogic>();
                m_UIForms.Add(uiForm);
                uiForm.Logic.OnInit(null);
                uiForm.Logic.OnOpen(null);
            }
            foreach (UIForm uiForm in m_UIForms.ToArray())
            {
                if (m_UIForms.Contains(uiForm)) uiForm.Logic.OnUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }
    }

    public sealed class UIForm : MonoBehaviour
    {
        internal int SerialId;
        internal string UIGroupName;
        internal UIFormLogic Logic;
    }

    public abstract class UIFormLogic : MonoBehaviour
    {
        protected internal virtual void OnInit(object userData) { }

        protected internal virtual void OnOpen(object userData)
        {
            gameObject.SetActive(true);
        }

        protected internal virtual void OnClose(object userData)
        {
            gameObject.SetActive(false);
        }

        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds) { }
    }
}
