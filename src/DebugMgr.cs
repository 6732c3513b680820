/*
 * Keeps short, fixed-size histories of mouse events, rule executions, touch counts and the last
 * error in static state, and draws them as an on-screen debug overlay. The Register and Notify
 * methods fill that state, and OnGUI reads it on every GUI pass. RegisterTouch also watches for a
 * four-tap corner gesture that advances the display mode; the D key does the same. Clear empties
 * most histories, but it leaves the corner-tap queue and the blocked-input ID as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;
using System;

public class DebugMgr
{
    public enum ShowDebugStatus {
        Nothing,
        All,
        LevelOnly,
        Max
    }
    /// <summary>
    /// Each of the four corner taps must be younger than this many seconds, measured against
    /// Time.time when the check runs.
    /// </summary>
    private static float DebugTriggerWithinSeconds = 10;
    
    private static float CornerSize = 30;
    /// <summary>
    /// The corner areas are computed once, when the class is first used, so they keep the screen
    /// size of that moment. The y value assumes a y axis that grows downward from the top edge.
    /// </summary>
    private static Rect BottomLeft = new Rect (0, Screen.height-CornerSize, CornerSize, CornerSize);
    
    private static Rect BottomRight = new Rect (Screen.width-CornerSize, Screen.height-CornerSize, CornerSize, CornerSize);

    /// <summary>
    /// ToggleDebug cycles this through Nothing, All, LevelOnly and back to Nothing. Max serves only
    /// as the modulus and is never stored.
    /// </summary>
    public static ShowDebugStatus m_ShowDebug = ShowDebugStatus.Nothing;

    private static Vector2 m_LastCardPos;

    private static string m_LastExceptionAsString;

    private static Queue<MouseUtil.Evt> m_LastMouseEvents = new Queue<MouseUtil.Evt>();
    /// <summary>
    /// Holds only AfterFirstUp events, at most four, which is exactly the length of the corner
    /// gesture.
    /// </summary>
    private static Queue<MouseUtil.Evt> m_LastMouseAfterFirstUpEvents = new Queue<MouseUtil.Evt>();
    private static int m_MaxMouseEvents = 20;

    private static Queue<int> m_LastTouchCounts = new Queue<int>();

    private static int m_MaxTouchCounts = 40;

    private static Queue<RuleExecuteEvt> m_LastRuleExecutes = new Queue<RuleExecuteEvt>();
    private static int m_MaxRuleExecutes = 10;

    private static string m_BlockedInputID;

    private DebugMgr()
    {
    }

    /// <summary>
    /// A null message is ignored, so the last non-null error stays on screen until Clear resets it.
    /// </summary>
    public static void NotifyLastExceptionAsString(string _LastExceptionAsString)
    {
        if (_LastExceptionAsString != null) {
            m_LastExceptionAsString = _LastExceptionAsString;
        }
    }

    private class RuleExecuteEvt
    {
        private RlRuleBase m_Rule;
        internal readonly MouseUtil.Evt m_Evt;
        private string m_ClicType;
        
        internal RuleExecuteEvt(RlRuleBase _Rule, MouseUtil.Evt _Evt, string _ClicType)
        {
            m_Rule = _Rule;
            m_Evt = _Evt;
            m_ClicType = _ClicType;
        }
        
        public override string ToString ()
        {
            StringBuilder _StrB = new StringBuilder();
            // Formats as "Rule: <event time> <rule name> <click type>", one overlay row per
            // record.
            _StrB.Append("Rule: ").Append(m_Evt.m_Time).Append(" ").Append(m_Rule.m_Name).Append(" ").Append(m_ClicType);
            return _StrB.ToString();
        }
    }
    
    public static void RegisterRuleExecute(RlRuleBase _Rule, MouseUtil.Evt _Evt, string _ClicType)
    {
        // Unlike RegisterTouch, this records even when PrefMgr.m_ProdVersion is set, keeping the
        // last ten executions.
        QueueWithMax(m_LastRuleExecutes, new RuleExecuteEvt(_Rule, _Evt.Clone(), _ClicType), m_MaxRuleExecutes);
    }

    public static void RegisterTouch(MouseUtil.Evt _Evt)
    {
        // When PrefMgr.m_ProdVersion is set, nothing is recorded and the corner gesture cannot
        // toggle the overlay.
        if (PrefMgr.m_ProdVersion) {
            return;
        }
        var _Clone = _Evt.Clone();
        QueueWithMax(m_LastMouseEvents, _Clone, m_MaxMouseEvents);
        RecordClick(_Clone);
        
        if (CheckToggleDebug ()) {
            ToggleDebug();
            // remove the toggle debug mode click
            m_LastMouseAfterFirstUpEvents.Clear();
        }
    }

    /// <summary>
    /// OnGUI treats (0,0) as "nothing recorded", so a card that ends exactly at local (0,0) is not
    /// shown.
    /// </summary>
    public static void RecordLastMovedCardPosition (MthCardBase _Card)
    {
        m_LastCardPos.x = _Card.m_WhereLocal.x;
        m_LastCardPos.y = _Card.m_WhereLocal.y;
    }
    
    private static void RecordClick(MouseUtil.Evt _Evt)
    {
        if (_Evt.m_State == MouseUtil.State.AfterFirstUp) {
            QueueWithMax (m_LastMouseAfterFirstUpEvents, _Evt, 4);
        }
    }
    
    public static bool CheckToggleDebug()
    {
        MouseUtil.Evt[] _arr;
        
        _arr = m_LastMouseAfterFirstUpEvents.ToArray();
        
        if (_arr.Length < 4) {
            return false;
        }
            
        bool _ok = true;
        int _last = _arr.Length;
        
        // Walks backward from the newest event, which must be bottom-right, then bottom-left,
        // bottom-right and bottom-left. In time order, the taps are BL, BR, BL, BR, and every one
        // must be within the time window.
        _ok = _ok && IsWithinAreaAndLessOldThan(_arr[--_last], BottomRight, DebugTriggerWithinSeconds);
        _ok = _ok && IsWithinAreaAndLessOldThan(_arr[--_last], BottomLeft, DebugTriggerWithinSeconds);
        _ok = _ok && IsWithinAreaAndLessOldThan(_arr[--_last], BottomRight, DebugTriggerWithinSeconds);
        _ok = _ok && IsWithinAreaAndLessOldThan(_arr[--_last], BottomLeft, DebugTriggerWithinSeconds);

        return _ok;
    }
    
    public static void ToggleDebug()
    {
        // For example, LevelOnly (2) + 1 = 3, and 3 % 3 = 0 gives Nothing.
        m_ShowDebug = (ShowDebugStatus) ((((int) m_ShowDebug) + 1) % ((int)ShowDebugStatus.Max));
    }
    
    internal static bool IsLessOldThan(MouseUtil.Evt _Evt, float _seconds)
    {
        // Assumes the event's m_Time is on the same Time.time scale.
        return Time.time - _Evt.m_Time < _seconds;
    }
    
    internal static bool Within(MouseUtil.Evt _Evt, Rect _Rect)
    {
        return _Rect.Contains(new Vector3(_Evt.m_MousePos.x, _Evt.m_MousePos.y, 0));
    }
    
    internal static bool IsWithinAreaAndLessOldThan(MouseUtil.Evt _Evt, Rect _Area, float _Seconds)
    {
        return Within(_Evt, _Area) && IsLessOldThan(_Evt, _Seconds);
    }

    public static void RegisterIPhoneTouch(int count)
    {
        QueueWithMax(m_LastTouchCounts, count, m_MaxTouchCounts);
    }
    
    private static void QueueWithMax<T>(Queue<T> _Queue, T elt, int max)
    {
        _Queue.Enqueue(elt);
        // When the queue grows past max, only the oldest element is dropped, so a queue filled
        // only through this method never holds more than max.
        if (_Queue.Count > max) {
            _Queue.Dequeue();
        }
    }

    public static void NotifyBlockInput(bool _BlockedInput, string _ID)
    {
        if (_BlockedInput) {
            m_BlockedInputID = _ID;
        } else {
            // When input is unblocked, the overlay shows an empty ID.
            m_BlockedInputID = string.Empty;
        }
    }

    private static void HandleKeyPresses()
    {
        if (Input.GetKeyDown (KeyCode.D)) {
            ToggleDebug();
        }
        if (Input.GetKeyDown (KeyCode.L)) {
            PrefMgr.NextLanguage();
        }
    }

    public static void OnGUI()
    {
        // Key handling runs before the early return, so D can turn the overlay on while it is
        // hidden.
        HandleKeyPresses();
        
        if ( m_ShowDebug == ShowDebugStatus.Nothing )
            return;

        if ( MainScript.m_Instance != null
            && MainScript.m_Instance.m_LevelBk != null
            && MainScript.m_Instance.m_LevelBk.m_LvlDebug != null)
            GUI.Label(new Rect(5, Screen.height-30, 200, 25), MainScript.m_Instance.m_LevelBk.m_LvlDebug.FullLevelName());

        if ( m_LastCardPos != Vector2.zero )
            GUI.Label(new Rect(5, Screen.height-60, 200, 25), "Card Pos = " + m_LastCardPos);

        // LevelOnly shows just the two bottom rows: the level name and the card position.
        if (m_ShowDebug == ShowDebugStatus.LevelOnly)
            return;

        GUI.Label (new Rect (5, Screen.height-90, 300, 25), "BlockedInput = " + m_BlockedInputID);

        if (m_LastExceptionAsString != null) {
            GUI.Label (new Rect (250, Screen.height-300, 600, 300), "Error=" + m_LastExceptionAsString);
        }

        MouseUtil.Evt[] _arr;

        _arr = m_LastMouseEvents.ToArray();
        
        GUI.Label (new Rect (80, 8, 300, 20), "Last Mouse events:");
        
        // Rows are 12 px apart, so twenty events reach y = 248, above the "Last mouse up" block at
        // 388.
        for (int i = 0; i < _arr.Length; i++) {
            GUI.Label (new Rect (80, 20+i*12, 300, 20), _arr [i].ToString());
        }
        
        _arr = m_LastMouseAfterFirstUpEvents.ToArray();
        
        GUI.Label (new Rect (80, 388, 300, 20), "Last mouse up:");
        
        for (int i = 0; i < _arr.Length; i++) {
            GUI.Label (new Rect (80, 400+i*12, 300, 20), _arr [i].ToString());
        }

        GUI.Label (new Rect (Screen.width/2+80, 388, 300, 60), "Sound:" + GOMusicMgr.m_Instance.ToString());

        RuleExecuteEvt[] _rules = m_LastRuleExecutes.ToArray();
        
        GUI.Label (new Rect (Screen.width/2+80, 8, 300, 20), "Last rules:");

        // The rule list shares the row spacing of the mouse list but sits in the right half of the
        // screen.
        for (int i = 0; i < _rules.Length; i++) {
            GUI.Label (new Rect (Screen.width/2+80, 20+i*12, 400, 20), _rules[i].ToString());
        }

        if (m_LastTouchCounts.Count > 0) {
            GUI.Label(new Rect(400, Screen.height-30, Screen.width-210, 30), "TouchCounts=" + GetTouchCountAsString());
        }
    }

    /// <summary>
    /// The corner-tap queue and m_BlockedInputID are not reset here.
    /// </summary>
    public static void Clear()
    {
        m_LastTouchCounts.Clear();
        m_LastExceptionAsString = null;
        m_LastCardPos = Vector2.zero;
        m_LastMouseEvents.Clear();
        m_LastRuleExecutes.Clear();
    }

    private static string GetTouchCountAsString()
    {
        StringBuilder strb = new StringBuilder();
        
        foreach(var x in m_LastTouchCounts.ToArray())
        {
            // Each count is prefixed by a space, so counts 1 and 2 give " 1 2".
            strb.Append(" ").Append(x);
        }

        return strb.ToString();
    }

}
