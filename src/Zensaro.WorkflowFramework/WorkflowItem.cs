using System;
using System.Collections.Generic;
using Utilities;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// A workflow run as the history database holds it.
    /// </summary>
    public class WorkflowItem
    {
        public DateTime SubmitDate { get; set; }
        public string WorkflowID { get; set; }
        public string ApplicationID { get; set; }
        public string WorkflowName { get; set; }
        public string WorkflowDisplayName { get; set; }
        /// <summary>
        /// The workflow's script, which is also its database.
        /// </summary>
        public string WorkflowPath { get; set; }
        /// <summary>
        /// The file that lists what the cancel job deletes, one path a line.
        /// </summary>
        public string DeleteWorkflowParamFile { get; set; }
        public string ArrayType { get; set; }
        public string AnalysisType { get; set; }
        public string AnalysisTypeDescription { get; set; }
        /// <summary>
        /// Null when the history holds no status.
        /// </summary>
        public Status WorkflowStatus { get; set; }
        public List<string> Sourcefiles { get; set; }
        public List<string> Resultfiles { get; set; }

        /// <summary>
        /// The name of the run's work and temp folders: the workflow name followed by the submit date.
        /// </summary>
        public string WorkflowShortName
        {
            get { return WorkflowName + SubmitDate.ToString(IxmelorResource.TimestampFormat); }
        }
    }
}
