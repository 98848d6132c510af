using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The history of the submitted workflows.
    /// </summary>
    public interface IWorkflowHistoryDataAccess
    {
        /// <summary>
        /// Opens the database whose path is under DBWorkflowResource.DBNVColumnName.
        /// </summary>
        void Initialize(NameValueCollection parameters);

        /// <summary>
        /// The run submitted at that date, or null.
        /// </summary>
        WorkflowItem GetWorkflowBySubmitDate(DateTime submitDate);

        /// <summary>
        /// The runs submitted in the last days, oldest first.
        /// </summary>
        List<WorkflowItem> GetWorkflowBySubmitDate(int days);

        /// <summary>
        /// The runs whose retention date is more than the days old.
        /// </summary>
        List<WorkflowItem> GetWorkflowByDeleteDate(int days);

        void RemoveWorkflow(DateTime submitDate);

        /// <summary>
        /// Removes the runs whose delete-parameter file is the given path.
        /// </summary>
        void RemoveWorkflow(string deleteWorkflowParamFile);

        /// <summary>
        /// Sets the retention date of the run submitted at the item's submit date to now.
        /// </summary>
        void UpdateWorkflowDate(WorkflowItem workflowItem);
    }
}
