using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// Base of every card: a leaf or a group. Position is kept twice, local to the parent and global
/// after zoom, and drawing recomputes the global rect from the local one.
/// </summary>
public class MthCardBase
{

	public Vector2 m_ZoomLocal=new Vector2(1,1);	// correspond a la nouvelle zone visible par le player
	// zoom avec la molette
	
	public  MthCardBase m_Parent;
	
	public Vector2 m_ZoomGlobal=new Vector2(1,1);	// correspond a la nouvelle zone visible par le player
	// zoom avec la molette
	
	// coordonnees par rapport au monde
	// correspond a la position et a la taille de la carte sans zoom
	public Rect m_WhereGlobal;
	
	// coordonnees par rapport au parent
	// correspond a la position et a la taille de la carte avec zoom a l'instant t
	public Rect m_WhereLocal;
	
	public Texture2D m_Tex;
	public Rect m_WhereEqt;
	
	public bool m_IsPhantom;
	public bool m_IsSnapPossible;
	public bool m_IsSnapSelected;
	
	public bool m_IsRecto = true;
	public bool m_IsBehind=false;
	public bool m_ShowCard=true;
	public bool m_ShowShadow=true;
	public float m_PercentMvtBehindX;
	public float m_PercentMvtBehindY;
	
	public int m_DecalCardX=56;
	public int m_DecalCardY=56;
	
	public bool m_ShowBracket;
	private static Texture2D m_LineTexture;
	
	public static Texture2D GetLineTexture() {

		if(m_LineTexture==null){
			m_LineTexture=(Texture2D) Resources.Load("Vide");
		}
		return m_LineTexture;
	}
	
	/// <summary>
	/// Empty in the base; DrawCard calls shadow first so the card is painted over it.
	/// </summary>
	public virtual void DrawShadow(Vector2 _where,Vector2 _zoom)
	{
	}
	
	public virtual void DrawCardOnly(Vector2 _where,Vector2 _zoom)
	{
	}
	
	public virtual void DrawCard( Vector2 _where,Vector2 _zoom)
	{

		DrawShadow(_where,_zoom);
		DrawCardOnly(_where,_zoom);
	}
	
	public virtual void DrawEqt(Vector2 _Where,SpriteFont _Font,Color _Col,float _Depth)
	{}
	
	public virtual MthCardBase Clone()
	{
		MthCardBase res=new MthCardBase();
		res.CopyGraphicInfo(this);
		res.m_ShowBracket=m_ShowBracket;
		return res;
	}
	
	public void CopyGraphicInfo(MthCardBase _MEEB)
	{
		m_WhereGlobal=_MEEB.m_WhereGlobal;
		m_WhereLocal =_MEEB.m_WhereLocal;
		m_WhereEqt   =_MEEB.m_WhereEqt;
		
		m_ZoomLocal  =_MEEB.m_ZoomLocal;
		m_ZoomGlobal =_MEEB.m_ZoomGlobal;
		m_Tex        =_MEEB.m_Tex;
		m_IsRecto    =_MEEB.m_IsRecto;
		
		m_DecalCardX=_MEEB.m_DecalCardX;
		m_DecalCardY=_MEEB.m_DecalCardY;
	}
	
	public virtual void SetPhantom(bool _b)
	{
		m_IsPhantom=_b;
	}
	
	public virtual void ReloadTex()
	{	
	}
	
	/// <summary>
	/// Global zoom is the product of every ancestor's zoom with this card's own, e.g. local 0.5
	/// under a parent at 2 gives 1.
	/// </summary>
	public  virtual void ComputeZoomGlobal(Vector2 _zoom)
	{
		m_ZoomGlobal.x=m_ZoomLocal.x*_zoom.x;
		m_ZoomGlobal.y=m_ZoomLocal.y*_zoom.y;
	}
	
	public virtual void ComputeParenthood(MthCardBase _parent)
	{
		m_Parent=_parent;
	}
	
