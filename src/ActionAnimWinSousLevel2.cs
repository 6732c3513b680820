/*
 * Win animation that moves the card to centre while fading the Fond background, then waits 1.5 s.
 * In parallel, it next throws clones of the solution's cards out to the board and marks the
 * player's wrong cards with particles. It finally waits 1.5 s or until a tap anywhere. Found
 * solution cards go to mirrored positions with a win particle, while missing ones go to spots
 * chosen against the rectangles already placed. Each clone is also added to the level result's
 * m_EmptySide, and every launch is staggered by 0.5 s on one running count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionAnimWinSousLevel2 : ActionAnimWinSousLevel
{	
	enum State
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
	GameObject TheFond;

	
	MthLevelResult m_LevRes;
	List<Rect> m_LRect = new List<Rect>();
	
	public ActionAnimWinSousLevel2() : base()
	{
		// Both scene lookups happen once, at construction, so the Fond object and the level result
		// must already exist.
		TheFond = GameObject.Find("Fond");
		m_LevRes = MthLevelResult.m_Inst;
	}
	
	public override void StartAction()
	{
		m_ActionGoto = CreateAnimGoToCenter(m_Card);
		m_State = State.Goto;
	}
	
	ActionParallel CreateActionExpulseAndWin()
	{
		ActionParallel paral = new ActionParallel();
		paral.AddAction(CreateActionExpulseFood());
		return paral;
	}
	
	Vector2 GetEmptyPos()
	{
		Vector2 pos;
		// Picks board rect 1 or 2 by m_CaisseIsOnLeftSide and passes m_LRect, so the rectangles
		// already placed in this build are taken into account.
		if (m_LevRes.m_CaisseIsOnLeftSide)
			pos = DplMgr.FindFurtherPosition(MthBoard.m_Instance.m_RectBoard1, m_LRect);
		else
			pos = DplMgr.FindFurtherPosition(MthBoard.m_Instance.m_RectBoard2, m_LRect);

		// When board 1 has zero height, the position is raised by half a card.
		if (MthBoard.m_Instance.m_RectBoard1.height == 0)
		{
			pos.y -= PrefMgr.m_CardSize / 2;
		}
		
		return pos;
	}

	ActionParallel CreateActionExpulseFood()
	{
		ActionParallel paral = new ActionParallel();
		ActionSerie  theAction;
		float numSerie = 0;

		GameObject father = GameObject.Find("ParticleWin");
		GameObject fatherBad = GameObject.Find("ParticleLoose");
		
		// Cleared so that each build starts with no occupied rectangles; every pass appends to it
		// before the next GetEmptyPos call.
		m_LRect.Clear();
		for (int i = 0; i < m_LevRes.m_LFound.Length; i++)
		{
			if (m_LevRes.m_LFound[i] != null)
			{
				MthCardBase newCard = m_LevRes.m_LFound[i].Clone();
				
				// The target is GetMirrorPos of the card's top-right corner (local x plus width).
				Vector2 pos = MthBoard.m_Instance.GetMirrorPos(new Vector2(newCard.m_WhereLocal.x + newCard.m_WhereLocal.width, newCard.m_WhereLocal.y));
				Vector2 size = newCard.GetGlobalSize();
				
				m_LRect.Add(new Rect(pos.x - size.x / 2, pos.y - size.y / 2, size.x, size.y));
				
				Vector2 posStart = new Vector2(newCard.m_WhereLocal.x + newCard.m_WhereLocal.width / 2, newCard.m_WhereLocal.y + newCard.m_WhereLocal.height / 2);
				Vector2 posEnd = new Vector2(pos.x + newCard.m_WhereLocal.width / 2, pos.y + newCard.m_WhereLocal.height / 2);
								
				// The clone starts at the same centre point the played card was moved to, so it
				// appears to be thrown out of it.
				newCard.m_WhereLocal.x = newCard.m_WhereGlobal.x = GUIUtil.IpadScreen.x / 2 - newCard.m_WhereGlobal.width / 2 + newCard.m_DecalCardX / 2;
				newCard.m_WhereLocal.y = newCard.m_WhereGlobal.y = GUIUtil.IpadScreen.y / 2 - newCard.m_WhereGlobal.height / 2 + newCard.m_DecalCardY / 2 -100;
				
				// Index i is used in both m_LFound and m_BestSolution, so the two must line up
				// element for element.
				m_LevRes.m_EmptySide.Add(newCard, m_LevRes.m_BestSolution.m_LEqtGroupElt[i].m_Positiv, false);

				theAction = new ActionSerie();
				// The delay grows by 0.5 s per launched card across all three passes: two found,
				// one missing and one wrong card start at 0, 0.5, 1.0 and 1.5 s.
				theAction.AddAction(new ActionWait(numSerie * 5 / 10));
				theAction.AddAction(CreateAnimGoToPosParabola(newCard, pos, 40, 400, 600));
				
				ActionParallel pserie = new ActionParallel();
				
				GameObject theGO = (GameObject) Object.Instantiate(father, Vector3.zero, Quaternion.identity);
				// After the clone lands, the win particle plays for 0.5 s at the original card's
				// centre.
				pserie.AddAction(new ActionParticle(theGO, 0.5f, posStart));
				
				theAction.AddAction(pserie);
				paral.AddAction(theAction);
				
				numSerie += 1.0f;
			}
		}
		for (int i = 0; i < m_LevRes.m_LFound.Length; i++)
		{
			if (m_LevRes.m_LFound[i] == null)
			{
				MthCardBase newCard = m_LevRes.m_BestSolution.m_LEqtGroupElt[i].m_Value.Clone();				

				Vector2 pos = GetEmptyPos();
				Vector2 size = newCard.GetGlobalSize();
				
				m_LRect.Add(new Rect(pos.x - size.x / 2, pos.y - size.y / 2, size.x, size.y));
				
				Vector2 posEnd = new Vector2(pos.x + newCard.m_WhereLocal.width / 2, pos.y + newCard.m_WhereLocal.height / 2);
				
				newCard.m_WhereLocal.x = newCard.m_WhereGlobal.x = GUIUtil.IpadScreen.x / 2 - newCard.m_WhereGlobal.width / 2 + newCard.m_DecalCardX / 2;
				newCard.m_WhereLocal.y = newCard.m_WhereGlobal.y = GUIUtil.IpadScreen.y / 2 - newCard.m_WhereGlobal.height / 2 + newCard.m_DecalCardY / 2 -100;

				m_LevRes.m_EmptySide.Add(newCard, m_LevRes.m_BestSolution.m_LEqtGroupElt[i].m_Positiv, false);
				
				theAction = new ActionSerie();
				theAction.AddAction(new ActionWait(numSerie * 5 / 10));
				theAction.AddAction(CreateAnimGoToPosParabola(newCard, pos, 40, 400, 600));

				paral.AddAction(theAction);
				
				numSerie += 1.0f;
			}
		}
		
		for (int i = 0; i < m_LevRes.m_LIsGood.Length; i++)
		{
			if (m_LevRes.m_LIsGood[i] == false)
			{
				// Wrong cards are neither cloned nor moved; only a 2.5 s losing particle is
				// spawned at their centre.
				MthCardBase newCard = m_LevRes.m_PlayerSolution.m_LEqtGroupElt[i].m_Value;
				
				Vector2 posStart = new Vector2(newCard.m_WhereLocal.x + newCard.m_WhereLocal.width / 2, newCard.m_WhereLocal.y + newCard.m_WhereLocal.height / 2);
				theAction = new ActionSerie();
				theAction.AddAction(new ActionWait(numSerie * 5 / 10));
					
				GameObject theGO = (GameObject) Object.Instantiate(fatherBad, Vector3.zero, Quaternion.identity);
				theAction.AddAction(new ActionParticle(theGO, 2.5f, posStart));
				paral.AddAction(theAction);
				numSerie += 1.0f;
			}
		}
		
		
		return paral;
	}
	
	public override bool OnGUI()
	{
		switch (m_State)
		{
		case State.Goto:
			// The background alpha drops by deltaTime on each call until it is at most 0.1, so a
			// fully opaque background fades in roughly 0.9 s.
			if (TheFond.guiTexture.color.a > 0.1f)
			{
				Color color = TheFond.guiTexture.color;
				color.a -= Time.deltaTime;
				TheFond.guiTexture.color = color;
			}
			if (m_ActionGoto.DoAction() == false)
			{
				m_State = State.FirstWait;
				m_ActionWait = new ActionWait(1.5f);
			}
			break;
		case State.FirstWait:
			if (m_ActionWait.DoAction() == false)
			{
				m_State = State.AttractFood;
				m_ActionAttractFood = CreateActionExpulseAndWin();
				m_ActionAttractFood.StartAction();
			}
			break;
		case State.AttractFood:
			if (m_ActionAttractFood.DoAction() == false)
			{
				m_State = State.Wait;
				m_ActionWait = new ActionWait(1.5f);
				m_ActionWait.StartAction();
			}
			break;
		case State.Wait:
			// A press anywhere ends the animation before the 1.5 s wait runs out.
			if (MouseFinger.TestButton(new Rect(0, 0, Screen.width, Screen.height)))
			{
				return false;
			}
			return m_ActionWait.DoAction();			
			
		}
		return true;
	}
}
