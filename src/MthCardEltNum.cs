/*
 * Numeric card whose float value is mirrored as text, so each set of m_Value reruns SetValue and
 * refreshes prototype, face and size.
 */
using UnityEngine;

public class MthCardEltNum : MthCardEltStr 

{
	protected float m_PValue;
	public float m_Value
	{
		get
		{
			return m_PValue;
		}
		set
		{
			m_PValue=value;
			SetValue(m_PValue.ToString());
		}
	}
	
	public MthCardEltNum(float _value,MthCardPto.CardType _CardType)
	{
		// Set before m_Value because the setter looks the prototype up by card type.
		m_CardType=_CardType;
		m_Value=_value;
	}
	
	
	public override MthCardBase Clone()
	{
		MthCardEltNum res=new MthCardEltNum(m_Value,m_CardType);
		res.m_StrValue=m_StrValue;
		res.CopyGraphicInfo(this);
		return res;
	}
	
	public override MthCardBase Negate()
	{	
		m_Value=-m_Value;
		
		return this;
	}
	public override void Turn()
	{
		m_Value=-m_Value;
	}
}
