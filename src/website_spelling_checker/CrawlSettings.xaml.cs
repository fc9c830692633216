/*
 * Lets the user edit the two crawl settings, concurrent request count and delay before each
 * request. The constructor loads the stored values into the text boxes and shows itself centred on
 * the given window. The save handler checks both fields, reports every problem at once, and only
 * then writes and persists the values.
 */
using MahApps.Metro.Controls;
using System.Collections.Generic;

namespace website_spelling_checker
{
    /// <summary>
    /// Interaction logic for CrawlSettings.xaml
    /// </summary>
    public partial class CrawlSettings : MetroWindow
    {
        /// <summary>
        /// Edits how many crawl workers Start runs and the delay before each request; the dialog
        /// is modal and blocks the caller until closed.
        /// </summary>
        public CrawlSettings(dynamic mainWindow)
        {
            InitializeComponent();
            ConcurrentRequestTaskCountTextBox.Text = Properties.Settings.Default.ConcurrentRequestTaskCount.ToString();
            RequestDelayCountTextBox.Text = Properties.Settings.Default.RequestDelayCount.ToString();

            // GetWindow finds the window that holds the passed object; Owner has to be set before
            // ShowDialog for CenterOwner to centre on it.
            Owner = System.Windows.Window.GetWindow(mainWindow);
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.ShowDialog();
        }

        private void SaveButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Errors are collected rather than returned one by one, so entering "abc" and "-1"
            // shows both messages together.
            List<string> ErrorsToShow = new List<string>();
            // A failed parse and a value of 0 are both rejected, so "0" or "2.5" gives the first
            // message.
            if (!int.TryParse(ConcurrentRequestTaskCountTextBox.Text, out int ConcurrentRequestTaskCount) || ConcurrentRequestTaskCount < 1)
            {
                ErrorsToShow.Add("Concurrent requests must be a whole number of at least 1");
            }
            // Zero is allowed here, unlike the request count, and means no delay.
            if (!int.TryParse(RequestDelayCountTextBox.Text, out int RequestDelayCount) || RequestDelayCount < 0)
            {
                ErrorsToShow.Add("Delay between requests must be a whole number of at least 0");
            }
            if (ErrorsToShow.Count > 0)
            {
                new ShowErrors(this, ErrorsToShow);
                // Returning before the writes leaves the dialog open with the typed text, so
                // nothing is stored until both fields pass.
                return;
            }

            Properties.Settings.Default.ConcurrentRequestTaskCount = ConcurrentRequestTaskCount;
            Properties.Settings.Default.RequestDelayCount = RequestDelayCount;
            // Save persists the values, so they survive a restart rather than lasting only for
            // this session.
            Properties.Settings.Default.Save();
            Close();
        }
    }
}
