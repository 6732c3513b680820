/*
 * Holds static lists of snap targets shared by every rule: plain cards flagged as possible
 * targets, and RlSnapTarget rectangles. Rules add entries while checking a gesture, OnGUI draws
 * each rectangle target and its optional mirror card, and StopSnap resets everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class RlSnapMgr {
    public static List<MthCardBase> m_LCardTarget = new List<MthCardBase>();
    public static List<RlSnapTarget> m_LSnapTarget = new List<RlSnapTarget>();

    public static void AddCardTarget(MthCardBase mcb) {
        // This flag stays set until StopSnap clears it.
        mcb.m_IsSnapPossible = true;
        m_LCardTarget.Add(mcb);
    }

    public static void AddSnapTarget(RlSnapTarget _rst) {
        m_LSnapTarget.Add(_rst);
    }

    public static void OnGUI() {
        foreach (RlSnapTarget rst in m_LSnapTarget) {
            rst.m_SnapToSee.DrawCard(Vector2.zero, Vector2.one);
            if (rst.m_MirrorCard != null) {
                rst.m_MirrorCard.DrawCard(Vector2.zero, Vector2.one);
            }
        }
    }

    /// <summary>
    /// Card targets are unflagged and both lists emptied, so the next drag starts with no target.
    /// </summary>
    public static void StopSnap() {
        foreach (MthCardBase mcb in m_LCardTarget) {
            mcb.m_IsSnapPossible = false;
            mcb.m_IsSnapSelected = false;
        }
        m_LCardTarget.Clear();
        // Resetting also clears the board-wide snap flags for both sides.
        MthBoard.m_SnapPossibleLeft = false;
        MthBoard.m_SnapPossibleRight = false;
        m_LSnapTarget.Clear();
    }
}
