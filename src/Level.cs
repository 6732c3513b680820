/// <summary>
/// An `enum` of log `Level`s similar to the `Level` enum in log4net.
/// </summary>
public enum Level
{
    
    Debug,
    Info,
    Warning,
    Error,
    /// <summary>
    /// Values run from 0 for Debug to 4 for None, so None ranks above every real level.
    /// </summary>
    None

}
