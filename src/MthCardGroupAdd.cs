using System.Collections.Generic;
using UnityEngine;

public class MthCardGroupAdd : MthCardGroupBase
{
    public MthCardGroupAdd ()
    {
        // choose the texture
        m_Tex = MthCardBk.FindTexture ("add");
    }

    // the additionnal sign to shoe for a positiv number
    public static string m_AddSign = " + ";
    // the additionnal sign to shoe for a negativ number
    public static string m_SubSign = " - ";

    // to build a copy of the object with the same param
    public override MthCardBase Clone ()
    {
        MthCardGroupAdd mt = new MthCardGroupAdd ();
        mt.CopyGraphicInfo (this);
        foreach (EqtGroupElt egeOld in m_LEqtGroupElt) {
            mt.m_LEqtGroupElt.Add (egeOld.Clone ());
        }
        return mt;
    }

    // Draw a card given the postion of the top left part and some zoom factors
    public override void DrawCard (Vector2 _where, Vector2 _zoom)
    {
        ComputeZoomGlobal (_zoom);
        float miniPadding = 20;
        float padding = 20;
 
        // compute the total size of the group
        float largetot = miniPadding;
        float hauttot = 0;
        for (int i=0; i<m_LEqtGroupElt.Count; i++) {
            largetot += m_LEqtGroupElt [i].m_Value.GetLocalWidth () + miniPadding;
            if (hauttot < m_LEqtGroupElt [i].m_Value.GetLocalHeight ())
                hauttot = m_LEqtGroupElt [i].m_Value.GetLocalHeight ();
        }

        // the draw position will be the top left of the texture
        m_WhereLocal.width = largetot + padding;
        m_WhereLocal.height = hauttot + miniPadding * 2;

        // draw the texture
        m_WhereGlobal = new Rect (_where.x + m_WhereLocal.x * _zoom.x, _where.y + m_WhereLocal.y * _zoom.y, 
                             (largetot + padding) * m_ZoomGlobal.x,
                             (hauttot + miniPadding * 2) * m_ZoomGlobal.y);
        GUI.DrawTexture (GUIUtil.AdaptToScreenR (m_WhereGlobal), m_Tex);

        // each element will be draw here
        largetot = miniPadding;
        for (int i=0; i<m_LEqtGroupElt.Count; i++) {
            // Children are placed left to right from the same running offset used for the size,
            // scaled by the global zoom.
            Vector2 v = new Vector2 (m_WhereGlobal.x + largetot * m_ZoomGlobal.x, m_WhereGlobal.y + miniPadding * m_ZoomGlobal.y);
            m_LEqtGroupElt [i].m_Value.DrawCard (v, m_ZoomGlobal);
            largetot += m_LEqtGroupElt [i].m_Value.GetLocalWidth () + miniPadding;
        }
    }

    // Draw the equation (for result purpose)
    public override void DrawEqt (Vector2 _Where, SpriteFont _Font, Color _Col, float _Depth)
    {
        base.DrawEqt (_Where, _Font, _Col, _Depth);
        Vector2 V = _Where;
        bool first = true;
        // draw the bracket
        if (m_ShowBracket) {
            GUI.Label (new Rect (V.x, V.y, 50, 50), "(");
            V.x += GUIUtil.MeasureString ("(").x;
        }
        // draw the element
        foreach (EqtGroupElt ege in m_LEqtGroupElt) {
            // add the sign (only one of two, depending of true or false)
            if (ege.m_Positiv) {
                if (!first) {
                    GUI.Label (new Rect (V.x, V.y, 100, 50), m_AddSign);
                    V.x += GUIUtil.MeasureString (m_AddSign).x;
                }
            } else {
                GUI.Label (new Rect (V.x, V.y, 100, 50), m_SubSign);
                V.x += GUIUtil.MeasureString (m_SubSign).x;
            }
            first = false;
            // add the element
            ege.m_Value.DrawEqt (V, _Font, _Col, _Depth);
            V.x += ege.m_Value.GetSizeEqt (_Font).x;
        }
        if (m_ShowBracket) {
            GUI.Label (new Rect (V.x, V.y, 100, 50), ")");
            V.x += GUIUtil.MeasureString (")").x;
        }
    }


