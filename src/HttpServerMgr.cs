/*
 * Sends game packets to a fixed HTTP endpoint through the framework's web request component, from
 * one persistent object. GetInstance creates a hidden GameObject on first use and keeps it across
 * scene loads. Awake subscribes to the web request success and failure events, and OnDestroy
 * removes the same two handlers.
 */
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

public class HttpServerMgr : MonoBehaviour
{
    static HttpServerMgr mInstance = null;
    private static bool mIsDestory = false;

    private string mSendlink = "http://203.0.113.10:7989/server.aspx";

    public static HttpServerMgr GetInstance()
    {
        // Once the application has begun quitting, no new object is created. A caller during
        // shutdown gets whatever instance exists, which may be null.
        if (mIsDestory)
        {
            return mInstance;
        }

        if (null == mInstance)
        {
            mInstance = new GameObject("_GameServerMgr").AddComponent<HttpServerMgr>();

            DontDestroyOnLoad(mInstance);
        }

        return mInstance;
    }

    void OnApplicationQuit()
    {
        mIsDestory = true;
    }

    void OnDestroy()
    {
        // These calls match the Subscribe calls in Awake, so the event component keeps no handlers
        // on a destroyed object.
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.WebRequestSuccess, OnWebRequestSuccess);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.WebRequestFailure, OnWebRequestFailure);
    }

    void Awake()
    {
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.WebRequestSuccess, OnWebRequestSuccess);
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.WebRequestFailure, OnWebRequestFailure);
    }

    void OnWebRequestFailure(object sender, GameEventArgs e)
    {
    }

    void OnWebRequestSuccess(object sender, GameEventArgs e)
    {
    }

    public void SendMessage(byte[] bytes, XGame.Client.Packets.CS_Protocol cmdId)
    {
        WWWForm form = new WWWForm();
        form.AddField("CONTENT_TYPE", "multipart/form-data");
        // The command id is sent as its integer value in decimal text. The payload is sent as
        // Base64, so binary bytes travel as a plain form field; for example, bytes {1,2,3} become
        // "AQID".
        form.AddField("cmdId", ((int)cmdId).ToString());
        form.AddField("data_data", System.Convert.ToBase64String(bytes));
        GameEntry.GetComponent<WebRequestComponent>().AddWebRequest(mSendlink, form);
    }

}
