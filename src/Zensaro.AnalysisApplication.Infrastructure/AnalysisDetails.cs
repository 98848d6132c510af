/*
 * Holds the live state of one workflow run for a bound view: status values, step and message
 * texts, progress bar figures, per-job progress and the visibility of each control. Every setter
 * stores its value and then raises PropertyChanged with the property's name, so the view picks up
 * each change as it is made. There is no equality check, so assigning the same value again still
 * raises the event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Zensaro.WorkflowFramework;

namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// How a workflow run is going, as the dashboard's view shows it. Each property raises
    /// PropertyChanged when set.
    /// </summary>
    public class AnalysisDetails : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Enum fields start at their first member, so a new instance reports None for both
        /// statuses until they are set.
        /// </summary>
        private ExecutionStatus m_Status;
        private ExecutionStatus m_JobStatus;
        private string m_WorkflowCurrentStep;
        private string m_WorkflowDescription;
        private string m_StatusImagePath;
        /// <summary>
        /// Both start at 0, and nothing here keeps ProcessRate between 0 and MaxRate, so callers
        /// set the two together.
        /// </summary>
        private double m_ProcessRate;
        private double m_MaxRate;
        private bool m_AllowResume;
        /// <summary>
        /// Only assigning a new dictionary raises PropertyChanged; adding, removing or changing
        /// entries in the current one does not, so a bound view sees such edits only when the
        /// property is set again.
        /// </summary>
        private Dictionary<string, JobProgress> m_JobProgress;
        /// <summary>
        /// Visibility's default member is Visible, so every control these fields govern shows until
        /// a setter hides it.
        /// </summary>
        private Visibility m_WorkflowCurrentStepVisibility;
        private Visibility m_ViewQCReportVisibility;
        private Visibility m_ViewLogVisibility;
        private Visibility m_ProcessBarVisibility;
        private Visibility m_StatusImageVisibility;
        private Visibility m_ResumeVisibility;
        private Visibility m_PauseVisibility;
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Starting with an empty delegate keeps the invocation list non-empty, so raising the
        /// event with no subscribers does nothing instead of throwing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local once means the check and the call use the same list,
            // even if a handler is removed on another thread in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // The name must match the property's name exactly; a renamed property whose string
                // literal is not renamed with it leaves bindings showing the old value.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get/set the workflow's status.
        /// </summary>
        public ExecutionStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; OnPropertyChanged("Status"); }
        }

        /// <summary>
        /// Get/set the status of the workflow's current job.
        /// </summary>
        public ExecutionStatus JobStatus
        {
            get { return m_JobStatus; }
            set { m_JobStatus = value; OnPropertyChanged("JobStatus"); }
        }

        /// <summary>
        /// Get/set the text of the current step.
        /// </summary>
        public string WorkflowCurrentStep
        {
            get { return m_WorkflowCurrentStep; }
            set { m_WorkflowCurrentStep = value; OnPropertyChanged("WorkflowCurrentStep"); }
        }

        /// <summary>
        /// Get/set the last message of the workflow service.
        /// </summary>
        public string WorkflowDescription
        {
            get { return m_WorkflowDescription; }
            set { m_WorkflowDescription = value; OnPropertyChanged("WorkflowDescription"); }
        }

        /// <summary>
        /// Get/set the status icon.
        /// </summary>
        public string StatusImagePath
        {
            get { return m_StatusImagePath; }
            set { m_StatusImagePath = value; OnPropertyChanged("StatusImagePath"); }
        }

        /// <summary>
        /// Get/set the progress bar's value.
        /// </summary>
        public double ProcessRate
        {
            get { return m_ProcessRate; }
            set { m_ProcessRate = value; OnPropertyChanged("ProcessRate"); }
        }

        /// <summary>
        /// Get/set the progress bar's maximum.
        /// </summary>
        public double MaxRate
        {
            get { return m_MaxRate; }
            set { m_MaxRate = value; OnPropertyChanged("MaxRate"); }
        }

        /// <summary>
        /// Get/set whether the workflow database lets the run resume.
        /// </summary>
        public bool AllowResume
        {
            get { return m_AllowResume; }
            set { m_AllowResume = value; OnPropertyChanged("AllowResume"); }
        }

        /// <summary>
        /// Get/set the progress figures of each job, by job ID.
        /// </summary>
        public Dictionary<string, JobProgress> JobProgress
        {
            get { return m_JobProgress; }
            set { m_JobProgress = value; OnPropertyChanged("JobProgress"); }
        }

        /// <summary>
        /// The seven Visibility properties below follow the same store-then-notify pattern; which
        /// control each one governs is set by the view that binds to it.
        /// </summary>
        public Visibility WorkflowCurrentStepVisibility
        {
            get { return m_WorkflowCurrentStepVisibility; }
            set { m_WorkflowCurrentStepVisibility = value; OnPropertyChanged("WorkflowCurrentStepVisibility"); }
        }

        public Visibility ViewQCReportVisibility
        {
            get { return m_ViewQCReportVisibility; }
            set { m_ViewQCReportVisibility = value; OnPropertyChanged("ViewQCReportVisibility"); }
        }

        public Visibility ViewLogVisibility
        {
            get { return m_ViewLogVisibility; }
            set { m_ViewLogVisibility = value; OnPropertyChanged("ViewLogVisibility"); }
        }

        public Visibility ProcessBarVisibility
        {
            get { return m_ProcessBarVisibility; }
            set { m_ProcessBarVisibility = value; OnPropertyChanged("ProcessBarVisibility"); }
        }

        public Visibility StatusImageVisibility
        {
            get { return m_StatusImageVisibility; }
            set { m_StatusImageVisibility = value; OnPropertyChanged("StatusImageVisibility"); }
        }

        public Visibility ResumeVisibility
        {
            get { return m_ResumeVisibility; }
            set { m_ResumeVisibility = value; OnPropertyChanged("ResumeVisibility"); }
        }

        public Visibility PauseVisibility
        {
            get { return m_PauseVisibility; }
            set { m_PauseVisibility = value; OnPropertyChanged("PauseVisibility"); }
        }
        #endregion
    }
}
