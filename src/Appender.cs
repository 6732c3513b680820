/// <summary>
/// A <code>log4net</code> <code>Appender</code>-like Interface for logging.
/// 
/// Is currently only suited for logging to remote systems (e.g. a log server)
/// as it is used by the Dato Logger.
/// </summary>
public interface Appender
{

    /// <summary>
    /// Logs a given message as `info`.
    /// </summary>
    /// <param name="Message">The message to log.</param>
    void Log(string Message);

}
