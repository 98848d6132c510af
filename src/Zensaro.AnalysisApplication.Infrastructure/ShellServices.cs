using System.Collections.Generic;

// The shell hands these services in: it registers them in the Unity container before the module starts.
namespace Zensaro.AnalysisApplication.Infrastructure
{
    /// <summary>
    /// What the shell shares with its modules: the configuration files in use and the messages
    /// to show the user at start-up.
    /// </summary>
    public interface IIxmelorTransmiss
    {
        string SystemConfigurationFullName { get; set; }
        string AWConfigurationFullName { get; set; }
        IList<string> ErrorMessageList { get; set; }
    }

    /// <summary>
    /// The shell's message boxes.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// A new message box, so that each message gets its own.
        /// </summary>
        IMessageBoxService New();
        void ShowWarning(string message);
        void ShowError(string message);
        void ShowYesNo(string message, CustomDialogIcons icon);
        /// <summary>
        /// The user's answer to the last ShowYesNo.
        /// </summary>
        DialogState DialogState { get; }
    }

    public enum CustomDialogIcons
    {
        Question
    }

    public enum DialogState
    {
        Yes,
        No
    }

    /// <summary>
    /// The shell's progress window.
    /// </summary>
    public interface IProgressBarManager
    {
        string Message { get; set; }
        bool IsIndeterminate { get; set; }
        void Show();
        void Close();
    }

    /// <summary>
    /// The system configuration as the shell has read it.
    /// </summary>
    public interface ISystemConfigurationInfo
    {
        string OutputResultsPath { get; }
    }

    /// <summary>
    /// The analysis data module; present when the shell has loaded it.
    /// </summary>
    public interface IAnalysisData
    {
    }
}
