/*
 * Card drawn from a text value and a card type: SetValue finds the prototype, takes the face from
 * a leading '-', and sizes the card to its texture. DrawShadow and DrawCardOnly each recompute the
 * global rectangle from parent origin and zoom before drawing. Comparisons are string tests with
 * or without a leading '-', and Negate wraps a copy in a product with -1.
 */
using UnityEngine;
using System.Collections.Generic;

/////////////////////////////////////////////////
// fonction de gestion d'element d'equation texturee
/////////////////////////////////////////////////
/// <summary>
/// Base for cards shown by a text value; the picture comes from the prototype found for that
/// text and card type.
/// </summary>
public class MthCardEltStr : MthCardBase
{
	
	private Logger m_Logger = LogManager.getLogger(typeof(MthCardEltStr), Level.Error);
	
	/// <summary>
	/// Prototype found for m_StrValue and m_CardType; it supplies the texture per face, the offsets
	/// and the transparency flag.
	/// </summary>
	public MthCardPto m_Pto;
	
	/// <summary>
	/// Static textures shared by every card, each loaded from Resources the first time a draw needs
	/// it.
	/// </summary>
	public static Texture2D m_TexShadow=null;
	public static Texture2D m_TexShadow2;
	public static Texture2D m_TexSnap;
	public static Texture2D m_TexSnapSelected;
	
	public string m_StrValue;
	
	public MthCardPto.CardType m_CardType;
	public float m_TimeStart;
	public Color m_Color=Color.white;
	public List<UnityEngine.Texture2D> m_LTex;
	
	/// <summary>
	/// Sets placeholder sizes but no value, leaving m_Pto unset; SetValue must run before drawing,
	/// which reads m_Pto.
	/// </summary>
	public MthCardEltStr()
	{
		m_WhereLocal=new Rect(0,0,128,128);
		m_WhereGlobal=new Rect(0,0,128,128);
		m_ZoomLocal=PrefMgr.GetCardZoomVector();
		m_WhereEqt   =new Rect(0,0,64,64);
	}
	
	public MthCardEltStr(string _value,MthCardPto.CardType _CardType)
	{
		// Card type is set first because SetValue looks the prototype up with it; the 128 sizes
		// are then replaced by the texture size.
		m_CardType=_CardType;
		m_WhereLocal=new Rect(0,0,128,128);
		m_WhereGlobal=new Rect(0,0,128,128);
		m_ZoomLocal=PrefMgr.GetCardZoomVector();
		m_WhereEqt   =new Rect(0,0,64,64);
		
		SetValue(_value);
		
	}
	
	public bool IsGauffre() {
		return m_StrValue == "Gauffre";
	}
	
	public void SetValue(string _value)
	{
		m_StrValue=_value;
		
		m_Pto=MthCardBk.FindCardPto(_value,m_CardType);
		if( m_Pto == null) {
			m_Logger.Debug("Pto not found {0}", _value);
		}
		
		if(m_StrValue[0]=='-')
		{
			// on represente -5 par la carte 5 a l'envers
			// du coup on modifie recto verso
			m_IsRecto=false;
		}
		else
		{
			m_IsRecto=true;
		}

		// m_Pto is used without a check here: MthCardBk.FindCardPto gives a prototype for every
		// value, a number with no picture of its own taking the generic one.
		m_Tex=m_Pto.GetTexture(m_IsRecto);
		if(m_Tex==null)
		{
			m_Tex=m_Pto.GetTexture(m_IsRecto);
		}
		// The offsets, truncated to int, are the margin that GetVisibleCardRect and
		// GetLocalWidth/Height cut off the texture size to get the visible card.
		m_DecalCardX=(int)m_Pto.m_DecalCardX;
		m_DecalCardY=(int)m_Pto.m_DecalCardY;
		float f=m_Tex.width;
		m_WhereLocal.width=f;
		m_WhereGlobal.width=f;
		f=m_Tex.height;
		m_WhereLocal.height=f;
		m_WhereGlobal.height=f;
		
	}
	
	/// <summary>
	/// Only the prototype is refreshed; the texture is read again on the next DrawCardOnly, while
	/// size and offsets keep their SetValue values.
	/// </summary>
	public override void ReloadTex()
	{		
		m_Pto=MthCardBk.FindCardPto(m_StrValue,m_CardType);
	}
		
	/// <summary>
	/// Toggles the leading '-' and reapplies the value, e.g. "x" -&gt; "-x" -&gt; "x", which also
	/// flips the face; a null value is left as it is.
	/// </summary>
	public override void Turn()
	{
		if(m_StrValue==null){	
			return;
		}
		
		if(m_StrValue[0]=='-')
		{
			SetValue(m_StrValue.Substring(1));
		}
		else
		{
			SetValue("-"+m_StrValue);
		}
	}
	
