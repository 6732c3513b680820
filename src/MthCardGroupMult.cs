/*
 * Models a product or quotient of cards: each element whose m_Positiv is true is a numerator
 * factor, and each one whose m_Positiv is false is a denominator factor. DrawCard lays the factors
 * out as a two-row fraction, then records each card's rectangle and the two row rectangles.
 * ComputeLRectInter turns these into drop zones between the cards, so it must run after a
 * DrawCard. DrawEqt and GetSizeEqt render and measure the same fraction as text. The remaining
 * methods compare absolute values with other cards and rewrite the element list in place: they
 * merge numbers, cancel equal numbers across the bar, drop ones and flatten nested products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class MthCardGroupMult : MthCardGroupBase
{
    /// <summary>
    /// Screen-space rectangles of the numerator and denominator rows, set by DrawCard with the
    /// narrower row centred under or over the wider one. ComputeLRectInter and the division bar
    /// read them.
    /// </summary>
    public Rect m_RNum = new Rect();
    public Rect m_RDen = new Rect();

    /// <summary>
    /// Rebuilt from m_LEqtGroupElt by ComputeLNumDen, keeping element order.
    /// </summary>
    public List<MthCardBase>[] m_LNumDen = new List<MthCardBase>[2];     //0: numerateur, //1: denominateur

    private MthMultDivResources m_MultDivResources = new MthMultDivResources();

    /// <summary>
    /// Visible rectangle of each card per row, in element order, refilled at the end of every
    /// DrawCard.
    /// </summary>
    private List<Rect>[] m_LRect = new List<Rect>[2];
    /// <summary>
    /// One flag per card in m_LRect, true only when that card's m_PercentMvtBehindX is exactly
    /// zero.
    /// </summary>
    private List<Boolean>[] m_LShowButton = new List<Boolean>[2];
    /// <summary>
    /// Zones between cards built by ComputeLRectInter: n+1 zones for a row of n cards, or a single
    /// zone for an empty row.
    /// </summary>
    public List<Rect>[] m_LRInter = new List<Rect>[2];
    /// <summary>
    /// Rectangles returned by the multiply buttons drawn in the latest DrawCard; cleared at each
    /// draw.
    /// </summary>
    private List<Rect> m_LBoutonMult = new List<Rect>();

    /// <summary>
    /// The three two-slot arrays start with null slots, so both rows of each must be allocated here
    /// before any method indexes them.
    /// </summary>
    public MthCardGroupMult()
    {
        m_Tex = MthCardBk.FindTexture("mult");
        m_LNumDen[0] = new List<MthCardBase>();
        m_LNumDen[1] = new List<MthCardBase>();

        m_LRect[0] = new List<Rect>(); m_LRect[1] = new List<Rect>();
        m_LShowButton[0] = new List<Boolean>(); m_LShowButton[1] = new List<Boolean>();
        m_LRInter[0] = new List<Rect>(); m_LRInter[1] = new List<Rect>();
    }

    /// <summary>
    /// Drawn between factors by DrawALineOfNumber and measured by GetOneSideSize, so text layout
    /// and text size stay in step.
    /// </summary>
    public static string m_MultSign = "x";
    public static string m_DivSign = "_";

    /// <summary>
    /// Copies the graphic info and a clone of every element. Row lists and rectangles are not
    /// copied; they are rebuilt on the next draw.
    /// </summary>
    public override MthCardBase Clone()
    {
        MthCardGroupMult groupMult = new MthCardGroupMult();
        groupMult.CopyGraphicInfo(this);
        foreach (MthCardGroupBase.EqtGroupElt eqt in m_LEqtGroupElt)
        {
            groupMult.m_LEqtGroupElt.Add(eqt.Clone());
        }
        return groupMult;
    }

    /// <summary>
    /// True when any direct element is exactly of type MthCardEltStr and reports IsGauffre.
    /// Subclasses fail the exact type test, and nested groups are not searched.
    /// </summary>
    public Boolean HasGauffre()
    {
        foreach (MthCardGroupBase.EqtGroupElt e in m_LEqtGroupElt)
        {
            if (e.m_Value.GetType() == typeof(MthCardEltStr))
            {
                MthCardEltStr eltStr = (MthCardEltStr)e.m_Value;
                if (eltStr.IsGauffre())
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Draws one row as text. It walks the elements on the requested side and puts m_MultSign
    /// before every factor except the first. After each sign and each factor it advances x by that
    /// item's measured width, the same widths that GetOneSideSize adds up.
    /// </summary>
    public void DrawALineOfNumber(bool _IsPositiv, Vector2 _Where, SpriteFont _Font, Color _Col, float _Depth)
    {
        Vector2 p = _Where;

        Boolean firstNumber = true;
        foreach (MthCardGroupBase.EqtGroupElt eqt in m_LEqtGroupElt)
        {
            if (eqt.m_Positiv == _IsPositiv)
            {
                if (!firstNumber)
                {
                    Vector2 pt = p;
                    // The sign label is placed 5 pixels lower than the factors.
                    pt.y += 5;
                    GUI.Label(new Rect(pt.x, pt.y, 100, 100), m_MultSign);
                    //propagation
                    p.x += _Font.MeasureString(m_MultSign).x;
                }
                firstNumber = false;
                eqt.m_Value.DrawEqt(p, _Font, _Col, _Depth);

                //propagation
                p.x += eqt.m_Value.GetSizeEqt(_Font).x;
            }
        }
    }

    /// <summary>
    /// Reads m_LRect, m_RNum and m_RDen from the last DrawCard. Zone i of a row is card i's
    /// rectangle shifted left by half its width, so it straddles the gap before that card. One
    /// extra zone, shifted right, covers the end of the row. Example: two cards 40 wide at x=0 and
    /// x=40 give zones at x=-20, 20 and 60.
    /// </summary>
    public void ComputeLRectInter()
    {
        Rect rect;
        float epBarre = 0;
        for (int k = 0; k <= 1; k++)
        {
            // Only numerator zones are stretched down by the bar gap, measured between the first
            // numerator card and the first denominator card. Example: numerator card y=0 with
            // height 50 and denominator card y=60 give epBarre=10, so numerator zones are 60 high.
            if ((k == 0) && (m_LRect[0].Count > 0) && (m_LRect[1].Count > 0))
            {
                epBarre = m_LRect[1][0].y - m_LRect[0][0].y - m_LRect[0][0].height;
            }
            else
            {
                epBarre = 0;
            }

            m_LRInter[k].Clear();
            int n = m_LRect[k].Count;

            if (n > 0)
            {
                //1er
                rect = m_LRect[k][0];
                rect.x -= rect.width / 2;
                rect.height += epBarre;
                m_LRInter[k].Add(rect);

                for (int i = 1; i < n; i++)
                {
                    rect = m_LRect[k][i];
                    rect.x -= rect.width / 2;
                    rect.height += epBarre;
                    m_LRInter[k].Add(rect);
                }

                //dernier
                rect = m_LRect[k][n - 1];
                rect.x += rect.width / 2;
                m_LRInter[k].Add(rect);
            }
            else
            {
                //on traite le cas d'une ligne vide => une case en longueur de l'autre ligne
                // An empty row still gets one zone, placed across the bar from the other row and
                // as wide as that whole row; this reads m_LRect[1 - k][0] and needs at least one
                // card in the other row.
                rect = m_LRect[1 - k][0];
                rect.y += (k == 1) ? rect.height : -rect.height;
                int nbInter = m_LRect[1 - k].Count;
                rect.width = m_LRect[1 - k][nbInter - 1].x - rect.x + m_LRect[1 - k][nbInter - 1].width;
                m_LRInter[k].Add(rect);
            }
        }

        //equilibre des contours : le contour doit toujours englober le bord de la plus petite des fractions
        if ((m_RNum.width > m_RDen.width))//le contour est soucieux de la bordure du numerateur
        {
            //premier rectangle
            if (m_LRInter[1][0].x > m_RNum.x)
            {
                Rect r = m_LRInter[1][0];
                // Keeps the right edge fixed while moving the left edge to m_RNum.x. Example: x=30
                // and width 20 with m_RNum.x=10 give x=10 and width 40.
                r.width = r.x + r.width - m_RNum.x;
                r.x = m_RNum.x;
                m_LRInter[1][0] = r;
            }

            //dernier rectangle
            int n = m_LRInter[1].Count - 1;
            Rect Rl = m_LRInter[1][n];
            // Only the width grows, so the left edge stays put and the right edge reaches the
            // numerator's right edge.
            if (Rl.x + Rl.width < m_RNum.x + m_RNum.width)
            {
                Rl.width = m_RNum.x + m_RNum.width - Rl.x;
                m_LRInter[1][n] = Rl;
            }
        }
        if ((m_RNum.width < m_RDen.width)) //on regarde les rectangles du denominateur
        {
            //premier rectangle
            if (m_LRInter[0][0].x > m_RDen.x)
            {
                Rect r = m_LRInter[0][0];
                r.width = r.x + r.width - m_RDen.x;
                r.x = m_RDen.x;
                m_LRInter[0][0] = r;
            }

            //dernier rectangle
            int n = m_LRInter[0].Count - 1;
            Rect Rl = m_LRInter[0][n];
            if (Rl.x + Rl.width < m_RDen.x + m_RDen.width)
            {
                Rl.width = m_RDen.x + m_RDen.width - Rl.x;
                m_LRInter[0][n] = Rl;
            }
        }

    }

    /// <summary>
    /// Returns one index across both rows by exact Rect equality, or -1. Numerator zones are
    /// numbered 0 to n0-1, and denominator zone i becomes n0-1+i. Example: with 3 numerator zones,
    /// denominator zone 0 gives 2, the same index as the last numerator zone.
    /// </summary>
    public int FindRectInter(int _whichSide, Rect _R)
    {
        int n = m_LRInter[_whichSide].Count;
        for (int i = 0; i < n; i++)
            if (_R == m_LRInter[_whichSide][i])
            {
                if (_whichSide == 0)
                    return i;
                else
                    return m_LRInter[0].Count - 1 + i;
            }
        return -1;
    }

    /// <summary>
    /// True for the first or last zone of the row, or when the row has no zones yet; matching uses
    /// exact Rect equality.
    /// </summary>
    public bool InterIsOnBorder(int _whichSide, Rect _R)
    {
        int n = m_LRInter[_whichSide].Count;
        if (n == 0)
            return true;

        if (_R == m_LRInter[_whichSide][0])//on prend le premier rectangle
            return true;

        if (_R == m_LRInter[_whichSide][n - 1])//on prend le dernier rectangle
            return true;

        return false;
    }

    /// <summary>
    /// Splits the elements into the two rows, keeping their order. CardIsOnTheLeft reads the
    /// result, which is why DrawCard calls this first.
    /// </summary>
    public void ComputeLNumDen()
    {
        m_LNumDen[0].Clear();
        m_LNumDen[1].Clear();
        for (int i = 0; i < m_LEqtGroupElt.Count; i++)
        {
            int j = m_LEqtGroupElt[i].m_Positiv ? 0 : 1;
            m_LNumDen[j].Add(m_LEqtGroupElt[i].m_Value);
        }
    }

    /// <summary>
    /// True when the card is, by reference, the first card of either row, as of the last
    /// ComputeLNumDen.
    /// </summary>
    public bool CardIsOnTheLeft(MthCardBase _mcb)
    {
        if ((m_LNumDen[0].Count > 0) && (_mcb == m_LNumDen[0][0]))
            return true;

        if ((m_LNumDen[1].Count > 0) && (_mcb == m_LNumDen[1][0]))
            return true;

        return false;
    }

    /// <summary>
    /// Lays out in local units, then scales by m_ZoomGlobal. First it measures the rows and sizes
    /// the card, then centres the narrower row. It draws cards marked m_IsBehind left to right,
    /// then shadows and then the other cards right to left. Last it records rectangles and draws
    /// the multiply buttons and division bar.
    /// </summary>
    public override void DrawCard(Vector2 _where, Vector2 _zoom)
    {
        ComputeLNumDen();
        ComputeZoomGlobal(_zoom);

        float w;
        int numDen;
        //inittialisation des dimensions du bounding rectangle
        float h1 = 0;
        float h2 = 0;
        // Vertical space kept between the two rows for the division bar.
        float EpBarre = MthMultDivResources.InterBarre;
        float xpad = h1;

        float[] xMax = new float[2];
        xMax[0] = xMax[1] = xpad;
        float[] yMax = new float[2];
        yMax[0] = yMax[1] = 0;

        //la position de la carte se fait en ne tenant pas compte de la taille finale de la carte
        //on calcule donc la hauteur de chaque ligne puis on positionne les 2 lignes (separees 
        //d'un espace pour la barre de division)

        //1°) premier passage : determination des dimensions de la carte
        for (int i = 0; i < m_LEqtGroupElt.Count; i++)
        {
            numDen = m_LEqtGroupElt[i].m_Positiv ? 0 : 1;
            w = m_LEqtGroupElt[i].m_Value.GetLocalWidth();

            // Every card but the first of its row counts only by its visible part, width × (1 −
            // |m_PercentMvtBehindX|). Example: width 40 with 0.25 counts as 30.
            if (!CardIsOnTheLeft(m_LEqtGroupElt[i].m_Value))
                w *= (1.0f - Math.Abs(m_LEqtGroupElt[i].m_Value.m_PercentMvtBehindX));

            xMax[numDen] += w;
            if (yMax[numDen] < m_LEqtGroupElt[i].m_Value.GetLocalHeight())
                yMax[numDen] = m_LEqtGroupElt[i].m_Value.GetLocalHeight();
        }

        //2°) dimensionnement de la carte
        m_WhereLocal.width = Mathf.Max(xMax[0], xMax[1]) + xpad + h2;
        // Height is the two row heights plus the bar gap.
        m_WhereLocal.height = yMax[0] + yMax[1] + xpad * 2 + EpBarre;
        // Position scales by the _zoom argument, and size scales by m_ZoomGlobal, as set by
        // ComputeZoomGlobal.
        m_WhereGlobal.Set(_where.x + m_WhereLocal.x * _zoom.x,
                          _where.y + m_WhereLocal.y * _zoom.y,
                          m_WhereLocal.width * m_ZoomGlobal.x,
                          m_WhereLocal.height * m_ZoomGlobal.y);

        //3°) positionnement de chaque ligne d'equation (numerateur, denominateur)
        //xMax[0] : largeur du numerateur TRUE
        //xMax[1] : largeur du denominateur TRUE
        float xLMax = xMax[0]; float xRMax = xMax[1];
        float xL = 0;
        float xR = 0;
        // The narrower row is offset by half the width difference. Example: numerator 120 and
        // denominator 80 give xR=20 and xL=0.
        if (xLMax > xRMax) xR = (xLMax - xRMax) / 2.0f; else xL = (xRMax - xLMax) / 2.0f;

        m_RNum.x = m_WhereGlobal.x + (xpad + xL) * m_ZoomGlobal.x;
        m_RNum.y = m_WhereGlobal.y;
        m_RNum.width = xMax[0] * m_ZoomGlobal.x;
        m_RNum.height = yMax[0] * m_ZoomGlobal.y;

        m_RDen.x = m_WhereGlobal.x + (xpad + xR) * m_ZoomGlobal.x;  
        // The denominator starts below the numerator height plus the bar gap.
        m_RDen.y = m_WhereGlobal.y + (yMax[0] + EpBarre) * m_ZoomGlobal.y;
        m_RDen.width = xMax[1] * m_ZoomGlobal.x;
        m_RDen.height = yMax[1] * m_ZoomGlobal.y;

        // From here xMax becomes a running x cursor for each row, starting at that row's centring
        // offset.
        xMax[0] = xpad + xL;//on devient relatif a la carte de nouveau
        xMax[1] = xpad + xR;//idem

        float[] yMaxOffset = new float[2];
        yMaxOffset[0] = xpad;
        // Top of each row in local units: numerator at the top, denominator below the bar gap.
        yMaxOffset[1] = yMax[0] + EpBarre;

        //derriere
        for (int i = 0; i < m_LEqtGroupElt.Count; i++)
        {
            numDen = m_LEqtGroupElt[i].m_Positiv ? 0 : 1;
            w = m_LEqtGroupElt[i].m_Value.GetLocalWidth();

            //on recupere la partie visible de la carte en multipliant son coefficient d'inclinaison
            w *= m_LEqtGroupElt[i].m_Value.m_PercentMvtBehindX * m_ZoomGlobal.x;

            float currentHeight = m_LEqtGroupElt[i].m_Value.GetLocalHeight();
            currentHeight *= m_LEqtGroupElt[i].m_Value.m_PercentMvtBehindY * m_ZoomGlobal.y;
            Vector2 position = new Vector2(m_WhereGlobal.x + xMax[numDen] * m_ZoomGlobal.x + w,
                                           m_WhereGlobal.y + yMaxOffset[numDen] * m_ZoomGlobal.y + currentHeight);

            // Only cards behind are drawn in this pass, so later passes draw over them. The cursor
            // still advances for every card so positions match the sizing pass.
            if (m_LEqtGroupElt[i].m_Value.m_IsBehind)
                m_LEqtGroupElt[i].m_Value.DrawCard(position, m_ZoomGlobal);

            if (!CardIsOnTheLeft(m_LEqtGroupElt[i].m_Value))
                xMax[numDen] += m_LEqtGroupElt[i].m_Value.GetLocalWidth() * (1.0f - Math.Abs(m_LEqtGroupElt[i].m_Value.m_PercentMvtBehindX));
            else
                xMax[numDen] += m_LEqtGroupElt[i].m_Value.GetLocalWidth();
        }

        yMaxOffset = new float[2]; //RAZ
        yMaxOffset[0] = xpad;
        yMaxOffset[1] = yMax[0] + EpBarre;

        // xMax now holds the right end of each row. It is saved because the shadow pass moves it
        // and the card pass must restart from the same point.
        float tmpMax0 = xMax[0];
        float tmpMax1 = xMax[1];

        //on va recalculer les tailles comme pour la premiere fois mais en partant de la droite
        for (int i = m_LEqtGroupElt.Count - 1; i >= 0; i--)
        {
            // Walking right to left and subtracting each card's counted width gives that card's
            // left edge.
            numDen = m_LEqtGroupElt[i].m_Positiv ? 0 : 1;
            w = m_LEqtGroupElt[i].m_Value.GetLocalWidth();

            if (!CardIsOnTheLeft(m_LEqtGroupElt[i].m_Value))
                w *= (1.0f - Math.Abs(m_LEqtGroupElt[i].m_Value.m_PercentMvtBehindX));

            xMax[numDen] -= w;

            //on affiche les cartes apres le calcul
            if (!m_LEqtGroupElt[i].m_Value.m_IsBehind)
                m_LEqtGroupElt[i].m_Value.DrawShadow(new Vector2(m_WhereGlobal.x + xMax[numDen] * m_ZoomGlobal.x,
                                                         m_WhereGlobal.y + yMaxOffset[numDen] * m_ZoomGlobal.y)
                                                         , m_ZoomGlobal);
        }

        // Restores the right ends so card positions equal the shadow positions.
        xMax[0] = tmpMax0;
        xMax[1] = tmpMax1;
        // Drawing right to left puts each card over the overlapping part of its right neighbour.
        for (int i = m_LEqtGroupElt.Count - 1; i >= 0; i--)
        {
            numDen = m_LEqtGroupElt[i].m_Positiv ? 0 : 1;
            w = m_LEqtGroupElt[i].m_Value.GetLocalWidth();

            if (!CardIsOnTheLeft(m_LEqtGroupElt[i].m_Value))
                w *= (1.0f - Math.Abs(m_LEqtGroupElt[i].m_Value.m_PercentMvtBehindX));

            xMax[numDen] -= w;

            //on affiche les cartes apres le calcul
            if (!m_LEqtGroupElt[i].m_Value.m_IsBehind)
            {
                m_LEqtGroupElt[i].m_Value.DrawCardOnly(new Vector2(m_WhereGlobal.x + xMax[numDen] * m_ZoomGlobal.x,
                                                           m_WhereGlobal.y + yMaxOffset[numDen] * m_ZoomGlobal.y),
                                                           m_ZoomGlobal);
            }
        }


        //2nd Phase : Affichage des Boutons Multiplication + et Division ------------------
        m_LRect[0].Clear(); m_LRect[1].Clear();
        // Rebuilt after the draw calls above, so the rectangles are the ones from this frame's
        // drawing.
        m_LShowButton[0].Clear(); m_LShowButton[1].Clear();
        for (int i = 0; i < m_LEqtGroupElt.Count; i++)
        {
            numDen = m_LEqtGroupElt[i].m_Positiv ? 0 : 1;            
            Rect r = m_LEqtGroupElt[i].m_Value.GetVisibleCardRect();
            
            m_LRect[numDen].Add(r);

            Boolean displayButton = true;
            // A card that has moved at all along x gets no button.
            if (m_LEqtGroupElt[i].m_Value.m_PercentMvtBehindX != 0)
                displayButton = false;
            m_LShowButton[numDen].Add(displayButton);
        }

        //Affichage des boutons *
        m_LBoutonMult.Clear();
        for (int numNumDen = 0; numNumDen < 2; numNumDen++)
        {
            // The button between cards i and i+1 shows only when card i+1 is still and, for the
            // first gap, card 0 is still too. A row with fewer than two cards gets no button.
            for (int i = 0; i < m_LRect[numNumDen].Count - 1; i++)
            {
                Boolean showButton = m_LShowButton[numNumDen][i + 1];
                if ((i == 0) && (m_LShowButton[numNumDen][0] == false))
                    showButton = false;

                if (showButton)
                {                    
                    // The resource object can refuse to draw; a refused button adds no rectangle
                    // to m_LBoutonMult.
                    if (m_MultDivResources.CanDrawMultiplyBouton())
                    {
                        Rect r = DrawMultiplyBoutonBetween(m_LRect[numNumDen][i],
                                                           m_LRect[numNumDen][i + 1]);
                        m_LBoutonMult.Add(r);
                    }
                }
            }
        }

        //Affichage du signe -
        if (m_LRect[1].Count > 0 && m_MultDivResources.CanDrawDivisionBar())
            DrawDivisionBarBetween(m_RNum, m_RDen);
    }    

    private Rect DrawMultiplyBoutonBetween(Rect _RLeft, Rect _RRight)
    {
        return m_MultDivResources.DrawMultiplyBoutonBetween(_RLeft, _RRight, m_ZoomGlobal);
    }

    private void DrawDivisionBarBetween(Rect _RNum, Rect _RDen)
    {
        m_MultDivResources.DrawDivisionBarBetween(_RNum, _RDen, m_ZoomGlobal);
    }

    /// <summary>
    /// Text form of the fraction: each row is centred over the width of the wider row. An empty
    /// numerator prints "1", and the bar and denominator are printed only when the denominator has
    /// width.
    /// </summary>
    public override void DrawEqt(Vector2 _Where, SpriteFont _Font, Color _Col, float _Depth)
    {
        base.DrawEqt(_Where, _Font, _Col, _Depth);

        Vector2 pSizeNum = GetOneSideSize(_Font, true);
        Vector2 pSizeDen = GetOneSideSize(_Font, false);
        Vector2 wSizeSign = new Vector2();
        wSizeSign.x = Mathf.Max(pSizeNum.x, pSizeDen.x);
        // Same 5-pixel gap between rows as GetSizeEqt uses.
        wSizeSign.y = pSizeNum.y + pSizeDen.y + 5;

        Vector2 p = _Where;

        if (pSizeNum.x != 0)
        {
            p.x += (wSizeSign.x - pSizeNum.x) / 2;
            this.DrawALineOfNumber(true, p, _Font, _Col, _Depth);
        }
        else
        {
            // An empty numerator is shown as 1, so a pure denominator reads as 1 over that row.
            string sOne = "1";
            Vector2 pSizeOne = _Font.MeasureString(sOne);
            p.x += (wSizeSign.x - pSizeOne.x) / 2;
            GUI.Label(new Rect(p.x, p.y, 100, 50), sOne);
        }

        if (pSizeDen.x != 0)
        {
            p = _Where;
            p.x += (wSizeSign.x - pSizeDen.x) / 2;
            p.y += pSizeDen.y + 5;
            this.DrawALineOfNumber(false, p, _Font, _Col, _Depth);

            Rect rBarre = new Rect();
            rBarre.x = (int)_Where.x;
            // The 2-pixel bar sits 5 pixels above the denominator line and spans the wider row.
            rBarre.y = (int)p.y - 5;
            rBarre.width = (int)wSizeSign.x;
            rBarre.height = 2;
            GUI.DrawTexture(rBarre, MthCardBase.GetLineTexture());
        }
    }

    /// <summary>
    /// Row width is the sum of factor widths plus one sign between each pair, and row height is the
    /// tallest factor. Example: factors 10 and 12 wide with a sign 6 wide give 28. An empty row
    /// gives (0,0), which DrawEqt uses to spot a missing row.
    /// </summary>
    public Vector2 GetOneSideSize(SpriteFont _f, bool _IsPositiv)
    {
        Vector2 vSign = _f.MeasureString(m_MultSign);
        Vector2 rtn = new Vector2();
        Boolean firstNumber = true;
        foreach (MthCardGroupBase.EqtGroupElt eqt in this.m_LEqtGroupElt)
        {
            if (eqt.m_Positiv == _IsPositiv)
            {
                if (!firstNumber)
                {
                    rtn.x += vSign.x;
                }
                firstNumber = false;

                Vector2 sz = eqt.m_Value.GetSizeEqt(_f);
                rtn.x += sz.x;
                rtn.y = Mathf.Max(rtn.y, sz.y);
            }
        }
        return rtn;
    }

    /// <summary>
    /// Width of the wider row, and height of both rows plus the 5-pixel gap used by DrawEqt.
    /// </summary>
    public override Vector2 GetSizeEqt(SpriteFont _f)
    {
        Vector2 szNum = GetOneSideSize(_f, true);
        Vector2 szDen = GetOneSideSize(_f, false);

        Vector2 rtn = new Vector2();
        rtn.x = Mathf.Max(szNum.x, szDen.x);
        rtn.y = szNum.y + szDen.y + 5;
        return rtn;
    }

    /// <summary>
    /// Counts elements for which IsIdentic holds, and also recurses into any element that is
    /// exactly a MthCardGroupMult, even when that element itself matched. Other group types are not
    /// searched.
    /// </summary>
    public int CountCard(MthCardBase _mcb)
    {
        int n = 0;
        foreach (MthCardGroupBase.EqtGroupElt eqt in m_LEqtGroupElt)
        {
            if (eqt.m_Value.IsIdentic(_mcb))
            {
                n++;
            }
            if (eqt.m_Value.GetType() == typeof(MthCardGroupMult))
            {
                n += ((MthCardGroupMult)eqt.m_Value).CountCard(_mcb);
            }
        }
        return n;
    }

    public override Boolean IsSameValue(MthCardBase _src)
    {
        if (this.IsIdentic(_src))
            return true;

        // Past the identity check, a card that is not a product is not the same value.
        if (_src.GetType() != typeof(MthCardGroupMult))
            return false;
        MthCardGroupMult gm = (MthCardGroupMult)_src;

        if (gm.CountPositiv() != this.CountPositiv())
            return false;

        if (gm.CountNegativ() != this.CountNegativ())
            return false;

        return false;
    }

    /// <summary>
    /// Compares this product with one card. Number factors equal to 1 are skipped, and each -1
    /// counts as one sign flip. Any other factor found in the denominator ends the comparison at
    /// once. Every remaining factor is compared with the same _src: DifferentValue ends it, and
    /// OppositeSign adds a flip. Example: factors -1 and x against x give one flip, so
    /// OppositeSign.
    /// </summary>
    public ComparedAbsoluteValue CompareAbsoluteValue_LL(MthCardEltStr _src)
    {
        int signeDegre = 0;
        for (int j = m_LEqtGroupElt.Count, i = 0; i < j; i++)
        {
            MthCardGroupBase.EqtGroupElt eqt = m_LEqtGroupElt[i];
            if (eqt.m_Value.GetType() == typeof(MthCardEltNum))
            {
                if (((MthCardEltNum)eqt.m_Value).m_Value == 1.0f)
                    continue;
                if (((MthCardEltNum)eqt.m_Value).m_Value == -1.0f)
                {
                    ++signeDegre;
                    continue;
                }
            }
            if (!eqt.m_Positiv)
                return ComparedAbsoluteValue.SameSign;//on ne demande pas a compter le signe capable de contrarier l'absence de valeur absolu

            ComparedAbsoluteValue result = eqt.m_Value.CompareAbsoluteValue(_src);
            if (result == ComparedAbsoluteValue.DifferentValue)
                return ComparedAbsoluteValue.DifferentValue;

            if (result == ComparedAbsoluteValue.OppositeSign)
                ++signeDegre;
        }
        // An even number of flips cancels out.
        if (signeDegre % 2 == 0)
            return ComparedAbsoluteValue.SameSign;
        return ComparedAbsoluteValue.OppositeSign;
    }

    /// <summary>
    /// One-way matching: every factor of _src other than ±1 must pair with a distinct,
    /// still-unpaired factor of this on the same side. Factors of this left unpaired are not
    /// checked here, which is why CompareAbsoluteValue runs both directions. Sign flips come from
    /// the -1 factors of both products and from every pair that reports OppositeSign.
    /// </summary>
    public ComparedAbsoluteValue CompareAbsoluteValue_LL(MthCardGroupMult _src)
    {
        int signeDegre = 0;

        // One flag per element of this, set once that element has been paired, so no factor pairs
        // twice.
        List<Boolean> LEltLeftHadFound = new List<Boolean>();
        foreach (MthCardGroupBase.EqtGroupElt eqt in this.m_LEqtGroupElt)
        {
            LEltLeftHadFound.Add(false);
        }

        Boolean hasComparedAValue = false;
        // Each -1 number in this counts as a sign flip up front, on either side of the bar.
        foreach (MthCardGroupBase.EqtGroupElt leftEqt in this.m_LEqtGroupElt)
        {
            if (leftEqt.m_Value.GetType() == typeof(MthCardEltNum))
            {
                if (((MthCardEltNum)leftEqt.m_Value).m_Value == -1.0f)//one =>
                {
                    signeDegre++;
                }
            }
        }
        foreach (MthCardGroupBase.EqtGroupElt src in _src.m_LEqtGroupElt)
        {
            if (src.m_Value.GetType() == typeof(MthCardEltNum))
            {
                if (((MthCardEltNum)src.m_Value).m_Value == 1.0f)//one =>
                    continue;
                if (((MthCardEltNum)src.m_Value).m_Value == -1.0f)//one =>
                {
                    signeDegre++;
                    continue;
                }
            }

            // Every factor of _src other than ±1 must pair with one unpaired factor of this
            // product on the same side of the bar; the inner loop stops at the first match.
            hasComparedAValue = false;
            for (int i = 0; i < this.m_LEqtGroupElt.Count; i++)
            {
                //we said : element don't have been paired
                if (!LEltLeftHadFound[i])
                {
                    MthCardGroupBase.EqtGroupElt left = this.m_LEqtGroupElt[i];//left equation => should be bigger than src... etc
                    if (src.m_Positiv == left.m_Positiv)
                    {
                        ComparedAbsoluteValue result = src.m_Value.CompareAbsoluteValue(left.m_Value);
                        if (result == ComparedAbsoluteValue.DifferentValue)
                            continue;

                        hasComparedAValue = true;
                        if (result == ComparedAbsoluteValue.OppositeSign)
                            signeDegre++;

                        //valeur trouvee
                        LEltLeftHadFound[i] = true;
                        break;
                    }
                }
            }
            if (!hasComparedAValue)//on a rien trouvé...
                return ComparedAbsoluteValue.DifferentValue;
        }
        if (signeDegre % 2 == 0)
            return ComparedAbsoluteValue.SameSign;
        return ComparedAbsoluteValue.OppositeSign;
    }

    /// <summary>
    /// A single letter or number card goes to the single-card overload, and any other non-product
    /// gives DifferentValue. Two products must match in both directions with the same sign result.
    /// A factor of this with no counterpart in _src is caught only by the reverse pass.
    /// </summary>
    public override ComparedAbsoluteValue CompareAbsoluteValue(MthCardBase _src)
    {
        if ((_src.GetType() == typeof(MthCardEltStr)) || (_src.GetType() == typeof(MthCardEltNum)))//castage de la gauche enfin
        {
            return CompareAbsoluteValue_LL((MthCardEltStr)_src);
        }
        else
            if (_src.GetType() != typeof(MthCardGroupMult))
                return ComparedAbsoluteValue.DifferentValue;

        MthCardGroupMult src = (MthCardGroupMult)_src;

        ComparedAbsoluteValue resultL = this.CompareAbsoluteValue_LL(src);
        if (resultL == ComparedAbsoluteValue.DifferentValue)
            return ComparedAbsoluteValue.DifferentValue;

        ComparedAbsoluteValue resultR = src.CompareAbsoluteValue_LL(this);
        if ((resultR == ComparedAbsoluteValue.DifferentValue) || (resultL != resultR))
            return ComparedAbsoluteValue.DifferentValue;

        return resultL;
    }

    /// <summary>
    /// For a product solution, compares element counts after subtracting the cards identical to -1,
    /// which CountCard also finds inside nested products. Example: 3 elements including one -1
    /// against 2 elements with none gives 2 = 2, so true. Otherwise it is true only for exactly two
    /// elements, a solution whose m_IsRecto is false, and exactly one card identical to
    /// MthCardBk.m_CardMinusOne.
    /// </summary>
    public Boolean VerifyGoodSolution(MthCardBase _BestSolution)//_Self est la meilleure solution a une fiche
    {
        // ex 19c : cas particulier de multiplication photocopiee
        if (_BestSolution.GetType() == typeof(MthCardGroupMult))
        {
            // Used only as a template for CountCard's identity test.
            MthCardEltNum EltMinusOne = new MthCardEltNum(-1.0f, MthCardPto.CardType.Letter);
            int nCarteURO = m_LEqtGroupElt.Count - CountCard(EltMinusOne);
            int nCarteClient = ((MthCardGroupMult)_BestSolution).m_LEqtGroupElt.Count - ((MthCardGroupMult)_BestSolution).CountCard(EltMinusOne);
            return (nCarteURO == nCarteClient);
        }
        else
        {
            if ((m_LEqtGroupElt.Count == 2) && (_BestSolution.m_IsRecto == false))
                //on cherche le cas ou on a demande a l'eleve de se debrouiller pour trouver -1
                if (CountCard(MthCardBk.m_CardMinusOne) == 1)
                    return true;
        }
        return false;
    }

    /// <summary>
    /// Folds every direct MthCardEltNum into one value: numerator values multiply it and
    /// denominator values divide it. Example: numerator 2 and 3 with denominator 4 give 1.5.
    /// Numerator 3 and denominator 3 give 1, so all three numbers vanish and no card is added. A
    /// denominator 0 makes the float result infinite.
    /// </summary>
    public override void ComputeNumbers()
    {
        //je recupere la plage du tableau concernee :)
        Type t = typeof(MthCardEltNum);
        List<int> DeleteThisElement = new List<int>();

        float nFloat = 1;
        // The new card takes the card type of the last number found; this default is never used,
        // since a card is added only after at least one number was seen.
        MthCardPto.CardType cardType = MthCardPto.CardType.Pokemon;

        int c = m_LEqtGroupElt.Count();
        for (int i = 0; i < c; i++)
        {
            MthCardGroupBase.EqtGroupElt eqt = m_LEqtGroupElt[i];
            if (eqt.m_Value.GetType().Equals(t))
            {//chiffre
                cardType = ((MthCardEltNum)eqt.m_Value).m_CardType;
                DeleteThisElement.Add(i);

                float tmpValue = ((MthCardEltNum)eqt.m_Value).m_Value;
                if (!eqt.m_Positiv)
                    nFloat /= tmpValue;
                else
                    nFloat *= tmpValue;
            }
        }

        // Indices were collected in ascending order, so removing from the end keeps the earlier
        // indices valid.
        for (int i = DeleteThisElement.Count() - 1; i >= 0; i--)
        {
            m_LEqtGroupElt.RemoveAt(DeleteThisElement[i]);
        }

        // A product of exactly 1 adds no card. The merged card always goes at the end, in the
        // numerator, carrying the product with its sign, e.g. -6 as the card 6 turned over.
        if (nFloat != 1)
        {
            MthCardGroupBase.EqtGroupElt elt = new MthCardGroupBase.EqtGroupElt();
            elt.m_Value = new MthCardEltNum(nFloat, cardType);
            elt.m_Positiv = true;

            m_LEqtGroupElt.Add(elt); 
        }

    }

    /// <summary>
    /// Takes the reciprocal in place by moving every element to the other side of the bar.
    /// </summary>
    public override void Invert()
    {
        int c = m_LEqtGroupElt.Count();
        for (int i = 0; i < c; i++)
        {
            MthCardGroupBase.EqtGroupElt eqt = m_LEqtGroupElt[i];
            eqt.m_Positiv = !eqt.m_Positiv;
        }
    }

    /// <summary>
    /// Negates the product by replacing only the first element with its negation, and returns this
    /// same mutated object; an empty group is left unchanged.
    /// </summary>
    public override MthCardBase Negate()
    {
        int n = m_LEqtGroupElt.Count();
        if (n > 0)
        {//on negatif le premier => c'est au plus simple !
            MthCardGroupBase.EqtGroupElt eqt = m_LEqtGroupElt[0];
            eqt.m_Value = eqt.m_Value.Negate();
        }
        return this;
    }

    /// <summary>
    /// A sum inside a product gets brackets when it has more than one term, or a single term whose
    /// m_Positiv is false. Brackets already set are never cleared here.
    /// </summary>
    public override void CheckBrackets()
    {
        base.CheckBrackets();

        for (int i = 0; i < m_LEqtGroupElt.Count; i++)
        {
            MthCardGroupBase.EqtGroupElt eqt = m_LEqtGroupElt[i];
            if (eqt.m_Value.GetType().Equals(typeof(MthCardGroupAdd)))
            {
                MthCardGroupAdd cga = (MthCardGroupAdd)eqt.m_Value;
                if (cga.m_LEqtGroupElt.Count() > 1)
                    eqt.m_Value.m_ShowBracket = true;
                else
                    if ((cga.m_LEqtGroupElt.Count() == 1) && (!cga.m_LEqtGroupElt[0].m_Positiv))
                    eqt.m_Value.m_ShowBracket = true;
            }
        }
    }

    /// <summary>
    /// Finds the first pair of number cards with equal values on opposite sides, such as 3 over 3.
    /// It removes the second card, and turns the first into a numerator 1, which MultRemoveOne
    /// later drops. It returns true after one change, so the caller repeats until false; returning
    /// at once also keeps the loop bounds valid after the removal.
    /// </summary>
    public override Boolean SimplifyOneIdenticNumberInMult()
    {

        //j'identifie un groupe strictement positif dans lequel tous les elements sont positifs
        Type t = typeof(MthCardEltNum);
        for (int nElement = this.m_LEqtGroupElt.Count, i = 0; i < nElement; i++)
        {
            EqtGroupElt eqti = this.m_LEqtGroupElt[i];

            for (int j = i + 1; j < nElement; j++)
            {
                EqtGroupElt eqtj = this.m_LEqtGroupElt[j];

                Boolean iIsNum = eqti.m_Value.GetType().Equals(t);
                Boolean jIsNum = eqtj.m_Value.GetType().Equals(t);
                if (iIsNum && jIsNum)
                {
                    float niValue = ((MthCardEltNum)eqti.m_Value).m_Value;
                    float nJValue = ((MthCardEltNum)eqtj.m_Value).m_Value;
                    if ((eqti.m_Positiv != eqtj.m_Positiv) && (niValue == nJValue))
                    {
                        this.m_LEqtGroupElt.Remove(eqtj);
                        ((MthCardEltNum)eqti.m_Value).m_Value = 1.0f;
                        eqti.m_Positiv = true;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Removes every direct number card equal to 1 on either side, after the base pass. This can
    /// leave the group empty.
    /// </summary>
    public override void MultRemoveOne()
    {
        base.MultRemoveOne();

        //je recupere la plage du tableau concernee :)
        Type t = typeof(MthCardEltNum);
        List<int> DeleteThisElement = new List<int>();

        int c = m_LEqtGroupElt.Count();
        for (int i = 0; i < c; i++)
        {
            MthCardGroupBase.EqtGroupElt eqt = m_LEqtGroupElt[i];
            if (eqt.m_Value.GetType().Equals(t))
            {//chiffre                
                if (((MthCardEltNum)eqt.m_Value).m_Value == 1.0f)
                {
                    DeleteThisElement.Add(i);
                }
            }
        }

        for (int i = DeleteThisElement.Count() - 1; i >= 0; i--)
        {
            m_LEqtGroupElt.RemoveAt(DeleteThisElement[i]);
        }
    }

    /// <summary>
    /// Flattens the nested product at ChildNumber. Its elements are inserted right after it,
    /// walking backwards so they keep their order. Each is flipped when the child sat in the
    /// denominator, since 1/(a/b) = b/a. The child is then removed. Example: [x, (a·b) in
    /// denominator] becomes [x, a in denominator, b in denominator]. The child's element objects
    /// themselves are moved and mutated.
    /// </summary>
    private void RemoveMultChild(int ChildNumber)//remove a child whicn is a MultiplyGroup inside of the MultiplyGroup
    {
        MthCardGroupBase.EqtGroupElt gEtq = this.m_LEqtGroupElt[ChildNumber];
        MthCardGroupMult child = (MthCardGroupMult)gEtq.m_Value;
        Boolean childPositiv = gEtq.m_Positiv;

        for (int i = child.m_LEqtGroupElt.Count - 1; i >= 0; i--)
        {
            EqtGroupElt eqt = child.m_LEqtGroupElt[i];
            if (!childPositiv)
                eqt.m_Positiv = !eqt.m_Positiv;
            this.m_LEqtGroupElt.Insert(ChildNumber + 1, eqt);
        }

        this.m_LEqtGroupElt.RemoveAt(ChildNumber);
    }

    /// <summary>
    /// Rescans from the start after each flatten, because insertion shifts indices. Products nested
    /// deeper are lifted to this level and flattened on later passes. The loop stops once no direct
    /// element is exactly a MthCardGroupMult.
    /// </summary>
    public void MultRemoveChildMult()
    {
        Type t = typeof(MthCardGroupMult);

        Boolean cont = true;
        while (cont)
        {
            cont = false;
            for (int i = 0; i < this.m_LEqtGroupElt.Count; i++)
            {
                if (this.m_LEqtGroupElt[i].m_Value.GetType() == t)
                {
                    RemoveMultChild(i);
                    cont = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The Num and Den parts show the rows as of the last ComputeLNumDen, not the current element
    /// list.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("CardGroup: ");
        sb.Append(base.ToString());
        ToStringNumDem(sb, "Num:", this.m_LNumDen[0]);
        ToStringNumDem(sb, "Den:", this.m_LNumDen[1]);

        return sb.ToString();
    }

    /// <summary>
    /// Appends the label, then the elements separated by commas. A null list leaves only the label.
    /// </summary>
    private void ToStringNumDem(StringBuilder _Builder, String _Text, List<MthCardBase> _Expression)
    {
        _Builder.Append(" ").Append(_Text).Append(" ");
        Boolean firstEle = true;
        if (_Expression != null)
        {
            foreach (MthCardBase cb in _Expression)
            {
                if (!firstEle)
                    _Builder.Append(", ");
                firstEle = false;
                _Builder.Append(cb);
            }
        }
    }
}
