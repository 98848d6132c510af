/*
 * Adds history rows of several schema versions and statuses, then runs
 * ValidateExistingWorkflows.CleanAWEnvironment against the environment's two configuration files.
 * It checks which rows and files are removed and the single message that names the deleted jobs.
 * By default AW.config supports only "2.0", so rows of version 1.0 or with no version are
 * unsupported. An in-progress row survives only while its workflow file exists. A workflow name
 * with several rows appears once in the message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Utilities;
using Xunit;
using Zensaro.AnalysisApplication.Infrastructure;
using Zensaro.Core.Common;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo.Tests
{
    /// <summary>
    /// The clean-up of unsupported saved jobs, joined as AnalysisInfoCollections joins it.
    /// </summary>
    public class ValidateExistingWorkflowsTests
    {
        #region Methods
        private static IList<string> CleanAWEnvironment(TestEnvironment environment)
        {
            // The history path is read back from AW.config, the same value the environment wrote
            // there.
            string historyFile = UtilitiesHelper.GetConfigWorkflowDBPath(environment.AWConfigFile);
            var validator = new ValidateExistingWorkflows(environment.SystemConfigFile, historyFile,
                DIContainer.Resolve<ILogger>(IxmelorResource.TextLoggerKey));
            IList<string> errorMessageList = new List<string>();
            // Messages are appended to the list passed by ref; the helper returns that list so
            // each test can assert on it.
            validator.CleanAWEnvironment(environment.AWConfigFile, ref errorMessageList);
            return errorMessageList;
        }
        #endregion

        #region Tests
        [Fact]
        public void CleanAWEnvironment_DeletesUnsupportedJobsAndNamesEachOnce()
        {
            using (var environment = new TestEnvironment())
            {
                DateTime now = DateTime.Now;
                string workflowFile = environment.WriteFile("running.wf");

                // A: its delete-parameter file lists its work folder and a result file.
                string aWork = TestEnvironment.CreateFolder(environment.WorkFolder, "A_work");
                string aResult = environment.WriteFile("A.txt");
                string aParams = environment.WriteFile("A.del", aWork, aResult);
                environment.AddHistoryRow(now.AddHours(-5), "A", "1.0", "Failed", deleteParamFile: aParams);

                // B: no delete-parameter file, so its work and temp folders are removed directly.
                DateTime bDate = now.AddHours(-4);
                // The folder name joins the workflow name and its submit date in TimestampFormat,
                // the name under which B's work and temp folders are found.
                string bFolder = "B" + bDate.ToString(IxmelorResource.TimestampFormat);
                string bWork = TestEnvironment.CreateFolder(environment.WorkFolder, bFolder);
                string bTemp = TestEnvironment.CreateFolder(environment.TempFolder, bFolder);
                // This delete-parameter file does not exist, so the folders are removed by name
                // instead.
                environment.AddHistoryRow(bDate, "B", "1.0", "Successful", deleteParamFile: Path.Combine(environment.Folder, "missing.del"));
                // A second B row with no version is also deleted, yet "Display B" appears only
                // once in the message.
                environment.AddHistoryRow(now.AddHours(-3), "B", null, "Cancelled");

                // In progress: kept while its workflow file exists, deleted once it is gone.
                environment.AddHistoryRow(now.AddHours(-2), "C", "1.0", "In_Progress", workflowFile);
                // The ".gone" path does not exist, so E is deleted even though it is in progress.
                environment.AddHistoryRow(now.AddHours(-1), "E", "1.0", "In_Progress", workflowFile + ".gone");
                // D's version 2.0 is supported, so D stays.
                environment.AddHistoryRow(now, "D", "2.0", "Failed");

                IList<string> messages = CleanAWEnvironment(environment);

                Assert.False(Directory.Exists(aWork));
                Assert.False(File.Exists(aResult));
                Assert.False(Directory.Exists(bWork));
                Assert.False(Directory.Exists(bTemp));
                // Only C, which is in progress with an existing file, and the supported D are
                // left, in submit order.
                Assert.Equal(new[] { "C", "D" }, environment.HistoryNames());
                // The display names are joined by "\n" in submit order, each once, into one
                // formatted message.
                string deleted = string.Format(ConstResource.NotSupportedWorkflowDeletedUserMsg, "Display A\nDisplay B\nDisplay E");
                Assert.Equal(new[] { deleted }, messages);
            }
        }

        [Fact]
        public void CleanAWEnvironment_AddsNoMessageWhenNothingIsDeleted()
        {
            // Supporting "1.0,2.0" keeps D. C's version 0.9 is unsupported, but C stays because
            // its workflow file exists.
            using (var environment = new TestEnvironment("1.0,2.0"))
            {
                environment.AddHistoryRow(DateTime.Now.AddHours(-1), "C", "0.9", "In_Progress", environment.WriteFile("running.wf"));
                environment.AddHistoryRow(DateTime.Now, "D", "1.0", "Failed");

                // When nothing is deleted, no message is added at all, not even one with an empty
                // name list.
                Assert.Empty(CleanAWEnvironment(environment));
                Assert.Equal(new[] { "C", "D" }, environment.HistoryNames());
            }
        }
        #endregion
    }
}
