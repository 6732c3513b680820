/*
 * Lays out the cards of an equation group inside a board rectangle by simulated repulsion, then
 * turns the result into zoom actions. SetBoardAndEquation wraps each card's visible rect in a
 * padded RMoving. ComputeDpl then either runs repeated influence-and-move steps when the board has
 * height, or packs the cards into one row when the board height is zero. CreateAction reads the
 * final rects back into a position and scale for each card. The padding gap m_EcartMini is static
 * and rewritten by each SetBoardAndEquation, so every instance shares it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DplMgr {

	private static float m_FactBoard = 3;
	/// <summary>
	/// Padding added on every side of each card rect; SetBoardAndEquation overwrites this start
	/// value with a gap clamped to 15..30.
	/// </summary>
	private static float m_EcartMini = 15;
    private static float m_EcartBoardMini = 5;
	private static float m_EcartCardMini = 25;

    /// <summary>
    /// Set by the constructor, so it refers to the most recently constructed instance.
    /// </summary>
    public static DplMgr m_Inst;
    List<RMoving> m_LRM = new List<RMoving>();
    Rect m_RBoard;
    public DplMgr()
    {
        m_Inst = this;
    }

    /// <summary>
    /// Returns the largest of the four signed gaps between the point and the rect's sides. It is
    /// positive outside, giving the gap along the farther axis rather than a Euclidean distance,
    /// zero on an edge and negative inside. Example: rect x 0..100, y 0..50 and point (130, 60)
    /// give max(-130, 30, -60, 10) = 30.
    /// </summary>
    public static float SquareDist(Vector2 _Pos, Rect _R)
    {
        float _Val;
        _Val = _R.x - _Pos.x;
        _Val = Mathf.Max(_Val, _Pos.x - (_R.x + _R.width));
        _Val = Mathf.Max(_Val, _R.y - _Pos.y);
        _Val = Mathf.Max(_Val, _Pos.y - (_R.y + _R.height));
        return _Val;
    }

	/// <summary>
	/// Samples the board on a 50-unit grid starting 25 in from its corner and returns the sample
	/// whose nearest obstacle, a board edge or a listed rect, is farthest away; ties keep the first
	/// sample found. With a zero-height board only x is sampled, along the board's top edge.
	/// Example: width 120 with no rects samples x 25 and 75, whose edge distances are 25 and 45, so
	/// 75 wins.
	/// </summary>
	public static Vector2 FindFurtherPosition(Rect _B, List<Rect> _LRect)
	{
		int _Step = 50;

		float _BestDist = -100000;
		int _BestX = -1, _BestY = 0;
		
        if (_B.height > 0)
        {
            for (int _X = _Step / 2; _X < _B.width; _X += _Step)
            {
                for (int _Y = _Step / 2; _Y < _B.height; _Y += _Step)
                {
                    // Starting from the nearest board-edge distance caps a sample's score at its
                    // edge clearance, however far it is from every rect.
                    float _MinDist = 1000000;
                    if (_X < _MinDist) _MinDist = _X;
                    if (_B.width - _X < _MinDist) _MinDist = (_B.width - _X);
                    if (_Y < _MinDist) _MinDist = _Y;
                    if (_B.height - _Y < _MinDist) _MinDist = (_B.height - _Y);
                    foreach (Rect _R in _LRect)
                    {
                        // SquareDist is negative inside a rect, so a sample covered by any rect
                        // scores below zero.
                        float _Dist = SquareDist(new Vector2(_B.x + _X, _B.y + _Y), _R);
                        if (_Dist < _MinDist)
                            _MinDist = _Dist;
                    }
                    if (_MinDist > _BestDist)
                    {
                        _BestX = _X;
                        _BestY = _Y;
                        _BestDist = _MinDist;
                    }
                }
            }
        }
        else
        {
            for (int _X = _Step / 2; _X < _B.width; _X += _Step)
            {
                float _MinDist = 1000000;
                if (_X < _MinDist) _MinDist = _X;
                if (_B.width - _X < _MinDist) _MinDist = (_B.width - _X);
                foreach (Rect _R in _LRect)
                {
                    float _Dist = SquareDist(new Vector2(_B.x+_X, _B.y), _R);
                    if (_Dist < _MinDist) _MinDist = _Dist;
                }
                if (_MinDist > _BestDist)
                {
                    _BestX = _X;
                    _BestDist = _MinDist;
                }

            }
        }
		return new Vector2(_B.x + _BestX, _B.y + _BestY);
	
	}

    /// <summary>
    /// One card's padded rect during layout, with four accumulated pushes. DoMove adds m_InfLeft
    /// and m_InfTop and subtracts m_InfRight and m_InfBottom, so the first two move the rect toward
    /// larger x and y. m_OrigSize is the padded size at zoom 1, which DoMove grows back toward.
    /// </summary>
    private class RMoving
    {
        public Rect m_R;
        public Vector2 m_OrigSize;
        
        public float m_InfLeft, m_InfRight, m_InfTop, m_InfBottom;
        public MthCardBase m_Card;
        public RMoving()
        {
        }

        /// <summary>
        /// Must run before each step, since the Add methods only accumulate.
        /// </summary>
        public void ResetInfluence()
        {
            m_InfLeft = m_InfRight = m_InfTop = m_InfBottom = 0;
        }
        /// <summary>
        /// Pushes the rect back inside when it crosses a board side, with a strength of three times
        /// the overshoot plus the 5-unit margin. Example: board x 0 and rect x -10 add 3 * (0 + 5 +
        /// 10) = 45 to m_InfLeft.
        /// </summary>
        void AddBoardInfluenceX(Rect _Board)
        {
            if (m_R.x < _Board.x)
            {
                m_InfLeft += m_FactBoard * (_Board.x + m_EcartBoardMini  - m_R.x);
            }
            if (m_R.x + m_R.width > _Board.x + _Board.width)
            {
                m_InfRight += m_FactBoard * (m_R.x + m_R.width - _Board.x - _Board.width + m_EcartBoardMini);
            }
        }
        /// <summary>
        /// Same rule as AddBoardInfluenceX, applied to the top and bottom sides.
        /// </summary>
        void AddBoardInfluenceY(Rect _Board)
        {
            if (m_R.y < _Board.y)
            {
                m_InfTop += m_FactBoard * (_Board.y + m_EcartBoardMini - m_R.y);
            }
            if (m_R.y + m_R.height > _Board.y + _Board.height)
            {
                m_InfBottom += m_FactBoard * (m_R.y + m_R.height - _Board.y - _Board.height + m_EcartBoardMini);
            }
        }
        public void AddBoardInfluence(Rect _Board)
        {
            AddBoardInfluenceX(_Board);
            AddBoardInfluenceY(_Board);
        }
        /// <summary>
        /// Decides which side the neighbour is on by comparing x centres; equal centres put the
        /// neighbour on the right when it comes later in the list. It then writes the overlap plus
        /// the 25-unit card gap into that side's output when positive. The outputs are assigned,
        /// not added, so each call handles exactly one neighbour.
        /// </summary>
        void AddCardInfluenceX(ref float InterLeft, ref float InterRight, Rect _Neighbour, bool _IsAfterInList)
        {
            float _NInter;
            if (m_R.x + m_R.width / 2 < _Neighbour.x + _Neighbour.width / 2
                || ((m_R.x + m_R.width / 2 == _Neighbour.x + _Neighbour.width / 2) && _IsAfterInList)
                )
            {
                // Example: own rect x 0..100 and a neighbour starting at 90 give 100 - 90 + 25 =
                // 35.
                _NInter = m_R.x + m_R.width - _Neighbour.x  +m_EcartCardMini;
                if (_NInter > 0)
                {
                    InterRight = _NInter;
                }
            }
            else
            {
                _NInter = _Neighbour.x + _Neighbour.width + m_EcartCardMini - m_R.x ;
                if (_NInter > 0)
                {
                    InterLeft = _NInter;
                }
            }
        }
        void AddCardInfluenceY(ref float InterTop, ref float InterBottom, Rect _Neighbour, bool _IsAfterInList)
        {
            float _NInter;
            // Equal y centres are broken by list order, reversed from the x version, only when the
            // x centres are equal too, so a row of cards at one height stays level.
            if (m_R.y + m_R.height / 2 < _Neighbour.y + _Neighbour.height / 2
                || ((m_R.y + m_R.height / 2 == _Neighbour.y + _Neighbour.height / 2)
                    && (m_R.x + m_R.width / 2 == _Neighbour.x + _Neighbour.width / 2) && !_IsAfterInList)
                )
            {
                _NInter = m_R.y + m_R.height - _Neighbour.y + m_EcartCardMini;
                if (_NInter > 0)
                {
                    InterBottom = _NInter;
                }
            }
            else
            {
                _NInter = _Neighbour.y + _Neighbour.height + m_EcartCardMini - m_R.y;
                if (_NInter > 0)
                {
                    InterTop = _NInter;
                }
            }
        }
        /// <summary>
        /// Scales each horizontal push by the vertical overlap as a fraction of this rect's height,
        /// and each vertical push by the horizontal overlap over its width, so a neighbour pushes
        /// only when it comes within the gap on both axes. Example: a 100 by 100 rect with right
        /// overlap 30 and bottom overlap 20 gains 30 * 0.2 = 6 on m_InfRight and 20 * 0.3 = 6 on
        /// m_InfBottom.
        /// </summary>
        public void AddCardInfluence(Rect _Neighbour, bool _IsAfterInList, Rect _Board)
        {
            bool _IsInLine = (_Board.height == 0);
            float _LeftX = 0, _RightX = 0, _TopY = 0, _BottomY = 0;            

            AddCardInfluenceX(ref _LeftX, ref _RightX, _Neighbour, _IsAfterInList);
            AddCardInfluenceY(ref _TopY, ref _BottomY, _Neighbour, _IsAfterInList);
            // Correct the influence accoding to padding
            
            m_InfRight += _RightX * ((_TopY + _BottomY) / m_R.height);
            m_InfLeft += _LeftX * ((_TopY + _BottomY) / m_R.height);
            m_InfTop += _TopY * ((_RightX + _LeftX) / m_R.width);
            m_InfBottom += _BottomY *((_RightX + _LeftX) / m_R.width);

        }

        /// <summary>
        /// Moves by the net push times _alphaMove, then resizes about the centre. When no axis is
        /// squeezed from both sides and the width is below m_OrigSize, the rect grows a step toward
        /// that size. Otherwise it shrinks by the larger two-sided squeeze times _alphaZoom, taken
        /// as a fraction of width or of height, whichever fraction is greater.
        /// </summary>
        public void DoMove(float _alphaMove, float _alphaZoom, Rect _Board)
        {
            bool _IsInLine = (_Board.height == 0);
            float _MvX = m_InfLeft - m_InfRight, _MvY = m_InfTop - m_InfBottom;
            m_R.x += _MvX * _alphaMove;
            if (_IsInLine)
            {
                // A zero-height board means a single row, so y is reset to the board's y before
                // the vertical push.
                m_R.y = _Board.y;
            }
            m_R.y += _MvY * _alphaMove;
            float _MinInfX = Mathf.Min(m_InfLeft, m_InfRight);
            float _MinInfY = Mathf.Min(m_InfTop, m_InfBottom);
            if (_IsInLine)
                _MinInfY = 0;
            float _FactEccentZoom = 0;
            float _OrigWidth = m_R.width, _OrigHeight = m_R.height;
            if ((_MinInfX == 0) && (_MinInfY == 0) && (m_R.width < m_OrigSize.x))
            {
                // Example: width 100, original width 200 and _alphaZoom 0.01 give factor 2, so
                // width becomes 100 * 1.01 = 101; height uses the same factor, which keeps the
                // aspect.
                _FactEccentZoom = m_OrigSize.x / m_R.width;
                m_R.width *= ((_FactEccentZoom - 1) * _alphaZoom + 1);
                m_R.height *= ((_FactEccentZoom - 1) * _alphaZoom + 1);
            }
            else
            {
                // Example: squeezes of 4 on x and 0 on y with _alphaZoom 0.01 give 0.04. On a 100
                // by 50 rect the fractions are 0.0004 and 0.0008, so both sides shrink by 0.08
                // percent.
                _FactEccentZoom = Mathf.Max(_MinInfX,_MinInfY) * _alphaZoom;
                float _FeX = _FactEccentZoom / m_R.width;
                float _FeY = _FactEccentZoom / m_R.height;
                float _FeF = Mathf.Max(_FeY, _FeX);
                m_R.width *= 1-_FeF;
                m_R.height *= 1-_FeF;
            }
            // Shifts by half the size change so the centre stays put.
            m_R.x -= (m_R.width - _OrigWidth) / 2;
            m_R.y -= (m_R.height - _OrigHeight) / 2;        
        }

    }
    

    /// <summary>
    /// The per-iteration alpha is interpolated from m_AlphaStart to m_AlphaEnd; the move step is
    /// alpha times m_AlphaMove, and the zoom step is alpha times m_AlphaZoom.
    /// </summary>
    private float m_AlphaStart = 0.1f, m_AlphaEnd = 0.1f;
    private int m_NbIteration = 100;
    private float m_AlphaMove = 1;
    private float m_AlphaZoom = 0.1f;
    /// <summary>
    /// Must be called before ComputeDpl and CreateAction, since it sets the board and rebuilds
    /// m_LRM from the group's elements. A first pass sums the card widths at zoom 1 to size the
    /// gap, and a second pass builds the padded rects.
    /// </summary>
    public void SetBoardAndEquation(Rect _B, MthCardGroupBase _mcga)
    {
        m_RBoard = _B;
        m_LRM.Clear();
        // Init RM :

        RMoving _RM;
        
        float _CardSize = 0, _NCard = 0;

        // This pass only measures; its RMoving objects are discarded.
        foreach (MthCardGroupBase.EqtGroupElt _Elt in _mcga.m_LEqtGroupElt)
        {
            _RM = new RMoving();
            _RM.m_R = _Elt.m_Value.GetVisibleCardRect();
            _CardSize += _RM.m_R.width / _Elt.m_Value.m_ZoomGlobal.x;
            _NCard++;
            

        }
        // Compute new Mini Distance
        m_EcartMini = (m_RBoard.width - _CardSize) / (_NCard * 2); 
        // The gap is half the free board width per card, clamped to 15..30. Example: a board of
        // 1000 and three cards totalling 600 give 400 / 6, about 66.7, which clamps to 30. With no
        // elements, a positive width divided by zero gives infinity, which also clamps to 30.
        if (m_EcartMini > 30)
            m_EcartMini = 30;
     
        if (m_EcartMini < 15)
            m_EcartMini = 15;

        foreach (MthCardGroupBase.EqtGroupElt _Elt in _mcga.m_LEqtGroupElt)
        {
        
            _RM = new RMoving();
            _RM.m_R = _Elt.m_Value.GetVisibleCardRect();
            // The padded size divided by the card's current zoom, so CreateAction's width over
            // this value gives the new zoom directly.
            _RM.m_OrigSize.x = (_RM.m_R.width + m_EcartMini * 2) / _Elt.m_Value.m_ZoomGlobal.x;
            _RM.m_OrigSize.y = (_RM.m_R.height + m_EcartMini * 2) / _Elt.m_Value.m_ZoomGlobal.y;
            _RM.m_R.x -= m_EcartMini;
            _RM.m_R.y -= m_EcartMini;
            _RM.m_R.width += m_EcartMini * 2;
            _RM.m_R.height += m_EcartMini * 2;
            _RM.m_Card = _Elt.m_Value;
            m_LRM.Add(_RM);
        }
        
    }
    /// <summary>
    /// Collects every card's board and neighbour pushes from the current rects before moving any of
    /// them, so moves made in one step do not affect pushes computed in that same step. Influences
    /// are not reset here; ComputeDpl resets them first.
    /// </summary>
    public void ComputeOneDpl(float _Alpha)
    {
        foreach (RMoving _RM in m_LRM)
        {
            // _Before turns true once the loop reaches this card itself, so only later neighbours
            // get the tie flag.
            bool _Before = false;

            _RM.AddBoardInfluence(m_RBoard);


            foreach (RMoving _NRM in m_LRM)
            {
                if (_RM != _NRM)
                {
                    _RM.AddCardInfluence(_NRM.m_R, _Before, m_RBoard);
                }
                else
                    _Before = true;// can't interact with myself !
            }

        }
        // Apply Move

        foreach (RMoving _RM in m_LRM)
        {
            _RM.DoMove(_Alpha * m_AlphaMove, _Alpha * m_AlphaZoom, m_RBoard);
        }

    }
    public void ComputeDpl(bool _LeftSide)
    {
        // ISInLine -> m_RBoard.height = 0;
        if (m_RBoard.height == 0)
        {
            ComputeDplForLine(_LeftSide);
            return;
        }
        float _Alpha;
        for (int _I = 0; _I < m_NbIteration; _I++)
        {
            foreach (RMoving _RM in m_LRM)
                _RM.ResetInfluence();
            // _Ratio runs from 0 to (n-1)/n, so the end alpha is approached but not reached.
            float _Ratio = _I / (float)m_NbIteration;
            // interpolation linear between two alpha
            _Alpha = m_AlphaStart * (1 - _Ratio) + m_AlphaEnd * _Ratio;
            ComputeOneDpl(_Alpha);
        }
    }
    /// <summary>
    /// Converts each rect back to a card position and scale: the padding is removed from the
    /// corner, and the scale is width over the zoom-1 size. An ActionCardZoom is queued only when
    /// the largest ratio exceeds 0.1. The ratios are the position changes measured against the
    /// card's current size, and the new scale over the current zoom. The 0.001 terms keep those
    /// divisions away from zero.
    /// </summary>
    public void CreateAction()
    {
        foreach (RMoving _RM in m_LRM)
        {
            Vector2 _NPos, _NScale;

            _NPos.x = _RM.m_R.x + m_EcartMini;
            _NPos.y = _RM.m_R.y + m_EcartMini;
            
            _NScale.x = _RM.m_R.width / _RM.m_OrigSize.x;
            _NScale.y = _RM.m_R.height / _RM.m_OrigSize.y;
            
            Rect _WhereGlobal = _RM.m_Card.m_WhereGlobal;
            Vector2 _ZoomGlobal = _RM.m_Card.m_ZoomGlobal;

            float _MaxRatio = Mathf.Abs(_WhereGlobal.x - _NPos.x) / (_WhereGlobal.width+0.001f);
            _MaxRatio = Mathf.Max(_MaxRatio, Mathf.Abs(_WhereGlobal.y - _NPos.y) / (_WhereGlobal.height + 0.001f));
            _MaxRatio = Mathf.Max(_MaxRatio, _NScale.x / (_ZoomGlobal.x + 0.001f));
            _MaxRatio = Mathf.Max(_MaxRatio, _NScale.y / (_ZoomGlobal.y + 0.001f));

            
            if (_MaxRatio > 0.1f)
            {
              ActionCardZoom _ACZ = new ActionCardZoom(_RM.m_Card, _NPos, _NScale, 0.3f);
                MainScript.m_Instance.m_ActionMgr.Add(_ACZ);
            }
        }

    }

    /// <summary>
    /// Indices into m_LRM sorted by x centre from left to right; Line_ComputeOrder fills it and
    /// Line_PutFinalPos reads it.
    /// </summary>
    int[] m_AOrderLine;
    /// <summary>
    /// Shrinks any rect taller than MaxLineY to that height, keeping its aspect and its x centre;
    /// Line_PutFinalPos sets y later. Example: a 200 by 300 rect gives ratio 0.8, width 160, and x
    /// moved right by 20.
    /// </summary>
    public void Line_RestrainOnY()
    {
        foreach (RMoving _RM in m_LRM)
        {
            if (_RM.m_R.height > MaxLineY)
            {
                float _Ratio = MaxLineY / _RM.m_R.height;

                _RM.m_R.x += (_RM.m_R.width - _RM.m_R.width * _Ratio) / 2;
                _RM.m_R.width *= _Ratio;
                _RM.m_R.height *= _Ratio;
            }
        }
    }

    /// <summary>
    /// If the row is wider than the board, scales every rect by the same board-to-total ratio about
    /// its x centre. Example: two 400-wide rects on a 600-wide board use 0.75, giving 300 each.
    /// </summary>
    public void Line_RestrainOnX()
    {
        float _TotalWidth = 0;
        foreach (RMoving _RM in m_LRM)
        {
            _TotalWidth += _RM.m_R.width;
        }
        float _Ratio = m_RBoard.width / _TotalWidth;
        if (_Ratio >= 1)
            return;

        foreach (RMoving _RM in m_LRM)
        {
            _RM.m_R.x += (_RM.m_R.width - _RM.m_R.width * _Ratio) / 2;
            _RM.m_R.width *= _Ratio;
            _RM.m_R.height *= _Ratio;
        }
    }

    /// <summary>
    /// Bubble sort on the indices; the strict comparison keeps list order for equal centres.
    /// </summary>
    public void Line_ComputeOrder()
    {
        m_AOrderLine = new int[m_LRM.Count];
        for (int _I = 0; _I < m_AOrderLine.Length; _I++)
            m_AOrderLine[_I] = _I;
        // Stupid bubble order
        bool _HadSwap = true;
        while (_HadSwap)
        {
            _HadSwap = false;
            for (int _I = 0; _I < m_AOrderLine.Length - 1; _I++)
            {
                int _IdI = m_AOrderLine[_I];
                int _IdI2 = m_AOrderLine[_I + 1];
                float _XI = m_LRM[_IdI].m_R.x + m_LRM[_IdI].m_R.width / 2;
                float _XI2 = m_LRM[_IdI2].m_R.x + m_LRM[_IdI2].m_R.width / 2;
                if (_XI > _XI2)
                {
                    m_AOrderLine[_I] = _IdI2;
                    m_AOrderLine[_I + 1] = _IdI;
                    _HadSwap = true;
                }
            }
        }
    }

    /// <summary>
    /// Packs the rects edge to edge, with their padding giving the gaps. It starts from the board's
    /// left edge, or works backward from its right edge when _LeftFirst is false. Each y puts the
    /// unpadded card top half a card size above the board's vertical centre.
    /// </summary>
    public void Line_PutFinalPos(bool _LeftFirst)
    {
        if (_LeftFirst)
        {
            float X = m_RBoard.x;
            for (int _I = 0; _I < m_AOrderLine.Length; _I++)
            {
                // Rect is a struct, so the copy is edited and written back.
                Rect _R = m_LRM[m_AOrderLine[_I]].m_R;
                _R.x = X;
                X += _R.width;
				_R.y = (m_RBoard.yMax+m_RBoard.yMin)/2
					- m_EcartMini-PrefMgr.m_CardSize/2;
                m_LRM[m_AOrderLine[_I]].m_R = _R;

            }

        }
        else
        {
            float X = m_RBoard.x + m_RBoard.width;
            for (int _I = m_AOrderLine.Length - 1; _I >= 0; _I--)
            {
                Rect _R = m_LRM[m_AOrderLine[_I]].m_R;
                _R.x = X - _R.width;
                X -= _R.width;
				_R.y = (m_RBoard.yMax+m_RBoard.yMin)/2
					- m_EcartMini-PrefMgr.m_CardSize/2;
                m_LRM[m_AOrderLine[_I]].m_R = _R;
            }

        }
    }
	/// <summary>
	/// Height cap for the cards in a row, in the same units as the rects.
	/// </summary>
	private float MaxLineY = 240;
    /// <summary>
    /// Order matters: the height cap runs before the width fit so the fit sees the capped widths,
    /// and ordering uses the scaled rects. The flag is negated, so _LeftSide true packs from the
    /// right edge.
    /// </summary>
    public void ComputeDplForLine(bool _LeftSide)
    {
        if (m_LRM.Count == 0)
            return;
        Line_RestrainOnY();
        Line_RestrainOnX();
        Line_ComputeOrder();
        Line_PutFinalPos(!_LeftSide);

    }

    /// <summary>
    /// Loads the texture on the first call and draws each padded rect through
    /// GUIUtil.AdaptToScreenR; it uses Unity GUI drawing, so it must run during OnGUI.
    /// </summary>
    public void OnGUIDebug()
    {
        if (m_TexDebug == null)
        {
            m_TexDebug = (Texture2D)Resources.Load("Images/Fx/EffetSnap");

        }
        foreach (RMoving _RM in m_LRM)
        {
            GUI.DrawTexture(GUIUtil.AdaptToScreenR(_RM.m_R), m_TexDebug);

        }
    }
    private Texture2D m_TexDebug;
}
