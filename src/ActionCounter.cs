/*
 * Changes a shared Counter object in a single DoAction call, either one step up or down or to a
 * fixed value, then reports itself finished.
 */
using UnityEngine;
using MapEditor;

public class ActionCounter : ActionBase
{
    public class Counter
    {
        /// <summary>
        /// Every action holding the same Counter object sees this value change.
        /// </summary>
        public int m_Value;
    }
    public int m_ValueToSet;
    public Counter m_Counter;
    public bool m_DoRelative = true;
    public bool m_DoIncrease = true;

    /// <summary>
    /// Relative form: each run adds or subtracts one.
    /// </summary>
    public ActionCounter(bool _DoIncrease, Counter _Counter)
    {
        m_DoRelative = true;
        m_DoIncrease = _DoIncrease;
        m_Counter = _Counter;
    }
    /// <summary>
    /// Absolute form: each run sets the counter to _ValueToSet, and m_DoIncrease is ignored.
    /// </summary>
    public ActionCounter(int _ValueToSet, Counter _Counter)
    {
        m_DoRelative = false;
        m_ValueToSet = _ValueToSet;
        m_Counter = _Counter;
    }

    public override bool DoAction()
    {
        if (m_DoRelative)
        {
            if (m_DoIncrease)
                m_Counter.m_Value=m_Counter.m_Value + 1;
            else
                m_Counter.m_Value = m_Counter.m_Value - 1;
        }
        else
        {
            m_Counter.m_Value = m_ValueToSet ;
        }
        
        // Can't continue this action, but we don't create any, then next actions might continue
        return false;
    }
}
