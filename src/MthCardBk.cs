using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card-prototype bank. A prototype is kept per card type and unsigned value: "-5" is the card
/// 5 shown on its back. Pictures are Images/Cartes/&lt;type&gt;/&lt;value&gt; and
/// &lt;value&gt;_Verso; a number with no picture of its own uses the generic "Number" picture.
/// </summary>
public class MthCardBk {
	// the box card, searched by CountCard (which compares the value only)
	public static MthCardEltStr m_CardKey;

	private static string[] m_ANamedCard = {
		"x", "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l",
		"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "InterMult", "Gauffre"
	};
	private static Dictionary<string, MthCardPto> m_DicPto = new Dictionary<string, MthCardPto>();
	private static Dictionary<string, Texture2D> m_DicTexture = new Dictionary<string, Texture2D>();

	/// <summary>
	/// A -1 card in the level's card type, since MthCardGroupMult.CountCard compares the card type
	/// too.
	/// </summary>
	public static MthCardEltNum m_CardMinusOne {
		get { return new MthCardEltNum(-1, RlRuleMgr.GetPreferedCardType()); }
	}

	// Called by the intro and by the play scene, so a second call does nothing.
	public static void Start() {
		if (m_CardKey != null) {
			return;
		}
		m_CardKey = new MthCardEltStr("x", MthCardPto.CardType.Pokemon);
	}

	/// <summary>
	/// Drops every loaded card and group picture; each is loaded again on its next use.
	/// </summary>
	public static void FlushAllTexture() {
		foreach (MthCardPto pto in m_DicPto.Values) {
			pto.FlushTexture();
		}
		m_DicTexture.Clear();
	}

	public static MthCardPto FindCardPto(string _Value, MthCardPto.CardType _CardType) {
		string name = _Value;
		if (name.StartsWith("-")) {
			name = name.Substring(1);
		}
		string key = _CardType + "/" + name;
		MthCardPto pto;
		if (!m_DicPto.TryGetValue(key, out pto)) {
			if (System.Array.IndexOf(m_ANamedCard, name) < 0) {
				name = "Number";
			}
			// a placeholder card (waffle, empty slot) is drawn without shadow, as a transparent card
			bool isTransparent = _CardType == MthCardPto.CardType.Transparent || name == "Gauffre" || name == "InterMult";
			pto = new MthCardPto("Images/Cartes/" + _CardType + "/" + name, isTransparent);
			m_DicPto.Add(key, pto);
		}
		return pto;
	}

	/// <summary>
	/// The background pictures of the groups: "add" and "mult".
	/// </summary>
	public static Texture2D FindTexture(string _Name) {
		Texture2D tex;
		if (!m_DicTexture.TryGetValue(_Name, out tex)) {
			tex = (Texture2D)Resources.Load("Images/Cartes/" + _Name);
			m_DicTexture[_Name] = tex;
		}
		return tex;
	}
}
