/// <summary>
/// A log4net-like logger. Messages below its level are dropped; the others go out through
/// UnityEngine.Debug, errors as errors.
/// </summary>
public class Logger {
	private string m_Name;
	private Level m_Level;

	public Logger(string _Name, Level _Level) {
		m_Name = _Name;
		m_Level = _Level;
	}
	public void SetLevel(Level _Level) {
		m_Level = _Level;
	}
	public void Debug(string _Format, params object[] _Args) {
		Log(Level.Debug, _Format, _Args);
	}
	public void Info(string _Format, params object[] _Args) {
		Log(Level.Info, _Format, _Args);
	}
	public void Error(string _Format, params object[] _Args) {
		Log(Level.Error, _Format, _Args);
	}
	private void Log(Level _Level, string _Format, object[] _Args) {
		if (_Level < m_Level) {
			return;
		}
		string msg = m_Name + ": " + string.Format(_Format, _Args);
		if (_Level == Level.Error) {
			UnityEngine.Debug.LogError(msg);
		} else {
			UnityEngine.Debug.Log(msg);
		}
	}
}
