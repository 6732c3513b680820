/*
 * Shared base for rules in which a dragged card snaps onto registered target rectangles.
 * Subclasses call StartSnapTarget in CanExecute and add targets with RegisterSnapTarget, which
 * also passes them to RlSnapMgr for drawing. ExecuteDragStart stores the dragged card and marks it
 * as a phantom. While dragging, ExecuteDragMove picks the target under the pointer, stores it in
 * m_RSTFound and claims RlRuleMgr's SnappedRule; ExecuteSnappingDragMove then eases the card
 * toward that target or releases the snap. Abort clears the list, the found target and the start
 * card.
 */
using System.Collections.Generic;
using UnityEngine;

public class RlRuleSnapTargetBase : RlRuleBase {
    Logger m_Logger;
    /// <summary>
    /// Card being dragged, set by ExecuteDragStart and read by subclasses when the drop is
    /// executed.
    /// </summary>
    internal MthCardBase m_CardStart = null;
    /// <summary>
    /// Targets this rule registered for the current drag; emptied by StartSnapTarget and Abort.
    /// </summary>
    internal List<RlSnapTarget> m_LSnapTarget = new List<RlSnapTarget> ();
    /// <summary>
    /// Target chosen under the pointer by ExecuteDragMove; reset to null by StartSnapTarget,
    /// NonAutoAbortDrag and Abort.
    /// </summary>
    internal RlSnapTarget m_RSTFound;
    Texture2D m_TexGauffre = null;
    float m_TimeStartDrawingTarget;
    float m_TimeStartLastDrawTarget;
    public bool m_GauffreFromLeft = false;

    public RlRuleSnapTargetBase() {
        m_Logger = LogManager.getLogger (this.GetType(), Level.Error);
    }

    public override bool AcceptEvt (MouseUtil.Type _Type) {
        return (_Type == MouseUtil.Type.DragStart);
    }

    /// <summary>
    /// The target goes into this rule's list, which is used for hit testing, and into RlSnapMgr's
    /// shared list, which its OnGUI draws.
    /// </summary>
    internal void RegisterSnapTarget(RlSnapTarget _Rst) {
        m_LSnapTarget.Add (_Rst);
        RlSnapMgr.AddSnapTarget (_Rst);
    }

    public static Rect RightOf (MthCardBase _Card, int _decal) {
        Rect rL = On (_Card);
        // With _decal 0 the rect is one card width placed just right of the card. With _decal 1, x
        // moves by only half a width and the width grows to 1.5 widths.
        rL.x = rL.x + rL.width * (1 - _decal / 2.0f);
        rL.width = rL.width * (1 + 0.5f * _decal);
        return rL;
    }

    public static Rect LeftOf (MthCardBase _Card, int _decal) {
        Rect rL = On (_Card);
        // The shift is always one full card width to the left whatever _decal is; only the width
        // grows, for example to two widths with _decal 2.
        rL.x = rL.x - rL.width;
        rL.width = rL.width * (1 + 0.5f * _decal);
        return rL;
    }

    public static Rect Under (MthCardBase _Card) {
        Rect rL = On (_Card);
        // The gap between the card's bottom and the target's top is InterBarre scaled by the
        // card's vertical zoom.
        float f = MthMultDivResources.InterBarre * _Card.m_ZoomGlobal.y;
        rL.y = rL.y + f + rL.height;
        return rL;
    }

    public static Rect On (MthCardBase _Card) {
        return _Card.GetVisibleCardRect();
    }

    public void StartSnapTarget() {
        m_RSTFound = null;
        m_LSnapTarget.Clear();
    }

