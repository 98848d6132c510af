namespace Utilities
{
    /// <summary>
    /// Names, keys and formats shared by the application's modules.
    /// </summary>
    public static class IxmelorResource
    {
        #region DIContainer names
        public const string TextLoggerKey = "TextLogger";
        public const string IJobCancelWorkflow = "JobCancelWorkflow";
        public const string SQLiteDBKey = "SQLiteDB";
        public const string IWorkflowHistoryDataAccessMapName = "WorkflowHistoryDataAccess";
        public const string ProgressView = "ProgressView";
        #endregion

        #region Configuration keys
        /// <summary>
        /// The supported configuration schema versions, comma-separated.
        /// </summary>
        public const string AWConfigSchemaVersion = "AWConfigSchemaVersion";
        public const string ConfigWorkflowRetentionDaysKey = "WorkflowRetentionDays";
        #endregion

        #region Texts and formats
        /// <summary>
        /// {0} method, {1} message, {2} source, {3} stack trace.
        /// </summary>
        public const string LogFormat = "{0}: {1} (source: {2})\n{3}";
        public const string WorkflowStarting = "Starting the workflow...";
        public const string CelFileExt = ".CEL";
        public const string Logextension = "log";
        public const string Errorsextension = "err";
        /// <summary>
        /// How a submit date is written after the workflow name in a work folder's name.
        /// </summary>
        public const string TimestampFormat = "_yyyyMMdd_HHmmss";
        #endregion
    }
}
