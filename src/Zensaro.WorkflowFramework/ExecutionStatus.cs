namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The states of a workflow and of its jobs.
    /// </summary>
    public enum ExecutionStatus
    {
        None,
        Created,
        Waiting,
        Running,
        In_Progress,
        Paused,
        Completed,
        Successful,
        IncompleteFiles,
        Failed,
        Cancelling,
        Cancelled,
        CancelComplete,
        Deleted,
        ToDelete,
        Terminated
    }

    /// <summary>
    /// A state and the text that tells of it.
    /// </summary>
    public class Status
    {
        public ExecutionStatus StatusValue { get; set; }
        public string StatusDescription { get; set; }
    }

    /// <summary>
    /// The state of a whole workflow.
    /// </summary>
    public class WorkflowStatus : Status
    {
    }
}
