using System;
using System.Collections.Generic;

// The analysis modules hand these in: they register their creation managers in DIContainer under
// their analysis type, and put the input parameters in the ModuleInfo of the run they submit.
namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Creates the workflow of one analysis type from its input parameters.
    /// </summary>
    public interface IWorkflowCreationManager
    {
        bool CreateWorkflow(IWorkflowInputParameters inputParameters, IAnalysisWorkflowData workflowData);
        string ErrMsg { get; }
        /// <summary>
        /// Warnings that the user accepts or refuses before the workflow starts.
        /// </summary>
        List<string> WarningMsg { get; }
        void UserRollbackWorkflow();
    }

    /// <summary>
    /// The input of a workflow, as the user set it up.
    /// </summary>
    public interface IWorkflowInputParameters
    {
        DateTime SubmitDate { get; set; }
        string ApplicationId { get; }
        InputTable Table { get; }
    }

    /// <summary>
    /// The input files of a workflow: a row indexed by a column gives the cell's text.
    /// </summary>
    public class InputTable
    {
        public List<InputColumn> Columns { get; set; }
        public List<Dictionary<InputColumn, string>> Rows { get; set; }
    }

    public class InputColumn
    {
        /// <summary>
        /// The file extensions the column takes.
        /// </summary>
        public List<string> Extensions { get; set; }
        public ColumnType ColumnType { get; set; }
    }

    public enum ColumnType
    {
        Input
    }
}