    // Compute the size of the equation (for the result purpose)
    public override Vector2 GetSizeEqt (SpriteFont _f)
    {
        Vector2 SigneAdd = _f.MeasureString (m_AddSign);

        Vector2 SigneSub = _f.MeasureString (m_SubSign);

        Vector2 Taille = new Vector2 ();
        bool first = true;
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            if (egeCur.m_Positiv) {
                if (!first)
                    Taille.x += SigneAdd.x;
            } else {
                Taille.x += SigneSub.x;
            }
            first = false;
            Vector2 v = egeCur.m_Value.GetSizeEqt (_f);
            Taille.x += v.x;
            Taille.y = Mathf.Max (Taille.y, v.y);
        }
        if (m_ShowBracket) {
            Vector2 v = _f.MeasureString ("(");
            // Both brackets are counted as having the width of "(".
            Taille.x += 2 * v.x;
            Taille.y = Mathf.Max (Taille.y, v.y);
        }
        return Taille;
    }

    // return true if the addition contains only one element and therefore must be removed
    public override bool MustChangeType ()
    {
        // A sum of one term is redundant; ChangeType then returns that term alone.
        if (m_LEqtGroupElt.Count == 1) {
            return true;
        }
        return false;
    }

    // to change the type of object (because an addition becoms one number for instance)
    public override MthCardBase ChangeType ()
    {
        if (m_LEqtGroupElt.Count == 1) {
            EqtGroupElt ege = m_LEqtGroupElt [0];
            if (!ege.m_Positiv) {
                // The sign of the single term is folded into the value, since the returned card no
                // longer has an entry holding m_Positiv.
                ege.m_Value = ege.m_Value.Negate ();
            }
            return ege.m_Value;
        }
        return null;
    }

    // make the additionaly of all the elements that are number
    public override void ComputeNumbers ()
    {
        // we first compute the children
        int largeur = m_LEqtGroupElt.Count;
        for (int i = 0; i < largeur; i++) {
            EqtGroupElt ege = m_LEqtGroupElt [i];
            ege.m_Value.ComputeNumbers ();
        }
        // then we compute us
        ComputeNumbers_NoRecursion ();
    }

    // simplify the number in the addition
    public void ComputeNumbers_NoRecursion ()
    {
        System.Type typeNum = typeof(MthCardEltNum);
        List<int> LaSuppr = new List<int> ();
        // find the positions of the numbers in the group
        float nb = 0;
        // Only used if a number is found; the merged card then takes the card type of the last
        // number met in the scan.
        MthCardPto.CardType ctype = MthCardPto.CardType.Pokemon;
        int largeurEqt = m_LEqtGroupElt.Count;
        for (int i = 0; i < largeurEqt; i++) {
            EqtGroupElt ege = m_LEqtGroupElt [i];
            // The exact type is compared, so subclasses of MthCardEltNum are not merged here.
            if (ege.m_Value.GetType ().Equals (typeNum)) {
                ctype = ((MthCardEltNum)(ege.m_Value)).m_CardType;
                LaSuppr.Add (i);
                float v = ((MthCardEltNum)(ege.m_Value)).m_Value;
                if (!ege.m_Positiv) {
                    v = -v;
                }
                nb += v;
            }
        }
        // remove all of them
        for (int i = LaSuppr.Count - 1; i >= 0; i--) {
            m_LEqtGroupElt.RemoveAt (LaSuppr [i]);
        }
        // put the number into the last position (we could put it in the first one but...)
        if (nb != 0) {
            EqtGroupElt ege = new EqtGroupElt ();
            // The magnitude goes in the card and the sign in m_Positiv; for example +3 and -7 give
            // nb = -4, stored as a card of 4 with m_Positiv false.
            ege.m_Value = new MthCardEltNum (Mathf.Abs (nb), ctype);
            ege.m_Positiv = nb > 0;
            m_LEqtGroupElt.Add (ege);
        }
    }

    // Negate the modulus of all the element of the left group
    public override MthCardBase Negate ()
    {
        int largeurEqt = m_LEqtGroupElt.Count;
        for (int i = 0; i < largeurEqt; i++) {
            EqtGroupElt ege = m_LEqtGroupElt [i];
            // Each value is negated while the m_Positiv flags stay as they are.
            ege.m_Value = ege.m_Value.Negate ();
        }
        return this;
    }

    // Try to remove the first elements that must be removed
    public override bool SimplifyOneIdenticNumberInAdd ()
    {
        System.Type typeNum = typeof(MthCardEltNum);
        // find all the number
        int largeur = m_LEqtGroupElt.Count;
        for (int i=0; i<largeur; i++) {
            EqtGroupElt ege = m_LEqtGroupElt [i];
            for (int j = i + 1; j < largeur; j++) {
                EqtGroupElt eg2 = m_LEqtGroupElt [j];
                bool isNum1 = ege.m_Value.GetType ().Equals (typeNum);
                bool isNum2 = eg2.m_Value.GetType ().Equals (typeNum);
                if (isNum1 && isNum2) {
                    // if two numbers are identicals 
                    float v1 = ((MthCardEltNum)(ege.m_Value)).m_Value;
                    float v2 = ((MthCardEltNum)(eg2.m_Value)).m_Value;
                    // case 51-51
                    if (v1 == v2 && ege.m_Positiv != eg2.m_Positiv) {
                        // The second number is dropped and the first is set to 0 rather than
                        // removed, leaving a zero for AddRemoveZero to clear; returning at once
                        // keeps i and j valid after the list shrinks.
                        m_LEqtGroupElt.Remove (eg2);
                        ((MthCardEltNum)(ege.m_Value)).m_Value = 0;
                        return true;
                    }
                    // case 51+-51
                    if (v1 == -v2 && ege.m_Positiv == eg2.m_Positiv) {
                        m_LEqtGroupElt.Remove (eg2);
                        ((MthCardEltNum)(ege.m_Value)).m_Value = 0;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    // remove 0 from the addition
    public override void AddRemoveZero ()
    {
        // Zeros deeper in the tree are removed first; then zero numbers directly in this sum are
        // dropped, again by descending index.
        base.AddRemoveZero ();
        System.Type typeNum = typeof(MthCardEltNum);
        List<int> LaSuppr = new List<int> ();
        int largeurEqt = m_LEqtGroupElt.Count;
        for (int i = 0; i < largeurEqt; i++) {
            EqtGroupElt egeCur = m_LEqtGroupElt [i];
            if (egeCur.m_Value.GetType ().Equals (typeNum)) {
                if (((MthCardEltNum)(egeCur.m_Value)).m_Value == 0) {
                    LaSuppr.Add (i);
                }

            }
        }
        for (int i = LaSuppr.Count - 1; i >= 0; i--) {
            m_LEqtGroupElt.RemoveAt (LaSuppr [i]);
        }
    }

    // check for the bracket in an addition
    public override void CheckBrackets ()
    {
        base.CheckBrackets ();
        // if we have a multiplication that contains only one negativ number or more than one
        // in the multication, the multiplication must be shown with a bracket around
        // for instance:
        // 9-(4*-2) will become 9-4*-2 but is wrong
        // 9-(4*-2)=9--8 is wrong
        // and a bracket does not hurt for instance when 4*3 obviously
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            if (egeCur.m_Value.GetType ().Equals (typeof(MthCardGroupMult))) {
                MthCardGroupMult mgb = (MthCardGroupMult)(egeCur.m_Value);
                // A product of more than one factor, or a single negative factor, is bracketed so
                // a leading minus of the sum is not read as part of the product.
                if (mgb.m_LEqtGroupElt.Count > 1) {
                    egeCur.m_Value.m_ShowBracket = true;
                } else if (mgb.m_LEqtGroupElt.Count == 1 && !mgb.m_LEqtGroupElt [0].m_Positiv) {
                    egeCur.m_Value.m_ShowBracket = true;
                }
            }
        }
    }
}
