using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equation with its undo history. The current line is the one played on; each memory step is
/// a copy of a line. The last step is kept in step with the current line while nothing is pending
/// (the "doubled line"), so undo goes back to the line as it was laid out after the previous move.
/// Each step keeps the move count it was reached with, and undo gives it back.
/// </summary>
public class MthCardLineList {
	// the equals sign is hidden while the win animation eats the cards
	public static bool m_ShowEqual = true;

	private Vector2 m_Pos;
	private MthCardLine m_Current;
	private List<MthCardLine> m_LMemory = new List<MthCardLine>();
	// the move count of each step
	private List<int> m_LNbMove = new List<int>();
	// the current line differs from the last step while a guided rule is still running
	private bool m_HasChanged;
	private int m_NbMove;

	public MthCardLineList(Vector2 _Pos) {
		m_Pos = _Pos;
	}

	public void Start(MthCardLine _Line) {
		m_Current = _Line;
		m_Current.ComputeParenthood(null);
		m_LMemory.Clear();
		m_LMemory.Add((MthCardLine)_Line.Clone());
		m_LNbMove.Clear();
		m_LNbMove.Add(0);
		m_HasChanged = false;
		m_NbMove = 0;
	}

	public MthCardLine GetEqtLine() {
		return m_Current;
	}

	public void FixedUpdate() {
	}

	/// <summary>
	/// Copies the current line, with its latest positions and simplifications, into the last step;
	/// not during a drag, whose rule may have put a placeholder or a phantom in the line.
	/// </summary>
	public void CopyLastModificationsToDoubledLine() {
		if (m_Current == null || m_HasChanged || RlRuleMgr.m_Inst.m_State != RlRuleMgr.State.Waiting) {
			return;
		}
		m_LMemory[m_LMemory.Count - 1] = (MthCardLine)m_Current.Clone();
		m_LNbMove[m_LNbMove.Count - 1] = m_NbMove;
	}

	/// <summary>
	/// A new undo step, unless the move left the equation as it was (a click on nothing, a refused
	/// action, a card moved in its board).
	/// </summary>
	public void PutEqtLineInMemory() {
		m_HasChanged = false;
		MthCardLine last = m_LMemory[m_LMemory.Count - 1];
		if (m_Current.m_LeftSide.IsIdentic(last.m_LeftSide) && m_Current.m_RightSide.IsIdentic(last.m_RightSide)) {
			m_LNbMove[m_LNbMove.Count - 1] = m_NbMove;
			return;
		}
		m_LMemory.Add((MthCardLine)m_Current.Clone());
		m_LNbMove.Add(m_NbMove);
	}

	public void CurrentHasChanged() {
		m_HasChanged = true;
	}

	/// <summary>
	/// Drops a half-done guided move, or else goes back one step.
	/// </summary>
	public void UndoEqtLine() {
		if (!CanUndo()) {
			return;
		}
		if (!m_HasChanged) {
			m_LMemory.RemoveAt(m_LMemory.Count - 1);
			m_LNbMove.RemoveAt(m_LNbMove.Count - 1);
		}
		m_HasChanged = false;
		m_NbMove = m_LNbMove[m_LNbMove.Count - 1];
		m_Current = (MthCardLine)m_LMemory[m_LMemory.Count - 1].Clone();
		m_Current.ComputeParenthood(null);
	}

	public bool CanUndo() {
		return m_HasChanged || m_LMemory.Count > 1;
	}

	public int GetNbMove() {
		return m_NbMove;
	}

	public void AddOneMove() {
		m_NbMove++;
	}

	/// <summary>
	/// Draws the cards of both sides at their board positions, and the equals sign between the
	/// boards.
	/// </summary>
	public void DrawMainEqt(MthBoard _Board) {
		foreach (MthCardGroupBase.EqtGroupElt ege in m_Current.m_LeftSide.m_LEqtGroupElt) {
			ege.m_Value.DrawCard(m_Pos, Vector2.one);
		}
		foreach (MthCardGroupBase.EqtGroupElt ege in m_Current.m_RightSide.m_LEqtGroupElt) {
			ege.m_Value.DrawCard(m_Pos, Vector2.one);
		}
		if (m_ShowEqual) {
			Rect rLeft = _Board.m_RectBoard1;
			Rect rRight = _Board.m_RectBoard2;
			Rect r = new Rect(m_Pos.x + (rLeft.x + rLeft.width + rRight.x) / 2, m_Pos.y + rLeft.y + rLeft.height / 2, 0, 0);
			r = GUIUtil.AdaptToScreenR(r);
			Vector2 size = GUIUtil.MeasureString("=");
			GUI.Label(new Rect(r.x - size.x / 2, r.y - size.y / 2, size.x, size.y), "=");
		}
	}
}
