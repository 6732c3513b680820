/// <summary>
/// Hands out the loggers, one per calling class. It needs no engine, so field initialisers and
/// constructors may call it.
/// </summary>
public class LogManager {
	public static Logger getLogger(System.Type _Type, Level _Level) {
		return new Logger(_Type.Name, _Level);
	}
}
