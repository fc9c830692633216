using MahApps.Metro.Controls;
using System;

namespace website_spelling_checker
{
    /// <summary>
    /// Interaction logic for IntroWindow.xaml
    /// </summary>
    public partial class IntroWindow : MetroWindow
    {
        public IntroWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MainWindow hides itself while this window is open, so closing it shows the main window.
        /// </summary>
        private void IntroWindow_Closed(object sender, EventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Show();
        }
    }
}
