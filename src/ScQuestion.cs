using UnityEngine;


/// <summary>
/// Modal yes/no dialog; the caller calls Start, then Update and OnGUI each frame, and reads
/// m_AnswerYes or m_AnswerNo once m_Answered is true.
/// </summary>
public class ScQuestion 
{
	// Data
	Texture2D		m_TexFond;
	Texture2D		m_TexNo;
	Texture2D		m_TexYes;
	Rect			m_RFond			= new Rect();
	Rect			m_RText			= new Rect();
	Rect			m_RNo			= new Rect();
	Rect			m_RYes			= new Rect();


	string			m_Text			= string.Empty;
	float			m_StartTime;				// Time at which we started displaying the question - anti-double click
	public bool		m_Answered;					// True if the player has answered.
	public bool		m_AnswerYes;				// Player's answer : yes
	public bool		m_AnswerNo;					// Player's answer : no		

	public void Start(string _Text)
	{
		m_TexFond		= (Texture2D)Resources.Load("Images/Fx/post");
		m_TexNo			= (Texture2D)Resources.Load("Images/Fx/Cross64");
		m_TexYes		= (Texture2D)Resources.Load("Images/Fx/Tick64");

		m_Text			= _Text;			// The Question - may be the empty string

		// Layout is computed in IpadScreen coordinates and then converted with AdaptToScreenR.
		// Buttons must be placed before m_RFond is converted, because they are positioned from its
		// unconverted values.
		m_RFond.width 	= m_TexFond.width * 2;
		m_RFond.height 	= m_TexFond.height * 2;
		m_RFond.x		= GUIUtil.IpadScreen.x / 2 - m_RFond.width / 2;
		m_RFond.y		= GUIUtil.IpadScreen.y / 2 - m_RFond.height / 2;
		
		m_StartTime		= Time.time;						// Time at which we started displaying the question - used to fade in and to avoid unwanted double click
		
		m_RNo.width		= m_TexNo.width;
		m_RNo.height	= m_TexNo.height;
		m_RNo.x			= m_RFond.x + m_RNo.width;
		m_RNo.y			= m_RFond.y + m_RFond.height - 2 * m_RNo.height;				// Why 2 ? ... because it's more ergonomic
		
		m_RYes.width		= m_TexYes.width;
		m_RYes.height	= m_TexYes.height;
		m_RYes.x			= m_RFond.x + m_RFond.width - 2 * m_RYes.width;				// Why 2 ? ... because it's more ergonomic
		m_RYes.y			= m_RFond.y + m_RFond.height - 2 * m_RYes.height;
		
		m_RFond			= GUIUtil.AdaptToScreenR( m_RFond );

		// The text area is the top two thirds of the scaled background, which leaves the bottom
		// third for the buttons.
		m_RText			= m_RFond;
		m_RText.height	*= 2.0f/3.0f;			// Give some space for the question

		m_RNo			= GUIUtil.AdaptToScreenR( m_RNo );
		m_RYes			= GUIUtil.AdaptToScreenR( m_RYes );
		m_Answered		= false;				// Player not yet answered
		m_AnswerYes		= false;				// Player did not pick yes
		m_AnswerNo		= false;				// Player did not pick no
	}
		
	public void Update()
	{
		// Input is ignored for 0.2 s so the touch that opened the dialog cannot also answer it.
		if( Time.time < m_StartTime + 0.2f )
		{
			return;							// No valid input yet
		}

		// cancel everything and go back to wherever we were
		if( MouseFinger.TestButtonUp(m_RNo) )
		{
			m_Answered = m_AnswerNo = true;
		}
		
		// Player accepts
		if( MouseFinger.TestButtonUp(m_RYes) )
		{
			m_Answered = m_AnswerYes = true;
		}
	}
	
	public void OnGUI()
	{
		Color	saveColor = GUI.color;
		
		// Transition
		float _Alpha = 1.0f;					// Goes from 0 (transparent) to 1 (opaque) during the next 0.5 seconds 
		if( Time.time < m_StartTime + 0.5f )
		{
			// Fades in linearly over 0.5 s. Example: 0.25 s after Start, alpha is 0.5.
			_Alpha = (Time.time - m_StartTime) / 0.5f;
		}
		GUI.color = new Color(1,1,1,_Alpha);	
		
		GUI.DrawTexture(m_RFond,m_TexFond);
		GUI.DrawTexture(m_RNo,m_TexNo);
		GUI.DrawTexture(m_RYes,m_TexYes);
		
		FontMgr.GUILabelCenteredInRect( m_RText, m_Text, FontMgr.Type.Title, 3, true );
		
		GUI.color = saveColor;
	}	
}
