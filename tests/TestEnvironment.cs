/*
 * The constructor creates the folders and writes AW.config, which names the history database, and
 * System.config, which names the work and temp folders. It then starts the module in the container
 * and opens the history. History rows are inserted with raw SQL through Execute and read back
 * through WorkflowHistoryDataAccess. Dispose clears the SQLite pools before deleting the whole
 * folder, so pooled connections do not keep the database file open.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Unity;
using Zensaro.WorkflowFramework;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo.Tests
{
    /// <summary>
    /// A temporary folder with the two configuration files, a work folder, a temp folder and a
    /// history database, and a Unity container in which the module has started.
    /// </summary>
    internal sealed class TestEnvironment : IDisposable
    {
        #region Fields
        /// <summary>
        /// Dates are stored as text in this format. The millisecond part lets an exact submit-date
        /// lookup tell apart rows one millisecond apart.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// A new GUID per instance gives each test its own folder. The "N" format drops the
        /// hyphens.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly string WorkFolder;
        public readonly string TempFolder;
        public readonly string HistoryFile;
        public readonly string AWConfigFile;
        public readonly string SystemConfigFile;
        public readonly IUnityContainer Container = new UnityContainer();
        #endregion

        #region Constructors
        /// <summary>
        /// supportedVersions becomes AWConfigSchemaVersion; tests pass a comma list such as
        /// "1.0,2.0" to support several schema versions.
        /// </summary>
        public TestEnvironment(string supportedVersions = "2.0")
        {
            WorkFolder = CreateFolder(Folder, "work");
            TempFolder = CreateFolder(Folder, "temp");
            HistoryFile = Path.Combine(Folder, "WorkflowHistory.db");
            AWConfigFile = WriteConfiguration("AW.config", "AWConfigSchemaVersion", supportedVersions,
                "WorkflowRetentionDays", "30", "WorkflowHistoryDBPath", HistoryFile);
            SystemConfigFile = WriteConfiguration("System.config", "LocalWorkFolder", WorkFolder, "TempPath", TempFolder);
            // Both configuration files exist before the module is initialized, and the history is
            // opened only afterwards.
            new AnalysisSetupWorkflowInfoModule(Container).Initialize();
            // Opening the history creates its table, so AddHistoryRow can insert rows straight
            // away; the returned object is not kept.
            OpenHistory();
        }
        #endregion

        #region Methods
        public static string CreateFolder(string parent, string name)
        {
            return Directory.CreateDirectory(Path.Combine(parent, name)).FullName;
        }

        public string WriteFile(string name, params string[] lines)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// A configuration file whose appSettings hold the given keys and values, in turn.
        /// </summary>
        public string WriteConfiguration(string name, params string[] keysAndValues)
        {
            var settings = new List<string> { "<configuration>", "<appSettings>" };
            // Keys and values are read in pairs. An odd count throws on the last key, because it
            // has no value after it.
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                settings.Add(string.Format("<add key=\"{0}\" value=\"{1}\" />", keysAndValues[i], keysAndValues[i + 1]));
            }
            settings.Add("</appSettings>");
            settings.Add("</configuration>");
            return WriteFile(name, settings.ToArray());
        }

        /// <summary>
        /// The history database, with its table made.
        /// </summary>
        public IWorkflowHistoryDataAccess OpenHistory()
        {
            var history = new WorkflowHistoryDataAccess();
            var parameters = new NameValueCollection();
            // The database path is passed under the column-name key that the data access reads in
            // Initialize.
            parameters.Add(DBWorkflowResource.DBNVColumnName, HistoryFile);
            history.Initialize(parameters);
            return history;
        }

        /// <summary>
        /// Adds a history row as the workflow creation manager writes it.
        /// </summary>
        public void AddHistoryRow(DateTime submitDate, string name, string version, string status,
            string workflowPath = null, string deleteParamFile = null, DateTime? retentionDate = null)
        {
            // Derived columns follow the name: name "A" gets display name "Display A", source
            // files "A1.CEL|A2.CEL" and result file "A.txt". The description is the status plus "
            // run". Null arguments are stored as SQL NULL.
            Execute(HistoryFile, "INSERT INTO WorkflowHistory (SubmitDate, WorkflowName, WorkflowDisplayName, SchemaVersion, " +
                "StatusValue, StatusDescription, WorkflowPath, DeleteWorkflowParamFile, Sourcefiles, Resultfiles, RetentionDate) " +
                "VALUES (@submitDate, @name, @displayName, @version, @status, @description, @workflowPath, @deleteParamFile, " +
                "@sourcefiles, @resultfiles, @retentionDate)",
                "@submitDate", submitDate.ToString(DateFormat), "@name", name, "@displayName", "Display " + name,
                "@version", version, "@status", status, "@description", status + " run", "@workflowPath", workflowPath,
                "@deleteParamFile", deleteParamFile, "@sourcefiles", name + "1.CEL|" + name + "2.CEL", "@resultfiles", name + ".txt",
                "@retentionDate", retentionDate.HasValue ? retentionDate.Value.ToString(DateFormat) : null);
        }

        /// <summary>
        /// The workflow names of the history's rows, in submit order.
        /// </summary>
        public List<string> HistoryNames()
        {
            // A 3650-day window covers every row the tests add, so the list holds all rows,
            // ordered as the data access returns them.
            return OpenHistory().GetWorkflowBySubmitDate(3650).Select(item => item.WorkflowName).ToList();
        }

        /// <summary>
        /// Runs SQL on a SQLite file, with the given parameter names and values in turn, and
        /// returns the first value it selects.
        /// </summary>
        public static object Execute(string databaseFile, string sql, params object[] namesAndValues)
        {
            using (var connection = new SqliteConnection("Data Source=" + databaseFile))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < namesAndValues.Length; i += 2)
                {
                    // A null value becomes DBNull.Value, so the column is stored as SQL NULL.
                    command.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1] ?? DBNull.Value);
                }
                // For an INSERT, nothing is selected and the result is null.
                return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            // Clearing the pools closes pooled connections before the database file is deleted.
            SqliteConnection.ClearAllPools();
            // Deletes recursively, including the database and both configuration files.
            Directory.Delete(Folder, true);
        }
        #endregion
    }
}
