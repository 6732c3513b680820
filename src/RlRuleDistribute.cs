using UnityEngine;

/// <summary>
/// Rule that distributes a factor in a product over each term of a sum in that same product.
/// </summary>
public class RlRuleDistribute : RlRuleSnapTargetBase
{
    public MthCardGroupAdd m_ParentAdd;

    public RlRuleDistribute()
	{
	}

    
    //-----------------------------------------------------------
    //--- Affichage target à l'aller pour la distribution
    public void FindSnapTargetForDistribution(MthCardBase mcb)
    {
        if (mcb.m_Parent == null)
        {
            return;
        }

        // Si je bouge autre chose que dans un signe de multiplication
        if (mcb.m_Parent.GetType() != typeof(MthCardGroupMult))
        {
            return;
        }

        // La carte à bouger ne doit pas être un groupe spécifique
        // ex : pas (5+4) x (2+4)
        if (mcb.IsAGroup())
        {
            return;
        }

        MthCardGroupMult mcgm = (MthCardGroupMult) mcb.m_Parent;

        // l'enfant est forcément un signe de multiplication car _Card est dans une multiplication
        // Je vais parcourir les groupes d'addition (il peut y en avoir plusieurs après distribution)
        for (int i = 0; i < mcgm.Count(); i++)
        {
            MthCardBase mcbCurTest = mcgm.Get(i);
            // Every sum in the product gets targets, right of each of its terms, except the card
            // being dragged.
            if (mcbCurTest != mcb)
            {
                if (mcbCurTest.GetType() == typeof(MthCardGroupAdd))
                {
                    MthCardGroupAdd mcga = (MthCardGroupAdd)mcbCurTest;

                    // On parcourt les enfants du groupe d'addition
                    for (int j = 0; j < mcga.Count(); j++)
                    {
                        MthCardBase mcbInterTest = mcga.Get(j);

                        // On ajoute les boxs à droite
                        RegisterSnapTarget(new RlSnapTarget(RlRuleSnapTargetBase.RightOf(mcbInterTest, 1), this, mcbInterTest, RlSnapTarget.Orientation.Complete));
                    }
                }
            }
        }
    }

    //-------------------------------------------------------

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        // Raz auto ou non
        m_CardStart=null;

        StartSnapTarget();

        if (_Card == null)
        {
            return false;
        }


        FindSnapTargetForDistribution(_Card);

        return m_LSnapTarget.Count > 0;
    }
    public void SetCardPosToNull(MthCardBase _mcb)
    {
        _mcb.m_WhereLocal.x=0;
        _mcb.m_WhereLocal.y=0;
    }

    public void SetChildPosToNull(MthCardGroupBase _mcgb)
    {
        foreach (MthCardGroupBase.EqtGroupElt mcgbge in _mcgb.m_LEqtGroupElt)
        {
            SetCardPosToNull(mcgbge.m_Value);
        }
    }

    public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        m_CardStart.m_IsPhantom = false;
        // ici le parent de m_RSTFound.m_AssociatedCard est la MthCardGroupAdd qui est déjà dans le plateau
        MthCardGroupBase mcgbRoot = (MthCardGroupBase) m_CardStart.m_Parent;
        // The sum is the parent of the target term and is already on the board; it takes the
        // product's place.
        MthCardGroupAdd mcgaRes = (MthCardGroupAdd)m_RSTFound.m_AssociatedCard.m_Parent;

        mcgaRes.m_WhereLocal.x = mcgbRoot.m_WhereLocal.x;
        mcgaRes.m_WhereLocal.y = mcgbRoot.m_WhereLocal.y;

        // Actions sur le plateau
        bool dragCardIsPositiv = mcgbRoot.CardIsPositiv(m_CardStart);
        mcgbRoot.RemoveChild(m_CardStart);

        // Each term is replaced by term times a clone of the dragged card, for example (a + b)
        // with x gives a·x + b·x.
        foreach (MthCardGroupBase.EqtGroupElt mcgbge in mcgaRes.m_LEqtGroupElt) // It can be more than one group !
        {
            MthCardGroupMult mcgm = new MthCardGroupMult();
            mcgm.Add(mcgbge.m_Value.Clone());
            mcgm.Add(m_CardStart.Clone(), dragCardIsPositiv, false);

            mcgbge.m_Value = mcgm;
        }

        // Product cleaned first, then both groups simplified.
        MthCardFunc.SimplifyOnlyMult(mcgbRoot);
        
        MthCardFunc.DoAllSimplification(mcgbRoot);
        MthCardFunc.DoAllSimplification(mcgaRes);
        
        StartAction(new ActionWait(0.02f)); // pour attendre l'animation de la déplacement

        return true;


    }
    
}
