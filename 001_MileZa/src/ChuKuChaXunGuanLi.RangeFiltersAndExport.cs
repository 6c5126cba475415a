/*
 * Exports the rows shown in the outbound-record grid to an .xls file, runs the outbound query with
 * optional paging, and saves the filter controls' states into config.ini in the current working
 * directory. Button_Click copies each ProductAllChuKu item of dataGrid into a DataTable of string
 * columns and passes it to ExcelHelper. chaxunAll checks the page-size input first, then calls
 * readRuKu or readRuKuTiaoJian depending on the radio button. It then binds either one page from
 * listFenZu or the whole productAlls list to dataGrid and updates the summary label. Each settings
 * handler writes one key under the "信息" section whenever its control changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.Util;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;
using Npgsql;
using Microsoft.Win32;

namespace MileZa
{
    // 数据：代办项
    class DaiBan
    {
        public string XuHao { get; set; }
        public bool XuanZe { get; set; }
        public string DaiBanShiYi { get; set; }
        public string JuTiShiYi { get; set; }
        public string JingBanRen { get; set; }
    }
    public partial class ChuKuChaXunGuanLi : Window
    {
        #region 部门树
        /// <summary>
        /// Exports only what dataGrid currently holds: when paging is on, chaxunAll bound a single
        /// page as ItemsSource, so only that page is written.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel (*.XLS)|*.xls";

            // ShowDialog returns a nullable bool; true means the user confirmed a file name, and
            // cancelling skips the export entirely.
            if ((bool)dialog.ShowDialog())
            {
                try
                {
                    // The using block disposes the helper after the sheet is written, including
                    // when an exception is thrown inside it.
                    using (ExcelHelper eh = new ExcelHelper(dialog.FileName))
                    {
                        // Every column is typed as string, so numeric and date values go into the
                        // table as strings; the column names here must match the keys assigned in
                        // the loop below.
                        DataTable dt = new DataTable();

                        dt.Columns.Add("序号", typeof(string));
                        dt.Columns.Add("打印否", typeof(string));
                        dt.Columns.Add("审核否", typeof(string));
                        dt.Columns.Add("出库时间", typeof(string));
                        dt.Columns.Add("单据编号", typeof(string));
                        dt.Columns.Add("本次合计", typeof(string));
                        dt.Columns.Add("商品名称", typeof(string));
                        dt.Columns.Add("编号", typeof(string));
                        dt.Columns.Add("规格", typeof(string));
                        dt.Columns.Add("性质", typeof(string));
                        dt.Columns.Add("商品类别", typeof(string));
                        dt.Columns.Add("单位", typeof(string));
                        dt.Columns.Add("出库数量", typeof(string));
                        dt.Columns.Add("税率%", typeof(string));
                        dt.Columns.Add("含税价", typeof(string));
                        dt.Columns.Add("税额", typeof(string));
                        dt.Columns.Add("总金额", typeof(string));
                        dt.Columns.Add("条形码", typeof(string));
                        dt.Columns.Add("备注", typeof(string));
                        dt.Columns.Add("客户名称", typeof(string));
                        dt.Columns.Add("客户电话", typeof(string));
                        dt.Columns.Add("出库仓库", typeof(string));
                        dt.Columns.Add("经手人", typeof(string));
                        dt.Columns.Add("支付方式", typeof(string));
                        dt.Columns.Add("单据备注", typeof(string));
                        dt.Columns.Add("来自单据编号", typeof(string));
                        for (int i = 0; i < dataGrid.Items.Count; ++i)
                        {
                            DataRow newRow = dt.NewRow();
                            // The cast requires every grid item to be a ProductAllChuKu; any other
                            // item type throws InvalidCastException, which the catch below shows
                            // as a message.
                            ProductAllChuKu pinfo = (ProductAllChuKu)dataGrid.Items[i];

                            newRow["序号"] = pinfo.XuHao;
                            newRow["打印否"] = pinfo.DaYinFou;
                            newRow["审核否"] = pinfo.ShenHe;
                            newRow["出库时间"] = pinfo.ChuKuShiJian;
                            newRow["单据编号"] = pinfo.DanJuBianHao;
                            newRow["本次合计"] = pinfo.BenCiHeJi;
                            newRow["商品名称"] = pinfo.ShangPinMingCheng;
                            newRow["编号"] = pinfo.BianHao;
                            newRow["规格"] = pinfo.GuiGe;
                            newRow["性质"] = pinfo.XingZhi;
                            newRow["商品类别"] = pinfo.ShangPinLeiBie;
                            newRow["单位"] = pinfo.DanWei;
                            newRow["出库数量"] = pinfo.ShuLiang;
                            newRow["税率%"] = pinfo.ShuiLv;
                            newRow["含税价"] = pinfo.HanShuiJia;
                            newRow["税额"] = pinfo.ShuiE;
                            newRow["总金额"] = pinfo.ZongJinE;
                            newRow["条形码"] = pinfo.TiaoXingMa;
                            newRow["备注"] = pinfo.BeiZhu;
                            newRow["客户名称"] = pinfo.KeHuMingCheng;
                            newRow["客户电话"] = pinfo.KeHuDianHua;
                            newRow["出库仓库"] = pinfo.CangKuMingCheng;
                            newRow["经手人"] = pinfo.JingShouRen;
                            newRow["支付方式"] = pinfo.ZhiFuFangShi;
                            newRow["单据备注"] = pinfo.DanJuBeiZhu;
                            newRow["来自单据编号"] = pinfo.LaiZiDanJu;
                            dt.Rows.Add(newRow);
                        }

                        // The file name comes from the dialog and the sheet is named "MySheet".
                        eh.DataTableToExcel(dt, "MySheet", true);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, from the cast or the Excel write, is reported only as a message
                    // box and the method returns normally.
                    MessageBox.Show(ex.Message);
                }
            }

        }

        #region 部门类 
        /// <summary>
        /// Tree node for departments: Nodes starts as an empty list so children can be added
        /// without a null check, and ParentId starts at 0.
        /// </summary>
        public class DepartmentModel
        {
            public List<DepartmentModel> Nodes { get; set; }
            public DepartmentModel()
            {
                Nodes = new List<DepartmentModel>();
                this.ParentId = 0;
            }
            public int id { get; set; }
            public string deptName { get; set; }
            // 注意大小写
            public int ParentId { get; set; }
            // 跟随文件夹图标，是否点开
            public bool IsExpanded { get; set; }
            // 是否选择
            public bool IsSelected { get; set; }
        }
        #endregion
        #endregion
        /// <summary>
        /// Runs the outbound query and rebinds the grid; chaProductAlls is cleared first so stale
        /// pages never survive a new query or a failed validation.
        /// </summary>
        public void chaxunAll()
        {
            chaProductAlls.Clear();
            int fyts;
            // When paging is on, text that fails to parse or parses to 0 stops the query before
            // anything is read, which also guarantees that the int.Parse of the same text below
            // succeeds.
            if (checkFenYe.IsChecked == true && (!int.TryParse(txtFYTS.Text.Trim(), out fyts) || fyts == 0))
            {
                MessageBox.Show("分页显示条目数不能为0");
                return;
            }
            // 全部
            if (radioquanbu.IsChecked == true)
            {
                readRuKu();
            }
            // 条件
            else
            {
                readRuKuTiaoJian(dateEditKS.Text.Trim(), dateEditJS.Text.Trim(), txtTiaoJian.Text.Trim());
            }
            // 分页显示
            if (checkFenYe.IsChecked == true)
            {
                // The same trimmed page-size text is parsed again here; the check above already
                // accepted it.
                chaProductAlls = listFenZu(productAlls, int.Parse(txtFYTS.Text.Trim()));
                if (chaProductAlls.Count > 0)
                {
                    // Resetting yeShu to 0 makes the current page the first one, matching the page
                    // bound on the next lines.
                    yeShu = 0;
                    // ItemsSource is set to null first so the grid rebinds even when the new
                    // source is the same list instance as before.
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    // The last count is the rows on the current page, not the total; with 3 pages
                    // it reads "共 3 页,当前为第 1 页,共 N 条记录", where N is the size of page 1.
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    // No pages were produced, so the whole productAlls list is bound and the
                    // summary label is cleared.
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                }
            }
            // 不分页显示
            else
            {
                yeShu = 0;
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = productAlls;
                // Without paging the label always reports a single page and the total record
                // count.
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }
        }
        #region 不显示退货单
        /// <summary>
        /// The setting is stored as "1" or "0" in config.ini, resolved from
        /// Directory.GetCurrentDirectory(), so the file used depends on the process's working
        /// directory rather than the executable's folder.
        /// </summary>
        private void Checkbutui_Click(object sender, RoutedEventArgs e)
        {
            if (checkbutui.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "不显示出库退货单", "1", Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "不显示出库退货单", "0", Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }
        #endregion
        #region 不显示拒审单
        private void Checkbuju_Click(object sender, RoutedEventArgs e)
        {
            if (checkbuju.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "不显示出库拒审账单", "1", Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "不显示出库拒审账单", "0", Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }
        #endregion
        #region 查询条件选择后保存
        private void ComboBoxTiaoJianXiang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If SelectedItem is null, ToString throws; the empty catch swallows it, and
                // nothing is written for that change.
                MainClass.WriteIniData("信息", "出库查询项详", comboBoxTiaoJianXiang.SelectedItem.ToString(), Directory.GetCurrentDirectory() + "\\config.ini");
            }
            catch { }
        }
        #endregion
        #region 大于等于后保存
        private void Txtdayu_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every text change, so each keystroke rewrites the saved lower-bound value
            // with the trimmed text.
            MainClass.WriteIniData("信息", "出库查大于等于", txtdayu.Text.Trim(), Directory.GetCurrentDirectory() + "\\config.ini");
        }
        #endregion
        #region 小于等于后保存
        private void Txtxiaoyu_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same behaviour as the lower bound: each edit saves the trimmed upper-bound text at
            // once.
            MainClass.WriteIniData("信息", "出库查小于等于", txtxiaoyu.Text.Trim(), Directory.GetCurrentDirectory() + "\\config.ini");
        }
        #endregion
        #region 大于选择后保存
        private void Checkdayu_Click(object sender, RoutedEventArgs e)
        {
            if (checkdayu.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "出库查大于", "1", Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "出库查大于", "0", Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }
        #endregion
        #region 小于选择后保存
        private void Checkxiaoyu_Click(object sender, RoutedEventArgs e)
        {
            if (checkxiaoyu.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "出库查小于", "1", Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "出库查小于", "0", Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }
        #endregion
        #region 精确后保存
        private void CheckJingQue_Click(object sender, RoutedEventArgs e)
        {
            if (checkJingQue.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "查出库精确", "1", Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "查出库精确", "0", Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }
        #endregion
        private void Datepicker_CalendarOpened(object sender, RoutedEventArgs e)
        {
            // Opening the calendar replaces whatever the picker held with the current date and
            // time.
            datepicker.Text = DateTime.Now.ToString();
        }
        private void Datepicker2_CalendarOpened(object sender, RoutedEventArgs e)
        {
            datepicker2.Text = DateTime.Now.ToString();
        }
        #region 加载函数
        /// <summary>
        /// All initial loading is delegated to into() once the window has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            into();
        }
        #endregion
    }
}
