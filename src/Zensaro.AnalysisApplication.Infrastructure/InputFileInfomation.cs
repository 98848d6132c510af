namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// One input file of a workflow run.
    /// </summary>
    public class InputFileInfomation
    {
        public string CelFileName { get; set; }
    }
}
