/*
 * Shows product records in a data grid, optionally split into pages, and adds a right-click menu
 * for viewing, filtering and returning stock. The query handlers fill productAlls; when the paging
 * box is ticked, listFenZu cuts it into chaProductAlls, a list of pages. yeShu is the zero-based
 * index of the current page. The first, previous, next, last and jump buttons move yeShu, bind the
 * chosen list to dataGrid and write a summary into labShuoMing. The return handlers check the
 * selected row, update it, write a negative return record through ruKuTuiHuo, advance the bill
 * number and patch the shown row in place.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;


namespace MileZa
{
    /// <summary>
    /// ChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChaXunGuanLi : Window
    {
        /// <summary>
        /// Cuts list into consecutive pages of quantity items, keeping order, with the remainder on
        /// the last page. Example with 7 items and quantity 3: i=0 takes items 0-2, i=3 takes 3-5,
        /// and at i=6, 3+6=9 &gt; 7, so it takes the 1 leftover item and stops, giving pages of 3,
        /// 3 and 1. With 6 items no page is ever empty, because i reaches 6 and ends the loop. Bad
        /// input gives an empty list rather than null, which callers test with Count &gt; 0.
        /// </summary>
        private List<List<ProductAll>> listFenZu(List<ProductAll> list, int quantity)
        {
            List<List<ProductAll>> reslist = new List<List<ProductAll>>();
            // A zero or negative step would stop the loop index from moving forward, so such sizes
            // yield no pages.
            if (quantity <= 0)
            {
                return reslist;
            }
            if (list == null || list.Count == 0)
            {
                return reslist;
            }
            for (int i = 0; i < list.Count; i += quantity)
            {
                List<ProductAll> reslistLeft;

                // This branch fires only when the remaining items do not fill a whole page. The
                // break ends the loop because nothing is left.
                if ((quantity + i) > list.Count)
                {
                    reslistLeft = new List<ProductAll>();
                    reslistLeft = list.Skip(i).Take(list.Count - i).ToList<ProductAll>();
                    reslist.Add(reslistLeft);
                    break;
                }
                else
                {
                    List<ProductAll> Templist = list.Skip(i).Take(quantity).ToList<ProductAll>();
                    reslist.Add(Templist);
                }
            }
            return reslist;
        }


        /// <summary>
        /// Runs a fresh query and shows page one, or every row when paging is off.
        /// </summary>
        private void BtnChaXun_Click(object sender, RoutedEventArgs e)
        {


            // Clearing before the size check means a rejected size still drops the old pages.
            // After that, the navigation buttons fall into their "no pages" branch.
            chaProductAlls.Clear();


            int fyts;
            // With paging on, the size must parse as an int and be non-zero. A negative size
            // passes this check, but listFenZu returns no pages for it, so the else branch below
            // then shows all rows with a blank label.
            if (checkFenYe.IsChecked == true && (!int.TryParse(txtFYTS.Text.Trim(), out fyts) || fyts == 0))
            {
                MessageBox.Show("分页显示条目数不能为0");
                return;
            }


            // radioquanbu chooses the unfiltered read. Otherwise, the start date, end date and
            // condition text are passed through trimmed.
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
                // int.Parse cannot fail here, because the same trimmed text already passed
                // TryParse above.
                chaProductAlls = listFenZu(productAlls, int.Parse(txtFYTS.Text.Trim()));

                if (chaProductAlls.Count > 0)
                {
                    yeShu = 0;

                    // Nulling ItemsSource first forces the grid to rebind even when the same list
                    // instance is assigned again with changed contents.
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    // The last number is the row count of the current page, not the total. For 7
                    // rows at 3 per page, this reads "共 3 页,当前为第 1 页,共 3 条记录".
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";

                }
                else
                {
                    // No pages means the query found nothing or the size was negative, so the grid
                    // falls back to the whole list with no summary.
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
                // Without paging, the summary always reports a single page and the full row count.
                labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }

        }


        /// <summary>
        /// Goes back to page 0. Both unpaged branches do the same thing, so an empty list still
        /// gets a one-page summary.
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
                    // This empties the record list itself, not just the view. The unpaged view
                    // stays empty until the next query.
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
                    labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
                }
                else
                {
                    yeShu = 0;

                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
                }

            }

        }

        /// <summary>
        /// Steps back one page, but never below 0. On the first page it re-shows page 0 without any
        /// message, unlike the next button at the last page.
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
                labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }

        }

        /// <summary>
        /// Advances only while another page exists. Example with 3 pages: at yeShu=2, 3 &lt; 3 is
        /// false, so only the message appears and the grid keeps its current binding.
        /// </summary>
        private void BtnXia_Click(object sender, RoutedEventArgs e)
        {

            if (checkFenYe.IsChecked == true)
            {
                if (chaProductAlls.Count > 0)
                {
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
                labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";

            }

        }

        /// <summary>
        /// Jumps to the last page, Count - 1. With paging off it re-shows all rows, just as the
        /// first button does.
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
                    labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";

                }
                else
                {
                    yeShu = 0;

                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";

                }
            }

        }

        /// <summary>
        /// Takes a one-based page number from txtZhiDingYe and stores it zero-based in yeShu, so
        /// entering 3 shows chaProductAlls[2].
        /// </summary>
        private void BtnZhiDing_Click(object sender, RoutedEventArgs e)
        {
            int zhiDingYe = int.Parse(txtZhiDingYe.Text.Trim());
            // Zero is rejected before the paging mode is looked at.
            if (zhiDingYe == 0)
            {
                MessageBox.Show("跳转页不能为0");
                return;
            }

            if (checkFenYe.IsChecked == true)
            {
                // With paging on, the number must lie between 1 and the page count. When no pages
                // exist, every value fails this test and gets the range message.
                if (zhiDingYe > 0 && zhiDingYe <= chaProductAlls.Count)
                {
                    if (chaProductAlls.Count > 0)
                    {
                        yeShu = zhiDingYe - 1;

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
                    MessageBox.Show("跳转页数超出范围");
                }
            }
            else
            {
                // With paging off there is only one page, so any value up to 1, including
                // negatives, shows all rows. Larger values are refused.
                if (zhiDingYe <= 1)
                {
                    yeShu = 0;

                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
                }
                else
                {
                    MessageBox.Show("跳转页数超出范围");
                }
            }

        }





        /// <summary>
        /// 添加右击菜单
        /// </summary>
        public void tianjiaMenu()
        {
            // Builds a new menu on every call and replaces dataGrid.ContextMenu. The order of the
            // Add calls is the order shown to the user.
            ContextMenu cm = new ContextMenu();


            MenuItem cmi = new MenuItem();
            cmi.Header = "查看账单详情";
            cmi.Click += new RoutedEventHandler(this.chakanMenu_Click);
            cm.Items.Add(cmi);


            MenuItem cmi1 = new MenuItem();
            cmi1.Header = "只显示当前账单号信息";
            cmi1.Click += new RoutedEventHandler(this.zhixianshiMenu_Click);
            cm.Items.Add(cmi1);


            MenuItem cmi2 = new MenuItem();
            cmi2.Header = "指定进价、库存数退货";
            cmi2.Click += new RoutedEventHandler(this.zhidingtuihuoMenu_Click);
            cm.Items.Add(cmi2);


            MenuItem cmi3 = new MenuItem();
            cmi3.Header = "默认进价、剩余库存数退货";
            cmi3.Click += new RoutedEventHandler(this.morentuihuoMenu_Click);
            cm.Items.Add(cmi3);


            this.dataGrid.ContextMenu = cm;
        }
        /// <summary>
        /// Returns the whole remaining stock of the selected row at its inbound unit price. The
        /// steps run in order: row checks, parsing, bill-number read and confirmation, then the
        /// original row is updated, the return record is inserted, the bill counter is advanced and
        /// the local row is patched.
        /// </summary>
        private void morentuihuoMenu_Click(object sender, RoutedEventArgs e)
        {
            ProductAll task = (ProductAll)dataGrid.SelectedItem;

            string danJuXuHao = task.DanJuXuHao;
            // A DanJuXuHao of "0" marks the whole-bill entry, as the message states. Return
            // records created below also use "0", so they cannot be returned again from here.
            if (danJuXuHao.Equals("0"))
            {
                MessageBox.Show("当前为单据总条目，不能进行退货操作");
                return;
            }

            // Only rows whose ShenHe text is exactly "已审核" may be returned. New return records get
            // ShenHe "1", so they fail this test.
            if (!task.ShenHe.Equals("已审核"))
            {
                MessageBox.Show("当前记录未通过审核，不能进行退货操作");
                return;
            }
            string danJuBianHao = task.DanJuBianHao;
            string shangPinMingCheng = task.ShangPinMingCheng;
            string kuCunStr = task.KuCun;
            string danJiaStr = task.DanJia;
            string xiangXiBeiZhuStr = task.XiangXiBeiZhu;

            // The stock text must parse as a float. Zero stops at the next check. A negative stock
            // passes both and ends at the final else with the range message.
            float kuCun;
            if (!float.TryParse(kuCunStr, out kuCun))
            {
                MessageBox.Show("库存格式不正确");
                return;
            }
            if (kuCun == 0)
            {
                MessageBox.Show("库存数量为0，不能进行退货操作");
                return;
            }


            float danJia;
            if (!float.TryParse(danJiaStr, out danJia))
            {
                MessageBox.Show("入库价格格式不正确");
                return;
            }
            // The inbound price must be positive, because it becomes the return price.
            if (danJia <= 0)
            {
                MessageBox.Show("退货价格不能小于0");
                return;
            }


            // This minute-precision timestamp is used both in the dialog and as RuKuShiJian of the
            // new record.
            string riQi = string.Format("{0:yyyy/MM/dd HH:mm}", DateTime.Now);
            // The next bill number is read before confirmation so the dialog can show it. An empty
            // string means the read failed. Nothing has been written at that point.
            string danJuBianHao1 = readZhangDanBianHao();
            if (danJuBianHao1.Equals(""))
            {
                MessageBox.Show("账单编号读取有误，操作失败");
                return;
            }
            if (kuCun > 0)
            {
                //商品退货操作为减少金额，因此采用负数
                float zongjine = kuCun * danJia;
                // The total is stock times price, formatted to MainClass.jiaGeWeiShu decimals.
                // Example: 12 × 3.5 = 42, and with 2 decimals the format "f2" gives "42.00", later
                // stored as "-42.00".
                string fmt = "f" + MainClass.jiaGeWeiShu;
                string zongjine1 = zongjine.ToString(fmt);


                // Cancel leaves before any write, so no bill number is used up.
                if (MessageBox.Show("退货时间: " + riQi + "\n入库单据: " + danJuBianHao + "\n退货单据: " + danJuBianHao1 + "\n商品名称: " + shangPinMingCheng + "\n库存数量: " + kuCunStr + "\n入库单价: " + danJiaStr + "\n退货单价: " + danJiaStr + "\n退货数量: " + kuCunStr + "\n总金额: " + zongjine1, "确认要退货操作？", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    return;
                }

                // Adds one line in the form time=user=采购退货=price=quantity to the row's existing
                // detailed note. The note grows by one line for each return.
                string tuiHuoBeiZhu = xiangXiBeiZhuStr + DateTime.Now.ToString() + "=" + MainClass.dengLu.UserName + "=采购退货=" + danJiaStr + "=" + kuCunStr.Trim() + "\n";
                // A default return takes all the stock, so the row's new stock is 0.
                float xinKucun = 0;

                // Writes the new stock and the extended note back to the original row, keyed by
                // its bill number and sequence number.
                gengxindayinfou(danJuBianHao, danJuXuHao, xinKucun.ToString(), tuiHuoBeiZhu);



                ProductAll newtask2 = new ProductAll();
                // The payment account and payment method of the return are copied from the
                // original bill.
                ProductAll zhifutask = readzhifu(task.DanJuBianHao);

                newtask2.RuKuShiJian = riQi;
                newtask2.DanJuBianHao = danJuBianHao1;//采购退货
                newtask2.DaYinFou = "0";
                newtask2.ShenHe = "1";

                newtask2.GongYingShang = task.GongYingShang;
                newtask2.LianXiRen = task.LianXiRen;
                newtask2.CangKuMingCheng = task.CangKuMingCheng;
                newtask2.JingShouRen = MainClass.dengLu.UserName;
                // The amount and quantity are stored as text with a "-" added in front. Both
                // values are positive here, since stock and price were checked above, so the
                // result has exactly one minus sign.
                newtask2.BenCiYingFu = "-" + zongjine1;
                //新加的支付信息
                newtask2.FuKuanZhangHu = zhifutask.FuKuanZhangHu;
                newtask2.ZhiFuFangShi = zhifutask.ZhiFuFangShi;
                //新加的支付信息

                newtask2.DanJuBeiZhu = danJuBianHao;//采购退货备注
                newtask2.ShangPinMingCheng = task.ShangPinMingCheng;
                newtask2.BianHao = task.BianHao;
                newtask2.XingZhi = task.XingZhi;
                newtask2.ShangPinLeiBie = task.ShangPinLeiBie;
                newtask2.GuiGe = task.GuiGe;
                newtask2.DanWei = task.DanWei;
                newtask2.ShuLiang = "-" + kuCunStr;//采购数量
                newtask2.DanJia = danJia.ToString();//采购单价
                newtask2.ZheKouLv = "100";
                newtask2.ShuiLv = "0";
                newtask2.HanShuiJia = danJia.ToString();
                newtask2.ShuiE = "0";
                newtask2.ZongJinE = "-" + zongjine1;
                newtask2.QiTaFeiYong = "0";
                newtask2.TiaoXingMa = task.TiaoXingMa;
                newtask2.ChuKuDanJia = task.ChuKuDanJia;
                // BeiZhu, like DanJuBeiZhu, keeps the source bill number, which links the return
                // to the original purchase.
                newtask2.BeiZhu = task.DanJuBianHao;
                newtask2.DanJuXuHao = "0";
                newtask2.XiangXiBeiZhu = "";

                ruKuTuiHuo(newtask2);

                // The bill counter moves on only after the return record has been written.
                upZhangDanBianHao();

                // Patches the shown row instead of querying again. With pages, SelectedIndex is an
                // index into the current page. Pages hold the same ProductAll objects as
                // productAlls, because ProductAll is a class, so the change shows in both lists.
                if (chaProductAlls.Count > 0)
                {
                    chaProductAlls[yeShu][dataGrid.SelectedIndex].KuCun = xinKucun.ToString();
                    chaProductAlls[yeShu][dataGrid.SelectedIndex].XiangXiBeiZhu = tuiHuoBeiZhu;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                }
                else
                {
                    productAlls[dataGrid.SelectedIndex].KuCun = xinKucun.ToString();
                    productAlls[dataGrid.SelectedIndex].XiangXiBeiZhu = tuiHuoBeiZhu;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                }
            }
            else
            {
                MessageBox.Show("出库数量超出范围，请重新填写");
                return;
            }
        }

        /// <summary>
        /// Returns a quantity chosen by the user at a price chosen by the user. The flow and the
        /// writes match the default return above, but two input boxes collect the price and
        /// quantity, and the stock is reduced rather than zeroed.
        /// </summary>
        private void zhidingtuihuoMenu_Click(object sender, RoutedEventArgs e)
        {
            ProductAll task = (ProductAll)dataGrid.SelectedItem;

            string danJuXuHao = task.DanJuXuHao;
            if (danJuXuHao.Equals("0"))
            {
                MessageBox.Show("当前为单据总条目，不能进行退货操作");
                return;
            }

            if (!task.ShenHe.Equals("已审核"))
            {
                MessageBox.Show("当前记录未通过审核，不能进行退货操作");
                return;
            }
            string danJuBianHao = task.DanJuBianHao;
            string shangPinMingCheng = task.ShangPinMingCheng;
            string kuCunStr = task.KuCun;
            string danJiaStr = task.DanJia;
            string xiangXiBeiZhuStr = task.XiangXiBeiZhu;
            float kuCun;
            if (!float.TryParse(kuCunStr, out kuCun))
            {
                MessageBox.Show("库存格式不正确");
                return;
            }
            if (kuCun == 0)
            {
                MessageBox.Show("库存数量为0，不能进行退货操作");
                return;
            }


            float tuiHuoDanJia;//退货单价
            string GetString0 = Microsoft.VisualBasic.Interaction.InputBox("单据编号: " + danJuBianHao
                + "\n商品名称:" + shangPinMingCheng + "\n入库单价:" + danJiaStr + "\n", "请输入采购退货单价", "", -1, -1);

            // An empty entry ends the operation with no message. This is also what a cancelled
            // input box returns.
            if (GetString0.Trim().Equals(""))
            {
                return;
            }
            else
            {
                // Accepts plain digits or digits grouped in threes by commas, with at most
                // jiaGeWeiShu decimals. With 2 decimals, "1,234.50" matches and "12.345" does not.
                // The leading minus sign cannot match, so only zero needs a separate check.
                Regex rg1 = new Regex(@"^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");
                if (!rg1.IsMatch(GetString0.Trim()))
                {
                    MessageBox.Show("输入单价格式与设定格式不符");
                    return;
                }

                // float.TryParse allows thousands separators by default, so the grouped form
                // accepted above also parses.
                if (!float.TryParse(GetString0.Trim(), out tuiHuoDanJia))
                {
                    MessageBox.Show("退货价格 格式不正确");
                    return;
                }
                if (tuiHuoDanJia == 0)
                {
                    MessageBox.Show("退货价格不能为0");
                    return;
                }
            }


            string GetString1 = Microsoft.VisualBasic.Interaction.InputBox("单据编号: " + danJuBianHao
                + "\n商品名称:" + shangPinMingCheng + "\n入库单价:" + danJiaStr + "\n退货单价:" + GetString0 + "\n库存数量:" + kuCunStr, "请输入采购退货数量", "", -1, -1);

            if (GetString1.Trim().Equals(""))
            {
                return;
            }
            else
            {
                // Quantities allow no comma grouping and at most MainClass.shuLiangWeiShu
                // decimals.
                Regex rg1 = new Regex(@"^[0-9]+(\.[0-9]{0," + MainClass.shuLiangWeiShu + "})?$");
                if (!rg1.IsMatch(GetString1.Trim()))
                {
                    MessageBox.Show("输入数量格式与设定格式不符");
                    return;
                }

                float tuiHuoShuLiang;//退货数量
                if (!float.TryParse(GetString1.Trim(), out tuiHuoShuLiang))
                {
                    MessageBox.Show("退货数量 格式不正确");
                    return;
                }
                if (tuiHuoShuLiang == 0)
                {
                    MessageBox.Show("退货数量不能为0");
                    return;
                }



                string riQi = string.Format("{0:yyyy/MM/dd HH:mm}", DateTime.Now);
                string danJuBianHao1 = readZhangDanBianHao();
                if (danJuBianHao1.Equals(""))
                {
                    MessageBox.Show("账单编号读取有误，操作失败");
                    return;
                }
                // The quantity may equal the stock, which leaves 0, but may not exceed it.
                // Example: stock 10, return 4 at 2.5 gives a total of "10.00" with 2 decimals and
                // a new stock of 6.
                if (kuCun >= tuiHuoShuLiang)
                {
                    //商品退货操作为减少金额，因此采用负数
                    float zongjine = tuiHuoShuLiang * tuiHuoDanJia;
                    string fmt = "f" + MainClass.jiaGeWeiShu;
                    string zongjine1 = zongjine.ToString(fmt);


                    // The dialog shows the text exactly as typed, not the parsed numbers.
                    if (MessageBox.Show("退货时间: " + riQi + "\n入库单据: " + danJuBianHao + "\n退货单据: " + danJuBianHao1 + "\n商品名称: " + shangPinMingCheng + "\n库存数量: " + kuCunStr + "\n入库单价: " + danJiaStr + "\n退货单价: " + GetString0 + "\n退货数量: " + GetString1 + "\n总金额: " + zongjine1, "确认要退货操作？", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    {
                        return;
                    }


                    // The note records the typed price and quantity strings.
                    string tuiHuoBeiZhu = xiangXiBeiZhuStr + DateTime.Now.ToString() + "=" + MainClass.dengLu.UserName + "=采购退货=" + GetString0 + "=" + GetString1.Trim() + "\n";
                    float xinKucun = kuCun - tuiHuoShuLiang;
                    gengxindayinfou(danJuBianHao, danJuXuHao, xinKucun.ToString(), tuiHuoBeiZhu);



                    ProductAll newtask2 = new ProductAll();
                    ProductAll zhifutask = readzhifu(task.DanJuBianHao);

                    newtask2.RuKuShiJian = riQi;
                    newtask2.DanJuBianHao = danJuBianHao1;//采购退货
                    newtask2.DaYinFou = "0";
                    newtask2.ShenHe = "1";

                    newtask2.GongYingShang = task.GongYingShang;
                    newtask2.LianXiRen = task.LianXiRen;
                    newtask2.CangKuMingCheng = task.CangKuMingCheng;
                    newtask2.JingShouRen = MainClass.dengLu.UserName;
                    newtask2.BenCiYingFu = "-" + zongjine1;
                    //新加的支付信息
                    newtask2.FuKuanZhangHu = zhifutask.FuKuanZhangHu;
                    newtask2.ZhiFuFangShi = zhifutask.ZhiFuFangShi;
                    //新加的支付信息

                    newtask2.DanJuBeiZhu = danJuBianHao;//采购退货备注
                    newtask2.ShangPinMingCheng = task.ShangPinMingCheng;
                    newtask2.BianHao = task.BianHao;
                    newtask2.XingZhi = task.XingZhi;
                    newtask2.ShangPinLeiBie = task.ShangPinLeiBie;
                    newtask2.GuiGe = task.GuiGe;
                    newtask2.DanWei = task.DanWei;
                    // The quantity comes from the parsed float, not the typed text, so an entry of
                    // "4.50" is stored as "-4.5".
                    newtask2.ShuLiang = "-" + tuiHuoShuLiang.ToString();//采购数量
                    newtask2.DanJia = tuiHuoDanJia.ToString();//采购单价
                    newtask2.ZheKouLv = "100";
                    newtask2.ShuiLv = "0";
                    newtask2.HanShuiJia = tuiHuoDanJia.ToString();
                    newtask2.ShuiE = "0";
                    newtask2.ZongJinE = "-" + zongjine1;
                    newtask2.QiTaFeiYong = "0";
                    newtask2.TiaoXingMa = task.TiaoXingMa;
                    newtask2.ChuKuDanJia = task.ChuKuDanJia;
                    newtask2.BeiZhu = task.DanJuBianHao;
                    newtask2.DanJuXuHao = "0";
                    newtask2.XiangXiBeiZhu = "";

                    ruKuTuiHuo(newtask2);


                    upZhangDanBianHao();

                    if (chaProductAlls.Count > 0)
                    {
                        chaProductAlls[yeShu][dataGrid.SelectedIndex].KuCun = xinKucun.ToString();
                        chaProductAlls[yeShu][dataGrid.SelectedIndex].XiangXiBeiZhu = tuiHuoBeiZhu;
                        dataGrid.ItemsSource = null;
                        dataGrid.ItemsSource = chaProductAlls[yeShu];
                    }
                    else
                    {
                        productAlls[dataGrid.SelectedIndex].KuCun = xinKucun.ToString();
                        productAlls[dataGrid.SelectedIndex].XiangXiBeiZhu = tuiHuoBeiZhu;
                        dataGrid.ItemsSource = null;
                        dataGrid.ItemsSource = productAlls;
                    }
                }
                else
                {
                    MessageBox.Show("出库数量超出范围，请重新填写");
                    return;
                }
            }
        }

        /// <summary>
        /// Repeats the query flow of the query button, but restricts it to the bill number of the
        /// selected row.
        /// </summary>
        private void zhixianshiMenu_Click(object sender, RoutedEventArgs e)
        {




            // Clear empties only the outer list of pages. The grid stays bound to the old page
            // list, so SelectedItem below still gives the clicked row.
            chaProductAlls.Clear();


            int fyts;
            if (checkFenYe.IsChecked == true && (!int.TryParse(txtFYTS.Text.Trim(), out fyts) || fyts == 0))
            {
                MessageBox.Show("分页显示条目数不能为0");
                return;
            }


            // Both branches take the bill number from the selected row. The filtered branch also
            // passes the date range, and the condition text box is not used.
            if (radioquanbu.IsChecked == true)
            {
                string danJuBianHao = ((ProductAll)(dataGrid.SelectedItem)).DanJuBianHao;

                readRuKuZhiDing(danJuBianHao);
            }
            else
            {
                string danJuBianHao = ((ProductAll)(dataGrid.SelectedItem)).DanJuBianHao;
                readRuKuTiaoJianZhiDing(dateEditKS.Text.Trim(), dateEditJS.Text.Trim(), danJuBianHao);
            }


            if (checkFenYe.IsChecked == true)
            {
                chaProductAlls = listFenZu(productAlls, int.Parse(txtFYTS.Text.Trim()));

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
                labShuoMing.Content = "共 1 页," + "当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }


        }

        /// <summary>
        /// Opens a modal detail window for the selected row's bill. Its mode string depends on this
        /// window's Title.
        /// </summary>
        private void chakanMenu_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                ProductAll task = (ProductAll)dataGrid.SelectedItem;
                if (Title.Trim().Equals("采购退货"))
                {
                    // The bill number is passed through the static MainClass.readMingXiHao, so it
                    // must be set before the ReadMingXi window is created.
                    MainClass.readMingXiHao = task.DanJuBianHao;
                    ReadMingXi search = new ReadMingXi("采购退货");
                    search.ShowDialog();
                }
                else
                {
                    MainClass.readMingXiHao = task.DanJuBianHao;
                    ReadMingXi search = new ReadMingXi("账单查询");
                    search.ShowDialog();
                }
            }
            else
            {
                // When no row is selected, the click just clears the selection.
                dataGrid.UnselectAll();
            }

        }




        /// <summary>
        /// 右键弹出功能菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The menu is attached only for the user named in MainClass.softAdmin and only when
            // this window's title is "采购退货".
            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
            {
                if (Title.Trim().Equals("采购退货"))
                {
                    ItemsControl ctrl = (ItemsControl)sender;
                    Point point = e.GetPosition(ctrl);
                    // Finds the grid item under the pointer. A click on empty space clears the
                    // selection and removes the menu, so nothing pops up.
                    object obj = MainClass.GetElementFromPoint(ctrl, point);
                    if (obj != null)
                    {
                        ProductAll prod = (ProductAll)obj;
                        // The menu acts on the current SelectedIndex. The item under the pointer
                        // only decides whether a menu is shown.
                        int SelectIndex = this.dataGrid.SelectedIndex;
                        if (SelectIndex >= 0)
                        {
                            DataGridRow dgr = (DataGridRow)(this.dataGrid.ItemContainerGenerator.ContainerFromIndex(SelectIndex));
                            dgr.IsSelected = true;
                            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
                            {
                                // The menu is rebuilt on each right-click that has a selected row.
                                tianjiaMenu();
                            }
                        }
                    }
                    else
                    {
                        dataGrid.UnselectAll();
                        dataGrid.ContextMenu = null;
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element. If it is inside a TreeViewItem, that
        /// item gets focus and the event is marked handled, so the grid does not process the press.
        /// </summary>
        private void DataGrid_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = MainClass.VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
            }
        }

    }
}
