/*
 * Implements the rule that takes a card on the equation line and multiplies or divides every term
 * of both sides by it. CanExecute builds snap targets around each term of the left and right
 * MthCardGroupAdd sides. ExecuteSnappingDragMove opens an animated empty slot inside a
 * MthCardGroupMult and steers the dragged card and its mirror copies toward it.
 * ExecuteSnappingDragEnd puts the card into the term it was dropped on, then MarkGauffre leaves
 * one placeholder card per remaining term, which ShowSolution fills by animation in automatic mode
 * or the player fills through ExecuteNonAutoSnappingDragEnd. m_IsNonAutoFinished, the done-card
 * list and the to-do and done counters carry state across these calls, and the ActionCardWantsToGo
 * started in CanExecute runs until a round ends or Abort is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RlRuleDeckToMultOrDiv : RlRuleSnapTargetBase
{
    internal readonly Logger m_Logger;

    /// <summary>
    /// Chooses both how the dragged card joins a MthCardGroupMult (passed as the sign flag to Add
    /// and EqtGroupElt) and which targets are built: left and right of each plain term when true,
    /// one target under it when false.
    /// </summary>
    public bool m_IsPositiv = true;
    /// <summary>
    /// Index into a MthCardGroupMult's m_LRInter lists, also passed to FindRectInter and
    /// InterIsOnBorder, so it picks which list of inter rectangles becomes snap targets.
    /// </summary>
    public int m_KSide;
    /// <summary>
    /// Set to 0 in CanExecute and then raised by the term count of each side, so for two terms on
    /// the left and one on the right it is 3.
    /// </summary>
    public int m_NbNonAutoToDo;
    /// <summary>
    /// Raised once per drop in AddTheCardToBoard; the round is finished when it reaches
    /// m_NbNonAutoToDo. It is only zeroed when CanExecute starts a new round.
    /// </summary>
    public int m_NbNonAutoDone;
    public MthCardBase m_NonAutoCardStart = new MthCardBase();
    /// <summary>
    /// Terms (or the groups made from them) that already received the card; AddSnapTargetSide and
    /// CreateShowOneSolutionAction skip them so no term gets the card twice.
    /// </summary>
    public List<MthCardBase> m_LNonAutoCardDone = new List<MthCardBase>();
    /// <summary>
    /// Copy of the snap targets taken at drop time, after the placeholders are set, which
    /// ShowSolution walks to animate the remaining placements.
    /// </summary>
    public List<RlSnapTarget> m_LNonAutoSnapTarget = new List<RlSnapTarget>();

    //---------------------------------
    //--- for smooth empty box
    public MthCardBase m_LastSelected = null;
    /// <summary>
    /// Index of m_EmptySlot inside m_LastSelected; reset to -1 whenever the slot is removed or
    /// replaced.
    /// </summary>
    public int m_LastPosition;
    /// <summary>
    /// Time.time when the slot was inserted; ResizeInter is driven by the time elapsed since then
    /// divided by m_LastMoveLength.
    /// </summary>
    public float m_LastStartTime = 0.0f;
    /// <summary>
    /// Group x position before the slot was inserted; RemoveInter restores it and ResizeInter
    /// interpolates from it toward m_LastGoalPosX.
    /// </summary>
    public float m_LastStartPosX = 0.0f;
    public float m_LastGoalPosX = 0.0f;
    /// <summary>
    /// Duration in seconds of the slot opening: 0.01 when the inter rectangle is on the group
    /// border, otherwise m_LastMoveLengthMax.
    /// </summary>
    public float m_LastMoveLength;
    public float m_LastMoveLengthMax = 0.25f;
    /// <summary>
    /// One placeholder card created in the constructor; every method finds it inside a group by
    /// reference comparison, so it must not be replaced by another instance while a slot is open.
    /// </summary>
    public MthCardBase m_EmptySlot = null;
    /// <summary>
    /// Global position the dragged card is steered toward while the slot opens, recomputed each
    /// frame by ResizeInter.
    /// </summary>
    public Vector2 m_EmptySlotTarget;
    /// <summary>
    /// Set back to true on every unsnapped move so that the first snapped frame places the mirrors
    /// without smoothing the dragged card.
    /// </summary>
    private bool m_FirstDrawOf_RSTFound = true;
    //--------------------------------
     
    internal MthMultDivResources m_MultDivResources = new MthMultDivResources();

    //--------------------------------
    private ActionCardWantsToGo m_DeckCardWantsToGo = null;


    public RlRuleDeckToMultOrDiv()
	{
        // Only messages at Error level are requested from this logger.
        m_Logger = LogManager.getLogger(this.GetType(), Level.Error);

        m_Name = "DeckToMultOrDiv";
        // The empty slot is an MthCardEltStr so it can be inserted as a normal element of a
        // MthCardGroupMult.
        m_EmptySlot = new MthCardEltStr("InterMult", MthCardPto.CardType.Pokemon);
	}

    private bool IsCardAlreadyDone(MthCardBase _CardToCheck)
    {
        // List.Contains uses the element's Equals, so unless MthCardBase overrides it this is an
        // identity check on the card object.
        return m_LNonAutoCardDone.Contains(_CardToCheck);
    }

    //--------------------------------------------
    internal bool IsSnapOnAloneCardOnDeck()
    {
        // Look at the depth in the tree to be sure there is no level above

        int nbOfLevelForThisCard = m_RSTFound.m_AssociatedCard.CountLevel();
        // level 0 : the card alone ; 1 the card inside a group of mult/div ; 2 if the card is inside a group mult/div but the the group is inside a div/mult
        if (nbOfLevelForThisCard > 3)
        {
            // Nesting counts from 0 to 3 pass this check; only a count above 3 is rejected. The
            // method reads m_RSTFound, so it needs a target already found.
            return false;
        }

        // If the card is the result of a BlackBox : not OK :
        if (m_RSTFound.m_AssociatedCard.GetType() == typeof(MthCardGroupMult))
        {
            // Exact type comparison: a subclass of MthCardGroupMult would not be caught here.
            return false;
        }

        return true;
    }
    
    //--------------------------------------------
    private void AddSnapTargetSide(MthCardBase mcb, MthCardBase _CardMoving)
    {
        // Throws InvalidCastException if a side is not a MthCardGroupAdd.
        MthCardGroupAdd mcga = (MthCardGroupAdd)mcb;
        // Counts every term of the side, including ones skipped below as already done.
        m_NbNonAutoToDo += mcga.Count();

        for (int i = 0; i < mcga.Count(); i++)
        {
            MthCardBase mthCardInter = mcga.Get(i);

            // Terms handled earlier in this round get no new targets.
            if (IsCardAlreadyDone(mthCardInter))
            {
                continue;
            }

            if (mthCardInter.GetType() == typeof(MthCardGroupMult))
            {
                MthCardGroupMult mcgmcInter = (MthCardGroupMult)mthCardInter;
                // Refreshes m_LRInter before it is read, so the rectangles match the group's
                // current layout.
                mcgmcInter.ComputeLRectInter();

                // One Complete target per inter rectangle on side m_KSide, so the card can be
                // dropped between any two factors of the group.
                for (int j = 0; j < mcgmcInter.m_LRInter[m_KSide].Count; j++)
                {
                    this.RegisterSnapTarget(new RlSnapTarget(mcgmcInter.m_LRInter[m_KSide][j], this, mcgmcInter, RlSnapTarget.Orientation.Complete));
                }
            }

            else
            {
                bool isOpposite = false;

                // A term that IsOppositeValue of the moving card keeps only a one-sided
                // orientation (Left, Right or Under) instead of Complete.
                if (mthCardInter.IsOppositeValue(_CardMoving))
                {
                    isOpposite = true;
                }
                

                // Multiplying gives two targets per plain term, left and right, with offset 0 and
                // a final target equal to the snap position. With two plain terms on each side,
                // that makes 8 targets.
                if (m_IsPositiv)
                {
                    RlSnapTarget rst = new RlSnapTarget(RlRuleSnapTargetBase.LeftOf(mthCardInter, 0), this, mthCardInter, isOpposite ? RlSnapTarget.Orientation.Left : RlSnapTarget.Orientation.Complete);
                    rst.SetFinalTarget(RlRuleSnapTargetBase.LeftOf(mthCardInter, 0));
                    this.RegisterSnapTarget(rst);

                    rst = new RlSnapTarget(RlRuleSnapTargetBase.RightOf(mthCardInter, 0), this, mthCardInter, isOpposite ? RlSnapTarget.Orientation.Right : RlSnapTarget.Orientation.Complete);
                    rst.SetFinalTarget(RlRuleSnapTargetBase.RightOf(mthCardInter, 0));
                    this.RegisterSnapTarget(rst);
                }
                else
                {
                    // Dividing gives a single target under the term.
                    this.RegisterSnapTarget(new RlSnapTarget(RlRuleSnapTargetBase.Under(mthCardInter), this, mthCardInter, isOpposite ? RlSnapTarget.Orientation.Under : RlSnapTarget.Orientation.Complete));
                }
            }
        }
    }
	
    //-------------------------------------------------------
    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        if (_Card == null)
        {
            return false;
        }
        // Capsule cards cannot start this rule.
        if (_Card.GetType() == typeof(MthCardCapsule))
        {
            return false;
        }

        // While a previous round is not finished, only the card that started it is accepted, and
        // the existing targets are kept as they are instead of being rebuilt.
        if (m_IsNonAutoFinished == false)
        {
            if (_Card != m_DeckCardWantsToGo.m_Card)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        // Starts a fresh round: nothing counts as done yet, so every term gets targets again.
        m_LNonAutoCardDone.Clear();

        // Raz auto ou non
        m_CardStart=null;
        // copy of the start card in another var
        m_NonAutoCardStart.CopyGraphicInfo(_Card);

        // creation of the action
        m_DeckCardWantsToGo = new ActionCardWantsToGo(_Card, RlRuleBase.OverWantsToGo(_Card));

        // We start it !
        m_DeckCardWantsToGo.StartAction();

        
        StartSnapTarget();

        // Only a card lying on the equation line can be multiplied or divided into the sides.
        if (MthLevelInst.m_Instance.CardIsOnDeck(_Card))
        {
            m_NbNonAutoToDo = 0;
            // The done counter is zeroed only at the start of a round, so an unfinished round
            // keeps its progress.
            if (m_IsNonAutoFinished) // If it is the first time we launch the execution
            {
                m_NbNonAutoDone = 0;
            }
            // Left side first, then right, so targets are registered in that order, which
            // MarkGauffre relies on when it picks the first target per term.
            AddSnapTargetSide(MthLevelInst.m_Instance.GetEqtLine().m_LeftSide, _Card);
            AddSnapTargetSide(MthLevelInst.m_Instance.GetEqtLine().m_RightSide, _Card);
            if (!m_IsNonAutoFinished)
            {
                MarkGauffre();
            }
            // The rule applies only if at least one target was built.
            return m_LSnapTarget.Count > 0;
        }

        return false;
    }

    public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        base.ExecuteDragStart(_Evt, _Card);

        // Each target gets a detached, hidden clone of the dragged card; ExecuteSnappingDragMove
        // shows and moves these mirrors so the player sees where every copy would land.
        for (int i = 0; i < m_LSnapTarget.Count; i++)
        {
            MthCardBase mirror = _Card.Clone();
            mirror.m_Parent = null;
            mirror.m_ShowCard = false;
            m_LSnapTarget[i].m_MirrorCard = mirror;
        }
    }

    // ---------------
    //---- Pour finir les multiplication et diviser

    private void RemoveInter()
    {
        // Acts only when the slot was inserted into a MthCardGroupMult. It removes the slot,
        // restores the group's x position and clears the selection; if the slot is not found, the
        // selection stays.
        if ((m_LastSelected != null) && (m_LastSelected.GetType() == typeof(MthCardGroupMult)))
        {
            MthCardGroupMult mcgm = (MthCardGroupMult)m_LastSelected;

            for (int e = 0; e < mcgm.m_LEqtGroupElt.Count; e++)
            {
                MthCardGroupMult.EqtGroupElt mcge = mcgm.m_LEqtGroupElt[e];

                // if card is the card we want to remove !
                if (mcge.m_Value == m_EmptySlot)
                {
                    mcgm.m_LEqtGroupElt.RemoveAt(e);
                    mcgm.m_WhereLocal.x = m_LastStartPosX;
                    m_LastSelected = null;
                    m_LastPosition = -1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// _HowMuch is the opening progress: 0 means closed, and it is clamped at 1, fully open.
    /// Negative values are not clamped.
    /// </summary>
    private void ResizeInter(float _HowMuch)
    {
        if (_HowMuch >= 1.0f)
        {
            _HowMuch = 1.0f;
        }

        if ((m_LastSelected != null) && (m_LastSelected.GetType() == typeof(MthCardGroupMult)))
        {
            MthCardGroupMult mcgm = (MthCardGroupMult)m_LastSelected;

            for (int e = 0; e < mcgm.m_LEqtGroupElt.Count; e++)
            {
                MthCardGroupMult.EqtGroupElt mcge = mcgm.m_LEqtGroupElt[e];

                // if card is the card we want to remove !
                if (mcge.m_Value == m_EmptySlot)
                {
                    // Scaling the slot's x zoom from 0 to 1 makes the gap widen gradually.
                    mcge.m_Value.m_ZoomLocal.x = _HowMuch;
                    // Linear interpolation of the group's x: with start 100, goal 80 and progress
                    // 0.5 the group sits at 90.
                    mcgm.m_WhereLocal.x = m_LastStartPosX * (1.0f - _HowMuch) + _HowMuch * m_LastGoalPosX;

                    // Remaining shift the group still has to make; in the example 80 - 90 = -10.
                    float diff = m_LastGoalPosX - mcgm.m_WhereLocal.x;

                    // The slot's current global x is offset by that remaining shift, so the card
                    // aims where the slot will be once the group stops moving.
                    m_EmptySlotTarget.x = mcge.m_Value.m_WhereGlobal.x + diff;
                    m_EmptySlotTarget.y = mcge.m_Value.m_WhereGlobal.y;

                    break;
                }
            }
        }
    }

    // return the rectangle where the previous card was placed
    private Rect ReplaceInter(MthCardBase _mcb)
    {
        // Swaps the placeholder for the real card in place, keeping its position in the group, and
        // returns the rectangle the slot occupied.
        if ((m_LastSelected != null) && (m_LastSelected.GetType() == typeof(MthCardGroupMult)))
        {
            MthCardGroupMult mcgm = (MthCardGroupMult)m_LastSelected;
            
            for (int e = 0; e < mcgm.m_LEqtGroupElt.Count; e++)
            {
                MthCardGroupMult.EqtGroupElt mcge = mcgm.m_LEqtGroupElt[e];
                
                // if card is the card we want to remove !
                if (mcge.m_Value == m_EmptySlot)
                {
                    Rect ret = mcge.m_Value.m_WhereGlobal;
                    mcge.m_Value = _mcb;
                    m_LastSelected = null;
                    m_LastPosition = -1;
                    return ret;
                }
            }
        }
        // Rectangle returned when no slot is open.
        return new Rect(-100, -100, 100, 100);
    }

    // Return the new MthCardGroupMul created
    private MthCardGroupMult TransformCardIntoGroupMult(MthCardBase _Target, MthCardBase _CardToAdd, bool _PutOnLeft)
    {
        MthCardGroupMult retGroupMult = null;

        // The ancestor at depth-2 is taken as the group that holds the term, and the one at
        // depth-3 as the term itself; only an element of parent2 equal to parent3 is wrapped.
        int depth = _Target.CountLevel();
        // The cast throws InvalidCastException if that ancestor is not a MthCardGroupBase.
        MthCardGroupBase parent2 = (MthCardGroupBase)_Target.GetParent(depth - 2);
        MthCardBase parent3 = _Target.GetParent(depth - 3);

        foreach (MthCardGroupBase.EqtGroupElt mcgbge in parent2.m_LEqtGroupElt)
        {
            if (mcgbge.m_Value == parent3)
            {
                // The new group takes the term's position and its zoom divided by the card zoom
                // factor, while the term moves to its local origin with the standard card zoom, so
                // it stays in place on screen once nested.
                retGroupMult = new MthCardGroupMult();
                retGroupMult.m_WhereLocal.x = parent3.m_WhereLocal.x;
                retGroupMult.m_WhereLocal.y = parent3.m_WhereLocal.y;
                retGroupMult.m_ZoomLocal.x = parent3.m_ZoomLocal.x/PrefMgr.m_CardZoomFactor;
                retGroupMult.m_ZoomLocal.y = parent3.m_ZoomLocal.y/PrefMgr.m_CardZoomFactor;
                parent3.m_WhereLocal.x = 0;
                parent3.m_WhereLocal.y = 0;
                parent3.m_ZoomLocal = PrefMgr.GetCardZoomVector();

                // _PutOnLeft decides whether the added card goes before or after the wrapped term;
                // with a null _CardToAdd only the term is added.
                if (_PutOnLeft && _CardToAdd!=null)
                {
                    retGroupMult.Add(_CardToAdd, m_IsPositiv, false);
                }

                retGroupMult.Add(parent3, true, false);

                if (!_PutOnLeft && _CardToAdd != null)
                {
                    retGroupMult.Add(_CardToAdd, m_IsPositiv, false);
                }
                
                // Replacing the element in place keeps the term's position among parent2's
                // elements; the method returns null if no element matched.
                mcgbge.m_Value = retGroupMult;
                retGroupMult.m_Parent = parent2;
            }
        }


        return retGroupMult;
    }
    
    // ------------------
    public override void ExecuteDragMove(MouseUtil.Evt _Evt, ref int _PriorityFound)
    {
        // Not snapped yet, so the next snap starts with a first frame again.
        m_FirstDrawOf_RSTFound = true;

        // When a priority above 5 has already been found, this rule does nothing, not even
        // removing an open slot.
        if (_PriorityFound > 5)
        {
            return;
        }

        // RemoveInter till better solution is found
        RemoveInter();
            
        // Any open slot is removed before the base search, so a new snap starts with the group in
        // its normal layout.
        base.ExecuteDragMove(_Evt, ref _PriorityFound);
    }

    public override void ExecuteSnappingDragMove(MouseUtil.Evt _Evt)
    {
        // During the non-auto phase the player drops onto fixed placeholders, so the base
        // behaviour without an empty slot is used.
        if (m_IsNonAutoFinished == false)
        {
            base.ExecuteSnappingDragMove(_Evt);
            return;
        }

        Vector2 pos = _Evt.m_Pos;


        // We search
        RlSnapTarget rstNear = FindSnapTargetAtPos(pos, true);

        // Only MthCardGroupMult targets get an animated empty slot; plain terms are wrapped in a
        // group only on drop.
        if ((rstNear != null) && (rstNear.m_AssociatedCard.GetType()==typeof(MthCardGroupMult)))
        {
            MthCardGroupMult mcgm = (MthCardGroupMult)rstNear.m_AssociatedCard;
            // Index of the inter rectangle under the target; a negative value means none, and no
            // slot is inserted.
            int indexInter = mcgm.FindRectInter(m_KSide, rstNear.m_SnapToSee.m_WhereLocal);

            // Entering a new group closes the slot in the previous one before opening a new one.
            if (m_LastSelected != mcgm)
            {
                RemoveInter();

                if (indexInter >= 0)
                {
                    // The slot uses the same sign flag as the final card, so it opens in the same
                    // part of the group.
                    MthCardGroupBase.EqtGroupElt mcgbge = new MthCardGroupMult.EqtGroupElt(m_IsPositiv, m_EmptySlot);

                    mcgm.m_LEqtGroupElt.Insert(indexInter, mcgbge);
                    
                    Rect rectTemp = m_EmptySlot.GetVisibleCardRect();
                    m_LastStartPosX = mcgm.m_WhereLocal.x;
                    // If the part that receives the slot is at least as wide as the other part,
                    // the group is shifted left by half the slot width times its global zoom (slot
                    // width 60 at zoom 0.5 gives 15); otherwise it does not move.
                    if ((m_IsPositiv && mcgm.m_RNum.width >= mcgm.m_RDen.width) || (!m_IsPositiv && mcgm.m_RNum.width <= mcgm.m_RDen.width))
                    {
                        m_LastGoalPosX = mcgm.m_WhereLocal.x - (rectTemp.width / 2.0f * mcgm.m_ZoomGlobal.x);
                    }
                    else
                    {
                        m_LastGoalPosX = mcgm.m_WhereLocal.x;
                    }

                    m_LastStartTime = Time.time;
                    m_LastSelected = mcgm;
                    m_LastPosition = indexInter;

                    // On a border the slot opens almost instantly (0.01 s); between factors it
                    // takes m_LastMoveLengthMax.
                    if (mcgm.InterIsOnBorder(m_KSide, rstNear.m_SnapToSee.m_WhereLocal))
                    {
                        m_LastMoveLength = 0.01f;
                    }
                    else
                    {
                        m_LastMoveLength = m_LastMoveLengthMax;
                    }
                }
            }
            else if (m_LastPosition != indexInter)
            {
                // Same group but another inter rectangle: the slot element is moved to the new
                // index without restarting the animation.
                MthCardGroupBase.EqtGroupElt mcgbge = mcgm.m_LEqtGroupElt[m_LastPosition];


                mcgm.m_LEqtGroupElt.RemoveAt(m_LastPosition);
                mcgm.m_LEqtGroupElt.Insert(indexInter, mcgbge);
                m_LastPosition = indexInter;
            }

        }

        // Leaving the card of the found target closes the slot at once.
        if ((rstNear == null) || (rstNear.m_AssociatedCard != m_RSTFound.m_AssociatedCard))
        {
            // more uncool but more efficient way here, we Remove the empty box when the user
            // dragndrop the card over a big underborder under a green card
            RemoveInter();
        }

        // Steering applies only while the nearest target is the one already found.
        if ((rstNear != null)&&(rstNear==m_RSTFound))
        {
            Vector2 targetPos;
            targetPos.x = m_RSTFound.m_FinalTarget.x;
            targetPos.y = m_RSTFound.m_FinalTarget.y;

            if (m_LastSelected != null)
            {
                // Elapsed time over duration, for example 0.1 s / 0.25 s = 0.4 of the opening.
                float length = (Time.time - m_LastStartTime);
                ResizeInter(length / m_LastMoveLength);

                targetPos = m_EmptySlotTarget;
            }

            // Exponential smoothing: at 60 frames per second the card covers about a sixth of the
            // remaining distance each frame.
            float smoothmove = 10.0f * Time.deltaTime;
            // On the first snapped frame the card keeps its position and only the mirrors are
            // placed.
            if (m_FirstDrawOf_RSTFound==false)
            {
                RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x * (1.0f - smoothmove) + targetPos.x * smoothmove;
                RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y * (1.0f - smoothmove) + targetPos.y * smoothmove;
            }

            m_FirstDrawOf_RSTFound = false;

            // Offset of the dragged card from its target, applied to every other mirror so all
            // copies move in step with it.
            Vector2 diff;
            diff.x = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x - targetPos.x;
            diff.y = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y - targetPos.y;

            foreach (RlSnapTarget rst in m_LSnapTarget)
            {
                // The nearest target's mirror is left alone because the dragged card itself is
                // there.
                if (rst != rstNear)
                {
                    rst.m_MirrorCard.m_WhereLocal.x = rst.m_SnapToSee.m_WhereLocal.x + diff.x;
                    rst.m_MirrorCard.m_WhereLocal.y = rst.m_SnapToSee.m_WhereLocal.y + diff.y;
                    // Pour afficher les cartes miroirs que l'on passe
                    rst.m_MirrorCard.m_ShowCard = true;
                }
            }
        }
        else
        {
            // Not snapped: close the slot, deselect the target, clear the rule manager's snapped
            // rule and hide every mirror.
            RemoveInter();
            m_RSTFound.m_SnapToSee.m_IsSnapSelected = false;
            RlRuleMgr.m_Inst.SnappedRule = null;

            foreach (RlSnapTarget rst in m_LSnapTarget)
            {
                rst.m_MirrorCard.m_ShowCard = false;
            }
        }
    }
    
    // Drag is released = drop.
    public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        // The dragged card is made visible again before the board changes.
        m_CardStart.m_IsPhantom = false;

        // Cleared so the drop below starts the done list for this round.
        m_LNonAutoCardDone.Clear();

        // Ecrasement effectif du groupe
        AddTheCardToBoard();

        // Je marque la gauffre et je dois refaire une recherche avec la gauffre !
        MarkGauffre();

        // Copy of the list : so we can show later on if auto
        RlSnapTarget.CopyList(ref m_LNonAutoSnapTarget, m_LSnapTarget);
        
        // In automatic mode the remaining terms are filled by animation at once; otherwise the
        // rule manager is put into non-auto mode and the player places each copy.
        if (m_IsAutomatic)
        {
            ShowSolution();
            m_IsNonAutoFinished = true;
            m_DeckCardWantsToGo.EndAction();
        }   
        else
        {
            RlRuleMgr.m_Inst.SetNonAutoMode(this);
            m_IsNonAutoFinished = false;
        }

        return true;
    }

    // Function used by ExecuteSnappingDragEnd
    // It add the card correctly depending on the context
    private void AddTheCardToBoard()
    {
        // Group created when a plain term is wrapped; kept so its targets can be removed below.
        MthCardGroupMult jusquePCquOnALePasdAdd = null;

        // At the start of a round, placeholders are laid out from the left by default.
        if (m_IsNonAutoFinished)
        {
            m_GauffreFromLeft = true;
        }

        // A slot is open: the real card replaces it in that group.
        if ((m_LastSelected != null) && (m_LastSelected.GetType() == typeof(MthCardGroupMult)))
        {
            // Ici si l'utilisateur snap sur le decal, on selectionne la branche qui est virtuellement en dessous
            if (m_IsNonAutoFinished && m_RSTFound != null)
            {
                // If the term lies left of the target's visual, placeholders are laid out from the
                // right instead.
                if (m_RSTFound.m_AssociatedCard.GetVisibleCardRect().x < m_RSTFound.m_SnapToSee.GetVisibleCardRect().x)
                {
                    m_GauffreFromLeft = false;
                }
            }
            
            m_LNonAutoCardDone.Add(m_LastSelected);
            // The clone's local position is zeroed so it sits at its place within the group.
            MthCardBase mcbClone = CloneWithResetLocalPos(m_CardStart);
            ReplaceInter(mcbClone);

            ActionPlaySound aps = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_D_DeckToMult");
            StartAction(aps);
        }
        else if (m_RSTFound != null)
        {
            MthCardBase mcbClone = CloneWithResetLocalPos(m_CardStart);
            // Ici si l'utilisateur snap sur le decal, on selectionne la branche qui est virtuellement en dessous
            if (m_IsNonAutoFinished)
            {
                if (m_RSTFound.m_AssociatedCard.GetVisibleCardRect().x < m_RSTFound.m_SnapToSee.GetVisibleCardRect().x)
                {
                    m_GauffreFromLeft = false;
                }
            }
            
            jusquePCquOnALePasdAdd = TransformCardIntoGroupMult(m_RSTFound.m_AssociatedCard, mcbClone, m_GauffreFromLeft);
            m_LNonAutoCardDone.Add(jusquePCquOnALePasdAdd);
        }

        // With m_NbNonAutoToDo 3, the first drop gives 1, which does not finish the round.
        m_NbNonAutoDone++;

        m_IsNonAutoFinished = (m_NbNonAutoDone >= m_NbNonAutoToDo);
        // We add a move
        if (m_IsNonAutoFinished)
        {
            // A move is counted only once per round, when the last term is done.
            MthLevelInst.AddAMove();
        }

        if (m_IsNonAutoFinished)
        {
            m_DeckCardWantsToGo.EndAction();
        }

        // Removes every target tied to the card just handled. The loop restarts after each removal
        // because removing from the list inside foreach would throw InvalidOperationException.
        bool found = true;
        while (found)
        {
            found = false;
            foreach (RlSnapTarget rst in m_LSnapTarget)
            {
                if ((rst.m_AssociatedCard == m_RSTFound.m_AssociatedCard) || (rst.m_AssociatedCard == m_LastSelected) ||
                    (rst.m_AssociatedCard == jusquePCquOnALePasdAdd))
                {
                    m_LSnapTarget.Remove(rst);
                    found = true;
                    break;
                }
            }
        }
    }

    private void MarkGauffre()
    {
        List<MthCardBase> lAssociatedCardDone = new List<MthCardBase>();
        // By default targets are walked from last to first; with m_GauffreFromLeft they are walked
        // from first to last.
        int start = m_LSnapTarget.Count-1;
        int end = -1;
        int add = -1;

        if (m_GauffreFromLeft==true)
        {
            start = 0;
            end = m_LSnapTarget.Count;
            add = 1;
        }

        // Only the first target reached for each term stays active and becomes a placeholder
        // target; for a term with left and right targets, walking from the left keeps the left
        // one.
        for (int i = start; i != end; i += add)
        {
            RlSnapTarget rst = m_LSnapTarget[i];
            rst.m_IsGauffre = false;
            rst.m_IsActive = false;
            MthCardBase cardSpec = lAssociatedCardDone.Find(delegate(MthCardBase mcb0) { return mcb0 == rst.m_AssociatedCard; });

            if (cardSpec == null)
            {
                lAssociatedCardDone.Add(rst.m_AssociatedCard);
                rst.m_IsGauffre = true;
                rst.m_IsActive = true;
            }
        }

        // Add Div or mudl a new MthCardEltStr("Gauffre", MthCardPto.CardType.Pokemon);
        foreach (RlSnapTarget rst in m_LSnapTarget)
        {
            if (rst.m_IsActive == true)
            {
                MthCardBase target = rst.m_AssociatedCard;
                MthCardEltStr GauffreCard = new MthCardEltStr("Gauffre", MthCardPto.CardType.Pokemon);

                // An existing MthCardGroupMult gets the placeholder directly: as a non-positive
                // element when the runtime type is exactly RlRuleDeckToDiv, as a positive one
                // otherwise.
                if (target.GetType()==typeof(MthCardGroupMult))
                {
                    MthCardGroupMult mcgm = (MthCardGroupMult)target;
                    if (this.GetType() == typeof(RlRuleDeckToDiv)) // car on vient de faire le div du nominateur. Il faut simplement ajouter en bas du div
                    {
                        mcgm.Add(GauffreCard, false, m_GauffreFromLeft);
                    }
                    else
                    {
                        mcgm.Add(GauffreCard, true, m_GauffreFromLeft);
                    }
                }
                else
                {
                    // A plain term is wrapped into a new group holding the placeholder.
                    TransformCardIntoGroupMult(target, GauffreCard, m_GauffreFromLeft);
                }

                // The target now points at the placeholder, which ExecuteNonAutoSnappingDragEnd
                // later replaces with the real card.
                rst.m_AssociatedCard = GauffreCard;
                rst.m_SnapToSee = GauffreCard;
            }
        }

    }
    
    /// <summary>
    /// A non-auto drag released without a snap only makes the card visible again and places
    /// nothing.
    /// </summary>
    public override bool ExecuteNonAutoDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        m_CardStart.m_IsPhantom = false;
        return false;
    }

    public override bool ExecuteNonAutoSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        m_CardStart.m_IsPhantom = false;

        // Without a found target there is nothing to replace.
        if (m_RSTFound == null)
        {
            return false;
        }

        MthCardBase RST_target = m_RSTFound.m_SnapToSee;

        // Replace the CardToPutDown, by a copy the card start
        MthCardBase RST_mcb = m_CardStart.Clone();

        // The placeholder is swapped for a fresh clone of the start card in its parent, keeping
        // its position in the group.
        RST_target.m_Parent.ReplaceChild(RST_target, RST_mcb);

        ActionPlaySound aps = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_D_DeckToMult");
        StartAction(aps);

        // Disable the target
        m_RSTFound.m_IsActive = false;

        // if no target is active anymore, the move is complete
        if (IsOneActivTarget() == false)
        {
            // When the last placeholder is filled, the move is counted and Abort ends the round.
            MthLevelInst.AddAMove();
            Abort();
        }

        return true;
    }

    /// <summary>
    /// Clones are placed at local origin so the receiving group positions them.
    /// </summary>
    static MthCardBase CloneWithResetLocalPos(MthCardBase _Card)
    {
        MthCardBase retCard = _Card.Clone();
        retCard.m_WhereLocal.x = 0;
        retCard.m_WhereLocal.y = 0;
        return retCard;
    }

    /// <summary>
    /// Builds one animated placement: the hand appears at the start card, hand and card texture
    /// move together to the target in 0.5 s, both fade in 0.3 s, an optional sound plays, then
    /// ActionAddToGroup inserts the clone. Wrapping a plain term happens immediately while
    /// building, not when the series plays.
    /// </summary>
    ActionBase CreateShowOneSolutionAction(RlSnapTarget rst, bool _PlaySound)
    {
        MthCardGroupMult mcgm = null;

        ActionSerie retAS = new ActionSerie();

        // Je vérifie que cette carte n'a pas déjà été faite
        if (IsCardAlreadyDone(rst.m_AssociatedCard))
        {
            // Returns null for a term already done, so ShowSolution skips it.
            return null;
        }

        //2.0) Texture clonée
        MthCardBase mcbClone = CloneWithResetLocalPos(m_CardStart);

        //2.0-2.2) Recuperation de la prochaine position de la texture
        Vector2 posTargetLocal = rst.m_SnapToSee.GetGlobalPos();

        //2.1) Apparition main
        Vector2 PosCardStart = m_CardStart.GetGlobalPos();
        // The hand is offset by half a card so it points at the card centre.
        ActionShowTexture astMain = new ActionShowTexture(PosCardStart + new Vector2(PrefMgr.m_CardSize / 2f, PrefMgr.m_CardSize / 2f), PrefMgr.GetCardZoomVector(), RlRuleMgr.m_Inst.m_NonAutoHand, 0.3f);
        astMain.SetStartingPos(RlRuleMgr.m_Inst.m_PosHandWaiting);


        //2.2) Déplacements
        ActionParallel asParrallelMainTexture = new ActionParallel();

        float timeToMove = 0.5f;
        // 2.2.2) Déplacement de la main
        ActionShowTexture astMainMove = new ActionShowTexture(posTargetLocal + new Vector2(PrefMgr.m_CardSize / 2f, PrefMgr.m_CardSize / 2f), PrefMgr.GetCardZoomVector(), RlRuleMgr.m_Inst.m_NonAutoHand, timeToMove);
        astMainMove.SetStartingPos(PosCardStart + new Vector2(36, 36)); // inutile vu qu'on vient d'afficher la main

        // 2.2.3) Déplacement de la carte
        ActionShowTexture astTextureMove = new ActionShowTexture(posTargetLocal, PrefMgr.GetCardZoomVector(), mcbClone.m_Tex, timeToMove);
        astTextureMove.SetStartingPos(PosCardStart);

        asParrallelMainTexture.AddAction(astTextureMove);
        asParrallelMainTexture.AddAction(astMainMove);


        //2.3) Disparitions
        ActionParallel asParrallelMainTexture2 = new ActionParallel();
        ActionShowTexture astMainHide = new ActionShowTexture(posTargetLocal + new Vector2(PrefMgr.m_CardSize / 2f, PrefMgr.m_CardSize / 2f), PrefMgr.GetCardZoomVector(), RlRuleMgr.m_Inst.m_NonAutoHand, 0.3f);
        ActionShowTexture astHide = new ActionShowTexture(posTargetLocal, PrefMgr.GetCardZoomVector(), mcbClone.m_Tex, 0.3f);
        asParrallelMainTexture2.AddAction(astHide);
        asParrallelMainTexture2.AddAction(astMainHide);

        // Pour chaque case d'échange
        retAS.AddAction(astMain);
        retAS.AddAction(asParrallelMainTexture);
        retAS.AddAction(asParrallelMainTexture2);


        // On fini par l'association at positiv
        if (_PlaySound)
        {
            retAS.AddAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_D_DeckToMult"));
        }

        // A group target receives the clone directly; a plain term is first wrapped into an empty
        // new group that ActionAddToGroup then fills.
        if (rst.m_AssociatedCard.GetType() == typeof(MthCardGroupMult))
        {
            mcgm = (MthCardGroupMult)rst.m_AssociatedCard;
            m_LNonAutoCardDone.Add(mcgm);
        }
        else
        {
            // The original term is recorded as done, so its other targets in the list return null.
            m_LNonAutoCardDone.Add(rst.m_AssociatedCard);
            mcgm = TransformCardIntoGroupMult(rst.m_AssociatedCard, null, false);
        }

        ActionAddToGroup aatg = new ActionAddToGroup(mcbClone, m_IsPositiv, mcgm);
        retAS.AddAction(aatg);


        return retAS;
    }

    public override void ShowSolution()
    {
        if (m_CardStart != null)
        {
            m_CardStart.m_IsPhantom = false;
        }

        // Pour le nombre de cartes en main
        ActionCounter ctrPlus = new ActionCounter(true, RlRuleMgr.m_Inst.m_ShowHandCounter);
        ActionCounter ctrMoins = new ActionCounter(false, RlRuleMgr.m_Inst.m_ShowHandCounter);

        // Pour éxecuter tous les changements en parrallèles
        ActionParallel asMultipleTextureRun = new ActionParallel();

        ActionSerie asTotal = new ActionSerie();

        asTotal.AddAction(ctrPlus);

        bool playSound = true;
        // Targets are walked from last to first. Only the first call gets the sound flag, even if
        // that call returns null.
        for (int i = m_LNonAutoSnapTarget.Count - 1; i >= 0; i--)
        {
            RlSnapTarget rst = m_LNonAutoSnapTarget[i];

            ActionBase ab = CreateShowOneSolutionAction(rst, playSound);
            playSound = false;

            if (ab != null)
            {
                asMultipleTextureRun.AddAction(ab);
            }
        }

        // All placements run in parallel, followed by the counter decrement and the input block.
        asTotal.AddAction(asMultipleTextureRun);

        asTotal.AddAction(ctrMoins);

        ActionBlockInput BlockInputs = new ActionBlockInput(m_Name);
        asTotal.AddAction(BlockInputs);

        StartAction(asTotal);

        // Showing the solution ends the round and stops the wants-to-go action.
        m_IsNonAutoFinished = true;
        m_DeckCardWantsToGo.EndAction();
    }

    public void UpdateDeckCardWantsToGo()
    {
        // The wants-to-go action runs only while a round is unfinished.
        if (m_IsNonAutoFinished == false)
        {
            if (m_DeckCardWantsToGo!=null)
            {
                m_DeckCardWantsToGo.DoAction();
            }
        }
    }

    public override void Abort()
    {
        // An unfinished round has its wants-to-go action ended before the rule resets.
        if (m_IsNonAutoFinished == false)
        {
            if (m_DeckCardWantsToGo != null)
            {
                m_DeckCardWantsToGo.EndAction();
            }
        }

        // Left false whatever its previous value, before base.Abort runs.
        m_IsNonAutoFinished = false;

        base.Abort();
    }
}
