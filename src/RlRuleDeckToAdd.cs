using UnityEngine;
using System.Collections.Generic;
using math_pour_tous;


public class RlRuleDeckToAdd : RlRuleBase
{
	float m_SnappingRadius = PrefMgr.m_CardSize/2;


	public MthCardBase m_CardStart;				//la carte de départ
	public MthCardBase m_CardSnapped;			//la carte snapée

	//infos en cas d'un coup non auto
	public MthCardBase m_NonAutoCardStart = new MthCardBase();
	Vector2  m_NonAutoEvtPos;					//position de l'evt de fin de drag
	MthCardBase m_NonAutoCard;					//copie de la carte m_CardStart
	bool m_NonAutoTargetIsOnLeftSide;			//true si la cible est sur le board de gauche


	Texture2D m_TexGauffre = null;
	public float m_TimeStartDrawingTarget = 0f;		//depart du calcul pour zoomer la cible
	public float m_TimeStartLastDrawTarget = 0f;	//depart du calcul pour agrandir la cible si on la désele
	public Rect m_RectGauffre;						//Rect de la Gauffre
	public bool m_ShowGauffre = false;
	public bool m_SnapGauffre = false;

	ActionCardWantsToGo m_DeckCardWantsToGo;

	//////////////////////////////////////////////////////////////////////////////
	public RlRuleDeckToAdd()
	{
		
	}

	///////////////////////////////////////////////////////////////////////
	public override bool AcceptEvt(MouseUtil.Type _Type)
	{
		if(_Type == MouseUtil.Type.DragStart)
			return true;
		
		
		return false;
	}

	///////////////////////////////////////////////////////////////////////
	public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		if(_Card == null)
			return false;

		if(_Card.GetType() == typeof(MthCardCapsule))
			return false;		//on ne prend pas une carte qui est une capsule
		
		// While a non-auto move is pending, only the card that the slide action already holds may
		// be picked up again. Any other card is refused here, before the deck check.
		if(!m_IsNonAutoFinished)
		{
		
			//on prend la carte pour la réinjecter dans le board
			return _Card == m_DeckCardWantsToGo.m_Card;
		}
		else	//cas non auto
		{
			// A new non-auto move starts here. The slide action is created for this card and
			// started before the deck check, so it has already started even when the card turns
			// out not to be on the deck.
			m_NonAutoCardStart.CopyGraphicInfo(_Card);
			
			//on crée cette action pour faire glisser l'ensemble sous la carte
			m_DeckCardWantsToGo = new ActionCardWantsToGo(_Card, OverWantsToGo(_Card));
			m_DeckCardWantsToGo.StartAction();
		}
			
	
		if(MthLevelInst.m_Instance.CardIsOnDeck(_Card))
		{
			// Both sides are set to true so that either board may grow while the card is dragged;
			// the target side is not known yet.
			MthBoard.m_SnapPossibleLeft = true;
			MthBoard.m_SnapPossibleRight = true;					//pour permettre explicitement les agrandissements du board
			return true;
		}
		
