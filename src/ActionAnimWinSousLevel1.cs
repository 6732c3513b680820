/*
 * Win animation in which the action's card moves to centre and pauses 0.5 s. Every other card on
 * both sides of the equation line is then pulled in by staggered parallel arcs, which destroy
 * those cards, and the squash-and-stretch plays before the animation finishes. OnGUI advances one
 * state per completed child action and returns false only from the final wait.
 */
using UnityEngine;

public class ActionAnimWinSousLevel1 : ActionAnimWinSousLevel
{	enum State
	{
		Goto,
		FirstWait,
		AttractFood,
		Eat,
		Wait,
	};
	
	State m_State;
	ActionCardGoTo m_ActionGoto;
	ActionParallel m_ActionAttractFood;
	ActionWait m_ActionEat;
	ActionWait m_ActionWait;
	ActionSerie m_ActionBlurp;

	ActionParallel CreateActionAttractFood()
	{
		ActionParallel paral = new ActionParallel();
		ActionSerie  theAction;
		// The counter is shared across both sides, so delays keep increasing: two left cards and
		// one right card wait 0.1, 0.2 and 0.3 s.
		float numSerie = 0;
		
		MthCardLine cardLine = MthLevelInst.m_Instance.GetEqtLine();
		foreach(MthCardGroupBase.EqtGroupElt eqtGrpElt in cardLine.m_LeftSide.m_LEqtGroupElt)
		{
			// The action's own card is skipped, so it is not pulled onto itself and destroyed.
			if (eqtGrpElt.m_Value != m_Card)
			{
				numSerie += 1.0f;
				theAction = new ActionSerie();
				theAction.AddAction(new ActionWait(numSerie  / 10));
				theAction.AddAction(CreateAnimGoToCenterCurb(eqtGrpElt.m_Value));
				paral.AddAction(theAction);
			}
		}
		foreach(MthCardGroupBase.EqtGroupElt eqtGrpElt in cardLine.m_RightSide.m_LEqtGroupElt)
		{
			if (eqtGrpElt.m_Value != m_Card)
			{
				numSerie += 1.0f;
				theAction = new ActionSerie();
				theAction.AddAction(new ActionWait(numSerie  / 10));
				theAction.AddAction(CreateAnimGoToCenterCurb(eqtGrpElt.m_Value));
				paral.AddAction(theAction);
			}
		}
		return paral;
	}
	
	public override void StartAction()
	{
		m_ActionGoto = CreateAnimGoToCenter(m_Card);
		m_State = State.Goto;
		// m_ShowEqual is cleared before any card moves.
		MthCardLineList.m_ShowEqual = false;
	}
		
	public override bool OnGUI()
	{
		switch (m_State)
		{
		case State.Goto:
			if (m_ActionGoto.DoAction() == false)
			{
				m_State = State.FirstWait;
				m_ActionWait = new ActionWait(0.5f);
			}
			break;
		case State.FirstWait:
			if (m_ActionWait.DoAction() == false)
			{
				m_State = State.AttractFood;
				m_ActionAttractFood = CreateActionAttractFood();
				m_ActionAttractFood.StartAction();
			}
			break;
		case State.AttractFood:
			if (m_ActionAttractFood.DoAction() == false)
			{
				m_State = State.Eat;
				m_ActionBlurp = CreateActionBlurp(m_Card);
				m_ActionBlurp.StartAction();
			}
			break;
		case State.Eat:
			if (m_ActionBlurp.DoAction() == false)
			{
				m_State = State.Wait;
				m_ActionWait = new ActionWait(0);
				m_ActionWait.StartAction();
			}
			break;
		case State.Wait:
			return m_ActionWait.DoAction();
			
		}
		return true;
	}
}
