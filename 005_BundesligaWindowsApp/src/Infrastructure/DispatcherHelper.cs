using System;
using System.Windows;

namespace Bundesliga.Wpf.Infrastructure
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Runs the action at once when called on the UI thread, otherwise through the
        /// application's dispatcher.
        /// </summary>
        public static void InvokeOrExecuteAction(Action action)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
