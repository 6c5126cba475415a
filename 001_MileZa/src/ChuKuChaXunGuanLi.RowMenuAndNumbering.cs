/*
 * Handles the right-click menu actions of the outbound query and return window, and builds the
 * next outbound document number. A customer return starts from the selected grid row. It checks
 * the row, asks for a return price and quantity in two input boxes, and takes a new number from
 * readZhangDanBianHaoChuKu. It then raises the stock of the inbound line the goods came from,
 * saves a negative-quantity record, and only after that advances the number.
 * readZhangDanBianHaoChuKu reads the outbound settings and, when the date part has moved on,
 * rewrites the prefix, date part and suffix through gengxinSetChuKu. The other handlers reload and
 * page the rows of one document, open a document's detail window, and build or drop the context
 * menu for the administrator.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Npgsql;
using NpgsqlTypes;
using System;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Windows.Input;

namespace MileZa
{
    /// <summary>
    /// ChuKuChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChuKuChaXunGuanLi : Window
    {
        /// <summary>
        /// Records a customer return against one approved detail line of an outbound document. Each
        /// failed check shows a message and returns before anything is written, and an empty or
        /// cancelled input box returns silently. Writes happen only after OK on the final
        /// confirmation, in this order: inbound line update, return record save, number advance.
        /// </summary>
        private void zhidingtuihuoMenu_Click(object sender, RoutedEventArgs e)
        {

           
            string inputchjantuihuoshuliang = string.Empty;
            ProductAllChuKu sp = (ProductAllChuKu)dataGrid.SelectedItem;
            if (sp.DanJuXuHao.Equals("0"))
            {
                MessageBox.Show("当前为单据总条目，不能进行退货操作");
                return;
            }
            if (!sp.ShenHe.Equals("已审核"))
            {
                MessageBox.Show("当前记录未通过审核，不能进行退货操作");
                return;
            }

            // Values are copied out of the row as strings; shuliang is parsed later to cap the
            // return quantity, and hanshuijia is only shown in the prompts.
            string danjubianhao = sp.DanJuBianHao;
            string shangpinmingcheng = sp.ShangPinMingCheng;
            string shuliang = sp.ShuLiang;
            string hanshuijia = sp.HanShuiJia;
            string xiangxibeizhu = sp.XiangXiBeiZhu;
            string laizidanju = sp.LaiZiDanJu;
            string laizidanjuxuhao = sp.LaiZiDanJuXuHao;
            double tuihuoshuliang;
            double tuihuojiage;

            // Interaction.InputBox returns an empty string when the user cancels, and the else
            // branch below turns that into a silent return.
            string inputchjantuihuojiage = Interaction.InputBox("单据编号: " + danjubianhao + "\n商品名称:" + shangpinmingcheng + "\n出库单价:" + hanshuijia + "\n", "请输入用户退货单价", "", -1, -1);

            // The price pattern accepts plain digits or comma-grouped thousands, with at most
            // MainClass.jiaGeWeiShu decimals. With 2 decimals, "1,234.50" and "12" pass while
            // "12.345" and "-5" fail, so a negative price never reaches the parse.
            if (!inputchjantuihuojiage.Trim().Equals(""))
            {
                //定义正则表达式   
                Regex shuzi = new Regex("^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");
                //通过正则表达式对输入的文本框内容进行效验   
                if (!shuzi.IsMatch(inputchjantuihuojiage.Trim()))
                {
                    MessageBox.Show("输入单价格式与设定格式不符");
                    return;
                }

                if (!double.TryParse(inputchjantuihuojiage.Trim(), out tuihuojiage))
                {
                    MessageBox.Show("退货价格 格式不正确");
                    return;
                }

                if (tuihuojiage == 0)
                {
                    MessageBox.Show("退货价格不能为0");
                    return;
                }
            }
            else
            {
                return;
            }

            if (!double.TryParse(inputchjantuihuojiage, out tuihuojiage))
            {
                MessageBox.Show("出库价格格式不正确");
                return;
            }

            if (tuihuojiage <= 0)
            {
                MessageBox.Show("退货价格不能小于0");
                return;
            }
            inputchjantuihuoshuliang = Interaction.InputBox("单据编号: " + danjubianhao + "\n商品名称:" + shangpinmingcheng + "\n出库单价:" + hanshuijia + "\n出库数量:" + shuliang + "\n退货单价:" + inputchjantuihuojiage, "请输入用户退货数量", "", -1, -1);
            // The quantity pattern allows no comma grouping and at most MainClass.shuLiangWeiShu
            // decimals; with 2 decimals, "3.5" passes and "1,000" fails.
            if (!inputchjantuihuoshuliang.Trim().Equals(""))
            {
                //定义正则表达式   
                Regex shuzi = new Regex("^[0-9]+(\\.[0-9]{0," + MainClass.shuLiangWeiShu + "})?$");
                //通过正则表达式对输入的文本框内容进行效验   
                if (!shuzi.IsMatch(inputchjantuihuoshuliang.Trim()))
                {
                    MessageBox.Show("输入数量格式与设定格式不符");
                    return;
                }

                if (!double.TryParse(inputchjantuihuoshuliang.Trim(), out tuihuoshuliang))
                {
                    MessageBox.Show("退货数量 格式不正确");
                    return;
                }

                if (tuihuoshuliang == 0)
                {
                    MessageBox.Show("退货数量不能为0");
                    return;
                }
            }
            else
            {
                return;
            }

            if (!double.TryParse(inputchjantuihuoshuliang, out tuihuoshuliang))
            {
                MessageBox.Show("退货数量格式不正确");
                return;
            }

            if (tuihuoshuliang == 0)
            {
                MessageBox.Show("退货数量为0，不能进行退货操作");
                return;
            }

            // The cap is the whole quantity of this outbound line, parsed from its display string.
            if (tuihuoshuliang > double.Parse(shuliang))
            {
                MessageBox.Show("输入的退货数量大于出库数量，无法进行操作");
                return;
            }

            // Earlier returns against this line count too, so together they stay within the
            // delivered quantity.
            if (!jianchatuihuoshuliang(sp, tuihuoshuliang))
            {
                return;
            }

            string clickshijian;
            string zhangdanbianhao;

            // This minute-precision timestamp is shown in the confirmation and stored as the
            // return record's time.
            clickshijian = string.Format("{0:yyyy/MM/dd HH:mm}", DateTime.Now);
            // The number is only read here and is advanced by upZhangDanBianHaoChuKu after the
            // save, so cancelling the confirmation leaves it for the next return.
            zhangdanbianhao = readZhangDanBianHaoChuKu();

            // An empty number means the settings could not be read or the stored date part is
            // later than today.
            if (zhangdanbianhao.Equals(""))
            {
                MessageBox.Show("出库账单编号读取有误，操作失败");
                return;
            }

            if (tuihuoshuliang > 0)
            {

                // The amount is rounded by formatting it fixed-point with jiaGeWeiShu decimals and
                // parsing it back. For example, 2 × 1.25 with 2 decimals gives "2.50" and then
                // 2.5.
                double hanshuijiner = tuihuoshuliang * tuihuojiage;
                string jin = "f" + MainClass.jiaGeWeiShu.ToString();
                string ws2 = hanshuijiner.ToString(jin);
                hanshuijiner = double.Parse(ws2);

                if (MessageBox.Show("退货时间: " + clickshijian + "\n出库单据: " + danjubianhao + "\n退货单据: " + zhangdanbianhao + "\n商品名称: " + shangpinmingcheng + "\n出库数量: " + shuliang + "\n出库单价: " + hanshuijia + "\n退货数量: " + inputchjantuihuoshuliang + "\n退货单价: " + inputchjantuihuojiage + "\n总金额: " + ws2 + "\n商品将被退还到 入库单据号: " + laizidanju, "确认要退货操作？", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // One log entry is appended to the existing detail notes: local time, user
                    // name, the return marker, and the price and quantity as typed, joined by "="
                    // and ended by a newline.
                    string shijian = xiangxibeizhu + System.DateTime.Now.ToString() + "=" + MainClass.dengLu.UserName + "=客户退货=" + inputchjantuihuojiage + "=" + inputchjantuihuoshuliang + "\n";

                    // The new stock of the inbound source line is its current stock plus the
                    // returned quantity. A NaN from the stock query is treated as a failed read
                    // and stops before any write.
                    double endshuliang = chaxunrukukucun(laizidanju, laizidanjuxuhao) + tuihuoshuliang;
                    if (double.IsNaN(endshuliang))
                    {
                        MessageBox.Show("入库库存读取有误，操作失败");
                        return;
                    }

                    // These N-format patterns use the configured price and quantity decimals and
                    // include group separators.
                    string ggs1 = "{0:N" + MainClass.jiaGeWeiShu + "}";
                    string ggs2 = "{0:N" + MainClass.shuLiangWeiShu + "}"; ;

                    // The inbound source line gets the new stock and the extended notes before the
                    // return record is saved.
                    gengxindayinfou(laizidanju, laizidanjuxuhao, string.Format(ggs2, endshuliang), shijian);

                    ProductAllChuKu sendsave = new ProductAllChuKu();

                    sendsave.ChuKuShiJian = clickshijian;
                    sendsave.DanJuBianHao = zhangdanbianhao;
                    sendsave.DaYinFou = "0";
                    sendsave.ShenHe = "1";
                    sendsave.KeHuMingCheng = sp.KeHuMingCheng;
                    sendsave.KeHuDianHua = sp.KeHuDianHua;
                    sendsave.CangKuMingCheng = sp.CangKuMingCheng;
                    sendsave.JingShouRen = MainClass.dengLu.UserName;
                    // Total, quantity and amount carry a leading "-", so the return is stored as a
                    // negative outbound record; unit prices stay positive and the tax fields are
                    // zero.
                    sendsave.BenCiHeJi = "-" + string.Format(ggs1, hanshuijiner);
                    sendsave.ZhiFuFangShi = sp.ZhiFuFangShi;
                    // DanJuBeiZhu and the XiangXiBeiZhu text below keep the original outbound
                    // number and the inbound source line, linking the return to both.
                    sendsave.DanJuBeiZhu = sp.DanJuBianHao;

                    sendsave.ShangPinMingCheng = sp.ShangPinMingCheng;
                    sendsave.BianHao = sp.BianHao;
                    sendsave.XingZhi = sp.XingZhi;
                    sendsave.ShangPinLeiBie = sp.ShangPinLeiBie;
                    sendsave.GuiGe = sp.GuiGe;
                    sendsave.DanWei = sp.DanWei;
                    sendsave.ShuLiang = "-" + string.Format(ggs2, tuihuoshuliang);
                    sendsave.DanJia = string.Format(ggs1, tuihuojiage);
                    sendsave.ShuiLv = "0";
                    sendsave.HanShuiJia = string.Format(ggs1, tuihuojiage);
                    sendsave.ShuiE = "0";
                    sendsave.ZongJinE = "-" + string.Format(ggs1, hanshuijiner);
                    sendsave.TiaoXingMa = sp.TiaoXingMa;
                    sendsave.BeiZhu = "";
                    // Serial "0" is the value the first check refuses, and ShenHe "1" is not the
                    // approved text, so this saved return cannot itself be returned.
                    sendsave.DanJuXuHao = "0";
                    sendsave.XiangXiBeiZhu = "来自出库单" + sp.DanJuBianHao + "来自入库单" + laizidanju + "入库单序号" + laizidanjuxuhao;
                    sendsave.LaiZiDanJu = sp.LaiZiDanJu;
                    sendsave.LaiZiDanJuXuHao = sp.LaiZiDanJuXuHao;

                    ruKuTuiHuo(sendsave);
                    upZhangDanBianHaoChuKu();
                }
            }

        }

        /// <summary>
        /// Reloads only the rows of the selected document number, either unfiltered or limited to
        /// the start and end dates typed in the date editors, and shows them paged or as one list.
        /// </summary>
        private void zhixianshiMenu_Click(object sender, RoutedEventArgs e)
        {
            chaProductAlls.Clear();

            // A zero or non-numeric page size is refused before querying.
            int fyts;
            // A failed int.TryParse or a zero value stops here, so the int.Parse below always sees
            // a parseable non-zero page size.
            if (checkFenYe.IsChecked == true && (!int.TryParse(txtFYTS.Text.Trim(), out fyts) || fyts == 0))
            {
                MessageBox.Show("分页显示条目数不能为0");
                return;
            }

            if (radioquanbu.IsChecked == true)
            {
                string danjubianhao = ((ProductAllChuKu)dataGrid.SelectedItem).DanJuBianHao;

                readRuKuZhiDing(danjubianhao);
            }
            else
            {
                string danjubianhao = ((ProductAllChuKu)dataGrid.SelectedItem).DanJuBianHao;
                readRuKuTiaoJianZhiDing(dateEditKS.Text.Trim(), dateEditJS.Text.Trim(), danjubianhao);
            }


            if (checkFenYe.IsChecked == true)
            {
                // Paging works on productAlls, not on the list cleared above; listFenZu returns a
                // list of pages, and the first one is shown.
                chaProductAlls = listFenZu(productAlls, int.Parse(txtFYTS.Text.Trim()));

                if (chaProductAlls.Count > 0)
                {
                    yeShu = 0;
                    // ItemsSource is set to null first so the grid rebinds even when the same list
                    // object is assigned again.
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];

                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    // With no pages, the unpaged list is shown and the page label is cleared.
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

                // Without paging, the label always reports a single page holding every loaded row.
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }
        }

        //查看
        private void chakanMenu_Click(object sender, RoutedEventArgs e)
        {

           

            // Opens the detail window only when a row is selected and the window title is the
            // query title. The document number is handed over through the static
            // MainClass.readMingXiHao before ShowDialog blocks until the window closes.
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
              

                ProductAllChuKu sendsave = (ProductAllChuKu)dataGrid.SelectedItem;

                if (Title.Trim().Equals("出库查询管理"))
                {
                    MainClass.readMingXiHao = sendsave.DanJuBianHao;
                    ReadMingXiChuKu mingXiChuKu = new ReadMingXiChuKu();
                    mingXiChuKu.ShowDialog();
                }
            }
            else
            {
                dataGrid.UnselectAll();
            }
        }

        /// <summary>
        /// Acts only for the administrator account in the window titled for return management;
        /// other users and titles leave the menu unchanged.
        /// </summary>
        private void DataGrid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin)&& Title.Trim().Equals("出库退货管理"))
            {
                // A hit on an element re-marks the row at the current SelectedIndex as selected
                // and calls tianjiaMenu. A miss clears the selection and removes the context menu,
                // so no row actions appear.
                var element = MainClass.GetElementFromPoint(sender as ItemsControl, e.GetPosition(sender as ItemsControl));
                if (element != null)
                {
                    int indexs = dataGrid.SelectedIndex;
                    if (indexs >= 0)
                    {
                        DataGridRow ignoreRow = dataGrid.ItemContainerGenerator.ContainerFromIndex(indexs) as DataGridRow;
                        ignoreRow.IsSelected = true;

                        if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
                        {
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

        
        /// <summary>
        /// Builds the next outbound number as prefix + date part + suffix from the outbound
        /// settings. It returns an empty string when the settings are missing, the format is
        /// unknown, or the stored date part is later than today.
        /// </summary>
        public string readZhangDanBianHaoChuKu()
        {
            string qianzhui = string.Empty;
            string zhongzhui = string.Empty;
            string houzhui = string.Empty;

            SystemSet ss = MainClass.readsystemsetchuku();
            if (ss == null)
            {
                return "";
            }

            DateTime temp = DateTime.Now;

            // Each format branch compares the stored date part with the same-width part of today.
            // If today is later, the date part is reset, the suffix becomes "0001", and both are
            // written back. If equal, the stored values are kept; if today is earlier, the result
            // is empty. With the daily format, an older stored date part gives prefix + today's
            // yyyyMMdd + "0001".
            if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                qianzhui = ss.QianZhui;
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                // int.Parse needs the stored date part to be numeric; an eight-digit yyyyMMdd
                // value fits in an int.
                int gs1 = int.Parse(zhongzhui);
                int gs2 = int.Parse(string.Format("{0:yyyyMMdd}", temp));

                if (gs2 > gs1)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", temp);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (gs2 == gs1)
                {

                }
                else if (gs2 < gs1)
                {
                    MessageBox.Show("数据库内部错误");
                    return "";
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                qianzhui = ss.QianZhui;
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int gs1 = int.Parse(zhongzhui);
                int gs2 = int.Parse(string.Format("{0:yyyyMM}", temp));

                if (gs2 > gs1)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", temp);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (gs2 == gs1)
                {

                }
                else if (gs2 < gs1)
                {
                    MessageBox.Show("数据库内部错误");
                    return "";
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                qianzhui = ss.QianZhui;
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int gs1 = int.Parse(zhongzhui);
                int gs2 = int.Parse(string.Format("{0:yyyy}", temp));

                if (gs2 > gs1)
                {
                    zhongzhui = string.Format("{0:yyyy}", temp);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (gs2 == gs1)
                {

                }
                else if (gs2 < gs1)
                {
                    MessageBox.Show("数据库内部错误");
                    return "";
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                // Formats without a prefix drop the stored prefix, and on rollover they write an
                // empty prefix back.
                qianzhui = "";
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int gs1 = int.Parse(zhongzhui);
                int gs2 = int.Parse(string.Format("{0:yyyyMMdd}", temp));

                if (gs2 > gs1)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", temp);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (gs2 == gs1)
                {

                }
                else if (gs2 < gs1)
                {
                    MessageBox.Show("数据库内部错误");
                    return "";
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                qianzhui = "";
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int gs1 = int.Parse(zhongzhui);
                int gs2 = int.Parse(string.Format("{0:yyyyMM}", temp));

                if (gs2 > gs1)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", temp);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (gs2 == gs1)
                {

                }
                else if (gs2 < gs1)
                {
                    MessageBox.Show("数据库内部错误");
                    return "";
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                qianzhui = ss.QianZhui;
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int gs1 = int.Parse(zhongzhui);
                int gs2 = int.Parse(string.Format("{0:yyyy}", temp));

                if (gs2 > gs1)
                {
                    zhongzhui = string.Format("{0:yyyy}", temp);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (gs2 == gs1)
                {

                }
                else if (gs2 < gs1)
                {
                    MessageBox.Show("数据库内部错误");
                    return "";
                }
            }

            // With an unknown format all three parts are still empty, so the caller gets the empty
            // string and aborts.
            return qianzhui + zhongzhui + houzhui;
        }

        /// <summary>
        /// Writes the three numbering parts to the row with id 2 of the table named by
        /// MainClass.softSystemSet, passing the values as parameters. Any exception from opening or
        /// executing is caught and discarded, so the caller gets no sign of whether the write
        /// happened.
        /// </summary>
        public void gengxinSetChuKu(string qianzhui, string zhongzhui, string houzhui)
        {
            string axx;

            try
            {
                using (NpgsqlConnection pgsqlconnection = new NpgsqlConnection(MainClass.connString))
                {
                    pgsqlconnection.Open();
                    axx = "UPDATE " + MainClass.softSystemSet + " set qianzhui=@qianzhui,zhongzhui=@zhongzhui,houzhui=@houzhui where id=2;";

                    try
                    {
                        using (var cmd = new NpgsqlCommand(axx, pgsqlconnection))
                        {
                            cmd.Parameters.AddWithValue("@qianzhui", qianzhui);
                            cmd.Parameters.AddWithValue("@zhongzhui", zhongzhui);
                            cmd.Parameters.AddWithValue("@houzhui", houzhui);

                            // ExecuteReader runs the UPDATE; the reader is only disposed, and no
                            // rows are read.
                            using (cmd.ExecuteReader())
                            {
                               
                            }
                        }
                    }
                    catch
                    {
                       
                    }
                }
            }
            catch
            {
               
            }
        }

        /// <summary>
        /// If MainClass.VisualUpwardSearch finds a TreeViewItem for the pressed element, that item
        /// takes focus and the event is marked handled. The press then stops in the preview phase
        /// instead of reaching the grid's own mouse-down handling.
        /// </summary>
        private void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var treeViewItem = MainClass.VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
            }
        }
    }
}
