/*
 * Runs the inbound-record query for this window, shows the result either as one list or split into
 * pages, and saves each filter option to config.ini as soon as the user changes it. chaxunAll
 * clears the page list, checks the page size, loads records through readRuKu or readRuKuTiaoJian,
 * and then binds productAlls or one page of chaProductAlls to dataGrid while resetting the page
 * index yeShu. The option handlers each write one key under the "信息" section of config.ini in the
 * current working directory. Button_Click copies whatever rows the grid currently holds into a
 * DataTable and writes them to an .xls file through ExcelHelper.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace MileZa
{
    /// <summary>
    /// ChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChaXunGuanLi : Window
    {
        //查询全部
        public void chaxunAll()
        {
            // The old page list is emptied first, so that a query refused by the check below
            // leaves no stale pages behind.
            chaProductAlls.Clear();
            // An empty or non-numeric txtFYTS, like a page size of 0, is refused here, before any
            // query runs.
            int fyts;
            if (checkFenYe.IsChecked == true && (!int.TryParse(txtFYTS.Text.Trim(), out fyts) || fyts == 0))
            {
                MessageBox.Show("分页显示条目数不能为0");
                return;
            }
            // With the "全部" radio checked the query runs without filters; otherwise the start
            // date, end date and condition text are passed on, all trimmed.
            if (radioquanbu.IsChecked == true)
            {
                readRuKu();
            }
            else
            {
                readRuKuTiaoJian(dateEditKS.Text.Trim(), dateEditJS.Text.Trim(), txtTiaoJian.Text.Trim());
            }
            if (checkFenYe.IsChecked == true)
            {
                // txtFYTS is parsed again here; the check above has already refused any text that
                // does not parse, so Parse cannot fail at this point while paging is on.
                chaProductAlls = listFenZu(productAlls, Int32.Parse(txtFYTS.Text.Trim()));

                if (chaProductAlls.Count > 0)
                {
                    // Each new query always opens on the first page.
                    yeShu = 0;

                    // ItemsSource is cleared before it is reassigned so the grid rebinds even when
                    // the same list object is assigned again.
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    // The label shows the number of pages and the count of the current page only.
                    // For example, if listFenZu returned three pages whose first holds 10 items,
                    // it reads "共 3 页,当前为第 1 页,共 10 条记录".
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    // When listFenZu produced no pages, the grid falls back to productAlls and the
                    // label is blanked.
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                }
            }
            else
            {
                yeShu = 0;
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = productAlls;
                // Without paging the label always reports one page, and the count is the full
                // length of productAlls.
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }
        }

        /// <summary>
        /// Stores the checkbox state as "1" or "0" under the key "不显示入库退货单". The same pattern is
        /// used by the other checkbox handlers below.
        /// </summary>
        private void Checkbutui_Click(object sender, RoutedEventArgs e)
        {
            if (checkbutui.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "不显示入库退货单", "1", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "不显示入库退货单", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }
        private void Checkbuju_Click(object sender, RoutedEventArgs e)
        {
            if (checkbuju.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "不显示拒审账单", "1", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "不显示拒审账单", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }
        private void ComboBoxTiaoJianXiang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If nothing is selected, SelectedItem is null and ToString throws; the empty
                // catch swallows this, so no value is written in that case.
                MainClass.WriteIniData("信息", "查询项详", comboBoxTiaoJianXiang.SelectedItem.ToString(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            catch { }
        }
        private void Txtdayu_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every keystroke and stores the trimmed text as typed. Nothing checks here
            // that it is a number.
            MainClass.WriteIniData("信息", "查大于等于", txtdayu.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
        }

        private void Txtxiaoyu_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same as the handler above, for the upper bound key "查小于等于".
            MainClass.WriteIniData("信息", "查小于等于", txtxiaoyu.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
        }

        private void Checkdayu_Click(object sender, RoutedEventArgs e)
        {
            if (checkdayu.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "查大于", "1", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "查大于", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }

        private void Checkxiaoyu_Click(object sender, RoutedEventArgs e)
        {
            if (checkxiaoyu.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "查小于", "1", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "查小于", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }

        private void CheckJingQue_Click(object sender, RoutedEventArgs e)
        {
            if (checkJingQue.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "查入库精确", "1", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "查入库精确", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }

        private void Datepicker_CalendarOpened(object sender, RoutedEventArgs e)
        {
            // Whenever the calendar opens, the field is overwritten with the current date and time
            // in the current culture's default format, replacing any earlier choice.
            datepicker.Text = DateTime.Now.ToString();
        }
        private void Datepicker2_CalendarOpened(object sender, RoutedEventArgs e)
        {
            datepicker2.Text = DateTime.Now.ToString();
        }

        /// <summary>
        /// A tree node with an id, a parent id and child Nodes, plus expanded and selected flags.
        /// </summary>
        public class DepartmentModel
        {
            public int id { get; set; }
            public string deptName { get; set; }
            public int ParentId { get; set; }
            public bool IsExpanded { get; set; }
            public bool IsSelected { get; set; }
            public List<DepartmentModel> Nodes { get; set; }
            /// <summary>
            /// Each node starts with an empty child list rather than null, so children can be added
            /// at once, and with ParentId 0.
            /// </summary>
            public DepartmentModel()
            {
                this.Nodes = new List<DepartmentModel>();
                this.ParentId = 0;
            }
        }
        /// <summary>
        /// Exports what the grid shows, not the full query. With paging on, the grid is bound to
        /// one page, so only that page's rows are written.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            // The dialog only offers the .xls extension.
            dialog.Filter = "Excel (*.XLS)|*.xls";
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // ExcelHelper is created on the chosen path and disposed when the using block
                    // ends, including when an exception escapes to the catch.
                    using (ExcelHelper eh = new ExcelHelper(dialog.FileName))
                    {
                        // Every column is declared as string, and the column order here is the
                        // order used in the sheet.
                        DataTable dt = new DataTable();
                        dt.Columns.Add("序号", typeof(string));
                        dt.Columns.Add("打印否", typeof(string));
                        dt.Columns.Add("审核否", typeof(string));
                        dt.Columns.Add("入库时间", typeof(string));
                        dt.Columns.Add("单据编号", typeof(string));
                        dt.Columns.Add("本次应付", typeof(string));
                        dt.Columns.Add("商品名称", typeof(string));
                        dt.Columns.Add("编号", typeof(string));
                        dt.Columns.Add("规格", typeof(string));
                        dt.Columns.Add("性质", typeof(string));
                        dt.Columns.Add("商品类别", typeof(string));
                        dt.Columns.Add("单位", typeof(string));
                        dt.Columns.Add("入库数量", typeof(string));
                        dt.Columns.Add("库存数量", typeof(string));
                        dt.Columns.Add("折扣%", typeof(string));
                        dt.Columns.Add("税率%", typeof(string));
                        dt.Columns.Add("含税价", typeof(string));
                        dt.Columns.Add("税额", typeof(string));
                        dt.Columns.Add("其他费用", typeof(string));
                        dt.Columns.Add("总金额", typeof(string));
                        dt.Columns.Add("出库价", typeof(string));
                        dt.Columns.Add("条形码", typeof(string));
                        dt.Columns.Add("备注", typeof(string));
                        dt.Columns.Add("供应商", typeof(string));
                        dt.Columns.Add("联系人", typeof(string));
                        dt.Columns.Add("入库仓库", typeof(string));
                        dt.Columns.Add("经手人", typeof(string));
                        dt.Columns.Add("付款账户", typeof(string));
                        dt.Columns.Add("支付方式", typeof(string));
                        dt.Columns.Add("单据备注", typeof(string));
                        // dataGrid.Items reflects the grid's current view, so any sorting applied
                        // in the grid carries over to the row order in the file.
                        for (int i = 0; i < dataGrid.Items.Count; i++)
                        {
                            DataRow drNew = dt.NewRow();
                            // Each grid item is cast to ProductAll. A failed cast or any write
                            // error falls into the catch below, which shows its message.
                            ProductAll pa = (ProductAll)dataGrid.Items[i];
                            drNew["序号"] = pa.XuHao;
                            drNew["打印否"] = pa.DaYinFou;
                            drNew["审核否"] = pa.ShenHe;
                            drNew["入库时间"] = pa.RuKuShiJian;
                            drNew["单据编号"] = pa.DanJuBianHao;
                            drNew["本次应付"] = pa.BenCiYingFu;
                            drNew["商品名称"] = pa.ShangPinMingCheng;
                            drNew["编号"] = pa.BianHao;
                            drNew["规格"] = pa.GuiGe;
                            drNew["性质"] = pa.XingZhi;
                            drNew["商品类别"] = pa.ShangPinLeiBie;
                            drNew["单位"] = pa.DanWei;
                            drNew["入库数量"] = pa.ShuLiang;
                            drNew["库存数量"] = pa.KuCun;
                            drNew["折扣%"] = pa.ZheKouLv;
                            drNew["税率%"] = pa.ShuiLv;
                            drNew["含税价"] = pa.HanShuiJia;
                            drNew["税额"] = pa.ShuiE;
                            drNew["其他费用"] = pa.QiTaFeiYong;
                            drNew["总金额"] = pa.ZongJinE;
                            drNew["出库价"] = pa.ChuKuDanJia;
                            drNew["条形码"] = pa.TiaoXingMa;
                            drNew["备注"] = pa.BeiZhu;
                            drNew["供应商"] = pa.GongYingShang;
                            drNew["联系人"] = pa.LianXiRen;
                            drNew["入库仓库"] = pa.CangKuMingCheng;
                            drNew["经手人"] = pa.JingShouRen;
                            drNew["付款账户"] = pa.FuKuanZhangHu;
                            drNew["支付方式"] = pa.ZhiFuFangShi;
                            drNew["单据备注"] = pa.DanJuBeiZhu;
                            dt.Rows.Add(drNew);
                        }
                        // The table is written to a sheet named "MySheet".
                        eh.DataTableToExcel(dt, "MySheet", true);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in building or writing the file is reported with its message,
                    // and the export stops.
                    MessageBox.Show("导出失败: " + ex.Message);
                }
            }
        }
    }
}
