// Stand-in for the maker's helper library (Lorrenia.Helpers), client only: HException reads the
// chain of an exception (inner exceptions, the first of an AggregateException) and shows it in a
// message box. Each method can be called as a static method or as an extension.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace Lorrenia.Helpers
{
    public static class HException
    {
        #region Private
        private static IEnumerable<Exception> Chain(Exception ex)
        {
            for (Exception tEx = ex; tEx != null; tEx = tEx is AggregateException tAggregate && tAggregate.InnerExceptions.Count > 0 ? tAggregate.InnerExceptions[0] : tEx.InnerException)
            {
                yield return tEx;
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// The innermost exception: the end of the chain of inner exceptions.
        /// </summary>
        public static Exception GetInnestException(this Exception ex)
        {
            return Chain(ex).LastOrDefault();
        }

        /// <summary>
        /// Shows the messages of the whole chain, outermost first.
        /// </summary>
        public static void ShowAllExceptions(this Exception ex, string caption, MessageBoxImage image = MessageBoxImage.Error)
        {
            string tMessage = string.Join(Environment.NewLine, Chain(ex).Select(e => e.Message).Distinct());
            MessageBox.Show(tMessage, caption, MessageBoxButton.OK, image);
        }

        /// <summary>
        /// Shows the message of the innermost exception.
        /// </summary>
        public static void ShowInnestException(this Exception ex, string caption, MessageBoxImage image = MessageBoxImage.Error)
        {
            MessageBox.Show(GetInnestException(ex).Message, caption, MessageBoxButton.OK, image);
        }

        /// <summary>
        /// Reports an unexpected exception: the message of the innermost exception, and, while a
        /// debugger is attached, the whole exception with its stack trace. The whole exception
        /// also goes to the trace listeners.
        /// </summary>
        public static void DebugException(this Exception ex, string caption, MessageBoxImage image = MessageBoxImage.Error)
        {
            Trace.TraceError("{0}: {1}", caption, ex);
            string tMessage = Debugger.IsAttached ? ex.ToString() : GetInnestException(ex).Message;
            MessageBox.Show(tMessage, caption, MessageBoxButton.OK, image);
        }
        #endregion
    }
}