    public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card) {
        m_CardStart = _Card;
        m_CardStart.m_IsPhantom = true;
    }

    public RlSnapTarget FindSnapTargetAtPos(Vector2 P, bool _InSnapMode) {
        // f holds the best distance so far; -1 is never compared, since the first hit always
        // replaces it.
        float f = -1;
        float cand_f;
        RlSnapTarget RSTret = null;
        foreach (RlSnapTarget rstTest in m_LSnapTarget) {
            if (rstTest.m_IsActive) {
                Rect rTest = rstTest.m_SnapToSee.m_WhereGlobal;
                // Each target box grows by half a card size on every side: with a card size of
                // 100, a 100x100 target becomes 200x200, starting 50 further up and left.
                rTest.x -= PrefMgr.m_CardSize / 2;
                rTest.y -= PrefMgr.m_CardSize / 2;
                rTest.width += PrefMgr.m_CardSize;
                rTest.height += PrefMgr.m_CardSize;

                // Si on est deja dans le snap, on veut que la carte colle
                // la ou elle est, seul l'axe de snap a le droit de bouger
                if (_InSnapMode) {
                    switch (rstTest.m_Orientation) {
                        case RlSnapTarget.Orientation.Left:
                            rTest.width = rTest.width * 0.75f;
                            break;

                        case RlSnapTarget.Orientation.Right:
                            rTest.x += rTest.width / 4;
                            rTest.width = rTest.width * 0.75f;
                            break;

                        case RlSnapTarget.Orientation.Under:
                            rTest.y += rTest.height / 4;
                            rTest.height = rTest.height * 0.75f;
                            break;
                    }
                }
                if (rTest.Contains (P)) {
                    // When boxes overlap, the target whose box center is nearest the pointer wins;
                    // on a tie the first one listed is kept.
                    cand_f = Vector2.Distance (P, rTest.center);
                    if (RSTret == null) {
                        RSTret = rstTest;
                        f = cand_f;
                    } else {
                        if (cand_f < f) {
                            RSTret = rstTest;
                            f = cand_f;
                        }
                    }
                }
            }
        }
        return RSTret;
    }


    public override void ExecuteDragMove(MouseUtil.Evt _Evt, ref int PriorityFound)
    {
        // Y-a-t-il une cible pour "accepter" la derniere drop
        Vector2 Pos = _Evt.m_Pos;
        // This uses the full-size boxes. A null result matches no list entry, so m_RSTFound then
        // keeps whatever value it already had.
        RlSnapTarget rstFound = FindSnapTargetAtPos (Pos, false);
        foreach (RlSnapTarget rstTest in m_LSnapTarget) {
            if (rstTest == rstFound) {
                m_RSTFound = rstFound;
                m_RSTFound.m_SnapToSee.m_IsSnapSelected = true;
                RlRuleMgr.m_Inst.SnappedRule = this;
                // On emet un son que une seule fois par frame ou la valeur
                // de SnappedRule change.
                GOMusicMgr.PlayClip2D ("Sons/SndEff_A_SnapDetected_snap", 1);
                break;
            }
        }
    }


    public override void ExecuteSnappingDragMove (MouseUtil.Evt _Evt)
    {
        Vector2 Pos = _Evt.m_Pos;
        RlSnapTarget rstFound = FindSnapTargetAtPos (Pos, true);
        // The reduced snap-mode boxes are used here, so the pointer must stay closer to the target
        // for the snap to hold.
        if (rstFound != null  &&  rstFound == m_RSTFound) {
            // On veut coller la carte drag sur la position la plus proche
            // de x,y et de dest.x, dest.y pondérées par une constante

            Vector2 pTarget = new Vector2 (m_RSTFound.m_SnapToSee.m_WhereGlobal.x,
                                           m_RSTFound.m_SnapToSee.m_WhereGlobal.y);


            // Per-frame blend factor: at 60 fps deltaTime is about 0.0167, so the dragged card's
            // local position covers about 17% of the remaining distance to the target's global
            // corner each frame.
            float oneMinK = Time.deltaTime*10;

            RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x
                = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x * (1 - oneMinK)
                + pTarget.x * oneMinK;

            RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y
                = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y * (1 - oneMinK)
                + pTarget.y * oneMinK;

        } else {
            // Leaving the target clears its highlight and releases SnappedRule, but m_RSTFound
            // itself stays set.
            m_RSTFound.m_SnapToSee.m_IsSnapSelected = false;
            RlRuleMgr.m_Inst.SnappedRule = null;
        }
    }

    public override bool ExecuteDragEnd (MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        // Default drop with no snap: the card's phantom state is cleared and false is returned.
        if (m_CardStart != null) {
            m_CardStart.SetPhantom (false);
        } else
            m_Logger.Error ("ExecuteDragEnd: null CardStart");
        return false;
    }

    public override void NonAutoAbortDrag()
    {
        m_RSTFound = null;
    }

    public static Rect DoZoomTarget(Rect _R, float _t) {
        if (_t>0.5f) {
            return _R;
        }
        Rect rRet = _R;
        // The scale is 1+10·exp(-t/0.12): 11 at t = 0, about 4.7 at t = 0.12 and about 1.15 at t =
        // 0.5; above 0.5 the rect is returned unchanged.
        float f = 1+10*Mathf.Exp (-(_t/0.12f));
        rRet.width = _R.width*f;
        // Moving by half the width change keeps the center in place: a 100-wide rect scaled to 300
        // moves 100 to the left.
        rRet.x+= (_R.width-rRet.width)/2;
        rRet.height = _R.height*f;
        rRet.y+= (_R.height-rRet.height)/2;
        return rRet;
    }

    public override void Abort() {
        m_LSnapTarget.Clear();
        m_RSTFound = null;
        m_CardStart = null;
        base.Abort ();
    }

    /// <summary>
    /// True when at least one registered target has m_IsActive set; FindSnapTargetAtPos also skips
    /// inactive targets.
    /// </summary>
    public bool IsOneActivTarget() {
        foreach (RlSnapTarget rst in m_LSnapTarget) {
            if (rst.m_IsActive) {
                return true;
            }
        }
        return false;
    }
}