	/// <summary>
	/// Identical means same card type and exactly the same text, so "4" and "-4" differ; a card
	/// that is not a MthCardEltStr gives false.
	/// </summary>
	public override bool IsIdentic(MthCardBase _src)
	{
		if(_src is MthCardEltStr)
		{
			MthCardEltStr src=(MthCardEltStr)_src;
			return  IsSameCardType(src)&&(m_StrValue==src.m_StrValue);
		}
		return false;
	}
	
	public override bool IsSameValue(MthCardBase _src)
	{
		return IsIdentic(_src);
	}
	
	private bool IsSameCardType( MthCardEltStr _Other)
	{
		return m_CardType==_Other.m_CardType;
	}
	
	/// <summary>
	/// True when either text is the other with '-' put in front: "4"/"-4" and "-4"/"4" match,
	/// "4"/"4" does not.
	/// </summary>
	private bool IsOppositeValue_LL(MthCardEltStr _Other)  // ex: 4 et -4
	{
		return (("-"+m_StrValue)==_Other.m_StrValue||(m_StrValue==("-"+_Other.m_StrValue)));
	}
	
	public override bool IsOppositeValue(MthCardBase _src)  // ex: 4 et -4
	{
		if(_src is MthCardEltStr)
		{
			MthCardEltStr src=(MthCardEltStr)_src;
			return IsSameCardType(src)&&IsOppositeValue_LL(src);
		}
		
		// Only an exact MthCardGroupMult is asked to compare itself with this card, so the group
		// decides whether it is the opposite.
		if(_src.GetType()==typeof(MthCardGroupMult)) {
			return _src.CompareAbsoluteValue(this) == ComparedAbsoluteValue.OppositeSign;
		}
		
		return false;
	}
	
	override public ComparedAbsoluteValue CompareAbsoluteValue (MthCardBase _src) {
		if (IsSameValue(_src)) {
			return ComparedAbsoluteValue.SameSign;
		}
		else if (IsOppositeValue(_src)) {
			return ComparedAbsoluteValue.OppositeSign;
		}
		return ComparedAbsoluteValue.DifferentValue;
	}

	

