using System;
using System.IO;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The job a cancel runs for.
    /// </summary>
    public class Job
    {
        public string WorkflowID { get; set; }
        public string AppID { get; set; }
        /// <summary>
        /// The delete-parameter file.
        /// </summary>
        public string JobParams { get; set; }
    }

    public class CancelJobEventArgs : EventArgs
    {
        public Status Status { get; set; }
        public string JobParams { get; set; }
    }

    public delegate void CancelJobStatusChangedHandler(object sender, CancelJobEventArgs jobEventArgs);

    /// <summary>
    /// Cancels a workflow by deleting what its delete-parameter file lists.
    /// </summary>
    public interface IJobCancelWorkflow
    {
        event CancelJobStatusChangedHandler JobStatusChanged;

        void ExecuteJob(Job job);
    }

    public class JobCancelWorkflow : IJobCancelWorkflow
    {
        public event CancelJobStatusChangedHandler JobStatusChanged;

        /// <summary>
        /// Reads the delete-parameter file named by JobParams, one path a line, deletes each listed
        /// folder or file that exists, then reports Deleted and then CancelComplete.
        /// </summary>
        public void ExecuteJob(Job job)
        {
            foreach (string path in File.ReadAllLines(job.JobParams))
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            OnJobStatusChanged(ExecutionStatus.Deleted, job.JobParams);
            OnJobStatusChanged(ExecutionStatus.CancelComplete, job.JobParams);
        }

        private void OnJobStatusChanged(ExecutionStatus status, string jobParams)
        {
            CancelJobStatusChangedHandler handler = JobStatusChanged;
            if (handler != null)
            {
                handler(this, new CancelJobEventArgs { Status = new Status { StatusValue = status }, JobParams = jobParams });
            }
        }
    }
}
