/*
 * Dialog code-behind that lets the user pick one entry from a list box and hands its selected
 * value back to the caller as a string in URIs; double-clicking an entry and pressing the button
 * do the same thing, and two handlers open web pages in the default browser.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;

namespace brataLia.QuickerActions
{
    /// <summary>
    /// Interaction logic for WordCoreCitationSelector.xaml
    /// </summary>
    public partial class WordCoreCitationSelector : Window
    {
        public string URIs;
        public WordCoreCitationSelector()
        {
            InitializeComponent();
        }

        private void myListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With nothing selected the dialog stays open and URIs keeps its previous value.
            if (myListBox.SelectedValue == null)
            {
                return;
            }
            this.URIs = myListBox.SelectedValue.ToString();
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true.
            this.DialogResult = true;
        }

        private void SharedAction_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo("https://getquicker.net/Sharedaction?code=63f1098a-4e71-4166-f180-08db0605c661") { UseShellExecute = true });
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            // Marking the event handled keeps the hyperlink from also navigating inside the
            // window.
            e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (myListBox.SelectedValue == null)
            {
                return;
            }
            this.URIs = myListBox.SelectedValue.ToString();
            this.DialogResult = true;
        }
    }
}
