namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// What the workflow creation manager tells of the workflow it created.
    /// </summary>
    public interface IAnalysisWorkflowData
    {
        string WorkflowId { get; set; }
        string WorkflowScript { get; set; }
        string WorkflowShortName { get; set; }
        string WorkflowDisplayName { get; set; }
    }

    public class AnalysisWorkflowData : IAnalysisWorkflowData
    {
        public string WorkflowId { get; set; }
        public string WorkflowScript { get; set; }
        public string WorkflowShortName { get; set; }
        public string WorkflowDisplayName { get; set; }
    }
}
