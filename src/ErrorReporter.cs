using UnityEngine;

/// <summary>
/// Catches the exceptions the engine logs and hands each to the debug overlay. ScIntro creates it
/// before anything else, so that no exception of the game goes unseen.
/// </summary>
public class ErrorReporter {
	static ErrorReporter m_Instance;

	ErrorReporter() {
		Application.RegisterLogCallback(OnLog);
	}

	public static ErrorReporter GetInstance() {
		if (m_Instance == null) {
			m_Instance = new ErrorReporter();
		}
		return m_Instance;
	}

	void OnLog(string _Condition, string _StackTrace, LogType _Type) {
		if (_Type == LogType.Exception) {
			DebugMgr.NotifyLastExceptionAsString(_Condition + "\n" + _StackTrace);
		}
	}
}
