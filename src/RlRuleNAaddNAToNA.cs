/*
 * Drag rule that merges like terms inside a sum. A term dragged onto a sibling with the same
 * non-numeric factors becomes one product whose number is the sum of both coefficients. CanExecute
 * splits each sibling into a numeric scalar and a root of the remaining factors. It then adds a
 * snap target on every sibling whose root matches the dragged term's root. On a snapped drop the
 * dragged term is destroyed and the target is replaced by the new product.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RlRuleNAaddNAToNA : RlRuleSnapTargetBase
{
	/// <summary>
	/// A term split as scalar times root: m_Scalar multiplies the positive number factors, m_mcgm
	/// holds copies of the other factors, and m_mcb is the original term used to find the split
	/// again at the drop.
	/// </summary>
	public class RootScalar
	{
		public float m_Scalar;
		public MthCardGroupMult m_mcgm;
		public MthCardBase m_mcb;
		
		public RootScalar()
		{
		m_Scalar = 1;
		m_mcgm = new MthCardGroupMult();
		}
	}
	 
	RootScalar m_RootToCompare;
	List<RootScalar> m_LRootScalar = new List<RootScalar>();
	protected Logger m_Logger = LogManager.getLogger(typeof(RlRuleNAaddNAToNA), Level.Error);
	
	public RlRuleNAaddNAToNA()
	{
		
	}

	
	/// <summary>
	/// Two factors match when their sign flags are equal and IsSameValue holds for their values.
	/// </summary>
	private bool MemberAreEquivalent(MthCardGroupBase.EqtGroupElt ege1, MthCardGroupBase.EqtGroupElt ege2)
	{
		if(ege1.m_Positiv != ege2.m_Positiv)
		{
			return(false);
		}
		if (ege1.m_Value.IsSameValue(ege2.m_Value))
		{
			return(true);
		}
		return(false);
	}
	
	/// <summary>
	/// Compares the roots as multisets: each factor of the first must claim a distinct unmatched
	/// factor of the second, so x·x matches x·x but not x·y. Empty roots never match, so two
	/// products of numbers only are not merged here.
	/// </summary>
	private bool RootAreEquivalent(MthCardGroupMult _mcgm1, MthCardGroupMult _mcgm2)
	{
		if(_mcgm1.m_LEqtGroupElt.Count != _mcgm2.m_LEqtGroupElt.Count)
		{			
			return(false);
		}
		if(_mcgm1.m_LEqtGroupElt.Count == 0)
		{
			return(false);
		}
		
		bool[] TabMatch = new bool[_mcgm1.m_LEqtGroupElt.Count];
		for(int i=0; i< TabMatch.Length; i++)
		{
			TabMatch[i] = false;
		}
		for(int i=0; i< _mcgm1.m_LEqtGroupElt.Count; i++)
		{
			bool found = false;
			for(int j=0; j<_mcgm2.m_LEqtGroupElt.Count; j++)
			{
				if(TabMatch[j])
				{
					continue;
				}
				if(MemberAreEquivalent(_mcgm1.m_LEqtGroupElt[i], _mcgm2.m_LEqtGroupElt[j]))
				{	
					found = true;
					TabMatch[j] = true;
					break;
				}
			}
			if(!found)
			{
				return(false);
			}
		}
		return(true);
	}
	
	/// <summary>
	/// A product puts its positive number factors into the scalar, so 2·3·x gives scalar 6 and root
	/// x, while a divided number stays in the root. Any other card gives scalar 1 and a root
	/// holding a copy of itself.
	/// </summary>
	private RootScalar GetRoot(MthCardBase _src)
	{
		RootScalar Res = new RootScalar();
		Res.m_mcb = _src;
		if(_src.GetType() == typeof(MthCardGroupMult))
		{
			MthCardGroupMult mcgmSrc = (MthCardGroupMult) _src;
			for(int i=0; i<mcgmSrc.m_LEqtGroupElt.Count; i++)
			{
				if(mcgmSrc.m_LEqtGroupElt[i].m_Positiv && (mcgmSrc.m_LEqtGroupElt[i].m_Value.GetType() == typeof(MthCardEltNum)))
				{
					Res.m_Scalar = Res.m_Scalar * ((MthCardEltNum)mcgmSrc.m_LEqtGroupElt[i].m_Value).m_Value;
				}
				else
				{
					// Add a completly independant copy .. 
					Res.m_mcgm.Add(mcgmSrc.m_LEqtGroupElt[i].m_Value.Clone(), mcgmSrc.m_LEqtGroupElt[i].m_Positiv, false);
				}					
			}
			
			return(Res);
		}
		else
		{
			MthCardBase NewRootMcb = _src.Clone();
			Res.m_mcgm.Add(NewRootMcb.Clone());
		}
		
		return(Res);
	}
	
	/// <summary>
	/// True for a product with more positive than negative factors whose first positive factor is a
	/// number, such as 3·x.
	/// </summary>
	private bool CardIsMultStartingByNum(MthCardBase _Card)
	{
		if(_Card.GetType() == typeof(MthCardGroupMult))
		{
			MthCardGroupMult mcgm = (MthCardGroupMult) _Card;
			if(mcgm.CountPositiv() > mcgm.CountNegativ())
			{				
				foreach (MthCardGroupBase.EqtGroupElt ege in mcgm.m_LEqtGroupElt)
				{
					if(ege.m_Positiv)
					{
						return ege.m_Value.GetType() == typeof(MthCardEltNum);
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Starts from the target's rect and shifts it by one card width, scaled by the target zoom, to
	/// make room for a coefficient. With m_CardSize 60 at zoom 1: moved term without a number onto
	/// a target with one shifts right 60; neither with one shifts 0; only the moved term with one
	/// shifts left 60 and widens 60.
	/// </summary>
	private Rect DetectTargetPosition(MthCardBase _CardMoved, MthCardBase _CardTarget)
	{
		Rect Res;
		Res = new Rect();
		Res.x = _CardTarget.m_WhereGlobal.x;
		Res.y = _CardTarget.m_WhereGlobal.y;
		Res.width = _CardTarget.m_WhereGlobal.width;
		Res.height = _CardTarget.m_WhereGlobal.height;
		
		bool movedStartsByNum = CardIsMultStartingByNum(_CardMoved);
		bool targetStartsByNum = CardIsMultStartingByNum(_CardTarget);
		
		if(!movedStartsByNum)
		{
			Res.x += PrefMgr.m_CardSize * _CardTarget.m_ZoomGlobal.x;	
		}
		if(!targetStartsByNum)
		{
			Res.x -= PrefMgr.m_CardSize * _CardTarget.m_ZoomGlobal.x;
			if(movedStartsByNum)
			{
				Res.width += PrefMgr.m_CardSize * _CardTarget.m_ZoomGlobal.x;
			}
		}
		
		return(Res);
	}
	
	/// <summary>
	/// The start card and root list are reset before any check, so data from an earlier drag is not
	/// reused after a rejection.
	/// </summary>
	public override bool CanExecute (MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		// Start with a empty Not draged
		m_CardStart = null;
		
		StartSnapTarget();
		m_LRootScalar.Clear();
		
		if(_Card == null)
		{
			return(false);
		}
		
		// The card must not be on the deck
		if(MthLevelInst.m_Instance.CardIsOnDeck(_Card))
		{
			return(false);
		}
		// it must have an add parent
		MthCardBase Parent = _Card.GetParent(typeof(MthCardGroupAdd));
		if(Parent == null)
		{
			return(false);
		}
		MthCardGroupAdd mcgaParent = (MthCardGroupAdd) Parent;
		
		bool found = false;

		// Identify the link between parent and child to determine what is Reference or Scalar
		int ParentLevel = Parent.CountLevel();
		// With the dragged card directly inside the sum the difference is 0; one level deeper it
		// is 1.
		int ChildLevel = _Card.CountLevel();

		// m_CardStart can be a decal in the add group if the card draged is not up direct of the add group
		m_CardStart = _Card.GetParent(ChildLevel - ParentLevel - 1);
		m_RootToCompare = GetRoot(m_CardStart);
		
		RootScalar RootSnapped;

		foreach (MthCardGroupBase.EqtGroupElt ege in mcgaParent.m_LEqtGroupElt)
		{
			// The dragged term is skipped; every other sibling with an equivalent root gets a snap
			// target, and its RootScalar is kept for the drop.
			if (ege.m_Value == m_CardStart)
			{
				continue;
			}
			
			{
				RootSnapped = GetRoot(ege.m_Value);
				if(! RootAreEquivalent(m_RootToCompare.m_mcgm, RootSnapped.m_mcgm))
				{					
					continue;
				}
			}
				
			Rect Where = DetectTargetPosition(m_CardStart, ege.m_Value);
			RlSnapTarget rst = new RlSnapTarget(Where, this, ege.m_Value, RlSnapTarget.Orientation.Complete);
			m_LSnapTarget.Add(rst);
			RlSnapMgr.AddSnapTarget(rst);	
			m_LRootScalar.Add(RootSnapped);
			found = true;
		}
		
		// Set the m_CardDrag to a clone of the CardStart
		if(found)
		{
			// Setting m_CardDrag here makes the manager drag a copy of the whole term instead of
			// cloning the clicked card.
			RlRuleMgr.m_Inst.m_CardDrag = m_CardStart.Clone();

		}
		return(found);
	}
	
	/// <summary>
	/// Recomputes the same start term as CanExecute and marks it as a phantom for the drag.
	/// </summary>
	public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		MthCardBase Parent = _Card.GetParent(typeof(MthCardGroupAdd));
		int ParentLevel = Parent.CountLevel();
		int ChildLevel = _Card.CountLevel();

		// m_CardStart can be a decal in the add group if the card draged is not up direct of the add group
		m_CardStart = _Card.GetParent(ChildLevel - ParentLevel - 1);
		m_CardStart.SetPhantom(true);
	}
	
	public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		MthLevelInst.AddAMove();

		m_CardStart.SetPhantom(false);

        int i;
        RootScalar rs = null;
        // Finds the split of the snapped target by its original card; if none is found the drop
        // ends with no change, after the move was already counted.
        for (i = 0; i < m_LRootScalar.Count; i++)
        {
            if (m_LRootScalar[i].m_mcb == m_RSTFound.m_AssociatedCard)
                rs = m_LRootScalar[i]; 
        }
        if (rs == null)
        {
            m_Logger.Debug("Target Non trouvée dans Rule NAaddNAtoNA");
            return false;
        }

        // Destroy this from the main list
        ActionSerie MainActionSerie = new ActionSerie ();
        
        // The dragged term is removed in its own action serie, started before the replacement
        // serie.
        ActionCardDestroy ac = new ActionCardDestroy(m_CardStart);
        MainActionSerie.AddAction(ac);
        StartAction(MainActionSerie);

        MainActionSerie = new ActionSerie();

        float Scalar1 = m_RootToCompare.m_Scalar;
        float Scalar2 = rs.m_Scalar;
        // Merged coefficient: 2·x dropped onto 3·x gives 5, and the target becomes a product of 5
        // and the dragged term's root.
        float ResScalar = Scalar1 + Scalar2;
        MthCardEltNum mcen = new MthCardEltNum(ResScalar, RlRuleMgr.GetPreferedCardType()); // Do not a clone, will be assigned directly
        MthCardGroupMult mcgmNew = new MthCardGroupMult();
        mcgmNew.Add(mcen);
        mcgmNew.Add(m_RootToCompare.m_mcgm);
        // Apply all the action
        MainActionSerie.AddAction(new ActionCardReplace(m_RSTFound.m_AssociatedCard, mcgmNew));
        StartAction(MainActionSerie);
		
		StartAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_NaddN"));
		return(true);
	}
}