	///////////////////////////////////////////////////////////////////
	// gestion de parenthood 
	// retourne le parent du _NumerOfLevel_eme parent par exemple:::
	// GetParent(0) rend this
	// GetParent(1) rend this->Parent
	// GetParent(2) rend this->Parent->Parent
	// GetParent() rend this->Parent->Parent->...->ParentRacine
	///////////////////////////////////////////////////////////////////
	public virtual MthCardBase GetParent(int _NumberOfLevel )
	{
		// A root card returns itself for any level, so asking for more levels than exist stops at
		// the root.
		if(m_Parent==null)
		{
			return this;
		}
		else
		{
			if(_NumberOfLevel==0)
			{
				return this;
			}
			else
			{
				// on veut le parent du nieme parent
				// on retrouve le meme de l'iteratif au recursif
				// d'ou le -- ci dessous
				if(_NumberOfLevel>0)
					_NumberOfLevel--;
					
				return m_Parent.GetParent(_NumberOfLevel);
			}
			
		}
	}
	
	///////////////////////////////////////////////////////////////////
	// gestion de parenthood 
	// retourne le premier parent de _type 
	// si on ne trouve pas il rend null
	// si on retrouve la _type en parent de this, on rend this
	///////////////////////////////////////////////////////////////////
	public virtual MthCardBase GetParent(System.Type _Type )
	{
		// Only ancestors are tested; this card is never returned even when it has the requested
		// type.
		if(m_Parent==null)
		{
			return null;
		}
		else
		{
			// Exact type match, so a subclass of _Type does not count.
			if(m_Parent.GetType()==_Type)
			{
				return m_Parent;
			}
			else
			{
				return m_Parent.GetParent(_Type);
			}
		}
	}
	
	// pour trouver le nombre de parent que ca remonte
	private int CountLevel_LL(ref int _res)
	{
		// The card itself is counted, so a root gives 1 and its child gives 2.
		_res=_res+1;	
		if(m_Parent==null)
		{
			return _res;
		}
		return m_Parent.CountLevel_LL(ref _res);
	}
	
	public virtual int CountLevel()
	{
		int res=0;
		return CountLevel_LL(ref res);
	}
	
	public virtual bool IsAGroup()
	{
		return false;
	}
	
	////////////////////////////////////////////////
	// pour supprimer un enfant dans les carte qui ont des enfants
	////////////////////////////////////////////////
	public virtual void RemoveChild(MthCardBase _Card)
	{
	}
	
	////////////////////////////////////////////////
	// pour remplacer un enfant dans les carte qui ont des enfants
	////////////////////////////////////////////////
	public virtual void ReplaceChild(MthCardBase _OldOne,MthCardBase _NewOne)
	{
	}
	
	public virtual Vector2 GetGlobalPos()
	{
		return new Vector2(m_WhereGlobal.x,m_WhereGlobal.y);
	}
	
	public virtual Vector2 GetGlobalSize()
	{
		return new Vector2(m_WhereGlobal.width,m_WhereGlobal.height);
	}
	
	public virtual float GetLocalWidth()
	{
		// The offset is removed before zooming: it is the margin of the texture that holds the
		// shadow, not part of the visible card.
		return (m_WhereLocal.width-m_DecalCardX)*m_ZoomLocal.x;
	}
	
	public virtual float GetLocalHeight()
	{
		return (m_WhereLocal.height-m_DecalCardY)*m_ZoomLocal.y;
	}
	
	public virtual Rect GetVisibleCardRect()
	{
		Rect res=m_WhereGlobal;
		// Here the offset is scaled by the global zoom because m_WhereGlobal is already zoomed.
		res.width -=m_DecalCardX  * m_ZoomGlobal.x;
		res.height-=m_DecalCardY  *m_ZoomGlobal.y;
		return res;
	}
	
	public virtual Vector2 GetSizeEqt(SpriteFont _f)
	{
		return new Vector2(m_WhereEqt.width,m_WhereEqt.height);
	}
	
	/// <summary>
	/// Centres the visible part on _Pos, but takes the size from the global rect while writing
	/// local coordinates.
	/// </summary>
	public void MoveToCoordinates(Vector2 _Pos)
	{
		Rect rectVisible=GetVisibleCardRect();
		m_WhereLocal.x = _Pos.x - rectVisible.width /2;
		m_WhereLocal.y = _Pos.y - rectVisible.height /2;
	}
	
	// renvoye this si on est pile sur l'un des objet
	public virtual MthCardBase FindCardAtPos(Vector2 _Where,float _Zoom)
	{
		
		Rect rectVisible=GetVisibleCardRect();

		// Scales the hit area around its centre, e.g. width 100 at zoom 0.5 gives width 50 shifted
		// 25 to the right.
		if(_Zoom!=1)
		{
			float wth=rectVisible.width *_Zoom;
			rectVisible.x+=rectVisible.width/2-wth/2;
			rectVisible.width=wth;
			float hth=rectVisible.height *_Zoom;
			rectVisible.y+=rectVisible.height/2-hth/2;
			rectVisible.height=hth;
		}
		
		
		if(rectVisible.Contains(_Where))
		{
			return this;
		}
		return null;
		
		
	}
	
