/*
 * Base class for input rules on cards, where every virtual handler does nothing or returns false.
 * A subclass therefore overrides only the events and steps it handles. Non-automatic rules report
 * completion through m_IsNonAutoFinished, which starts true and is set back to true by Abort.
 */
using UnityEngine;

public class RlRuleBase
{
	public string m_Name;
	public bool m_IsActive = true;
	public bool m_IsAutomatic = true;

	// Non automatic members
	public bool m_IsNonAutoFinished = true;

	public RlRuleBase()
	{
		// Drops the first six characters of the runtime type name, so RlRuleBase itself is named
		// Base; a type name shorter than six characters makes Substring throw.
		m_Name = GetType().Name.Substring(6);
	}

	public virtual bool AcceptEvt( MouseUtil.Type _Type )
	{
		return false;
	}

	public virtual bool CanExecute( MouseUtil.Evt _Evt, MthCardBase _Card )
	{
		return false;
	}

	public virtual void ExecuteClic( MouseUtil.Evt _Evt, MthCardBase _Card )
	{
	}

	public virtual void ExecuteDragStart( MouseUtil.Evt _Evt, MthCardBase _Card )
	{
	}

	public virtual void ExecuteDragMove( MouseUtil.Evt _Evt, ref int PriorityFound )
	{
	}

	public virtual bool ExecuteDragEnd( MouseUtil.Evt _Evt, MthCardBase _Card )
	{
		return false ;
	}

	public virtual void ExecuteSnappingDragMove( MouseUtil.Evt _Evt )
	{
	}

	public virtual bool ExecuteSnappingDragEnd( MouseUtil.Evt _Evt, MthCardBase _Card )
	{
		return false;
	}

	// Non automatic members
	public virtual bool ExecuteNonAutoDragEnd( MouseUtil.Evt _Evt, MthCardBase _Card )
	{
		return false ;
	}
	public virtual bool ExecuteNonAutoSnappingDragEnd( MouseUtil.Evt _Evt, MthCardBase _Card )
	{
		return false ;
	}
	public virtual bool IsNonAutoFinished()
	{
		return m_IsNonAutoFinished;
	}
	public virtual void NonAutoAbortDrag()
	{
	}
	public virtual void ShowSolution()
	{
	}

	// Gauffrage graphique main
	public virtual void GUIDrawGauffre()
	{
	}
	public virtual void GUIDrawSnap()
	{
	}

	// Abort action
	public virtual void Abort()
	{
		m_IsNonAutoFinished = true;
	}
	
	public void StartAction( ActionBase _Action )
	{
		MainScript.m_Instance.m_ActionMgr.Add( _Action );
	}

	// utility functions
	public static Vector2 OverWantsToGo( MthCardBase _Card )
	{
		Rect VisibleCardRect = _Card.GetVisibleCardRect();
		// Lowers y by half the rect's height and keeps x: y 200 with height 80 gives 160.
		VisibleCardRect.y -= VisibleCardRect.height / 2f ;
		return new Vector2( VisibleCardRect.x, VisibleCardRect.y );
	}
}
