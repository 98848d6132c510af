using System;
using System.Linq;
using System.Windows.Threading;

namespace Zensaro.Core.Common
{
    /// <summary>
    /// Small helpers shared by the modules.
    /// </summary>
    public static class UtilityHelper
    {
        #region Methods
        /// <summary>
        /// The current time as text, with milliseconds.
        /// </summary>
        public static string DateTimeWithMillieconds()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// True when the text names a member of the value's enum, ignoring case. Numbers are not names.
        /// </summary>
        public static bool CheckStringValueInEnum(string value, Enum enumValue)
        {
            return Enum.GetNames(enumValue.GetType()).Any(name => string.Equals(name, value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Waits for the given time while the calling thread's dispatcher keeps handling its work,
        /// so that the windows of that thread stay drawn.
        /// </summary>
        public static void Sleep(int milliseconds)
        {
            var frame = new DispatcherFrame();
            var timer = new DispatcherTimer(TimeSpan.FromMilliseconds(milliseconds), DispatcherPriority.Background,
                (sender, e) => frame.Continue = false, Dispatcher.CurrentDispatcher);
            Dispatcher.PushFrame(frame);
            timer.Stop();
        }
        #endregion
    }
}
