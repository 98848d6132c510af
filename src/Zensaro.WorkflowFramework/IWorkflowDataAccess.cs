using System.Collections.Generic;
using System.Collections.Specialized;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The database of one workflow: its jobs, its files and its status.
    /// </summary>
    public interface IWorkflowDataAccess
    {
        /// <summary>
        /// Opens the database whose path is under DBWorkflowResource.DBNVColumnName.
        /// </summary>
        void Initialize(NameValueCollection parameters);

        /// <summary>
        /// The progress figures of each job, by job ID, in job order.
        /// </summary>
        void GetJobProgress(out Dictionary<string, JobProgress> jobProgress);

        void GetSourcefiles(out List<string> sourcefiles);

        void GetResultfiles(ref List<string> resultfiles);

        void UpdateWorkflowStatus(string workflowID, string appID, WorkflowStatus status);

        /// <summary>
        /// True when the workflow has a job that has not completed.
        /// </summary>
        bool CanResumeWorkflow(string workflowID, string appID);
    }
}
