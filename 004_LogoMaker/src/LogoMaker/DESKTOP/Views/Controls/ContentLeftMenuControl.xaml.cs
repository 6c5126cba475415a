/*
 * Opens an image file picker when a messenger tuple addressed to "ContentLeftMenuControl" arrives,
 * and passes the chosen path to the singleton ContentLeftMenuControlViewModel. The FileType field
 * picks the action: "Background" adds a custom background, "Material" adds a custom material, and
 * any other value adds nothing.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using LogoMaker.DESKTOP.ViewModels.ControlViewModels;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace LogoMaker.DESKTOP.Views.Controls {
	/// <summary>
	/// ContentLeftMenuControl.xaml 的交互逻辑
	/// </summary>
	public partial class ContentLeftMenuControl : UserControl {
		public ContentLeftMenuControl() {
			this.InitializeComponent();
			Messenger.Default.Register<(string ControlName, string OpreationName, string FileType)>(this, this.ReceiveMessageAction);

		}

		private void ReceiveMessageAction((string ControlName, string OpreationName, string FileType) param) {
			if (!"ContentLeftMenuControl".Equals(param.ControlName))
				return;

			using var selectFilesDialog = new OpenFileDialog {
				Title = Application.Current.Resources["SelectFileTip"].ToString(),
				Multiselect = false,
				FilterIndex = 0,
				Filter = "All Image|*.png;*.jpg;*.jpeg;*.bmp;*.tif;*.tiff|BMP;Bitmap|*.bmp|JPG|*.jpg;*.jpeg|PNG|*.png|TIF|*.tif;*.tiff",
			};

			// Stops when the dialog is cancelled or the selected path no longer exists on disk.
			if (selectFilesDialog.ShowDialog() != DialogResult.OK || !new FileInfo(selectFilesDialog.FileName).Exists)
				return;

			// This check runs only after the dialog has closed, so a message with another
			// operation name still shows the picker but adds nothing.
			if (param.OpreationName?.ToString() != "SelectImageFile") 
				return;

			switch(param.FileType) {
				case "Background":
					SimpleIoc.Default.GetInstance<ContentLeftMenuControlViewModel>().AddCustomBackground(selectFilesDialog.FileName);
					break;
				case "Material":
					SimpleIoc.Default.GetInstance<ContentLeftMenuControlViewModel>().AddCustomMaterial(selectFilesDialog.FileName);
					break;
			}
		}
	}
}
