using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Checks on the saved workflows.
    /// </summary>
    public static class WorkflowUtilities
    {
        /// <summary>
        /// Each run of the history whose configuration schema version is not in the list, paired
        /// with whether its workflow file still exists.
        /// </summary>
        public static List<KeyValuePair<WorkflowItem, bool>> GetNonSupportedWorkflows(string workflowHistoryFile, List<string> supportedVersions)
        {
            var historyDataAccess = new WorkflowHistoryDataAccess();
            var parameters = new NameValueCollection();
            parameters.Add(DBWorkflowResource.DBNVColumnName, workflowHistoryFile);
            historyDataAccess.Initialize(parameters);
            return historyDataAccess.GetWorkflowByVersionNotIn(supportedVersions)
                .Select(item => new KeyValuePair<WorkflowItem, bool>(item, File.Exists(item.WorkflowPath)))
                .ToList();
        }
    }
}
