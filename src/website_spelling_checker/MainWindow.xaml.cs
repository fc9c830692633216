/*
 * Runs the crawl from the main window. Start_Click validates the entered address, resolves its
 * host and requires at least one check before saving the options. It then starts a coordinator
 * task that launches the configured number of worker tasks. The workers share a locked queue of
 * addresses and a bag of addresses already seen, call Checker.PerformCheckOnURL for each page,
 * queue unseen links and insert spelling problems into ResultsGrid through the dispatcher. A
 * second task refreshes the counters and run time every 500 ms until EndOfCheck is set or the run
 * is cancelled; the stop buttons cancel tokenSource2, which the tasks only poll.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace website_spelling_checker
{
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Replaced by a new source on each Start_Click, so a stop only affects the current run;
        /// the tasks read IsCancellationRequested by polling rather than through a token callback.
        /// </summary>
        public CancellationTokenSource tokenSource2 = new CancellationTokenSource();
        public CancellationToken ct;
        /// <summary>
        /// Written by the coordinator task once all workers finish or the run is cancelled, and
        /// read by the status task to stop updating; reset to false at the start of each run.
        /// </summary>
        public bool EndOfCheck = false;
        public bool EndOfSecondaryCheck = false;
        /// <summary>
        /// CheckForInternetConnection waits while this is false; since it starts true, that wait
        /// lasts a single one-second sleep.
        /// </summary>
        public bool LoadedMainWindow = true;
        /// <summary>
        /// Incremented by several worker tasks with Interlocked, so the count and the page IDs
        /// taken from it stay unique under concurrency.
        /// </summary>
        public int PagesCrawledCounter = 0;
        public MainWindow()
        {
            InitializeComponent();
            // Fills the address box and check boxes from the saved settings before the window is
            // used.
            LoadRemembers();
            CheckForInternetConnection();

            IntroWindow iw = new IntroWindow();
            iw.IntroBrowser.Navigate("https://intro.example/free-software/intro-page?software=sitemap-maker");
            iw.Show();
            // The main window is hidden while the intro window is shown.
            Application.Current.MainWindow.Hide();

         
            // The word lists are read from the working directory at startup; a missing file throws
            // here, inside the constructor.
            DataHolder.EnglishWords = File.ReadAllLines("english_only_words.txt");
            DataHolder.AmericanWords = File.ReadAllLines("american_only_words.txt");
            DataHolder.MisspeltWords = File.ReadAllLines("misspelt_words.txt");
          


        }

        private void LoadRemembers()
        {
            WebsiteURLTextBox.Text = Properties.Settings.Default.LastWebsiteEntered;
            CheckForCommonMispellings.IsChecked = Properties.Settings.Default.CheckForCommonSpellingMistakes;
            CheckForAmericanOnlySpelling.IsChecked = Properties.Settings.Default.CheckForAmericanOnlySpellingMistakes;
            CheckForEnglishOnlySpelling.IsChecked = Properties.Settings.Default.CheckForEnglishOnlySpellingMistakes;
            CheckPTagsOnly.IsChecked = Properties.Settings.Default.CheckPTagsOnly;
            CheckAllHTML.IsChecked = Properties.Settings.Default.CheckAllHTML;
           
       


        }

        public void CheckForInternetConnection()
        {
            // Runs off the UI thread so the startup request does not freeze the window; the dialog
            // goes through the dispatcher because the window belongs to the UI thread.
            Task.Run(() =>
            {
                do
                {
                    Thread.Sleep(1000);
                } while (LoadedMainWindow == false);

                try
                {
                    using (var client = new WebClient())
                    {
                        // A non-empty reply counts as connected; an empty reply also ends the
                        // task, without any message.
                        if (client.DownloadString("http://www.bing.com").Length > 0)
                        {
                            return;
                        }
                    }
                }
                catch (WebException)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var mainWindow = Application.Current.MainWindow as MetroWindow;
                        mainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
                        mainWindow.ShowMessageAsync("error", "Internet connection must be present");
                        return;
                    });

                }
                catch (Exception)
                {
                    // Any other failure is reported the same way as a WebException.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var mainWindow = Application.Current.MainWindow as MetroWindow;
                        mainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
                        mainWindow.ShowMessageAsync("error", "Internet connection must be present");
                        return;
                    });
                }
            });
        }

        private void StopCheck(object sender, RoutedEventArgs e)
        {
            Logger.AddToActivityLog("Tasks stopped by user");
            Logger.LoggerOn = false;
            // Cancel only raises the flag; each worker sees it before taking its next page, so a
            // page already downloading still completes.
            tokenSource2.Cancel();
            GUIManager.EnableGUIForRun();
        }

        private void exitThis(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WebsiteURLTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Properties.Settings.Default.LastWebsiteEntered = WebsiteURLTextBox.Text;
            // Saved on every key release so the last typed address is restored at the next launch.
            Properties.Settings.Default.Save();
        }

        private void IdUnselect(object sender, RoutedEventArgs e)
        {
            ResultsGrid.UnselectAllCells();
            ResultsGrid.Items.Refresh();
        }

        private void DG_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // UseShellExecute hands the address to the shell, which opens it with the default
                // handler.
                Process.Start(new ProcessStartInfo(((Hyperlink)e.OriginalSource).NavigateUri.ToString()) { UseShellExecute = true });
                ResultsGrid.UnselectAllCells();
                ResultsGrid.Items.Refresh();
            }
            catch (Exception)
            {
                new ShowErrors(this, new List<string>() { "The link could not be opened in a browser" });
            }
        }

        private void showCrawlSettings(object sender, RoutedEventArgs e)
        {
            new CrawlSettings(this);
        }

        private void Start_Click(object sender, RoutedEventArgs e)
        {
            ConcurrentBag<string> URlsWeKnownAbout = new ConcurrentBag<string>();
            //reset some proper ties to 0,
            EndOfCheck = false;
            Logger.LoggerOn = true;
            ResultsGrid.Items.Clear();
            // Reset on the UI thread before any task of the new run starts.
            PagesCrawledCounter = 0;
            DataHolder.PagesWithDownloadErrors = 0;
            DataHolder.SpellingProblemsFound = 0;

            List<URLsToCheckObject> UrlsToCrawl = new List<URLsToCheckObject>();

            tokenSource2 = new CancellationTokenSource();
            string host = "";
            //do some sanity checks..
            if (!WebsiteURLTextBox.Text.ToLower().StartsWith("http"))
            {
                WebsiteURLTextBox.Text = "http://" + WebsiteURLTextBox.Text;
            }

            try
            {
                // The Uri constructor throws on text that is not an absolute address, which the
                // catch turns into the message below.
                var myUri = new Uri(WebsiteURLTextBox.Text);
                host = myUri.Host;
            }
            catch
            {
                new ShowErrors(this, new List<string>() { "This does not look like a full valid URL", "For example http://www.test.com" });
                return;
            }

            try
            {
                // Resolving the host blocks the UI thread until DNS answers or fails; the result
                // is unused, only the exception matters.
                Dns.GetHostEntry(host);
            }
            catch (Exception)
            {
                new ShowErrors(this, new List<string>() { "DNS error - this does not appear to be a valid domain name", "For example http://www.test.com" });
                return;
            }



            // The run stops here only when all three checks are unchecked; any one of them is
            // enough to continue.
            if (!CheckForCommonMispellings.IsChecked.Value)
            {
                if (!CheckForAmericanOnlySpelling.IsChecked.Value)
                {
                    if (!CheckForEnglishOnlySpelling.IsChecked.Value)
                    {
                        new ShowErrors(this, new List<string>() { "Please select a check to perform" });
                        return;
                    }
                }
            }


            Properties.Settings.Default.LastWebsiteEntered = WebsiteURLTextBox.Text;
            Properties.Settings.Default.CheckForCommonSpellingMistakes = CheckForCommonMispellings.IsChecked.Value;
            Properties.Settings.Default.CheckForAmericanOnlySpellingMistakes = CheckForAmericanOnlySpelling.IsChecked.Value;
            Properties.Settings.Default.CheckForEnglishOnlySpellingMistakes = CheckForEnglishOnlySpelling.IsChecked.Value;
            Properties.Settings.Default.CheckPTagsOnly = CheckPTagsOnly.IsChecked.Value;
            Properties.Settings.Default.CheckAllHTML = CheckAllHTML.IsChecked.Value;

            Properties.Settings.Default.Save();

            // Controls are disabled only after every validation has passed, so an early return
            // leaves the form usable.
            GUIManager.DisableUnusedGUIForRun();

            UrlsToCrawl.Add(new URLsToCheckObject() { URLAddress = WebsiteURLTextBox.Text, Host = host }); //initial url added to the list


            if (WebsiteURLTextBox.Text.EndsWith("/"))
            {
                WebsiteURLTextBox.Text = WebsiteURLTextBox.Text.Substring(0, WebsiteURLTextBox.Text.Length - 1);
            }

            string websiteAddress = WebsiteURLTextBox.Text;
            URlsWeKnownAbout.Add(WebsiteURLTextBox.Text);
            // Both forms are marked seen so links back to the start page, with or without the
            // slash, are not queued again.
            URlsWeKnownAbout.Add(WebsiteURLTextBox.Text + "/");


            // Coordinator task: starts the workers, then polls until they finish or the run is
            // cancelled, and finally re-enables the controls.
            Task.Run(() =>
                 {
                     // This queue is shared by all workers, guarded by its own lock, and starts
                     // with the trimmed start address.
                     List<URLsToCheckObject> UrlsToCrawl = new List<URLsToCheckObject>();
                     UrlsToCrawl.Add(new URLsToCheckObject() { URLAddress = websiteAddress, Host = host });


                     List<Task> CrawlWorkerTaskList = new List<Task>();
                     // Workers holding a page; they may still queue new links.
                     int WorkersBusy = 0;


                     // Workers start 100 ms apart; LongRunning gives each its own thread, since
                     // each one blocks in Sleep and in downloads.
                     for (int i = 0; i < Properties.Settings.Default.ConcurrentRequestTaskCount; i++)
                     {
                         var CrawlWorkerTask = Task.Factory.StartNew(() =>
                         {

                             // Counts consecutive empty polls: after 6 misses 500 ms apart (about
                             // 3 seconds with nothing queued), once no worker holds a page, the
                             // worker exits, which is how a crawl ends normally.
                             int EmptyPollCounter = 0;
                             while (true)
                             {


                                 //if it has been stopped by the user then end here..
                                 if (tokenSource2.IsCancellationRequested)
                                 {
                                     Logger.AddToActivityLog("Tasks stopped by user.");
                                     GUIManager.EnableGUIForRun();
                                     Logger.LoggerOn = false;
                                     // Each worker that sees the cancellation logs and re-enables
                                     // the GUI itself before returning.
                                     return;
                                 }

                                 Checker WCheck = new Checker();

                                 URLsToCheckObject URLToCrawl = null;

                                 //now try and get a task
                                 lock (UrlsToCrawl)
                                 {
                                     try
                                     {
                                         // First throws on an empty list; the catch below treats
                                         // that as an empty poll.
                                         URLToCrawl = UrlsToCrawl.First();
                                         UrlsToCrawl.RemoveAt(0);
                                         EmptyPollCounter = 0;
                                         // Marked busy inside the same lock that removed the
                                         // address, so an idle worker cannot see an empty queue
                                         // and zero busy workers while a page is still being
                                         // fetched.
                                         Interlocked.Increment(ref WorkersBusy);


                                     }
                                     catch
                                     {

                                         // Example: with an empty queue and WorkersBusy at 0, the
                                         // counter goes 0 to 6 over seven polls and the worker
                                         // breaks on the seventh; while any worker is busy the
                                         // others keep polling, since it may still queue links.
                                         if (EmptyPollCounter >= 6 && WorkersBusy == 0)
                                         {
                                             break;
                                         }
                                         EmptyPollCounter = EmptyPollCounter + 1;
                                         Thread.Sleep(500);
                                         continue;


                                     }
                                 }


                                 Logger.AddToActivityLog("Checking " + URLToCrawl.URLAddress + "....");

                                 //do the actual task here..
                                 var result = WCheck.PerformCheckOnURL(URLToCrawl, this);


                                 //check any new URLS coming in
                                 // Each page gets the running count at the time it finished, so
                                 // IDs follow completion order, not discovery order.
                                 result.URLID = Interlocked.Increment(ref PagesCrawledCounter);
                                 if (result.NewListOFURLSToCheck != null)
                                 {
                                     foreach (LinkObject NewURLToAdd in result.NewListOFURLSToCheck)
                                     {
                                         string SanitizedURlString = NewURLToAdd.destinationURL;
                                         if (SanitizedURlString.EndsWith("/"))
                                         {
                                             SanitizedURlString = SanitizedURlString.Substring(0, SanitizedURlString.Length - 1);
                                         }

                                         // The seen check and the add happen under the queue lock,
                                         // so two workers finding the same link queue it only
                                         // once.
                                         lock (UrlsToCrawl)
                                         {
                                             if (!URlsWeKnownAbout.Contains(SanitizedURlString))
                                             {
                                                 URlsWeKnownAbout.Add(SanitizedURlString);
                                                 UrlsToCrawl.Add(new URLsToCheckObject() { URLAddress = SanitizedURlString, Host = host });
                                             }
                                         }
                                     }
                                 }
                                 // Decremented only after the new links are queued, so other
                                 // workers never see zero busy workers before the queue holds this
                                 // page's links.
                                 Interlocked.Decrement(ref WorkersBusy);


                                 //deal with spelling problems
                                 if (result.SpellingResult != null)
                                 {
                                     // Each problem is inserted at row 0 on the UI thread, so the
                                     // newest results show first; Invoke waits for each insert
                                     // before the next one.
                                     foreach (var SpellingProblem in result.SpellingResult.SpellingMistake)
                                     {
                                         Application.Current.Dispatcher.Invoke(() =>
                                         {
                                             ResultsGrid.Items.Insert(0, SpellingProblem);
                                             ResultsGrid.Items.Refresh();
                                             return;
                                         });
                                     }
                                 }

                                 result.NewListOFURLSToCheck = null;
                                 result.SpellingResult = null;
                             }
                         }, TaskCreationOptions.LongRunning);

                         CrawlWorkerTaskList.Add(CrawlWorkerTask);
                         Thread.Sleep(100);
                     }
                     //wait for the tasks to end...
                     while (EndOfCheck == false)
                     {
                         // Polls every 100 ms; a cancellation ends the wait at once, without
                         // waiting for workers still on a page.
                         Thread.Sleep(100);
                         //find all tasks in the list and see if they have completed..
                         bool allTaskscompleted = true;
                         foreach (var task in CrawlWorkerTaskList)
                         {
                             if (task.IsCompleted == false)
                             {
                                 allTaskscompleted = false;
                                 break;
                             }

                         }

                         //bail out if user has pressed stop...
                         if (tokenSource2.IsCancellationRequested)
                         {
                             allTaskscompleted = true;
                         }
                         // EndOfCheck becomes true both on normal completion and on cancellation,
                         // and the status task stops on either.
                         EndOfCheck = allTaskscompleted;
                     }
                     if (tokenSource2.IsCancellationRequested)
                     {
                         Logger.AddToActivityLog("Task stopped by user.");
                     }
                     else
                     {
                         Logger.AddToActivityLog("Search complete.");
                     }

                     GUIManager.EnableGUIForRun();



                 }, tokenSource2.Token);


            //start a task to keep an eye on PagesCrawled and RunDuration
            Task.Run(() =>
            {
                // Measured in UTC so a local clock change such as daylight saving does not distort
                // the duration.
                DateTime WhenStarted = DateTime.UtcNow;
                //do a wee bit wait
                while (true)
                {
                    Thread.Sleep(500);
                    if (tokenSource2.IsCancellationRequested)
                    {
                        Logger.AddToActivityLog("Tasks stopped by user.");
                        return;
                    }

                    if (EndOfCheck == true)
                    {
                        Logger.AddToActivityLog("Crawl complete.");
                        return;
                    }

                    // The labels are updated through the dispatcher because this loop runs off the
                    // UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        TimeSpan t = DateTime.UtcNow - WhenStarted;

                        // The total hours are shown, so a run past 24 hours does not wrap; e.g. 1
                        // day 2 h 5 min 9 s shows 26:05:09.
                        string FormattedHours = ((int)t.TotalHours).ToString();
                        // Minutes and seconds are padded to two digits below, e.g. a run of 65
                        // seconds shows 00:01:05.
                        string FormattedMinutes = t.Minutes.ToString();
                        string FormattedSeconds = t.Seconds.ToString();

                        if (FormattedHours.Length == 1)
                        {
                            FormattedHours = "0" + FormattedHours;
                        }
                        if (FormattedMinutes.Length == 1)
                        {
                            FormattedMinutes = "0" + FormattedMinutes;
                        }
                        if (FormattedSeconds.Length == 1)
                        {
                            FormattedSeconds = "0" + FormattedSeconds;
                        }

                        // PagesCrawledCounter counts every checked page, including those whose
                        // download failed.
                        PagesCrawled.Content = "Pages crawled: " + PagesCrawledCounter.ToString();
                        PagesWithDownloadErrorsLabel.Content = "Pages with download errors: " + DataHolder.PagesWithDownloadErrors.ToString();
                        RunDuration.Content = string.Format("Run duration: {0}:{1}:{2}", FormattedHours, FormattedMinutes, FormattedSeconds);
                    });
                }

            }, tokenSource2.Token);
        }

        private void StopCheckButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.AddToActivityLog("Tasks stopped by user");
            Logger.LoggerOn = false;
            // Does the same as StopCheck.
            tokenSource2.Cancel();
            GUIManager.EnableGUIForRun();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {


            // An empty grid shows a message instead of opening the save dialog.
            if (ResultsGrid.Items.Count == 0)
            {

                new ShowErrors(this, new List<string>() { "There are no results to export" });
                return;
            }

            // Every value is quoted like the header, with any quote inside it doubled, so a comma
            // or quote inside a URL or word does not shift the columns.
            string CSV = "\"ID\",\"URL\",\"Type of Problem\",\"Incorrect Spelling\",\"Correct Spelling\"\r\n";
            // Rows follow the grid order, newest first, because problems are inserted at row 0.
            foreach (SpellingProblem item in ResultsGrid.Items)
            {
                CSV = CSV + ("\"" + item.SpellingProblemId.ToString() + "\",\"" + item.UrlOfProblem.Replace("\"", "\"\"") + "\",\"" + item.typeOfProblem + "\",\"" + item.incorrectSpelling.Replace("\"", "\"\"") + "\",\"" + item.correctSpelling.Replace("\"", "\"\"") + "\"\r\n");
            }


            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Results";
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = "Comma Separated Values (.csv)|*.csv";


            // ShowDialog returns true only when the user confirms a file name; cancelling writes
            // nothing.
            if (saveFileDialog.ShowDialog() == true)
            {
                // WriteAllText replaces any existing file of that name.
                File.WriteAllText(saveFileDialog.FileName, CSV);
            }

        }
    }


}
