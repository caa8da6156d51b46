/*
 * Opens and tracks FairyGUI windows. Start sets the content scale from the design resolution,
 * falling back to the screen size. OpenUIForm loads the listed packages in a coroutine and creates
 * one window of type T per package and resource pair, or shows the one already made. Hide, Show,
 * Get and Dispose use the same key. In editor resource mode, packages are added by name; otherwise
 * each is downloaded as an asset bundle. OnDestroy disposes every window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public class FairyGUIComponent : GameFrameworkComponent
    {
        public UIContentScaler.ScreenMatchMode screenMatchMode;
        public int designResolutionX = -1;
        public int designResolutionY = -1;

        public string uiDirectory = string.Empty;

		/// <summary>
		/// Keyed by the hash code of the "pkgName,resName" string, not the string itself.
		/// </summary>
		private Dictionary<int, FairyGUIBaseWindow> windowLst = new Dictionary<int, FairyGUIBaseWindow>(); 

        void Start()
        {
		    // -1 marks an axis left unset in the inspector.
		    if(designResolutionX == -1)designResolutionX = Screen.width;
            if (designResolutionY == -1) designResolutionY = Screen.height;
            GRoot.inst.SetContentScaleFactor(designResolutionX, designResolutionY, screenMatchMode);
        }

        void OnDestroy()
        {
            foreach (var i in windowLst)
            {
                i.Value.Dispose();
            }
            windowLst.Clear();
        }

        #region 新UI方法

        /// <summary>
        /// Returns at once; the window appears only after its packages finish loading.
        /// </summary>
        public void OpenUIForm<T>(string[] pkgAsset, string pkgName, string resName, object userData) where T : FairyGUIBaseWindow
        {
            StartCoroutine(AsyncOpenForm<T>(pkgAsset, pkgName, resName, userData));
        }

        public void LoadPackages(string[] pkgAsset,Action action=null)
        {
            StartCoroutine(LoadUIPackage(pkgAsset,action));
        }

        IEnumerator LoadUIPackage(string[] pkgAsset, Action action=null)
        {
            if (GameEntry.GetComponent<BaseComponent>().EditorResourceMode)
            {
                for (int i = 0; i < pkgAsset.Length; i++)
                {
                    // A package already registered under this name is skipped, so repeated loads
                    // add nothing.
                    if (UIPackage.GetByName(pkgAsset[i]) == null)
                    {
                        // Passes LoadResource as the loader for the package's resources.
                        UIPackage.AddPackage(pkgAsset[i], LoadResource);
                    }
                }
            }
            else
            {
                for (int i = 0; i < pkgAsset.Length; i++)
                {
                    // For example, a custom path P and package "Task" give "P/ui/task.dat"; the
                    // registry check below still uses the original case.
                    string assetName = string.Format("{0}/ui/{1}.dat", XUtil.GetCustomPath(), pkgAsset[i].ToLower());

                    if (UIPackage.GetByName(pkgAsset[i]) == null)
                    {
                        WWW www = new WWW(assetName);
                        yield return www;
                        // A failed download or an empty bundle ends the whole coroutine, so later
                        // packages are not loaded and the callback is not invoked; the failure is shown.
                        if (!string.IsNullOrEmpty(www.error))
                        {
                            Debug.LogError(string.Format("Can not load UI package '{0}': {1}", assetName, www.error));
                            www.Dispose();
                            yield break;
                        }

                        AssetBundle bundle = www.assetBundle;
                        www.Dispose();
                        if (bundle == null)
                        {
                            Debug.LogError(string.Format("Can not load UI package '{0}': no bundle", assetName));
                            yield break;
                        }
                        UIPackage.AddPackage(bundle);
                    }
                }
            }

            // The callback runs one frame after the last package is added.
            yield return 0;

            if (action != null)
            {
                action();
            }
        }

        IEnumerator AsyncOpenForm<T>(string[] pkgAsset, string pkgName, string resName, object userData) where T : FairyGUIBaseWindow
        {
		    // For example, "Task" and "Main" give the hash of "Task,Main", the same key the other
		    // lookups build.
		    int windowCode = string.Format("{0},{1}", pkgName, resName).GetHashCode();

            if (windowLst.ContainsKey(windowCode))
            {
                windowLst[windowCode].Show();
            }
            else
            {
                //加载ui包
                yield return StartCoroutine(LoadUIPackage(pkgAsset));

                // Opened again while the packages loaded: the first open has made the window.
                if (windowLst.ContainsKey(windowCode))
                {
                    windowLst[windowCode].Show();
                    yield break;
                }

                // A package that failed to load leaves no window to make.
                if (Array.Exists(pkgAsset, pkg => UIPackage.GetByName(pkg) == null))
                {
                    yield break;
                }

                // Created once the load coroutine ends and every package was added.
                FairyGUIBaseWindow baseWindow = (FairyGUIBaseWindow) Activator.CreateInstance(typeof(T));
                baseWindow.InitWindow(pkgName, resName);

                windowLst.Add(windowCode, baseWindow);
                baseWindow.Show();
            }
            yield return null;
        }

        /// <summary>
        /// An unknown pair is ignored.
        /// </summary>
        public void HideUIForm(string pkgName, string resName)
        {
		    int windowCode = string.Format("{0},{1}", pkgName, resName).GetHashCode();

            if (windowLst.ContainsKey(windowCode))
            {
                windowLst[windowCode].Hide();
            }
        }

        public void ShowUIForm(string pkgName, string resName)
        {
		    int windowCode = string.Format("{0},{1}", pkgName, resName).GetHashCode();
            
            if (windowLst.ContainsKey(windowCode))
            {
                windowLst[windowCode].Show();
            }
        }

        public FairyGUIBaseWindow GetUIForm(string pkgName, string resName)
        {
		    int windowCode = string.Format("{0},{1}", pkgName, resName).GetHashCode();
            if (windowLst.ContainsKey(windowCode))
            {
                return windowLst[windowCode];
            }
            else return null;
        }

        /// <summary>
        /// Removes the entry as well, so the next OpenUIForm for this pair builds a new window.
        /// </summary>
        public void Dispose(string pkgName, string resName)
        {
            int windowCode = string.Format("{0},{1}", pkgName, resName).GetHashCode();
            
            if (windowLst.ContainsKey(windowCode))
            {
                windowLst[windowCode].Dispose();
                windowLst.Remove(windowCode);
            }
        }
        #endregion
        
        #region 加载资源事件
        /// <summary>
        /// Returns null for every request.
        /// </summary>
        public UnityEngine.Object LoadResource(string name, string extension, System.Type type)
        {
            return null;
        }
        #endregion
    }
}
