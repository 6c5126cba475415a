/*
 * A WPF window that lists ProductAll rows in a grid beside a department tree, and the title passed
 * to the constructor sets its mode. When the title is "出库查询", the constructor hides fixed grid
 * columns. A double-click then hands the selected row to MainClass.proudctChuKu and returns true
 * from the dialog. Under any other title, a double-click puts the row's DanJuBianHao into
 * MainClass.readMingXiHao and opens ReadMingXi modally. The select-all checkbox sets XuanZe on
 * every item in productAlls and rebinds the grid.
 */
namespace MileZa
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Win32;
    using NPOI.HSSF.Util;
    using NPOI.SS.UserModel;//应用库
    using Npgsql;
    using NPOI.HSSF.UserModel;
    using NPOI.HPSF;
    using NPOI.XSSF.UserModel;
    using NPOI.POIFS.FileSystem;
    using System.Windows.Interop;
    /// <summary>
    /// ChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChaXunGuanLi : Window
    {
        private int yeShu;//总页数
        /// <summary>
        /// The list that the select-all handlers change and rebind as the grid source.
        /// </summary>
        List<ProductAll> productAlls = new List<ProductAll>();//数据集
        List<List<ProductAll>> chaProductAlls = new List<List<ProductAll>>();//查询后数据集
        List<DepartmentModel> departmentModels = new List<DepartmentModel>();
        List<string> listLeiBie = new List<string>();
        string chuangkoubiaoti = string.Empty;//窗口标题

        static bool zhuangTai;
        /// <summary>
        /// windowsText becomes the Title, and the double-click handler later compares the trimmed
        /// Title, so this one string decides each behaviour.
        /// </summary>
        public ChaXunGuanLi(string windowsText)
        {
            InitializeComponent();
            chuangkoubiaoti = windowsText;
            this.Title = windowsText;

            departmentModels.Clear();
            // getTrees is given 0 and the result of getDeptsoly, and the tree it returns is bound
            // to departmentTree.
            departmentModels = getTrees(0, getDeptsoly());
            departmentTree.ItemsSource = departmentModels;

            // The match is exact and the column indexes are fixed, so the grid needs at least 32
            // columns, and reordering its columns changes which ones are hidden.
            if (windowsText.Equals("出库查询"))
            {
                this.dataGrid.Columns[2].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[6].Visibility = Visibility.Hidden;

                this.dataGrid.Columns[15].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[16].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[17].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[18].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[19].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[20].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[21].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[22].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[23].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[24].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[25].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[30].Visibility = Visibility.Hidden;
                this.dataGrid.Columns[31].Visibility = Visibility.Hidden;
            }
        }
        private void DataGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // If nothing is hit under the mouse, the click fell outside any item, so the selection
            // is cleared.
            var element = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition(((ItemsControl)sender)));
            if (element != null)
            {
                if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
                {
                    ProductAll productAll = (ProductAll)dataGrid.SelectedItem;

                    if (this.Title.Trim().Equals("出库查询"))
                    {
                        // This empty check must come before float.Parse, which would throw on an
                        // empty KuCun.
                        if (productAll.KuCun.Equals(""))
                        {
                            MessageBox.Show("当前选中信息为信息总明细,不能进行出库操作");
                            return;
                        }

                        // For example, ShenHe "已审核" with KuCun "3.5" parses to 3.5 and is
                        // accepted, while KuCun "0" is refused. A KuCun that is not a number
                        // throws FormatException.
                        if (productAll.ShenHe.Equals("已审核") && float.Parse(productAll.KuCun) > 0)
                        {
                            MainClass.proudctChuKu = null;
                            MainClass.proudctChuKu = productAll;
                            // Setting DialogResult ends a window opened with ShowDialog, so the
                            // caller can then read MainClass.proudctChuKu.
                            this.DialogResult = true;
                        }
                        else
                        {
                            MessageBox.Show("当前选中信息未通过审核或者库存为0");
                        }

                    }
                    else if (this.Title.Trim().Equals("采购退货"))
                    {
                        
                        // ReadMingXi gets the document number through the static
                        // MainClass.readMingXiHao, so it must be set before the window is built.
                        MainClass.readMingXiHao = productAll.DanJuBianHao;
                        ReadMingXi readMingXi = new ReadMingXi("采购退货");
                        readMingXi.ShowDialog();
                    }
                    else
                    {
                        // Any title other than the two handled above opens the detail view in
                        // "账单查询" mode.
                        MainClass.readMingXiHao = productAll.DanJuBianHao;
                        ReadMingXi readMingXi = new ReadMingXi("账单查询");
                        readMingXi.ShowDialog();
                    }
                }
            }
            else
            {
                dataGrid.UnselectAll();
            }
        }

        private void ckbSelectedAll_Checked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < productAlls.Count; i++)
            {
                productAlls[i].XuanZe = true;
            }
            // Setting ItemsSource to null and then back to the same list makes the grid rebuild
            // its rows from the new XuanZe values.
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = productAlls;
        }

        private void ckbSelectedAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // The mirror of the checked handler: every item is cleared, then the grid is rebound.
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