	// renvoye this si on est pile sur l'un des objet
	public virtual MthCardBase FindNearestCardAtPos(ref float _DistMin,Vector2 _Where)
	{
		
		Rect rectVisible=GetVisibleCardRect();
		float xDist=0;
		if(_Where.x<rectVisible.x)
		{ xDist=rectVisible.x-_Where.x;
		}
		if(_Where.x>rectVisible.x+rectVisible.width)
		{ xDist=_Where.x-(rectVisible.x+rectVisible.width);
		}
		
		float yDist=0;
		if(_Where.y<rectVisible.y)
		{ yDist=rectVisible.y-_Where.y;
		}
		if(_Where.y>rectVisible.y+rectVisible.height)
		{ yDist=_Where.y-(rectVisible.y+rectVisible.height);
		}
		
		// Distance is the larger axis gap, zero inside the rect. _DistMin is lowered only on a
		// hit, so calling this over many cards keeps the nearest.
		float dist=Mathf.Max(xDist,yDist);
		
		// Equal distance still wins, so the last card tested among ties is returned.
		if(dist>_DistMin)
		{
			return null;	
		}
		else
		{
			_DistMin=dist;
			return this;
		}
		
		
	}
	
	
	public virtual void Turn()
	{
		m_IsRecto=!m_IsRecto;
	}
	
	public virtual bool IsIdentic(MthCardBase _src)
	{
		return false;
	}
	public virtual bool IsSameValue (MthCardBase _src) 
	{ 
		return false;
	}
	
	public virtual bool IsOppositeValue (MthCardBase _src)  // ex: 4 et -4
	{ 
		return false;
	}
	
	public enum  ComparedAbsoluteValue {
		SameSign,
		OppositeSign,
		DifferentValue,
	}
	
	public virtual ComparedAbsoluteValue CompareAbsoluteValue (MthCardBase _src)  // ex: 4 et -4
	{ 
		return ComparedAbsoluteValue.DifferentValue;
	}
	
	// permet de savoir si on a un x^2 par exemple 
	// dans ce cas c'est la carte entiemre qu'il faut changer
	// par exemple pour passez x^2 (en mult) a x^2 (en pow)
	// Symbol * Symbol -> Symbol ^ 2
	public virtual bool MustChangeType ()
	{ 
		return false;
	}
	
	public virtual MthCardBase ChangeType ()
	{ 
		return null;
	}
	
	public virtual void SimplifyIdenticNumbersInAdd()
	{
	}
	
	public virtual void SimplifyIdenticNumbersInMult()
	{
	}
	
	public virtual void ComputeNumbers()
	{
	}
	
	public virtual void AddRemoveZero()
	{
	}
	
	
	
	/////////////////////
	// remove Ones
	////////////////////
	public virtual MthCardBase Negate()
	{
		return this;
	}
	public virtual void MultRemoveOne()
	{
	}
	
	public virtual void Invert()
	{
	}
	
	public virtual void FindNumbers( ref List<float> _LNum)
	{
	}
	
	public virtual void CheckBrackets()
	{
	}
	
	/////////////////
	// les debug functions (win only)
	public virtual int CountElt()
	{
		return 0;
	}
	public virtual void CountCard(ref int _NbFound,MthCardEltStr mces)
	{
	}
	public virtual void CountCard(List<MthCardBase> _LMcb,MthCardEltStr mces)
	{
	}
	
	public override string ToString()
	{
		return string.Format("{7}: WG: {0} WL {1} recto:{2} show: {3} phantom: {4} snap: {6}/{5} ZG:{8} ZL:{9}",m_WhereGlobal,m_WhereLocal,m_IsRecto,m_ShowCard,m_IsPhantom,m_IsSnapPossible,m_IsSnapSelected,GetType().Name,m_ZoomGlobal,m_ZoomLocal);
	}
	//////////////////
	
	public static void CopyList(ref List<MthCardBase> _Ldst, List<MthCardBase> _Lsrc)
	{
		_Ldst.Clear();
		foreach(MthCardBase mcb in _Lsrc)
		{
			_Ldst.Add(mcb);
		}
	}
}
