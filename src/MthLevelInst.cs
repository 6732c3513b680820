/*
 * Runs one level of the equation card game. Start clones the level's equation line into
 * m_EqtLineList, builds the deck from card strings, sets board rects, applies rules and queues the
 * deck-dealing animation. Update drives a small state machine: Intro or Waiting; then
 * ActionRunning after a click, double click or drag end; then MovingCards; then back to Waiting.
 * Each Update clears the mouse emit flag. OnGUI draws board, equation, chains, deck and move
 * counter, and FixedUpdateEnd simplifies both sides whenever input is not blocked. The static
 * m_Instance is set by the constructor and is what the static move helpers read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MthLevelInst
{
    //defines
    public enum State
    {
        /// <summary>
        /// Set by Start only when the level has an intro tutorial and tutorials are enabled; left
        /// either by Fire1 in Update or by OnGUI after it starts the tutorial.
        /// </summary>
        Intro,
        Waiting,
        CardInHand,
        ActionRunning,
        MovingCards,
        Victory,
        Loose
    };

    //Instance
    public static MthLevelInst m_Instance = null;

    /// <summary>
    /// Supplies the left side, right side and deck rects that Start copies into the groups and that
    /// ActivateDplMgr and CreateDeckPosition read.
    /// </summary>
    public MthBoard m_Board = new MthBoard();

    //---------------------
    // all things alive
    //---------------------

    //the total time for this level
    public float m_TimeStart; //to compute time

    /// <summary>
    /// Taken from MainScript in the constructor; m_DoEmit marks an event for this pass and Update
    /// resets it at the end of every pass.
    /// </summary>
    public MouseUtil m_MouseUtil;
    public RlRuleMgr m_RuleMgr;

    /// <summary>
    /// Holds the current equation line and the move count; GetEqtLine, GetNbMove and AddAMove all
    /// go through it.
    /// </summary>
    public MthCardLineList m_EqtLineList = new MthCardLineList(new Vector2());
    public MthCardGroupDeck m_CardGroupDeck = new MthCardGroupDeck();
    /// <summary>
    /// Extra cards drawn in OnGUI after the deck; emptied by Start.
    /// </summary>
    public List<MthCardBase> m_LCardInde = new List<MthCardBase>();

    /// <summary>
    /// Six lazily loaded chain textures; index i maps to the resource chain0(i+1).
    /// </summary>
    Texture2D[] m_ATexChain = new Texture2D[6];

    public MthTimer m_Timer = new MthTimer();
    public DplMgr m_DplMgrLeft = new DplMgr();
    public DplMgr m_DplMgrRight = new DplMgr();

    /// <summary>
    /// Start overwrites this with Intro or Waiting.
    /// </summary>
    public State m_State = State.Waiting;

    //for particles
    public GameObject m_ParticleX;
    /// <summary>
    /// Pool of particle emitters that grows to the number of key cards and is never shrunk; emitter
    /// i follows m_LCardX[i], and surplus ones are switched off.
    /// </summary>
    List<GameObject> m_LXParticleEmitter = new List<GameObject>();
    /// <summary>
    /// Time of the last radar; Update waits 30 seconds after it before an automatic radar.
    /// </summary>
    private float m_TimeLastRadar; //to be sure to not relauche to radar

    /// <summary>
    /// Key cards found by FindAllX, refreshed by XParticleCompute and read by chains, particles and
    /// radar.
    /// </summary>
    List<MthCardBase> m_LCardX = new List<MthCardBase>();

    public MthLevelPto m_Pto;

    /// <summary>
    /// m_CountPass counts Update passes and m_CountPassGUI copies it at the end of OnGUI, so OnGUI
    /// can tell whether an Update ran since its last pass.
    /// </summary>
    int m_CountPass;
    int m_CountPassGUI;

    /// <summary>
    /// Reset to 0 on entering ActionRunning and incremented by each Update in that state.
    /// </summary>
    int countPassActionRunning;

    /// <summary>
    /// Constructor
    /// </summary>
    public MthLevelInst()
    {
        // Each new instance replaces the static one, so GetNbMove and AddAMove always act on the
        // last constructed level.
        m_Instance = this;
        // MainScript.m_Instance must already exist when a level is constructed.
        m_MouseUtil = MainScript.m_Instance.m_MouseUtil;

        //Make all Rule
        m_RuleMgr = new RlRuleMgr();
    }

    //---------------------------------------
    //deviner les regles
    //---------------------------------------
    public void PrepareRules()
    {
        // Rules are built in a fixed order: defaults first, then the current chapter's rule list,
        // then this level's list.
        m_RuleMgr.SetDefaultRuleInfo(false, true);
        m_RuleMgr.ApplyLRuleInfo(MthChapterMgr.m_ChapterCurrent.m_Pto.m_LRule);
        m_RuleMgr.ApplyLRuleInfo(m_Pto.m_LRule);
        RlRuleMgr.PreferedCardType = m_Pto.GetPreferedCardType();

        //Stop Autorun
        if (m_RuleMgr.m_NonAutoRule != null)
        {
            // A non-auto rule left from a previous level is aborted and dropped; with it null,
            // Update's ActionRunning branch uses PutEqtLineInMemory.
            m_RuleMgr.m_NonAutoRule.Abort();
        }
        m_RuleMgr.m_NonAutoRule = null;
    }

    //-------------------------------
    // Le current eauation Implemente a Undo/Redo
    //-------------------------------
    public MthCardLine GetEqtLine()
    {
        return (m_EqtLineList.GetEqtLine());
    }

    //----------------------------------------
    // Stuf for the x particle
    //----------------------------------------
    public bool IsXAlone(MthCardGroupAdd mcga)
    {
        // True only when the side holds one positive element that is a string card of value "x" or
        // "xL"; "xT" is not accepted here although FindXOneSide accepts it.
        if (mcga.m_LEqtGroupElt.Count == 1 && mcga.m_LEqtGroupElt[0].m_Positiv)
        {
            MthCardBase mcb = mcga.Get(0);
            if (mcb.GetType() == typeof (MthCardEltStr))
            {
                MthCardEltStr current = (MthCardEltStr) mcb;
                if (current.m_StrValue == "x" || current.m_StrValue == "xL")
                {
                    return (true);
                }
            }
        }
        return (false);
    }

    /// <summary>
    /// Won when exactly one key card remains across both sides and it stands alone on one side.
    /// Example: "x = 3" counts 1 and the left side is a lone x, so true; "x+2 = 5" counts 1 but
    /// neither side is a lone x, so false.
    /// </summary>
    public bool IsWon()
    {
        MthCardLine mcl = GetEqtLine();
        int nbCounted = 0;
        mcl.m_LeftSide.CountCard(ref nbCounted, MthCardBk.m_CardKey);
        mcl.m_RightSide.CountCard(ref nbCounted, MthCardBk.m_CardKey);
        if (nbCounted != 1)
        {
            return (false);
        }

        if (IsXAlone(mcl.m_LeftSide))
        {
            return (true);
        }
        if (IsXAlone(mcl.m_RightSide))
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Scans only the side's top-level elements, not nested groups, and returns the first "x", "xL"
    /// or "xT" card, or null.
    /// </summary>
    public MthCardBase FindXOneSide(MthCardGroupAdd mcga)
    {
        foreach (MthCardGroupBase.EqtGroupElt current in mcga.m_LEqtGroupElt)
        {
            MthCardBase mcb = current.m_Value;
            if (mcb.GetType() == typeof (MthCardEltStr))
            {
                MthCardEltStr mces = (MthCardEltStr) mcb;
                if (mces.m_StrValue == "x" || mces.m_StrValue == "xL" || mces.m_StrValue == "xT")
                {
                    return (mcb);
                }
            }
        }
        return (null);
    }

    /// <summary>
    /// The left side is searched first; the right side only if the left has no match.
    /// </summary>
    public MthCardBase FindX()
    {
        MthCardLine mcl = GetEqtLine();

        MthCardBase res = FindXOneSide(mcl.m_LeftSide);
        if (res != null)
        {
            return (res);
        }
        return (FindXOneSide(mcl.m_RightSide));
    }

    /// <summary>
    /// Collects every card matching the key card on both sides, left side first, using the list
    /// overload of CountCard.
    /// </summary>
    public List<MthCardBase> FindAllX()
    {
        MthCardLine mcl = GetEqtLine();

        List<MthCardBase> res = new List<MthCardBase>();

        mcl.m_LeftSide.CountCard(res, MthCardBk.m_CardKey);
        mcl.m_RightSide.CountCard(res, MthCardBk.m_CardKey);
        return (res);
    }

    //--------------------------
    // Chaine gui
    //--------------------------
    void OnGUIDrawOneChain(MthCardBase mcb, int _WhichChain)
    {
        //Load only if it has not been loaded
        if (m_ATexChain[_WhichChain] == null)
        {
            // The texture is loaded once per slot and kept in the array for later frames.
            m_ATexChain[_WhichChain] = Resources.Load("Images/Fx/Chain/chain0" + (_WhichChain + 1)) as Texture2D;
        }

        // Enlarges the card rect to the texture size times the zoom, keeping it centred. Example:
        // a 64x64 card at (100,100) with a 96x96 texture at zoom 1 gives a 32-pixel excess, so the
        // rect becomes (84,84) with size 96x96.
        Rect rect = mcb.GetVisibleCardRect();

        float width = m_ATexChain[_WhichChain].width * PrefMgr.m_CardZoomFactor - rect.width;
        float height = m_ATexChain[_WhichChain].height * PrefMgr.m_CardZoomFactor - rect.height;

        rect.x -= width / 2;
        rect.y -= height / 2;

        rect.width = m_ATexChain[_WhichChain].width * PrefMgr.m_CardZoomFactor;
        rect.height = m_ATexChain[_WhichChain].height * PrefMgr.m_CardZoomFactor;

        GUI.DrawTexture(rect.AdaptToScreenR(), m_ATexChain[_WhichChain]);
    }

    /// <summary>
    /// Draws a all chain
    /// </summary>
    /// <param name="mcb">Mcb.</param>
    /// <param name="NbChain">Nb chain.</param>
    void OnGUIDrawAllChain(MthCardBase mcb, int NbChain)
    {
        // The count is clamped to the six texture slots, so larger counts still draw six chains.
        int maxElt = Mathf.Min(NbChain, m_ATexChain.Length);
        for (int _WhichChain = 0; _WhichChain < maxElt; _WhichChain++)
        {
            OnGUIDrawOneChain(mcb, _WhichChain);
        }
    }

    void OnGUIDrawBoxChain()
    {
        // Chains are drawn only when the level asks for them.
        if (!m_Pto.m_ShowChains)
        {
            return;
        }

        MthCardLine mcl = GetEqtLine();

        int nbEltLeft = mcl.m_LeftSide.CountElt();
        int nbEltRight = mcl.m_RightSide.CountElt();

        int nbXLeft = 0;
        int nbXRight = 0;
        // Key cards are split by side; any card that CardIsOnLeftBoard rejects counts as right.
        foreach (MthCardBase mcb in m_LCardX)
        {
            if (CardIsOnLeftBoard(mcb))
            {
                nbXLeft++;
            }
            else
            {
                nbXRight++;
            }
        }

        //Now, listing all x to decide which one is draw
        int NbChain = 0;
        foreach (MthCardBase mcb in m_LCardX)
        {
            if (CardIsOnLeftBoard(mcb))
            {
                // A key card gets one chain per other element on its own side plus one per key
                // card on the opposite side. Example: left "x+2+3" (3 elements) with no key card
                // on the right gives 3 - 1 + 0 = 2 chains.
                NbChain = nbEltLeft - 1 + nbXRight;
            }
            else
            {
                NbChain = nbEltRight - 1 + nbXLeft;
            }

            OnGUIDrawAllChain(mcb, NbChain);
        }
    }

    //--------------------------
    // Start one level
    //--------------------------
    public void Start(MthLevelPto _Pto)
    {
        m_Pto = _Pto;

        //la board
        m_Board.Start(m_Pto.m_FormatInLine);

        // Una reconstruction pour pas modiier celle dy pto
        MthCardLine mcl = (MthCardLine) m_Pto.m_EqtLine.Clone();

        //Start card
        m_EqtLineList.Start(mcl);

        //Build Deck
        m_CardGroupDeck.Clear();
        // Each deck string is decoded into a card and appended in list order; isPositiv is reset
        // for every string.
        for (int i = 0; i < _Pto.m_LDeckCardStr.Count; i++)
        {
            bool isPositiv = true;
            MthCardBase mcb = MthCardDecoder.Decode(ref isPositiv, _Pto.m_LDeckCardStr[i]);
            m_CardGroupDeck.Add(mcb);
        }

        m_LCardInde.Clear();

        //State if no tuto or tuto desactive
        if (m_Pto.m_IntroTuto == null || PrefMgr.GetShowTuto() == false)
        {
            m_State = State.Waiting;
        }
        else
        {
            m_State = State.Intro;
        }

        //for all eqt, write the local = global
        mcl.m_LeftSide.m_WhereGlobal = mcl.m_LeftSide.m_WhereLocal = m_Board.m_RectBoard1;
        mcl.m_RightSide.m_WhereGlobal = mcl.m_RightSide.m_WhereLocal = m_Board.m_RectBoard2;
        m_CardGroupDeck.m_WhereGlobal = m_CardGroupDeck.m_WhereLocal = m_Board.m_RectDeck;

        //Prepare all Rule to know
        PrepareRules();

        // Must follow PrepareRules, because the deal reads IsTurnInDeckActive and
        // RlRuleMgr.m_Inst.m_ShowHandCounter.
        CreateDeckPosition(m_RuleMgr.IsTurnInDeckActive());
        MthMultDivResources.ChooseMultAndDivTexture(m_Pto.GetPreferedCardType());
        // Static flag shared by all equation line lists.
        MthCardLineList.m_ShowEqual = true;//comparison symbol = at the beginning
        StartTimer();
        m_CountPass = 0;
        m_CountPassGUI = 0;
        // Runs last, so FindAllX sees the freshly started equation line.
        XParticleCompute();
    }

    //--------------------------
    // Timer (utiliser aussi le timer pour les tuto
    //--------------------------
    public void StartTimer()
    {
        m_Timer.StartTimer();
        // The maximum time is copied only when the gauge is shown; otherwise m_Timer keeps its
        // previous m_TimeMax.
        if (m_Pto.IsGaugeDisplayed())
        {
            m_Timer.m_TimeMax = m_Pto.m_Timer.m_TimeMax;
        }
    }

    void CreateDeckPosition(bool turnCardsInDeck)
    {
        // Start and end counters wrap the whole deal series.
        ActionCounter BeginCounter = new ActionCounter(true, RlRuleMgr.m_Inst.m_ShowHandCounter);
        ActionCounter EndCounter = new ActionCounter(0, RlRuleMgr.m_Inst.m_ShowHandCounter);

        int NbCards = m_CardGroupDeck.Count();

        // Centres the cards around the deck middle. Example: 4 cards give middleElt 1.5, so slot
        // offsets are -1.5, -0.5, 0.5 and 1.5 times CdeltaX.
        float middleElt = NbCards / 2.0f - 0.5f;
        ActionSerie seriCards = new ActionSerie();
        ActionParallel turnActions = new ActionParallel();
        ActionParallel backTurnActions = new ActionParallel();
        seriCards.AddAction(BeginCounter);
        // Slot width is card size plus a 20-unit gap.
        int CdeltaX = (int) PrefMgr.m_CardSize + 20;
        for (int i = 0; i < NbCards; i++)
        {
            MthCardBase mcb = m_CardGroupDeck.Get(i);
            //set a border as start
            float cardX = m_Board.m_RectDeck.x + m_Board.m_RectDeck.width / 2.0f + (i - middleElt) * CdeltaX - 32.0f;
            float cardY = m_Board.m_RectDeck.y + 5;

            // Each card starts at the left edge, halfway down the iPad screen height, before
            // flying to its slot.
            mcb.m_WhereLocal.x = 0;
            mcb.m_WhereLocal.y = GUIUtil.IpadScreen.y / 2.0f; //should be 0 but prefer middle

            // Cards leave one after another, each after a 0.1 s wait.
            ActionWait wa = new ActionWait(0.1f);
            seriCards.AddAction(wa);

            ActionCardGoTo acgt = new ActionCardGoTo(mcb, new Vector2(cardX, cardY), 2500);
            seriCards.AddAction(acgt);

            if (turnCardsInDeck)
            {
                // The same turn action instance goes into both parallel groups, which run back to
                // back after every card has arrived.
                var turnAction = new ActionCardTurn(mcb, 0.5f);
                turnActions.AddAction(turnAction);
                backTurnActions.AddAction(turnAction);
            }
        }
        seriCards.AddAction(turnActions);
        seriCards.AddAction(backTurnActions);

        // Hand waiting spot is the slot after the last card, without the 32-unit shift. Example: 4
        // cards and CdeltaX 84 give x = deck centre + 2.5 * 84 and y = deck y + 35.
        m_RuleMgr.m_PosHandWaiting = new Vector2(m_Board.m_RectDeck.x + m_Board.m_RectDeck.width / 2.0f +
                                                 (NbCards - middleElt) * CdeltaX,
                                                 m_Board.m_RectDeck.y + 30 + 5);
        seriCards.AddAction(EndCounter);
        MainScript.m_Instance.m_ActionMgr.Add(seriCards);
    }

    public void FixedUpdate()
    {
        m_Timer.UpdateTime();

        // Only levels that show a gauge, and only while MainScript is in Play or WaitingNext.
        if (m_Pto != null && m_Pto.IsGaugeDisplayed())
        {
            //Display the time or the nb of move
            if (MainScript.m_Instance.m_State == MainScript.State.Play ||
                MainScript.m_Instance.m_State == MainScript.State.WaitingNext)
            {
                float percentDraw = 0;
                if (m_Pto.m_Timer.m_IsVisible)
                {
                    percentDraw = m_Timer.m_PercentRemaining;
                }
                else
                {
                    // Fraction of move budget left: best 10 and 4 moves gives 1 - 0.4 = 0.6 before
                    // AsPercent.
                    percentDraw = (1.0f - GetNbMove() * 1.0f / m_Pto.m_BestCountPossible).AsPercent();
                }
            }
        }
        m_EqtLineList.FixedUpdate();
    }

    public void FixedUpdateEnd()
    {
        // Parent links are refreshed before the simplification passes run.
        ComputeParentHood();

        MthCardLine mcl = m_EqtLineList.GetEqtLine();
        if (mcl != null)
        {
            // Simplification is skipped while any action blocks input.
            if (ActionBlockInput.IsUnblockedInput())
            {
                // For each side, additions inside additions are merged first, then every
                // simplification is applied recursively; local positions are reset only after both
                // sides are done.
                MthCardFunc.SimplifyAddAdd(mcl.m_LeftSide);
                MthCardFunc.DoAllSimplificationRecursiv(mcl.m_LeftSide);

                MthCardFunc.SimplifyAddAdd(mcl.m_RightSide);
                MthCardFunc.DoAllSimplificationRecursiv(mcl.m_RightSide);

                MthCardFunc.SetLocalTo0(mcl.m_LeftSide);
                MthCardFunc.SetLocalTo0(mcl.m_RightSide);
            }
        }
    }

    //--------------------
    // one call is enough
    //--------------------
    public void ComputeParentHood()
    {
        // The whole line is treated as the root card and given a null parent.
        MthCardBase mcb_All = GetEqtLine();
        if (mcb_All != null)
        {
            mcb_All.ComputeParenthood(null);
        }
    }

    //--------------------
    // Find the nearest card at mouse pos
    //--------------------
    public MthCardBase FindNearestCardAtPos(Vector2 P, float DistMin)
    {
        // DistMin is passed by ref through every call, so each element receives the bound left by
        // earlier calls. The left side wins if it yields any card; the right side is searched only
        // when the left gives none, and the deck last.
        MthCardBase mcfinal = null;

        MthCardBase mcbReal;
        MthCardLine mcl = GetEqtLine();
        MthCardGroupBase mg;

        //On travaille localement que sur la main Centrale
        mg = mcl.m_LeftSide;
        foreach (MthCardGroupBase.EqtGroupElt elt in mg.m_LEqtGroupElt)
        {
            mcbReal = elt.m_Value.FindNearestCardAtPos(ref DistMin, P);
            if (mcbReal != null)
            {
                mcfinal = mcbReal;
            }
        }
        if (mcfinal != null)
        {
            return (mcfinal);
        }

        mg = mcl.m_RightSide;
        foreach (MthCardGroupBase.EqtGroupElt elt in mg.m_LEqtGroupElt)
        {
            mcbReal = elt.m_Value.FindNearestCardAtPos(ref DistMin, P);
            if (mcbReal != null)
            {
                mcfinal = mcbReal;
            }
        }
        if (mcfinal != null)
        {
            return (mcfinal);
        }

        //Search now in the deck if exist
        foreach (MthCardGroupBase.EqtGroupElt elt in m_CardGroupDeck.m_LEqtGroupElt)
        {
            mcbReal = elt.m_Value.FindNearestCardAtPos(ref DistMin, P);
            if (mcbReal != null)
            {
                mcfinal = mcbReal;
            }
        }
        return (mcfinal);
    }

    //=======================================
    // Moves
    //=======================================
    public static int GetNbMove()
    {
        // Reads the static instance, so a level must have been constructed first.
        return (m_Instance.m_EqtLineList.GetNbMove());
    }

    public static void AddAMove()
    {
        m_Instance.m_EqtLineList.AddOneMove();
    }

    //--------------------------------------------
    //
    //  UPDATEWAITING - GUI
    //
    //--------------------------------------------

    public void UpdateWaiting()
    {
        // The rule manager is updated on every Waiting pass, before any mouse event is handled.
        m_RuleMgr.UpdateWaiting();

        //In Waiting State, all input are ok
        ActionBlockInput.ForceUnblockInput();

        // Without an emitted event the rule manager gets ReceiveNoEvent instead.
        if (m_MouseUtil.m_DoEmit)
        {
            Vector2 P = new Vector2();
            switch (m_MouseUtil.m_CurrentEvt.m_Type)
            {
                case MouseUtil.Type.Clic:
                case MouseUtil.Type.DoubleClic:
                case MouseUtil.Type.DragStart:
                    // Clicks and drag start use where the press began; drag move and end use the
                    // current position. A LongClic leaves P at zero.
                    P = m_MouseUtil.m_CurrentEvt.m_StartPos;
                    break;

                case MouseUtil.Type.DragMove:
                case MouseUtil.Type.DragEnd:
                    P = m_MouseUtil.m_CurrentEvt.m_Pos;
                    break;
            }

            // Cards are searched within half a card size of the pointer.
            float DistMin = PrefMgr.m_CardSize / 2.0f;
            MthCardBase mcBeginClic = FindNearestCardAtPos(P, DistMin);
            switch (m_MouseUtil.m_CurrentEvt.m_Type)
            {
                case MouseUtil.Type.Clic:
                    m_RuleMgr.ReceiveClic(m_MouseUtil.m_CurrentEvt, mcBeginClic);
                    // Entering ActionRunning with the counter at 0 makes Update wait at least
                    // three passes before leaving it.
                    m_State = State.ActionRunning;
                    countPassActionRunning = 0;
                    break;

                case MouseUtil.Type.DoubleClic:
                    m_RuleMgr.ReceiveDoubleClic(m_MouseUtil.m_CurrentEvt, mcBeginClic);
                    m_State = State.ActionRunning;
                    countPassActionRunning = 0;
                    break;

                case MouseUtil.Type.DragStart:
                    Vector2 start = m_MouseUtil.m_CurrentEvt.m_StartPos;
                    mcBeginClic = FindNearestCardAtPos(start, DistMin);

                    m_RuleMgr.ReceiveDragStart(m_MouseUtil.m_CurrentEvt, mcBeginClic);
                    break;

                case MouseUtil.Type.DragMove:
                    // A drag move passes no card and keeps the state Waiting.
                    m_RuleMgr.ReceiveDragMove(m_MouseUtil.m_CurrentEvt);
                    break;

                case MouseUtil.Type.DragEnd:
                    m_RuleMgr.ReceiveDragEnd(m_MouseUtil.m_CurrentEvt, mcBeginClic);
                    m_State = State.ActionRunning;
                    countPassActionRunning = 0;
                    break;

                case MouseUtil.Type.LongClic:
                    break;
            }
        }
        else
        {
            m_RuleMgr.ReceiveNoEvent();
        }
    }

    //-----------------------------------
    // Active the dpl mgr 1 time
    //-----------------------------------
    public void ActivateDplMgr()
    {
        MthCardLine Eqt = m_EqtLineList.GetEqtLine();
        // A side that is already a lone x is not laid out again; the left side uses board rect 1
        // with true, the right uses rect 2 with false.
        if (IsXAlone(Eqt.m_LeftSide) == false)
        {
            m_DplMgrLeft.SetBoardAndEquation(m_Board.m_RectBoard1, GetEqtLine().m_LeftSide);
            m_DplMgrLeft.ComputeDpl(true);
            m_DplMgrLeft.CreateAction();
        }
        if (IsXAlone(Eqt.m_RightSide) == false)
        {
            m_DplMgrRight.SetBoardAndEquation(m_Board.m_RectBoard2, GetEqtLine().m_RightSide);
            m_DplMgrRight.ComputeDpl(false);
            m_DplMgrRight.CreateAction();
        }
    }

    //---------------------------
    // For the particles
    //---------------------------
    Vector3 ParticuleV2ToV3(Vector2 _V)
    {
        // In par v(x) = (v(x) - 512) * 11.4 / 1024;
        // And          (y) = -(v(y) - 384.0) * 11.4 / 768;
        Vector3 v = new Vector3();
        // Maps 1024x768 layout coordinates to particle space: (512,384) becomes the origin, x is
        // scaled by 11.4/1024 and the screen aspect, and y is flipped. Example: on a 4:3 screen, x
        // 1024 gives 5.7 * 4/3 = 7.6.
        v.x = (_V.x - 512) * 11.4f / 1024 * Screen.width / Screen.height;
        v.y = -(_V.y - 384.0f) * 11.4f / 768;
        v.z = 0;
        return (v);
    }

    Vector2 ParticuleV3ToV2(Vector3 _V)
    {
        Vector2 v = new Vector2();

        // 0.011132812 equals 11.4/1024, so this inverts the mapping of ParticuleV2ToV3.
        float invScaleParticle = 0.011132812f * Screen.width / Screen.height;
        v.x = _V.x / invScaleParticle + 512.0f;
        v.y = -_V.y * 768.0f / 11.4f + 384.0f;
        return (v);
    }

    public void XParticleCompute()
    {
        m_LCardX = FindAllX();
        if (m_ParticleX == null)
        {
            // The template emitter is looked up by scene name only while none is held.
            m_ParticleX = GameObject.Find("ParticleCaisseSeule");
        }
        while (m_LXParticleEmitter.Count < m_LCardX.Count)
        {
            GameObject go = (GameObject) Object.Instantiate(m_ParticleX);
            m_LXParticleEmitter.Add(go);
        }
        XParticleMove(m_LCardX);

        for (int i = 0; i < m_LCardX.Count && i < m_LXParticleEmitter.Count; i++)
        {
            bool isRecto = m_LCardX[i].m_IsRecto;
            // Yellow/red colours mark a recto key card and green/blue a verso one; the five
            // entries are written back through the property so the animator receives them.
            ParticleAnimator pae = m_LXParticleEmitter[i].GetComponent<ParticleAnimator>();
            Color[] LColor = pae.colorAnimation;
            if (isRecto)
            {
                LColor[0] = Color.yellow;
                LColor[1] = Color.red;
                LColor[2] = Color.yellow;
                LColor[3] = Color.red;
                LColor[4] = Color.yellow;
            }
            else
            {
                LColor[0] = Color.green;
                LColor[1] = Color.blue;
                LColor[2] = Color.blue;
                LColor[3] = Color.blue;
                LColor[4] = Color.green;
            }
            pae.colorAnimation = LColor;
        }

        // Emitters beyond the current key card count stop emitting.
        for (int i = m_LCardX.Count; i < m_LXParticleEmitter.Count; i++)
        {
            m_LXParticleEmitter[i].particleEmitter.emit = false;
        }
    }

    //Hide all
    public void XParticleHide()
    {
        for (int i = 0; i < m_LXParticleEmitter.Count; i++)
        {
            m_LXParticleEmitter[i].particleEmitter.emit = false;
        }
    }

    public void XParticleMove(List<MthCardBase> _LCardX)
    {
        for (int i = 0; i < m_LCardX.Count && i < m_LXParticleEmitter.Count; i++)
        {
            // Each emitter sits 36 units right of and below its card's global top-left corner and
            // is switched on.
            Vector2 P = new Vector2(_LCardX[i].m_WhereGlobal.x + 36, _LCardX[i].m_WhereGlobal.y + 36);
            m_LXParticleEmitter[i].transform.localPosition = ParticuleV2ToV3(P);
            m_LXParticleEmitter[i].particleEmitter.emit = true;
        }
    }

    //------------------------
    // Radar (an action)
    //------------------------
    public void StartRadar()
    {
        // No key card, no radar, and the radar time is not updated.
        if (m_LCardX.Count == 0)
        {
            return;
        }

        m_TimeLastRadar = Time.time;

        ActionRadar aRadar = new ActionRadar();

        // The radar centres on the first key card only.
        aRadar.SetCenter(m_LCardX[0].m_WhereGlobal.center);

        List<Rect> LBlock = new List<Rect>();
        bool isOnLeftSide = CardIsOnLeftBoard(m_LCardX[0]);

        MthCardLine mcl = GetEqtLine();
        MthCardGroupAdd mcgTarget = isOnLeftSide ? mcl.m_LeftSide : mcl.m_RightSide;
        // If that card is a direct element of its side, every other element on the side becomes a
        // block. Otherwise elements not containing it are blocks, and the one containing it, cast
        // to a group, contributes each of its own elements except the key card.
        bool isDirectlyOnBoard = CardIsOnTopOfBoard(m_LCardX[0]);
        foreach (MthCardGroupBase.EqtGroupElt ele in mcgTarget.m_LEqtGroupElt)
        {
            if (isDirectlyOnBoard)
            {
                if (ele.m_Value != m_LCardX[0])
                {
                    LBlock.Add(ele.m_Value.GetVisibleCardRect());
                }
            }
            else
            {
                int nbCounted = 0;
                ele.m_Value.CountCard(ref nbCounted, (MthCardEltStr) m_LCardX[0]);
                if (nbCounted == 0)
                {
                    LBlock.Add(ele.m_Value.GetVisibleCardRect());
                }
                else
                {
                    foreach (MthCardGroupBase.EqtGroupElt element in ((MthCardGroupBase) ele.m_Value).m_LEqtGroupElt)
                    {
                        if (element.m_Value != m_LCardX[0])
                        {
                            LBlock.Add(element.m_Value.GetVisibleCardRect());
                        }
                    }
                }
            }
        }

        aRadar.SetLBlock(LBlock);
        MainScript.m_Instance.m_ActionMgr.Add(aRadar);
    }

    /// <summary>
    /// update
    /// </summary>
    public void Update()
    {
        // Counted on every pass, whatever the state.
        m_CountPass++;

        switch (m_State)
        {
            case State.Intro:
                if (Input.GetButtonDown("Fire1"))
                {
                    m_State = State.Waiting;
                }
                break;
            case State.Waiting:
                m_EqtLineList.CopyLastModificationsToDoubledLine();
                // Input is ignored for the first 0.5 s after the timer starts.
                if (m_Timer.GetCurrentTimeSinceStart() > 0.5f)
                {
                    UpdateWaiting();
                }
                // Emitters follow the key cards every Waiting pass.
                XParticleMove(m_LCardX);
                if (PrefMgr.m_ShowRadarWhenWrong)
                {
                    // The R key forces a radar; otherwise it fires only after more than best + 5
                    // moves and 30 s since the last radar. Example: best 6, 12 moves and 31 s
                    // since the last radar.
                    if (GetNbMove() > m_Pto.m_BestCountPossible + 5 && (Time.time > 30 + m_TimeLastRadar) ||
                        Input.GetKeyDown(KeyCode.R))
                    {
                        StartRadar();
                    }
                }
                break;
            case State.ActionRunning:
                countPassActionRunning++;

                // Waits until input is unblocked and more than two passes have elapsed in this
                // state.
                if (ActionBlockInput.IsUnblockedInput() && countPassActionRunning > 2)
                {
                    m_State = State.MovingCards;
                    // Without a non-auto rule the line is stored as a new entry; with one, the
                    // current entry is only marked as changed.
                    if (RlRuleMgr.m_Inst.m_NonAutoRule == null)
                    {
                        m_EqtLineList.PutEqtLineInMemory();
                    }
                    else
                    {
                        m_EqtLineList.CurrentHasChanged();
                    }

                    // Both sides are laid out again and the particles follow the new key cards.
                    ActivateDplMgr();
                    XParticleCompute();
                }
                break;

            case State.MovingCards:
                // MovingCards lasts a single Update pass.
                m_State = State.Waiting;
                break;
        } // end switch

        m_MouseUtil.m_DoEmit = false;
    }

    //--------------------
    // GUI
    //--------------------
    public void OnGUI()
    {
        // Lays out both sides on GUI passes where the pass copy is 1, after the first Update pass
        // and before the next one.
        if (m_CountPassGUI == 1)
        {
            ActivateDplMgr();
        }

        m_Board.OnGUI();

        // The tutorial is started here and the state moves straight to Waiting, so Intro normally
        // lasts one GUI pass.
        if (m_State == State.Intro)
        {
            MainScript.m_Instance.m_TutoMgr.StartTuto(m_Pto.m_IntroTuto);
            m_State = State.Waiting;
        }

        m_EqtLineList.DrawMainEqt(m_Board);
        OnGUIDrawBoxChain();

        //deck
        {
            // Deck and extra cards are drawn with no offset and unit scale.
            for (int j = 0; j < m_CardGroupDeck.Count(); j++)
            {
                MthCardBase mcb = m_CardGroupDeck.Get(j);
                mcb.DrawCard(new Vector2(0, 0), new Vector2(1.0f, 1.0f));
            }
        }

        foreach (MthCardBase mcb in m_LCardInde)
        {
            mcb.DrawCard(new Vector2(0, 0), new Vector2(1.0f, 1.0f));
        }

        // Snap drawing happens only when an Update ran since the previous GUI pass.
        if (m_CountPassGUI != m_CountPass)
        {
            RlSnapMgr.OnGUI();
        }

        //Draw number of move
        {
            //Wait for complet Update2 before display compute value
            //Draw Number of move
            Color oldColor = GUI.color;
            // The counter turns red once moves exceed the best count; colour and skin are restored
            // afterwards.
            if (GetNbMove() > m_Pto.m_BestCountPossible)
            {
                GUI.color = Color.red;
            }

            GUISkin old = GUI.skin;
            GUI.skin = FontMgr.GetFontTuto(2);
            // Text reads moves over best, as in "7/5".
            GUIUtil.DrawTextXCentered(10, GetNbMove().ToString() + "/" + m_Pto.m_BestCountPossible);
            GUI.skin = old;

            GUI.color = oldColor;
            m_RuleMgr.GUIShow();
        }

        m_CountPassGUI = m_CountPass;
    }

    ////////////////////////////////////////////////////////////////////////////////////////
    //   Util of the moment
    //////////////////////////////////////////////////////////////////////////////////////

    public bool CardsAreOnSameSide(MthCardBase _Card1, MthCardBase _Card2)
    {
        // A card on neither side, such as a deck card, gives false.
        return ((CardIsOnLeftBoard(_Card1) && CardIsOnLeftBoard(_Card2))
                || (CardIsOnRightBoard(_Card1) && CardIsOnRightBoard(_Card2)));
    }

    public bool CardIsOnDeck(MthCardBase _Card)
    {
        MthCardBase parent = _Card.GetParent(-1);
        return (parent == m_CardGroupDeck);
    }

    public bool CardIsOnLeftBoard(MthCardBase _Card)
    {
        // To know if _Card is on the board, simply check my level.
        MthCardLine mcline = GetEqtLine();
        if (mcline == null || _Card == null)
        {
            return (false);
        }
        // Levels of 2 or less are rejected; otherwise the ancestor returned by GetParent(level -
        // 2) is compared with the left side group.
        int level = _Card.CountLevel();
        if (level <= 2)
        {
            return (false);
        }
        MthCardBase parent = _Card.GetParent(level - 2);
        return (parent == mcline.m_LeftSide);
    }

    public bool CardIsOnRightBoard(MthCardBase _Card)
    {
        // To know if _Card is on the board, simply check my level.
        MthCardLine mcline = GetEqtLine();
        if (mcline == null || _Card == null)
        {
            return (false);
        }
        // Same test as CardIsOnLeftBoard, against the right side group.
        int level = _Card.CountLevel();
        if (level <= 2)
        {
            return (false);
        }
        MthCardBase parent = _Card.GetParent(level - 2);
        return (parent == mcline.m_RightSide);
    }

    public bool CardIsOnTopOfBoard(MthCardBase _Card)
    {
        if (CardIsOnLeftBoard(_Card) || CardIsOnRightBoard(_Card))
        {
            // Level 3 marks a card that is a direct element of a side group.
            if (_Card.CountLevel() == 3)
            {
                return (true);
            }
        }
        return (false);
    }

    public bool CardIsOnTopOfLeftBoard(MthCardBase _Card)
    {
        if (CardIsOnLeftBoard(_Card) && _Card.CountLevel() == 3)
        {
            return (true);
        }
        return (false);
    }

    public bool CardIsOnTopOfRightBoard(MthCardBase _Card)
    {
        if (CardIsOnRightBoard(_Card) && _Card.CountLevel() == 3)
        {
            return (true);
        }
        return (false);
    }
}
