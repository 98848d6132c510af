/*
 * Builds small workflow databases by hand and reads them through the IWorkflowDataAccess that
 * DIContainer resolves for the SQLite key. CreateWorkflow writes the tables and rows, and Open
 * resolves the access and initializes it with the file path. Each test asserts what the access
 * returns or writes: job order, file lists, whether a run can resume, status updates, and what
 * happens when the file is missing.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Utilities;
using Xunit;
using Zensaro.Core.Common;
using Zensaro.WorkflowFramework;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo.Tests
{
    /// <summary>
    /// The database of one workflow, reached as the dashboard reaches it through DIContainer.
    /// </summary>
    public class DBWorkflowDataAccessTests
    {
        #region Methods
        private static IWorkflowDataAccess Open(string workflowFile)
        {
            // The access comes from the container by key rather than from a constructed type, so
            // the registration is exercised too.
            IWorkflowDataAccess dataAccess = DIContainer.Resolve<IWorkflowDataAccess>(IxmelorResource.SQLiteDBKey);
            var parameters = new NameValueCollection();
            parameters.Add(DBWorkflowResource.DBNVColumnName, workflowFile);
            dataAccess.Initialize(parameters);
            return dataAccess;
        }

        /// <summary>
        /// A workflow database as the creation manager writes it: two jobs stored out of order,
        /// the second not completed, and two source files and one result file.
        /// </summary>
        private static string CreateWorkflow(TestEnvironment environment)
        {
            string workflowFile = Path.Combine(environment.Folder, "run.wf");
            // Job 'second' is inserted before 'first', and a result file sits between the source
            // files, so the reads must sort by JobOrder and filter by FileType rather than rely on
            // insertion order.
            TestEnvironment.Execute(workflowFile,
                "CREATE TABLE Workflow (WorkflowID TEXT, AppID TEXT, StatusValue TEXT, StatusDescription TEXT);" +
                "CREATE TABLE Job (JobID TEXT, WorkflowID TEXT, AppID TEXT, JobOrder INTEGER, NumSteps INTEGER, StepsPerSourceFile INTEGER, Rate REAL, StatusValue TEXT);" +
                "CREATE TABLE WorkflowFile (FilePath TEXT, FileType TEXT);" +
                "INSERT INTO Workflow VALUES ('wf1', 'app', 'Running', NULL);" +
                "INSERT INTO Job VALUES ('second', 'wf1', 'app', 2, 3, 1, 1.5, 'Running');" +
                "INSERT INTO Job VALUES ('first', 'wf1', 'app', 1, 2, 4, 1, 'Completed');" +
                "INSERT INTO WorkflowFile VALUES ('a.CEL', 'Source'), ('out.txt', 'Result'), ('b.CEL', 'Source');");
            return workflowFile;
        }
        #endregion

        #region Tests
        [Fact]
        public void Reads_JobsInJobOrderAndTheFileLists()
        {
            using (var environment = new TestEnvironment())
            {
                IWorkflowDataAccess dataAccess = Open(CreateWorkflow(environment));
                Dictionary<string, JobProgress> jobProgress;
                List<string> sourcefiles;
                var resultfiles = new List<string>();

                dataAccess.GetJobProgress(out jobProgress);
                dataAccess.GetSourcefiles(out sourcefiles);
                // GetResultfiles takes ref and is handed an existing list, unlike the out
                // parameters above.
                dataAccess.GetResultfiles(ref resultfiles);

                // Key order is asserted, so the dictionary must be filled in JobOrder sequence:
                // first, then second.
                Assert.Equal(new[] { "first", "second" }, jobProgress.Keys);
                JobProgress second = jobProgress["second"];
                // Assert.Equal on object arrays compares boxed values, so 1.5f must be a float to
                // match Rate, and the other values must be ints.
                Assert.Equal(new object[] { 2, 3, 1, 1.5f }, new object[] { second.JobOrder, second.NumSteps, second.StepsPerSourceFile, second.Rate });
                Assert.Equal(new[] { "a.CEL", "b.CEL" }, sourcefiles);
                Assert.Equal(new[] { "out.txt" }, resultfiles);
            }
        }

        [Fact]
        public void CanResumeWorkflow_WhileAJobOfThatWorkflowHasNotCompleted()
        {
            using (var environment = new TestEnvironment())
            {
                string workflowFile = CreateWorkflow(environment);
                IWorkflowDataAccess dataAccess = Open(workflowFile);

                Assert.True(dataAccess.CanResumeWorkflow("wf1", "app"));
                // The same workflow ID under another app ID is treated as a different workflow.
                Assert.False(dataAccess.CanResumeWorkflow("wf1", "other"));
                TestEnvironment.Execute(workflowFile, "UPDATE Job SET StatusValue = 'Completed'");
                Assert.False(dataAccess.CanResumeWorkflow("wf1", "app"));
                // A null job status counts as not completed, so the run can resume again.
                TestEnvironment.Execute(workflowFile, "UPDATE Job SET StatusValue = NULL WHERE JobID = 'first'");
                Assert.True(dataAccess.CanResumeWorkflow("wf1", "app"));
            }
        }

        [Fact]
        public void UpdateWorkflowStatus_WritesTheStatusOfThatWorkflow()
        {
            using (var environment = new TestEnvironment())
            {
                string workflowFile = CreateWorkflow(environment);
                // A second workflow row shows that the update touches only wf1.
                TestEnvironment.Execute(workflowFile, "INSERT INTO Workflow VALUES ('wf2', 'app', 'Running', NULL)");

                Open(workflowFile).UpdateWorkflowStatus("wf1", "app", new WorkflowStatus { StatusValue = ExecutionStatus.Completed, StatusDescription = "Done" });

                // COALESCE keeps wf2's null description from turning its whole concatenation null,
                // which group_concat would then skip.
                Assert.Equal("wf1:Completed:Done wf2:Running:", TestEnvironment.Execute(workflowFile,
                    "SELECT group_concat(WorkflowID || ':' || StatusValue || ':' || COALESCE(StatusDescription, ''), ' ') FROM Workflow"));
            }
        }

        [Fact]
        public void Initialize_DoesNotCreateAMissingWorkflowFile()
        {
            using (var environment = new TestEnvironment())
            {
                string workflowFile = Path.Combine(environment.Folder, "missing.wf");
                List<string> sourcefiles;

                // Any exception is accepted; what matters is that the file is not created as a
                // side effect.
                Assert.ThrowsAny<System.Exception>(() => Open(workflowFile).GetSourcefiles(out sourcefiles));
                Assert.False(File.Exists(workflowFile));
            }
        }

        [Fact]
        public void GetJobProgress_LeavesNullWhenTheWorkflowFileIsGone()
        {
            using (var environment = new TestEnvironment())
            {
                Dictionary<string, JobProgress> jobProgress;

                Open(Path.Combine(environment.Folder, "missing.wf")).GetJobProgress(out jobProgress);

                // Unlike GetSourcefiles, a missing file leaves the out dictionary null instead of
                // throwing.
                Assert.Null(jobProgress);
            }
        }
        #endregion
    }
}
