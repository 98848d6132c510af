/*
 * Plain data about one workflow run, with auto-implemented properties and no checks.
 * Reference-typed properties, both lists included, stay null until a caller sets them, so readers
 * must allow for null.
 */
using System;
using System.Collections.Generic;
using Zensaro.WorkflowFramework;

namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// What a workflow run is: its IDs, files, analysis type and folders.
    /// </summary>
    public class AnalysisModuleInfo
    {
        public string WorkflowID { get; set; }
        public string ApplicationID { get; set; }
        public string WorkflowScriptSource { get; set; }
        public string WorkflowDisplayName { get; set; }
        public string WorkflowFolderName { get; set; }
        public string WorkflowToolTip { get; set; }
        /// <summary>
        /// A new instance holds DateTime.MinValue here until the submit date is assigned.
        /// </summary>
        public DateTime SubmitDate { get; set; }
        public string ArrayType { get; set; }
        public string AnalysisType { get; set; }
        public string AnalysisTypeDescription { get; set; }
        public string ResultModule { get; set; }
        /// <summary>
        /// Held as text rather than as a number.
        /// </summary>
        public string CelFileCount { get; set; }
        public string OutputFolder { get; set; }
        public List<string> Resultfiles { get; set; }
        public List<InputFileInfomation> InputFiles { get; set; }
        public IWorkflowInputParameters WorkflowInputParameters { get; set; }
    }
}
