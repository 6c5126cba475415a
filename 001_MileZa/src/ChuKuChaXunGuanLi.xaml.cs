/*
 * Shows outbound records in a grid, with a department tree bound at construction. Double-clicking
 * a row opens a modal detail dialog for that row's document number. The select-all checkbox sets
 * or clears every row's XuanZe flag and rebinds the grid.
 */
using Npgsql;
using System.Collections.Generic;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace MileZa
{
	public partial class ChuKuChaXunGuanLi : Window
	{
		/// <summary>
		/// Rows that both select-all handlers change and rebind to dataGrid.
		/// </summary>
		private List<ProductAllChuKu> productAlls = new List<ProductAllChuKu>();

		private List<List<ProductAllChuKu>> chaProductAlls = new List<List<ProductAllChuKu>>();

		private int yeShu;

		private static bool zhuangTai = false;

		private string chuangkoubiaoti = string.Empty;

		private List<DepartmentModel> departmentModels = new List<DepartmentModel>();

		private List<string> listLeiBie = new List<string>();

		public ChuKuChaXunGuanLi(string windowsText)
		{
			InitializeComponent();
			this.Title = windowsText;

			this.departmentModels.Clear();
			// The list is replaced by what getTrees returns for argument 0 and the department
			// data, then bound to departmentTree.
			this.departmentModels = this.getTrees(0, getDeptsoly());
			this.departmentTree.ItemsSource = this.departmentModels;
		}

		private void DataGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender)) != null)
			{
				if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
				{
					// The document number goes into the shared MainClass field before the modal
					// dialog opens.
					MainClass.readMingXiHao = ((ProductAllChuKu)dataGrid.SelectedItem).DanJuBianHao;
					new ReadMingXiChuKu().ShowDialog();
					return;
				}
			}
			else
			{
				// A double-click where GetElementFromPoint returns null clears the selection
				// instead of opening details.
				dataGrid.UnselectAll();
			}
		}

		private void ckbSelectedAll_Checked(object sender, RoutedEventArgs e)
		{
			for (int i = 0; i < productAlls.Count; i++)
			{
				productAlls[i].XuanZe = true;
			}
			// Binding null first and then the list makes the grid rebuild its rows from the
			// changed XuanZe values.
			dataGrid.ItemsSource = null;
			dataGrid.ItemsSource = productAlls;
		}
		
		private void ckbSelectedAll_Unchecked(object sender, RoutedEventArgs e)
		{
			for (int i = 0; i < productAlls.Count; i++)
			{
				productAlls[i].XuanZe = false;
			}
			dataGrid.ItemsSource = null;
			dataGrid.ItemsSource = productAlls;
		}

		private void per_row_checkbox_checked(object sender, RoutedEventArgs e)
		{
		}

		private void per_row_checkbox_Unchecked(object sender, RoutedEventArgs e)
		{
		}

		private void CkbSelectedAll_Click(object sender, RoutedEventArgs e)
		{
		}

	}
}
