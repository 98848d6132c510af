// Stand-in for Prism 4's DelegateCommand<T> (NuGet serves no Prism): only the members the module calls.
using System;
using System.Threading;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// A command that calls the given delegates, and raises CanExecuteChanged when asked to, on the
    /// thread that created it.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        #region Fields
        private readonly Action<T> m_Execute;
        private readonly Func<T, bool> m_CanExecute;
        private readonly SynchronizationContext m_SynchronizationContext;
        #endregion

        #region Constructors
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            m_Execute = execute;
            m_CanExecute = canExecute;
            m_SynchronizationContext = SynchronizationContext.Current;
        }
        #endregion

        #region ICommand Members
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return m_CanExecute == null || m_CanExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            m_Execute((T)parameter);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Tells the bound controls to ask CanExecute again: through the creating thread's
        /// synchronization context when it has one, on the calling thread otherwise.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler == null)
            {
                return;
            }
            if (m_SynchronizationContext != null && m_SynchronizationContext != SynchronizationContext.Current)
            {
                m_SynchronizationContext.Post(state => handler(this, EventArgs.Empty), null);
            }
            else
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
