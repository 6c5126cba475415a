/*
 * Code-behind for a user control with link buttons and a complaint button. A link button opens the
 * text made by joining its Tag and Content through the Windows shell. The complaint button passes
 * the request to the shared ParametersModel instance.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Complaint;
using LogoMaker.DESKTOP.Properties;


namespace LogoMaker.DESKTOP.Views.Controls
{
    /// <summary>
    ///     CompanyInformationControl.xaml 的交互逻辑
    /// </summary>
    public partial class CompanyInformationControl : UserControl
    {
        public CompanyInformationControl()
        {
            InitializeComponent();
        }


        private void LinkButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // Tag is the prefix and Content is the rest of the target. When both are null, the
            // result is an empty string, which the check below catches.
            var target = $"{button.Tag}{button.Content}";
            if (string.IsNullOrWhiteSpace(target))
            {
                return;
            }

            try
            {
                // The handle is released at once. Process.Start can return null when the shell
                // reuses an existing process, and a using block accepts null. A Win32Exception,
                // such as when no application handles the target, is ignored.
                using (Process.Start(new ProcessStartInfo(target) { UseShellExecute = true }))
                {
                }
            }
            catch (Win32Exception)
            {
            }
        }

        private void ComplaintButton_Click(object sender, RoutedEventArgs e)
        {
            ParametersModel.Instance.Showcomplaint();
        }
    }
}
