/*
 * Maps an analysis type name to the result module that displays it, by exact, case-sensitive
 * match. The nine single-sample and pair types share QCResultsModule2, CytoTrio uses
 * ViewTextResultsFile, and any other value, including null, returns null.
 */
using Zensaro.AnalysisApplication.Infrastructure;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo
{
    public class WorkflowViewResult : IWorkflowViewResult
    {
        public string GetResultModuleByAnalysisType(string analysisType)
        {
            switch (analysisType)
            {
                case "CytoDxSingleSample":
                case "CytoSingleSample":
                case "OncoSingleSampleModule":
                case "OncoSingleSamplePairModule":
                case "OncoFFPESingleSampleModule":
                case "OncoFFPESingleSamplePairModule":
                case "OncoCNV_SingleSamplePairModule":
                case "OncoCNV_FFPESingleSampleModule":
                case "OncoCNV_SingleSampleModule":
                    return "QCResultsModule2";
                case "CytoTrio":
                    return "ViewTextResultsFile";
                default:
                    return null;
            }
        }
    }
}
