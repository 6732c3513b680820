/*
 * Routes mouse clicks, double clicks and drags on cards to a set of rule objects and tracks the
 * drag state from start to end. The constructor builds click and drag rule lists in priority order
 * and merges them into m_LRule. A drag runs in three steps. ReceiveDragStart collects the rules
 * that accept the card and places a copy of it. ReceiveDragMove moves that copy and lets those
 * rules snap it. ReceiveDragEnd lets the snapped rule or the first accepting rule apply the
 * result, then resets through CleanStateDrag. While a non-auto rule is set, clicks are refused and
 * only that rule takes part in drags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RlRuleMgr
{
	/// <summary>
	/// Waiting between drags; Draging while the accepted rules follow the card freely; Snaping once
	/// a rule has claimed the card by setting SnappedRule.
	/// </summary>
	public enum State { Waiting, Draging, Snaping }

	/// <summary>
	/// Settings for one rule, applied by ApplyLRuleInfo: m_Txt is matched against a rule's m_Name,
	/// m_Used sets m_IsActive and m_Auto sets m_IsAutomatic.
	/// </summary>
	public class RuleInfo
	{
		public string m_Txt;
		public bool m_Used;
		public bool m_Auto;
	}
	
	/// <summary>
	/// Assigned by the constructor, so rules can reach the last built manager and its m_CardDrag
	/// through this field.
	/// </summary>
	static public RlRuleMgr m_Inst = null;
	
	public RlRuleMgr.State m_State;
	/// <summary>
	/// Set by rules through SnappedRule during ExecuteDragMove, cleared at the start of each
	/// Draging move step and in CleanStateDrag.
	/// </summary>
	private RlRuleBase m_SnappedRule;
	/// <summary>
	/// Copy of the dragged card that follows the mouse; it is added to the level's m_LCardInde list
	/// at drag start and removed in CleanStateDrag.
	/// </summary>
	public MthCardBase m_CardDrag;
	
	/// <summary>
	/// When not null the manager is in non-auto mode: clicks are refused and only this rule is
	/// asked during drags.
	/// </summary>
	public RlRuleBase m_NonAutoRule = null;
	/// <summary>
	/// Refused actions since the last SetNonAutoMode call, which resets it to 0.
	/// </summary>
	private int m_NonAutoNbError = 0;
	private static readonly int NonAutoMaxError = -1;
	 
	
	private bool m_DoShowHand = false;
	public Texture2D m_NonAutoHand;
	public Texture2D m_NonAutoHandWaiting;
	public Texture2D m_NonAutoHandForbiden;
	public Vector2 m_NonAutoHandDigitPos;
	/// <summary>
	/// GUIShowHand draws nothing while this counter's value is above zero.
	/// </summary>
	public ActionCounter.Counter m_ShowHandCounter = new ActionCounter.Counter();

		
	
	/// <summary>
	/// Set at drag start from the board the card came from, so ReceiveDragMove can keep the copy
	/// inside that board.
	/// </summary>
	public bool m_CardStartFromLeft;
	public bool m_CardStartFromRight;
	/// <summary>
	/// Centre of the hand icon, given in the coordinates passed to GUIUtil.AdaptToScreenR.
	/// </summary>
	public Vector2 m_PosHandWaiting = new Vector2(512, 720);
	/// <summary>
	/// Remembers that the last move was blocked, so the refusal sound plays once when the card
	/// first hits the board edge instead of on every move.
	/// </summary>
	public bool m_IsBlocked;
	
	/// <summary>
	/// Card type given to number cards that rules create, as RlRuleNAaddNAToNA does for a merged
	/// coefficient.
	/// </summary>
	public static MthCardPto.CardType PreferedCardType;
	public static MthCardPto.CardType GetPreferedCardType()
	{
		return (PreferedCardType);
	}

    /// <summary>
    /// Kept in fields so other code can query or update these rules directly; m_RuleTurnInDeck is
    /// the same instance placed in both the click and the drag list.
    /// </summary>
    public RlRuleDeckToAdd m_RuleDeckToAdd;
    public RlRuleDeckToDiv m_RuleDeckToDiv;
    public RlRuleDeckToMult m_RuleDeckToMult;
    public RlRuleTurnInDeck m_RuleTurnInDeck;
	 
    public bool IsTurnInDeckActive()
    {
        return m_RuleTurnInDeck.m_IsActive;
    }

	
	/// <summary>
	/// Lists are scanned in insertion order, so earlier rules win. For clicks the first executable
	/// rule runs. At drag end the first accepting rule that returns true handles the drop.
	/// </summary>
	public List<RlRuleBase> m_LRuleClic = new List<RlRuleBase>();
	public List<RlRuleBase> m_LRuleDoubleClic = new List<RlRuleBase>();
	public List<RlRuleBase> m_LRuleDrag = new List<RlRuleBase>();
	/// <summary>
	/// The click, double-click and drag rules merged, with no object added twice.
	/// </summary>
	public List<RlRuleBase> m_LRule = new List<RlRuleBase>();
	/// <summary>
	/// Drag rules that accepted the current drag start, in m_LRuleDrag order, or only the non-auto
	/// rule; the move and end steps consult only these.
	/// </summary>
	public List<RlRuleBase> m_LRuleDragFound = new List<RlRuleBase>();
	private Logger m_Logger = LogManager.getLogger(typeof(RlRuleMgr), Level.Error);
	
	 
	
	public RlRuleMgr()
	{
	    
		// Hand textures for the three deck-rule states chosen in GUIShowHand.
		this.m_NonAutoHand = (Texture2D)Resources.Load("Images/Fx/main2");
		this.m_NonAutoHandWaiting = (Texture2D)Resources.Load("Images/Fx/main2Grey");
		this.m_NonAutoHandForbiden = (Texture2D)Resources.Load("Images/Fx/main2NonAuto");
		this.m_NonAutoHandDigitPos = new Vector2(35, 12);
		m_Inst = this;

        m_RuleDeckToAdd = new RlRuleDeckToAdd();
        m_RuleDeckToDiv = new RlRuleDeckToDiv();
        m_RuleDeckToMult = new RlRuleDeckToMult();
        m_RuleTurnInDeck = new RlRuleTurnInDeck();
 
		// Kill rules are placed first so they are checked before the turn rules on a click.
		m_LRuleClic.Add(new RlRuleKill0());
		m_LRuleClic.Add(new RlRuleKill1());
        
        m_LRuleClic.Add(m_RuleTurnInDeck);
 
		m_LRuleClic.Add(new RlRuleTurnInMult());
		m_LRuleClic.Add(new RlRuleTurnOnlyCard());
		
		
		// Sharing the turn-in-deck instance means that activating it by name changes both its
		// click and its drag handling.
		m_LRuleDrag.Add(m_RuleTurnInDeck);
		m_LRuleDrag.Add(m_RuleDeckToAdd);
		m_LRuleDrag.Add(new RlRuleNaddNToN());
		m_LRuleDrag.Add(new RlRuleNmultNToN());
        m_LRuleDrag.Add(new RlRuleNAaddNAToNA());
		m_LRuleDrag.Add(m_RuleDeckToDiv);
		m_LRuleDrag.Add(m_RuleDeckToMult);
		m_LRuleDrag.Add(new RlRuleXmXTo0());

        m_LRuleDrag.Add(new RlRuleXdivXTo1());
 
		m_LRuleDrag.Add(new RlRuleMoveInBoard());
		
		
		// Kill rules also accept drags; they come after MoveInBoard, so a board move gets the
		// first chance to handle a drop.
		m_LRuleDrag.Add(new RlRuleKill1());
		m_LRuleDrag.Add(new RlRuleKill0());
		
		foreach (RlRuleBase rrb in m_LRuleClic)
		{
			this.m_LRule.Add(rrb);
		}
		foreach (RlRuleBase rrb in m_LRuleDoubleClic)
		{
			// FindIndex with Equals skips objects already added, such as m_RuleTurnInDeck.
			// Distinct objects of one class, like the RlRuleKill0 created for each list, are both
			// kept unless RlRuleBase overrides Equals.
			if (this.m_LRule.FindIndex(t => t.Equals(rrb)) == -1)
			{
				this.m_LRule.Add(rrb);
			}
		}
		foreach (RlRuleBase rrb in m_LRuleDrag)
		{
			if (this.m_LRule.FindIndex(t => t.Equals(rrb)) == -1)
			{
				this.m_LRule.Add(rrb);
			}
		}
	}
	
	

	/// <summary>
	/// Write-only entry point for rules claiming the snap; ReceiveDragMove checks the field after
	/// each rule to stop its loop and switch to Snaping.
	/// </summary>
	public RlRuleBase SnappedRule
	{
		set
		{
			this.m_Logger.Debug("Set SnappedRule: {0}", value);
			this.m_SnappedRule = value;
		}
	}
	
	/// <summary>
	/// Matches by m_Name in all three lists, so a shared rule object gets the same flags twice and
	/// every rule with that name changes; an unknown name changes nothing.
	/// </summary>
	public void SetRuleAttribute(string _RuleName, bool _IsActive, bool _IsAutomatic)
	{
		foreach (RlRuleBase rrb in m_LRuleClic)
		{
			if(rrb.m_Name == _RuleName)
			{
				rrb.m_IsActive = _IsActive;
				rrb.m_IsAutomatic = _IsAutomatic;
			}
		}
		foreach (RlRuleBase rrb in m_LRuleDoubleClic)
		{
			if(rrb.m_Name == _RuleName)
			{
				rrb.m_IsActive = _IsActive;
				rrb.m_IsAutomatic = _IsAutomatic;
			}			
		}		
		foreach (RlRuleBase rrb in m_LRuleDrag)
		{
			if(rrb.m_Name == _RuleName)
			{
				rrb.m_IsActive = _IsActive;
				rrb.m_IsAutomatic = _IsAutomatic;
			}
		}	
	}
	
	/// <summary>
	/// Gives every listed rule the same flags, so a later ApplyLRuleInfo call can then override
	/// single rules by name.
	/// </summary>
	public void SetDefaultRuleInfo(bool _IsActive, bool _IsAutomatic)
	{
		foreach (RlRuleBase rrb in m_LRuleClic)
		{
				rrb.m_IsActive = _IsActive;
				rrb.m_IsAutomatic = _IsAutomatic;
		}
		foreach (RlRuleBase rrb in m_LRuleDoubleClic)
		{
				rrb.m_IsActive = _IsActive;
				rrb.m_IsAutomatic = _IsAutomatic;
		}
		foreach (RlRuleBase rrb in m_LRuleDrag)
		{
				rrb.m_IsActive = _IsActive;
				rrb.m_IsAutomatic = _IsAutomatic;
		}
	}
	
	/// <summary>
	/// Entries are applied in order, so for a repeated name the last entry wins.
	/// </summary>
	public void ApplyLRuleInfo(List<RuleInfo> _LRuleInfo)
	{
		foreach(RuleInfo ri in _LRuleInfo)
		{
			this.SetRuleAttribute(ri.m_Txt, ri.m_Used, ri.m_Auto);
		}
	}
	 
	public void ReceiveNoEvent()
	{
		
	}
	
	public void ReceiveClic(MouseUtil.Evt _Evt, MthCardBase _Card)
	{		
		HandleClicWithRules(_Evt, _Card, m_LRuleClic, "Clic");
	}
	
	public void ReceiveDoubleClic(MouseUtil.Evt _Evt, MthCardBase _Card)
	{		
		HandleClicWithRules(_Evt, _Card, m_LRuleDoubleClic, "DoubleClic");
	}
	
	/// <summary>
	/// Shared by click and double click. It refuses any click in non-auto mode; otherwise it runs
	/// only the first active rule whose CanExecute accepts the card.
	/// </summary>
	private void HandleClicWithRules(MouseUtil.Evt _Evt, MthCardBase _Card, List<RlRuleBase> _LRules, string _ClicType)
	{
		// In non auto mode, the players have to find the solution by themselves
		if (m_NonAutoRule != null)
		{
			NonAutoRefuseAction(_Evt);
			return;
		}

		RlRuleBase rule = FindExecutableRule(_LRules, _Evt, _Card);
		if (rule != null)
		{
			m_Logger.Debug("ExecuteRule For {1}: {0}", rule.m_Name, _ClicType);
			DebugMgr.RegisterRuleExecute(rule, _Evt, _ClicType);
			rule.ExecuteClic(_Evt, _Card);
		}
	}
	
	/// <summary>
	/// Returns null for an empty list or when no active rule can execute.
	/// </summary>
	private RlRuleBase FindExecutableRule(List<RlRuleBase> _LRules, MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		foreach (RlRuleBase rrb in _LRules)
		{
			if (rrb.m_IsActive && rrb.CanExecute(_Evt, _Card))
			{
				return rrb;
			}
		}
		 
		return null;
	}
	 
	/// <summary>
	/// Unlike clicks, every active drag rule that accepts gets ExecuteDragStart, so several rules
	/// can follow one drag and compete later through snapping or at drag end.
	/// </summary>
	public void ReceiveDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		m_LRuleDragFound.Clear();
		// Cleared first because a rule's CanExecute may set m_CardDrag itself, as
		// RlRuleNAaddNAToNA does with a copy of its whole term; the clone below is made only when
		// no rule did.
		m_CardDrag = null;
		
		if(m_NonAutoRule == null)
		{
			foreach (RlRuleBase rrb in m_LRuleDrag)
			{
				if (rrb.m_IsActive && rrb.CanExecute(_Evt, _Card))
				{
					m_Logger.Debug("ExecuteRule For ExecuteDragStart: {0}", rrb.m_Name);
					DebugMgr.RegisterRuleExecute(rrb, _Evt, "ExecuteDragStart");
					rrb.ExecuteDragStart(_Evt, _Card);
					m_LRuleDragFound.Add(rrb);
				}
			}
		}
		else
		{
			bool AtLeastOne = false;
			// In non-auto mode only the chosen rule is asked, and a refusal from it counts as an
			// error.
			if (m_NonAutoRule.CanExecute(_Evt, _Card))
			{
				m_Logger.Debug("ExecuteRule For ExecuteDragStart: {0}", m_NonAutoRule.m_Name);
				DebugMgr.RegisterRuleExecute(m_NonAutoRule, _Evt, "ExecuteDragStart");
				m_NonAutoRule.ExecuteDragStart(_Evt, _Card);
				m_LRuleDragFound.Add(m_NonAutoRule);
				AtLeastOne = true;
			}
			if(!AtLeastOne)
			{
				NonAutoRefuseAction(_Evt);
				return;
			}
		}
		
		// If no rule accepted, no copy is placed, so ReceiveDragMove has nothing to move.
		if(m_LRuleDragFound.Count > 0 && _Card != null)
		{
			if(m_CardDrag == null)
			{
				m_CardDrag = _Card.Clone();
			}
			// The copy is put at the card's global position and detached from its parent before it
			// joins the level's m_LCardInde list.
			m_CardDrag.m_WhereLocal.x = _Card.m_WhereGlobal.x;
			m_CardDrag.m_WhereLocal.y = _Card.m_WhereGlobal.y;
			m_CardDrag.m_Parent = null;
			MthLevelInst.m_Instance.m_LCardInde.Add(m_CardDrag);
		}
		
		// The state becomes Draging even when no rule accepted; later moves then run the rule loop
		// over an empty list.
		m_State = State.Draging;
		m_SnappedRule = null;
		
		
		// Used by the board limit in ReceiveDragMove; both are false when the card is on neither
		// board.
		m_CardStartFromLeft = MthLevelInst.m_Instance.CardIsOnLeftBoard(_Card);
		m_CardStartFromRight = MthLevelInst.m_Instance.CardIsOnRightBoard(_Card);
	}
	
	/// <summary>
	/// Called on each mouse move during a drag. In Draging it moves the copy and lets the accepted
	/// rules try to snap. In Snaping only the snapped rule runs, and the state returns to Draging
	/// once that rule clears SnappedRule.
	/// </summary>
	public void ReceiveDragMove(MouseUtil.Evt _Evt)
	{
		switch (m_State)
		{
            case State.Draging:
                if (m_CardDrag != null)
                {
                    Vector2 mousePosition = _Evt.m_Pos;
                    Rect visibleCardRect = m_CardDrag.GetVisibleCardRect();

                    // A card taken from a board may not leave it. Half the visible width is the
                    // margin, so the cursor must stay that far inside the board. A blocked copy
                    // stays where it was last placed.
                    bool leftSideBlocked = m_CardStartFromLeft && !MthBoard.m_Instance.IsInBoardLeft(mousePosition, visibleCardRect.width / 2);
                    bool rightSideBlocked = m_CardStartFromRight && !MthBoard.m_Instance.IsInBoardRight(mousePosition, visibleCardRect.width / 2);
                    if (!leftSideBlocked && !rightSideBlocked)
                    {
                        // Centres the copy on the cursor: with the mouse at (400, 300) and a 100
                        // by 140 visible card, the copy's corner goes to (350, 230).
                        m_CardDrag.m_WhereLocal.x = mousePosition.x - visibleCardRect.width / 2;
                        m_CardDrag.m_WhereLocal.y = mousePosition.y - visibleCardRect.height / 2;
                        m_IsBlocked = false;
                    }
                    else
                    {
                        if (!m_IsBlocked)
                            this.SoundNonAuthorized(4);
                        m_IsBlocked = true;
                    }
                }
                // The snapped rule is cleared before the loop. A rule signals a snap by setting
                // SnappedRule during ExecuteDragMove, and the first rule that snaps stops the
                // loop. priorityFound is shared by reference so rules can compare priorities.
                this.m_SnappedRule = null;
                int priorityFound = 0;
                foreach (RlRuleBase rrb in m_LRuleDragFound)
                {
                    if (this.m_SnappedRule != null)
                        break;
                    // In non-auto mode only the non-auto rule may move or snap.
                    if (m_NonAutoRule == null || rrb == m_NonAutoRule)
                    {
                        m_Logger.Debug("ExecuteRule For ExecuteDragMove: {0}", rrb.m_Name);
                        DebugMgr.RegisterRuleExecute(rrb, _Evt, "ExecuteDragMove");
                        rrb.ExecuteDragMove(_Evt, ref priorityFound);
                    }

                }
                if (this.m_SnappedRule != null)
                {
                    this.m_State = State.Snaping;
                }
                break;
            case State.Snaping:
                m_Logger.Debug("ExecuteRule For ExecuteSnappingDragMove: {0}", this.m_SnappedRule.m_Name);
                DebugMgr.RegisterRuleExecute(this.m_SnappedRule, _Evt, "ExecuteSnappingDragMove");
                this.m_SnappedRule.ExecuteSnappingDragMove(_Evt);



                // ExecuteSnappingDragMove can release the snap by setting SnappedRule to null; the
                // next move then goes back through the full rule loop.
                if (this.m_SnappedRule == null)
                {
                    this.m_State = State.Draging;
                }
                break;
		}
	}
	
	/// <summary>
	/// Replays the final move so the snap matches the release point, then applies the drop
	/// according to the state and the mode, and ends with CleanStateDrag in every case.
	/// </summary>
	public void ReceiveDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{				 
		// Update just before the end if the mouse moved from the last step
		// useless if clic	
		this.ReceiveDragMove(_Evt);
		switch (m_State)
		{
            case State.Draging:
                if (m_NonAutoRule != null)
                {
                    // Without a snap, the non-auto rule judges the plain drop. A correct drop ends
                    // non-auto mode once the rule reports it is finished; a wrong one counts as a
                    // refusal.
                    if (m_NonAutoRule.ExecuteNonAutoDragEnd(_Evt, _Card))
                    {
                        m_Logger.Debug("ExecuteRule For ExecuteNonAutoDragEnd: {0}", m_NonAutoRule.m_Name);
                        DebugMgr.RegisterRuleExecute(m_NonAutoRule, _Evt, "ExecuteNonAutoDragEnd");
                        if (m_NonAutoRule.IsNonAutoFinished())
                            this.SetNonAutoMode(null);
                    }
                    else
                    {
                        NonAutoRefuseAction(_Evt);
                    }
                }
                else
                {
                    // The first rule returning true handles the drop and stops the loop; if none
                    // does, only the cleanup below takes effect.
                    foreach (RlRuleBase rrb in m_LRuleDragFound)
                    {
                        m_Logger.Debug("ExecuteRule For DragEnd: {0}", rrb.m_Name);
                        DebugMgr.RegisterRuleExecute(rrb, _Evt, "ExecuteDragEnd");
                        if (rrb.ExecuteDragEnd(_Evt, _Card))
                        {
                            break;
                        }
                    }
                }
                break;
            case State.Snaping:
                if (m_NonAutoRule != null)
                {
                    // In non-auto mode, a snap held by any rule other than the non-auto rule is
                    // refused.
                    if (this.m_SnappedRule != m_NonAutoRule)
                    {
                        NonAutoRefuseAction(_Evt);
                    }
                    else if (m_NonAutoRule.ExecuteNonAutoSnappingDragEnd(_Evt, _Card))
                    {
                        m_Logger.Debug("ExecuteRule For ExecuteNonAutoSnappingDragEnd: {0}", m_NonAutoRule.m_Name);
                        DebugMgr.RegisterRuleExecute(m_NonAutoRule, _Evt, "ExecuteNonAutoSnappingDragEnd");
                        if (m_NonAutoRule.IsNonAutoFinished())
                        {
                            this.SetNonAutoMode(null);
                        }
                    }
                    else
                    {
                        NonAutoRefuseAction(_Evt);
                    }
                }
                else
                {
                    // In auto mode the snapped rule applies its result; its return value is not
                    // used here.
                    m_Logger.Debug("ExecuteRule For ExecuteSnappingDragEnd: {0}", this.m_SnappedRule.m_Name);
                    DebugMgr.RegisterRuleExecute(this.m_SnappedRule, _Evt, "ExecuteSnappingDragEnd");
                    this.m_SnappedRule.ExecuteSnappingDragEnd(_Evt, _Card);
                }
                break;
		}
		CleanStateDrag();
	}
	
	/// <summary>
	/// m_CardDrag is removed from the level but not set to null here; ReceiveDragStart clears it at
	/// the next drag. A rule still snapped gets NonAutoAbortDrag before the state returns to
	/// Waiting.
	/// </summary>
	public void CleanStateDrag()
	{
		RlSnapMgr.StopSnap();
		m_LRuleDragFound.Clear();
		if(m_CardDrag != null)
		{
			MthLevelInst.m_Instance.m_LCardInde.Remove(m_CardDrag);
		}
		if(this.m_SnappedRule != null)
		{
			this.m_SnappedRule.NonAutoAbortDrag();
			this.m_SnappedRule = null;
		}
		this.m_State = State.Waiting;
		
		MthCardLine mcl = MthLevelInst.m_Instance.GetEqtLine();
		if(mcl != null)
		{
			mcl.SetPhantom(false);
		}
	}
	
	/// <summary>
	/// Builds the sound name from the number: 0 or less plays Sons/SndEff_Abort, while 4 plays
	/// Sons/SndEff_Abort4.
	/// </summary>
	public void SoundNonAuthorized(int _which)
	{
		string _file = "Sons/SndEff_Abort";
		
		if(_which >0)
		{
			_file  = _file + _which;
		}

		GOMusicMgr.PlayClip2D(_file, 1);    	
	}
	
	/// <summary>
	/// The previous non-auto rule is aborted first, so only one rule is pending at a time; null
	/// leaves non-auto mode. The error count restarts and the new rule is marked unfinished.
	/// </summary>
	public void SetNonAutoMode(RlRuleBase _NonAutoRule)
	{
		if(this.m_NonAutoRule != null)
		{
			this.m_NonAutoRule.Abort();
		}
		this.m_NonAutoRule = _NonAutoRule;
		this.m_NonAutoNbError = 0;
		if (m_NonAutoRule != null)
			m_NonAutoRule.m_IsNonAutoFinished = false;
	}
	
	/// <summary>
	/// Counts the refusal as a move, plays the generic abort sound and shows a red puff. Shifting
	/// the cursor by half a card size up and left centres the puff on it.
	/// </summary>
	public void NonAutoRefuseAction(MouseUtil.Evt _Evt)
	{
		MthLevelInst.AddAMove();
		
		this.m_NonAutoNbError ++;		
		SoundNonAuthorized(0);
		Vector2 Sz = new Vector2(PrefMgr.m_CardSize / 2, PrefMgr.m_CardSize / 2);
		ActionAnimPouf action = new ActionAnimPouf(_Evt.m_Pos - Sz, PrefMgr.GetCardZoomVector(), 0.5f, Color.red);
		MainScript.m_Instance.m_ActionMgr.Add(action);
		if(m_NonAutoNbError == NonAutoMaxError)
		{
			this.NonAutoShowAction();
		}
	}
	
	/// <summary>
	/// Lets the rule show its solution, then leaves non-auto mode, which also aborts that rule
	/// through SetNonAutoMode.
	/// </summary>
	public void NonAutoShowAction()
	{
		m_NonAutoRule.ShowSolution();
		this.SetNonAutoMode(null);
	}
	
	public bool IsInsideNonAutoState()
	{
		return(m_NonAutoRule != null);
	}

	/// <summary>
	/// True only while the deck-to-add rule is active and the deck still holds elements.
	/// </summary>
	public bool HasADeckRuleActive()
	{
        return m_RuleDeckToAdd.m_IsActive && MthLevelInst.m_Instance.m_CardGroupDeck.m_LEqtGroupElt.Count > 0;
	}
	
	public bool HasADeckRuleNonAuto()
	{
		return (! m_RuleDeckToAdd.m_IsAutomatic);
	}
	
	/// <summary>
	/// Draws only while HasADeckRuleActive holds. It uses the grey hand when the deck rule is
	/// automatic, the forbidden hand when it is not, and a pulsing hand while non-auto mode is on.
	/// </summary>
	public void GUIShowHand()
	{
		if(m_ShowHandCounter.m_Value > 0)
		{
			return;
		}
		Rect destR;
		destR = new Rect();
		
		float scaleFactor = 1;
		
		Texture2D sel2d = m_NonAutoHandWaiting;
		 
        if (HasADeckRuleActive())
		{
			if (HasADeckRuleNonAuto())
			{
				sel2d = m_NonAutoHandForbiden;
				
				if(IsInsideNonAutoState())
				{
					// The scale swings between 0.95 and 1.05. The position uses the unscaled size,
					// so the pulse grows from the top-left corner, not from the centre.
					scaleFactor = 1 + 0.05f * Mathf.Cos(Time.time * 18);
					sel2d = m_NonAutoHand;
				}
				 
			}

			destR.x = m_PosHandWaiting.x - sel2d.width / 2;
			destR.y = m_PosHandWaiting.y - sel2d.height / 2;
			destR.width = sel2d.width * scaleFactor;
			destR.height = sel2d.height	 * scaleFactor;
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(destR), sel2d);
        }
	}
	
	private void GUIDrawTarget()
	{
		if(m_NonAutoRule != null)
		{
			m_NonAutoRule.GUIDrawGauffre();
		}
	}
	
	private void GUIDrawSnap()
	{
		if(m_SnappedRule != null)
		{
			this.m_SnappedRule.GUIDrawSnap();
		}
	}
	
	/// <summary>
	/// The snap preview is drawn after the non-auto target, so it appears above it.
	/// </summary>
	public void GUIShow()
	{
		if(m_DoShowHand)
		{
			GUIShowHand();
		}
		GUIDrawTarget();
		GUIDrawSnap();
	}
	
	/// <summary>
	/// Refreshes the deck-card targets of the three deck rules, in a fixed order.
	/// </summary>
	public void UpdateWaiting()
	{
        m_RuleDeckToAdd.UpdateDeckCardWantsToGo();
        m_RuleDeckToDiv.UpdateDeckCardWantsToGo();
        m_RuleDeckToMult.UpdateDeckCardWantsToGo();
	}
 	
}
