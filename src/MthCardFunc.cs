/*
 * Static rewrites on add and product groups, whose entries pair a card with an m_Positiv flag. A
 * group holding one positive entry is replaced in its parent by that entry, nested groups of the
 * same kind are spliced into their host with signs folded, numbers in a sum are combined, and
 * products are reordered. DoAllSimplification applies the rewrites to one node and
 * DoAllSimplificationRecursiv repeats it over a tree until nothing changes. Each rewrite checks
 * the exact runtime type, so subclasses of the group types are not touched.
 */
using UnityEngine;
using System.Collections.Generic;

public class MthCardFunc
{
	public MthCardFunc()
	{

	}
	
	/// <summary>
	/// If _mcb is an add group sitting as a child of the add group _parent, its entries are spliced
	/// into _parent, e.g. a-(b-c) gives a-b+c; only the first match is handled, then true is
	/// returned.
	/// </summary>
	public static bool SimplifyOnlyAdd_LL(MthCardBase _parent, MthCardBase _mcb)
	{
		
		if(_parent.GetType()==typeof(MthCardGroupAdd))
		{
			MthCardGroupAdd mcga=(MthCardGroupAdd)_parent;
			foreach(MthCardGroupBase.EqtGroupElt ege in mcga.m_LEqtGroupElt)
			{
				if(ege.m_Value==_mcb)
				{
					if(ege.m_Value.GetType()==typeof(MthCardGroupAdd))
					{
						// True when the nested group is subtracted, so each inner sign is
						// inverted.
						bool keepsigne=(!ege.m_Positiv);
						MthCardGroupAdd tMcga=(MthCardGroupAdd)ege.m_Value;
						foreach(MthCardGroupBase.EqtGroupElt ege2 in tMcga.m_LEqtGroupElt)
						{
							if(keepsigne)
							{
								mcga.Add(ege2.m_Value,!ege2.m_Positiv,false);
							}
							else
							{
								mcga.Add(ege2.m_Value,ege2.m_Positiv,false);
							}
							// Spliced cards start from where they were last drawn inside the
							// nested group.
							ege2.m_Value.m_WhereLocal.x=ege2.m_Value.m_WhereGlobal.x;
							ege2.m_Value.m_WhereLocal.y=ege2.m_Value.m_WhereGlobal.y;
						}
						
						mcga.m_LEqtGroupElt.Remove(ege);
						return true;
					}
				}
			}
		}
		return false;
	}
	
	////////////////////////////////
	// a+b+c -> rend a+b+c
	// a -> rend a 
	// 
	////////////////////////////////
	public static bool SimplifyOnlyAdd(MthCardBase _mcb)
	{
		if(_mcb.GetType()==typeof(MthCardGroupAdd))
		{
			MthCardGroupAdd mcga=(MthCardGroupAdd)_mcb;
			
			if(mcga.m_LEqtGroupElt.Count==1)
			{
				MthCardGroupBase.EqtGroupElt ege=mcga.m_LEqtGroupElt[0];
				if(ege.m_Positiv)
				{
					// on remplace la construction d'add sans les add
					MthCardGroupBase mcgb=(MthCardGroupBase)_mcb.m_Parent;
					mcgb.ReplaceChild(_mcb,ege.m_Value);
					return true;
				}
			}
		}
		return false;
	}
	
	
	////////////////////////////////
	// a+(b+c -> rend a+b+c
	// a -> rend a 
	// 
	////////////////////////////////
	public static bool SimplifyAddAdd(MthCardBase _mcb)
	{
		bool OneDone=false;
		if(_mcb.GetType()==typeof(MthCardGroupAdd))
		{
			MthCardGroupAdd mcga=(MthCardGroupAdd)_mcb;
			
			bool again=true;
			while(again)
			{
				again=false;
				foreach(MthCardGroupBase.EqtGroupElt ege in mcga.m_LEqtGroupElt)
				{
					if(ege.m_Value.GetType()==typeof(MthCardGroupAdd))
					{
						again=true;
						OneDone=true;
						bool keepsigne=(!ege.m_Positiv);
						MthCardGroupAdd tMcga=(MthCardGroupAdd)ege.m_Value;
						foreach(MthCardGroupBase.EqtGroupElt ege2 in tMcga.m_LEqtGroupElt)
						{
							if(keepsigne)
							{
								mcga.Add(ege2.m_Value,!ege2.m_Positiv,false);
							}
							else
							{
								mcga.Add(ege2.m_Value,ege2.m_Positiv,false);
							}
							ege2.m_Value.m_WhereLocal.x=ege2.m_Value.m_WhereGlobal.x;
							ege2.m_Value.m_WhereLocal.y=ege2.m_Value.m_WhereGlobal.y;
							
						}
						
						mcga.m_LEqtGroupElt.Remove(ege);
						break;
					}
				}
			}
		}
		return OneDone;
	}
	
