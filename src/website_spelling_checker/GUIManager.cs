using System.Windows;

namespace website_spelling_checker
{
    /// <summary>
    /// Locks the inputs a running crawl must not change, and frees them when it ends or is
    /// stopped.
    /// </summary>
    public static class GUIManager
    {
        public static void DisableUnusedGUIForRun()
        {
            SetGUIForRun(false);
        }

        public static void EnableGUIForRun()
        {
            SetGUIForRun(true);
        }

        // Also called from worker threads, so the controls are changed through the dispatcher.
        private static void SetGUIForRun(bool enabled)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = Application.Current.MainWindow as MainWindow;
                mainWindow.StartButton.IsEnabled = enabled;
                mainWindow.WebsiteURLTextBox.IsEnabled = enabled;
                mainWindow.CheckForCommonMispellings.IsEnabled = enabled;
                mainWindow.CheckForEnglishOnlySpelling.IsEnabled = enabled;
                mainWindow.CheckForAmericanOnlySpelling.IsEnabled = enabled;
                mainWindow.CheckPTagsOnly.IsEnabled = enabled;
                mainWindow.CheckAllHTML.IsEnabled = enabled;
            });
        }
    }
}
