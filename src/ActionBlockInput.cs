using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blocks the player's input from its construction until it runs. It is put last in a series, so
/// input stays blocked until everything before it has run.
/// </summary>
public class ActionBlockInput: ActionBase {
	/// <summary>
	/// The ids of the blocks still pending, one entry per action not yet run.
	/// </summary>
	static List<string> m_LBlockID = new List<string>();
	string m_ID;

	public ActionBlockInput(string _ID) {
		m_ID = _ID;
		m_LBlockID.Add(_ID);
		DebugMgr.NotifyBlockInput(true, _ID);
	}
	public override bool DoAction() {
		m_LBlockID.Remove(m_ID);
		DebugMgr.NotifyBlockInput(!IsUnblockedInput(), m_ID);
		return false;
	}
	public static bool IsUnblockedInput() {
		return m_LBlockID.Count == 0;
	}
	/// <summary>
	/// Drops every pending block; the actions still queued then release nothing.
	/// </summary>
	public static void ForceUnblockInput() {
		m_LBlockID.Clear();
		DebugMgr.NotifyBlockInput(false, string.Empty);
	}
}
