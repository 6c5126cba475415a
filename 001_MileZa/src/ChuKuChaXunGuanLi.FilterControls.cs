/*
 * Loads the outbound-query filter controls from config.ini in the working directory and writes
 * each control change straight back to the same "信息" section. into() reads the stored keys, fills
 * both condition combo boxes and falls back to fixed defaults when a key is empty or missing.
 * After that, each click or text-change handler persists its control at once, so the file tracks
 * the last state on screen. The quick-range labels and calendar pickers only set the two date
 * boxes, and those boxes' TextChanged handlers validate and save the new text.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;

namespace MileZa
{
	public partial class ChuKuChaXunGuanLi : Window, IComponentConnector, IStyleConnector
    {
		/// <summary>
		/// The combo box items are added before their Text is set, so a stored value that matches
		/// one of these strings can be shown as that entry; if the TextChanged handlers are already
		/// attached, assigning the date boxes here also writes them back to the file.
		/// </summary>
		public void into()
		{
			string iniData = MainClass.ReadIniData("信息", "出库查询开始时间", "", Directory.GetCurrentDirectory() + "\\config.ini");
			// An empty or whitespace-only stored start time falls back to day 1 of the current
			// month at 00:00.
			if (iniData.Trim().Equals(""))
			{
				this.dateEditKS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
			}
			else
			{
				this.dateEditKS.Text = iniData;
			}
			// The end box is always set to the current time here rather than read from the file.
			this.dateEditJS.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
			// The stored choice read near the end of this method is shown against these names and
			// defaults to 单据编号.
			this.comboBoxTiaoJian.Items.Add("单据编号");
			this.comboBoxTiaoJian.Items.Add("客户名称");
			this.comboBoxTiaoJian.Items.Add("客户电话");
			this.comboBoxTiaoJian.Items.Add("出库仓库");
			this.comboBoxTiaoJian.Items.Add("经手人");
			this.comboBoxTiaoJian.Items.Add("本次合计");
			this.comboBoxTiaoJian.Items.Add("支付方式");
			this.comboBoxTiaoJian.Items.Add("单据备注");
			this.comboBoxTiaoJian.Items.Add("库存");
			this.comboBoxTiaoJian.Items.Add("编号");
			this.comboBoxTiaoJian.Items.Add("商品名称");
			this.comboBoxTiaoJian.Items.Add("规格");
			this.comboBoxTiaoJian.Items.Add("商品类别");
			this.comboBoxTiaoJian.Items.Add("性质");
			this.comboBoxTiaoJian.Items.Add("单位");
			this.comboBoxTiaoJian.Items.Add("条形码");
			this.comboBoxTiaoJian.Items.Add("出库数量");
			this.comboBoxTiaoJian.Items.Add("单价");
			this.comboBoxTiaoJian.Items.Add("税率");
			this.comboBoxTiaoJian.Items.Add("含税价");
			this.comboBoxTiaoJian.Items.Add("税额");
			this.comboBoxTiaoJian.Items.Add("总金额");
			this.comboBoxTiaoJian.Items.Add("明细备注");
			// Seven entries, each also in the first list, with 出库数量 used when nothing is stored.
			this.comboBoxTiaoJianXiang.Items.Add("出库数量");
			this.comboBoxTiaoJianXiang.Items.Add("单价");
			this.comboBoxTiaoJianXiang.Items.Add("税率");
			this.comboBoxTiaoJianXiang.Items.Add("含税价");
			this.comboBoxTiaoJianXiang.Items.Add("税额");
			this.comboBoxTiaoJianXiang.Items.Add("总金额");
			this.comboBoxTiaoJianXiang.Items.Add("本次合计");
			string iniData2 = MainClass.ReadIniData("信息", "出库查询项详", "", Directory.GetCurrentDirectory() + "\\config.ini");
			if (iniData2.Trim().Equals(""))
			{
				this.comboBoxTiaoJianXiang.Text = "出库数量";
			}
			else
			{
				this.comboBoxTiaoJianXiang.Text = iniData2;
			}
			// The default "全部" checks radioquanbu; any other stored value, not only the "条件"
			// written by Radiotiaojian_Click, selects radiotiaojian.
			if (MainClass.ReadIniData("信息", "出库查询条件", "全部", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("全部"))
			{
				this.radioquanbu.IsChecked = true;
				this.radiotiaojian.IsChecked = false;
			}
			else
			{
				this.radioquanbu.IsChecked = false;
				this.radiotiaojian.IsChecked = true;
			}
			// The stored value is inverted: "全部" means paging off, and any other text, such as the
			// "分页" written by CheckFenYe_Click, turns it on.
			if (MainClass.ReadIniData("信息", "出库是否分页", "全部", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("全部"))
			{
				this.checkFenYe.IsChecked = false;
			}
			else
			{
				this.checkFenYe.IsChecked = true;
			}
			// Same inversion as paging, where CheckZong_Click writes "总条" for checked.
			if (MainClass.ReadIniData("信息", "出库显示全部", "全部", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("全部"))
			{
				this.checkZong.IsChecked = false;
			}
			else
			{
				this.checkZong.IsChecked = true;
			}
			// The page size is loaded as raw text with 1000 as the default, and it is not checked
			// to be numeric here.
			this.txtFYTS.Text = MainClass.ReadIniData("信息", "出库分页数目", "1000", Directory.GetCurrentDirectory() + "\\config.ini");
			string iniData3 = MainClass.ReadIniData("信息", "出库查询项", "", Directory.GetCurrentDirectory() + "\\config.ini");
			if (iniData3.Trim().Equals(""))
			{
				this.comboBoxTiaoJian.Text = "单据编号";
			}
			else
			{
				this.comboBoxTiaoJian.Text = iniData3;
			}
			// The remaining flags use "0" for unchecked, and any other stored text checks the box.
			if (MainClass.ReadIniData("信息", "不显示出库退货单", "0", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("0"))
			{
				this.checkbutui.IsChecked = false;
			}
			else
			{
				this.checkbutui.IsChecked = true;
			}
			if (MainClass.ReadIniData("信息", "不显示出库拒审账单", "0", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("0"))
			{
				this.checkbuju.IsChecked = false;
			}
			else
			{
				this.checkbuju.IsChecked = true;
			}
			if (MainClass.ReadIniData("信息", "出库查大于", "0", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("0"))
			{
				this.checkdayu.IsChecked = false;
			}
			else
			{
				this.checkdayu.IsChecked = true;
			}
			if (MainClass.ReadIniData("信息", "出库查小于", "0", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("0"))
			{
				this.checkxiaoyu.IsChecked = false;
			}
			else
			{
				this.checkxiaoyu.IsChecked = true;
			}
			// Both bounds are loaded as raw text with "0" as the default, and they are not parsed
			// here.
			this.txtdayu.Text = MainClass.ReadIniData("信息", "出库查大于等于", "0", Directory.GetCurrentDirectory() + "\\config.ini");
			this.txtxiaoyu.Text = MainClass.ReadIniData("信息", "出库查小于等于", "0", Directory.GetCurrentDirectory() + "\\config.ini");
			if (MainClass.ReadIniData("信息", "查出库精确", "0", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("0"))
			{
				this.checkJingQue.IsChecked = false;
				return;
			}
			this.checkJingQue.IsChecked = true;
		}

		private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
		}

		private void Datepicker_CalendarClosed(object sender, RoutedEventArgs e)
		{
			// Appends the current time of day to the picked date, written as unpadded "H:m" (for
			// example 9:05 becomes "9:5"); Convert.ToDateTime parses the result with the current
			// culture, and the reformat restores "09:05". The assignment then raises
			// DateEditKS_TextChanged, which saves the new value.
			this.dateEditKS.Text = Convert.ToDateTime(this.datepicker.Text + " " + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString()).ToString("yyyy/MM/dd HH:mm");
		}

		private void Datepicker2_CalendarClosed(object sender, RoutedEventArgs e)
		{
			// Same as the start picker, feeding the end box and through it the 出库查询结束时间 key.
			this.dateEditJS.Text = Convert.ToDateTime(this.datepicker2.Text + " " + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString()).ToString("yyyy/MM/dd HH:mm");
		}

		private void DateEditKS_TextChanged(object sender, TextChangedEventArgs e)
		{
			// TextChanged fires on every keystroke, so only text that parses is saved. Otherwise,
			// unless the user is typing in it, the box is reset to now. That assignment raises TextChanged again, and since the new
			// text parses, it is saved too.
			if (DateTime.TryParse(this.dateEditKS.Text.Trim(), out _))
			{
				MainClass.WriteIniData("信息", "出库查询开始时间", this.dateEditKS.Text.Trim(), Directory.GetCurrentDirectory() + "\\config.ini");
				return;
			}
			if (this.dateEditKS.IsKeyboardFocusWithin)
			{
				return;
			}
			System.Windows.MessageBox.Show("日期格式不正确");
			this.dateEditKS.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
		}

		private void DateEditJS_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Mirrors DateEditKS_TextChanged for the end box, including the reset to now while the
			// box is not focused.
			if (DateTime.TryParse(this.dateEditJS.Text.Trim(), out _))
			{
				MainClass.WriteIniData("信息", "出库查询结束时间", this.dateEditJS.Text.Trim(), Directory.GetCurrentDirectory() + "\\config.ini");
				return;
			}
			if (this.dateEditJS.IsKeyboardFocusWithin)
			{
				return;
			}
			System.Windows.MessageBox.Show("日期格式不正确");
			this.dateEditJS.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
		}

		private void Radioquanbu_Click(object sender, RoutedEventArgs e)
		{
			MainClass.WriteIniData("信息", "出库查询条件", "全部", Directory.GetCurrentDirectory() + "\\config.ini");
		}

		private void Radiotiaojian_Click(object sender, RoutedEventArgs e)
		{
			MainClass.WriteIniData("信息", "出库查询条件", "条件", Directory.GetCurrentDirectory() + "\\config.ini");
		}

		private void ComboBoxTiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				// SelectedItem is null when the selection is cleared; the NullReferenceException
				// is swallowed, so nothing is written in that case.
				MainClass.WriteIniData("信息", "出库查询项", this.comboBoxTiaoJian.SelectedItem.ToString(), Directory.GetCurrentDirectory() + "\\config.ini");
			}
			catch
			{
			}
		}

		private void CheckFenYe_Click(object sender, RoutedEventArgs e)
		{
			// IsChecked is a nullable bool, so an indeterminate state is saved the same as
			// unchecked.
			if (this.checkFenYe.IsChecked == true)
			{
				MainClass.WriteIniData("信息", "出库是否分页", "分页", Directory.GetCurrentDirectory() + "\\config.ini");
				return;
			}
			MainClass.WriteIniData("信息", "出库是否分页", "全部", Directory.GetCurrentDirectory() + "\\config.ini");
		}

		private void CheckZong_Click(object sender, RoutedEventArgs e)
		{
			if (this.checkZong.IsChecked == true)
			{
				MainClass.WriteIniData("信息", "出库显示全部", "总条", Directory.GetCurrentDirectory() + "\\config.ini");
				return;
			}
			MainClass.WriteIniData("信息", "出库显示全部", "全部", Directory.GetCurrentDirectory() + "\\config.ini");
		}

		private void TxtFYTS_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Runs on every keystroke, so partial, empty or non-numeric text is saved too, and
			// into() reloads it unchanged.
			MainClass.WriteIniData("信息", "出库分页数目", this.txtFYTS.Text.Trim(), Directory.GetCurrentDirectory() + "\\config.ini");
		}

		private void Label4_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Sets the range from today at 00:00 to now; the format drops the seconds passed in.
			this.dateEditKS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
			this.dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");
		}

		private void Labdangyue_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Sets the range from day 1 of the current month to now, which is the same start
			// into() uses by default.
			this.dateEditKS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
			this.dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");
		}

		private void Labdangyue1_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Sets the range from January 1 of the current year to now.
			this.dateEditKS.Text = new DateTime(DateTime.Now.Year, 1, 1, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
			this.dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");
		}

		private void Labzjyz_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Sets the start to midnight seven days back, so the range covers those seven days
			// plus today so far.
			this.dateEditKS.Text = new DateTime(DateTime.Now.AddDays(-7.0).Year, DateTime.Now.AddDays(-7.0).Month, DateTime.Now.AddDays(-7.0).Day, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
			this.dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");
		}

		private void Btnzjyy_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// AddMonths clamps the day to the end of a shorter month, so the 31st in a month whose
			// previous month has 30 days gives the 30th at 00:00.
			this.dateEditKS.Text = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, DateTime.Now.AddMonths(-1).Day, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
			this.dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");
		}

		private void Labzjyn_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// AddYears keeps month and day except on February 29, which becomes February 28 of the
			// year before.
			this.dateEditKS.Text = new DateTime(DateTime.Now.AddYears(-1).Year, DateTime.Now.AddYears(-1).Month, DateTime.Now.AddYears(-1).Day, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
			this.dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");
		}
	}
}
