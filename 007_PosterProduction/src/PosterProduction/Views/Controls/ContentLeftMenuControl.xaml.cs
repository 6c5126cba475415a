/*
 * Opens an image file picker when a messenger tuple addressed to ContentLeftMenuControl arrives,
 * and hands the chosen path to the ContentLeftMenuControlViewModel held by SimpleIoc. The tuple's
 * second item must be SelectImageFile, and its third chooses whether the file becomes a custom
 * background or a custom material; other values still open the dialog but add nothing.
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using PosterProduction.Models;
using PosterProduction.ViewModels.ControlViewModels;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace PosterProduction.Views.Controls
{
    /// <summary>
    /// ContentLeftMenuControl.xaml 的交互逻辑
    /// </summary>
    public partial class ContentLeftMenuControl : UserControl
    {
        public ContentLeftMenuControl()
        {
            InitializeComponent();
            // Registers for every (string, string, string) message on the default messenger; the
            // first item then filters which messages this control acts on.
            Messenger.Default.Register<(string, string, string)>(this, ReceiveMessageAction);
        }

        private void ReceiveMessageAction((string, string, string) param)
        {
            if ("ContentLeftMenuControl".Equals(param.Item1))
            {
                OpenFileDialog dialog = new OpenFileDialog
                {
                    Title = Application.Current.Resources["SelectFileTip"].ToString(),
                    Multiselect = false,
                    FilterIndex = 0,
                    Filter = "All Image|*.png;*.jpg;*.jpeg;*.bmp;*.tif;*.tiff|BMP;Bitmap|*.bmp|JPG|*.jpg;*.jpeg|PNG|*.png|TIF|*.tif;*.tiff"
                };
                var dialogResult = dialog.ShowDialog();
                // A cancelled or closed dialog ends here without reaching the view model.
                if (!dialogResult.Value)
                {
                    return;
                }

                var fileInfo = new FileInfo(dialog.FileName);
                // Checks the selected path on disk before passing it on.
                if (!fileInfo.Exists)
                {
                    return;
                }

                if (param.Item2?.ToString() == "SelectImageFile")
                {
                    if ("Background".Equals(param.Item3))
                    {
                        SimpleIoc.Default.GetInstance<ContentLeftMenuControlViewModel>().AddCustomBackground(dialog.FileName);
                    }
                    else if ("Material".Equals(param.Item3))
                    {
                        SimpleIoc.Default.GetInstance<ContentLeftMenuControlViewModel>().AddCustomMaterial(dialog.FileName);
                    }
                }
            }
        }

        private void TextButton_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ListBoxItem_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
        }
    }
}
