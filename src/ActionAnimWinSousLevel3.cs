/*
 * Win animation that moves the card to centre and then builds one parallel action. That action
 * pulls each correct player card into the centre card with the squash-and-stretch, and afterwards
 * removes each wrong card with a sound and a rising, fading label. When the parallel action ends,
 * a short victory clip plays, and the following call finishes. While the parallel action runs,
 * OnGUI also forwards its GUI pass to it.
 */
using UnityEngine;

public class ActionAnimWinSousLevel3 : ActionAnimWinSousLevel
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
	ActionSerie m_ActionBlurp;
	
	MthLevelResult m_LevRes;
	
	public ActionAnimWinSousLevel3() : base()
	{
		m_LevRes = MthLevelResult.m_Inst;
	}
	
	ActionParallel CreateActionAttractAndEatFood(MthCardBase _Card)
	{
		ActionParallel paral = new ActionParallel();
		
		int numWrong = 0;
		int numSerie = 0;
		// The squash-and-stretch is added only once, next to the first correct card, so it starts
		// together with the first pull rather than after it.
		bool doneBlurp = false;
		for (int i = 0; i < m_LevRes.m_LIsGood.Length; ++i)
		{
			if (m_LevRes.m_LIsGood[i] == true)
			{ // victoire
				MthCardGroupBase.EqtGroupElt eqtGrpElt = m_LevRes.m_PlayerSolution.m_LEqtGroupElt[i];
				if (eqtGrpElt == null)
					continue;
				ActionSerie actionSerie = new ActionSerie();
				++numSerie;
				// Correct cards leave 0.1 s apart: the first after 0.1 s, the second after 0.2 s.
				actionSerie.AddAction(new ActionWait(numSerie / 10.0f));
				actionSerie.AddAction(CreateAnimGoToCenterCurb(eqtGrpElt.m_Value));
				paral.AddAction(actionSerie);

				if (doneBlurp == false)
				{
					paral.AddAction(CreateActionBlurp(_Card));
					doneBlurp = true;
				}
			}
		}
		
		for (int i = 0; i < m_LevRes.m_LIsGood.Length; ++i)
		{
			if (m_LevRes.m_LIsGood[i] == false)
			{ // perdu
				MthCardGroupBase.EqtGroupElt eqtGrpElt = m_LevRes.m_PlayerSolution.m_LEqtGroupElt[i];
				if (eqtGrpElt == null)
					continue;
				MthCardBase card = eqtGrpElt.m_Value;
				
				Vector2 posCenter = new Vector2(card.m_WhereLocal.x + card.m_WhereLocal.width / 2, card.m_WhereLocal.y + card.m_WhereLocal.height / 2);
				
				int fontSize = 3;
				string text = TextMgr.GetLocalisedWord("Play.UselessCard");
				Vector2 size = FontMgr.GetFontTitle(fontSize).label.CalcSize(new GUIContent(text));
				
				// Half the text width and its full height put the label centred just above the
				// card's centre.
				Vector2 posTopCenter = posCenter - new Vector2(size.x / 2, size.y);
				
				ActionSerie actionSerie = new ActionSerie();
				++numWrong;
				// Wrong-card delays begin after all the pulls are scheduled: with 3 correct and 2
				// wrong cards they are 1.6 and 1.9 s.
				actionSerie.AddAction(new ActionWait(numWrong * .3f + 1f + numSerie / 10.0f));
				actionSerie.AddAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_WrongSolution-3000"));
				actionSerie.AddAction(new ActionCardDestroy(card));
				// The label rises 100 units over 1 s while the second target's alpha of 0 fades it
				// out; the text was already looked up through TextMgr, so m_UseTextMgr is turned
				// off.
				ActionShowText actionShow = new ActionShowText(posTopCenter, posTopCenter + new Vector2(0, -100f), FontMgr.Type.Title, fontSize, text, 1f);
				actionShow.m_UseTextMgr = false;
				actionShow.m_LPosTarget[1].m_Alpha = 0f;
				actionSerie.AddAction(actionShow);
				paral.AddAction(actionSerie);
			}
		}
		
		return paral;
	}

	public override void StartAction()
	{
		m_ActionGoto = CreateAnimGoToCenter(m_Card);
		m_State = State.Goto;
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
				m_ActionWait = new ActionWait(0.0f); // plus de dlai ici
			}
			break;
		case State.FirstWait:
			if (m_ActionWait.DoAction() == false)
			{
				// FirstWait jumps straight to Eat; this animation never enters the AttractFood
				// state.
				m_State = State.Eat;
				m_ActionAttractFood = CreateActionAttractAndEatFood(m_Card);
				m_ActionAttractFood.StartAction();
			}
			break;
		case State.Eat:
			m_ActionAttractFood.OnGUI();
			if (m_ActionAttractFood.DoAction() == false)
			{
				m_State = State.Wait;
				m_ActionWait = new ActionWait(0);
				m_ActionWait.StartAction();
				
				// on a fini l'animation on peux maintenant passer la vitoire
				AudioClip audClip = (AudioClip) Resources.Load("Sons/SndEff_A_Victory-SHORT");
				GOMusicMgr.PlayClip2D(audClip, 1);
				
				
			}
			break;
		case State.Wait:
			return m_ActionWait.DoAction();
		}
		return true;
	}
}
