/*
 * Writes rows with raw SQL and reads them back through WorkflowHistoryDataAccess. The tests cover
 * the exact-date lookup with its status and split file lists, and the 30-day windows by submit
 * date and by deletion age. They also cover UpdateWorkflowDate and RemoveWorkflow, keyed either by
 * submit date or by delete-parameter file.
 */
using System;
using System.Linq;
using Xunit;
using Zensaro.WorkflowFramework;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo.Tests
{
    public class WorkflowHistoryDataAccessTests
    {
        [Fact]
        public void GetWorkflowBySubmitDate_ReadsTheRunWithItsStatusAndFiles()
        {
            using (var environment = new TestEnvironment())
            {
                DateTime submitDate = DateTime.Now.AddMinutes(-1);
                // The lowercase status "successful" still reads back as
                // ExecutionStatus.Successful.
                environment.AddHistoryRow(submitDate, "A", "2.0", "successful", "A.wf", "A.del");
                DateTime noStatusDate = DateTime.Now;
                // A row with no status reads back with a null WorkflowStatus rather than a default
                // status.
                environment.AddHistoryRow(noStatusDate, "B", "2.0", null);
                IWorkflowHistoryDataAccess history = environment.OpenHistory();

                WorkflowItem item = history.GetWorkflowBySubmitDate(submitDate);
                Assert.Equal(new object[] { "A", "A.wf", "A.del", ExecutionStatus.Successful, "successful run" },
                    new object[] { item.WorkflowName, item.WorkflowPath, item.DeleteWorkflowParamFile, item.WorkflowStatus.StatusValue, item.WorkflowStatus.StatusDescription });
                Assert.Equal(new[] { "A1.CEL", "A2.CEL" }, item.Sourcefiles);
                Assert.Equal(new[] { "A.txt" }, item.Resultfiles);
                Assert.Null(history.GetWorkflowBySubmitDate(noStatusDate).WorkflowStatus);
                // One millisecond earlier matches no row, so the lookup is exact and returns null
                // on no match.
                Assert.Null(history.GetWorkflowBySubmitDate(submitDate.AddMilliseconds(-1)));
            }
        }

        [Fact]
        public void DayWindows_SplitRunsByRetentionDate()
        {
            using (var environment = new TestEnvironment())
            {
                DateTime now = DateTime.Now;
                environment.AddHistoryRow(now.AddDays(-1), "Recent", "2.0", "Failed");
                environment.AddHistoryRow(now.AddDays(-40), "Old", "2.0", "Failed");
                environment.AddHistoryRow(now.AddDays(-10), "Kept", "2.0", "Failed", retentionDate: now.AddDays(-2));
                environment.AddHistoryRow(now.AddDays(-20), "Expired", "2.0", "Failed", retentionDate: now.AddDays(-31));
                IWorkflowHistoryDataAccess history = environment.OpenHistory();

                // The submit window keeps rows submitted within 30 days, oldest first: Old at -40
                // days is out. Expired at -20 days is in, although its retention date has passed.
                Assert.Equal(new[] { "Expired", "Kept", "Recent" }, history.GetWorkflowBySubmitDate(30).Select(item => item.WorkflowName));
                // The delete window returns Old, submitted 40 days ago, and Expired, whose
                // retention date is 31 days back. Kept, with retention 2 days back, and Recent are
                // not returned.
                Assert.Equal(new[] { "Old", "Expired" }, history.GetWorkflowByDeleteDate(30).Select(item => item.WorkflowName));

                // The item carries only the SubmitDate that matches Old's row.
                history.UpdateWorkflowDate(new WorkflowItem { SubmitDate = now.AddDays(-40) });
                // After the update, Old no longer falls in the delete window, while Expired still
                // does.
                Assert.Equal(new[] { "Expired" }, history.GetWorkflowByDeleteDate(30).Select(item => item.WorkflowName));
            }
        }

        [Fact]
        public void RemoveWorkflow_RemovesRowsBySubmitDateOrByDeleteParameterFile()
        {
            using (var environment = new TestEnvironment())
            {
                DateTime now = DateTime.Now;
                environment.AddHistoryRow(now.AddHours(-3), "A", "2.0", "Failed", deleteParamFile: "A.del");
                environment.AddHistoryRow(now.AddHours(-2), "B", "2.0", "Failed", deleteParamFile: "B.del");
                environment.AddHistoryRow(now.AddHours(-2), "B2", "2.0", "Failed", deleteParamFile: "B2.del");
                environment.AddHistoryRow(now.AddHours(-1), "C", "2.0", "Failed", deleteParamFile: "C.del");
                IWorkflowHistoryDataAccess history = environment.OpenHistory();

                // B and B2 share this submit date, so both rows are removed.
                history.RemoveWorkflow(now.AddHours(-2));
                // Removes C by its delete-parameter file, leaving only A.
                history.RemoveWorkflow("C.del");

                Assert.Equal(new[] { "A" }, environment.HistoryNames());
            }
        }
    }
}
