using UnityEngine;

/// <summary>
/// Prototype of a card value in one card type: the picture of its front face (recto) and of its
/// back face (verso, the negative value), loaded on first use and dropped by FlushTexture.
/// </summary>
public class MthCardPto {
	public enum CardType {
		Pokemon,
		Letter,
		Transparent
	}

	// the margin of the 128 x 128 picture that holds the shadow; the visible card is 72 x 72
	public float m_DecalCardX = 56;
	public float m_DecalCardY = 56;
	// drawn without shadow
	public bool m_IsTransparent;

	private string m_Path;
	private Texture2D m_TexRecto;
	private Texture2D m_TexVerso;

	public MthCardPto(string _Path, bool _IsTransparent) {
		m_Path = _Path;
		m_IsTransparent = _IsTransparent;
	}

	public Texture2D GetTexture(bool _IsRecto) {
		if (_IsRecto) {
			if (m_TexRecto == null) {
				m_TexRecto = (Texture2D)Resources.Load(m_Path);
			}
			return m_TexRecto;
		}
		if (m_TexVerso == null) {
			m_TexVerso = (Texture2D)Resources.Load(m_Path + "_Verso");
		}
		return m_TexVerso;
	}

	public void FlushTexture() {
		m_TexRecto = null;
		m_TexVerso = null;
	}
}
