/*
 * Tests resolve the dashboard services from the container that TestEnvironment starts. They check
 * that status lines pile up in order across separate resolutions and reach the log file. They also
 * check that analysis type names map to result module names, with a lowercase name matching
 * nothing.
 */
using System;
using System.IO;
using Unity;
using Xunit;
using Zensaro.AnalysisApplication.Infrastructure;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo.Tests
{
    /// <summary>
    /// The dashboard's parts as the shell reaches them through the container.
    /// </summary>
    public class DashboardTests
    {
        [Fact]
        public void AppendStatus_KeepsTheLinesInOrderAndLogsThem()
        {
            using (var environment = new TestEnvironment())
            {
                var collections = environment.Container.Resolve<IAnalysisInfoCollections>();
                // A fresh GUID makes this line unique, so finding it in the shared log file cannot
                // be a match left by an earlier run.
                string line = "Status = Running " + Guid.NewGuid();
                collections.AppendStatus("Status = Created");
                // This line is appended through a second resolution yet appears in the first one's
                // list, so both resolutions share one status store.
                environment.Container.Resolve<IAnalysisInfoCollections>().AppendStatus(line);

                Assert.Equal(new[] { "Status = Created", line }, collections.GetAllStatusInfo());
                // The log is written to the application base folder, not to the test's temporary
                // folder, so the test only checks that the file contains the line.
                string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AnalysisSetupWorkflowInfo.log");
                Assert.Contains(line, File.ReadAllText(logFile));
            }
        }

        [Fact]
        public void GetResultModuleByAnalysisType_NamesTheResultViewOrNone()
        {
            using (var environment = new TestEnvironment())
            {
                var viewResult = environment.Container.Resolve<IWorkflowViewResult>();

                Assert.Equal("QCResultsModule2", viewResult.GetResultModuleByAnalysisType("OncoCNV_SingleSampleModule"));
                Assert.Equal("ViewTextResultsFile", viewResult.GetResultModuleByAnalysisType("CytoTrio"));
                // The lowercase form of a name that maps above returns null, so the lookup is
                // case-sensitive.
                Assert.Null(viewResult.GetResultModuleByAnalysisType("cytotrio"));
            }
        }
    }
}