	////////////////////////////////
	// a*b*c -> rend a*b*c
	// a -> rend a 
	// 
	////////////////////////////////
	public static bool SimplifyOnlyMult(MthCardBase _mcb)
	{
		if(_mcb.GetType()==typeof(MthCardGroupMult))
		{
			MthCardGroupMult mcgm=(MthCardGroupMult)_mcb;
			
			if(mcgm.m_LEqtGroupElt.Count==1)
			{
				MthCardGroupBase.EqtGroupElt ege=mcgm.m_LEqtGroupElt[0];
				if(ege.m_Positiv)
				{
					// on remplace la construction de mult sans les mult
					MthCardGroupBase mcgb=(MthCardGroupBase)_mcb.m_Parent;
					ege.m_Value.m_WhereLocal.x=_mcb.m_WhereLocal.x;
					ege.m_Value.m_WhereLocal.y=_mcb.m_WhereLocal.y;
					mcgb.ReplaceChild(_mcb,ege.m_Value);
					return true;
				}
			}
		}
		return false;
	}
	
	////////////////////////////////
	// a*(b*c -> rend a*b*c
	// a -> rend a 
	// 
	////////////////////////////////
	public static bool SimplifyMultMult(MthCardBase _mcb)
	{
		bool OneDone=false;
		if(_mcb.GetType()==typeof(MthCardGroupMult))
		{
			MthCardGroupMult mcgm=(MthCardGroupMult)_mcb;
			
			bool again=true;
			while(again)
			{
				again=false;
				foreach(MthCardGroupBase.EqtGroupElt ege in mcgm.m_LEqtGroupElt)
				{
					if(ege.m_Value.GetType()==typeof(MthCardGroupMult))
					{
						again=true;
						OneDone=true;
						
						bool keepsigne=(!ege.m_Positiv);
						MthCardGroupMult tMcgm=(MthCardGroupMult)ege.m_Value;
						foreach(MthCardGroupBase.EqtGroupElt ege2 in tMcgm.m_LEqtGroupElt)
						{
												
							if(keepsigne)
							{
								mcgm.Add(ege2.m_Value,!ege2.m_Positiv,false);
							}
							else
							{
								mcgm.Add(ege2.m_Value,ege2.m_Positiv,false);
							}
						}
						
						mcgm.m_LEqtGroupElt.Remove(ege);
						break;  // car la liste est modifier
					}
				}
			}
		}
		return OneDone;
	}
	
	////////////////////////////////
	// 1+2+4(x) -> rend 7+4(x) 
	// 2x -> rend2x 
	// 
	////////////////////////////////
	public static bool SimplifyAddNum(MthCardBase _mcb)
	{
		bool OneDone=false;
		if(_mcb.GetType()==typeof(MthCardGroupAdd))
		{
			MthCardGroupAdd mcga=(MthCardGroupAdd)_mcb;
			
			bool again=true;
			MthCardGroupBase.EqtGroupElt found=null;
			while(again)
			{
				again=false;
				found=null;
				foreach(MthCardGroupBase.EqtGroupElt ege in mcga.m_LEqtGroupElt)
				{		
					if(ege.m_Value.GetType()==typeof(MthCardEltNum))
					{
						if(found==null)
						{
							found=ege;
						}
						else
						{
							again=true;
							OneDone=true;
							MthCardEltNum foundN=(MthCardEltNum)found.m_Value;
							MthCardEltNum egeN    =(MthCardEltNum)ege.m_Value;
							if(ege.m_Positiv==found.m_Positiv)
							{
								foundN.m_Value+=egeN.m_Value;
							}
							else
							{
								foundN.m_Value-=egeN.m_Value;
							}
							mcga.m_LEqtGroupElt.Remove(ege);
							break; // car on a deja modifier la liste pour se mettre dans le again
						}
					}
				}
			}
		}
		return OneDone;
	}
	
