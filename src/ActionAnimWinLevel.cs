/*
 * Moves the action's card to the screen centre at speed 800, then holds for 1.5 s before DoAction
 * returns false. The Goto state ends when the move reports done, and that same moment stamps the
 * start of the hold.
 */
using UnityEngine;

public class ActionAnimWinLevel : ActionCardBase 
{
	GameObject TheFond;
	enum State
	{
		Goto,
		Explose,
	};
	float m_StartExplosion;
	
	State m_State;
	ActionCardGoTo m_ActionGoto;

	public override void StartAction()
	{
		Vector2 whereFinal = new Vector2();
		whereFinal.x = GUIUtil.IpadScreen.x / 2 - m_Card.m_WhereGlobal.width / 2 + m_Card.m_DecalCardX / 2;
		whereFinal.y = GUIUtil.IpadScreen.y / 2 - m_Card.m_WhereGlobal.height / 2 + m_Card.m_DecalCardY / 2;
		m_ActionGoto = new ActionCardGoTo(m_Card, whereFinal, 800);
			
		m_State = State.Goto;
	}

	public override bool DoAction()
	{
		switch (m_State)
		{
		case State.Goto:
			if (m_ActionGoto.DoAction() == false)
			{
				m_State = State.Explose;
				m_StartExplosion = Time.time;
			}
			break;
		case State.Explose:
			float ellapsedTime = Time.time - m_StartExplosion;
			if (ellapsedTime > 1.5f)
			{
				return false;
			}
			break;
		}
		return true;
	}
}
