/*
 * Reads and updates one workflow's SQLite file through SQLiteHelper, which is handed the
 * connection string built in Initialize on each call. Initialize has to run first; until then the
 * connection string is null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The database of one workflow, a SQLite file at the workflow's script path that the workflow
    /// creation manager writes. Its tables: Workflow (WorkflowID, AppID, StatusValue,
    /// StatusDescription), Job (JobID, WorkflowID, AppID, JobOrder, NumSteps, StepsPerSourceFile,
    /// Rate, StatusValue) and WorkflowFile (FilePath, FileType: Source or Result).
    /// </summary>
    public class DBWorkflowDataAccess : IWorkflowDataAccess
    {
        #region Fields
        private string m_ConnectionString;
        #endregion

        #region IWorkflowDataAccess Members
        /// <summary>
        /// A missing file is not created: the calls that follow fail, except GetJobProgress.
        /// </summary>
        public void Initialize(NameValueCollection parameters)
        {
            // ReadWrite mode, unlike ReadWriteCreate, makes opening fail on a missing file instead
            // of creating an empty database.
            m_ConnectionString = new SqliteConnectionStringBuilder
            {
                DataSource = parameters[DBWorkflowResource.DBNVColumnName],
                Mode = SqliteOpenMode.ReadWrite
            }.ToString();
        }

        /// <summary>
        /// Leaves the dictionary null when the workflow file is gone.
        /// </summary>
        public void GetJobProgress(out Dictionary<string, JobProgress> jobProgress)
        {
            // The path is recovered by parsing the stored connection string back, so the check
            // tests the same file the query would open.
            if (!File.Exists(new SqliteConnectionStringBuilder(m_ConnectionString).DataSource))
            {
                jobProgress = null;
                return;
            }
            // Rows come sorted by JobOrder and are keyed by JobID; two rows with the same JobID
            // make ToDictionary throw. Unlike CanResumeWorkflow, this query reads every job in the
            // file, whatever its workflow or application ID.
            jobProgress = SQLiteHelper.Read(m_ConnectionString,
                "SELECT JobID, JobOrder, NumSteps, StepsPerSourceFile, Rate FROM Job ORDER BY JobOrder",
                reader => new KeyValuePair<string, JobProgress>(reader.GetString(0), new JobProgress
                {
                    JobOrder = reader.GetInt32(1),
                    NumSteps = reader.GetInt32(2),
                    StepsPerSourceFile = reader.GetInt32(3),
                    Rate = reader.GetFloat(4)
                })).ToDictionary(job => job.Key, job => job.Value);
        }

        public void GetSourcefiles(out List<string> sourcefiles)
        {
            sourcefiles = GetFiles("Source");
        }

        /// <summary>
        /// Despite ref, the incoming list is replaced, not appended to.
        /// </summary>
        public void GetResultfiles(ref List<string> resultfiles)
        {
            resultfiles = GetFiles("Result");
        }

        public void UpdateWorkflowStatus(string workflowID, string appID, WorkflowStatus status)
        {
            // The status is stored as the enum member's name, such as Running, and a null
            // description becomes SQL NULL.
            SQLiteHelper.Execute(m_ConnectionString,
                "UPDATE Workflow SET StatusValue = @statusValue, StatusDescription = @statusDescription WHERE WorkflowID = @workflowID AND AppID = @appID",
                new SqliteParameter("@statusValue", status.StatusValue.ToString()),
                new SqliteParameter("@statusDescription", (object)status.StatusDescription ?? DBNull.Value),
                new SqliteParameter("@workflowID", workflowID),
                new SqliteParameter("@appID", appID));
        }

        public bool CanResumeWorkflow(string workflowID, string appID)
        {
            // IS NOT, unlike !=, also counts jobs whose StatusValue is NULL. For example, three
            // jobs marked Completed, Completed and Paused give a count of 1, so the result is
            // true; three Completed jobs give 0 and false.
            return SQLiteHelper.Read(m_ConnectionString,
                "SELECT COUNT(*) FROM Job WHERE WorkflowID = @workflowID AND AppID = @appID AND StatusValue IS NOT @completed",
                reader => reader.GetInt64(0),
                new SqliteParameter("@workflowID", workflowID),
                new SqliteParameter("@appID", appID),
                new SqliteParameter("@completed", ExecutionStatus.Completed.ToString())).Single() > 0;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Files come back in rowid order, including rows from any workflow stored in the file.
        /// </summary>
        private List<string> GetFiles(string fileType)
        {
            return SQLiteHelper.Read(m_ConnectionString, "SELECT FilePath FROM WorkflowFile WHERE FileType = @fileType ORDER BY rowid",
                reader => reader.GetString(0), new SqliteParameter("@fileType", fileType));
        }
        #endregion
    }
}
