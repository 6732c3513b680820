/*
 * Picks a GUISkin from size-graded arrays, stepping the size down on screens narrower than
 * GUIUtil.IpadScreen.x and switching to m_SkinKorean for non-Latin languages. It also draws labels
 * centred in a rect. m_Inst is set in Start, so Start must run before any static method is called.
 */
using UnityEngine;

public class FontMgr : MonoBehaviour {


    public GUISkin[] m_SkinTuto = new GUISkin[4];
    public GUISkin[] m_SkinTitle = new GUISkin[4];
    public GUISkin[] m_SkinKorean = new GUISkin[4];
    public static FontMgr m_Inst;
    void Start()
    {
        m_Inst = this;
    }
    static public GUISkin GetFont(GUISkin[] _ASkin, int size)
    {
        GUISkin[] ASkin = _ASkin;
        if (!TextMgr.IsLatinLanguage(PrefMgr.GetCurrentLanguage()))
        {
            ASkin = m_Inst.m_SkinKorean;
        }
        // Above 0.85 the size is kept, above 0.7 it drops by one, above 0.4 by two, and otherwise
        // by three, never going below 0. Example: ratio 0.5 and size 3 give index 1.
        float _Ratio = Screen.width / GUIUtil.IpadScreen.x;

        if (_Ratio > 0.85f)
        {
            return ASkin[size];
        }
        if (_Ratio > 0.7f)
        {
            return ASkin[Mathf.Max(0, size - 1)];
        }
        if (_Ratio > 0.4f)
        {
            return ASkin[Mathf.Max(0, size - 2)];
        }
        return ASkin[Mathf.Max(0, size - 3)];
    }
    static public GUISkin GetFontTuto(int size)
    {
        // Clamps size into the array's range; the Type overload passes size through unclamped.
        return GetFont(m_Inst.m_SkinTuto, Mathf.Min(m_Inst.m_SkinTuto.Length - 1, Mathf.Max(size, 0)));
    }
    static public GUISkin GetFontTitle(int size)
    {
        return GetFont(m_Inst.m_SkinTitle, Mathf.Min(m_Inst.m_SkinTitle.Length - 1, Mathf.Max(size, 0)));
    }
    public enum Type
    {
        Title,
        Tuto
    };
    static public GUISkin GetFont(Type _Type, int size)
    {
        switch (_Type)
        {
            case Type.Tuto:
                return GetFont(m_Inst.m_SkinTuto, size);
            case Type.Title:
                return GetFont(m_Inst.m_SkinTitle, size);
        }

        return GetFont(m_Inst.m_SkinTitle, size);
    }
    static public void GUILabelCenteredInRect(Rect ROption, string _txt, Type _Type, int size, bool _txtMustBeLocalised = true)
    {
        string _txtL;
        if (_txtMustBeLocalised) _txtL = TextMgr.GetLocalisedWord(_txt);
        else _txtL = _txt;
        GUI.skin = GetFont(_Type, size);
        Vector2 _Size = GUI.skin.label.CalcSize(new GUIContent(_txtL));
        // Retries one size smaller until the text fits both ways or size reaches 0. The
        // unlocalised text is passed on, so each retry localises it again. GUI.skin stays set
        // after the call returns.
        if ((size > 0) && ((_Size.x >= ROption.width) || (_Size.y >= ROption.height)))
        {
            GUILabelCenteredInRect(ROption, _txt, _Type, size - 1, _txtMustBeLocalised);
            return;
        }
        GUI.Label(new Rect(ROption.x + ROption.width / 2 - _Size.x / 2,
            ROption.y + ROption.height * 1/2 - _Size.y / 2,
            _Size.x, _Size.y), _txtL);
    }
}
