namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The progress figures of one job of a workflow.
    /// </summary>
    public class JobProgress
    {
        /// <summary>
        /// The job's place in the workflow, from 1.
        /// </summary>
        public int JobOrder { get; set; }
        public int NumSteps { get; set; }
        public int StepsPerSourceFile { get; set; }
        public float Rate { get; set; }
        /// <summary>
        /// The job's share of the progress bar.
        /// </summary>
        public float CurrentJobSteps { get; set; }
        /// <summary>
        /// The shares of this job and of the jobs before it.
        /// </summary>
        public float StepsSummary { get; set; }
    }
}
