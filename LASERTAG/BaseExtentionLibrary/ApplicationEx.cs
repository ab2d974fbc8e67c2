using System;
using System.Windows;

namespace BaseExtentionLibrary
{
    public static class ApplicationEx
    {
        /// <summary>
        /// Выполняет действие в потоке интерфейса
        /// </summary>
        public static void InvokeOnUIThread(Action action)
        {
            // Invoke blocks until the action finishes on the UI thread, and exceptions from the
            // action reach the caller.
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
