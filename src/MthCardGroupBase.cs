using System.Collections.Generic;
using UnityEngine;

public class MthCardGroupBase : MthCardBase
{
    /// <summary>
    /// Each entry pairs a child card with the sign it carries inside this group.
    /// </summary>
    public List<EqtGroupElt> m_LEqtGroupElt = new List<EqtGroupElt> ();

    public MthCardGroupBase ()
    {
        m_DecalCardX = 0;
        m_DecalCardY = 0;
    }

    // set the phantom, the card slightly transparent or not
    public override void SetPhantom (bool _b)
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            egeCur.m_Value.SetPhantom (_b);
        }
    }

    // reload the tex
    public override void ReloadTex ()
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            egeCur.m_Value.ReloadTex ();
        }
    }

    // draw the application of the group
    public override void DrawCard (Vector2 _where, Vector2 _zoom)
    {
        ComputeZoomGlobal (_zoom);
        // first the position
        m_WhereGlobal.x = _where.x + m_WhereLocal.x * m_ZoomGlobal.x;
        m_WhereGlobal.y = _where.y + m_WhereLocal.y * m_ZoomGlobal.y;
        // then all the children
        for (int i=0; i<m_LEqtGroupElt.Count; i++) {
            MthCardBase mt = m_LEqtGroupElt [i].m_Value;
            mt.DrawCard (GetGlobalPos (), m_ZoomGlobal);
        }
    }

    // add a card to the group
    public virtual void Add (MthCardBase _Card)
    {
        Add (_Card, true, false);
    }
    public virtual void Add (MthCardBase _Card, bool _Positiv, bool _OnLeft = false)
    {
        EqtGroupElt ege = new EqtGroupElt (_Positiv, _Card);
        if (_OnLeft) {
            m_LEqtGroupElt.Insert (0, ege);
        } else {
            m_LEqtGroupElt.Add (ege);
        }
        // The parent link is set here so ReplaceChild and ComputeParenthood see the same
        // ownership.
        ege.m_Value.m_Parent = this;
    }

    // to remove every card of the group
    public virtual void Clear ()
    {
        m_LEqtGroupElt.Clear ();
    }

    // return how many children in the group
    public virtual int Count ()
    {
        return m_LEqtGroupElt.Count;
    }

    // return a given card of the group
    public virtual MthCardBase Get (int _which)
    {
        return m_LEqtGroupElt [_which].m_Value;
    }

    // return if a child comes with or without a nagativ signe
    public virtual bool IsPositiv (int _which)
    {
        return m_LEqtGroupElt [_which].m_Positiv;
    }

    // return true if the card is a child
    public virtual bool CardIsInGroup (MthCardBase _Card)
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            if (egeCur.m_Value == _Card)
                return true;
        }
        return false;
    }

    // return true if the card is a children and that it has a positiv sign
    public virtual bool CardIsPositiv (MthCardBase _Card)
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            if (egeCur.m_Value == _Card && egeCur.m_Positiv)
                return true;
        }
        return false;
    }

    // return how many children have a positiv sign
    public virtual int CountPositiv ()
    {
        int nb = 0;
        foreach (EqtGroupElt eb in m_LEqtGroupElt) {
            if (eb.m_Positiv)
                nb++;
        }
        return nb;
    }

    // return how many children have a negativ sign
    public virtual int CountNegativ ()
    {
        // Every child is either positive or negative, so negatives are the total minus the
        // positives.
        return Count() - CountPositiv();
    }

    // get the last (and only one in fact) child with a negativ sign
    public virtual MthCardBase GetLastNegativ ()
    {
        MthCardBase mt = null;
        foreach (EqtGroupElt eb in m_LEqtGroupElt) {
            if (!eb.m_Positiv)
                mt = eb.m_Value;
        }
        return mt;
    }

    // get the last (and only one in fact) child with a positiv sign
    public virtual MthCardBase GetLastPositiv ()
    {
        MthCardBase mt = null;
        foreach (EqtGroupElt eb in m_LEqtGroupElt) {
            if (eb.m_Positiv)
                mt = eb.m_Value;
        }
        return mt;
    }

    // to clone an object
    public override MthCardBase Clone ()
    {
        // This builds a base group, so subclasses that do not override Clone lose their own type.
        MthCardGroupBase mt = new MthCardGroupBase ();
        mt.CopyGraphicInfo (this);
        foreach (EqtGroupElt egeOld in m_LEqtGroupElt) {
            mt.m_LEqtGroupElt.Add (egeOld.Clone ());
        }
        return mt;
    }

    // compute who have the parent as parent
    public override void ComputeParenthood (MthCardBase _parent)
    {
        base.ComputeParenthood (_parent);
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            egeCur.m_Value.ComputeParenthood (this);
        }
    }

    public override bool IsAGroup ()
    {
        return true;
    }

    // find if a child must be removed
    public override void RemoveChild (MthCardBase _Card)
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            if (egeCur.m_Value == _Card) {
                // Breaking right after the removal is needed because the list cannot be changed
                // while a foreach is still walking it.
                m_LEqtGroupElt.Remove (egeCur);
                break;
            }
        }
    }

    // find if a child is to be replaced
    public override void ReplaceChild (MthCardBase _OldOne, MthCardBase _NewOne)
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            if (egeCur.m_Value == _OldOne) {
                egeCur.m_Value = _NewOne;
                // The new card is reparented to this group, while the old card keeps whatever
                // parent it had.
                _NewOne.m_Parent = this;
                break;
            }
        }
    }

    // return true if the two groups are absolutely identic : same group, same size, same
    // elements in the same order
    public override bool IsIdentic (MthCardBase _src)
    {
        // Exact runtime types must match, so a sum never equals a product even with the same
        // children.
        if (_src.GetType () != this.GetType ())
            return false;
        MthCardGroupBase mgb = (MthCardGroupBase)_src;
        if (mgb.m_LEqtGroupElt.Count != m_LEqtGroupElt.Count)
            return false;
        for (int i=0; i<m_LEqtGroupElt.Count; i++) {
            if (m_LEqtGroupElt [i].m_Positiv != mgb.m_LEqtGroupElt [i].m_Positiv)
                return false;
            if (!m_LEqtGroupElt [i].m_Value.IsIdentic (mgb.m_LEqtGroupElt [i].m_Value))
                return false;
        }
        return true;
    }

    // return the leaf of the tree of evaluation which is visible upon mouse mouvement for instance
    public override MthCardBase FindCardAtPos (Vector2 _Where, float _Zoom)
    {
        MthCardBase mt = null;
        MthCardBase mtRes = null;
        // Every child is asked and the last hit wins, so later children, drawn on top, take
        // priority.
        foreach (EqtGroupElt ege in m_LEqtGroupElt) {
            mtRes = ege.m_Value.FindCardAtPos (_Where, _Zoom);
            if (mtRes != null) {
                mt = mtRes;
            }
        }
        return mt;
    }

    // find the card who is the nearest from at the given position in the tree
    public override MthCardBase FindNearestCardAtPos (ref float _DistMin, Vector2 _Where)
    {
        MthCardBase mt = base.FindNearestCardAtPos (ref _DistMin, _Where);
        // Children are searched only when the group itself was nearest; _DistMin is shared through
        // ref, so a child replaces the result only if it is closer still.
        if (mt == this)
            foreach (EqtGroupElt ege in m_LEqtGroupElt) {
                MthCardBase m2 = ege.m_Value.FindNearestCardAtPos (ref _DistMin, _Where);
                if (m2 != null) {
                    mt = m2;
                }
            }
        return mt;
    }

    // return the visibile zone of each child
    public List<Rect> GetLRectVisible ()
    {
        List<Rect> LPosTaille = new List<Rect> ();
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            LPosTaille.Add (egeCur.m_Value.GetVisibleCardRect ());
        }
        return LPosTaille;
    }

    /// <summary>
    /// Count the number of element that are True or False
    /// </summary>
    /// <returns>The number of elements of that sort</returns>
    /// <param name="_IsPositiv">Sort</param>
    private int CountPositiv (   bool _IsPositiv)
    {
        int nb = 0;
        foreach (EqtGroupElt ege in m_LEqtGroupElt) {
            if (ege.m_Positiv == _IsPositiv) {
                nb++;
            }
        }
        return nb;
    }

    // remove the 0 in the children of the group
    public override void AddRemoveZero ()
    {
        int largeurEqt = m_LEqtGroupElt.Count;
        for (int i = 0; i < largeurEqt; i++) {
            EqtGroupElt egeCur = m_LEqtGroupElt [i];
            egeCur.m_Value.AddRemoveZero ();
        }
    }

    // remove the 1 in the children of the group
    public override void MultRemoveOne ()
    {
        int largeurEqt = m_LEqtGroupElt.Count;
        for (int i = 0; i < largeurEqt; i++) {
            EqtGroupElt egeCur = m_LEqtGroupElt [i];
            egeCur.m_Value.MultRemoveOne ();
        }
    }

    // simplify one pair of identic numbers in an addition, return true if one was simplified
    public virtual bool SimplifyOneIdenticNumberInAdd ()
    {
        return false;
    }

    // simplify one pair of identic numbers in a multiplication, return true if one was simplified
    public virtual bool SimplifyOneIdenticNumberInMult ()
    {
        return false;
    }

    /// <summary>
    /// Simplifies the identic numbers in addition.
    /// </summary>
    public override void SimplifyIdenticNumbersInAdd ()
    {
        int largeurEqt = m_LEqtGroupElt.Count;
        // Children are simplified first; then single cancellations repeat until none is left,
        // because each one changes the list.
        for (int i = 0; i < largeurEqt; i++) {
            EqtGroupElt ege = m_LEqtGroupElt [i];
            ege.m_Value.SimplifyIdenticNumbersInAdd ();
        }
        while (SimplifyOneIdenticNumberInAdd());
    }

    /// <summary>
    /// Simplifies the identic numbers in multiply.
    /// </summary>
    public override void SimplifyIdenticNumbersInMult ()
    {
        int largeurEqt = m_LEqtGroupElt.Count;
        // Same order as for addition: children first, then repeat single simplifications until
        // none is left.
        for (int i = 0; i < largeurEqt; i++) {
            EqtGroupElt ege = m_LEqtGroupElt [i];
            ege.m_Value.SimplifyIdenticNumbersInMult ();
        }
        while (SimplifyOneIdenticNumberInMult());
    }

    // check if some bracket must be added to each element of the tree
    public override void CheckBrackets ()
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            egeCur.m_Value.CheckBrackets ();
        }
    }

    // Count the number of elements in the Tree
    public override int CountElt ()
    {
        int nb = 0;
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            nb += egeCur.m_Value.CountElt ();
        }
        return nb;
    }

    // Count the number of card of the tree that have the same type
    public override void CountCard (ref int _NbFound, MthCardEltStr _mces)
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            egeCur.m_Value.CountCard (ref _NbFound, _mces);
        }
    }

    // Fill a list with the cards of the tree that have the same type
    public override void CountCard (List<MthCardBase> _LMcb, MthCardEltStr _mces)
    {
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            egeCur.m_Value.CountCard (_LMcb, _mces);
        }
    }

    // count the number of card of the same type
    public void CountCard (ref int _NbFound, System.Type _Type)
    {
        // The counter is reset here, so unlike the other CountCard overloads it counts only direct
        // children, not the whole tree.
        _NbFound = 0;
        foreach (EqtGroupElt egeCur in m_LEqtGroupElt) {
            if (egeCur.m_Value.GetType () == _Type) {
                _NbFound++;
            }
        }
    }

    // used to keep trace of the different elements
    public class EqtGroupElt
    {
        public bool m_Positiv; // is positif or not
        public MthCardBase m_Value; // the element in the group

        // default cstr
        public EqtGroupElt ()
        {
            m_Positiv = true;
            m_Value = null;
        }

        // with parameters
        public EqtGroupElt (bool _Positiv, MthCardBase _Value)
        {
            m_Positiv = _Positiv;
            m_Value = _Value;
        }

        // to clone the object
        public EqtGroupElt Clone ()
        {
            // The child card is cloned as well, so the copy shares no cards with the source, but
            // m_Parent of the cloned children is not set here.
            return new EqtGroupElt () { 
                m_Positiv = m_Positiv,
                m_Value = m_Value.Clone ()};
        }
    }
}
