namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// Names the module that shows the results of an analysis type.
    /// </summary>
    public interface IWorkflowViewResult
    {
        string GetResultModuleByAnalysisType(string analysisType);
    }
}
