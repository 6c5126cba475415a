/*
 * Listens for (string,string) messages and checks IndexRadioButton when a message targets
 * "IndexPage" with "CreateWorkCommand". The registration lasts until the finalizer unregisters it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using PosterProduction.ViewModels.PageViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PosterProduction.Views.Pages
{
	/// <summary>
	/// IndexPage.xaml 的交互逻辑
	/// </summary>
	public partial class IndexPage : Page
	{
		public IndexPage()
		{
			InitializeComponent();
			Messenger.Default.Register<(string,string)>(this,ReceiveMessageAction);
		}
		~IndexPage()
		{
			Messenger.Default.Unregister(this);
		}
		private void ReceiveMessageAction((string, string) param)
		{
			// Both items must match exactly; other messages are ignored.
			if ("IndexPage".Equals(param.Item1)&& param.Item2 == "CreateWorkCommand")
			{
				IndexRadioButton.IsChecked = true;
			}
		}
	}
}
