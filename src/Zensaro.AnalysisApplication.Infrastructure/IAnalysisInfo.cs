/*
 * Contract for one dashboard run: read-only identity, module information and progress state, plus
 * calls to submit it, execute it and check whether it can resume.
 */
using System;

namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// One workflow run shown on the dashboard.
    /// </summary>
    public interface IAnalysisInfo
    {
        Guid ModuleID { get; }

        AnalysisModuleInfo ModuleInfo { get; }

        AnalysisDetails ProcessInfo { get; }

        bool LoadFromHistory { get; set; }

        IAnalysisInfo New();

        bool SubmitWorkflow();

        void ExecuteWorkflow();

        bool WorkflowCanResume(string workflowID, string appID);

        void SetViewLogStatus();
    }
}
