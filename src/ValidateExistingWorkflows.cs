/*
 * Removes saved workflows whose configuration version is no longer supported and reports their
 * names to the caller. CleanAWEnvironment reads the supported versions and gets the unsupported
 * history entries. DeleteNotSupportedWorkflows filters out entries that may still be running.
 * DeleteNonSupportedWorkflow then cleans up each job's files, either through a cancel job or by
 * removing folders directly, and removes its history record. The history file path given to the
 * constructor serves both to find the workflows and to delete their records.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Zensaro.AnalysisApplication.Infrastructure;
using Zensaro.Core.Common;
using Zensaro.WorkflowFramework;
using Utilities;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo
{
    public class ValidateExistingWorkflows
    {
        #region Fields
        /// <summary>
        /// Config file used to find the local work folder and temp folder for direct folder
        /// cleanup.
        /// </summary>
        private readonly string callerSystemConfig;
        private readonly ILogger m_Logger;
        private readonly string workflowHistoryFile;
        #endregion

        #region CTOR
        public ValidateExistingWorkflows(string systemConfigFile, string workflowHistoryPath,ILogger logger)
        {
            callerSystemConfig = systemConfigFile;
            workflowHistoryFile = workflowHistoryPath;
            m_Logger = logger;
        }
        #endregion


        #region Validate existing workflows

        /// <summary>
        /// The caller's errorMessageList gets at most one entry, and only if at least one workflow
        /// was actually deleted; otherwise it is left untouched.
        /// </summary>
        public void CleanAWEnvironment(string awConfigFile, ref IList<string> errorMessageList)
        {
            string supportedConfigs = UtilitiesHelper.GetAnalysisAppConfigrationByKey(awConfigFile, IxmelorResource.AWConfigSchemaVersion);
            // The value is split on commas with no trimming, so "1.0,2.0" gives ["1.0", "2.0"],
            // while "1.0, 2.0" keeps a leading space on the second entry.
            List<string> supportConfigs = supportedConfigs.Split(',').ToList();

            List<KeyValuePair<WorkflowItem,bool>> notSupportedWorkflows = WorkflowUtilities.GetNonSupportedWorkflows(workflowHistoryFile, supportConfigs);

            // A set, so a display name shared by several deleted workflows appears only once in
            // the message, joined one per line.
            var notSupportedWorkflowNames = new HashSet<string>();

            if (notSupportedWorkflows.Count > 0)
                DeleteNotSupportedWorkflows(notSupportedWorkflows, ref notSupportedWorkflowNames);

            if(notSupportedWorkflowNames.Count>0)
            errorMessageList.Add(string.Format(ConstResource.NotSupportedWorkflowDeletedUserMsg,string.Join("\n",notSupportedWorkflowNames)));
        }

        private void DeleteNotSupportedWorkflows(List<KeyValuePair<WorkflowItem, bool>> notSupportedWorkflows, ref HashSet<string> workflowNames)
        {
            foreach (KeyValuePair<WorkflowItem, bool> workflowItemDetail in notSupportedWorkflows)
            {
                // Because && binds tighter than ||, an entry is deleted when its status is set and
                // is not In_Progress, or whenever its flag is false. For example, a null status
                // with a true flag is skipped, and an In_Progress status with a false flag is
                // deleted.
                if (workflowItemDetail.Key.WorkflowStatus != null && workflowItemDetail.Key.WorkflowStatus.StatusValue != ExecutionStatus.In_Progress || !workflowItemDetail.Value)
                {
                    // Only workflows whose deletion finished without an exception are named in the
                    // user message.
                    if (DeleteNonSupportedWorkflow(workflowItemDetail.Key))
                        workflowNames.Add(workflowItemDetail.Key.WorkflowDisplayName);
                }
            }
        }

        /// <summary>
        /// Jobs with a delete-parameter file go through the cancel job. Any others have their work
        /// folder and temp folder removed directly. Either way, the history entry is then removed.
        /// </summary>
        /// <returns>true when the job was deleted</returns>
        private bool DeleteNonSupportedWorkflow(WorkflowItem item)
        {
            // Any failure is logged and swallowed, so one bad job does not stop the rest. The job
            // is then not reported as deleted.
            try
            {
                if (File.Exists(item.DeleteWorkflowParamFile))
                {
                    var cancelWorkflow = DIContainer.Resolve<IJobCancelWorkflow>(IxmelorResource.IJobCancelWorkflow);
                    // The handler is attached before ExecuteJob so status changes raised during
                    // execution reach it.
                    cancelWorkflow.JobStatusChanged += cancelWorkflow_JobStatusChanged;
                    var job = new Job()
                    {
                        WorkflowID = item.WorkflowID,
                        AppID = item.ApplicationID,
                        JobParams = item.DeleteWorkflowParamFile
                    };
                    cancelWorkflow.ExecuteJob(job);
                }
                else
                {
                    // Each folder is the configured base path joined with the job's short name,
                    // deleted recursively and only if present, so an absent folder raises nothing.
                    string localWorkFolderPath = UtilitiesHelper.GetgLocalWorkFolder(callerSystemConfig);
                    localWorkFolderPath = Path.Combine(localWorkFolderPath, item.WorkflowShortName);
                    if (Directory.Exists(localWorkFolderPath))
                        Directory.Delete(localWorkFolderPath, true);
                    string localTempPath = UtilitiesHelper.GetConfigTempPath(callerSystemConfig);
                    localTempPath = Path.Combine(localTempPath, item.WorkflowShortName);
                    if (Directory.Exists(localTempPath))
                        Directory.Delete(localTempPath, true);
                }


                //delete item from database
                var dataAccess = IntializeWorkflowDataHistory();
                // The history record is removed by the item's submit date, after either cleanup
                // path.
                dataAccess.RemoveWorkflow(item.SubmitDate);

                string message = string.Format(ConstResource.NonSupportedWorkflowDeleted, item.WorkflowName);
                m_Logger.Write(message, Category.Info, Severity.Informational);
                return true;
            }
            catch (Exception ex)
            {
                // The log entry carries the method name, exception message, source and stack
                // trace.
                string message = string.Format(IxmelorResource.LogFormat,MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(message, Category.Exception, Severity.Error);
                return false;
            }
        }

        /// <summary>
        /// A new data-access object is built on every call, pointed at the history file under the
        /// column-name key.
        /// </summary>
        private IWorkflowHistoryDataAccess IntializeWorkflowDataHistory()
        {
            IWorkflowHistoryDataAccess workflowAccess = new WorkflowHistoryDataAccess();
            var initializeKeyValues = new NameValueCollection();

            initializeKeyValues.Add(DBWorkflowResource.DBNVColumnName, workflowHistoryFile);
            workflowAccess.Initialize(initializeKeyValues);
            return workflowAccess;
        }

        private void cancelWorkflow_JobStatusChanged(object sender, CancelJobEventArgs jobEventArgs)
        {
            ExecutionStatus executionStatus = jobEventArgs.Status.StatusValue;
        }

        #endregion
    }

}
