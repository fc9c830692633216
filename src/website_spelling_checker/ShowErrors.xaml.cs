/*
 * Shows a modal error box listing the messages one per line. The constructor itself calls
 * ShowDialog, so a caller writing new ShowErrors(...) waits there until the box closes. The
 * mainWindow argument is replaced by the application's main window, which becomes the owner the
 * box centres on.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace website_spelling_checker
{
    /// <summary>
    /// Interaction logic for ShowErrors.xaml
    /// </summary>
    public partial class ShowErrors : MetroWindow
    {
        public dynamic _mainWindow;

        public ShowErrors(dynamic mainWindow, List<string> ErrorsToShow)
        {
            InitializeComponent();
            mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;
            ErrorToShowLabel.Text = String.Join(Environment.NewLine, ErrorsToShow);

            // Any failure setting the owner or showing the box is swallowed, and the caller
            // continues.
            try
            {
                Owner = System.Windows.Window.GetWindow(mainWindow);
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                this.ShowDialog();
            }
            catch
            {

            }

        }

        private void button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
    }
}
