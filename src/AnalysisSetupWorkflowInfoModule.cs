using System;
using System.IO;
using Unity;
using Unity.Lifetime;
using Utilities;
using Zensaro.AnalysisApplication.Infrastructure;
using Zensaro.Core.Common;
using Zensaro.WorkflowFramework;

namespace Zensaro.AnalysisApplication.AnalysisSetupWorkflowInfo
{
    /// <summary>
    /// The workflow dashboard module's start. The shell calls Initialize once, after it has
    /// registered its own services (IIxmelorTransmiss, IMessageBoxService, ISystemConfigurationInfo,
    /// IEventAggregator) in the container.
    /// </summary>
    public class AnalysisSetupWorkflowInfoModule
    {
        #region Fields
        /// <summary>
        /// The log file, in the application's folder.
        /// </summary>
        private const string LogFileName = "AnalysisSetupWorkflowInfo.log";

        private readonly IUnityContainer m_Container;
        #endregion

        #region Constructors
        public AnalysisSetupWorkflowInfoModule(IUnityContainer container)
        {
            m_Container = container;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Registers the framework's classes in DIContainer under their IxmelorResource names, then
        /// the module's classes in the shell's container.
        /// </summary>
        public void Initialize()
        {
            DIContainer.RegisterInstance<ILogger>(IxmelorResource.TextLoggerKey, new TextLogger(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LogFileName)));
            DIContainer.RegisterType<IJobCancelWorkflow, JobCancelWorkflow>(IxmelorResource.IJobCancelWorkflow);
            DIContainer.RegisterType<IWorkflowDataAccess, DBWorkflowDataAccess>(IxmelorResource.SQLiteDBKey);
            DIContainer.RegisterType<IWorkflowHistoryDataAccess, WorkflowHistoryDataAccess>(IxmelorResource.IWorkflowHistoryDataAccessMapName);

            m_Container.RegisterType<IAnalysisInfoCollections, AnalysisInfoCollections>(new ContainerControlledLifetimeManager());
            m_Container.RegisterType<IAnalysisInfo, AnalysisInfo>();
            m_Container.RegisterType<IWorkflowViewResult, WorkflowViewResult>();
        }
        #endregion
    }
}
