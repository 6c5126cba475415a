/*
 * Lets the outbound query window page its results and record customer returns against outbound
 * lines. A query fills productAlls. When paging is ticked, listFenZu cuts that list into
 * chaProductAlls, and each navigation button moves the zero-based page index yeShu, rebinds
 * dataGrid and rewrites the page label. The right-click menu built by tianjiaMenu includes a
 * default return. Both return paths validate the selected line and use jianchatuihuoshuliang to
 * keep earlier returns plus this one within the shipped quantity. They then compute the source
 * inbound line's new stock from chaxunrukukucun, pass it on with a note, and build a
 * negative-quantity return record under a newly read document number.
 */
using Microsoft.VisualBasic;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using DataTable = System.Data.DataTable;
using MessageBox = System.Windows.MessageBox;
using Rectangle = System.Drawing.Rectangle;

namespace MileZa
{
    public partial class ChuKuChaXunGuanLi : Window
    {
        /// <summary>
        /// 接收一个集合来分组,quantity为每组的条目数,返回分割后的各组
        /// </summary>
        /// <param name="list"></param>
        /// <param name="quantity"></param>
        /// <returns></returns>
        List<List<ProductAllChuKu>> listFenZu(List<ProductAllChuKu> list, int quantity)
        {
            // Never returns null. A zero or negative page size, or a null or empty list, gives no
            // pages. For example, 7 items with quantity 3 give pages of 3, 3 and 1.
            List<List<ProductAllChuKu>> listGroup = new List<List<ProductAllChuKu>>();

            // Without this check, a size of 0 would never advance i and the loop below would run
            // forever.
            if (quantity <= 0)
            {
                return listGroup;
            }

            if (list == null || list.Count == 0)
            {
                return listGroup;
            }

            // i is the start index of each page and moves forward by one full page on each pass.
            for (int i = 0; i < list.Count; i = i + quantity)
            {
                // This is the last, partial page. With 7 items and size 3, at i = 6 we get 3 + 6 >
                // 7, so the remaining 1 item is taken and the loop stops. When the count is an
                // exact multiple, every page goes through the else branch instead.
                if (quantity + i > list.Count)
                {
                    //ToList()是扩展方法, Skip(n)是指跳过n个元素，然后读取第n个以后的数据, Take(n)是读取前n条数据 
                    List<ProductAllChuKu> sPush = list.Skip(i).Take(list.Count - i).ToList();
                    listGroup.Add(sPush);
                    break;
                }
                else
                {

                    // Skip and Take followed by ToList put each full page into its own new List.
                    List<ProductAllChuKu> sPush = list.Skip(i).Take(quantity).ToList();
                    listGroup.Add(sPush);

                }
            }
            return listGroup;
        }

        /// <summary>
        /// Runs the query and shows the first page. chaProductAlls is cleared first, so a failed
        /// validation leaves no stale pages for the navigation buttons to walk.
        /// </summary>
        private void BtnChaXun_Click(object sender, RoutedEventArgs e)
        {
            chaProductAlls.Clear();

            int fyts;
            // With paging on, the page size must parse and be non-zero. A negative size passes
            // here; listFenZu then returns no pages, so the whole result is shown with an empty
            // label.
            if (checkFenYe.IsChecked == true && (!int.TryParse(txtFYTS.Text.Trim(), out fyts) || fyts == 0))
            {
                MessageBox.Show("分页显示条目数不能为0");
                return;
            }

            // Whichever loader runs, the code below reads productAlls as the query result.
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

                // The text was already checked by TryParse above, so this Parse sees the same
                // number.
                chaProductAlls = listFenZu(productAlls, int.Parse(txtFYTS.Text.Trim()));

                if (chaProductAlls.Count > 0)
                {
                    yeShu = 0;
                    // ItemsSource is set to null first so the grid rebinds even when the same list
                    // instance is assigned again.
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    // The label gives total pages, the current page (yeShu + 1, since yeShu is
                    // zero-based) and the rows on this page. For example, 7 rows at size 3 give 共
                    // 3 页,当前为第 1 页,共 3 条记录.
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    // When there are no pages (an empty result or a negative size), the unpaged
                    // list is shown and the label is cleared.
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                }
            }
            else
            {
                // Without paging, the whole result counts as a single page 1.
                yeShu = 0;
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = productAlls;
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }
        }

