/*
 * Plays a timed, frame-indexed dragon transformation on the GUI. StartAction picks a texture
 * folder and a zoom from the screen preference, then loads the current and the next dragon
 * textures. Each OnGUI call derives a frame index from elapsed time, draws that step of the
 * pulse-and-swap, and returns false once frame 15 is reached. DoLoad must be called with 4
 * beforehand to load the flash texture drawn at frame 12. EndAction releases the two dragon
 * textures.
 */
using UnityEngine;

public class ActionAnimExplosion : ActionCardBase
{
	float m_TimeStart;
	int m_CurrentImage;
	public bool m_DoTransform;
	/// <summary>
	/// Seconds per frame; at 15 frames the whole animation lasts about 1.275 s.
	/// </summary>
	float m_HowLongStep = .085f;
	Texture2D m_Tex;
	Texture2D m_TexNext;
	Texture2D m_TexEclair;
	Vector2 m_MiddleScreen;
	
	public int					m_KneuStep = 1;
	
	/// <summary>
	/// Static, so every instance shares whichever zoom the last StartAction chose.
	/// </summary>
	static float				m_DragonZoom = 1;
	
	static Vector2 Vector100 = new Vector2(1f, 1f);
	static Vector2 Vector110 = new Vector2(1.1f, 1.1f);
	static Vector2 Vector121 = new Vector2(1.21f, 1.21f);
	static Vector2 Vector132 = new Vector2(1.32f, 1.32f);
	
	public void DoLoad(int num)
	{
		if (num == 4)
			m_TexEclair = (Texture2D) Resources.Load("Anims/Explosion/eclair");
	}
	
	public override void StartAction()
	{
		m_TimeStart = Time.time;
		m_CurrentImage = 0;

		m_MiddleScreen.x = GUIUtil.IpadScreen.x / 2;
		m_MiddleScreen.y = GUIUtil.IpadScreen.y / 2 - 120 * GUIUtil.AdaptScreenHeightFactor();

		// Clamping to 1..7 keeps both name indices, m_KneuStep - 1 and m_KneuStep, within 0..7.
		if (m_KneuStep >= 8)
			m_KneuStep = 7;
		if (m_KneuStep < 1)
			m_KneuStep = 1;
						
		if (PrefMgr.m_Screen == PrefMgr.Screen.Large)
			m_DragonZoom = 1;
		else
			m_DragonZoom = 2;
		
		string prefix = "Dragons";
		if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
			prefix += "Demi";

		TextureUtil.LoadFromBytes(ref m_Tex, prefix + "/" + ScInfoMgr.m_ATexDragonName[m_KneuStep - 1]);
		TextureUtil.LoadFromBytes(ref m_TexNext, prefix + "/" + ScInfoMgr.m_ATexDragonName[m_KneuStep]);
		// If the full-size texture fails to load on a non-Small screen, the Demi-prefixed folder
		// is tried instead and its textures are drawn at zoom 2.
		if (m_Tex == null
			&& PrefMgr.m_Screen != PrefMgr.Screen.Small)
		{
			prefix += "Demi";
			TextureUtil.LoadFromBytes(ref m_Tex, prefix + "/" + ScInfoMgr.m_ATexDragonName[m_KneuStep - 1]);
			TextureUtil.LoadFromBytes(ref m_TexNext, prefix + "/" + ScInfoMgr.m_ATexDragonName[m_KneuStep]);
	        m_DragonZoom = 2;
		}
	}
	
	public void DrawCentered(Texture _Tex, Vector2 _scale, float _alpha)
	{
		Rect rect = new Rect();
		// The horizontal centre sits at three quarters of the screen width (half the width times
		// 3/2), not at mid-screen.
		rect.x = m_MiddleScreen.x * 3f / 2 - _Tex.width / 2 * _scale.x;		
		rect.width = _Tex.width * _scale.x;
		rect.y = m_MiddleScreen.y - _Tex.height / 2 * _scale.y;
		rect.height = _Tex.height * _scale.y;
		Color oldColor = GUI.color;
		Color color = oldColor;
		color.a = _alpha;
		GUI.color = color;
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(rect), _Tex);
		
		GUI.color = oldColor;
	}
	
	public bool IsFinished()
	{
		float ellapsedTime = Time.time - m_TimeStart;
		m_CurrentImage = Mathf.FloorToInt((ellapsedTime / m_HowLongStep));
		return (m_CurrentImage >= 15);
	}
	
	public override bool OnGUI()
	{	
		float ellapsedTime = Time.time - m_TimeStart;
		// Example: 0.5 s elapsed gives floor(0.5 / 0.085) = 5, which draws the current dragon at
		// 1.1 times the zoom.
		m_CurrentImage = Mathf.FloorToInt((ellapsedTime / m_HowLongStep));		
		if (!m_DoTransform)
		{
			DrawCentered(m_Tex, Vector2.one * m_DragonZoom, 1);
			return m_CurrentImage < 15;
		}
		// Frames 0-2 draw nothing and frame 3 fades in at 35% alpha. Frames 4-10 pulse the scale
		// from 1.0 up to 1.32 and back, and frame 11 bursts to 2.67. Frames 12 and 13 show the
		// next dragon at 1.6 and 2.5; frame 12 also draws the flash without the dragon zoom.
		switch (m_CurrentImage)
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			DrawCentered(m_Tex, Vector100 * m_DragonZoom, .35f);
			break;
		case 4:
			DrawCentered(m_Tex, Vector100 * m_DragonZoom, 1f);
			break;
		case 5:
			DrawCentered(m_Tex, Vector110 * m_DragonZoom, 1f);
			break;
		case 6:
			DrawCentered(m_Tex, Vector121 * m_DragonZoom, 1f);
			break;
		case 7:
			DrawCentered(m_Tex, Vector132 * m_DragonZoom, 1f);
			break;
		case 8:
			DrawCentered(m_Tex, Vector121 * m_DragonZoom, 1f);
			break;
		case 9:
			DrawCentered(m_Tex, Vector110 * m_DragonZoom, 1f);
			break;
		case 10:
			DrawCentered(m_Tex, Vector100 * m_DragonZoom, 1f);
			break;
		case 11:
			DrawCentered(m_Tex, new Vector2(2.67f, 2.67f) * m_DragonZoom, 1f);
			break;
		case 12:
			DrawCentered(m_TexEclair, Vector100, 1f);
			DrawCentered(m_TexNext, new Vector2(1.6f, 1.6f) * m_DragonZoom, 1f);
			break;
		case 13:
			DrawCentered(m_TexNext, new Vector2(2.5f, 2.5f) * m_DragonZoom, 1f);
			break;
		case 14:
			break;
		}
		// From frame 14 on, the next dragon stays at normal zoom until OnGUI reports completion.
		if (m_CurrentImage >= 14)
			DrawCentered(m_TexNext, Vector100 * m_DragonZoom, 1f);
		return m_CurrentImage < 15;
	}

	public override void EndAction()
	{
		TextureUtil.DestroyTex(ref m_Tex);
		TextureUtil.DestroyTex(ref m_TexNext);
	}
}
