/*
 * Captures Unity log messages and shows them in an in-game window with one tab per LogType. Start
 * stores the instance and registers LogCallback, which adds each message to the capped queue for
 * its type and scrolls that tab to the bottom. Update toggles m_visible on a long multi-finger
 * hold. OnGUI then draws the window through WindowFunc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


class UnityGuiConsole : MonoBehaviour
{
    public static UnityGuiConsole m_instance { get; private set; }
    public bool m_visible;
    /// <summary>
    /// Builds one queue and one scroll position per LogType name. A tab index equals the
    /// (int)LogType used in LogCallback because the names come back in value order and the values
    /// run 0 to 4.
    /// </summary>
    private UnityGuiConsole()
    {
        m_logTypeNames = Enum.GetNames(typeof(LogType));
        m_logList = new Queue<string>[m_logTypeNames.Length];
        m_scrollPos = new Vector2[m_logTypeNames.Length];
        for (int i = 0; i < m_logList.Length; ++i)
        {
            m_logList[i] = new Queue<string>(__MAX_LOG);
            m_scrollPos[i] = new Vector2(0.0f, 1.0f);
        }
    }

    void Start()
    {
        m_instance = this;
    
        Application.RegisterLogCallback(LogCallback);
    }
    void Update()
    {
        // Three or more touches, or both mouse buttons in the Windows editor, held for more than 3
        // seconds flip visibility. The timer then restarts, so a longer hold toggles again every 3
        // seconds.
        if (Input.touches.Length >= __FINGERCOUNT || OnEditor())
        {
            m_timer += Time.deltaTime;
            if (m_timer > __PRESSTIME)
            {
                m_timer = 0.0f;
                m_visible = !m_visible;
            }
        }
        else
            m_timer = 0.0f;
    }
    static bool OnEditor()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return Input.GetMouseButton(0) && Input.GetMouseButton(1);
        return false;
    }
    void OnGUI()
    {
        if (!m_visible)
            return;
    
        var _eventType = Event.current.type;
        if (_eventType == EventType.Repaint || _eventType == EventType.Layout)
        {
            // The window fills the screen minus 16 pixels on each side and 8 at top and bottom;
            // for example, 1920 by 1080 gives 1888 by 1064 at (16, 8).
            m_rcWindow = new Rect(__EDGE_X, __EDGE_Y, Screen.width-__EDGE_X*2, Screen.height-__EDGE_Y*2);
        }
        // Called for every event, so the window also gets the mouse events that switch its tabs.
        GUI.Window(__WND_ID, m_rcWindow, WindowFunc, string.Empty);
    }
    void WindowFunc(int _id)
    {
        try
        {

            GUILayout.BeginVertical();
            try
            {
                m_logTypeChoose = GUILayout.Toolbar(m_logTypeChoose, m_logTypeNames);
                var _queue = m_logList[m_logTypeChoose];
                if (_queue.Count > 0)
                {
                    m_scrollPos[m_logTypeChoose] = GUILayout.BeginScrollView(m_scrollPos[m_logTypeChoose]);
                    try
                    {
                        foreach (var _line in _queue)
                            GUILayout.Label(_line);
                    }
                    finally
                    {
                        GUILayout.EndScrollView();
                    }
                }
            }
            finally
            {
                GUILayout.EndVertical();
            }

        }
        catch (Exception e)
        {
            // The finally blocks close the Begin calls before this runs. Logging here goes back
            // through LogCallback and lands in the Exception tab.
            Debug.LogException(e);
        }
    }

    void Enqueue(Queue<string> _queue, string _text, string _stackTrace)
    {
        // Drops the oldest lines until fewer than __MAX_LOG remain, then adds the message and any
        // trace. A full queue of 100 that gets an error with a trace therefore ends at 101.
        while (_queue.Count >= __MAX_LOG)
            _queue.Dequeue();
        _queue.Enqueue(_text);
        if (!string.IsNullOrEmpty(_stackTrace))
            _queue.Enqueue(_stackTrace);
    }
    void LogCallback(string _condition, string _stackTrace, LogType _type)
    {
        int _index = (int)_type;

        var _logInfo = m_logList[_index];
        // Only errors, warnings and exceptions keep their stack trace. Every other type is queued
        // with the message alone.
        switch (_type)
        {
            case LogType.Error:
            case LogType.Warning:
            case LogType.Exception:
                Enqueue(_logInfo, _condition, _stackTrace);
                break;
            default:
                Enqueue(_logInfo, _condition, null);
                break;
        }

        // An offset far past the content shows the newest lines when this tab is next drawn.
        m_scrollPos[_index] = new Vector2(0.0f, 100000.0f);
    }

    static readonly int __MAX_LOG = 100;

    static readonly int __WND_ID = 5173;
    static readonly float __EDGE_X = 16.0f;
    static readonly float __EDGE_Y = 8.0f;

    readonly int __FINGERCOUNT = 3;
    readonly float __PRESSTIME = 3.0f;

    private readonly string[] m_logTypeNames;
    private readonly Queue<string>[] m_logList;
    private readonly Vector2[] m_scrollPos;
    
    Rect m_rcWindow;
    float m_coolDown;
    float m_timer;
    int m_logTypeChoose = (int)LogType.Log;
}