	////////////////////////////////
	// x*2 -> rend 2x
	// 2x -> rend2x 
	// 
	////////////////////////////////
	public static bool ReorderMult(MthCardBase _mcb)
	{
		bool OneDone=false;
		if(_mcb.GetType()==typeof(MthCardGroupMult))
		{
			MthCardGroupMult mcgm=(MthCardGroupMult)_mcb;
			
			bool again=true;
			int i;
			int nb=mcgm.m_LEqtGroupElt.Count;
			List<MthCardGroupBase.EqtGroupElt> lege=mcgm.m_LEqtGroupElt;
			while(again)
			{
				again=false;
				for(i=0;i<nb-1;i++)
				{
					if((!lege[i].m_Positiv ) && (lege[i+1].m_Positiv) )
					{
						again=true;
						OneDone=true;
						MthCardGroupBase.EqtGroupElt tmpEeg=lege[i+1];
						lege[i+1]=lege[i];
						lege[i]=tmpEeg;
					}
				}
			}
		}
		return OneDone;
	}
	
	
	
	//////////////////////////////////////////////////
	public static bool DoAllSimplification(MthCardBase _mcb)
	{
		// Bitwise |= instead of || so every step runs even after an earlier one changed the tree;
		// the exact type checks let only the add steps or only the mult steps act on a node.
		bool resb=SimplifyOnlyAdd(_mcb);
		
		resb|=SimplifyAddAdd(_mcb);
		
		resb|=SimplifyOnlyMult(_mcb);
		resb|=SimplifyMultMult(_mcb);
		resb|=ReorderMult(_mcb);
		
		return resb;
	}
	
	//////////////////////////////////
	public static bool DoAllSimplificationRecursiv(MthCardGroupBase _mcgb)
	{
		bool again=true;
		bool res=false;
		while(again)
		{
			again=false;
			foreach(MthCardGroupBase.EqtGroupElt ege in _mcgb.m_LEqtGroupElt)
			{
				if(MthCardFunc.DoAllSimplification(ege.m_Value))
				{
					res=again=true;
					break;
				}
				else if( ege.m_Value.IsAGroup() )
				{
					if(DoAllSimplificationRecursiv((MthCardGroupBase)ege.m_Value))								
					{
						res=again=true;
						break;
					}
				}
			}
		}
		
		return res;
	}
	
	/////////////////////////////////////////
	public static void SetChildTo0(MthCardBase _mcb)
	{
		// Zeroes the local position of every descendant, depth first; the card passed in keeps its
		// own.
		if(_mcb.IsAGroup())
		{
			MthCardGroupBase gr=(MthCardGroupBase)_mcb;
			foreach(MthCardGroupBase.EqtGroupElt ege in gr.m_LEqtGroupElt)
			{
				ege.m_Value.m_WhereLocal.x=0;
				ege.m_Value.m_WhereLocal.y=0;
				SetChildTo0(ege.m_Value);
			}
		}
	}
	
	//////////////////////////////////
	public static void SetLocalTo0(MthCardBase _Board)
	{
		// Through SetChildTo0, only cards two or more levels below _Board are zeroed; its direct
		// children keep their local positions.
		if(_Board.IsAGroup())
		{
			MthCardGroupBase gr=(MthCardGroupBase)_Board;
			foreach(MthCardGroupBase.EqtGroupElt ege in gr.m_LEqtGroupElt)
			{
				SetChildTo0(ege.m_Value);
			}
		}
	}
}
