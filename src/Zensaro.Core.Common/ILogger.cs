namespace Zensaro.Core.Common
{
    /// <summary>
    /// Kind of a log entry.
    /// </summary>
    public enum Category
    {
        Info,
        Information,
        Debug,
        Exception
    }

    /// <summary>
    /// Weight of a log entry.
    /// </summary>
    public enum Severity
    {
        Informational,
        Debug,
        Error
    }

    /// <summary>
    /// Writes the application's log entries.
    /// </summary>
    public interface ILogger
    {
        void Write(string message, Category category, Severity severity);
    }
}
