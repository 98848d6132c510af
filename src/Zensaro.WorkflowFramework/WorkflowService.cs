/*
 * Declares the WCF contracts of the workflow service and the client proxies that call it.
 * WorkflowFacadeProxy forwards each workflow command unchanged over its channel.
 * WorkflowEventsSubscribeProxy is a duplex client, so after Subscribe the service can call the
 * IWorkflowServiceEvents methods back on the object held by the InstanceContext.
 */
using System.ServiceModel;

// Clients of the workflow service, another program; their endpoints come from the program's configuration.
namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Runs the workflows.
    /// </summary>
    [ServiceContract]
    public interface IWorkflowFacade
    {
        /// <param name="dataAccessName">The DIContainer name of the workflow database's access.</param>
        [OperationContract]
        void ExecuteWorkflow(string workflowID, string appID, string dataAccessName, string workflowScript);

        [OperationContract]
        void ResumeWorkflow(string workflowID, string appID, string dataAccessName, string workflowScript);

        [OperationContract]
        void RestartWorkflow(string workflowID, string appID, string dataAccessName, string workflowScript);

        /// <summary>
        /// Aborting needs only the two identifiers, without the data access name or the script.
        /// </summary>
        [OperationContract]
        void AbortWorkflow(string workflowID, string appID);
    }

    /// <summary>
    /// The events the workflow service sends to its subscribers.
    /// </summary>
    public interface IWorkflowServiceEvents
    {
        /// <summary>
        /// One-way calls return to the service as soon as the message is sent, so a slow subscriber
        /// does not hold the service up, and no reply or fault comes back.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void JobStatusChanged(string appID, string workflowID, string jobID, string jobStatus);

        [OperationContract(IsOneWay = true)]
        void WorkflowStatusChanged(string appID, string workflowID, string workflowStatus, string message);

        [OperationContract(IsOneWay = true)]
        void StatusProgressMessage(string appID, string workflowID, string jobID, string jobStatus, string message);

        [OperationContract(IsOneWay = true)]
        void JobNeedsResources(string appID, string workflowID, string jobID, string jobStatus);
    }

    /// <summary>
    /// Subscribes to the workflow service's events.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IWorkflowServiceEvents))]
    public interface IWorkflowEventsSubscribe
    {
        /// <summary>
        /// The events come back over the channel this call is made on, so the proxy must stay open
        /// for as long as events are wanted.
        /// </summary>
        [OperationContract]
        void Subscribe(string eventOperation);

        [OperationContract]
        void Unsubscribe(string eventOperation);
    }

    /// <summary>
    /// ClientBase builds the channel from the configured endpoint for IWorkflowFacade, and each
    /// method only passes its arguments on to Channel.
    /// </summary>
    public class WorkflowFacadeProxy : ClientBase<IWorkflowFacade>, IWorkflowFacade
    {
        public void ExecuteWorkflow(string workflowID, string appID, string dataAccessName, string workflowScript)
        {
            Channel.ExecuteWorkflow(workflowID, appID, dataAccessName, workflowScript);
        }

        public void ResumeWorkflow(string workflowID, string appID, string dataAccessName, string workflowScript)
        {
            Channel.ResumeWorkflow(workflowID, appID, dataAccessName, workflowScript);
        }

        public void RestartWorkflow(string workflowID, string appID, string dataAccessName, string workflowScript)
        {
            Channel.RestartWorkflow(workflowID, appID, dataAccessName, workflowScript);
        }

        public void AbortWorkflow(string workflowID, string appID)
        {
            Channel.AbortWorkflow(workflowID, appID);
        }
    }

    /// <summary>
    /// DuplexClientBase ties the callback instance to the channel, so incoming event calls reach
    /// that object.
    /// </summary>
    public class WorkflowEventsSubscribeProxy : DuplexClientBase<IWorkflowEventsSubscribe>, IWorkflowEventsSubscribe
    {
        /// <param name="callbackInstance">Holds the object that receives the events.</param>
        public WorkflowEventsSubscribeProxy(InstanceContext callbackInstance) : base(callbackInstance)
        {
        }

        public void Subscribe(string eventOperation)
        {
            Channel.Subscribe(eventOperation);
        }

        /// <summary>
        /// Unsubscribe goes over the same duplex channel as Subscribe.
        /// </summary>
        public void Unsubscribe(string eventOperation)
        {
            Channel.Unsubscribe(eventOperation);
        }
    }
}
