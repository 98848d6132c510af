/*
 * Keeps the dashboard list of analysis runs and the history behind it. The first read of
 * Collection, or the first append, loads stored runs inside the retention window from the workflow
 * history database. Each run becomes one entry inserted at index 0, and per-run problems are
 * gathered into one message on the shared transmission object. The same load then fetches runs
 * past retention and deletes them on a background thread, either through a cancel job whose
 * Deleted event finishes the work or directly. New runs are submitted, inserted at the front and
 * started, and removal drops an entry, its database record and its work and temp folders. Status
 * text is kept in a separate collection and also logged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;

using Unity;

using Zensaro.AnalysisApplication.Infrastructure;
using Zensaro.Core.Common;

using Zensaro.WorkflowFramework;

using Utilities;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo
{
    public class AnalysisInfoCollections : IAnalysisInfoCollections
    {
        #region Fields
        /// <summary>
        /// Backing list for the dashboard. Both history loading and AppendAnalysisInfo insert at
        /// index 0, so the entry added last always sits first.
        /// </summary>
        private readonly ObservableCollection<IAnalysisInfo> _observableAnalysisInfo = new ObservableCollection<IAnalysisInfo>();
        
        /// <summary>
        /// Upper bound on file names shown in a tooltip. With 12 source files, GetTooltip lists the
        /// first 10 and then appends a line of "...".
        /// </summary>
        private const int CelFileForTooltipCount = 10;
        
        ///<summary>
        ///Unity Container
        ///</summary>
        private readonly IUnityContainer _container;
        
        /// <summary>
        /// Resolved from the static DIContainer by key, not from the injected container, and shared
        /// by every method here, including the background delete thread.
        /// </summary>
        private ILogger m_Logger;
        
        /// <summary>
        /// Overwritten by int.TryParse on each history load. A config value that does not parse
        /// leaves it 0, and that same number is the window for both loading and deleting.
        /// </summary>
        private int _daysRetain;
        ///<summary>
        ///Indicate that history has been loaded.
        ///</summary>
        private static bool flagIsHistoryLoaded = false;
        /// <summary>
        /// Replaced by each history load. It is read by the background delete thread, and by
        /// ExecuteDeleteWorkflow to find the folder name for a deleted path.
        /// </summary>
        private List<WorkflowItem> DeletingWorkflow = new List<WorkflowItem>();
        #endregion
        #region Constructors

        /// <summary>
        /// Only stores the container and gets the logger. No history is read here; that waits for
        /// the first Collection read or AppendAnalysisInfo.
        /// </summary>
        public AnalysisInfoCollections(IUnityContainer container)
        {
            _container = container;
            m_Logger = DIContainer.Resolve<ILogger>(IxmelorResource.TextLoggerKey);
        }
        #endregion
        #region Properties

        /// <summary>
        /// Assigning the same value is a no-op. The next history load replaces whatever was set
        /// here with the configured value.
        /// </summary>
        public int DaysRetain
        {
            get
            {
                return _daysRetain;
            }
            set
            {
                if (_daysRetain != value)
                {
                    _daysRetain = value;
                }
            }
        }
        
        ///<summary>
        ///ObservableCollection<IAnalysisInfo>
        ///</summary>
        public ObservableCollection<IAnalysisInfo> Collection
        {
            get
            {
                // The loaded flag is static, so history is loaded only once per process, even when
                // there are several instances. A failed load leaves the flag false and the list
                // empty, and is tried again on the next read.
                if (!flagIsHistoryLoaded)
                {
                    flagIsHistoryLoaded = GetWorkflowHistory();
                }
                return _observableAnalysisInfo;
            }
        }
        /// <summary>
        /// Status lines from AppendStatus. This class only ever adds to it, and GetAllStatusInfo
        /// hands out this same instance.
        /// </summary>
        private ObservableCollection<string> statusCollection = new ObservableCollection<string>();
        #endregion

        #region  Methods
        /// <summary>
        /// Get workflow from database
        /// </summary>
        /// <returns></returns>
        private bool GetWorkflowHistory()
        {
            // Any exception from opening the database, reading config, loading runs or scheduling
            // deletes lands in the catch, which makes the method return false.
            try
            {
                IIxmelorTransmiss transmiss = _container.Resolve<IIxmelorTransmiss>();
                IWorkflowHistoryDataAccess workflowHistoryDataAcess = new WorkflowHistoryDataAccess();

                NameValueCollection nameValueCollection = new NameValueCollection();
                // The history database location comes from the application configuration file
                // named on the transmission.
                string dbPath = UtilitiesHelper.GetConfigWorkflowDBPath(transmiss.AWConfigurationFullName);
                nameValueCollection.Add(DBWorkflowResource.DBNVColumnName, dbPath);
                workflowHistoryDataAcess.Initialize(nameValueCollection);

                var daysRetainValue = UtilitiesHelper.GetAnalysisAppConfigrationByKey(transmiss.AWConfigurationFullName, IxmelorResource.ConfigWorkflowRetentionDaysKey);
                // The parse result is ignored. On failure, TryParse writes 0 into _daysRetain.
                int.TryParse(daysRetainValue, out _daysRetain);

                var AWSchemaVersion = UtilitiesHelper.GetAnalysisAppConfigrationByKey(transmiss.AWConfigurationFullName, IxmelorResource.AWConfigSchemaVersion);

                //Insert workflow to Dashboard
                InsertWorkflowToDashboard(workflowHistoryDataAcess, _daysRetain, AWSchemaVersion);

                //remove the old workflow item from Database
                DeleteWorkflowFromHistory(workflowHistoryDataAcess, _daysRetain);
            }
            catch (Exception ex)
            {
            // The failure is logged with method name, message, source and stack trace before the
            // list is cleared and the user is warned.
            string infoMessage = string.Format(IxmelorResource.LogFormat, MethodBase.GetCurrentMethod().Name,
                       ex.Message, ex.Source, ex.StackTrace);
            m_Logger.Write(infoMessage, Category.Debug, Severity.Error);
                // The runs this failed load inserted are taken off, so the next try does not
                // list them twice.
                _observableAnalysisInfo.Clear();
                // New() gives a message box service to show this warning. The false return that
                // follows lets the next read of Collection try again.
                IMessageBoxService messageBoxService = _container.Resolve<IMessageBoxService>().New();
                messageBoxService.ShowWarning(string.Format(ConstResource.LoadHistoryFailed, ex.Message));

                return false;
            }
            return true;
        }

        /// <summary>
        /// this method is for RPT-576, when upgrade the AW, if some method dosn't exist, we should show the error message to User.
        /// </summary>
        /// <param name="transmission"></param>
        /// <returns></returns>
        private void GetNonSupportedWorkflows(IIxmelorTransmiss transmission, ref IList<string> errorMessageList)
        {
            // Get configurations file path, set in the utilities helper.
            string dbPath = UtilitiesHelper.GetConfigWorkflowDBPath(transmission.AWConfigurationFullName);
            // CleanAWEnvironment adds its messages to the list it is passed by ref, so they are
            // reported together with the load errors.
            ValidateExistingWorkflows validateExistingWorkflows = new ValidateExistingWorkflows(transmission.SystemConfigurationFullName, dbPath, m_Logger);
            validateExistingWorkflows.CleanAWEnvironment(transmission.AWConfigurationFullName, ref errorMessageList);
        }

        /// <summary>
        /// Runs the unsupported-workflow check first and then loads the supported runs, both
        /// writing into one message list. Any messages are then joined into a single entry on the
        /// transmission's ErrorMessageList. The version argument is not read in this method.
        /// </summary>
        private void InsertWorkflowToDashboard(IWorkflowHistoryDataAccess workflowHistoryDataAcess, int totalDays, string version)
        {
            IIxmelorTransmiss transmission = _container.Resolve<IIxmelorTransmiss>();

            // One list is shared by both steps, so the user sees the check and load problems
            // together.
            IList<string> errorMessageList = new List<string>();
            //step 1: get non-supported workflows
            GetNonSupportedWorkflows(transmission, ref errorMessageList);

            //step 2: load supported workflows.
            LoadSupportedWorkflows(workflowHistoryDataAcess, totalDays, ref errorMessageList);

            // When nothing was reported, the transmission's list is left untouched, and may stay
            // null.
            if (errorMessageList.Count > 0)
            {
                // For example, messages "A" and "B" become "A\n\tB", added as one entry rather
                // than two.
                string wrongMessage = string.Join("\n\t", errorMessageList);

                // The list is created only when needed, so existing entries from elsewhere are
                // kept and appended to.
                if (transmission.ErrorMessageList == null)
                {
                    transmission.ErrorMessageList = new List<string>();
                }
                transmission.ErrorMessageList.Add(wrongMessage);
            }
        }
        
        /// <summary>
        /// Method to Load the supported Workflow.
        /// </summary>
        /// <param name="workflowHistoryDataAcess"></param>
        /// <param name="totalDays"></param>
        private void LoadSupportedWorkflows(IWorkflowHistoryDataAccess workflowHistoryDataAcess, int totalDays, ref IList<string> errorMessageList)
        {
            //Get workflow
            List<WorkflowItem> wfList = workflowHistoryDataAcess.GetWorkflowBySubmitDate(totalDays);
            
            // Each stored run is built inside its own try. A bad record is logged and reported to
            // the user, and the remaining runs still load.
            foreach (WorkflowItem workflowItem in wfList)
            {
                try
                {
                    // A fresh entry per stored run, marked as loaded from history before its
                    // fields are filled.
                    AnalysisInfo analysisInfo = new AnalysisInfo(_container);

                    //if AW still running the workflows when Upgrade, it could not Resume when restart AW after upgrade.
                    //because the ProgressV11.xml file does not exist anymore.
                    analysisInfo.LoadFromHistory = true;

                    analysisInfo.ModuleInfo.WorkflowID = workflowItem.WorkflowID;
                    analysisInfo.ModuleInfo.ApplicationID = workflowItem.ApplicationID;
                    analysisInfo.ModuleInfo.WorkflowScriptSource = workflowItem.WorkflowPath;
                    // Job progress is read from the run's own workflow database at WorkflowPath,
                    // not from the history database.
                    analysisInfo.ProcessInfo.JobProgress = GetJobProgress(workflowItem.WorkflowPath);
                    analysisInfo.ModuleInfo.WorkflowDisplayName = workflowItem.WorkflowDisplayName;
                    analysisInfo.ModuleInfo.SubmitDate = workflowItem.SubmitDate;
                    analysisInfo.ModuleInfo.ArrayType = workflowItem.ArrayType;
                    analysisInfo.ModuleInfo.AnalysisType = workflowItem.AnalysisType;
                    analysisInfo.ModuleInfo.AnalysisTypeDescription = workflowItem.AnalysisTypeDescription;
                    analysisInfo.ModuleInfo.WorkflowFolderName = workflowItem.WorkflowShortName;
                    // The stored status is taken first. The default case of the switch below may
                    // replace it with ToDelete or Terminated.
                    analysisInfo.ProcessInfo.Status = workflowItem.WorkflowStatus.StatusValue;
                    // A history entry is not running now, so it starts at rate 0 with its progress
                    // bar hidden.
                    analysisInfo.ProcessInfo.ProcessRate = 0.00;
                    analysisInfo.ProcessInfo.ProcessBarVisibility = Visibility.Hidden;
                    // Whether Resume is offered is decided by AnalysisInfo from the workflow and
                    // application IDs.
                    analysisInfo.ProcessInfo.AllowResume = analysisInfo.WorkflowCanResume(workflowItem.WorkflowID, workflowItem.ApplicationID);
                    // Newlines are removed so the step text shows on a single line.
                    analysisInfo.ProcessInfo.WorkflowCurrentStep = string.Format(ConstResource.WFStatus, workflowItem.WorkflowStatus.StatusDescription).Replace("\n", string.Empty);
                    analysisInfo.ProcessInfo.StatusImageVisibility = Visibility.Visible;
                    analysisInfo.ProcessInfo.WorkflowDescription = workflowItem.WorkflowStatus.StatusDescription;

                    analysisInfo.SetViewLogStatus();

                    // Failed and Cancelled only pick an icon. Successful also looks up a result
                    // module for the analysis type. Any other stored status counts as a run that
                    // stopped unexpectedly.
                    switch (workflowItem.WorkflowStatus.StatusValue)
                    {
                        case ExecutionStatus.Failed:
                            analysisInfo.ProcessInfo.StatusImagePath = analysisInfo.iconfail;
                            break;
                        case ExecutionStatus.Cancelled:
                            analysisInfo.ProcessInfo.StatusImagePath = analysisInfo.iconcancel;
                            break;
                        case ExecutionStatus.Successful:
                            IWorkflowViewResult workflowViewResult = _container.Resolve<IWorkflowViewResult>();
                            analysisInfo.ModuleInfo.ResultModule = workflowViewResult.GetResultModuleByAnalysisType(workflowItem.AnalysisType);
                            // The QC report button is shown only when a result module name was
                            // found for this analysis type.
                            analysisInfo.ProcessInfo.ViewQCReportVisibility = string.IsNullOrEmpty(analysisInfo.ModuleInfo.ResultModule) ? Visibility.Hidden : Visibility.Visible;
                            analysisInfo.ProcessInfo.StatusImagePath = analysisInfo.iconsuccess;
                            break;
                        default:
                            // Both the delete-parameter file and the workflow database must still
                            // exist for the run to be marked ToDelete; otherwise it is Terminated.
                            // Either way it gets the failure icon and the "terminated
                            // unexpectedly" step text.
                            if (File.Exists(workflowItem.DeleteWorkflowParamFile) && File.Exists(workflowItem.WorkflowPath))
                            {
                                analysisInfo.ProcessInfo.Status = ExecutionStatus.ToDelete;
                            }
                            else
                            {
                                analysisInfo.ProcessInfo.Status = ExecutionStatus.Terminated;
                            }
                            analysisInfo.ProcessInfo.WorkflowCurrentStep = string.Format(ConstResource.WFStatus, ConstResource.WFTerminatedUnexpectedlyStatusDesc).Replace("\n", string.Empty);
                            analysisInfo.ProcessInfo.StatusImagePath = analysisInfo.iconfail;
                            break;
                    }
                    // For example, 3 source files give "3 Source Files".
                    analysisInfo.ModuleInfo.CelFileCount = string.Format("{0} Source Files", workflowItem.Sourcefiles.Count);
                    analysisInfo.ModuleInfo.WorkflowToolTip = GetTooltip(workflowItem.Sourcefiles);
                    analysisInfo.ModuleInfo.Resultfiles = workflowItem.Resultfiles;

                    var iSystemConfigInfo = _container.Resolve<ISystemConfigurationInfo>();
                    // The output folder comes from the current system configuration, not from the
                    // stored run.
                    analysisInfo.ModuleInfo.OutputFolder = iSystemConfigInfo.OutputResultsPath;

                    // One entry is made per source path. GetMaxRate uses the count of this list,
                    // so it must be filled before that call.
                    analysisInfo.ModuleInfo.InputFiles = new List<InputFileInfomation>();
                    foreach (var source in workflowItem.Sourcefiles)
                    {
                        analysisInfo.ModuleInfo.InputFiles.Add(new InputFileInfomation { CelFileName = source });
                    }

                    // This needs JobProgress and InputFiles, which are both set above.
                    analysisInfo.ProcessInfo.MaxRate = GetMaxRate(analysisInfo.ProcessInfo.JobProgress, analysisInfo.ModuleInfo.InputFiles);

                    // Inserting each run at 0 puts them in the reverse of the order the query
                    // returned.
                    _observableAnalysisInfo.Insert(0, analysisInfo);
                }
                catch (Exception ex)
                {
                    // The log keeps the workflow path, while the user message names the run by
                    // display name.
                    string infoMessage = string.Format("Could not add workflow {0}: {1}", workflowItem.WorkflowPath, ex.Message);
                    m_Logger.Write(infoMessage, Category.Debug, Severity.Error);

                    //add these message to a global place, and notify the user when AW starting up.
                    errorMessageList.Add(string.Format("A problem was detected with the workflow {0}.  The workflow will not be supported.  Call Zensaro Support for assistance.", workflowItem.WorkflowDisplayName));
                }
            }
        }
        
        /// <summary>
        /// remove the old workflow item from Database
        /// </summary>
        /// <param name="workflowHistoryDataAcess"></param>
        /// <param name="totalDays"></param>
        private void DeleteWorkflowFromHistory(IWorkflowHistoryDataAccess workflowHistoryDataAcess, int totalDays)
        {
            //Get deleting workflow
            DeletingWorkflow = workflowHistoryDataAcess.GetWorkflowByDeleteDate(totalDays);
            // The list is assigned before the thread starts. As a background thread it does not
            // keep the process alive at exit, and it runs while the dashboard is in use.
            var deleteThread = new Thread(DeleteWorkflowItems);
            deleteThread.IsBackground = true;
            deleteThread.Start();
        }

        /// <summary>
        /// Delete Workflow Items
        /// </summary>
        private void DeleteWorkflowItems()
        {
            // Null guard before walking the runs past retention.
            if (DeletingWorkflow != null)
            {
                foreach (var itemWork in DeletingWorkflow)
                {
                    try
                    {
                        // Every item opens its own data access to the history database.
                        IIxmelorTransmiss transmiss = _container.Resolve<IIxmelorTransmiss>();

                        IWorkflowHistoryDataAccess workflowHistoryDataAcess = new WorkflowHistoryDataAccess();

                        NameValueCollection nameValueCollection = new NameValueCollection();
                        string dbPath = UtilitiesHelper.GetConfigWorkflowDBPath(transmiss.AWConfigurationFullName);
                        nameValueCollection.Add(DBWorkflowResource.DBNVColumnName, dbPath);
                        workflowHistoryDataAcess.Initialize(nameValueCollection);

                        //Get workflow
                        WorkflowItem wfItem = workflowHistoryDataAcess.GetWorkflowBySubmitDate(itemWork.SubmitDate);

                        // Filled below only when the database still holds a run for this submit
                        // date.
                        string deleteWorkflowFile = string.Empty;
                        //Check data in db
                        if (wfItem != null)
                        {
                            deleteWorkflowFile = itemWork.DeleteWorkflowParamFile;
                        }
                        //In case: The date time of all computer is different --> dont delete 'WorkflowHistory.db'
                        if (File.Exists(deleteWorkflowFile))
                        {
                            //delete workflow on database
                            IJobCancelWorkflow cancelWorkflow = DIContainer.Resolve<IJobCancelWorkflow>(IxmelorResource.IJobCancelWorkflow);
                            // Deletion here is finished asynchronously: the handler runs
                            // ExecuteDeleteWorkflow when the job reports Deleted.
                            cancelWorkflow.JobStatusChanged += cancelWorkflow_JobStatusChanged;
                            // The parameter file path travels as JobParams and comes back in the
                            // event, where it is the key for ExecuteDeleteWorkflow.
                            cancelWorkflow.ExecuteJob(new Job { WorkflowID = itemWork.WorkflowID, AppID = itemWork.ApplicationID, JobParams = deleteWorkflowFile });
                        }
                        else
                        {
                            // Without a parameter file there is no job to run, so the record and
                            // folders are removed at once.
                            ExecuteDeleteWorkflow(deleteWorkflowFile);
                        }

                        // Logged after either branch, so on the job branch it may appear before
                        // the delete has actually finished.
                        string infoMessage = string.Format(ConstResource.DeleteLog, itemWork.WorkflowPath);
                        m_Logger.Write(infoMessage, Category.Info, Severity.Informational);

                    }
                    catch (Exception ex)
                    {
                        // The error is logged per item, and the loop goes on to the next run.
                        string infoMessage = string.Format(IxmelorResource.LogFormat, MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                        m_Logger.Write(infoMessage, Category.Debug, Severity.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Only Deleted leads to cleanup, passing back the parameter file path. Completed and any
        /// other status are ignored.
        /// </summary>
        private void cancelWorkflow_JobStatusChanged(object sender, CancelJobEventArgs jobEventArgs)
        {
            switch (jobEventArgs.Status.StatusValue)
            {
                case ExecutionStatus.Deleted:
                    ExecuteDeleteWorkflow(jobEventArgs.JobParams);
                    break;
                case ExecutionStatus.Completed:
                    break;
            }
        }

        /// <summary>
        /// Removes the history record keyed by the given path. It then matches the path, ignoring
        /// case, against DeleteWorkflowParamFile in DeletingWorkflow and deletes that run's local
        /// work and temp folders recursively. It is called from the delete thread or from the job
        /// event, and any exception is only logged.
        /// </summary>
        private void ExecuteDeleteWorkflow(string workflowPath)
        {
            try
            {
                IIxmelorTransmiss transmiss = _container.Resolve<IIxmelorTransmiss>();
                IWorkflowHistoryDataAccess workflowHistoryDataAcess = new WorkflowHistoryDataAccess();
                NameValueCollection nameValueCollection = new NameValueCollection();
                string dbPath = UtilitiesHelper.GetConfigWorkflowDBPath(transmiss.AWConfigurationFullName);
                nameValueCollection.Add(DBWorkflowResource.DBNVColumnName, dbPath);
                workflowHistoryDataAcess.Initialize(nameValueCollection);
                workflowHistoryDataAcess.RemoveWorkflow(workflowPath);

                if (DeletingWorkflow != null)
                {
                    // Both sides are lowercased, so paths that differ only in case still match.
                    var item = DeletingWorkflow.Find(parameter => parameter.DeleteWorkflowParamFile.ToLower().Equals(workflowPath.ToLower()));
                    if (item != null)
                    {
                        // The folder name is WorkflowName followed directly by the submit date in
                        // the timestamp format, with no separator.
                        string workflowName = string.Format("{0}{1}", item.WorkflowName, item.SubmitDate.ToString(IxmelorResource.TimestampFormat));

                        //--Delete work path
                        string localWorkFolderPath = UtilitiesHelper.GetgLocalWorkFolder(transmiss.SystemConfigurationFullName);
                        // The work folder is removed only if it exists, so a missing folder is not
                        // an error.
                        localWorkFolderPath = Path.Combine(localWorkFolderPath, workflowName);
                        //delete folder
                        if (Directory.Exists(localWorkFolderPath)) Directory.Delete(localWorkFolderPath, true);


                        //--Delete temporary history path
                       string localTempPath = UtilitiesHelper.GetConfigTempPath(transmiss.SystemConfigurationFullName);
                        // The temp folder is found and deleted the same way as the work folder.
                        localTempPath = Path.Combine(localTempPath, workflowName);
                        //delete folder
                        if (Directory.Exists(localTempPath)) Directory.Delete(localTempPath, true);

                    }
                }
            }
            catch (Exception ex)
            {
                string infoMessage = string.Format(IxmelorResource.LogFormat, MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(infoMessage, Category.Debug, Severity.Error);
            }
        }

        /// <summary>
        /// Joins file names without directories using CRLF, for at most CelFileForTooltipCount
        /// files. For example, with files a, b and c it returns "a\r\nb\r\nc". With 12 files it
        /// lists 10 names followed by "\r\n...". An empty list returns an empty string.
        /// </summary>
        private string GetTooltip(List<string> sourcefiles)
        {
            string tooltip = string.Empty;
            int count = sourcefiles.Count > CelFileForTooltipCount ? CelFileForTooltipCount : sourcefiles.Count;
            for (int i = 0; i < count; i++)
            {
                tooltip += Path.GetFileName(sourcefiles[i]) + "\r\n";
            }
            // Trimming '\n' before '\r' removes exactly the trailing CRLF left by the loop.
            tooltip = tooltip.TrimEnd('\n'); tooltip = tooltip.TrimEnd('\r');
            if (sourcefiles.Count > CelFileForTooltipCount)
            {
                tooltip += "\r\n...";
            }
            return tooltip;
        }
        
        ///<summary>
        ///Append IAnalysisInfo to Collection
        ///</summary>
        ///<param name="analysisInfo"></param>
        public bool AppendAnalysisInfo(IAnalysisInfo analysisInfo)
        {
            #region Get workflow from database
            // History is loaded before the new run is inserted. A later load would insert the
            // history entries at index 0, ahead of this run. If the load fails, nothing is
            // submitted and false is returned.
            if (!flagIsHistoryLoaded)
            {
                if (GetWorkflowHistory()) 
                {
                    flagIsHistoryLoaded = true;
                }else
                {
                    return false;
                }
            }
            #endregion
            
            //submit & save workflow into database
            if (analysisInfo.SubmitWorkflow())
            {
                List<string> cellfiles;
                // The source file list is read from the run's own workflow database at
                // WorkflowScriptSource.
                DBWorkflowDataAccess dbWorkflowDataAccess = new DBWorkflowDataAccess();
                NameValueCollection nameValueCollection = new NameValueCollection();
                nameValueCollection.Add(DBWorkflowResource.DBNVColumnName, analysisInfo.ModuleInfo.WorkflowScriptSource);
                dbWorkflowDataAccess.Initialize(nameValueCollection);
                dbWorkflowDataAccess.GetSourcefiles(out cellfiles);

                analysisInfo.ModuleInfo.CelFileCount = string.Format("{0} Source Files", cellfiles.Count);
                analysisInfo.ModuleInfo.WorkflowToolTip = GetTooltip(cellfiles);

                // The entry is put on the dashboard before ExecuteWorkflow starts it.
                _observableAnalysisInfo.Insert(0, analysisInfo);
                //Start Workflow
                analysisInfo.ExecuteWorkflow();
                return true;
            }
            // A failed submission adds nothing to the list.
            return false;

        }

        ///<summary>
        ///Remove IAnalysisInfo from Collection
        ///</summary>
        ///<param name="analysisInfo"></param>
        public void RemoveAnalysisInfo(Guid ModuleID)
        {
            try
            {
                // Takes the first entry with this ModuleID. An unknown ID does nothing.
                var info = _observableAnalysisInfo.FirstOrDefault(info1 => info1.ModuleID == ModuleID);
                if (info != null)
                {
                    // Remove workflow from dashboard
                    _observableAnalysisInfo.Remove(info);

                    IIxmelorTransmiss transmiss = _container.Resolve<IIxmelorTransmiss>();
                    IWorkflowHistoryDataAccess workflowHistoryDataAcess = new WorkflowHistoryDataAccess();
                    NameValueCollection nameValueCollection = new NameValueCollection();
                    string dbPath = UtilitiesHelper.GetConfigWorkflowDBPath(transmiss.AWConfigurationFullName);
                    nameValueCollection.Add(DBWorkflowResource.DBNVColumnName, dbPath);
                    workflowHistoryDataAcess.Initialize(nameValueCollection);
                    // The history record is removed by submit date here, while
                    // ExecuteDeleteWorkflow removes records by path. An exception from this point
                    // on is only logged, and the entry stays off the dashboard.
                    workflowHistoryDataAcess.RemoveWorkflow(info.ModuleInfo.SubmitDate);


                    // For history entries this comes from WorkflowShortName, set in
                    // LoadSupportedWorkflows.
                    var workflowName = info.ModuleInfo.WorkflowFolderName;

                    //--Delete work path
                    string localWorkFolderPath = UtilitiesHelper.GetgLocalWorkFolder(transmiss.SystemConfigurationFullName);
                    // The run's work folder is deleted recursively, and only if it exists.
                    localWorkFolderPath = Path.Combine(localWorkFolderPath, workflowName);
                    //delete folder
                    if (Directory.Exists(localWorkFolderPath)) Directory.Delete(localWorkFolderPath, true);


                    //--Delete temporary history path
                    string localTempPath = UtilitiesHelper.GetConfigTempPath(transmiss.SystemConfigurationFullName);
                    // The run's temp folder is deleted recursively, and only if it exists.
                    localTempPath = Path.Combine(localTempPath, workflowName);
                    //delete folder
                    if (Directory.Exists(localTempPath)) Directory.Delete(localTempPath, true);
                }
            }
            catch (Exception ex)
            {
                string infoMessage = string.Format(IxmelorResource.LogFormat, MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(infoMessage, Category.Debug, Severity.Error);
            }
        }
        ///<summary>
        ///Append Status Information
        ///</summary>
        ///<param name="status"></param>
        ///
        public void AppendStatus(string status)
        {
            // Each status is both kept for display and written to the log as informational.
            this.statusCollection.Add(status);
            this.m_Logger.Write(status, Category.Info, Severity.Informational);
        }
        ///<summary>
        ///Get All Collection to string
        ///</summary>
        public ObservableCollection<string> GetAllStatusInfo()
        {
            // Callers get the live collection, not a copy.
            return statusCollection;
        }
        ///<summary>
        ///Get List of Results in Processing
        ///</summary>
        public List<string> GetInProcessResultFiles()
        {
            // Reading Collection below triggers the history load if it has not happened yet.
            List<string> resultFiles = new List<string>();

            foreach (IAnalysisInfo analysis in this.Collection)
            {
                // Runs that are Successful or Deleted are left out, and Failed runs count only
                // when resumable. For example, a Cancelled run's result files are included, but a
                // Failed run with AllowResume false is not.
                if ((analysis.ProcessInfo.Status != ExecutionStatus.Successful)
                    && (analysis.ProcessInfo.Status != ExecutionStatus.Deleted) && ((analysis.ProcessInfo.Status != ExecutionStatus.Failed) || analysis.ProcessInfo.AllowResume == true))
                {
                    foreach (string resultFile in analysis.ModuleInfo.Resultfiles)
                    {
                        resultFiles.Add(resultFile);
                    }
                }
            }

            return resultFiles;
        }

        public bool SetAnalysisInfo(IAnalysisInfo analysisInfo)
        {
            // Moves an existing entry to the top of the dashboard. The method always returns true.
            _observableAnalysisInfo.Move(_observableAnalysisInfo.IndexOf(analysisInfo), 0);
            return true;
        }

        public List<string> GetWorkflowUnSuccessful()
        {
            List<string> workflowUnSuccessfulList = new List<string>();
            foreach (IAnalysisInfo analysis in this.Collection)
            {
                // Every status other than Successful counts, including Cancelled, Terminated and
                // ToDelete. The display names are not de-duplicated.
                if (analysis.ProcessInfo.Status != ExecutionStatus.Successful)
                {
                    workflowUnSuccessfulList.Add(analysis.ModuleInfo.WorkflowDisplayName);
                }
            }
            return workflowUnSuccessfulList;
        }

        #endregion

        private Dictionary<string, JobProgress> GetJobProgress(string workflowScriptSource)
        {
            // The workflow data access is resolved by the SQLite key and pointed at this run's own
            // workflow file.
            IWorkflowDataAccess workflowDataAcess = DIContainer.Resolve<IWorkflowDataAccess>(IxmelorResource.SQLiteDBKey);
            NameValueCollection nameValueCollection = new NameValueCollection();
            nameValueCollection.Add(DBWorkflowResource.DBNVColumnName, workflowScriptSource);
            workflowDataAcess.Initialize(nameValueCollection);
            // Stays null if the data access does not fill it, and GetMaxRate returns 0 for null.
            Dictionary<string, JobProgress> jobProgresses = null;
            workflowDataAcess.GetJobProgress(out jobProgresses);

            return jobProgresses;
        }

        /// <summary>
        /// Sums each job's weighted steps, taking jobs in dictionary order, then adds the last
        /// job's Rate. For example, with 3 files, job 1 (NumSteps 2, StepsPerSourceFile 1, Rate 1)
        /// gives 5 and job 2 (NumSteps 4, StepsPerSourceFile 0, Rate 2) gives 8. That yields
        /// StepsSummary values 5 and 13 and a total of 5+8+2=15. A null or empty dictionary gives
        /// 0.
        /// </summary>
        private double GetMaxRate(Dictionary<string, JobProgress> jobProgress, List<InputFileInfomation> list)
        {
            double totalRate = 0;
            if (jobProgress != null && jobProgress.Values.Count > 0)
            {
                for (int i = 0; i < jobProgress.Values.Count; i++)
                {
                    JobProgress item = jobProgress.Values.ElementAt(i);
                    //Steps of job
                    float jobSteps = (item.NumSteps + item.StepsPerSourceFile * list.Count) * item.Rate;
                    item.CurrentJobSteps = jobSteps;

                    totalRate += jobSteps;

                    //should add the condition of the previous job steps.
                    item.StepsSummary = jobSteps + (i > 0 ? jobProgress.Values.ElementAt(i - 1).StepsSummary : 0);
                }

                // After the loop, the last job's Rate is added once more on top of the summed
                // steps.
                totalRate += jobProgress.Values.Last().Rate;
            }

            return totalRate;
        }
    }
}
