/*
 * Shows a single-tap or double-tap marker centred on a point for a set time. It wraps an
 * ActionShowTexture and plays a tick sound when it starts.
 */
using UnityEngine;
using MapEditor;

public class ActionShowTap : ActionBase
{
    private ActionShowTexture m_ActionShowTexture;
    public enum TapType
    {
        SingleTap,
        DoubleTap
    }

    /// <summary>
    /// Both textures are static, so they are loaded once and shared by every instance.
    /// </summary>
    public static Texture2D m_TexTap = null;
    public static Texture2D m_Tex2Tap;
    public Vector2 m_Zoom = new Vector2(2f / 3f, 2f / 3f);

    public ActionShowTap(Vector2 _Pos, TapType _Type, float _HowLong)
    {
        if (m_TexTap == null) m_TexTap = (Texture2D) Resources.Load("Images/Fx/Tap");
        if (m_Tex2Tap == null) m_Tex2Tap = (Texture2D)Resources.Load("Images/Fx/DoubleTap");

        Texture2D TexToShow = m_TexTap;
        switch (_Type)
        {
            case TapType.SingleTap:
         TexToShow=m_TexTap;
                break;
            case TapType.DoubleTap:
                TexToShow=m_Tex2Tap;
                break;
        }
        Vector2 Pos = _Pos;
        // Shifts the position so the scaled texture is centred on _Pos; a texture 96 pixels wide
        // at zoom 2/3 shifts left by 48*2/3 = 32. width/2 is integer division.
        Pos.x -= (TexToShow.width / 2) * m_Zoom.x;
        Pos.y -= (TexToShow.height / 2) * m_Zoom.y;
        m_ActionShowTexture = new ActionShowTexture(Pos,m_Zoom, TexToShow, _HowLong);
    }
    /// <summary>
    /// The wrapped texture must start here, because its timing begins at StartAction.
    /// </summary>
    public override void StartAction()
    {
        m_ActionShowTexture.StartAction();
        AudioClip res = (AudioClip)Resources.Load("Sons/SndTic2");
        GOMusicMgr.PlayClip2D(res, 1);
    }
    /// <summary>
    /// Both DoAction and OnGUI pass straight through, so the tap ends when the wrapped texture
    /// does.
    /// </summary>
    public override bool DoAction()
    {
        return m_ActionShowTexture.DoAction();
    }
    public override bool OnGUI()
    {
        return m_ActionShowTexture.OnGUI();
    }
}
