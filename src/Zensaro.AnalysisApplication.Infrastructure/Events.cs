using Microsoft.Practices.Prism.Events;

namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// Asks the modules that show reference model files to read them again; the payload is the array type.
    /// </summary>
    public class RefModelFileRefreshEvent : CompositePresentationEvent<string>
    {
    }

    /// <summary>
    /// Carries a request from one module to the shell or to another module.
    /// </summary>
    public class ResponseEvent : CompositePresentationEvent<TransferEventArgs>
    {
    }

    /// <summary>
    /// What a module asks for through the ResponseEvent.
    /// </summary>
    public class TransferEventArgs
    {
        public string ModuleName { get; set; }
        public TransferType TransType { get; set; }
        public object SendContent { get; set; }
    }

    /// <summary>
    /// The kinds of request a module makes.
    /// </summary>
    public enum TransferType
    {
        /// <summary>
        /// Show the module named by SendContent.
        /// </summary>
        ActiveModule
    }
}
