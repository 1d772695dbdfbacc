namespace TELRELIN.Debug.Loggers
{
    /// <summary>
    /// Where the Logger writes: each method receives one finished line (already formatted and
    /// stamped with the date and time).
    /// </summary>
    public interface ILogTarget
    {
        void Notice(string message);
        void Warning(string message);
        void Error(string message);
    }
}
