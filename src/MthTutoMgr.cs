using UnityEngine;

/// <summary>
/// The in-level tutorial player. A tutorial is named by a level's "introTuto"; the one there is,
/// "Tuto00" (x + a + (-a) = b), has two steps that follow the board: 1 "drag a card onto its
/// opposite" while a pair of opposites is there, 2 "tap the 0" once a 0 is there. A step shows its
/// text, which blocks the level until a tap, then plays its hint, a hand showing the move; the
/// Hint button plays the hint again. An unknown name starts nothing.
/// </summary>
public class MthTutoMgr {
	/// <summary>Top-left corner of the texts, in layout units.</summary>
	static readonly Vector2 m_TextPos = new Vector2(150, 90);

	/// <summary>Null when no tutorial runs.</summary>
	string m_TutoName;
	/// <summary>The step shown: 1 or 2, 0 when the board calls for none, -1 to show it again.</summary>
	int m_Step;
	/// <summary>The step's text while it is up.</summary>
	ActionShowText m_Text;
	/// <summary>
	/// When the hint is due after a text, else 0. It waits for the cards to settle: the level's
	/// own animations stood still while the text was up.
	/// </summary>
	float m_HintTime;
	ActionMgr m_ActionMgr = new ActionMgr();
	/// <summary>The cards of the step, found on the board at each FixedUpdate.</summary>
	MthCardBase m_CardFrom;
	MthCardBase m_CardTo;
	MthCardBase m_CardZero;

	public bool IsBlocking() {
		return m_Text != null;
	}

	public void StartTuto(string _TutoName) {
		EndTuto();
		if (_TutoName != "Tuto00") {
			return;
		}
		m_TutoName = _TutoName;
		// The next FixedUpdate shows the step, so a tap that restarts the tutorial can't take it down.
		m_Step = -1;
	}

	public void EndTuto() {
		m_TutoName = null;
		m_Step = 0;
		m_Text = null;
		m_HintTime = 0;
		m_ActionMgr = new ActionMgr();
	}

	public void RestartTuto() {
		StartTuto(m_TutoName);
	}

	/// <summary>Shows again the step of the board the undo brought back.</summary>
	public void DoUndoTuto() {
		if (m_TutoName != null) {
			m_Step = -1;
		}
	}

	public bool HasHintTuto() {
		return m_TutoName != null && m_Text == null && m_Step > 0;
	}

	/// <summary>Plays the step's hint, from the cards' current places.</summary>
	public void DoHintTuto() {
		m_HintTime = 0;
		m_ActionMgr = new ActionMgr();
		if (m_Step == 2) {
			m_ActionMgr.Add(new ActionShowTap(CardCentre(m_CardZero), ActionShowTap.TapType.SingleTap, 1.5f));
			return;
		}
		// A tap on the card, then the hand slides onto its opposite.
		Vector2 from = CardCentre(m_CardFrom);
		Vector2 to = CardCentre(m_CardTo);
		ActionShowTap tap = new ActionShowTap(from, ActionShowTap.TapType.SingleTap, 0.5f);
		Texture2D tex = ActionShowTap.m_TexTap;
		Vector2 half = new Vector2((tex.width / 2) * tap.m_Zoom.x, (tex.height / 2) * tap.m_Zoom.y);
		ActionSerie hint = new ActionSerie();
		hint.AddAction(tap);
		hint.AddAction(new ActionShowTexture(from - half, to - half, tap.m_Zoom, tex, 1));
		m_ActionMgr.Add(hint);
	}

	/// <summary>
	/// While the text is up (Update then runs each frame), a tap takes it down; the hint follows
	/// half a second later.
	/// </summary>
	public void Update() {
		MouseUtil mouse = MainScript.m_Instance.m_MouseUtil;
		if (m_Text != null && mouse.m_DoEmit
		    && (mouse.m_CurrentEvt.m_Type == MouseUtil.Type.Clic || mouse.m_CurrentEvt.m_Type == MouseUtil.Type.DoubleClic)) {
			m_Text = null;
			m_ActionMgr = new ActionMgr();
			m_HintTime = Time.time + 0.5f;
		}
	}

	public void FixedUpdate() {
		if (m_TutoName == null) {
			return;
		}
		FollowBoard();
		if (m_HintTime > 0 && Time.time >= m_HintTime) {
			DoHintTuto();
		}
		m_ActionMgr.FixedUpdate();
	}

	public void OnGUI() {
		m_ActionMgr.OnGUI();
	}

	/// <summary>Shows the step the board calls for when it is not the one shown.</summary>
	void FollowBoard() {
		int step = FindStep();
		if (step == m_Step) {
			return;
		}
		m_Step = step;
		m_Text = null;
		m_HintTime = 0;
		m_ActionMgr = new ActionMgr();
		if (step > 0) {
			m_Text = new ActionShowText(m_TextPos, FontMgr.Type.Tuto, 2, m_TutoName + ".Step" + step, 1000000);
			m_ActionMgr.Add(m_Text);
		}
	}

	/// <summary>2 when a 0 is on the board, else 1 when two opposite cards are on one side, else 0.</summary>
	int FindStep() {
		m_CardFrom = null;
		m_CardTo = null;
		m_CardZero = null;
		MthCardLine line = MthLevelInst.m_Instance.GetEqtLine();
		foreach (MthCardGroupAdd side in new MthCardGroupAdd[] { line.m_LeftSide, line.m_RightSide }) {
			for (int i = 0; i < side.Count(); i++) {
				MthCardBase card = side.Get(i);
				if (card is MthCardEltNum && ((MthCardEltNum)card).m_Value == 0) {
					m_CardZero = card;
					return 2;
				}
				for (int j = i + 1; j < side.Count() && m_CardFrom == null; j++) {
					if (card.IsOppositeValue(side.Get(j))) {
						m_CardFrom = card;
						m_CardTo = side.Get(j);
					}
				}
			}
		}
		return m_CardFrom != null ? 1 : 0;
	}

	static Vector2 CardCentre(MthCardBase _Card) {
		return _Card.GetVisibleCardRect().center;
	}
}
