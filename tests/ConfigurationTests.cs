/*
 * Checks the configuration helpers against files that TestEnvironment writes. The tests cover
 * which file each setting is read from, that a cached configuration stays until a reload is asked
 * for, and which status texts count as ExecutionStatus names.
 */
using System.Diagnostics;
using Xunit;
using Zensaro.AnalysisApplication.Infrastructure;
using Zensaro.Common.Data.Configurations;
using Zensaro.Core.Common;
using Zensaro.WorkflowFramework;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo.Tests
{
    /// <summary>
    /// The readers of the two configuration files, and the rule that turns the service's status
    /// texts into statuses.
    /// </summary>
    public class ConfigurationTests
    {
        [Fact]
        public void UtilitiesHelper_ReadsEachSettingFromItsFile()
        {
            using (var environment = new TestEnvironment())
            {
                // The current process's own name is surely running, so this file should make
                // DownloadToolIsRunning true, while a made-up name should make it false.
                string system = environment.WriteConfiguration("Download.config", "DownloadToolProcessName", Process.GetCurrentProcess().ProcessName);
                string idle = environment.WriteConfiguration("Idle.config", "DownloadToolProcessName", "NoSuchDownloadTool");

                Assert.Equal(environment.HistoryFile, UtilitiesHelper.GetConfigWorkflowDBPath(environment.AWConfigFile));
                Assert.Equal("30", UtilitiesHelper.GetAnalysisAppConfigrationByKey(environment.AWConfigFile, "WorkflowRetentionDays"));
                // LocalWorkFolder is expected to come from the system file, so looking it up in
                // the analysis file gives null.
                Assert.Null(UtilitiesHelper.GetAnalysisAppConfigrationByKey(environment.AWConfigFile, "LocalWorkFolder"));
                Assert.Equal(environment.WorkFolder, UtilitiesHelper.GetgLocalWorkFolder(environment.SystemConfigFile));
                Assert.Equal(environment.TempFolder, UtilitiesHelper.GetConfigTempPath(environment.SystemConfigFile));
                Assert.True(UtilitiesHelper.DownloadToolIsRunning(system));
                Assert.False(UtilitiesHelper.DownloadToolIsRunning(idle));
                Assert.False(UtilitiesHelper.DownloadToolIsRunning(environment.SystemConfigFile));
            }
        }

        [Fact]
        public void GetConfigurationInstance_KeepsTheFileUntilReloaded()
        {
            using (var environment = new TestEnvironment())
            {
                string file = environment.WriteConfiguration("Changing.config", "Key", "first");
                // False asks for the cached instance, and the file is then rewritten behind it.
                var first = ConfigurationAccess.GetConfigurationInstance(file, false);
                environment.WriteConfiguration("Changing.config", "Key", "second");

                Assert.Same(first, ConfigurationAccess.GetConfigurationInstance(file, false));
                // Only when true forces a reload is the new value seen.
                Assert.Equal("second", ConfigurationAccess.GetConfigurationInstance(file, true).AppSettings.Settings["Key"].Value);
            }
        }

        [Fact]
        public void CheckStringValueInEnum_TakesNamesInAnyCaseButNotNumbers()
        {
            // Case is ignored, but numeric text is refused, so "3" never maps to a member even
            // though Enum.Parse would take it.
            Assert.True(UtilityHelper.CheckStringValueInEnum("in_progress", ExecutionStatus.None));
            Assert.False(UtilityHelper.CheckStringValueInEnum("3", ExecutionStatus.None));
            Assert.False(UtilityHelper.CheckStringValueInEnum("Unknown", ExecutionStatus.None));
        }
    }
}
