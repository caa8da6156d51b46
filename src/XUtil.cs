/*
 * Static helpers that turn config text into values and load scenes. The parsers split on tabs,
 * ';', '$' and '#', and they mostly turn conversion failures into defaults or skipped entries
 * instead of exceptions. Scene loading keeps the current scene name and one success callback per
 * scene name in static state. Init must subscribe the handlers first, because only they set the
 * current name and clear pending callbacks.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using UnityGameFramework.Runtime;

using GameFramework.Resource;
using GameFramework.Event;

public static class XUtil
{
    public static readonly char[] CONFIG_VECTOR3_SEPARATOR = new char[] { ';' };

    public static string s_CurrentSceneName = string.Empty;
    static Dictionary<string, Action> s_LoadSceneSuccess = new Dictionary<string, Action>();

    public static void Init()
    {
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.LoadSceneSuccess, OnLoadSceneSuccess);
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.LoadSceneFailure, OnLoadSceneFailure);
    }

    /// <summary>
    /// Null or empty text gives a zero-length array rather than null; otherwise empty fields are
    /// kept, so "a\t\tb" yields three pieces.
    /// </summary>
    public static string[] Split(string dataRowText, char separator = '\t')
    {
        if (string.IsNullOrEmpty(dataRowText))
        {
            return new string[0];
        }
        return dataRowText.Split(separator);
    }

    /// <summary>
    /// Any conversion failure yields default(T): for int, the values "abc", "", null and
    /// out-of-range text all become 0. Conversion follows the current culture.
    /// </summary>
    public static T Get<T>(string strValue)
    {
        try
        {
            return (T)Convert.ChangeType(strValue, typeof(T));
        }
        catch (System.Exception) { }

        return default(T);
    }

    public static Vector3 String2Vector3(string strPoint)
    {
        Vector3 vec = new Vector3();
        if (!string.IsNullOrEmpty(strPoint))
        {
            string[] axis = strPoint.Split(CONFIG_VECTOR3_SEPARATOR);
            // A single try covers all three axes, so the first bad axis stops the rest: "1;x;3"
            // gives (1, 0, 0). Absent axes stay 0 and pieces past the third are ignored.
            try
            {
                vec.x = axis.Length > 0 ? float.Parse(axis[0]) : 0;
                vec.y = axis.Length > 1 ? float.Parse(axis[1]) : 0;
                vec.z = axis.Length > 2 ? float.Parse(axis[2]) : 0;
            }
            catch (System.Exception) { }
        }
        return vec;
    }

    /// <summary>
    /// Splits on ';', skips empty pieces and silently drops pieces that fail to convert:
    /// GetList&lt;int&gt;("1;;a;3") returns [1, 3].
    /// </summary>
    public static List<T> GetList<T>(string strValue)
    {
        var result = new List<T>();
        if (!string.IsNullOrEmpty(strValue))
        {
            var array = strValue.Split(';');
            for (int i = 0; i < array.Length; i++)
            {
                if (string.IsNullOrEmpty(array[i]))
                {
                    continue;
                }

                try
                {
                    result.Add((T)Convert.ChangeType(array[i], typeof(T)));
                }
                catch (System.Exception) { }
            }
        }

        return result;
    }

    public static List<Vector3> StringToListVector3(string strValue)
    {
        var result = new List<Vector3>();
        if (!string.IsNullOrEmpty(strValue))
        {
            var arr = strValue.Split(';');
            for (int i = 0; i < arr.Length; i++)
            {
                if (string.IsNullOrEmpty(arr[i]))
                {
                    continue;
                }
                Vector3 vec = new Vector3();
                string[] axis = arr[i].Split(CONFIG_VECTOR3_SEPARATOR);
                try
                {
                    vec.x = axis.Length > 0 ? float.Parse(axis[0]) : 0;
                    vec.y = axis.Length > 1 ? float.Parse(axis[1]) : 0;
                    vec.z = axis.Length > 2 ? float.Parse(axis[2]) : 0;
                    // The vector is added only after every axis parses, so a bad piece is dropped
                    // whole instead of being kept partly filled as in String2Vector3.
                    result.Add(vec);
                }
                catch (System.Exception) { }
            }
        }

        return result;
    }

    /// <summary>
    /// Entries are separated by '$' and key from value by '#'. Entries without '#' or with a
    /// failing conversion are skipped, and a repeated key keeps the last value: "1#10$2#20$1#30"
    /// gives {1: 30, 2: 20}.
    /// </summary>
    public static Dictionary<K, V> StringToDict<K, V>(string strValue)
    {
        var result = new Dictionary<K, V>();
        if (!string.IsNullOrEmpty(strValue))
        {
            var arr = strValue.Split('$');
            for (int i = 0; i < arr.Length; i++)
            {
                if (string.IsNullOrEmpty(arr[i]))
                {
                    continue;
                }

                string[] strKV = arr[i].Split('#');
                if (strKV.Length < 2)
                {
                    continue;
                }

                try
                {
                    K keyT = (K)Convert.ChangeType(strKV[0], typeof(K));
                    V valueT = (V)Convert.ChangeType(strKV[1], typeof(V));

                    if (result.ContainsKey(keyT))
                    {
                        result[keyT] = valueT;
                    }
                    else
                    {
                        result.Add(keyT, valueT);
                    }
                }
                catch (System.Exception) { }
            }
        }

        return result;
    }

    public static void LoadScene(string sceneAssetName, bool destroyCurrent = true, Action loadSceneSuccess = null)
    {
        // Requesting the scene already recorded as current returns at once, and its callback is
        // never called.
        if (s_CurrentSceneName.Equals(sceneAssetName))
        {
            return;
        }

        // With destroyCurrent false, the old scene stays loaded and its name stays recorded until
        // the next success event replaces it.
        if (destroyCurrent && !string.IsNullOrEmpty(s_CurrentSceneName))
        {
            GameEntry.GetComponent<SceneComponent>().UnloadScene(s_CurrentSceneName);
            s_CurrentSceneName = string.Empty;
        }
        // Throws if a load for the same name is still pending, because the callback is removed
        // only when the load succeeds or fails.
        s_LoadSceneSuccess.Add(sceneAssetName, loadSceneSuccess);
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(wait(sceneAssetName));
    }

    static IEnumerator wait(string sceneAssetName)
    {
        // WaitForSeconds counts scaled time, so the one-second delay stretches with Time.timeScale
        // and does not finish while the time scale is 0.
        yield return new WaitForSeconds(1);
        GameEntry.GetComponent<SceneComponent>().LoadScene(sceneAssetName);
    }

    static void OnLoadSceneFailure(object sender, GameEventArgs e)
    {
        LoadSceneFailureEventArgs ne = e as LoadSceneFailureEventArgs;
        // Dropping the entry lets the same name be requested again; the callback is not run.
        s_LoadSceneSuccess.Remove(ne.SceneAssetName);
    }

    static void OnLoadSceneSuccess(object sender, GameEventArgs e)
    {
        LoadSceneSuccessEventArgs ne = e as LoadSceneSuccessEventArgs;
        // Any successful load sets the current name, including loads not started through
        // LoadScene.
        s_CurrentSceneName = ne.SceneAssetName;
        Action callback;
        if (s_LoadSceneSuccess.TryGetValue(s_CurrentSceneName, out callback))
        {
            if (callback != null)
            {
                callback();
            }
            // The entry is removed only after the callback returns, so a callback that throws
            // leaves it registered.
            s_LoadSceneSuccess.Remove(s_CurrentSceneName);
        }
    }

	/// <summary>
	/// 获取自定义目录
	/// </summary>
	public static string GetCustomPath()
	{
		if (GameEntry.GetComponent<BaseComponent>().EditorResourceMode)
		{
			return "file:///" + Application.streamingAssetsPath;
		}

		string path = string.Empty;
		switch (GameEntry.GetComponent<ResourceComponent>().ResourceMode)
		{
			case ResourceMode.Package:
				path = Application.streamingAssetsPath;
				break;
			case ResourceMode.Updatable:
				path = "file://" + GameEntry.GetComponent<ResourceComponent>().ReadWritePath;
				break;
			default:
				break;
		}
		return path;
	}
}
