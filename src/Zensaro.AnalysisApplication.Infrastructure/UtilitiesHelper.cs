using System.Configuration;
using System.Diagnostics;
using Zensaro.Common.Data.Configurations;

namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// Reads the settings under appSettings of the AW configuration file and the system
    /// configuration file.
    /// </summary>
    public static class UtilitiesHelper
    {
        #region Configuration keys
        private const string WorkflowDBPathKey = "WorkflowHistoryDBPath";
        private const string LocalWorkFolderKey = "LocalWorkFolder";
        private const string TempPathKey = "TempPath";
        private const string DownloadToolProcessNameKey = "DownloadToolProcessName";
        #endregion

        #region Methods
        /// <summary>
        /// The value of the key in the file's appSettings, or null when the key is missing.
        /// </summary>
        public static string GetAnalysisAppConfigrationByKey(string configurationFile, string key)
        {
            KeyValueConfigurationElement setting = ConfigurationAccess.GetConfigurationInstance(configurationFile, false).AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }

        /// <summary>
        /// The workflow history database's path, from the AW configuration.
        /// </summary>
        public static string GetConfigWorkflowDBPath(string awConfigurationFile)
        {
            return GetAnalysisAppConfigrationByKey(awConfigurationFile, WorkflowDBPathKey);
        }

        /// <summary>
        /// The folder that holds the workflows' work folders, from the system configuration.
        /// </summary>
        public static string GetgLocalWorkFolder(string systemConfigurationFile)
        {
            return GetAnalysisAppConfigrationByKey(systemConfigurationFile, LocalWorkFolderKey);
        }

        /// <summary>
        /// The folder that holds the workflows' temporary folders, from the system configuration.
        /// </summary>
        public static string GetConfigTempPath(string systemConfigurationFile)
        {
            return GetAnalysisAppConfigrationByKey(systemConfigurationFile, TempPathKey);
        }

        /// <summary>
        /// True when a process runs now under the download tool's name from the system configuration.
        /// </summary>
        public static bool DownloadToolIsRunning(string systemConfigurationFile)
        {
            string processName = GetAnalysisAppConfigrationByKey(systemConfigurationFile, DownloadToolProcessNameKey);
            return !string.IsNullOrEmpty(processName) && Process.GetProcessesByName(processName).Length > 0;
        }
        #endregion
    }
}