        /// <summary>
        /// Goes to page one. With paging on but no pages built, it also empties productAlls, so the
        /// grid and any later unpaged view show nothing until the next query.
        /// </summary>
        private void BtnFirst_Click(object sender, RoutedEventArgs e)
        {
            if (checkFenYe.IsChecked == true)
            {
                if (chaProductAlls.Count > 0)
                {
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    yeShu = 0;
                    productAlls.Clear();
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                    MessageBox.Show("当前没有分页显示信息");
                }
            }
            else
            {
                // When unpaged, both branches do the same thing: they rebind the whole list as
                // page 1, even when it is empty.
                if (productAlls.Count > 0)
                {
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
                }
                else
                {
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
                }
            }
        }

        /// <summary>
        /// Steps back one page. At the first page, yeShu stays 0 and the first page is simply
        /// redrawn, with no message.
        /// </summary>
        private void BtnShang_Click(object sender, RoutedEventArgs e)
        {
            if (checkFenYe.IsChecked == true)
            {
                if (chaProductAlls.Count > 0)
                {
                    if (yeShu > 0)
                    {
                        yeShu--;
                    }

                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    yeShu = 0;
                    productAlls.Clear();
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                    MessageBox.Show("当前没有分页显示信息");
                }
            }
            else
            {
                yeShu = 0;
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = productAlls;
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }
        }

        /// <summary>
        /// Steps forward one page. On the last page it leaves yeShu unchanged and only shows a
        /// message.
        /// </summary>
        private void BtnXia_Click(object sender, RoutedEventArgs e)
        {
            if (checkFenYe.IsChecked == true)
            {
                if (chaProductAlls.Count > 0)
                {
                    // With 3 pages, yeShu 1 can move to 2, but at yeShu 2 the test 3 < 3 is false.
                    if ((yeShu + 1) < chaProductAlls.Count)
                    {
                        yeShu++;
                        dataGrid.ItemsSource = null;
                        dataGrid.ItemsSource = chaProductAlls[yeShu];
                        labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                    }
                    else
                    {
                        MessageBox.Show("当前页为最末页");
                    }
                }
                else
                {
                    yeShu = 0;
                    productAlls.Clear();
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                    MessageBox.Show("当前没有分页显示信息");
                }
            }
            else
            {
                yeShu = 0;
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = productAlls;
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }
        }

        /// <summary>
        /// Jumps to the last page at index Count - 1, which is 2 when there are 3 pages.
        /// </summary>
        private void BtnLast_Click(object sender, RoutedEventArgs e)
        {
            if (checkFenYe.IsChecked == true)
            {
                if (chaProductAlls.Count > 0)
                {
                    yeShu = chaProductAlls.Count - 1;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    yeShu = 0;
                    productAlls.Clear();
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                    MessageBox.Show("当前没有分页显示信息");
                }
            }
            else
            {
                if (productAlls.Count > 0)
                {
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
                }
                else
                {
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
                }
            }
        }

