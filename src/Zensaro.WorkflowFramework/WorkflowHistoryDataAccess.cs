/*
 * Keeps one row per submitted workflow run in a SQLite table and maps rows to WorkflowItem.
 * Initialize builds the connection string and creates the table, and it must come first because
 * every other member uses that string. Each query goes through Select, which appends a WHERE
 * clause to the fixed column list and turns rows into items with ReadWorkflow. Dates go in and
 * come out as fixed-format invariant text, so comparing them as strings in SQL follows time order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The workflow history in a SQLite file. A row holds a run, the configuration schema version
    /// it was made under and its retention date, which is the submit date while it is null.
    /// </summary>
    public class WorkflowHistoryDataAccess : IWorkflowHistoryDataAccess
    {
        #region Constants
        /// <summary>
        /// How the dates are written in the database.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// Stands between the paths of a file list.
        /// </summary>
        private const char FileSeparator = '|';

        /// <summary>
        /// IF NOT EXISTS leaves an existing table and its rows untouched when Initialize runs on a
        /// history file that is already in use.
        /// </summary>
        private const string CreateTable = "CREATE TABLE IF NOT EXISTS WorkflowHistory (SubmitDate TEXT NOT NULL, " +
            "WorkflowID TEXT, ApplicationID TEXT, WorkflowName TEXT, WorkflowDisplayName TEXT, WorkflowPath TEXT, " +
            "DeleteWorkflowParamFile TEXT, ArrayType TEXT, AnalysisType TEXT, AnalysisTypeDescription TEXT, " +
            "StatusValue TEXT, StatusDescription TEXT, Sourcefiles TEXT, Resultfiles TEXT, SchemaVersion TEXT, RetentionDate TEXT)";

        /// <summary>
        /// ReadWorkflow reads these columns by position, 0 to 13, so their order here and there
        /// must change together. SchemaVersion and RetentionDate appear only in WHERE clauses, and
        /// the trailing space lets a condition be appended directly.
        /// </summary>
        private const string SelectWorkflow = "SELECT SubmitDate, WorkflowID, ApplicationID, WorkflowName, WorkflowDisplayName, " +
            "WorkflowPath, DeleteWorkflowParamFile, ArrayType, AnalysisType, AnalysisTypeDescription, StatusValue, " +
            "StatusDescription, Sourcefiles, Resultfiles FROM WorkflowHistory ";
        #endregion

        #region Fields
        private string m_ConnectionString;
        #endregion

        #region IWorkflowHistoryDataAccess Members
        public void Initialize(NameValueCollection parameters)
        {
            m_ConnectionString = new SqliteConnectionStringBuilder { DataSource = parameters[DBWorkflowResource.DBNVColumnName] }.ToString();
            SQLiteHelper.Execute(m_ConnectionString, CreateTable);
        }

        public WorkflowItem GetWorkflowBySubmitDate(DateTime submitDate)
        {
            // Equality on the text holds because both sides pass through DateParameter: a time of
            // 09:15:30.1234 is stored as ...30.123, and the same DateTime formats to the same
            // text. FirstOrDefault gives null when no row matches.
            return Select("WHERE SubmitDate = @submitDate", DateParameter("@submitDate", submitDate)).FirstOrDefault();
        }

        public List<WorkflowItem> GetWorkflowBySubmitDate(int days)
        {
            // The text is fixed-width with the largest unit first, so >= on strings is a time
            // comparison. With days 7 the bound is the current local time less seven days, and a
            // run at exactly that millisecond is included.
            return Select("WHERE SubmitDate >= @since ORDER BY SubmitDate", DateParameter("@since", DateTime.Now.AddDays(-days)));
        }

        public List<WorkflowItem> GetWorkflowByDeleteDate(int days)
        {
            // A run never passed to UpdateWorkflowDate has a null RetentionDate and is aged from
            // its submit date. The comparison is strict, so a run exactly days old is not
            // returned.
            return Select("WHERE COALESCE(RetentionDate, SubmitDate) < @before ORDER BY SubmitDate", DateParameter("@before", DateTime.Now.AddDays(-days)));
        }

        public void RemoveWorkflow(DateTime submitDate)
        {
            SQLiteHelper.Execute(m_ConnectionString, "DELETE FROM WorkflowHistory WHERE SubmitDate = @submitDate", DateParameter("@submitDate", submitDate));
        }

        public void RemoveWorkflow(string deleteWorkflowParamFile)
        {
            SQLiteHelper.Execute(m_ConnectionString, "DELETE FROM WorkflowHistory WHERE DeleteWorkflowParamFile = @file", new SqliteParameter("@file", deleteWorkflowParamFile));
        }

        public void UpdateWorkflowDate(WorkflowItem workflowItem)
        {
            // Setting RetentionDate to now restarts the age that GetWorkflowByDeleteDate measures.
            // Every row sharing the item's submit date is updated.
            SQLiteHelper.Execute(m_ConnectionString, "UPDATE WorkflowHistory SET RetentionDate = @now WHERE SubmitDate = @submitDate",
                DateParameter("@now", DateTime.Now), DateParameter("@submitDate", workflowItem.SubmitDate));
        }
        #endregion

        #region Methods
        /// <summary>
        /// The runs whose schema version is none of the given ones; a run without a version counts
        /// as having the empty version.
        /// </summary>
        internal List<WorkflowItem> GetWorkflowByVersionNotIn(IList<string> versions)
        {
            // Each version becomes its own parameter, @version0, @version1 and so on, so the
            // values are never written into the SQL text.
            SqliteParameter[] parameters = versions.Select((version, i) => new SqliteParameter("@version" + i, version)).ToArray();
            string names = string.Join(", ", parameters.Select(parameter => parameter.ParameterName));
            // Without COALESCE, a null SchemaVersion would make NOT IN yield null and the row
            // would drop out. As the empty string, it is returned unless the list holds an empty
            // string.
            return Select("WHERE COALESCE(SchemaVersion, '') NOT IN (" + names + ") ORDER BY SubmitDate", parameters);
        }

        private List<WorkflowItem> Select(string condition, params SqliteParameter[] parameters)
        {
            return SQLiteHelper.Read(m_ConnectionString, SelectWorkflow + condition, ReadWorkflow, parameters);
        }

        private static SqliteParameter DateParameter(string name, DateTime date)
        {
            // Invariant culture keeps the digits and separators the same on any machine, so
            // written text and looked-up text agree.
            return new SqliteParameter(name, date.ToString(DateFormat, CultureInfo.InvariantCulture));
        }

        private static WorkflowItem ReadWorkflow(SqliteDataReader reader)
        {
            // SubmitDate is read with GetString and ParseExact, so text in another format throws.
            // The other columns use as string, which turns a database null into null.
            var item = new WorkflowItem
            {
                SubmitDate = DateTime.ParseExact(reader.GetString(0), DateFormat, CultureInfo.InvariantCulture),
                WorkflowID = reader[1] as string,
                ApplicationID = reader[2] as string,
                WorkflowName = reader[3] as string,
                WorkflowDisplayName = reader[4] as string,
                WorkflowPath = reader[5] as string,
                DeleteWorkflowParamFile = reader[6] as string,
                ArrayType = reader[7] as string,
                AnalysisType = reader[8] as string,
                AnalysisTypeDescription = reader[9] as string,
                Sourcefiles = SplitFiles(reader[12] as string),
                Resultfiles = SplitFiles(reader[13] as string)
            };
            // A null status leaves WorkflowStatus null. Otherwise the name is parsed ignoring
            // case, and an unknown name throws.
            string statusValue = reader[10] as string;
            if (statusValue != null)
            {
                item.WorkflowStatus = new WorkflowStatus
                {
                    StatusValue = (ExecutionStatus)Enum.Parse(typeof(ExecutionStatus), statusValue, true),
                    StatusDescription = reader[11] as string
                };
            }
            return item;
        }

        private static List<string> SplitFiles(string files)
        {
            // Null or empty gives an empty list, so callers can enumerate without a null check;
            // "a.CEL|b.CEL" gives two entries.
            return string.IsNullOrEmpty(files) ? new List<string>() : files.Split(FileSeparator).ToList();
        }
        #endregion
    }
}