	public override void DrawShadow(Vector2 _where, Vector2 _zoom) {
		if (!m_ShowCard) {
			return;
		}
		
		if(m_Pto.m_IsTransparent==true)   		// dessiner ou non la carte en tant que gauffre
		{
			return;
		}
		
		if(m_TexShadow==null){
		m_TexShadow=(Texture2D)Resources.Load("Images/Cartes/carteOmbr1");
		}
		
		if(m_TexShadow2==null){
		m_TexShadow2=(Texture2D)Resources.Load("Images/Cartes/carteOmbr2");}
		
		// Worked example: parent origin (100,50), local position (20,10), parent zoom (2,2), local
		// zoom (0.5,0.5), width 128 give global x=140, y=70, width 128*0.5*2=128; the position
		// uses the parent zoom only.
		ComputeZoomGlobal(_zoom);
		
		m_WhereGlobal.x=_where.x+m_WhereLocal.x*_zoom.x;
		m_WhereGlobal.y=_where.y+m_WhereLocal.y*_zoom.y;
		
		m_WhereGlobal.width=m_WhereLocal.width*m_ZoomGlobal.x;
		m_WhereGlobal.height=m_WhereLocal.height*m_ZoomGlobal.y;
		
		
		Rect resRect=m_WhereGlobal;
		Color colDim=new Color(1.0f,1.0f,1.0f,0.5f);

		if(m_ShowShadow){
			// The shadow uses a fixed 128x128 base scaled by the global zoom, not the texture
			// size.
			resRect.width=128*m_ZoomGlobal.x;
			resRect.height=128*m_ZoomGlobal.y;
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(resRect),m_TexShadow);
			
			
			Color savedColor=GUI.color;
			GUI.color=colDim;
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(resRect),m_TexShadow2);
			GUI.color=savedColor;
		}		
	}
	
	public override void DrawCardOnly(Vector2 _where, Vector2 _zoom) {
		if (!m_ShowCard) {
			return;
		}
		
		// A negative y zoom means the card is drawn upside down; the sign is dropped so the
		// rectangle math stays positive and a 180 degree rotation does the flip.
		bool isUpsideDown=_zoom.y<0;
		_zoom.y=Mathf.Abs(_zoom.y);
		
		m_Tex=m_Pto.GetTexture(m_IsRecto);
		
		if(m_TexSnap==null){
			m_TexSnap=(Texture2D)Resources.Load("Images/Fx/halo");
		}
		
		if(m_TexSnapSelected==null){
			m_TexSnapSelected=(Texture2D)Resources.Load("Images/Fx/halo2");
		}
		ComputeZoomGlobal(_zoom);
		
		m_WhereGlobal.x=_where.x+m_WhereLocal.x*_zoom.x;
		m_WhereGlobal.y=_where.y+m_WhereLocal.y*_zoom.y;
		
		m_WhereGlobal.width=m_WhereLocal.width*m_ZoomGlobal.x;
		m_WhereGlobal.height=m_WhereLocal.height*m_ZoomGlobal.y;

		// GUI.color is global state: it is set to the tint here, with alpha halved for a phantom,
		// and reset to opaque white once the texture is drawn.
		GUI.color=m_Color;
		if(m_IsPhantom)
		{
			Color phantomColor=m_Color;
			phantomColor.a=m_Color.a*0.5f;
			GUI.color=phantomColor;
		}
		
		if(m_Tex==null){
			m_Logger.Debug("Tex null");
		}

		// The matrix is saved so the rotation affects only this card's texture and is undone
		// before the halos.
		Matrix4x4 bckp=GUI.matrix;
		
		Rect whereGlobalScreen=GUIUtil.AdaptToScreenR(m_WhereGlobal);
	
		if(isUpsideDown){
			Rect rectVisible=GUIUtil.AdaptToScreenR(GetVisibleCardRect());
			Vector2 where=new Vector2(whereGlobalScreen.x+rectVisible.width/2,
							  whereGlobalScreen.y+rectVisible.height/2);
			GUIUtility.RotateAroundPivot(180,where);
		}
			
		GUI.DrawTexture(whereGlobalScreen,m_Tex);
		
		GUI.matrix=bckp;
		GUI.color=new Color(1,1,1,1);
		Rect dest=base.GetVisibleCardRect();
		if(m_IsSnapSelected){
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(dest),m_TexSnapSelected);
		}
		else if(m_IsSnapPossible){
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(dest),m_TexSnap);
		}
	}
	
	public override void DrawEqt(Vector2 _Where,SpriteFont _Font,Color _Col,float _Depth)
	{
		base.DrawEqt(_Where,_Font, _Col,_Depth);
		
		string tmpStr=m_StrValue;
		if(m_ShowBracket)
		{
			tmpStr='('+m_StrValue+')';
		}
		GUI.Label(new Rect(_Where.x,_Where.y,200,100),tmpStr);
	}
	
	public override Vector2 GetSizeEqt(SpriteFont _Font)
	{
		return GUI.skin.GetStyle("Label").CalcSize(new GUIContent(m_StrValue));
	}
	
	public override MthCardBase Clone()
	{
		MthCardEltStr res=new MthCardEltStr(m_StrValue,m_CardType);
		res.CopyGraphicInfo(this);
		return res;
	}
	
	///////////////////////////////////////////
	// on passe de (-1)*x -> at 1
	//             (x)*-1 -> at 0
	//
	// on passe de (1)*-x -> at -1
	//             -x -> at -2
	//             (1)*(-x) -> at -3
	//			   (-x)*(y/x) -> at -4 (pour eviter erreur dans guild)
	///////////////////////////////////////////
	public override MthCardBase Negate()
	{
		// A new product (-1)*value is returned, e.g. "x" gives [-1, x] with both entries positive;
		// this card is left unchanged, so the caller must put the result in place.
		MthCardGroupMult res=new MthCardGroupMult();
		res.CopyGraphicInfo(this);
		
		res.m_LEqtGroupElt.Add(new MthCardGroupBase.EqtGroupElt(true,new MthCardEltNum(-1,m_CardType)));
		res.m_LEqtGroupElt.Add(new MthCardGroupBase.EqtGroupElt(true,new MthCardEltStr(m_StrValue,m_CardType)));
		return res;
	}
	
	public override int CountElt()
	{
		return 1;
	}
	/// <summary>
	/// Counts a match for the exact text or for it with a leading '-': searching "x" counts both
	/// "x" and "-x".
	/// </summary>
	public override void CountCard(ref int _NbFound,MthCardEltStr _mces)
	{
		if(_mces.m_StrValue==this.m_StrValue)
		{
			_NbFound++;
		}
		
		if(("-"+_mces.m_StrValue)==this.m_StrValue)
		{
			_NbFound++;
		}
	}
	
	public override void CountCard(List<MthCardBase> _LMcb,MthCardEltStr _mces)
	{
		if(_mces.m_StrValue==this.m_StrValue)
		{
			_LMcb.Add(this);
		}
		if(("-"+_mces.m_StrValue)==this.m_StrValue)
		{
			_LMcb.Add(this);
		}
	}
}
