/*
 * Code-behind for a HandyControl ColorPicker subclass that only loads its XAML.
 */
using System.Windows;
using HandyControl.Controls;

namespace LogoMaker.DESKTOP.Views.Controls {
	/// <summary>
	/// ColorPickerControl.xaml 的交互逻辑
	/// </summary>
	public partial class ColorPickerControl : ColorPicker {
		public ColorPickerControl() {
			this.InitializeComponent();
		}
	}
}
