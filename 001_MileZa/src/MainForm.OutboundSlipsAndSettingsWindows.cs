/*
 * Handles the outbound slip tab of the main window: saving a new slip, looking up a slip by its
 * number, stepping to the previous or next slip number, and opening the settings and management
 * dialogs from the ribbon. A saved slip is stored as several rows sharing one slip number: first a
 * header row that carries the slip-level text boxes with "0" placeholders for item fields, then
 * one row per line item. Every read here scans the whole outbound table in id order and matches
 * the number in memory, so the first row found for a number saved by this code is its header.
 * Lookups fill the tab's text boxes, status labels and grid from those rows, keep them in
 * productChaXunChuKu for printing, and lock the editing controls. The account equal to
 * MainClass.softAdmin may view every slip, while other users only see slips whose jingshouren
 * matches their user name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Npgsql;
using System.Transactions;
using System.Windows.Controls.Ribbon;
using Microsoft.Win32;

namespace MileZa
{
    /// <summary>
    /// MainForm.xaml 的交互逻辑
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Saves the slip being edited on the outbound tab. Each check that fails shows a message
        /// and stops before anything is written, in this order: the MainClass.jieZhuanFou flag,
        /// whether readZhangDanHaoChuKu reports the slip number, an empty grid, then each required
        /// text box, moving focus to the first empty one. The remark box txtCKBZ is optional. The
        /// rows are built and written only after every check passes, and the form is cleared only
        /// when every write succeeded.
        /// </summary>
        private void Ckbcckd_Click(object sender, RoutedEventArgs e)//出库保存
        {
            //已结转
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }

            // Switches to the outbound tab (index 2) before validating, so a box given focus by a
            // failed check below is on the visible tab.
            if (tabControl.SelectedIndex != 2)
            {
                tabControl.SelectedIndex = 2;
            }

            //单据编号是否已保存
            if (readZhangDanHaoChuKu(txtDanJuBianHaoChuKu.Text))
            {
                MessageBox.Show("此出库账单号已存在，无法保存");
                return;
            }

            //明细不能为空
            if (dataGridChuKu.Items.Count == 0)
            {
                MessageBox.Show("当前没有任何明细,不能保存入库单");
                return;
            }

            //判断基本信息
            if (txtCKKHM.Text.Trim().Equals(""))
            {
                MessageBox.Show("客户名称不能为空");
                txtCKKHM.Focus();
                return;
            }
            if (txtCKDH.Text.Trim().Equals(""))
            {
                MessageBox.Show("客户电话不能为空");
                txtCKDH.Focus();
                return;
            }
            if (txtCKRiQi.Text.Trim().Equals(""))
            {
                MessageBox.Show("出库时间不能为空");
                txtCKRiQi.Focus();
                return;
            }
            if (txtCKCK.Text.Trim().Equals(""))
            {
                MessageBox.Show("出库仓库不能为空");
                txtCKCK.Focus();
                return;
            }
            if (txtDanJuBianHaoChuKu.Text.Trim().Equals(""))
            {
                MessageBox.Show("出库单据编号不能为空");
                txtDanJuBianHaoChuKu.Focus();
                return;
            }
            if (txtCKJSR.Text.Trim().Equals(""))
            {
                MessageBox.Show("经手人不能为空");
                txtCKJSR.Focus();
                return;
            }
            if (txtCKZFFS.Text.Trim().Equals(""))
            {
                MessageBox.Show("支付方式不能为空");
                txtCKZFFS.Focus();
                return;
            }
            if (txtCKHJJE.Text.Trim().Equals(""))
            {
                MessageBox.Show("合计金额不能为空");
                txtCKHJJE.Focus();
                return;
            }

            readZhangDanBianHaoChuKu();//账单号+1

            // The header row goes into the list first, so it is written first and gets the lowest
            // id among this slip's rows. It takes its warehouse from txtCKCK, fills every item
            // field with "0" or with an empty string for the remark and source fields, and gets
            // sequence number DanJuXuHao "0".
            List<ProductAllChuKu> productAllListChuKu = new List<ProductAllChuKu>();
            ProductAllChuKu productAllBodyChuKu = new ProductAllChuKu();
            productAllBodyChuKu.KeHuMingCheng = txtCKKHM.Text.Trim();
            productAllBodyChuKu.KeHuDianHua = txtCKDH.Text.Trim();
            productAllBodyChuKu.ChuKuShiJian = txtCKRiQi.Text.Trim();
            productAllBodyChuKu.CangKuMingCheng = txtCKCK.Text.Trim();
            productAllBodyChuKu.DanJuBianHao = txtDanJuBianHaoChuKu.Text.Trim();
            productAllBodyChuKu.JingShouRen = txtCKJSR.Text.Trim();
            productAllBodyChuKu.BenCiHeJi = txtCKHJJE.Text.Trim();
            productAllBodyChuKu.ZhiFuFangShi = txtCKZFFS.Text.Trim();
            productAllBodyChuKu.DanJuBeiZhu = txtCKBZ.Text.Trim();
            productAllBodyChuKu.ShangPinMingCheng = "0";
            productAllBodyChuKu.BianHao = "0";
            productAllBodyChuKu.XingZhi = "0";
            productAllBodyChuKu.ShangPinLeiBie = "0";
            productAllBodyChuKu.GuiGe = "0";
            productAllBodyChuKu.DanWei = "0";
            productAllBodyChuKu.ShuLiang = "0";
            productAllBodyChuKu.DanJia = "0";
            productAllBodyChuKu.ShuiLv = "0";
            productAllBodyChuKu.HanShuiJia = "0";
            productAllBodyChuKu.ShuiE = "0";
            productAllBodyChuKu.ZongJinE = "0";
            productAllBodyChuKu.TiaoXingMa = "0";
            productAllBodyChuKu.ChuKuDanJia = "0";
            productAllBodyChuKu.BeiZhu = "";
            productAllBodyChuKu.DanJuXuHao = "0";
            productAllBodyChuKu.LaiZiDanJu = "";
            productAllBodyChuKu.XiangXiBeiZhu = "";
            productAllBodyChuKu.LaiZiDanJuXuHao = "";
            productAllListChuKu.Add(productAllBodyChuKu);
            // Builds one row per line item, copying the slip-level fields from the text boxes and
            // the item fields from productAllChuKu. A quantity of zero or less on any line clears
            // the list and stops the save before any row is written.
            for (int i = 0; i < productAllChuKu.Count; i++)
            {
                if (float.Parse(productAllChuKu[i].ShuLiang) <= 0)
                {
                    productAllListChuKu.Clear();
                    MessageBox.Show("入库数量必须大于0");
                    return;
                }

                ProductAllChuKu productAllChuKu1 = new ProductAllChuKu();
                productAllChuKu1.KeHuMingCheng = txtCKKHM.Text.Trim();
                productAllChuKu1.KeHuDianHua = txtCKDH.Text.Trim();
                productAllChuKu1.ChuKuShiJian = txtCKRiQi.Text.Trim();
                // Each line keeps its own warehouse, unlike the header, which uses txtCKCK.
                productAllChuKu1.CangKuMingCheng = productAllChuKu[i].CangKuMingCheng;
                productAllChuKu1.DanJuBianHao = txtDanJuBianHaoChuKu.Text.Trim();
                productAllChuKu1.JingShouRen = txtCKJSR.Text.Trim();
                productAllChuKu1.BenCiHeJi = txtCKHJJE.Text.Trim();
                productAllChuKu1.ZhiFuFangShi = txtCKZFFS.Text.Trim();
                productAllChuKu1.DanJuBeiZhu = txtCKBZ.Text.Trim();

                productAllChuKu1.ShangPinMingCheng = productAllChuKu[i].ShangPinMingCheng;
                productAllChuKu1.BianHao = productAllChuKu[i].BianHao;
                productAllChuKu1.XingZhi = productAllChuKu[i].XingZhi;
                productAllChuKu1.ShangPinLeiBie = productAllChuKu[i].ShangPinLeiBie;
                productAllChuKu1.GuiGe = productAllChuKu[i].GuiGe;
                productAllChuKu1.DanWei = productAllChuKu[i].DanWei;
                productAllChuKu1.ShuLiang = productAllChuKu[i].ShuLiang;
                productAllChuKu1.DanJia = productAllChuKu[i].DanJia;
                productAllChuKu1.ShuiLv = productAllChuKu[i].ShuiLv;
                productAllChuKu1.HanShuiJia = productAllChuKu[i].HanShuiJia;
                productAllChuKu1.ShuiE = productAllChuKu[i].ShuiE;
                productAllChuKu1.ZongJinE = productAllChuKu[i].ZongJinE;
                productAllChuKu1.TiaoXingMa = productAllChuKu[i].TiaoXingMa;
                productAllChuKu1.ChuKuDanJia = productAllChuKu[i].ChuKuDanJia;
                productAllChuKu1.KuCun = productAllChuKu[i].KuCun;
                productAllChuKu1.BeiZhu = productAllChuKu[i].BeiZhu;

                // The line's own DanJuBianHao and DanJuXuHao are stored as the source slip number
                // and source sequence, and these two values are the keys passed to gengxinkucun
                // below.
                productAllChuKu1.LaiZiDanJu = productAllChuKu[i].DanJuBianHao;
                productAllChuKu1.LaiZiDanJuXuHao = productAllChuKu[i].DanJuXuHao;

                productAllChuKu1.XiangXiBeiZhu = "";

                // Line sequence numbers start at 1 in list order, so a three-line slip gets 1, 2
                // and 3 after the header's 0.
                productAllChuKu1.DanJuXuHao = (i + 1).ToString();
                productAllListChuKu.Add(productAllChuKu1);
            }

            // Only the header is left in the list when productAllChuKu had no entries, and nothing
            // is written in that case.
            if (productAllListChuKu.Count == 1)
            {
                productAllListChuKu.Clear();
                MessageBox.Show("当前没有任何明细,不能保存入库单");
                return;
            }

            //保存商品
            bool b2 = false;
            // Rows are written in list order, header first, in one transaction. The first failed
            // row or stock update stops the loop, and the rows and stock written before it are
            // rolled back.
            using (TransactionScope shiwu = new TransactionScope())
            {
                for (int j = 0; j < productAllListChuKu.Count; j++)
                {
                    b2 = upChuKuDan(productAllListChuKu[j]);
                    if (!b2)
                    {
                        break;
                    }
                    else
                    {
                        // The header row (j = 0) carries no item, so only line rows lead to a
                        // stock update.
                        if (j > 0)
                        {
                            // The note is the line's XiangXiBeiZhu, which is empty here, followed
                            // by the current time, the user name, the fixed text 商品出库, the unit
                            // price and the quantity, joined by "=" and ended with a newline.
                            string bei = productAllListChuKu[j].XiangXiBeiZhu + DateTime.Now.ToString() + "=" + MainClass.dengLu.UserName + "=商品出库=" + productAllListChuKu[j].DanJia + "=" + productAllListChuKu[j].ShuLiang + "\n";
                            double k1 = double.Parse(productAllListChuKu[j].KuCun);
                            double k2 = double.Parse(productAllListChuKu[j].ShuLiang);
                            // The new stock is the line's KuCun minus its quantity. For example,
                            // KuCun "10" and ShuLiang "3" pass "7" to gengxinkucun.
                            double k = k1 - k2;
                            b2 = gengxinkucun(productAllListChuKu[j].LaiZiDanJu, productAllListChuKu[j].LaiZiDanJuXuHao, k.ToString(), bei);
                            if (!b2)
                            {
                                break;
                            }
                        }
                    }
                }
                if (b2)
                {
                    shiwu.Complete();
                }
            }
            // On failure the line items, text boxes and grid stay as they were, so the slip can be
            // saved again. Only the built list is discarded.
            if (b2 == false)
            {
                productAllListChuKu.Clear();//创建基本信息之后
                return;
            }


            // After a successful save, the working lists and grid binding are cleared and the text
            // boxes are reset for a new slip. The time is set to now in "yyyy/MM/dd HH:mm" form,
            // and the handler box is set to the logged-in user.
            chuKuCangKu.Clear();//添加成明细后

            productAllListChuKu.Clear();//添加成明细后
            productAllChuKu.Clear();//清空正在添加的明细

            dataGridChuKu.ItemsSource = null;

            txtCKKHM.Text = "";
            txtCKDH.Text = "";
            txtCKRiQi.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            txtCKJSR.Text = MainClass.dengLu.UserName;
            txtCKCK.Text = "";
            txtCKHJJE.Text = "";
            txtCKZFFS.Text = "";
            txtCKBZ.Text = "";

            labshenheCK.Visibility = Visibility.Hidden;
            rukudayinfouCK.Visibility = Visibility.Hidden;

            upZhangDanBianHaoChuKu();
        }

        //从出库数据库查询账单号有无
        public bool readYongHuZhangDanHaoChuKu(string zhangdanbianhao)
        {
            // Returns true only when a row with this exact slip number exists and the current user
            // may see it. The softAdmin account matches on the number alone, while any other user
            // also needs jingshouren to equal their user name. Any failure while opening the
            // connection or reading returns false, the same answer as a missing number, so
            // Ckcshang_Click treats it as a gap and steps past it.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();//打开连接
                    // The table name from MainClass.softChuKuTable is joined into the SQL text.
                    // All rows are fetched and filtered in the loop, and the first visible match
                    // ends the method.
                    string sql1 = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";

                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql1, conn))
                        {
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                                    {
                                        if (zhangdanbianhao.Equals(reader["danjubianhao"].ToString()))
                                        {
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        if (zhangdanbianhao.Equals(reader["danjubianhao"].ToString()) && MainClass.dengLu.UserName.Equals(reader["jingshouren"].ToString()))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }

                        return false;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        //查询账单号
        public void chaxunZhangDanHaoChuKu(string zhangdanbianhao)
        {
            // Clears the previous result before reading, so that productChaXunChuKu holds only
            // this number's rows; both the grid and the print report use that list. indexChuKu
            // counts matching rows: the first match is treated as the header, and later ones
            // become line items with XuHao 1, 2 and so on.
            productChaXunChuKu.Clear();
            int indexChuKu = 0;

            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();//打开连接
                    string sql1 = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";

                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql1, conn))
                        {
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    {
                                        // No user check is made here. Callers decide whether the
                                        // slip may be shown before calling.
                                        if (zhangdanbianhao.Equals(reader["danjubianhao"].ToString()))
                                        {
                                            // The first matching row (the lowest id) fills the
                                            // slip-level text boxes and the print and review
                                            // labels.
                                            if (indexChuKu == 0)
                                            {
                                                txtCKRiQi.Text = reader["chukushijian"].ToString();
                                                txtDanJuBianHaoChuKu.Text = reader["danjubianhao"].ToString();

                                                txtCKKHM.Text = reader["kehumingcheng"].ToString();
                                                txtCKDH.Text = reader["kehudianhua"].ToString();
                                                txtCKCK.Text = reader["cangkumingcheng"].ToString();
                                                txtCKJSR.Text = reader["jingshouren"].ToString();
                                                txtCKHJJE.Text = reader["benciheji"].ToString();
                                                txtCKZFFS.Text = reader["zhifufangshi"].ToString();
                                                txtCKBZ.Text = reader["danjubeizhu"].ToString();

                                                rukudayinfouCK.Content = reader["dayinfou"].ToString();
                                                rukudayinfouCK.Visibility = Visibility.Visible;
                                                // A shenhe value of "1" shows 已审核 and "2" shows
                                                // 拒绝审核. Any other value, including an empty one,
                                                // shows 未审核.
                                                if (reader["shenhe"].ToString().Equals("1"))
                                                {
                                                    labshenheCK.Content = "已审核";
                                                }
                                                else if (reader["shenhe"].ToString().Equals("2"))
                                                {
                                                    labshenheCK.Content = "拒绝审核";
                                                }
                                                else
                                                {
                                                    labshenheCK.Content = "未审核";
                                                }
                                                labshenheCK.Visibility = Visibility.Visible;

                                                // The first row is also added to the grid, with
                                                // XuHao "0", only when both benciheji and shuliang
                                                // parse to zero or less. A header saved by
                                                // Ckbcckd_Click has quantity "0" and the typed
                                                // total, so it is listed only when that total is
                                                // zero or negative. A value that does not parse ends
                                                // the method through the inner catch, before the
                                                // grid is rebound.
                                                if (float.Parse(reader["benciheji"].ToString()) <= 0 && float.Parse(reader["shuliang"].ToString()) <= 0)
                                                {
                                                    //查询到的出库商品
                                                    ProductAllChuKu model = new ProductAllChuKu();
                                                    model.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                    model.BianHao = reader["bianhao"].ToString();
                                                    model.XingZhi = reader["xingzhi"].ToString();
                                                    model.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                    model.GuiGe = reader["guige"].ToString();
                                                    model.DanWei = reader["danwei"].ToString();
                                                    model.ShuLiang = reader["shuliang"].ToString();
                                                    model.DanJia = reader["danjia"].ToString();
                                                    model.ShuiLv = reader["shuilv"].ToString();
                                                    model.HanShuiJia = reader["hanshuijia"].ToString();
                                                    model.ShuiE = reader["shuie"].ToString();
                                                    model.ZongJinE = reader["zongjine"].ToString();
                                                    model.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                    model.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                    model.BeiZhu = reader["beizhu"].ToString();
                                                    model.XuHao = indexChuKu.ToString();
                                                    model.LaiZiDanJu = reader["laizidanju"].ToString();
                                                    model.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
                                                    productChaXunChuKu.Add(model);
                                                }
                                            }
                                            else
                                            {
                                                //查询到的出库商品
                                                ProductAllChuKu model = new ProductAllChuKu();
                                                model.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                model.BianHao = reader["bianhao"].ToString();
                                                model.XingZhi = reader["xingzhi"].ToString();
                                                model.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                model.GuiGe = reader["guige"].ToString();
                                                model.DanWei = reader["danwei"].ToString();
                                                model.ShuLiang = reader["shuliang"].ToString();
                                                model.DanJia = reader["danjia"].ToString();
                                                model.ShuiLv = reader["shuilv"].ToString();
                                                model.HanShuiJia = reader["hanshuijia"].ToString();
                                                model.ShuiE = reader["shuie"].ToString();
                                                model.ZongJinE = reader["zongjine"].ToString();
                                                model.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                model.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                model.BeiZhu = reader["beizhu"].ToString();
                                                model.XuHao = indexChuKu.ToString();
                                                model.LaiZiDanJu = reader["laizidanju"].ToString();
                                                model.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();

                                                productChaXunChuKu.Add(model);
                                            }
                                            indexChuKu++;
                                        }
                                    }
                                }

                                // productChaXunChuKu is the same list object on every call, so
                                // ItemsSource is cleared first to make the grid pick up the
                                // refilled contents.
                                dataGridChuKu.ItemsSource = null;
                                dataGridChuKu.ItemsSource = productChaXunChuKu;
                            }
                        }

                        return;
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Steps to the nearest earlier slip number the current user may see, skipping numbers that
        /// are missing or belong to another handler, and loads that slip for viewing.
        /// </summary>
        private void Ckcshang_Click(object sender, RoutedEventArgs e)//查询账单 上查询
        {
            if (tabControl.SelectedIndex != 2)
            {
                tabControl.SelectedIndex = 2;
            }

            string hou = "";
            string banbanhao = txtDanJuBianHaoChuKu.Text;
            // The last four characters are the running number and the rest is the prefix. "AB0005"
            // gives prefix "AB" and tries "AB0004", then "AB0003", and so on down to "AB0000". A
            // number shorter than four characters, or one without four trailing digits, is
            // refused with a message.
            int houir;
            if (banbanhao.Length < 4 || !int.TryParse(banbanhao.Substring(banbanhao.Length - 4), out houir))
            {
                MessageBox.Show("单据编号格式不正确");
                return;
            }
            // qian keeps every character before the last four. For example, "X-12-0100" keeps
            // "X-12-" and counts down from 99.
            string qian = banbanhao.Substring(0, banbanhao.Length - 4);
            houir = houir - 1;
            if (houir < 0)
            {
                MessageBox.Show("此单据编号为第一条记录");
                return;
            }
            while (houir >= 0)
            {
                // Pads the number back to four digits, so 42 becomes "0042". Numbers of 1000 and
                // above are used as they are.
                if (houir < 10)
                {
                    hou = "000" + houir.ToString();
                }
                else if (houir >= 10 && houir < 100)
                {
                    hou = "00" + houir.ToString();
                }
                else if (houir >= 100 && houir < 1000)
                {
                    hou = "0" + houir.ToString();
                }
                else if (houir >= 1000)
                {
                    hou = houir.ToString();
                }

                // If no earlier number down to 0000 passes, the loop ends without a message and
                // the form is unchanged.
                if (readYongHuZhangDanHaoChuKu(qian + hou))
                {
                    chaxunZhangDanHaoChuKu(qian + hou);
                    // A found slip is shown for viewing only, with the header group, the grid and
                    // the line-item buttons disabled.
                    groupBoxChuKuDan.IsEnabled = false;
                    dataGridChuKu.IsEnabled = false;
                    btnCAddMingXi.IsEnabled = false;
                    btnCShanChuMingXi.IsEnabled = false;
                    btnCQingKongMingXi.IsEnabled = false;
                    btnCChaXunKuCun.IsEnabled = false;
                    btnCChaXunShangPinXiangQing.IsEnabled = false;
                    break;
                }
                else
                {
                    houir--;
                }
            }
        }

        //从出库数据库查询账单号有无
        public ZhangdanChaXunXia readXiaZhangDanHaoChuKu(string zhangdanbianhao)
        {
            // Reports whether any row has this slip number and, if so, the jingshouren of the
            // first such row in id order, which is the header for a slip saved by Ckbcckd_Click.
            // Unlike readYongHuZhangDanHaoChuKu, it ignores the current user. IsCunzai stays false
            // when the number is missing or when the connection or read fails.
            ZhangdanChaXunXia model = new ZhangdanChaXunXia();
            model.IsCunzai = false;
            model.JingShouRen = "";

            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();//打开连接
                    string sql1 = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";

                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql1, conn))
                        {
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    {
                                        if (zhangdanbianhao.Equals(reader["danjubianhao"].ToString()))
                                        {
                                            model.IsCunzai = true;
                                            model.JingShouRen = reader["jingshouren"].ToString();
                                            return model;
                                        }
                                    }
                                }
                            }
                        }

                        return model;
                    }
                    catch
                    {
                        return model;
                    }
                }
            }
            catch
            {
                return model;
            }
        }
        /// <summary>
        /// Steps to the next slip number the user may see and loads it for viewing. Unlike the
        /// earlier search, a number that does not exist stops this search with a message. An
        /// existing number handled by another user is skipped, and the next number is tried.
        /// </summary>
        private void Ckcxia_Click(object sender, RoutedEventArgs e)//查询账单 下查询
        {
            if (tabControl.SelectedIndex != 2)
            {
                tabControl.SelectedIndex = 2;
            }

            string hou = "";
            string banbanhao = txtDanJuBianHaoChuKu.Text;
            int houir;
            if (banbanhao.Length < 4 || !int.TryParse(banbanhao.Substring(banbanhao.Length - 4), out houir))
            {
                MessageBox.Show("单据编号格式不正确");
                return;
            }
            string qian = banbanhao.Substring(0, banbanhao.Length - 4);
            // Counting up has no upper limit on the number. From "AB9999" the next try is
            // "AB10000", which gets no padding because it is at least 1000.
            houir = houir + 1;
            if (houir < 0)
            {
                MessageBox.Show("此单据编号为第一条记录");
                return;
            }

            while (true)
            {
                if (houir < 10)
                {
                    hou = "000" + houir.ToString();
                }
                else if (houir >= 10 && houir < 100)
                {
                    hou = "00" + houir.ToString();
                }
                else if (houir >= 100 && houir < 1000)
                {
                    hou = "0" + houir.ToString();
                }
                else if (houir >= 1000)
                {
                    hou = houir.ToString();
                }

                //如果是账套管理员账号，登录，全部允许查看

                ZhangdanChaXunXia model = readXiaZhangDanHaoChuKu(qian + hou);
                // The softAdmin account may open any existing slip. Other users may open only
                // slips whose first row's jingshouren equals their user name.
                if (model.IsCunzai == true)
                {
                    if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                    {
                        chaxunZhangDanHaoChuKu(qian + hou);
                        groupBoxChuKuDan.IsEnabled = false;
                        dataGridChuKu.IsEnabled = false;
                        btnCAddMingXi.IsEnabled = false;
                        btnCShanChuMingXi.IsEnabled = false;
                        btnCQingKongMingXi.IsEnabled = false;
                        btnCChaXunKuCun.IsEnabled = false;
                        btnCChaXunShangPinXiangQing.IsEnabled = false;
                        break;
                    }
                    else
                    {
                        if (MainClass.dengLu.UserName.Equals(model.JingShouRen))
                        {
                            chaxunZhangDanHaoChuKu(qian + hou);
                            groupBoxChuKuDan.IsEnabled = false;
                            dataGridChuKu.IsEnabled = false;
                            btnCAddMingXi.IsEnabled = false;
                            btnCShanChuMingXi.IsEnabled = false;
                            btnCQingKongMingXi.IsEnabled = false;
                            btnCChaXunKuCun.IsEnabled = false;
                            btnCChaXunShangPinXiangQing.IsEnabled = false;
                            break;
                        }
                        else
                        {
                            houir++;
                        }
                    }
                }
                else
                {
                    // The first missing number ends the search, so a gap in the numbering stops
                    // forward stepping even if later slips exist.
                    MessageBox.Show(qian + hou + "单据号不存在，无法查询");
                    break;
                }
            }
        }










        //打印
        //出库
        private void ReportList_FetchRecordChuKu()
        {
            // Fills Report from productChaXunChuKu, so the printout shows whatever
            // chaxunZhangDanHaoChuKu last loaded.
            GridReportHelper.FillRecordToReport(Report, productChaXunChuKu);
        }

        /// <summary>
        /// This handler and the dialog handlers after it open their window with ShowDialog, so the
        /// main window waits until that dialog closes.
        /// </summary>
        private void Cxckcx_Click(object sender, RoutedEventArgs e)
        {
            ChuKuChaXunGuanLi chuKuChaXunGuanLi = new ChuKuChaXunGuanLi("出库查询管理");
            chuKuChaXunGuanLi.ShowDialog();
        }

        private void Szgysgl_Click(object sender, RoutedEventArgs e)
        {
            GongHuoLianXi gongHuoLianXi = new GongHuoLianXi();
            gongHuoLianXi.ShowDialog();
        }

        private void Szckgl_Click(object sender, RoutedEventArgs e)
        {
            CangKuGuanLi cangKuGuanLi = new CangKuGuanLi();
            cangKuGuanLi.ShowDialog();
        }

        private void Szspgl_Click(object sender, RoutedEventArgs e)
        {
            // ShangPinGuanLi is opened with the argument 0.
            ShangPinGuanLi shangPinGuanLi = new ShangPinGuanLi(0);
            shangPinGuanLi.ShowDialog();
        }

        private void Szcplbgl_Click(object sender, RoutedEventArgs e)
        {
            AddProductLB addProductLB = new AddProductLB();
            addProductLB.ShowDialog();
        }

        private void Szcpdwgl_Click(object sender, RoutedEventArgs e)
        {
            DanWeiGuanLi danWeiGuanLi = new DanWeiGuanLi();
            danWeiGuanLi.ShowDialog();
        }

        private void Szfkdwgl_Click(object sender, RoutedEventArgs e)
        {
            FuKuanZhangHu fuKuanZhangHu = new FuKuanZhangHu();
            fuKuanZhangHu.ShowDialog();
        }

        private void Szzffsgl_Click(object sender, RoutedEventArgs e)
        {
            ZhiFuFangShi zhiFuFangShi = new ZhiFuFangShi();
            zhiFuFangShi.ShowDialog();
        }

        private void Ckszkhgl_Click(object sender, RoutedEventArgs e)
        {
            KeHuGuanLi keHuGuanLi = new KeHuGuanLi();
            keHuGuanLi.ShowDialog();
        }

        private void Ckzffsgl_Click(object sender, RoutedEventArgs e)
        {
            // This opens the same dialog as Szzffsgl_Click.
            ZhiFuFangShi zhiFuFangShi = new ZhiFuFangShi();
            zhiFuFangShi.ShowDialog();
        }

        private void Xtszxtrz_Click(object sender, RoutedEventArgs e)
        {
            XiTongRiZhi xiTongRiZhi = new XiTongRiZhi();
            xiTongRiZhi.ShowDialog();
        }

        /// <summary>
        /// Like Xtszbfhh_Click, Xtszcshsjk_Click and Xtszjzxkz_Click, this handler refuses to open
        /// its dialog while MainClass.jieZhuanFou is set. The other dialog handlers here have no
        /// such check.
        /// </summary>
        private void Xtszztgl_Click(object sender, RoutedEventArgs e)
        {
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }

            ZhangTaoGuanLi zhangTaoGuanLi = new ZhangTaoGuanLi();
            zhangTaoGuanLi.ShowDialog();
        }

        private void Xtszczygl_Click(object sender, RoutedEventArgs e)
        {
            CaoZuoYuanGuanLi caoZuoYuanGuanLi = new CaoZuoYuanGuanLi();
            caoZuoYuanGuanLi.ShowDialog();
        }

        private void Xtszbmgl_Click(object sender, RoutedEventArgs e)
        {
            BuMenGuanLi buMenGuanLi = new BuMenGuanLi();
            buMenGuanLi.ShowDialog();
        }

        private void Xtszbfhh_Click(object sender, RoutedEventArgs e)
        {
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }

            BenFenHuanYuan benFenHuanYuan = new BenFenHuanYuan();
            benFenHuanYuan.ShowDialog();
        }

        private void Xtszcshsjk_Click(object sender, RoutedEventArgs e)
        {
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }

            ChuShiHua chuShiHua = new ChuShiHua();
            chuShiHua.ShowDialog();
        }

        private void Xtszjzxkz_Click(object sender, RoutedEventArgs e)
        {
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }

            JieZhuanZhangMu jieZhuanZhangMu = new JieZhuanZhangMu();
            jieZhuanZhangMu.ShowDialog();
        }

        private void RibbonApplicationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the whole application, not only this window.
            Application.Current.Shutdown();
        }
    }
}
