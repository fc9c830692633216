using System.Windows;

namespace website_spelling_checker
{
    /// <summary>
    /// Shows the current activity in the main window's CurrentActionLabel; Stop turns it off so
    /// workers that are still ending do not overwrite the stop message.
    /// </summary>
    public static class Logger
    {
        public static bool LoggerOn = true;

        /// <summary>
        /// Called from worker threads, so the label is set through the dispatcher.
        /// </summary>
        public static void AddToActivityLog(string message)
        {
            if (!LoggerOn)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = Application.Current.MainWindow as MainWindow;
                mainWindow.CurrentActionLabel.Content = message;
            });
        }
    }
}
