using UnityEngine;

public class MthGauge
{
	// Les references a la jauge
	public GameObject m_Jauge;
	public GameObject m_JaugeTop;
	public GameObject m_JaugeMiddle;
	public GameObject m_JaugeBottom;

	public GameObject[] m_AGO = new GameObject[4];

	// Les rect originaux de la jauge
	public Rect m_JaugeMiddleRect;
	public Rect m_JaugeTopRect;

	// L'échelle de la jauge
	public float m_JaugeMax = 400; // Valeur permettant de placer une jauge de 0 à 100%

	// Boolean de check pour savoir si on doit recapitaliser un effet dans Chapter
	public  bool m_SnapSelectedRight = false;

	// Booleans des étoiles greyed
	public bool m_Star1IsGreyed;
	public bool m_Star2IsGreyed;
	public bool m_Star3IsGreyed;

	// La valeur de % correspondant à chacunes des étoiles
	public float m_PercentStar1 = 0.33f;
	public float m_PercentStar2 = 0.66f;
	public float m_PercentStar3 = 1.00f;

	public float[] m_AnimScale = new float[] { 0f, 0.0125f, 0.025f, 0.0125f, 0f };
	public float m_AnimTimeLength = 0.3f;
	public float m_AnimTimeStart = 0;

	public GameObject m_AnimStar;

	// Jauge animee (Texture Array):
	public Texture2D[] m_ATexJauge = new Texture2D[33];

	// Compil core
	public MthGauge()
	{

	}

	static public MthGauge m_Inst = null;

	// Fonction d'init
	public void Start()
	{
		// Initialisation des objets
		m_AGO[0] = m_Jauge = GameObject.Find("JaugeFond");
		m_AGO[1] = m_JaugeTop = GameObject.Find("JaugeTop");
		m_AGO[2] = m_JaugeMiddle = GameObject.Find("JaugeMiddle");
		m_AGO[3] = m_JaugeBottom = GameObject.Find("JaugeBottom");

		// Get Rect Data
		m_JaugeMiddleRect = m_JaugeMiddle.guiTexture.pixelInset;
		// Both original rects are read before SetToScreenSize changes the insets, so they stay in
		// unscaled units and can be adapted again in UpdateGauge.
		m_JaugeTopRect = m_JaugeTop.guiTexture.pixelInset;

		// On adapte les objets de gauge à l'écran courant
		foreach (var lIter in m_AGO)
		{
			SetToScreenSize(lIter);
		}

		// Initialisation de la jauge animee
		for (int i = 0; i < m_ATexJauge.Length; ++i)
		{
			// Frames are loaded as J_a0001 to J_a0033, the index plus one padded to two digits.
			m_ATexJauge[i] = (Texture2D)Resources.Load("Anims/Jauge/J_a00" + (i + 1).ToString("00"));
		}
	}

	public void OnGUI()
	{


	}

	// Initialisation de la position et des dimensions des objets de la gauge
	public void SetToScreenSize(GameObject _GO)
	{
		// Rect de _Go par defaut
		Rect lNewRect = _GO.guiTexture.pixelInset;

		// On adapte la taille de la jauge à l'écran actuel
		_GO.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(lNewRect);
	}

	// Permet d'afficher ou non la gauge
	public void DisplayGauge(bool _DoSee)
	{
		// This depends on Start having filled all four m_AGO slots; a missing GameObject makes
		// this throw.
		for (int i = 0; i < m_AGO.Length; ++i)
		{
			m_AGO[i].guiTexture.enabled = _DoSee;
		}
	}

	// Démarre le timer de la jauge
	public void StartTimer()
	{
		// On remet la jauge à plein et correctement
		UpdateGauge(1f);
	}

	// Démarre l'anim pour une étoile
	private void StartAnim(GameObject _WhichStar)
	{
		m_AnimTimeStart = Time.time;
		m_AnimStar = _WhichStar;
	}

	// Joue l'anim courante
	private void PlayAnim()
	{
		float lTimeSinceStartedAnim = Time.time - m_AnimTimeStart;
		if (lTimeSinceStartedAnim > m_AnimTimeLength)
		{
			m_AnimStar = null;
		}

		if (m_AnimStar == null)
			return;

		float lThisValue;
		// The index runs over the five scale steps across the animation time; on the last step or
		// beyond, the scale is forced to zero.
		int lThisIndex = Mathf.FloorToInt(m_AnimScale.Length * lTimeSinceStartedAnim / m_AnimTimeLength);
		if (lThisIndex >= m_AnimScale.Length - 1)
		{
			lThisValue = 0f;
		}
		else
		{
			lThisValue = m_AnimScale[lThisIndex];
		}

		Vector3 thisScale = m_AnimStar.transform.localScale;
		thisScale.y = thisScale.x = lThisValue;
		m_AnimStar.transform.localScale = thisScale;
	}

	// Met à jour la valeur affichée de la jauge
	public void UpdateGauge(float _PercentRemaining)
	{
		// On adapte le tout pour toujours être au dessus de la barre du bas
		m_JaugeMiddleRect.height = m_JaugeMax * _PercentRemaining;
		if (m_JaugeMiddleRect.height <= 0)
		{
			m_JaugeMiddleRect.height = 0;
		}

		// Rajout du height de la top
		m_JaugeTopRect.y = m_JaugeMiddleRect.height + 64;
		// Et des valeurs à l'interieur
		m_JaugeMiddle.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_JaugeMiddleRect);
		m_JaugeTop.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_JaugeTopRect);

		// On est pas vides, on calcul les trucs a animer
		// The top texture cycles at 12 frames a second from game time, wrapping over the 33 frames
		// whatever the gauge value.
		int id = Mathf.FloorToInt(Time.time * 12) % m_ATexJauge.Length;

		m_JaugeTop.guiTexture.texture = m_ATexJauge[id];
	}
}
