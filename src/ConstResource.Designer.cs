#pragma warning disable 1591

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ConstResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ConstResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo.ConstResource", typeof(ConstResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Abort First Job and All Others..
        /// </summary>
        public static string AbortWorkflow {
            get {
                return ResourceManager.GetString("AbortWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad Setup Parameters.
        /// </summary>
        public static string BadSetupParams {
            get {
                return ResourceManager.GetString("BadSetupParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad Workflow Creation Manager.
        /// </summary>
        public static string BadWorkflowCreationManager {
            get {
                return ResourceManager.GetString("BadWorkflowCreationManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel Further Processing of Current Job..
        /// </summary>
        public static string CancelWorkflow {
            get {
                return ResourceManager.GetString("CancelWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to cancel Workflow: 
        ///Please manually use job management to cancel the running workflow..
        /// </summary>
        public static string CancelWorkflowFailed {
            get {
                return ResourceManager.GetString("CancelWorkflowFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging deletion of log at {0}..
        /// </summary>
        public static string DeleteLog {
            get {
                return ResourceManager.GetString("DeleteLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The analysis type{0} is not retrieve from workflow metadata information.
        /// </summary>
        public static string ExceptionAnalysisTypeCannotNull {
            get {
                return ResourceManager.GetString("ExceptionAnalysisTypeCannotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Saved Workflows failed.
        /// </summary>
        public static string LoadHistoryFailed {
            get {
                return ResourceManager.GetString("LoadHistoryFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User cancelled operation.
        /// </summary>
        public static string LogJobCanceledByUser {
            get {
                return ResourceManager.GetString("LogJobCanceledByUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart job from its initial phase..
        /// </summary>
        public static string LogRestartWorkflow {
            get {
                return ResourceManager.GetString("LogRestartWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resume the workflow from the failed job..
        /// </summary>
        public static string LogResumeWorkflow {
            get {
                return ResourceManager.GetString("LogResumeWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WorkflowExecution:   WorkflowUID about to cancel.
        /// </summary>
        public static string LogWorkflowCanceledByUser {
            get {
                return ResourceManager.GetString("LogWorkflowCanceledByUser", resourceCulture);
            }
        }

        public static string NonSupportedWorkflowDeleted {
            get {
                return ResourceManager.GetString("NonSupportedWorkflowDeleted", resourceCulture);
            }
        }

        public static string NotSupportedWorkflowDeletedUserMsg {
            get {
                return ResourceManager.GetString("NotSupportedWorkflowDeletedUserMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re-Run from Beginning.
        /// </summary>
        public static string RestartWorkflow {
            get {
                return ResourceManager.GetString("RestartWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random download is running.
        ///Please wait until it is complete before attempting to resume processing.
        /// </summary>
        public static string ResumeDownloadIsRunningMsg {
            get {
                return ResourceManager.GetString("ResumeDownloadIsRunningMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resume From Failed Job.
        /// </summary>
        public static string ResumeWorkflow {
            get {
                return ResourceManager.GetString("ResumeWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Work.
        /// </summary>
        public static string StartWorkflow {
            get {
                return ResourceManager.GetString("StartWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status = 
        ///
        ///Job = .
        /// </summary>
        public static string StatusShow {
            get {
                return ResourceManager.GetString("StatusShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///Job = .
        /// </summary>
        public static string StatusShowWithoutJob {
            get {
                return ResourceManager.GetString("StatusShowWithoutJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status = .
        /// </summary>
        public static string StatusShowWithoutStatus {
            get {
                return ResourceManager.GetString("StatusShowWithoutStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Job is already added..
        /// </summary>
        public static string SubmitWorkflow {
            get {
                return ResourceManager.GetString("SubmitWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selecting all will delete the current job and all other jobs. This cannot be undone.
        ///
        ///Delete?.
        /// </summary>
        public static string WFCancelConfirmMessage {
            get {
                return ResourceManager.GetString("WFCancelConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled.
        /// </summary>
        public static string WFCancelled {
            get {
                return ResourceManager.GetString("WFCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed.
        /// </summary>
        public static string WFCompleted {
            get {
                return ResourceManager.GetString("WFCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        public static string WFFailed {
            get {
                return ResourceManager.GetString("WFFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Job Completed.
        /// </summary>
        public static string WFFirstJobCompleted {
            get {
                return ResourceManager.GetString("WFFirstJobCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verifying Data Download before analysis..
        /// </summary>
        public static string WFInitialize {
            get {
                return ResourceManager.GetString("WFInitialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Completed.
        /// </summary>
        public static string WFJobCompleted {
            get {
                return ResourceManager.GetString("WFJobCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New work available for processing:
        ///
        ///{0}
        ///.
        /// </summary>
        public static string WFRunningMessage {
            get {
                return ResourceManager.GetString("WFRunningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Started..
        /// </summary>
        public static string WFStarted {
            get {
                return ResourceManager.GetString("WFStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status:.
        /// </summary>
        public static string WFStatus {
            get {
                return ResourceManager.GetString("WFStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terminated unexpectedly..
        /// </summary>
        public static string WFTerminatedUnexpectedlyStatusDesc {
            get {
                return ResourceManager.GetString("WFTerminatedUnexpectedlyStatusDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /Zensaro.AnalysisApplication.Resources;component/Images/fetch_2.png.
        /// </summary>
        public static string WorkflowCancelImage {
            get {
                return ResourceManager.GetString("WorkflowCancelImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /Zensaro.AnalysisApplication.Resources;component/Images/fail_2.png.
        /// </summary>
        public static string WorkflowFailImage {
            get {
                return ResourceManager.GetString("WorkflowFailImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /Zensaro.AnalysisApplication.Resources;component/Images/pass_2.png.
        /// </summary>
        public static string WorkflowSuccessImage {
            get {
                return ResourceManager.GetString("WorkflowSuccessImage", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
