using System;
using System.Collections.Generic;
using Unity;
using Utilities;
using Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo;
using Zensaro.AnalysisApplication.Infrastructure;
using Zensaro.Core.Common;

namespace Example
{
    /// <summary>
    /// Does the shell's part for what runs without WPF: starts the module, cleans up the saved
    /// jobs that the configuration no longer supports, and names the result view of an analysis type.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: Example <AW configuration file> <system configuration file> <analysis type>");
                return 1;
            }
            string awConfigFile = args[0], systemConfigFile = args[1], analysisType = args[2];

            var container = new UnityContainer();
            new AnalysisSetupWorkflowInfoModule(container).Initialize();

            // As the dashboard does when it loads: the history database is the one the AW configuration names.
            string historyFile = UtilitiesHelper.GetConfigWorkflowDBPath(awConfigFile);
            var validator = new ValidateExistingWorkflows(systemConfigFile, historyFile, DIContainer.Resolve<ILogger>(IxmelorResource.TextLoggerKey));
            IList<string> errorMessageList = new List<string>();
            validator.CleanAWEnvironment(awConfigFile, ref errorMessageList);
            Console.WriteLine(errorMessageList.Count > 0 ? string.Join(Environment.NewLine, errorMessageList) : "No saved job was deleted.");

            string resultModule = container.Resolve<IWorkflowViewResult>().GetResultModuleByAnalysisType(analysisType);
            Console.WriteLine(resultModule == null
                ? string.Format("The analysis type {0} has no result view.", analysisType)
                : string.Format("The result view of {0} is {1}.", analysisType, resultModule));
            return 0;
        }
    }
}
