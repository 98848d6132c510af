using System;
using System.IO;

namespace Zensaro.Core.Common
{
    /// <summary>
    /// Appends each entry to a log file as one line: time, category, severity and message.
    /// </summary>
    public class TextLogger : ILogger
    {
        #region Fields
        private readonly string m_LogFile;
        private readonly object m_Lock = new object();
        #endregion

        #region Constructors
        public TextLogger(string logFile)
        {
            m_LogFile = logFile;
        }
        #endregion

        #region ILogger Members
        public void Write(string message, Category category, Severity severity)
        {
            string line = string.Format("{0}\t{1}\t{2}\t{3}{4}", UtilityHelper.DateTimeWithMillieconds(), category, severity, message, Environment.NewLine);
            // Writers on several threads share one file.
            lock (m_Lock)
            {
                File.AppendAllText(m_LogFile, line);
            }
        }
        #endregion
    }
}
