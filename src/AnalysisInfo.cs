/*
 * Represents one analysis workflow entry and drives it from creation to removal. SubmitWorkflow
 * creates the workflow through a creation manager chosen by analysis type and stores its IDs,
 * script path, job progress table and maximum progress rate in ModuleInfo and ProcessInfo.
 * ExecuteWorkflow, the resume command and the remove command then call the workflow facade, or a
 * cancel job, on background threads. The service reports back through the IWorkflowServiceEvents
 * callbacks, which drop events for other workflows and update ProcessInfo. Each command's
 * can-execute predicate reads ProcessInfo and also sets its button visibility, so every status
 * change is followed by RaiseCanExecuteChanged. All changes to the shared entry collection go
 * through the application dispatcher.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Zensaro.AnalysisApplication.Infrastructure;
using Zensaro.WorkflowFramework;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Unity;
using Zensaro.Core.Common;

#endregion NameSpaces

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo
{
     /// <summary>
    /// Class the hold workflow info for analysis tool.
    /// </summary>
    public class AnalysisInfo : IAnalysisInfo, INotifyPropertyChanged, IWorkflowServiceEvents
    {
       
        #region Constructor

        /// <summary>
        /// Builds a fresh entry on the same container. The new entry has its own module ID, proxy,
        /// thread and status, and none of this instance's state is copied.
        /// </summary>
        public IAnalysisInfo New()
        {
            return new AnalysisInfo(container);
        }
        /// <summary>
        /// The Constructor.
        /// </summary>
        public AnalysisInfo(IUnityContainer container)
        {
            this.container = container;
            // The logger comes from the static DIContainer by a resource key, not from the
            // injected container. Every catch block in this class writes to it.
            m_Logger = DIContainer.Resolve<ILogger>(Utilities.IxmelorResource.TextLoggerKey);

            // An entry whose Status is Cancelling can be removed only when this flag is true, as
            // both RemoveWorkflowCommandFunction and CanRemoveWorkflowCommandFunction check.
            LoadFromHistory = false;

            // The shared collection that lists the entries. This entry appends its status lines to
            // it and removes itself from it by _moduleID.
            analysisInfoCollections = container.Resolve<IAnalysisInfoCollections>();

            // A new GUID for each instance. RemoveAnalysisInfo is given this value to find this
            // entry, so it must not change after the entry is added.
            _moduleID = Guid.NewGuid();
            // Starts with an empty input file list, so code that reads InputFiles never finds it
            // null.
            ModuleInfo = new AnalysisModuleInfo() { InputFiles = new List<InputFileInfomation>()};

            // Initial state: status Created, progress bar visible, and the pause and resume
            // buttons hidden until their predicates find the right status.
            ProcessInfo = new AnalysisDetails()
                              {
                               Status = ExecutionStatus.Created,
                               WorkflowCurrentStep = ConstResource.WFInitialize,
                               WorkflowCurrentStepVisibility = Visibility.Visible,
                               ViewQCReportVisibility = Visibility.Hidden,
                               ViewLogVisibility = Visibility.Hidden,
                               ProcessBarVisibility = Visibility.Visible,
                               StatusImageVisibility = Visibility.Hidden,
                               ResumeVisibility = Visibility.Hidden,
                               PauseVisibility = Visibility.Hidden
                              };

            // The three commands are stored as DelegateCommand<object>. Later code casts the
            // fields back to that type to call RaiseCanExecuteChanged.
            _PauseCommand = new DelegateCommand<object>(PauseCommandFunction, CanPauseCommandFunction);
            _ResumeCommand = new DelegateCommand<object>(ResumeCommandFunction, CanResumeCommandFunction);
            _RemoveWorkflowCommand = new DelegateCommand<object>(RemoveWorkflowCommandFunction, CanRemoveWorkflowCommandFunction);

            // The facade starts, resumes and aborts workflows. Service events arrive on a separate
            // channel, m_proxy, which SubscribeService creates.
            m_workflowFacade = new WorkflowFacadeProxy();
        }

        /// <summary>
        /// The proxy is created with this object as the callback target, so service events are
        /// delivered to the handlers below. A faulted proxy cannot be used again, so it is aborted
        /// and replaced. It re-subscribes only when the channel is not open. One retry is made
        /// after a logged failure; a second failure goes to the caller, which logs it and shows a
        /// warning.
        /// </summary>
        private void SubscribeService()
        {
            if (m_proxy == null || m_proxy.State == System.ServiceModel.CommunicationState.Faulted)
            {
                if (m_proxy != null)
                {
                    m_proxy.Abort();
                }
                var instancecontext = new System.ServiceModel.InstanceContext(this);
                m_proxy = new WorkflowEventsSubscribeProxy(instancecontext);
            }
            try
            {
                if (m_proxy.State != System.ServiceModel.CommunicationState.Opened) {
                    m_proxy.Unsubscribe(string.Empty);
                    m_proxy.Subscribe(string.Empty);
                }
            }
            catch (Exception ex)
            {
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);

                if (m_proxy.State != System.ServiceModel.CommunicationState.Opened) {
                    m_proxy.Unsubscribe(string.Empty);
                    m_proxy.Subscribe(string.Empty);
                 }
            }
        }

        /// <summary>
        /// Runs on the finalizer thread when the instance is collected. It only closes the callback
        /// proxy and logs a failure to close, because an exception thrown from a finalizer would
        /// end the process.
        /// </summary>
        ~AnalysisInfo()
        {
            if (m_proxy != null)
            {
                try
                {
                    m_proxy.Close();
                }
                catch (Exception ex)
                {
                    string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                    m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                }
            }
        }
        #endregion

        #region private functions

        /// <summary>
        /// Pausing is done by aborting the workflow. The facade is not asked to pause.
        /// </summary>
        private void PauseCommandFunction(object sender)
        {
            AbortWorkflow();
        }
        /// <summary>
        /// Besides answering, this predicate shows or hides the pause button. The button follows
        /// JobStatus only when RaiseCanExecuteChanged makes it run again, so it is visible only
        /// while the last job status reported was Waiting.
        /// </summary>
        private bool CanPauseCommandFunction(object sender)
        {
            bool canPause = ProcessInfo.JobStatus == ExecutionStatus.Waiting;
            ProcessInfo.PauseVisibility = canPause ? Visibility.Visible : Visibility.Hidden;
            return canPause;
        }

        private void RestartCommandFunction(object sender)
        {
            workflowThread = new Thread(RestartWorkflow)
                             {
                                 IsBackground = true
                             };
            workflowThread.Start();
            InitialWorkflow();
            var logMessage = string.Format(ConstResource.LogRestartWorkflow, System.Reflection.MethodBase.GetCurrentMethod().Name, ModuleInfo.WorkflowID);
            m_Logger.Write(logMessage, Category.Information, Severity.Debug);
        }

        private void RestartWorkflow()
        {
            try
            {
                SubscribeService();
                m_workflowFacade.RestartWorkflow(ModuleInfo.WorkflowID, ModuleInfo.ApplicationID, Utilities.IxmelorResource.SQLiteDBKey, ModuleInfo.WorkflowScriptSource);
            }
            catch (Exception ex)
            {
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                Application.Current.Dispatcher.Invoke(new InvokeDelegate(ExecuteCallBack), string.Format(ConstResource.RestartWorkflow, ex.Message));
            }
        }
        
        private bool CanRestartCommandFunction(object sender)
        {
            return  ProcessInfo.Status == ExecutionStatus.Cancelled ||
                     ProcessInfo.Status == ExecutionStatus.Failed ||
                     ProcessInfo.Status == ExecutionStatus.Paused;
        }

      

        /// <summary>
        /// When the download tool is running, the user gets a warning and nothing else happens: no
        /// thread starts and the status is not reset.
        /// </summary>
        private void ResumeCommandFunction(object sender)
        {
            var awsinfo = container.Resolve<IIxmelorTransmiss>();
            if (UtilitiesHelper.DownloadToolIsRunning(awsinfo.SystemConfigurationFullName))
            {
                Application.Current.Dispatcher.Invoke(new InvokeDelegate(ExecuteCallBack), ConstResource.ResumeDownloadIsRunningMsg);
                return;
            }

            // The resume call runs on a background thread. InitialWorkflow then resets the display
            // on the calling thread at once, without waiting for the service call.
            workflowThread = new Thread(ResumeWorkflow)
            {
                IsBackground = true
            };
            workflowThread.Start();
            InitialWorkflow();
            var logMessage = string.Format(ConstResource.LogResumeWorkflow, System.Reflection.MethodBase.GetCurrentMethod().Name, ModuleInfo.WorkflowID);
            m_Logger.Write(logMessage, Category.Information, Severity.Debug);
        }

        /// <summary>
        /// Subscribing first lets the events of the resumed run reach this entry. A failure is
        /// shown through the dispatcher, because this method runs on a worker thread and WPF
        /// windows must be created on the UI thread.
        /// </summary>
        private void ResumeWorkflow()
        {
            try {
                SubscribeService();
                m_workflowFacade.ResumeWorkflow(ModuleInfo.WorkflowID, ModuleInfo.ApplicationID, Utilities.IxmelorResource.SQLiteDBKey, ModuleInfo.WorkflowScriptSource);
            }
            catch (Exception ex)
            {
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                Application.Current.Dispatcher.Invoke(new InvokeDelegate(ExecuteCallBack), string.Format(ConstResource.ResumeWorkflow, ex.Message));
            }
        }

        /// <summary>
        /// AllowResume is set by WorkflowStatusChanged from WorkflowCanResume when a workflow fails
        /// or is cancelled. For example, a Failed workflow whose database says it cannot resume
        /// keeps the resume button hidden.
        /// </summary>
        private bool CanResumeCommandFunction(object sender)
        {
            bool canResume = (ProcessInfo.Status == ExecutionStatus.Cancelled ||
                     ProcessInfo.Status == ExecutionStatus.Failed ||
                     ProcessInfo.Status == ExecutionStatus.Paused) &&                    
                     ProcessInfo.AllowResume;

            ProcessInfo.ResumeVisibility = canResume ? Visibility.Visible : Visibility.Hidden;
            return canResume;
        }

        /// <summary>
        /// Uses the same status test as CanRemoveWorkflowCommandFunction, apart from IsDeleting, so
        /// a request that comes while the workflow is active gets a warning instead of being
        /// ignored.
        /// </summary>
        private void RemoveWorkflowCommandFunction(object sender)
        {
            if (ProcessInfo.Status.Equals(ExecutionStatus.Running) ||
                ProcessInfo.Status.Equals(ExecutionStatus.Waiting) ||
                (ProcessInfo.Status.Equals(ExecutionStatus.Cancelling) && !LoadFromHistory))
            {
                var warningBox = container.Resolve<IMessageBoxService>().New();
                warningBox.ShowWarning(ConstResource.WFRunningMessage);
                return;
            }
            // Any answer other than Yes returns before anything is changed.
            var confirmBox = container.Resolve<IMessageBoxService>().New();
            confirmBox.ShowYesNo (ConstResource.WFCancelConfirmMessage, CustomDialogIcons.Question);
            if(confirmBox.DialogState != DialogState.Yes)   
            return;

            // IsDeleting blocks a second removal while this one runs. The saved status lets
            // DeleteWorkflow restore the entry if it fails. Setting Status to Cancelling makes the
            // resume predicate false, and the three requeries refresh the buttons before the
            // delete thread starts.
            IsDeleting = true;
            m_statusBeforeDelete = ProcessInfo.Status;
            ProcessInfo.Status = ExecutionStatus.Cancelling;
            ((DelegateCommand<object>)_PauseCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)_ResumeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)_RemoveWorkflowCommand).RaiseCanExecuteChanged();
            workflowThread = new Thread(DeleteWorkflow)
                {
                    IsBackground = true
                };
            workflowThread.Start();
        }

        /// <summary>
        /// When a cancel-parameter file exists, a cancel job runs and the entry is removed only
        /// when that job reports CancelComplete. Otherwise the entry is removed at once. A failure
        /// gives the entry back its status from before the delete, so it can be removed again.
        /// </summary>
        private void DeleteWorkflow()
        {
            try {
                // The history record is found by the submit date stored in ModuleInfo, the same
                // key that WorkflowCanResume uses.
                IWorkflowHistoryDataAccess wfDataAccess = IntializeWorkflowDataHistory();
                WorkflowItem wfItem = wfDataAccess.GetWorkflowBySubmitDate(ModuleInfo.SubmitDate);
                string deleteFile = string.Empty;
                if (wfItem != null)
                    deleteFile = wfItem.DeleteWorkflowParamFile;

                if (File.Exists(deleteFile))
                {
                        IJobCancelWorkflow cancelWorkflow = DIContainer.Resolve<IJobCancelWorkflow>(Utilities.IxmelorResource.IJobCancelWorkflow);
                        // The handler is attached before ExecuteJob, so status changes the cancel
                        // job raises while it runs reach cancelWorkflow_JobStatusChanged.
                        cancelWorkflow.JobStatusChanged +=new CancelJobStatusChangedHandler(cancelWorkflow_JobStatusChanged);
                        cancelWorkflow.ExecuteJob(new Job()
                        {
                            WorkflowID = ModuleInfo.WorkflowID,
                            AppID = ModuleInfo.ApplicationID,
                            JobParams = deleteFile
                        });
                }
                else {
                    // Runs on the dispatcher thread, as every change this class makes to the
                    // shared collection does, because DeleteWorkflow runs on a worker thread.
                    Application.Current.Dispatcher.Invoke(() => analysisInfoCollections.RemoveAnalysisInfo(_moduleID));  
                }
                // This log line is written in both branches, including when the cancel job was
                // only started and removal waits for CancelComplete.
                string logMessage = string.Format(ConstResource.LogWorkflowCanceledByUser, ModuleInfo.WorkflowScriptSource);
                m_Logger.Write(logMessage, Category.Information, Severity.Debug);
            }
            catch(Exception ex){
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                // Clearing IsDeleting and restoring the saved status make the remove command
                // available again. The requeries refresh the buttons before the warning is shown.
                IsDeleting = false;
                ProcessInfo.Status = m_statusBeforeDelete;
                ((DelegateCommand<object>)_PauseCommand).RaiseCanExecuteChanged();
                ((DelegateCommand<object>)_ResumeCommand).RaiseCanExecuteChanged();
                ((DelegateCommand<object>)_RemoveWorkflowCommand).RaiseCanExecuteChanged();
                Application.Current.Dispatcher.Invoke(new InvokeDelegate(ExecuteCallBack), string.Format(ConstResource.CancelWorkflowFailed, ex.Message));
            }
        }

        /// <summary>
        /// Method to intialize workflow data history. 
        /// </summary>
        /// <returns></returns>
        private IWorkflowHistoryDataAccess IntializeWorkflowDataHistory()
        {
            // Opens the history database. Its path is read from the configuration file named by
            // IIxmelorTransmiss and passed as a name-value entry to Initialize, which must run
            // before any query.
            var awsinfo = container.Resolve<IIxmelorTransmiss>();
            IWorkflowHistoryDataAccess wfDataAccess = new WorkflowHistoryDataAccess();
            var nvCollection = new System.Collections.Specialized.NameValueCollection();
            var dbPath = UtilitiesHelper.GetConfigWorkflowDBPath(awsinfo.AWConfigurationFullName);
            nvCollection.Add(DBWorkflowResource.DBNVColumnName, dbPath);
            wfDataAccess.Initialize(nvCollection);
            return wfDataAccess;
        }

        /// <summary>
        /// Acts only on CancelComplete. Every other status from the cancel job leaves the entry
        /// unchanged.
        /// </summary>
        private void cancelWorkflow_JobStatusChanged(object sender, CancelJobEventArgs jobEventArgs)
        {
            switch (jobEventArgs.Status.StatusValue)
            {
                case ExecutionStatus.CancelComplete:
                    Application.Current.Dispatcher.Invoke(() => analysisInfoCollections.RemoveAnalysisInfo(_moduleID));  
                    break;
                    
            }
        }

        /// <summary>
        /// False while the workflow is running or waiting, while it is cancelling (unless it was
        /// loaded from history), or while a delete is in progress. For example, an entry at status
        /// Created with IsDeleting false returns true.
        /// </summary>
        private bool CanRemoveWorkflowCommandFunction(object sender)
        {
            if (ProcessInfo.Status.Equals(ExecutionStatus.Running) ||
                ProcessInfo.Status.Equals(ExecutionStatus.Waiting) ||
                (ProcessInfo.Status.Equals(ExecutionStatus.Cancelling) && !LoadFromHistory) || IsDeleting)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region IAnalysisInfo Members

        /// <summary>
        /// Only the setters of the three command properties raise this event. The ProcessInfo
        /// fields are set directly on AnalysisDetails.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Get/set the module ID.
        /// </summary>
        public Guid ModuleID
        {
            get
            {
                return _moduleID;
            }
            private set
            {
                _moduleID = value;
            }
        }

        /// <summary>
        /// The wofklow module info.
        /// </summary>
        public AnalysisModuleInfo ModuleInfo { get; private set; }

        /// <summary>
        /// The analysis Detail Info.
        /// </summary>
        public AnalysisDetails ProcessInfo { get; private set; }

        /// <summary>
        /// Get/set the load  from history.
        /// </summary>
        public bool LoadFromHistory { get; set; }

        /// <summary>
        /// Get/set whether the module is active.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Called when module is active.
        /// </summary>
        public void SetActive()
        {

        }

        /// <summary>
        /// Called when module is not active.
        /// </summary>
        public void SetUnactive()
        {
          
        }
        /// <summary>
        /// Called when the user submit the workflow.
        /// </summary>
        /// 
        public bool SubmitWorkflow()
        {
            // The configuration holder is resolved before the try block, so a failure there goes
            // to the caller and not to the catch below.
            var awsinfo = container.Resolve<IIxmelorTransmiss>();
            try {
                IWorkflowInputParameters inputParams = ModuleInfo.WorkflowInputParameters;
                // One timestamp is given to both the input parameters and ModuleInfo. Later
                // lookups of the history record, for delete, resume and completion, search by this
                // submit date.
                inputParams.SubmitDate = ModuleInfo.SubmitDate = DateTime.Now;

                Zensaro.Common.Data.Configurations.ConfigurationAccess.GetConfigurationInstance(awsinfo.SystemConfigurationFullName, false);

                // The analysis type is the registration name of the creation manager. An unknown
                // type comes back as an exception whose message names the type, and the catch
                // below shows it.
                IWorkflowCreationManager workflowCreationManager = GetWorkflowCreationManager(ModuleInfo.AnalysisType);

                // The progress window is resolved by name and is indeterminate, because creation
                // reports no percentage.
                IProgressBarManager progressBar = DIContainer.Resolve<IProgressBarManager>(Utilities.IxmelorResource.ProgressView);

                progressBar.Message = Utilities.IxmelorResource.WorkflowStarting;
                progressBar.IsIndeterminate = true;
                progressBar.Show();

                bool status = false, isInprocessing = true;
                Exception creationError = null;

                // Creation runs on a worker thread while this thread polls every 100 ms, so the
                // caller does not return until creation ends. The progress bar is shown for the
                // whole wait. An exception from the creation is thrown again here, after the
                // progress bar is closed, so the catch below reports it.
                new Thread(() =>
                {
                    try
                    {
                        status = workflowCreationManager.CreateWorkflow(inputParams, m_AnalysisWorkflowData);
                    }
                    catch (Exception ex)
                    {
                        creationError = ex;
                    }
                    isInprocessing = false;

                })
                    {
                    IsBackground = true
                }.Start();
                while (isInprocessing)
                {
                    UtilityHelper.Sleep(100);
                }
                if (progressBar != null)
                {
                    progressBar.Close();
                }
                if (creationError != null)
                {
                    ExceptionDispatchInfo.Capture(creationError).Throw();
                }
                // When creation returns false, the manager's ErrMsg is shown as an error.
                // ModuleInfo then keeps no workflow or application ID, so the service callbacks
                // will not match this entry.
                if (!status)
                {
                    var warningBox = container.Resolve<IMessageBoxService>().New();
                    warningBox.ShowError(workflowCreationManager.ErrMsg);
                    return status;
                }

                // Each warning is asked about in turn. For example, with three warnings, answering
                // No to the second rolls the workflow back and returns false, and the third is
                // never shown.
                if (workflowCreationManager.WarningMsg.Count > 0)
                {
                    foreach (string msg in workflowCreationManager.WarningMsg)
                    {
                        var warningBox = container.Resolve<IMessageBoxService>().New();
                        warningBox.ShowYesNo(msg, CustomDialogIcons.Question);
                        if(warningBox.DialogState != DialogState.Yes) {
                            workflowCreationManager.UserRollbackWorkflow();
                            return false;
                        }
                    }	 
                }

                // These IDs are the filter that every service callback compares against. The
                // script path is passed to every facade call.
                ModuleInfo.ApplicationID = inputParams.ApplicationId;
                ModuleInfo.WorkflowID = m_AnalysisWorkflowData.WorkflowId;
                ModuleInfo.WorkflowScriptSource = m_AnalysisWorkflowData.WorkflowScript;
                ModuleInfo.WorkflowFolderName = m_AnalysisWorkflowData.WorkflowShortName;
                ModuleInfo.WorkflowDisplayName = m_AnalysisWorkflowData.WorkflowDisplayName;

                // The workflow's data store is opened on the script path, and the list of result
                // files the workflow will produce is read from it.
                var db = new DBWorkflowDataAccess();
                var nvCollection = new System.Collections.Specialized.NameValueCollection();
                nvCollection.Add(DBWorkflowResource.DBNVColumnName, m_AnalysisWorkflowData.WorkflowScript);
                db.Initialize(nvCollection);
                var resultFiles = new List<string>();
                
                db.GetResultfiles(ref resultFiles);
                ModuleInfo.Resultfiles = resultFiles;
                
                // The job progress table and the maximum rate are computed once, at submit time.
                // StatusProgressMessage moves the progress bar within this range during the run.
                ProcessInfo.JobProgress = GetJobProgress(m_AnalysisWorkflowData.WorkflowScript);
                ProcessInfo.MaxRate = GetMaxRate(ProcessInfo.JobProgress, ModuleInfo.WorkflowInputParameters.Table);
                ProcessInfo.ViewLogVisibility = Visibility.Hidden;
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, whether in creation, in the rethrown worker exception or in reading
                // the database, is logged, shown as a warning and reported as false.
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                Application.Current.Dispatcher.Invoke(new InvokeDelegate(ExecuteCallBack), string.Format(ConstResource.SubmitWorkflow, ex.Message));
                return false;
            }
           
        }

        /// <summary>
        /// A failed resolution is logged with full details. The exception thrown in its place
        /// carries only a message naming the requested type.
        /// </summary>
        private IWorkflowCreationManager GetWorkflowCreationManager(string workflowType)
        {
            try
            {
                return DIContainer.Resolve<IWorkflowCreationManager>(workflowType);
            }
            catch (Exception ex)
            {
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                throw new Exception(string.Format(ConstResource.BadWorkflowCreationManager, workflowType));                
            }
        }

        private IWorkflowInputParameters GetAnalysisInputParameterObject(string workflowType)
        {
            try
            {
                return DIContainer.Resolve<IWorkflowInputParameters>(workflowType);
            }
            catch (Exception ex)
            {
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                throw new Exception(string.Format (ConstResource.BadSetupParams, workflowType));
            }
        }

        /// <summary>
        /// Callers cast these fields to DelegateCommand&lt;object&gt; to raise CanExecuteChanged,
        /// so anything assigned through the public setters must be of that type.
        /// </summary>
        ICommand  _RemoveWorkflowCommand; 
        ICommand _PauseCommand;
        ICommand _ResumeCommand;
     
        /// <summary>
        /// Invoke the workflow.
        /// </summary>
        public void ExecuteWorkflow()
        {
            workflowThread = new Thread(StartWorkflow)
                             {
                                 IsBackground = true
                             };
            workflowThread.Start();
            InitialWorkflow();
        }

        /// <summary>
        /// Resets the display for a new run. JobStatus None hides the pause button. Status Created
        /// makes the resume predicate false and the remove predicate true, and the three requeries
        /// apply these right away.
        /// </summary>
        public void InitialWorkflow()
        {
            ProcessInfo.ProcessRate = 0;
            ProcessInfo.JobStatus = ExecutionStatus.None;
            ProcessInfo.Status = ExecutionStatus.Created;
            ProcessInfo.WorkflowCurrentStep = ConstResource.WFInitialize;
            ProcessInfo.ViewQCReportVisibility = Visibility.Hidden;
            ProcessInfo.ViewLogVisibility = Visibility.Hidden;
            ProcessInfo.ProcessBarVisibility = Visibility.Visible;
            ProcessInfo.StatusImageVisibility = Visibility.Hidden;
            ((DelegateCommand<object>)_PauseCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)_ResumeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)_RemoveWorkflowCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Runs on the background thread started by ExecuteWorkflow. It subscribes before calling
        /// the facade, so the events of this run reach this entry.
        /// </summary>
        private void StartWorkflow()
        {
            try {
                SubscribeService();
                m_workflowFacade.ExecuteWorkflow(ModuleInfo.WorkflowID, ModuleInfo.ApplicationID, Utilities.IxmelorResource.SQLiteDBKey, ModuleInfo.WorkflowScriptSource);
            }
            catch (Exception ex)
            {
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                Application.Current.Dispatcher.Invoke(new InvokeDelegate(ExecuteCallBack),string.Format( ConstResource.StartWorkflow, ex.Message));
            }
        }

        /// <summary>
        /// Cancel the process job invoked.
        /// </summary>
        public void AbortWorkflow()
        {
            try {
                
                ProcessInfo.ProcessRate = 0;
                ProcessInfo.ProcessBarVisibility = Visibility.Hidden;
                ProcessInfo.StatusImagePath = iconcancel;
                ProcessInfo.StatusImageVisibility = Visibility.Visible;
                ProcessInfo.PauseVisibility = Visibility.Hidden;
                SubscribeService();
                m_workflowFacade.AbortWorkflow(ModuleInfo.WorkflowID, ModuleInfo.ApplicationID);

                // workflowThread is the last thread started by this instance. If no thread was ever
                // started it is null, and the exception path shows the abort-failure warning.
                workflowThread.Abort();
                
                var logMessage = string.Format(ConstResource.LogJobCanceledByUser, System.Reflection.MethodBase.GetCurrentMethod().Name, ModuleInfo.WorkflowID);
                m_Logger.Write(logMessage, Category.Information, Severity.Debug);
            }
            catch (Exception ex)
            {
                string logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                Application.Current.Dispatcher.Invoke(new InvokeDelegate(ExecuteCallBack), string.Format(ConstResource.AbortWorkflow, ex.Message));
            }
        }

        /// <summary>
        /// Shows a string as a warning in a new message box. Worker threads reach it through
        /// Dispatcher.Invoke with InvokeDelegate.
        /// </summary>
        private void ExecuteCallBack(string callBackStatus)
        {
            var warningBox = container.Resolve<IMessageBoxService>().New();//Get New Instance.. each time
            warningBox.ShowWarning(callBackStatus);
        }

        /// <summary>
        /// Matches ExecuteCallBack, so Dispatcher.Invoke can be given the method and its single
        /// message argument.
        /// </summary>
        private delegate void InvokeDelegate(string callBackStatus );

        public ICommand RemoveWorkflowCommand
        {
            get { return _RemoveWorkflowCommand; }
            set
            {
                _RemoveWorkflowCommand = value;
                OnPropertyChanged("RemoveWorkflowCommand");
            }
        }
        public ICommand PauseCommand
        {
            get { return _PauseCommand; }
            set { _PauseCommand = value; OnPropertyChanged("PauseCommand"); }
        }

        public ICommand ResumeCommand
        {
            get { return _ResumeCommand; }
            set { _ResumeCommand = value; OnPropertyChanged("ResumeCommand"); }
        }
     

        #endregion

        #region IWorkflowServiceEvents Members

        

        /// <summary>
        /// Events for any other application or workflow ID are ignored, because every entry
        /// receives the same service broadcasts. A status string that is not an ExecutionStatus
        /// name becomes None.
        /// </summary>
        public void JobStatusChanged(string appID, string workflowID, string jobID, string jobStatus)
        {
            if (ModuleInfo.ApplicationID != appID || ModuleInfo.WorkflowID != workflowID)
            {
                return;
            }

            ExecutionStatus status;

            if (UtilityHelper.CheckStringValueInEnum(jobStatus, ExecutionStatus.None))
            {
                status = (ExecutionStatus)Enum.Parse(typeof(ExecutionStatus), jobStatus, true);
            }
            else
            {
                status = ExecutionStatus.None;
            }

            ProcessInfo.JobStatus = status;

            switch (status)
            {
                case ExecutionStatus.Completed:
                    if (ProcessInfo.Status != ExecutionStatus.Completed)
                    {
                        // m_firstJobComplete is never set back to true. Only the first completed
                        // job this instance hears about gets the first-job text; each later one
                        // gets the general completed text.
                        if (m_firstJobComplete)
                        {
                            ProcessInfo.WorkflowCurrentStep = ConstResource.WFFirstJobCompleted;
                            m_firstJobComplete = false;
                        }
                        else
                            ProcessInfo.WorkflowCurrentStep = ConstResource.WFJobCompleted;
                    }
                    break;
                // A cancelled job may make resume or removal available, so those two commands are
                // queried again here, as well as at the end.
                case ExecutionStatus.Cancelled:
                    ((DelegateCommand<object>)_ResumeCommand).RaiseCanExecuteChanged();
                    ((DelegateCommand<object>)_RemoveWorkflowCommand).RaiseCanExecuteChanged();
                    break;
                case ExecutionStatus.Running:
                    break;
                case ExecutionStatus.Cancelling:
                    break;
                case ExecutionStatus.Waiting:
                    break;
            }
            // A completed job keeps the step text chosen above.
            if (ProcessInfo.Status != ExecutionStatus.Completed && status != ExecutionStatus.Completed)
            {
                ProcessInfo.WorkflowCurrentStep = jobStatus;
            }
            // The short ID in the log line takes the first ten characters of workflowID, so an ID
            // shorter than ten characters throws here.
            Application.Current.Dispatcher.Invoke(() =>
                {
                    analysisInfoCollections.AppendStatus(string.Format(ConstResource.StatusShow, UtilityHelper.DateTimeWithMillieconds(), workflowID.Substring(0, 10), jobID, jobStatus));  
                });
            ((DelegateCommand<object>)_PauseCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)_ResumeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)_RemoveWorkflowCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Brings the main window forward: a minimized window is restored, otherwise it is
        /// activated. Then, on a background worker, SwitchToThisWindow is called after a 10 ms
        /// sleep. Finally a ResponseEvent asks for the dashboard module to become active.
        /// </summary>
        private void ActiveMainWindow()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                    if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                    {
                        Application.Current.MainWindow.WindowState = WindowState.Normal;
                    }
                    else
                    {
                        Application.Current.MainWindow.Activate();
                    }
                    // The window handle is read on the dispatcher thread, before the worker
                    // starts, because the worker may not touch the WPF window itself.
                    var hWnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                    var backgroundWorker = new System.ComponentModel.BackgroundWorker();
                    backgroundWorker.DoWork += (sender, e) => 
                                {
                                    Thread.Sleep(10);
                                    SwitchToThisWindow(hWnd, true);
                                };
                    backgroundWorker.RunWorkerAsync();

                    var evenAggregator = container.Resolve<IEventAggregator>();
                    evenAggregator.GetEvent<ResponseEvent>().Publish(new TransferEventArgs
                    {
                        ModuleName = "AnalysisSetupModule",
                        TransType = TransferType.ActiveModule,
                        SendContent = "WorkflowDashboardModule"
                    });
             });
        }

        /// <summary>
        /// The user32 function that brings the given window to the front. The second argument,
        /// true, asks for the same switch that Alt+Tab performs.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// Shows the log button when the script's folder holds any log or error file whose name
        /// contains the workflow folder name. For example, folder name Run1 and extension log give
        /// the pattern *Run1*.log. Directory.GetFiles throws when the folder does not exist.
        /// </summary>
        public void SetViewLogStatus()
        {
            string workflowpath = Path.GetDirectoryName(ModuleInfo.WorkflowScriptSource);
            var logFilter = "*" + ModuleInfo.WorkflowFolderName + "*" + "."+ Utilities.IxmelorResource.Logextension;
            var errorFilter = "*" + ModuleInfo.WorkflowFolderName + "*" + "." + Utilities.IxmelorResource.Errorsextension;
            if (Directory.GetFiles(workflowpath, logFilter).Length > 0  ||
                Directory.GetFiles(workflowpath, errorFilter).Length > 0)
            {
                ProcessInfo.ViewLogVisibility = Visibility.Visible;
            }
            else
            {
                ProcessInfo.ViewLogVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Handles changes in the status of the whole workflow, with the same ID filter and
        /// string-to-status parsing as the job callbacks.
        /// </summary>
        public void WorkflowStatusChanged(string appID, string workflowID, string workflowStatus, string message)
        {
            if (ModuleInfo.ApplicationID != appID || ModuleInfo.WorkflowID != workflowID)
            {
                return;
            }

            try {
                ExecutionStatus status;

                //check the job's parameters are valid defines in WorkflowStatus.
                if (UtilityHelper.CheckStringValueInEnum(workflowStatus, ExecutionStatus.None))
                {
                    status = (ExecutionStatus)Enum.Parse(typeof(ExecutionStatus), workflowStatus, true);
                }
                else
                {
                    status = ExecutionStatus.None;
                }

                switch (status)
                {
                    case ExecutionStatus.Running:
                        ProcessInfo.WorkflowCurrentStep = ConstResource.WFStarted;
                        ProcessInfo.Status = status;
                        break;
                    case ExecutionStatus.Completed:
                        // The result module for the analysis type decides whether the report
                        // button is shown. An empty or null name hides it.
                        var resultWindow = container.Resolve<IWorkflowViewResult>();
                        ModuleInfo.ResultModule = resultWindow.GetResultModuleByAnalysisType(ModuleInfo.AnalysisType);
                        ProcessInfo.ViewQCReportVisibility = !string.IsNullOrEmpty(ModuleInfo.ResultModule) ? Visibility.Visible : Visibility.Hidden;
                        ProcessInfo.ProcessRate = ProcessInfo.MaxRate; //Update the ProgressBar to complete
                        ProcessInfo.ProcessBarVisibility = Visibility.Hidden;
                        ProcessInfo.ProcessRate = 0;
                        ProcessInfo.StatusImagePath = iconsuccess;
                        ProcessInfo.StatusImageVisibility = Visibility.Visible;
                        ProcessInfo.WorkflowCurrentStep = ConstResource.WFCompleted;
                        SetViewLogStatus();
                        ActiveMainWindow();

                        var analysisWorkflowDb = GetAnalysisWorkflowDb();
                        // Uses the submit date held by the input parameters when they exist,
                        // otherwise the one in ModuleInfo, so that entries without input
                        // parameters can still find their history record.
                        DateTime submitDate = ModuleInfo.WorkflowInputParameters == null ? ModuleInfo.SubmitDate : ModuleInfo.WorkflowInputParameters.SubmitDate;
                        analysisWorkflowDb.UpdateWorkflowDate(new WorkflowItem() { SubmitDate = submitDate });

                        WorkflowItem wfItem = analysisWorkflowDb.GetWorkflowBySubmitDate(submitDate);
                        string workflowPath = string.Empty;
                        if (wfItem != null) {
                            workflowPath = wfItem.WorkflowPath;
                            // The final status and message are written to the workflow's own
                            // database only when its file still exists. Otherwise only the history
                            // date is updated.
                            if (File.Exists(workflowPath)) {
                                IWorkflowDataAccess wfDataAccess = DIContainer.Resolve<IWorkflowDataAccess>(Utilities.IxmelorResource.SQLiteDBKey);
                                var nvCollection = new System.Collections.Specialized.NameValueCollection();
                                nvCollection.Add(DBWorkflowResource.DBNVColumnName, workflowPath);
                                wfDataAccess.Initialize(nvCollection);
                                wfDataAccess.UpdateWorkflowStatus(workflowID, appID, new WorkflowStatus { StatusValue = status, StatusDescription = message });
                            }
                        }

                        break;
                    case ExecutionStatus.Failed:

                        ProcessInfo.ProcessRate = 0;
                        ProcessInfo.ProcessBarVisibility = Visibility.Hidden;
                        ProcessInfo.StatusImagePath = iconfail;
                        ProcessInfo.StatusImageVisibility = Visibility.Visible;
                        ProcessInfo.WorkflowCurrentStep = ConstResource.WFFailed;
                        // Asks the workflow database whether the run can go on. The result is read
                        // by CanResumeCommandFunction through AllowResume.
                        ProcessInfo.AllowResume = WorkflowCanResume(workflowID, appID);
                        SetViewLogStatus();
                        ActiveMainWindow();
                        break;
                    case ExecutionStatus.Cancelled:
                        ProcessInfo.ProcessRate = 0;
                        ProcessInfo.ProcessBarVisibility = Visibility.Hidden;
                        ProcessInfo.StatusImagePath = iconcancel;
                        ProcessInfo.StatusImageVisibility = Visibility.Visible;
                        ProcessInfo.WorkflowCurrentStep = ConstResource.WFCancelled;
                        ProcessInfo.AllowResume = WorkflowCanResume(workflowID, appID);
                        SetViewLogStatus();
                        break;
                   
                    case ExecutionStatus.CancelComplete:
                        // Removal requested through the workflow service ends here, on the
                        // dispatcher thread, as it does in the cancel-job handler.
                        Application.Current.Dispatcher.Invoke(() => analysisInfoCollections.RemoveAnalysisInfo(_moduleID)); 
                        break;
                   
                }

                // Runs after each case. The step text set in any case is replaced by the formatted
                // message with its newline characters removed, and Status becomes the parsed
                // value, None included.
                ProcessInfo.JobStatus = status;
                ProcessInfo.Status = status;
                ProcessInfo.WorkflowCurrentStep = string.Format( ConstResource.WFStatus, message).Replace("\n", string.Empty);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    analysisInfoCollections.AppendStatus(string.Format(ConstResource.StatusShowWithoutJob, UtilityHelper.DateTimeWithMillieconds(), workflowID.Substring(0, 10), message));
                });
                ((DelegateCommand<object>)_PauseCommand).RaiseCanExecuteChanged();
                ((DelegateCommand<object>)_ResumeCommand).RaiseCanExecuteChanged();
                ((DelegateCommand<object>)_RemoveWorkflowCommand).RaiseCanExecuteChanged();
            }
            catch(Exception ex) {
                // Errors are only logged. The warning is not shown, and the command requeries
                // above are skipped, so the buttons keep their previous state.
                var logMessage = string.Format(Utilities.IxmelorResource.LogFormat, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.Source, ex.StackTrace);
                m_Logger.Write(logMessage, Category.Exception, Severity.Error);
                
            }
        }

        /// <summary>
        /// Same database setup as IntializeWorkflowDataHistory, except that the data access object
        /// is resolved from the container by name instead of being created directly.
        /// </summary>
        private IWorkflowHistoryDataAccess GetAnalysisWorkflowDb() {
            var workflowDataAccess = DIContainer.Resolve<IWorkflowHistoryDataAccess>(Utilities.IxmelorResource.IWorkflowHistoryDataAccessMapName);
            var nvCollection = new System.Collections.Specialized.NameValueCollection();
            var awsinfo = container.Resolve<IIxmelorTransmiss>();
            var dbPath = UtilitiesHelper.GetConfigWorkflowDBPath(awsinfo.AWConfigurationFullName);
            nvCollection.Add(DBWorkflowResource.DBNVColumnName, dbPath);
            workflowDataAccess.Initialize(nvCollection);
            return workflowDataAccess;
        }

        /// <summary>
        /// Checks to see if workflow can be restarted or resumed
        /// </summary>
        /// <returns>true if success</returns>
        public bool WorkflowCanResume(string workflowID, string appID )
        {
            try
            {
                var wfDataAccess = GetAnalysisWorkflowDb();
                WorkflowItem wfItem = wfDataAccess.GetWorkflowBySubmitDate(ModuleInfo.SubmitDate);
                string workflowPath = string.Empty;
                if (wfItem != null) {
                    workflowPath = wfItem.WorkflowPath;
                    if (File.Exists(workflowPath)) {
                        IWorkflowDataAccess workflowDataAccess = DIContainer.Resolve<IWorkflowDataAccess>(Utilities.IxmelorResource.SQLiteDBKey);
                        var nvCollection = new System.Collections.Specialized.NameValueCollection();
                        nvCollection.Add(DBWorkflowResource.DBNVColumnName, workflowPath);
                        workflowDataAccess.Initialize(nvCollection);
                        return workflowDataAccess.CanResumeWorkflow(workflowID, appID);
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private void UpdateResult(string arrayType)
        {
            if (container.IsRegistered<IAnalysisData>())
                {
                    IAnalysisData analysisData = container.Resolve<IAnalysisData>();
                    if (analysisData != null)
                    {
                        var eventAggregator = container.Resolve<IEventAggregator>();
                        eventAggregator.GetEvent<RefModelFileRefreshEvent>().Publish(arrayType);
                    }
                }
        }

        /// <summary>
        /// Reports progress messages for jobs. After the ID filter and parsing, the status decides
        /// how far the progress bar moves before the message is shown and logged.
        /// </summary>
        public void StatusProgressMessage(string appID, string workflowID, string jobID, string jobStatus, string message)
        {
            if (ModuleInfo.ApplicationID != appID || ModuleInfo.WorkflowID != workflowID)
            {
                return;
            }

            ExecutionStatus status;

            if (UtilityHelper.CheckStringValueInEnum(jobStatus, ExecutionStatus.None))
            {
                status = (ExecutionStatus)Enum.Parse(typeof(ExecutionStatus), jobStatus, true);
            }
            else
            {
                status = ExecutionStatus.None;
            }
            
            ProcessInfo.JobStatus = status;

            switch (status)
            {
                // A running job moves the bar to the previous job's StepsSummary plus this job's
                // Rate. If no job has the previous order number, the bar is left unchanged.
                // StatusProgressMessage assumes JobProgress is not null; GetMaxRate is the only
                // place that checks for null.
                case ExecutionStatus.Running:
                    if (ProcessInfo.JobProgress.Keys.Contains(jobID))
                    {
                        if (ProcessInfo.JobProgress[jobID].JobOrder > 1)
                        {
                            int previousJobOrder = ProcessInfo.JobProgress[jobID].JobOrder - 1;
                            var previousJobProgress = ProcessInfo.JobProgress.Values.FirstOrDefault(p => p.JobOrder == previousJobOrder);

                            if (previousJobProgress == null)
                                break;

                            // Example: the previous job's summary is 5 and this job's Rate is 2,
                            // so the ProcessRate becomes 7.
                            ProcessInfo.ProcessRate = previousJobProgress.StepsSummary + ProcessInfo.JobProgress[jobID].Rate;
                        }
                        else
                        {   //Job Order ==1
                            ProcessInfo.ProcessRate += ProcessInfo.JobProgress[jobID].Rate;
                        }
                    }
                    break;
                // Waiting and Cancelling add the job's Rate but never go past the job's own
                // StepsSummary. For example, with ProcessRate 6, Rate 2 and StepsSummary 7, the
                // new rate 8 is capped to 7.
                case ExecutionStatus.Cancelling:
                case ExecutionStatus.Waiting:
                    if (ProcessInfo.JobProgress.Keys.Contains(jobID))
                    {
                        var newRate = ProcessInfo.ProcessRate + ProcessInfo.JobProgress[jobID].Rate;
                        if (newRate > ProcessInfo.JobProgress[jobID].StepsSummary)
                        {
                            ProcessInfo.ProcessRate = ProcessInfo.JobProgress[jobID].StepsSummary;
                        }
                        else
                        {
                            ProcessInfo.ProcessRate = newRate;
                        }
                    }
                    break;
                // A completed job jumps the bar to its cumulative StepsSummary, unless the whole
                // workflow has already completed.
                case ExecutionStatus.Completed:
                    if (ProcessInfo.Status != ExecutionStatus.Completed)
                    {
                        if (ProcessInfo.JobProgress.Keys.Contains(jobID))
                        {
                            ProcessInfo.ProcessRate = ProcessInfo.JobProgress[jobID].StepsSummary;
                        }
                    }
                    break;
                // These statuses change neither the bar nor the step text here. The shared update
                // after the switch still runs for them.
                case ExecutionStatus.None:
                case ExecutionStatus.Created:
                case ExecutionStatus.Failed:
                case ExecutionStatus.Cancelled:
                case ExecutionStatus.CancelComplete:
                case ExecutionStatus.Paused:
                    break;
                case ExecutionStatus.IncompleteFiles:
                    if (ProcessInfo.Status != ExecutionStatus.Completed)
                    {
                        ProcessInfo.WorkflowCurrentStep = message;
                    }
                    break;
                // Reached only by an ExecutionStatus value not listed above. The exception is not
                // caught in this method.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Unless the workflow has completed, every progress message becomes the step text. For
            // IncompleteFiles this repeats what its case already set.
            if (ProcessInfo.Status != ExecutionStatus.Completed)
            {
                ProcessInfo.WorkflowCurrentStep = message;
            }

            // The description always takes the latest message, even after completion, when the
            // step text is frozen.
            ProcessInfo.WorkflowDescription = message;
            
            Application.Current.Dispatcher.Invoke(() =>
            {
                analysisInfoCollections.AppendStatus(string.Format(ConstResource.StatusShowWithoutStatus, UtilityHelper.DateTimeWithMillieconds(), workflowID.Substring(0, 10), jobID, message));
            });  
            ((DelegateCommand<object>)_PauseCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)_ResumeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)_RemoveWorkflowCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Same ID filter as the other callbacks, so only this workflow's entry shows the message.
        /// </summary>
        public void JobNeedsResources(string appID, string workflowID, string jobID, string jobStatus)
        {
            if (ModuleInfo.ApplicationID != appID || ModuleInfo.WorkflowID != workflowID)
            {
                return;
            }

            // Once the workflow has completed, later job messages no longer change the step text.
            // They are still written to the status log below.
            if (ProcessInfo.Status != ExecutionStatus.Completed)
                ProcessInfo.WorkflowCurrentStep = jobStatus;

            Application.Current.Dispatcher.Invoke(() =>
            {
                analysisInfoCollections.AppendStatus(string.Format(ConstResource.StatusShow, UtilityHelper.DateTimeWithMillieconds(), workflowID.Substring(0, 10), jobID, jobStatus));
            });

        }


    
        #endregion
         
        #region private function

        /// <summary>
        /// Reads the workflow's progress table, keyed by job ID as StatusProgressMessage looks it
        /// up. The dictionary comes from the data access call's out parameter and is returned
        /// unchanged, so GetMaxRate checks it for null.
        /// </summary>
        private Dictionary<string, JobProgress> GetJobProgress(string workflowScriptSource)
        {
            var workflowDataAccess = DIContainer.Resolve<IWorkflowDataAccess>(Utilities.IxmelorResource.SQLiteDBKey);
            var nvCollection = new System.Collections.Specialized.NameValueCollection();
            nvCollection.Add(DBWorkflowResource.DBNVColumnName, workflowScriptSource);
            workflowDataAccess.Initialize(nvCollection);
            Dictionary<string,JobProgress> allJobProgress  = null;
            workflowDataAccess.GetJobProgress(out allJobProgress );
            return allJobProgress;
        }

        /// <summary>
        /// Returns the progress bar's maximum and fills each job's CurrentJobSteps and
        /// StepsSummary. Null or empty input gives 0.
        /// </summary>
        private double GetMaxRate(Dictionary<string,JobProgress> jobProgress, InputTable table)
        {
            double maxRate = 0;

            //Calc all steps * cel file for each job
            if( jobProgress != null && jobProgress.Values.Count > 0){
                int totalCelFiles = 0;
                // Counts CEL files as the non-blank cells in input columns whose first extension
                // ends with the CEL extension, ignoring case. Each row can add one count per
                // matching column.
                if ((table != null) && table.Rows.Any() && table.Columns.Any())
                {
                    foreach (var row in table.Rows)
                    {
                        foreach (var column in table.Columns.Where(c =>
                        {
                            var extn = c.Extensions.FirstOrDefault();
                            return extn != null && (c.ColumnType == ColumnType.Input &&
                                                  extn.EndsWith(Utilities.IxmelorResource.CelFileExt, true, null));
                        }))
                        {
                            if (string.IsNullOrWhiteSpace(row[column])) continue;
                            totalCelFiles++;
                        }
                    }
                }

                // Running sums follow the dictionary's enumeration order, not JobOrder. Example:
                // job A with NumSteps 2, StepsPerSourceFile 1, Rate 1 and 3 CEL files gives
                // (2+3)*1=5, summary 5. Job B with NumSteps 1, StepsPerSourceFile 0, Rate 2 gives
                // 2, summary 7.
                for (int i = 0; i < jobProgress.Values.Count; i++)
                {
                    var jobStep = jobProgress.Values.ElementAt(i);
                    float numSteps = (jobStep.NumSteps + jobStep.StepsPerSourceFile * totalCelFiles) * jobStep.Rate;
                    jobStep.CurrentJobSteps = numSteps;
                    maxRate += numSteps;
                    jobStep.StepsSummary = numSteps + (i > 0 ? jobProgress.Values.ElementAt(i - 1).StepsSummary : 0) ;
                }
                // Adds the last job's Rate once more, leaving room for that job's final Running
                // step. In the example above the maximum becomes 5+2+2=9.
                maxRate += jobProgress.Values.ElementAt(jobProgress.Values.Count-1).Rate;//Extra for last job's progress bar responds
            }
           return maxRate;
        }

        #endregion

        #region private fields

        private IUnityContainer container;
        IWorkflowFacade m_workflowFacade;
        /// <summary>
        /// The WCF callback channel. SubscribeService creates it, or replaces it when faulted; the
        /// finalizer closes it.
        /// </summary>
        WorkflowEventsSubscribeProxy m_proxy;
        private IAnalysisInfoCollections analysisInfoCollections;

        /// <summary>
        /// Filled by the creation manager during SubmitWorkflow. Its workflow ID, script and names
        /// are then copied into ModuleInfo.
        /// </summary>
        private readonly WorkflowFramework.AnalysisWorkflowData m_AnalysisWorkflowData = new WorkflowFramework.AnalysisWorkflowData();
        /// <summary>
        /// Image paths for the status icon, chosen by AbortWorkflow and WorkflowStatusChanged for
        /// cancelled, failed and successful runs.
        /// </summary>
        public string iconfail =  ConstResource.WorkflowFailImage;
        public string iconcancel = ConstResource.WorkflowCancelImage;
        public string iconsuccess = ConstResource.WorkflowSuccessImage;
         private ILogger m_Logger;
         /// <summary>
         /// True from confirmed removal until DeleteWorkflow fails. While true, the remove
         /// predicate returns false.
         /// </summary>
         private bool IsDeleting;
         /// <summary>
         /// The status saved when removal starts. DeleteWorkflow restores it if the delete throws.
         /// </summary>
         private ExecutionStatus m_statusBeforeDelete;
         private Guid _moduleID;
         /// <summary>
         /// The last background thread started for execute, resume or delete. AbortWorkflow aborts
         /// whichever of these it holds.
         /// </summary>
         private Thread workflowThread;
         /// <summary>
         /// Starts true and is cleared by the first completed job that JobStatusChanged reports.
         /// </summary>
         private bool m_firstJobComplete = true;
        #endregion
    }
}
