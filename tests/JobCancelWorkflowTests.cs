/*
 * Runs the resolved cancel workflow on a job whose JobParams is a parameter file listing paths,
 * one per line. The test checks that listed folders and files are deleted and that unlisted ones
 * stay. It also checks that a blank line and a missing path do not stop the run. Exactly two
 * status events arrive, Deleted and then CancelComplete, each carrying the parameter file.
 */
using System.Collections.Generic;
using System.IO;
using Utilities;
using Xunit;
using Zensaro.Core.Common;
using Zensaro.WorkflowFramework;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo.Tests
{
    public class JobCancelWorkflowTests
    {
        [Fact]
        public void ExecuteJob_DeletesWhatTheParameterFileListsThenReportsDeletedAndCancelComplete()
        {
            using (var environment = new TestEnvironment())
            {
                string folder = TestEnvironment.CreateFolder(environment.WorkFolder, "run");
                // The file inside makes the folder non-empty, so removing it needs a recursive
                // delete.
                environment.WriteFile(Path.Combine("work", "run", "inside.log"));
                string file = environment.WriteFile("result.txt");
                string kept = environment.WriteFile("kept.txt");
                // The listed entries are the folder, a blank line, the result file and a path that
                // does not exist.
                string parameterFile = environment.WriteFile("run.del", folder, "", file, Path.Combine(environment.Folder, "missing"));
                IJobCancelWorkflow cancelWorkflow = DIContainer.Resolve<IJobCancelWorkflow>(IxmelorResource.IJobCancelWorkflow);
                var reports = new List<string>();
                cancelWorkflow.JobStatusChanged += (sender, e) => reports.Add(e.Status.StatusValue + " " + e.JobParams);

                cancelWorkflow.ExecuteJob(new Job { WorkflowID = "wf1", AppID = "app", JobParams = parameterFile });

                Assert.False(Directory.Exists(folder));
                Assert.False(File.Exists(file));
                Assert.True(File.Exists(kept));
                Assert.Equal(new[] { "Deleted " + parameterFile, "CancelComplete " + parameterFile }, reports);
                // Each resolution yields a new workflow, so handlers attached in one test do not
                // carry over to another.
                Assert.NotSame(cancelWorkflow, DIContainer.Resolve<IJobCancelWorkflow>(IxmelorResource.IJobCancelWorkflow));
            }
        }
    }
}
