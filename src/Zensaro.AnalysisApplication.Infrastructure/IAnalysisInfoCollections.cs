/*
 * Contract for the dashboard's run list: an observable collection of IAnalysisInfo that views can
 * bind to, calls to add, update and remove runs, a separate log of status texts, and queries for
 * result files and unsuccessful runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// The dashboard's list of workflow runs and its status log.
    /// </summary>
    public interface IAnalysisInfoCollections
    {
        int DaysRetain { get; set; }

        ObservableCollection<IAnalysisInfo> Collection { get; }

        bool AppendAnalysisInfo(IAnalysisInfo analysisInfo);

        void RemoveAnalysisInfo(Guid ModuleID);

        void AppendStatus(string status);

        ObservableCollection<string> GetAllStatusInfo();

        List<string> GetInProcessResultFiles();

        bool SetAnalysisInfo(IAnalysisInfo analysisInfo);

        List<string> GetWorkflowUnSuccessful();
    }
}
