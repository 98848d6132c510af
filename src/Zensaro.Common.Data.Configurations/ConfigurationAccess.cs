using System.Collections.Generic;
using System.Configuration;

namespace Zensaro.Common.Data.Configurations
{
    /// <summary>
    /// Opens the application's configuration files and keeps one instance of each.
    /// </summary>
    public static class ConfigurationAccess
    {
        #region Fields
        private static readonly Dictionary<string, Configuration> m_Configurations = new Dictionary<string, Configuration>();
        #endregion

        #region Methods
        /// <summary>
        /// Returns the configuration held in the file, opened on the first call and again when
        /// reload is true.
        /// </summary>
        public static Configuration GetConfigurationInstance(string configurationFile, bool reload)
        {
            lock (m_Configurations)
            {
                Configuration configuration;
                if (reload || !m_Configurations.TryGetValue(configurationFile, out configuration))
                {
                    var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = configurationFile };
                    configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                    m_Configurations[configurationFile] = configuration;
                }
                return configuration;
            }
        }
        #endregion
    }
}