        /// <summary>
        /// Jumps to the one-based page typed in txtZhiDingYe. Page z is shown from index z - 1, so
        /// typing 3 gives yeShu 2.
        /// </summary>
        private void BtnZhiDing_Click(object sender, RoutedEventArgs e)
        {
            int z = int.Parse(txtZhiDingYe.Text.Trim());
            if (z == 0)
            {
                MessageBox.Show("跳转页不能为0");
                return;
            }

            if (checkFenYe.IsChecked == true)
            {
                // Valid pages run from 1 to the page count. With no pages, any positive z is above
                // 0 and is refused here.
                if (z < 0 || z > chaProductAlls.Count)
                {
                    MessageBox.Show("跳转页数超出范围");
                    return;
                }

                if (chaProductAlls.Count > 0)
                {
                    yeShu = z - 1;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    yeShu = 0;
                    productAlls.Clear();
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                    MessageBox.Show("当前没有分页显示信息");
                }
            }
            else
            {
                // Unpaged there is only page 1, so any larger number is refused.
                if (z > 1)
                {
                    MessageBox.Show("跳转页数超出范围");
                    return;
                }

                yeShu = 0;
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = productAlls;
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }
        }

        //************************************************************************************

        public double chaxunrukukucun(string danjubianhao, string danjuxuhao)
        {
            // Returns the stock (kucun) of the inbound line matching both document number and line
            // number. It returns 0 when no row matches, and NaN when connecting, reading or
            // parsing throws.
            double ss = 0;
            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();
                    // Every row of the inbound table is read and matched in the loop below.
                    // Ordering by id means the lowest id wins if several rows share both keys.
                    string sql = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                        {
                            using (NpgsqlDataReader dr = command.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // Both keys are compared as text, so the arguments must equal
                                    // the stored strings exactly.
                                    if (danjubianhao.Equals(dr["danjubianhao"].ToString()) && danjuxuhao.Equals(dr["danjuxuhao"].ToString()))
                                    {
                                        ss = float.Parse(dr["kucun"].ToString());
                                        return ss;
                                    }
                                }
                                return ss;
                            }
                        }
                    }
                    catch
                    {
                        // The inner catch covers command and reader errors, and the outer one
                        // covers the connection; both return NaN. Because NaN plus any number
                        // stays NaN, callers can add the return quantity first and test IsNaN
                        // afterwards.
                        return double.NaN;
                    }
                }
            }
            catch (Exception ex)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// 检查退货数量：Sums the return rows saved against the delivery line, found by its delivery
        /// document and the inbound line it came from (returns are stored with a negative
        /// quantity), and answers whether this return together with them stays within the shipped
        /// quantity. A failed read or a return past that limit is shown and gives false.
        /// </summary>
        public bool jianchatuihuoshuliang(ProductAllChuKu sm, double tuihuoshuliang)
        {
            double yituishuliang = 0;
            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();
                    // Return records are saved with danjuxuhao '0' and danjubeizhu set to the
                    // original delivery document, and this filter selects exactly those rows; see
                    // the records built in the return handlers.
                    string sql = "SELECT shuliang FROM " + MainClass.softChuKuTable + " WHERE danjuxuhao='0' and danjubeizhu=@danjubeizhu and laizidanju=@laizidanju and laizidanjuxuhao=@laizidanjuxuhao;";
                    using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                    {
                        command.Parameters.AddWithValue("@danjubeizhu", sm.DanJuBianHao);
                        command.Parameters.AddWithValue("@laizidanju", sm.LaiZiDanJu);
                        command.Parameters.AddWithValue("@laizidanjuxuhao", sm.LaiZiDanJuXuHao);
                        using (NpgsqlDataReader dr = command.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Stored return quantities are negative, so subtracting them adds
                                // up what was already returned. For example, rows of -3 and -2
                                // give 5.
                                yituishuliang -= double.Parse(dr["shuliang"].ToString());
                            }
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("已退货数量读取有误，操作失败");
                return false;
            }
            // If 10 were shipped and 5 already returned, a new return of 5 gives 10 and passes,
            // while 6 gives 11 and is refused.
            if (tuihuoshuliang + yituishuliang > double.Parse(sm.ShuLiang))
            {
                MessageBox.Show("退货数量大于未退货数量，无法进行操作");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a four-item right-click menu, wires each item to its handler and sets the menu on
        /// dataGrid, replacing any menu already there. Each call builds a fresh menu.
        /// </summary>
        public void tianjiaMenu()
        {
            //添加右键菜单
            ContextMenu cellMenu = new ContextMenu();

            //右键菜单添加项
            MenuItem chaShowItem = new MenuItem();
            chaShowItem.Header = "查看账单详情";
            chaShowItem.Click += new RoutedEventHandler(chakanMenu_Click);
            cellMenu.Items.Add(chaShowItem);

            MenuItem zhixianshiShowItem = new MenuItem();
            zhixianshiShowItem.Header = "只显示当前账单号信息";
            zhixianshiShowItem.Click += new RoutedEventHandler(zhixianshiMenu_Click);
            cellMenu.Items.Add(zhixianshiShowItem);

            MenuItem zhidingtuihuo = new MenuItem();
            zhidingtuihuo.Header = "指定价格、数量退货";
            zhidingtuihuo.Click += new RoutedEventHandler(zhidingtuihuoMenu_Click);
            cellMenu.Items.Add(zhidingtuihuo);

            MenuItem morentuihuo = new MenuItem();
            morentuihuo.Header = "默认价格、数量库存数退货";
            morentuihuo.Click += new RoutedEventHandler(morentuihuoMenu_Click);
            cellMenu.Items.Add(morentuihuo);

            dataGrid.ContextMenu = cellMenu;
        }

        /// <summary>
        /// Returns the whole shipped quantity of the selected line at its shipped tax-inclusive
        /// price. It runs the same checks and saving path as zhidingtuihuo, but asks the user only
        /// for the final confirmation.
        /// </summary>
        private void morentuihuoMenu_Click(object sender, RoutedEventArgs e)
        {
            ProductAllChuKu sm = (ProductAllChuKu)dataGrid.SelectedItem;

            if (sm == null)
            {
                return;
            }

            // Return records are also saved with line number 0, so a return record can never
            // itself be returned.
            if (sm.DanJuXuHao.Equals("0"))
            {
                MessageBox.Show("当前为单据总条目，不能进行退货操作");
                return;
            }

            if (!sm.ShenHe.Equals("已审核"))
            {
                MessageBox.Show("当前记录未通过审核，不能进行退货操作");
                return;
            }

            //显示 入库账单信息
            string danjubianhao = sm.DanJuBianHao;
            string shangpinmingcheng = sm.ShangPinMingCheng;
            string shuliang = sm.ShuLiang;
            string hanshuijia = sm.HanShuiJia;

            string xiangxibeizhu = sm.XiangXiBeiZhu;
            string laizidanju = sm.LaiZiDanJu;
            string laizidanjuxuhao = sm.LaiZiDanJuXuHao;

            double shuliangdb;

            if (!double.TryParse(shuliang, out shuliangdb))
            {
                MessageBox.Show("出库数量格式不正确");
                return;
            }

            // A zero quantity has nothing to return. A negative one passes here but is not
            // processed by the block further down, and no message is shown.
            if (shuliangdb == 0)
            {
                MessageBox.Show("出库数量为0，不能进行退货操作");
                return;
            }

            double hanshuijiasdb;

            if (!double.TryParse(hanshuijia, out hanshuijiasdb))
            {
                MessageBox.Show("出库价格格式不正确");
                return;
            }

            if (hanshuijiasdb <= 0)
            {
                MessageBox.Show("退货价格不能小于0");
                return;
            }

            // Earlier returns against this line count too, so the whole quantity can be returned
            // only while none has been.
            if (!jianchatuihuoshuliang(sm, shuliangdb))
            {
                return;
            }

            // The timestamp is taken once and used both in the confirmation text and as the return
            // record's time.
            string zhangdanshijian = string.Format("{0:yyyy/MM/dd HH:mm}", System.DateTime.Now);
            // An empty string here means the next outbound document number could not be read.
            string chukudanjuhao = readZhangDanBianHaoChuKu();
            if (chukudanjuhao.Equals(""))
            {
                MessageBox.Show("出库账单编号读取有误，操作失败");
                return;
            }

            if (shuliangdb > 0)
            {
                // The amount is rounded to jiaGeWeiShu decimals and parsed back, so the shown
                // total and the stored amounts use the same rounded value. For example, 3 × 1.234
                // with 2 decimals gives 3.70, held as 3.7.
                double benciheji = shuliangdb * hanshuijiasdb;
                //指定小数保留位数
                string geshi = "f" + MainClass.jiaGeWeiShu.ToString();
                string bencihejistr = benciheji.ToString(geshi);
                benciheji = double.Parse(bencihejistr);

                MessageBoxResult dr = System.Windows.MessageBox.Show("退货时间: " + zhangdanshijian +
                     "\n出库单据: " + danjubianhao + "\n退货单据: " + chukudanjuhao +
                    "\n商品名称: " + shangpinmingcheng + "\n出库数量: " + shuliang +
                    "\n出库单价: " + hanshuijia + "\n退货数量: " + shuliang +
                    "\n退货单价: " + hanshuijia + "\n总金额: " + bencihejistr +
                    "\n商品将被退还到 入库单据号: " + laizidanju, "确认要退货操作？", MessageBoxButton.OKCancel);
                // Cancel stops before the stock update or the return record is passed on.
                if (dr == MessageBoxResult.Cancel)
                {
                    return;
                }

                //**************************销售退货操作****************************
                string miaosu = xiangxibeizhu + System.DateTime.Now.ToString() + "=" + MainClass.dengLu.UserName
                  + "=客户退货=" + hanshuijia + "=" + shuliang + "\n";

                // New stock for the inbound line is its current stock plus the returned quantity,
                // e.g. 8 in stock and 2 returned gives 10. A failed lookup aborts the return.
                double kucunshu = chaxunrukukucun(laizidanju, laizidanjuxuhao) + shuliangdb;
                if (double.IsNaN(kucunshu))
                {
                    MessageBox.Show("入库库存读取有误，操作失败");
                    return;
                }

                // N formats use the current culture's group separators, so 1234.5 with 2 decimals
                // can become 1,234.50.
                string jg = "{0:N" + MainClass.jiaGeWeiShu + "}";
                string sl = "{0:N" + MainClass.shuLiangWeiShu + "}";

                // miaosu is the line's existing detailed note with one more entry appended:
                // time=user=客户退货=price=quantity followed by a newline. It goes to the inbound line
                // together with the new stock, formatted to shuLiangWeiShu decimals.
                gengxindayinfou(laizidanju, laizidanjuxuhao, string.Format(sl, kucunshu), miaosu);

                // The return record copies the customer, warehouse and goods fields from the sold
                // line. It takes the new document number as its own, points back to the sale
                // through DanJuBeiZhu, and gives its quantity and amounts a leading minus sign.
                ProductAllChuKu p = new ProductAllChuKu();
                p.ChuKuShiJian = zhangdanshijian;
                p.DanJuBianHao = chukudanjuhao;
                p.DaYinFou = "0";
                p.ShenHe = "1";
                p.KeHuMingCheng = sm.KeHuMingCheng;
                p.KeHuDianHua = sm.KeHuDianHua;
                p.CangKuMingCheng = sm.CangKuMingCheng;
                p.JingShouRen = MainClass.dengLu.UserName;
                // The minus is put in front of the formatted text, so 3.7 is stored as -3.70 with
                // 2 price decimals.
                p.BenCiHeJi = "-" + string.Format(jg, benciheji);
                p.ZhiFuFangShi = sm.ZhiFuFangShi;
                p.DanJuBeiZhu = sm.DanJuBianHao;
                p.ShangPinMingCheng = sm.ShangPinMingCheng;
                p.BianHao = sm.BianHao;
                p.XingZhi = sm.XingZhi;
                p.ShangPinLeiBie = sm.ShangPinLeiBie;
                p.GuiGe = sm.GuiGe;
                p.DanWei = sm.DanWei;
                p.ShuLiang = "-" + string.Format(sl, shuliang);
                p.DanJia = string.Format(jg, hanshuijiasdb);
                // Tax rate and tax are both zero, so DanJia and HanShuiJia hold the same value.
                p.ShuiLv = "0";
                p.HanShuiJia = string.Format(jg, hanshuijiasdb);
                p.ShuiE = "0";
                p.ZongJinE = "-" + string.Format(jg, benciheji);
                p.TiaoXingMa = sm.TiaoXingMa;
                p.BeiZhu = "";
                // Line number 0, DanJuBeiZhu and the two source fields are exactly what
                // jianchatuihuoshuliang filters on, so later return checks count this record.
                p.DanJuXuHao = "0";
                p.XiangXiBeiZhu = "来自出库单" + sm.DanJuBianHao + "来自入库单" + laizidanju + "入库单序号" + laizidanjuxuhao;
                p.LaiZiDanJu = sm.LaiZiDanJu;
                p.LaiZiDanJuXuHao = sm.LaiZiDanJuXuHao;

                ruKuTuiHuo(p);

                // The outbound document number is advanced only here, after the record is passed
                // on; every earlier exit leaves it unadvanced.
                upZhangDanBianHaoChuKu();
            }
        }

        /// <summary>
        /// Returns a user-chosen quantity at a user-chosen price for the selected line, reading
        /// both through input boxes. The row checks, stock update, saved record and document number
        /// follow the same path as morentuihuoMenu_Click.
        /// </summary>
        public void zhidingtuihuo()
        {
            ProductAllChuKu sm = (ProductAllChuKu)dataGrid.SelectedItem;

            if (sm == null)
            {
                return;
            }

            if (sm.DanJuXuHao.Equals("0"))
            {
                MessageBox.Show("当前为单据总条目，不能进行退货操作");
                return;
            }

            if (!sm.ShenHe.Equals("已审核"))
            {
                MessageBox.Show("当前记录未通过审核，不能进行退货操作");
                return;
            }

            //显示 入库账单信息
            string danjubianhao = sm.DanJuBianHao;
            string shangpinmingcheng = sm.ShangPinMingCheng;
            string shuliang = sm.ShuLiang;
            string hanshuijia = sm.HanShuiJia;

            string xiangxibeizhu = sm.XiangXiBeiZhu;
            string laizidanju = sm.LaiZiDanJu;
            string laizidanjuxuhao = sm.LaiZiDanJuXuHao;

            string tuihuodanjia = string.Empty;
            string tuihuoshuliang = string.Empty;

            double hanshuijiasdb;

            //**********************  输入退货价格  ***************************

            tuihuodanjia = Interaction.InputBox("单据编号: " + danjubianhao +
                     "\n商品名称:" + shangpinmingcheng + "\n出库单价:" + hanshuijia + "\n", "请输入用户退货单价", "", -1, -1);

            // InputBox returns an empty string on Cancel, so cancelling and entering nothing both
            // end quietly.
            if (tuihuodanjia.Trim().Equals(""))
            {
                return;
            }
            else
            {
                //验证输入单价格式是否正确
                string zhengze = "^([0-9]+|[0-9]{1," + "3}(,[0-9]{3})*)(\\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$";
                // The price pattern accepts plain digits, or 1 to 3 digits followed by comma
                // groups of three, plus an optional point with up to jiaGeWeiShu decimals, and no
                // sign. With 2 decimals, 1,234.5 and 12 match, while 12.345 and 1234,56 do not.
                Regex reg = new Regex(zhengze);
                if (!reg.IsMatch(tuihuodanjia.Trim()))
                {
                    MessageBox.Show("输入单价格式与设定格式不符");
                    return;
                }

                if (!double.TryParse(tuihuodanjia.Trim(), out hanshuijiasdb))
                {
                    MessageBox.Show("退货价格 格式不正确");
                    return;
                }

                // The pattern allows no minus sign, so zero is the only non-positive price left to
                // refuse.
                if (hanshuijiasdb == 0)
                {
                    MessageBox.Show("退货价格不能为0");
                    return;
                }
            }

            //****************************** 验证价格正确性******************

            if (!double.TryParse(tuihuodanjia, out hanshuijiasdb))
            {
                MessageBox.Show("出库价格格式不正确");
                return;
            }

            if (hanshuijiasdb <= 0)
            {
                MessageBox.Show("退货价格不能小于0");
                return;
            }

            //************************  输入退货数量  ***************************
            tuihuoshuliang = Interaction.InputBox("单据编号: " + danjubianhao +
                     "\n商品名称:" + shangpinmingcheng + "\n出库单价:" + hanshuijia +
                    "\n出库数量:" + shuliang + "\n退货单价:" + tuihuodanjia
                    , "请输入用户退货数量", "", -1, -1);

            // As with the price, Cancel or blank input ends without a message.
            if (tuihuoshuliang.Trim().Equals(""))
            {
                return;
            }
            else
            {
                //验证输入数量格式是否正确
                string zhengze = "^[0-9]+(\\.[0-9]{0," + MainClass.shuLiangWeiShu + "})?$";
                // The quantity pattern accepts digits with an optional point and up to
                // shuLiangWeiShu decimals, with no sign or group separators. With 2 decimals, 3
                // and 2.5 match, while 1,000 and -1 do not.
                Regex reg = new Regex(zhengze);
                if (!reg.IsMatch(tuihuoshuliang.Trim()))
                {
                    MessageBox.Show("输入数量格式与设定格式不符");
                    return;
                }

                double shuliangdb;

                if (!double.TryParse(tuihuoshuliang.Trim(), out shuliangdb))
                {
                    MessageBox.Show("退货数量 格式不正确");
                    return;
                }

                if (shuliangdb == 0)
                {
                    MessageBox.Show("退货数量不能为0");
                    return;
                }
            }

            double shuliangdb2;

            if (!double.TryParse(tuihuoshuliang, out shuliangdb2))
            {
                MessageBox.Show("退货数量格式不正确");
                return;
            }

            if (shuliangdb2 == 0)
            {
                MessageBox.Show("退货数量为0，不能进行退货操作");
                return;
            }

            // The input is compared with the shipped quantity alone: if 10 were shipped, an input
            // of 12 stops here.
            if (shuliangdb2 > double.Parse(shuliang))
            {
                MessageBox.Show("输入的退货数量大于出库数量，无法进行操作");
                return;
            }

            // Earlier returns against this line count too, so together they stay within the
            // shipped quantity.
            if (!jianchatuihuoshuliang(sm, shuliangdb2))
            {
                return;
            }

            string zhangdanshijian = string.Format("{0:yyyy/MM/dd HH:mm}", System.DateTime.Now);
            string chukudanjuhao = readZhangDanBianHaoChuKu();
            if (chukudanjuhao.Equals(""))
            {
                MessageBox.Show("出库账单编号读取有误，操作失败");
                return;
            }

            if (shuliangdb2 > 0)
            {
                // The amount is rounded the same way as in the default return. For example, 4 ×
                // 2.5 = 10 shows as 10.00 with 2 decimals.
                double benciheji = shuliangdb2 * hanshuijiasdb;
                //指定小数保留位数
                string geshi = "f" + MainClass.jiaGeWeiShu.ToString();
                string bencihejistr = benciheji.ToString(geshi);
                benciheji = double.Parse(bencihejistr);

                MessageBoxResult dr = System.Windows.MessageBox.Show("退货时间: " + zhangdanshijian +
                     "\n出库单据: " + danjubianhao + "\n退货单据: " + chukudanjuhao +
                    "\n商品名称: " + shangpinmingcheng + "\n出库数量: " + shuliang +
                    "\n出库单价: " + hanshuijia + "\n退货数量: " + tuihuoshuliang +
                    "\n退货单价: " + tuihuodanjia + "\n总金额: " + bencihejistr +
                    "\n商品将被退还到 入库单据号: " + laizidanju, "确认要退货操作？", MessageBoxButton.OKCancel);
                if (dr == MessageBoxResult.Cancel)
                {
                    return;
                }

                //**************************销售退货操作****************************
                string miaosu = xiangxibeizhu + System.DateTime.Now.ToString() + "=" + MainClass.dengLu.UserName
                  + "=客户退货=" + tuihuodanjia + "=" + tuihuoshuliang + "\n";

                // The note keeps the typed price and quantity text exactly as entered. New stock
                // is the inbound line's stock plus this return, for example 8 + 2.5 = 10.5. A
                // failed lookup gives NaN, which stays NaN after the addition.
                double kucunshu = chaxunrukukucun(laizidanju, laizidanjuxuhao) + shuliangdb2;
                if (double.IsNaN(kucunshu))
                {
                    MessageBox.Show("入库库存读取有误，操作失败");
                    return;
                }

                string jg = "{0:N" + MainClass.jiaGeWeiShu + "}";
                string sl = "{0:N" + MainClass.shuLiangWeiShu + "}";

                // The inbound line receives the new stock, formatted to shuLiangWeiShu decimals,
                // together with the appended note.
                gengxindayinfou(laizidanju, laizidanjuxuhao, string.Format(sl, kucunshu), miaosu);

                ProductAllChuKu p = new ProductAllChuKu();
                p.ChuKuShiJian = zhangdanshijian;
                p.DanJuBianHao = chukudanjuhao;
                p.DaYinFou = "0";
                p.ShenHe = "1";
                p.KeHuMingCheng = sm.KeHuMingCheng;
                p.KeHuDianHua = sm.KeHuDianHua;
                p.CangKuMingCheng = sm.CangKuMingCheng;
                p.JingShouRen = MainClass.dengLu.UserName;
                p.BenCiHeJi = "-" + string.Format(jg, benciheji);
                p.ZhiFuFangShi = sm.ZhiFuFangShi;
                p.DanJuBeiZhu = sm.DanJuBianHao;
                p.ShangPinMingCheng = sm.ShangPinMingCheng;
                p.BianHao = sm.BianHao;
                p.XingZhi = sm.XingZhi;
                p.ShangPinLeiBie = sm.ShangPinLeiBie;
                p.GuiGe = sm.GuiGe;
                p.DanWei = sm.DanWei;
                // The quantity is formatted from the parsed number, so 2.5 with 2 decimals is
                // stored as -2.50.
                p.ShuLiang = "-" + string.Format(sl, shuliangdb2);
                p.DanJia = string.Format(jg, hanshuijiasdb);
                p.ShuiLv = "0";
                p.HanShuiJia = string.Format(jg, hanshuijiasdb);
                p.ShuiE = "0";
                p.ZongJinE = "-" + string.Format(jg, benciheji);
                p.TiaoXingMa = sm.TiaoXingMa;
                p.BeiZhu = "";
                p.DanJuXuHao = "0";
                p.XiangXiBeiZhu = "来自出库单" + sm.DanJuBianHao + "来自入库单" + laizidanju + "入库单序号" + laizidanjuxuhao;
                p.LaiZiDanJu = sm.LaiZiDanJu;
                p.LaiZiDanJuXuHao = sm.LaiZiDanJuXuHao;

                ruKuTuiHuo(p);

                // The document number is advanced last, after the record is passed on, so every
                // earlier exit leaves it as read.
                upZhangDanBianHaoChuKu();
            }
        }

    }
}
