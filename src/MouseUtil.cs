using UnityEngine;

/// <summary>
/// Gesture recogniser for the mouse or one finger ("Fire1"), run once a frame by
/// MainScript.Update. A press released without moving is a Clic (sent at once), a second one soon
/// after near the first a DoubleClic; a press that moves past a small threshold becomes
/// DragStart, then DragMove every frame while held, DragEnd on release; a press held still for a
/// second is a LongClic. A frame with an event sets m_CurrentEvt and m_DoEmit; a frame without
/// one leaves an event of Type.None.
/// </summary>
public class MouseUtil {
	public enum Type { None, Clic, DoubleClic, DragStart, DragMove, DragEnd, LongClic }

	/// <summary>
	/// Recogniser state. An event carries the state the recogniser is in once the event is made,
	/// so a first tap's Clic is marked AfterFirstUp.
	/// </summary>
	public enum State { Idle, Down, SecondDown, LongDown, Drag, AfterFirstUp }

	public class Evt {
		public Type m_Type;
		public State m_State;
		/// <summary>
		/// Current and press points in iPad units (1024 x 768, top-left origin).
		/// </summary>
		public Vector2 m_Pos;
		public Vector2 m_StartPos;
		/// <summary>
		/// Current and press points in screen pixels, top-left origin.
		/// </summary>
		public Vector2 m_MousePos;
		public Vector2 m_MouseStartPos;
		/// <summary>
		/// Time.time when the event was made.
		/// </summary>
		public float m_Time;

		public Evt Clone() {
			return (Evt)MemberwiseClone();
		}
		public override string ToString() {
			return m_Time.ToString("0.00") + " " + m_Type + " " + m_State
				+ " (" + m_MousePos.x.ToString("0") + "," + m_MousePos.y.ToString("0") + ")";
		}
	}

	/// <summary>
	/// Thresholds in iPad units; AdaptToScreen turns them into pixels.
	/// </summary>
	private const float DragDist = 10f;
	private const float DoubleClicDist = 30f;
	private const float DoubleClicDelay = 0.4f;
	private const float LongClicDelay = 1f;

	public Evt m_CurrentEvt = new Evt();
	public bool m_DoEmit;

	private State m_State = State.Idle;
	private float m_DragDistPix = DragDist;
	private float m_DoubleClicDistPix = DoubleClicDist;
	private Vector2 m_MouseStartPos;
	private float m_DownTime;
	private float m_UpTime;

	/// <summary>
	/// Scales the pixel thresholds to the current screen.
	/// </summary>
	public void AdaptToScreen() {
		m_DragDistPix = DragDist * GUIUtil.AdaptScreenWidthFactor();
		m_DoubleClicDistPix = DoubleClicDist * GUIUtil.AdaptScreenWidthFactor();
	}

	public void Update() {
		m_DoEmit = false;
		m_CurrentEvt = new Evt();
		Vector3 p = Input.mousePosition;
		Vector2 mouse = new Vector2(p.x, Screen.height - p.y);
		float now = Time.time;
		bool held = Input.GetButton("Fire1");

		switch (m_State) {
		case State.Idle:
		case State.AfterFirstUp:
			if (Input.GetButtonDown("Fire1")) {
				bool second = m_State == State.AfterFirstUp && now - m_UpTime < DoubleClicDelay
					&& !IsFar(mouse, m_MouseStartPos, m_DoubleClicDistPix);
				m_State = second ? State.SecondDown : State.Down;
				m_MouseStartPos = mouse;
				m_DownTime = now;
			} else if (m_State == State.AfterFirstUp && now - m_UpTime >= DoubleClicDelay) {
				m_State = State.Idle;
			}
			break;

		case State.Down:
		case State.SecondDown:
		case State.LongDown:
			if (!held) {
				if (m_State == State.Down) {
					m_State = State.AfterFirstUp;
					m_UpTime = now;
					Emit(Type.Clic, mouse);
				} else if (m_State == State.SecondDown) {
					m_State = State.Idle;
					Emit(Type.DoubleClic, mouse);
				} else {
					m_State = State.Idle;
				}
			} else if (IsFar(mouse, m_MouseStartPos, m_DragDistPix)) {
				m_State = State.Drag;
				Emit(Type.DragStart, mouse);
			} else if (m_State != State.LongDown && now - m_DownTime >= LongClicDelay) {
				m_State = State.LongDown;
				Emit(Type.LongClic, mouse);
			}
			break;

		case State.Drag:
			// DragMove goes out every frame of the drag, so snapping rules can ease the card in
			// while the finger rests.
			if (!held) {
				m_State = State.Idle;
				Emit(Type.DragEnd, mouse);
			} else {
				Emit(Type.DragMove, mouse);
			}
			break;
		}
	}

	private static bool IsFar(Vector2 _A, Vector2 _B, float _Dist) {
		return Mathf.Abs(_A.x - _B.x) > _Dist || Mathf.Abs(_A.y - _B.y) > _Dist;
	}

	private void Emit(Type _Type, Vector2 _Mouse) {
		Evt e = new Evt();
		e.m_Type = _Type;
		e.m_State = m_State;
		e.m_MousePos = _Mouse;
		e.m_MouseStartPos = m_MouseStartPos;
		e.m_Pos = GUIUtil.AdaptScreenToIpad(_Mouse);
		e.m_StartPos = GUIUtil.AdaptScreenToIpad(m_MouseStartPos);
		e.m_Time = Time.time;
		m_CurrentEvt = e;
		m_DoEmit = true;
		DebugMgr.RegisterTouch(e);
	}
}