		return false;
	}

	///////////////////////////////////////////////////////////////////////
	public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		m_CardStart = _Card;
		m_CardStart.m_IsPhantom = true;			//on indique que la carte de depart est un phantom
		m_CardSnapped = null;
	}


	///////////////////////////////////////////////////////////////////////
	public override void ExecuteDragMove(MouseUtil.Evt _Evt, ref int PriorityFound)
	{
		Vector2 pos = _Evt.m_Pos;
		
		m_SnapGauffre = false;
		
		// A snap needs a card on a board, of the same card type as the dragged card, with the
		// opposite value. Matching these makes the pair cancel to zero.
		MthCardBase card = MthLevelInst.m_Instance.FindNearestCardAtPos(pos,m_SnappingRadius);
		if(card != null)
		if( MthLevelInst.m_Instance.CardIsOnTopOfBoard(card) &&												//la carte est sur l'un des deux boards
			card.GetType() == RlRuleMgr.m_Inst.m_CardDrag.GetType() &&	//elle est de même orientation que la carte que l'on veut snaper
			card.IsOppositeValue(RlRuleMgr.m_Inst.m_CardDrag))			//elle est de valeur ouposée (Positif, Négatif)
		{
			bool goLeft = MthLevelInst.m_Instance.CardIsOnLeftBoard(card); 
			
			//test si le coup non-auto est du bon cote
			if(RlRuleMgr.m_Inst.IsInsideNonAutoState() == false || goLeft == m_NonAutoTargetIsOnLeftSide)
			{	
				m_CardSnapped = card;
				m_CardSnapped.m_IsSnapSelected = true;

				RlRuleMgr.m_Inst.SnappedRule = this;
				
				PriorityFound = 10;							//on indique qu'on a trouvé un snap
				GOMusicMgr.PlayClip2D("Sons/SndEff_A_SnapDetected_snap",1);
				
				
			}	
		}
		
		
		//Cas ou on snappe vers une des gauffres
		if(m_ShowGauffre)
		if(GeometryUtil.RectContainsPnt(m_RectGauffre,pos,m_SnappingRadius))
		{
			m_SnapGauffre = true;							//on indique que on a snappé une gauffre
			m_CardSnapped = null;
			RlRuleMgr.m_Inst.SnappedRule = this;
			
		 	PriorityFound = 10;								//on indique qu'on a trouvé un snap		
		}
	}

	///////////////////////////////////////////////////////////////////////
	public override void ExecuteSnappingDragMove(MouseUtil.Evt _Evt)
	{
		// Each frame moves the dragged card a tenth of a second's worth toward the target; at 60
		// fps deltaTime*10 is about 0.17, so the card covers about 17% of the remaining gap per
		// frame. A frame longer than 0.1 s gives a factor above 1 and overshoots the target.
		float decale = Time.deltaTime * 10;

		Vector2 pos = _Evt.m_Pos;

		//Cas ou on snappe vers une des gauffres
		if(m_SnapGauffre)
		{
			if(GeometryUtil.RectContainsPnt(m_RectGauffre,pos,m_SnappingRadius))
			{
				//on colle la carte juste où doit être la gauffre
				RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x*(1-decale) + m_RectGauffre.x * decale;
				RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y*(1-decale) + m_RectGauffre.y * decale;
				return;
			}
		}		
		else
		{

			MthCardBase card = MthLevelInst.m_Instance.FindNearestCardAtPos(pos,m_SnappingRadius);

			if(card == m_CardSnapped)
			{
				//on colle la carte sur la carte snapée
					
				RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x * (1-decale) + m_CardSnapped.m_WhereGlobal.x * decale;
				RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y * (1-decale) + m_CardSnapped.m_WhereGlobal.y * decale;
				
				return;
			}
		}		
	
		// The pointer has left the snap zone, so the selection highlight and the manager's snapped
		// rule are cleared together.
		if(m_CardSnapped != null)
		{
			m_CardSnapped.m_IsSnapSelected = false;
		}

		RlRuleMgr.m_Inst.SnappedRule = null;

	}
	
	///////////////////////////////////////////////////////////////////////
	bool ExecuteDragEnd_LL(MouseUtil.Evt _Evt, MthCardBase _Card)
	{


		// Shared drop logic. It returns false, plays the abort sound and adds no card when the
		// drop misses the board and no waffle was snapped.
		m_ShowGauffre = false;
		m_CardStart.m_IsPhantom = false;
		
		if(m_SnapGauffre == false)
		if(MthLevelInst.m_Instance.m_Board.IsInBoard(_Evt.m_Pos) == false)
		{
			AudioClip audio = (AudioClip) Resources.Load("Sons/SndEff_Abort");
			GOMusicMgr.PlayClip2D(audio,1);	
			return false;
		}

				
		///////////////////////
		//on va prendre la carte dans le deck et l'envoyer sur le board
		Vector2 posend = _Evt.m_Pos;
	
					//on prend une copie de la carte déplacée
		MthCardBase cardEnd = RlRuleMgr.m_Inst.m_CardDrag.Clone();
				
		// This converts the pointer position to the card's top-left corner, adjusted by half the
		// card's offset.
		posend.x = posend.x - cardEnd.m_WhereGlobal.width/2 + cardEnd.m_DecalCardX/2;
		posend.y = posend.y - cardEnd.m_WhereGlobal.height/2 + cardEnd.m_DecalCardY/2;

		ActionSerie seriemain = new ActionSerie();
		
		ActionPlaySound soundmain = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_D_DeckToAdd");
		
		bool goleft;
		// A waffle drop has no side under the pointer, so it uses the target side saved earlier.
		if(m_SnapGauffre)
			goleft = m_NonAutoTargetIsOnLeftSide;
		else
			goleft = MthBoard.m_Instance.IsInBoardLeft(_Evt.m_Pos);
		
		ActionCardAddToBoard action0 = new ActionCardAddToBoard(cardEnd,posend,goleft,false);
		
		seriemain.AddAction(soundmain);
		seriemain.AddAction(action0);
				
		StartAction(seriemain);

		return true;
	}

		
	///////////////////////////////////////////////////////////////////////
	public override bool ExecuteDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		if(ExecuteDragEnd_LL(_Evt,_Card) == false)
			return false;		
		

		MthCardBase card = RlRuleMgr.m_Inst.m_CardDrag;
		
		// The side is read from the drop point. The solution then targets the opposite side, so
		// the same move is shown on the other half of the equation.
		bool goLeft = MthBoard.m_Instance.IsInBoardLeft(_Evt.m_Pos);

		//on sauve les params pour la solution
		//-------------------------------------
		m_NonAutoEvtPos = _Evt.m_Pos;
		// This clone is taken before any later drag changes the card. ShowSolution and the waffle
		// placement depend on it.
		m_NonAutoCard = card.Clone();
		m_NonAutoTargetIsOnLeftSide = !goLeft;
		
	
		//-------------------------------------
		if(m_IsAutomatic)
		{
			ShowSolution();
		}
		else
		{
			RlRuleMgr.m_Inst.SetNonAutoMode(this);
			
			ComputeRectGauffre();
		}

		return true;
	
	}
	///////////////////////////////////////////////////////////////////////
	public override bool ExecuteNonAutoDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		m_CardStart.m_IsPhantom = false;
		
		if(m_SnapGauffre)
		{
			// The waffle has finished the required move. Ending the slide action and setting
			// m_IsNonAutoFinished stops UpdateDeckCardWantsToGo and Abort from touching it again.
			ExecuteDragEnd_LL(_Evt,null);
			
			m_DeckCardWantsToGo.EndAction();		//on annule l'action
			
			m_IsNonAutoFinished = true;
			
			m_ShowGauffre = false;
			
			MthLevelInst.AddAMove();
			return true;
		}
		
		
		// A drop outside the board or on the wrong side returns false: the manager counts the
		// refused move.
		if(MthLevelInst.m_Instance.m_Board.IsInBoard(_Evt.m_Pos) == false)
			return false;


		MthBoard board = MthBoard.m_Instance;
		
		bool goLeft = board.IsInBoardLeft(_Evt.m_Pos);	

		// Only a drop on the side saved as the target completes the non-auto move.
		if(goLeft == m_NonAutoTargetIsOnLeftSide)
		{
			MthLevelInst.AddAMove();
			ExecuteDragEnd_LL(_Evt,_Card);
			
			m_DeckCardWantsToGo.EndAction();		//on annule l'action
			
			m_IsNonAutoFinished = true;
			
			return true;
		}
		
		return false;
	}

	///////////////////////////////////////////////////////////////////////
	//lance l'explosion de la carte seule sur le bord et création d'une nouvelle
	//	lance la simplification
	void CreateFinalAction(MthCardBase _Card)
	{
		//on detruit la carte snapée
		new ActionCardDestroy(_Card).DoAction();
		
		
		//on ressuscite une carte à la place avec le bon signe
		ActionSerie serie = new ActionSerie();
		serie.AddAction(new ActionAnimPouf(_Card.GetGlobalPos(), _Card.m_ZoomGlobal, 0.5f));
		StartAction(serie);
		
		
		bool goLeft = MthLevelInst.m_Instance.CardIsOnLeftBoard(_Card); 
		
		Vector2 pos = _Card.GetGlobalPos(); 

		// The value 0 is the result of cancelling the snapped card with its opposite.
		MthCardEltNum card = new MthCardEltNum(0,RlRuleMgr.GetPreferedCardType());
		ActionCardAddToBoard action = new ActionCardAddToBoard(card,pos,goLeft,false);
	
		StartAction(action);
		
		StartAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_XmXTo0"));
	}
	
	///////////////////////////////////////////////////////////////////////
	public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		if(m_CardSnapped != null) m_CardSnapped.m_IsSnapSelected = false;
		RlRuleMgr.m_Inst.SnappedRule = null;
		m_ShowGauffre = false;
		m_CardStart.m_IsPhantom = false;
		
		//si on a trouvé un snap...
		if(m_SnapGauffre || (_Card != null && _Card.IsOppositeValue(RlRuleMgr.m_Inst.m_CardDrag)))
		{
			//on sauve les params pour la solution
			//-------------------------------------
			m_NonAutoEvtPos = _Evt.m_Pos;
			m_NonAutoCard = RlRuleMgr.m_Inst.m_CardDrag.Clone();

			if(m_SnapGauffre)
			{
				// Here the target side comes from the drop point; in the card branch it comes from
				// the board of the snapped card. Both take the opposite side.
				m_NonAutoTargetIsOnLeftSide = !MthBoard.m_Instance.IsInBoardLeft(_Evt.m_Pos);
				ExecuteDragEnd_LL(_Evt,null);
			}
			else
			{	
				MthLevelInst.AddAMove();
				m_NonAutoTargetIsOnLeftSide = !MthLevelInst.m_Instance.CardIsOnLeftBoard(_Card); 
					
				//on s'occupe de détruire la carte snapée, et de créer une carte à sa place
				CreateFinalAction(_Card);
			}
			//------------------------------------------

			if(m_IsAutomatic)
			{
				ShowSolution();
				
				// The automatic snap path counts two moves: one for the cancellation and one for
				// the shown mirror move.
				MthLevelInst.AddAMove();
			}
			else
			{
				RlRuleMgr.m_Inst.SetNonAutoMode(this);
			
				ComputeRectGauffre();
			}

			return true;
		}

		return false;
	}
	///////////////////////////////////////////////////////////////////////
	public override bool ExecuteNonAutoSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		// In this path a move is counted at entry, once for whichever branch completes the move.
		MthLevelInst.AddAMove();

		m_CardStart.m_IsPhantom = false;
		
		if(m_SnapGauffre)
		{
			m_ShowGauffre = false;
			
			ExecuteDragEnd_LL(_Evt,null);
			
			m_DeckCardWantsToGo.EndAction();		//on annule l'action
			
			m_IsNonAutoFinished = true;
			
			return true;
		}
	
		
		// _Card is dereferenced without a check, so this path needs a snapped card whenever no
		// waffle is hit.
		if(_Card.IsOppositeValue(RlRuleMgr.m_Inst.m_CardDrag))
		{

			m_ShowGauffre = false;
			
			CreateFinalAction(_Card);
				
			m_DeckCardWantsToGo.EndAction();		//on annule l'action
				
			m_IsNonAutoFinished = true;

			return true;
		}

		return false;
	}
	
	///////////////////////////////////////////////////////////////////////
	public override void ShowSolution()
	{
		// This is set first so that UpdateDeckCardWantsToGo and Abort leave the slide action alone
		// during the demonstration.
		m_IsNonAutoFinished = true;

		if(m_CardStart != null)
			m_CardStart.m_IsPhantom = false;
		
		
		//action permettant de calculer la position initiale de l'orchestration
		ActionSerie serie = new ActionSerie();
		
		
		ActionPlaySound soundmain = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_D_DeckToAdd");
		serie.AddAction(soundmain);
		
		MthBoard board = MthLevelInst.m_Instance.m_Board;
	
		// The hand's target is the drop point mirrored onto the other board, converted to a card
		// corner in the same way as ExecuteDragEnd_LL.
		Vector2 handpos = board.GetMirrorPos(m_NonAutoEvtPos);
		handpos.x = handpos.x - m_NonAutoCard.m_WhereGlobal.width/2 + m_NonAutoCard.m_DecalCardX/2;
		handpos.y = handpos.y - m_NonAutoCard.m_WhereGlobal.height/2 + m_NonAutoCard.m_DecalCardY/2;

		Vector2 posstart;
		posstart.x = m_CardStart.m_WhereGlobal.x;
		posstart.y = m_CardStart.m_WhereGlobal.y;


		ActionCardAddToBoard action0 = new ActionCardAddToBoard(m_NonAutoCard,posstart,m_NonAutoTargetIsOnLeftSide,false);
		
		ActionShowTexture handapp = new ActionShowTexture( posstart + new Vector2(PrefMgr.m_CardSize/2,PrefMgr.m_CardSize/2),PrefMgr.GetCardZoomVector(),RlRuleMgr.m_Inst.m_NonAutoHand,0.1f);
		
		handapp.SetStartingPos(RlRuleMgr.m_Inst.m_PosHandWaiting);
		
		ActionParallel parallelhandcard = new ActionParallel();
		
		ActionCardGoTo goto0 = new ActionCardGoTo(m_NonAutoCard,handpos, 1000);
		
		parallelhandcard.AddAction(goto0);
		
		// The hand slide lasts as long as the card's trip: distance divided by speed. For example,
		// 500 units at speed 1000 takes 0.5 s, which keeps the hand over the card.
		float howLong = Vector2.Distance(handpos,posstart)/goto0.m_Speed;
		
		ActionShowTexture handgoto = new ActionShowTexture(handpos + new Vector2(PrefMgr.m_CardSize/2,PrefMgr.m_CardSize/2),PrefMgr.GetCardZoomVector(),RlRuleMgr.m_Inst.m_NonAutoHand, howLong);
		handgoto.SetStartingPos(posstart + new Vector2(PrefMgr.m_CardSize/2,PrefMgr.m_CardSize/2));
		parallelhandcard.AddAction(handgoto);
	
		
		ActionShowTexture handdisapear = new ActionShowTexture( handpos + new Vector2(PrefMgr.m_CardSize/2,PrefMgr.m_CardSize/2),PrefMgr.GetCardZoomVector(),RlRuleMgr.m_Inst.m_NonAutoHand,0.1f);
		
		// The counters frame the demonstration, and input stays blocked until the whole sequence
		// has run.
		ActionCounter counter_start = new ActionCounter(true,RlRuleMgr.m_Inst.m_ShowHandCounter);
		ActionCounter counter_end = new ActionCounter(false,RlRuleMgr.m_Inst.m_ShowHandCounter);
		
		serie.AddAction(counter_start);
		serie.AddAction(action0);
		serie.AddAction(handapp);
		serie.AddAction(parallelhandcard);
		serie.AddAction(handdisapear);
		serie.AddAction(counter_end);
		serie.AddAction(new ActionBlockInput(m_Name));
		
		StartAction(serie);
	

		
	}
	
	////////////////////////////////////////////////////////
	public void ComputeRectGauffre()
	{
		if(m_TexGauffre == null)
		{
			// The texture is loaded once and then reused. Its size determines the waffle rect.
			m_TexGauffre = (Texture2D) Resources.Load("Images/Fx/gauffre");
		}

		m_ShowGauffre = true;
		m_TimeStartDrawingTarget = Time.time;

		m_RectGauffre.width  = m_TexGauffre.width *PrefMgr.m_CardZoomFactor;
		m_RectGauffre.height = m_TexGauffre.height*PrefMgr.m_CardZoomFactor;

		Vector2 pos ;
		
		//on veut placer la gauffre sur le board où la carte doit aller
		List<Rect> lrect;
		
		if(m_NonAutoTargetIsOnLeftSide)
		{
			MthCardGroupBase group = (MthCardGroupBase) MthLevelInst.m_Instance.GetEqtLine().m_LeftSide; 
		
			lrect = group.GetLRectVisible();
			
			pos = DplMgr.FindFurtherPosition(MthBoard.m_Instance.m_RectBoard1,lrect);
		}
		else
		{
			MthCardGroupBase group = (MthCardGroupBase) MthLevelInst.m_Instance.GetEqtLine().m_RightSide; 
			
			lrect = group.GetLRectVisible();
			
			pos = DplMgr.FindFurtherPosition(MthBoard.m_Instance.m_RectBoard2,lrect);
		}
		
		
			
		// In a board laid out in a line, the waffle goes at a fixed height and is centered on the
		// target board. In a V layout, it goes at the free spot that DplMgr finds among the
		// visible cards.
		if(MthBoard.m_Instance.m_IsInLine == true)
		{
			//-------------------------------------
			//Cas d'un board en ligne, on met la gauffre toujours au dessus
			m_RectGauffre.y      		= MthBoard.m_Instance.m_RectBoard1.y + MthBoard.m_Instance.m_RectBoard1.height + m_RectGauffre.height;

			//on se rapproche du centre du board
			if(m_NonAutoTargetIsOnLeftSide)
			{
				m_RectGauffre.x = MthBoard.m_Instance.m_RectBoard1.x + MthBoard.m_Instance.m_RectBoard1.width/2 - m_RectGauffre.width/2;
			}
			else
			{
				m_RectGauffre.x = MthBoard.m_Instance.m_RectBoard2.x + MthBoard.m_Instance.m_RectBoard2.width/2 - m_RectGauffre.width/2;
			}

			
		}
		else
		{
			//-------------------------------------			
			//Cas d'un board en V, on met la gauffre en fonction de la position des cartes restantes
			m_RectGauffre.y      		= pos.y;
			m_RectGauffre.x      		= pos.x;
		}
		
	}

	/////////////////////////////////////////////
	public override void GUIDrawGauffre()
	{
		if(m_ShowGauffre == false)
			return;

		
		Rect rect = m_RectGauffre;

		// This shifts the drawing by 9 zoomed units up and left, offsetting the texture against
		// the snap rect.
		rect.x -= 9*PrefMgr.m_CardZoomFactor;
		rect.y -= 9*PrefMgr.m_CardZoomFactor;
			
		rect = RlRuleSnapTargetBase.DoZoomTarget(rect,Time.time -m_TimeStartDrawingTarget) ;

		rect = GUIUtil.AdaptToScreenR(rect);

		GUI.DrawTexture(rect,m_TexGauffre);
	}
	
	///////////////////////////////////////////////////////////////////////
	public void UpdateDeckCardWantsToGo()
	{
		if(!m_IsNonAutoFinished && m_DeckCardWantsToGo != null)
			m_DeckCardWantsToGo.DoAction();	
	}
	
	///////////////////////////////////////////////////////////////////////
	public override void Abort() 
	{
		// The slide action is ended only while a non-auto move is still pending; otherwise it was
		// already ended.
		if(!m_IsNonAutoFinished && m_DeckCardWantsToGo != null)
		{
			m_DeckCardWantsToGo.EndAction();		//on annule l'action
		}
		m_ShowGauffre = false;
	
		base.Abort();
	}			
}
