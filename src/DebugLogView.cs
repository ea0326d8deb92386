/*
 * Captures every Unity log message into three text buffers: all messages, warnings and errors.
 * When enabled, it draws a full-screen viewer that pages between registered debug displays. Each
 * display is a GameObject plus a method name, called through SendMessage inside a scroll view. The
 * three log pages are registered at startup, and other code can add its own pages through
 * EntryDebug. Showing the viewer also locks UI touch so taps do not reach the screens behind it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class DebugLogView : SingletonBase<DebugLogView>
{
    public class LogCluster
    {
        /// <summary>
        /// 64 * 128 * 16 gives an initial StringBuilder capacity of 131072 characters.
        /// </summary>
        private const int LOG_CAPACITY = (64 * 128) * (2 * 2 * 2 * 2);

        private StringBuilder stringBuilder;
        public Vector2 scrollPosition = Vector2.zero;

        public LogCluster()
        {
            stringBuilder = new StringBuilder(LOG_CAPACITY);
        }

        /// <summary>
        /// New entries go at the front, so the buffer reads newest first. Because each piece is
        /// inserted at index 0, the inserts run in reverse order. The result reads: the type header
        /// line, the message, then, when a trace is given, a "--" line and the trace.
        /// </summary>
        public void AddLog(LogType log_type, string str, string trace = null)
        {
            if (str.Length > 256)
            {
                str = str.Substring(0, 256);
            }

            if (!string.IsNullOrEmpty(trace))
            {
                stringBuilder.Insert(0, trace + "\n");
                stringBuilder.Insert(0, "--\n");
            }

            stringBuilder.Insert(0, str + "\n");
            stringBuilder.Insert(0, LogTypeToString(log_type) + "\n");
        }

        public string GetLog()
        {
            string log = stringBuilder.ToString();

            //フチの部分にかからないように
            if (log.Length > 14500)
            {
                // Since the newest text is at the front, this cut drops the oldest entries first.
                log = log.Substring(0, 14500);
            }

            return log;
        }



        /// <summary>
        /// Types not listed here return an empty string, which still produces a blank header line.
        /// </summary>
        private string LogTypeToString(LogType log_type)
        {
            switch (log_type)
            {
                case LogType.Error: { return "--[ Error ]--"; }
                case LogType.Assert: { return "--[ Assert ]--"; }
                case LogType.Warning: { return "--[ Warning ]--"; }
                case LogType.Exception: { return "--[ Exception ]--"; }
                case LogType.Log: { return "----------------"; }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// One page of the viewer. obj and funcname are matched as a pair to find an entry, to avoid
    /// duplicating it and to remove it. scrollPosition keeps each page's own scroll offset.
    /// </summary>
    private class DebugDisplay
    {
        public GameObject obj;
        public string funcname;
        public string title;
        public Vector2 scrollPosition;

        public void callFunc()
        {
            // Unity's bool check is false for a destroyed object, so a page whose object is gone
            // draws nothing instead of sending to it.
            if (obj)
            {
                obj.SendMessage(funcname);
            }
        }
    }

    public enum DebugLogType
    {
        Log,
        Warning,
        Error,
        Max
    }

    public Font m_font;

    /// <summary>
    /// One buffer per DebugLogType value below Max, created in OnSingletonAwake. CallbackLog and
    /// the COPY button index them by those values.
    /// </summary>
    private LogCluster[] m_LogClusters = new LogCluster[(int)DebugLogType.Max];

    private bool m_ErrorAutoDisplay = false;

    private List<DebugDisplay> m_DebugDisplayList = new List<DebugDisplay>();


    private Vector2 m_DebugListScroll = Vector2.zero;
    private bool m_ViewDebugList = false;


    private bool m_DebugLog = false;
    private int m_DebugDisplayIndex = 0;
    private int m_SimAccessDebugDelay = 0;
	private int m_AssetBundleDownloadDebugDelay = 0;
	private int m_AssetBundleLoadDebugDelay = 0;

    private bool m_collider = false;


    private void OnGUI()
    {
        if (!m_DebugLog)
        {
            return;
        }

        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

        float screen_width	= Screen.width;
        float screen_height = Screen.height;


        GUILayout.BeginVertical();
        {
            GUILayout.BeginHorizontal(GUILayout.Width(screen_width));
            {
                if (GUILayout.Button("  <  ", GUILayout.Width(screen_width*0.08f), GUILayout.Height(screen_height*0.1f)))
                {
                    m_DebugDisplayIndex--;
                }
                if (GUILayout.Button("LIST", GUILayout.Width(screen_width*0.15f), GUILayout.Height(screen_height*0.1f)))
                {
                    m_ViewDebugList = m_ViewDebugList ? false : true;
                    if (m_ViewDebugList)
                    {
                        m_DebugListScroll = Vector2.zero;
                    }
                }
                if (GUILayout.Button("  >  ", GUILayout.Width(screen_width*0.08f), GUILayout.Height(screen_height*0.1f)))
                {
                    m_DebugDisplayIndex++;
                }

                // Wraps the page index in both directions. Stepping left from 0 goes to Count - 1,
                // and stepping right past the last page goes to 0.
                if (m_DebugDisplayIndex < 0)
                {
                    m_DebugDisplayIndex = m_DebugDisplayList.Count - 1;
                }
                else if (m_DebugDisplayIndex >= m_DebugDisplayList.Count)
                {
                    m_DebugDisplayIndex = 0;
                }

                DebugDisplay debug_disp = m_DebugDisplayList[m_DebugDisplayIndex];

                // The Block button flips the same touch lock that Enable sets, without closing the
                // viewer.
                bool col = GetCollider();
                string arg = string.Format("Block\n[{0}]", (col ? "ON" : "OFF"));
                if (GUILayout.Button(arg, GUILayout.Width(screen_width*0.15f), GUILayout.Height(screen_height*0.1f)))
                {
                    SetCollider(!col);
                }
                
                if (GUILayout.Button("COPY", GUILayout.Width(screen_width*0.15f), GUILayout.Height(screen_height*0.1f)))
                {
                    // Copies the errors, then the warnings, then the full log, each capped by
                    // GetLog at 14500 characters.
                    Clipboard.SetTextToClipboard(m_LogClusters[(int)DebugLogType.Error].GetLog() + m_LogClusters[(int)DebugLogType.Warning].GetLog() + m_LogClusters[(int)DebugLogType.Log].GetLog());
                }
            }
            GUILayout.EndHorizontal();

            if (m_ViewDebugList)
            {
                GUILayout.Label("======= Debug Mode List =======");
                m_DebugListScroll = GUILayout.BeginScrollView(m_DebugListScroll);
                {
                    DebugList();
                }
                GUILayout.EndScrollView();
            }
            else
            {
                GUILayout.Label("------- " + m_DebugDisplayList[m_DebugDisplayIndex].title + " -------");
                // BeginScrollView returns the new offset, which is stored back on the page so each
                // page keeps its own scroll position.
                m_DebugDisplayList[m_DebugDisplayIndex].scrollPosition = GUILayout.BeginScrollView(m_DebugDisplayList[m_DebugDisplayIndex].scrollPosition);
                if (m_DebugDisplayList[m_DebugDisplayIndex] != null)
                {
                    m_DebugDisplayList[m_DebugDisplayIndex].callFunc();
                }
                GUILayout.EndScrollView();
            }

        }
        GUILayout.EndVertical();
    }

    #region debug_view_function
    #region debug_view_alway_function
    /// <summary>
    /// Does nothing when no DebugLogView instance exists, so callers may register whether or not
    /// the viewer is present.
    /// </summary>
    public static void EntryDebug(GameObject obj, string funcname, string title = "")
    {
        if (SingletonBase<DebugLogView>.Instance != null)
        {
            SingletonBase<DebugLogView>.Instance.EntryDebugFunc(obj, funcname, title);
        }
    }

    public static void ReleaseDebug(GameObject obj, string funcname)
    {
        if (SingletonBase<DebugLogView>.Instance != null)
        {
            SingletonBase<DebugLogView>.Instance.ReleaseDebugFunc(obj, funcname);
        }
    }

    #endregion

    #endregion

    #region platform_function

    /// <summary>
    /// Showing the viewer and locking touch always go together, and hiding it unlocks touch.
    /// </summary>
    public void Enable(bool b)
    {
        m_DebugLog = b;

        SetCollider(b);
    }

    protected override void OnSingletonAwake()
    {

        // The buffers are created before the log callback is registered, because CallbackLog
        // writes into them from the first message on.
        for(int i=0; i<m_LogClusters.Length; i++)
        {
            m_LogClusters[i] = new LogCluster();
        }

        Application.RegisterLogCallback(CallbackLog);
        // The three log pages call back into this object's own DebugInfo methods by name through
        // SendMessage.
        EntryDebugFunc(gameObject, "DebugInfoLog", "Log[ Log ]");
        EntryDebugFunc(gameObject, "DebugInfoWarning", "Log[ Warning ]");
        EntryDebugFunc(gameObject, "DebugInfoError", "Log[ Error ]");
    }

    protected override void OnSingletonDestroy()
    {
        // Unregisters the callback so Unity stops calling into this viewer after it is destroyed.
        Application.RegisterLogCallback(null);
    }
    #endregion


    #region debug_view_function

    private void EntryDebugFunc(GameObject obj, string funcname, string title = "" )
    {
        // A page is identified by its object and method name together. A second entry with the
        // same pair is ignored, and so is a null object.
        DebugDisplay disp = m_DebugDisplayList.Find(a => (a.obj == obj) && (a.funcname == funcname));

        if ((obj != null) && (disp == null))
        {
            DebugDisplay add_disp = new DebugDisplay();
            add_disp.obj = obj;
            add_disp.funcname = funcname;
            add_disp.title = title;

            m_DebugDisplayList.Add(add_disp);
        }
    }

    private void ReleaseDebugFunc(GameObject obj, string funcname)
    {
        DebugDisplay disp = m_DebugDisplayList.Find(a => (a.obj == obj) && (a.funcname == funcname));

        if (disp != null)
        {
            m_DebugDisplayList.Remove(disp);
        }
    }
    #endregion

    #region function_debugview_callback

    private void DebugInfo(DebugLogType type)
    {
        // Converting "Label" gives the current skin's shared label style. The font and size are
        // therefore swapped only for this one label and restored right after; otherwise every
        // later label would draw in this font at size 24.
        GUIStyle style = "Label";
        Font font = style.font;
        int fontSize = style.fontSize;
        style.font	 = m_font;
        style.fontSize = 24;

        GUILayout.Label(m_LogClusters[(int)type].GetLog(), style);

        style.font = font;
        style.fontSize = fontSize;
    }

    private void DebugInfoLog()
    {
        DebugInfo(DebugLogType.Log);
    }

    private void DebugInfoWarning()
    {
        DebugInfo(DebugLogType.Warning);
    }

    private void DebugInfoError()
    {
        DebugInfo(DebugLogType.Error);
    }

    private void SetCollider(bool b)
    {
        if(b)
        {
            UIManager.LockTouch();
        }
        else
        {
            UIManager.UnlockTouch();
        }
        m_collider = b;
    }

    private bool GetCollider()
    {
        return m_collider;
    }
    #endregion

    #region debug_function

    private void DebugList()
    {
        float screen_height = Screen.height;

        for (int i = 0; i < m_DebugDisplayList.Count; i++)
        {
            // Toggle returns true for the current page. Choosing another entry switches to it and
            // closes the list. Clicking the current entry off just closes the list and keeps the
            // index.
            if (GUILayout.Toggle(i == m_DebugDisplayIndex, m_DebugDisplayList[i].title, GUILayout.Height(screen_height*0.1f)))
            {
                if (m_DebugDisplayIndex != i)
                {
                    m_DebugDisplayIndex = i;
                    m_ViewDebugList = false;
                }
            }
            else
            {
                if(i == m_DebugDisplayIndex)
                {
                    m_ViewDebugList = false;
                }
            }
        }
    }

    private void CallbackLog(string logString, string stackTrace, LogType type)
    {
        // Every message goes into the Log buffer. Warnings are also added to the Warning buffer.
        // All other types, such as Error, Assert and Exception, also go to the Error buffer, which
        // is the only one that keeps the stack trace.
        if(type == LogType.Log)
        {
            if(logString.Length > 256)
            {
                logString = logString.Substring(0, 256);
            }

            m_LogClusters[(int)DebugLogType.Log].AddLog(type, logString);
        }
        else if(type == LogType.Warning)
        {
            m_LogClusters[(int)DebugLogType.Log].AddLog(type, logString);
            m_LogClusters[(int)DebugLogType.Warning].AddLog(type, logString);
        }
        else
        {
            m_LogClusters[(int)DebugLogType.Log].AddLog(type, logString);
            m_LogClusters[(int)DebugLogType.Error].AddLog(type, logString, stackTrace);
        }
    }
    #endregion
}
