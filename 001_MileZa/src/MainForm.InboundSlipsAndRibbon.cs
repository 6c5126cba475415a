/*
 * Handles inbound purchase slips and the ribbon commands of the main window. Ribbon handlers
 * switch tabControl pages and either reload the to-do list held in daiBans or work on the inbound
 * slip page. A new slip is edited in productAlls. Rbbcrkd_Click saves it as one header row plus
 * one row per detail, all sharing the slip number, and writes each row through upRuKuDan inside a
 * single TransactionScope. The previous and next buttons load a saved slip through
 * chaxunZhangDanHao into productChaXun and lock the editing controls until Rbcgrk_Click starts a
 * new slip. Most editing and approval commands refuse to run while MainClass.jieZhuanFou is set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Npgsql;
using System.Transactions;
using System.Windows.Automation;
using Microsoft.VisualBasic;
using System.Net.NetworkInformation;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Windows.Ink;
using System.Management;
using System.Windows.Media.Animation;

namespace MileZa
{
    /// <summary>
    /// MainForm.xaml 的交互逻辑
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Inserts one slip row, either a header or a detail line, into the inbound table on its
        /// own new connection. Most columns are copied from product as they are. kucun, dayinfou
        /// and shenhe are derived here instead. Any exception is shown in a message box and turned
        /// into a false result, so the caller only has to check the bool.
        /// </summary>
        public bool upRuKuDan(ProductAll product)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    try
                    {
                        // Only the table name is concatenated into the SQL. Every value goes in as
                        // a named parameter. The column list and the parameter list below must
                        // stay in the same order and count (31 each) when a column is added.
                        string sql1 = @"insert into " + MainClass.softRuKuTable + " (danjubianhao,gongyingshang,lianxiren,rukushijian,jingshouren,benciyingfu,fukuanzhanghu,zhifufangshi,danjubeizhu,bianhao,shangpinmingcheng,guige,shangpinleibie,danwei,shuliang,danjia,zhekoulv,shuilv,hanshuijia,shuie,zongjine,qitafeiyong,chukudanjia,beizhu,danjuxuhao,cangkumingcheng,kucun,dayinfou,xingzhi,tiaoxingma,shenhe) values (@danjubianhao,@gongyingshang,@lianxiren,@rukushijian,@jingshouren,@benciyingfu,@fukuanzhanghu,@zhifufangshi,@danjubeizhu,@bianhao,@shangpinmingcheng,@guige,@shangpinleibie,@danwei,@shuliang,@danjia,@zhekoulv,@shuilv,@hanshuijia,@shuie,@zongjine,@qitafeiyong,@chukudanjia,@beizhu,@danjuxuhao,@cangkumingcheng,@kucun,@dayinfou,@xingzhi,@tiaoxingma,@shenhe);";
                        using (NpgsqlCommand command = new NpgsqlCommand(sql1, conn))
                        {
                            //注册参数
                            command.Parameters.AddWithValue("@danjubianhao", product.DanJuBianHao);
                            command.Parameters.AddWithValue("@gongyingshang", product.GongYingShang);
                            command.Parameters.AddWithValue("@lianxiren", product.LianXiRen);
                            command.Parameters.AddWithValue("@rukushijian", product.RuKuShiJian);
                            command.Parameters.AddWithValue("@jingshouren", product.JingShouRen);
                            command.Parameters.AddWithValue("@benciyingfu", product.BenCiYingFu);
                            command.Parameters.AddWithValue("@fukuanzhanghu", product.FuKuanZhangHu);
                            command.Parameters.AddWithValue("@zhifufangshi", product.ZhiFuFangShi);
                            command.Parameters.AddWithValue("@danjubeizhu", product.DanJuBeiZhu);
                            command.Parameters.AddWithValue("@bianhao", product.BianHao);
                            command.Parameters.AddWithValue("@shangpinmingcheng", product.ShangPinMingCheng);
                            command.Parameters.AddWithValue("@guige", product.GuiGe);
                            command.Parameters.AddWithValue("@shangpinleibie", product.ShangPinLeiBie);
                            command.Parameters.AddWithValue("@danwei", product.DanWei);
                            command.Parameters.AddWithValue("@shuliang", product.ShuLiang);
                            command.Parameters.AddWithValue("@danjia", product.DanJia);
                            command.Parameters.AddWithValue("@zhekoulv", product.ZheKouLv);
                            command.Parameters.AddWithValue("@shuilv", product.ShuiLv);
                            command.Parameters.AddWithValue("@hanshuijia", product.HanShuiJia);
                            command.Parameters.AddWithValue("@shuie", product.ShuiE);
                            command.Parameters.AddWithValue("@zongjine", product.ZongJinE);
                            command.Parameters.AddWithValue("@qitafeiyong", product.QiTaFeiYong);
                            command.Parameters.AddWithValue("@chukudanjia", product.ChuKuDanJia);
                            command.Parameters.AddWithValue("@beizhu", product.BeiZhu);
                            command.Parameters.AddWithValue("@danjuxuhao", product.DanJuXuHao);
                            command.Parameters.AddWithValue("@cangkumingcheng", product.CangKuMingCheng);
                            // The row's stock column starts equal to the quantity received. The
                            // header row built by Rbbcrkd_Click has ShuLiang "0", so its stock is
                            // "0".
                            command.Parameters.AddWithValue("@kucun", product.ShuLiang);
                            // Every new row gets the same fixed not-yet-printed text.
                            // chaxunZhangDanHao later shows this column in rukudayinfou.
                            command.Parameters.AddWithValue("@dayinfou", "未打印");
                            command.Parameters.AddWithValue("@xingzhi", product.XingZhi);
                            command.Parameters.AddWithValue("@tiaoxingma", product.TiaoXingMa);
                            // Rows entered by MainClass.softAdmin are stored as approved ("1").
                            // Rows entered by anyone else are stored as pending ("0").
                            // chaxunZhangDanHao maps "2" to refused, and anything other than "1"
                            // or "2" to not reviewed.
                            if (!product.JingShouRen.Equals(MainClass.softAdmin))
                            {
                                command.Parameters.AddWithValue("@shenhe", "0");
                            }
                            else
                            {
                                command.Parameters.AddWithValue("@shenhe", "1");
                            }
                            // The INSERT is run through a reader that is disposed without being
                            // read. A database error still surfaces as an exception and is caught
                            // below.
                            using (var dr = command.ExecuteReader())
                            {

                            }
                        }
                        // Reached only when the insert threw nothing. Rbbcrkd_Click stops its row
                        // loop on the first false.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // A failed command and a failed connection (outer catch) both show the
                        // error text and report false.
                        MessageBox.Show(ex.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        private void BtnSaveRuKuDan_Click(object sender, RoutedEventArgs e)
        {

        }
        //查询账单号
        public void chaxunZhangDanHao(string zhangdanbianhao)
        {
            // Fills the slip page from the saved rows whose danjubianhao equals the given number.
            // The first matching row fills the header text boxes and status labels. Every later
            // match becomes a grid line in productChaXun. productChaXun is cleared first, so a
            // number with no rows leaves the grid bound to an empty list.
            productChaXun.Clear();
            int xuhao = 0;
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // The whole table is read and filtered in the loop below rather than in SQL.
                    // The cost therefore grows with the table size, not with the slip size.
                    string sql2 = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql2, conn))
                        {
                            using (NpgsqlDataReader dr = command.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // The match is an exact, case-sensitive string comparison, so
                                    // the passed number must not carry extra spaces.
                                    if (zhangdanbianhao.Equals(dr["danjubianhao"].ToString()))
                                    {
                                        // xuhao is still 0 only for the first match in id order.
                                        // Rbbcrkd_Click inserts the header row before the details,
                                        // so this branch is taken for the row with the smallest id
                                        // among the matches.
                                        if (xuhao == 0)
                                        {
                                            this.txtRuKuRiQi.Text = dr["rukushijian"].ToString();
                                            this.txtDanJuBianHao.Text = dr["danjubianhao"].ToString();
                                            this.txtRKGYS.Text = dr["gongyingshang"].ToString();
                                            this.txtRKLXR.Text = dr["lianxiren"].ToString();
                                            this.txtRKCK.Text = dr["cangkumingcheng"].ToString();
                                            this.txtRKJSR.Text = dr["jingshouren"].ToString();
                                            this.txtRKYF.Text = dr["benciyingfu"].ToString();
                                            this.txtRKFKZH.Text = dr["fukuanzhanghu"].ToString();
                                            this.txtRKZFFS.Text = dr["zhifufangshi"].ToString();
                                            this.txtRKBZ.Text = dr["danjubeizhu"].ToString();
                                            rukudayinfou.Content = dr["dayinfou"].ToString();
                                            rukudayinfou.Visibility = Visibility.Visible;
                                            //验证是否已经审核
                                            if (dr["shenhe"].ToString().Equals("1"))
                                            {
                                                // "1" shows approved and "2" shows refused.
                                                // Everything else, including the "0" written by
                                                // upRuKuDan, shows not reviewed.
                                                labshenhe.Content = "已审核";
                                            }
                                            else if (dr["shenhe"].ToString().Equals("2"))
                                            {
                                                labshenhe.Content = "拒绝审核";
                                            }
                                            else
                                            {
                                                labshenhe.Content = "未审核";
                                            }
                                            labshenhe.Visibility = Visibility.Visible;
                                            // The first matched row is listed in the grid only
                                            // when both its payable and its quantity are at most
                                            // 0. A header saved by Rbbcrkd_Click has quantity "0",
                                            // so it appears only when its payable is also 0 or
                                            // negative. A non-numeric value makes float.Parse
                                            // throw, which ends the read in the silent catch below
                                            // without rebinding the grid.
                                            if (float.Parse(dr["benciyingfu"].ToString()) <= 0 && float.Parse(dr["shuliang"].ToString()) <= 0)
                                            {
                                                ProductAll productAll1 = new ProductAll();
                                                productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                productAll1.BianHao = dr["bianhao"].ToString();
                                                productAll1.XingZhi = dr["xingzhi"].ToString();
                                                productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                productAll1.GuiGe = dr["guige"].ToString();
                                                productAll1.DanWei = dr["danwei"].ToString();
                                                productAll1.ShuLiang = dr["shuliang"].ToString();
                                                productAll1.DanJia = dr["danjia"].ToString();
                                                productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                productAll1.ShuiLv = dr["shuilv"].ToString();
                                                productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                productAll1.ShuiE = dr["shuie"].ToString();
                                                productAll1.ZongJinE = dr["zongjine"].ToString();
                                                productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                productAll1.BeiZhu = dr["beizhu"].ToString();
                                                // A first row that is listed gets XuHao "0". The
                                                // lines after it are numbered 1, 2, … by xuhao.
                                                productAll1.XuHao = xuhao.ToString();
                                                productChaXun.Add(productAll1);
                                            }

                                        }
                                        else
                                        {
                                            // Every match after the first becomes a grid line. Its
                                            // XuHao is its position among the matches, for example
                                            // 1, 2 and 3 for a header followed by three details.
                                            ProductAll productAll1 = new ProductAll();
                                            productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                            productAll1.BianHao = dr["bianhao"].ToString();
                                            productAll1.XingZhi = dr["xingzhi"].ToString();
                                            productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                            productAll1.GuiGe = dr["guige"].ToString();
                                            productAll1.DanWei = dr["danwei"].ToString();
                                            productAll1.ShuLiang = dr["shuliang"].ToString();
                                            productAll1.DanJia = dr["danjia"].ToString();
                                            productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                            productAll1.ShuiLv = dr["shuilv"].ToString();
                                            productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                            productAll1.ShuiE = dr["shuie"].ToString();
                                            productAll1.ZongJinE = dr["zongjine"].ToString();
                                            productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                            productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                            productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                            productAll1.BeiZhu = dr["beizhu"].ToString();
                                            productAll1.XuHao = xuhao.ToString();
                                            productChaXun.Add(productAll1);
                                        }
                                        // Only matching rows advance the counter, so rows of other
                                        // slips never affect the numbering.
                                        xuhao++;
                                    }
                                }
                                // Clearing ItemsSource before rebinding forces the DataGrid to
                                // re-read the List, which raises no change notifications itself.
                                dataGridRuKu.ItemsSource = null;
                                dataGridRuKu.ItemsSource = productChaXun;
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

        private void BtnChaShang_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BtnChaXia_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BtnZhangDanChaXun_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RibbonButton_Click(object sender, RoutedEventArgs e)
        {
            // Shows the to-do page. The admin gets readDaiBan and every other user gets
            // readZhiDingDaiBan. The label and grid below are built from daiBans after that call.
            tabControl.SelectedIndex = 0;
            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
            {
                readDaiBan();
            }
            else
            {
                readZhiDingDaiBan();
            }
    
            // The count text is built from daiBans.Count, so it matches exactly what is bound to
            // the grid on the next two lines.
            labelDaiBan.Content = "当前共 " + daiBans.Count.ToString()+" 条待办事宜";
            dataGridDaiBan.ItemsSource = null;
            dataGridDaiBan.ItemsSource = daiBans;
        }

        private void Rbcgrk_Click(object sender, RoutedEventArgs e)
        {
            // Starting a new slip is refused while the ledger is flagged by MainClass.jieZhuanFou.
            // The tab is not switched in that case.
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            if (tabControl.SelectedIndex != 1)
            {
                tabControl.SelectedIndex = 1;
            }
            // Unsaved lines are discarded only after confirmation. Choosing Cancel leaves the form
            // untouched. An empty grid skips the question.
            if (dataGridRuKu.Items.Count > 0)
            {
                if (System.Windows.Forms.MessageBox.Show("确定不保留明细记录？", "温馨提示", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
            }
            // Both lists are emptied because the grid may be bound to either: productAlls while
            // editing, or productChaXun after a lookup.
            productAlls.Clear();
            productChaXun.Clear();
            dataGridRuKu.ItemsSource = null;
            txtRKGYS.Text = "";
            txtRKLXR.Text = "";
            // The entry time defaults to the current moment in "yyyy/MM/dd HH:mm" form, and the
            // handler defaults to the signed-in user.
            txtRuKuRiQi.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            txtRKJSR.Text = MainClass.dengLu.UserName;
            txtRKYF.Text = "";

            txtRKFKZH.Text = "";

            txtRKZFFS.Text = "";

            txtRKCK.Text = "";
            txtRKBZ.Text = "";
            // The field resets above do not touch txtDanJuBianHao. The slip number box is left to
            // this call.
            readZhangDanBianHao();

            // Re-enables the controls that Rbrkcshang_Click and Rbrkcxia_Click disable when they
            // load a saved slip.
            groupBoxRuKuDan.IsEnabled = true;
            dataGridRuKu.IsEnabled = true;
            btnAddMingXi.IsEnabled = true;
            btnShanChuMingXi.IsEnabled = true;
            btnQingKongMingXi.IsEnabled = true;
            btnChaXunKuCun.IsEnabled = true;
            btnChaXunShangPinXiangQing.IsEnabled = true;
            // Hides the print and approval labels, which only describe a saved slip loaded by
            // chaxunZhangDanHao.
            rukudayinfou.Visibility = Visibility.Hidden;
            labshenhe.Visibility = Visibility.Hidden;
        }

        private void Rbsxdb_Click(object sender, RoutedEventArgs e)
        {
            // Refreshes the to-do page the same way RibbonButton_Click does, switching tabs only
            // when needed.
            if (tabControl.SelectedIndex != 0)
            {
                tabControl.SelectedIndex = 0;
            }
            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
            {
                readDaiBan();
            }
            else
            {
                readZhiDingDaiBan();
            }
            labelDaiBan.Content = "当前共 " + daiBans.Count.ToString() + " 条待办事宜";
            dataGridDaiBan.ItemsSource = null;
            dataGridDaiBan.ItemsSource = daiBans;
        }

        private void Rbshdb_Click(object sender, RoutedEventArgs e)
        {
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            if (tabControl.SelectedIndex != 0)
            {
                tabControl.SelectedIndex = 0;
            }
            // Only MainClass.softAdmin may approve. Other users get a message and nothing is
            // changed.
            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
            {
                for (int j = 0; j < daiBans.Count; j++)
                {
                    if (daiBans[j].XuanZe)
                    {
                        // Each ticked entry is routed by its DaiBanShiYi text. The outbound
                        // pending-review entries go to shenheDaiBanChuKu, and all other entries go
                        // to shenheDaiBan, keyed by JuTiShiYi.
                        if (daiBans[j].DaiBanShiYi.Equals("出库记录待审核"))
                        {
                            shenheDaiBanChuKu(daiBans[j].JuTiShiYi);
                        }
                        else
                        {
                            shenheDaiBan(daiBans[j].JuTiShiYi);
                        }
                    }
                }
                // The list is reloaded after all approvals, so approved entries drop out of the
                // grid and the count is recalculated.
                if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                {
                    readDaiBan();
                }
                else
                {
                    readZhiDingDaiBan();
                }
                labelDaiBan.Content = "当前共 " + daiBans.Count.ToString() + " 条待办事宜";
                dataGridDaiBan.ItemsSource = null;
                dataGridDaiBan.ItemsSource = daiBans;
            }
            else
            {
                MessageBox.Show("当前用户没有审核权限,请联系管理员");
            }
        }

        private void Rbjjdb_Click(object sender, RoutedEventArgs e)
        {
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            if (tabControl.SelectedIndex != 0)
            {
                tabControl.SelectedIndex = 0;
            }
            // Rejection follows the same admin-only rule and routing as approval, but through the
            // jujue methods.
            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
            {

                for (int j = 0; j < daiBans.Count; j++)
                {
                    if (daiBans[j].XuanZe)
                    {

                        if (daiBans[j].DaiBanShiYi.Equals("出库记录待审核"))
                        {
                            jujueDaiBanChuKu(daiBans[j].JuTiShiYi);
                        }
                        else
                        {
                            jujueDaiBan(daiBans[j].JuTiShiYi);
                        }
                    }
                }
                if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                {
                    readDaiBan();
                }
                else
                {
                    readZhiDingDaiBan();
                }
                labelDaiBan.Content = "当前共 " + daiBans.Count.ToString() + " 条待办事宜";
                dataGridDaiBan.ItemsSource = null;
                dataGridDaiBan.ItemsSource = daiBans;
            }
            else
            {
                MessageBox.Show("当前用户没有审核权限,请联系管理员");
            }
        }

        private void Rbbcrkd_Click(object sender, RoutedEventArgs e)
        {
            // Saves the slip on the form. Every validation failure shows a message and returns
            // before anything is written. Checks that need a field also move focus to it, so the
            // user can correct the first problem found.
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            if (tabControl.SelectedIndex != 1)
            {
                tabControl.SelectedIndex = 1;
            }
            string zdbh = txtDanJuBianHao.Text;
            // The duplicate check uses the untrimmed box text. The value actually saved is
            // trimmed, so a number with surrounding spaces is checked in a different form from the
            // one stored.
            if (readZhangDanHao(zdbh))
            {
                MessageBox.Show("此账单号已存在，无法保存");
                return;
            }
            // The grid count can include lines of a loaded slip in productChaXun. The
            // products.Count check further down catches the case where productAlls itself is
            // empty.
            if (this.dataGridRuKu.Items.Count == 0)
            {
                MessageBox.Show("当前没有任何明细,不能保存入库单");
                return;
            }
            // The required fields are checked in a fixed order: supplier, contact, time,
            // warehouse, number, handler, payable, account and payment method. Only the first
            // empty one is reported.
            if (txtRKGYS.Text.Trim().Equals(""))
            {
                MessageBox.Show("供应商不能为空");
                txtRKGYS.Focus();
                return;
            }
            if (txtRKLXR.Text.Trim().Equals(""))
            {
                MessageBox.Show("联系人不能为空");
                txtRKLXR.Focus();
                return;
            }
            if (txtRuKuRiQi.Text.Trim().Equals(""))
            {
                MessageBox.Show("入库时间不能为空");
                txtRuKuRiQi.Focus();
                return;
            }
            if (txtRKCK.Text.Trim().Equals(""))
            {
                MessageBox.Show("入库仓库不能为空");
                // A missing warehouse moves focus to the btnRKCK button instead of the txtRKCK
                // text box.
                btnRKCK.Focus();
                return;
            }
            if (txtDanJuBianHao.Text.Trim().Equals(""))
            {
                MessageBox.Show("单据编号不能为空");
                txtDanJuBianHao.Focus();
                return;
            }
            if (txtRKJSR.Text.Trim().Equals(""))
            {
                MessageBox.Show("经手人不能为空");
                txtRKJSR.Focus();
                return;
            }
            if (txtRKYF.Text.Trim().Equals(""))
            {
                MessageBox.Show("本次应付不能为空");
                txtRKYF.Focus();
                return;
            }
            if (txtRKFKZH.Text.Trim().Equals(""))
            {
                MessageBox.Show("付款账户不能为空");
                txtRKFKZH.Focus();
                return;
            }
            if (txtRKZFFS.Text.Trim().Equals(""))
            {
                MessageBox.Show("支付方式不能为空");
                txtRKZFFS.Focus();
                return;
            }
            // The slip number saved below is read from txtDanJuBianHao after this call has run.
            readZhangDanBianHao();
            string gongyingshang = txtRKGYS.Text.Trim();
            string lianxiren = txtRKLXR.Text.Trim();
            string rukushijian = txtRuKuRiQi.Text.Trim();
            string danjubianhao = txtDanJuBianHao.Text.Trim();
            string cangkumingcheng = txtRKCK.Text.Trim();
            string jingshouren = txtRKJSR.Text.Trim();
            string benciyingfu = txtRKYF.Text.Trim();
            string fukuanzhanghu = txtRKFKZH.Text.Trim();
            string zhifufangshi = txtRKZFFS.Text.Trim();
            string danjubeizhu = txtRKBZ.Text.Trim();

            List<ProductAll> products = new List<ProductAll>();
            // The header row carries the slip-level fields. Every item field is "0" and the note
            // is empty, so its quantity-based stock column is written as "0".
            ProductAll product = new ProductAll();
            product.GongYingShang = gongyingshang;
            product.LianXiRen = lianxiren;
            product.RuKuShiJian = rukushijian;
            product.CangKuMingCheng = cangkumingcheng;
            product.DanJuBianHao = danjubianhao;
            product.JingShouRen = jingshouren;
            product.BenCiYingFu = benciyingfu;
            product.FuKuanZhangHu = fukuanzhanghu;
            product.ZhiFuFangShi = zhifufangshi;
            product.DanJuBeiZhu = danjubeizhu;
            product.ShangPinMingCheng = "0";
            product.BianHao = "0";
            product.XingZhi = "0";
            product.ShangPinLeiBie = "0";
            product.GuiGe = "0";
            product.DanWei = "0";
            product.ShuLiang = "0";
            product.DanJia = "0";
            product.ZheKouLv = "0";
            product.ShuiLv = "0";
            product.HanShuiJia = "0";
            product.ShuiE = "0";
            product.ZongJinE = "0";
            product.QiTaFeiYong = "0";
            product.TiaoXingMa = "0";
            product.ChuKuDanJia = "0";
            product.BeiZhu = "";
            // DanJuXuHao "0" marks the header. Detail rows get 1..n from the loop below. For
            // example, three lines produce four rows numbered 0, 1, 2 and 3.
            product.DanJuXuHao = "0";
            products.Add(product);
                        
            for (int i = 0; i < productAlls.Count; i++)
            {
                // One line with quantity at most 0 cancels the whole save before any row is
                // written. A non-numeric quantity makes float.Parse throw out of this handler.
                if (float.Parse(productAlls[i].ShuLiang) <= 0)
                {
                    products.Clear();
                    MessageBox.Show("入库数量必须大于0");
                    return;
                }

                // Each detail row repeats all of the header's slip-level fields, so any single row
                // of the slip carries the full header information.
                ProductAll product1 = new ProductAll();
                product1.GongYingShang = gongyingshang;
                product1.LianXiRen = lianxiren;
                product1.RuKuShiJian = rukushijian;
                product1.CangKuMingCheng = cangkumingcheng;
                product1.DanJuBianHao = danjubianhao;
                product1.JingShouRen = jingshouren;
                product1.BenCiYingFu = benciyingfu;
                product1.FuKuanZhangHu = fukuanzhanghu;
                product1.ZhiFuFangShi = zhifufangshi;
                product1.DanJuBeiZhu = danjubeizhu;
                product1.ShangPinMingCheng = productAlls[i].ShangPinMingCheng;
                product1.BianHao = productAlls[i].BianHao;
                product1.XingZhi = productAlls[i].XingZhi;
                product1.ShangPinLeiBie = productAlls[i].ShangPinLeiBie;
                product1.GuiGe = productAlls[i].GuiGe;
                product1.DanWei = productAlls[i].DanWei;
                product1.ShuLiang = productAlls[i].ShuLiang;
                product1.DanJia = productAlls[i].DanJia;
                product1.ZheKouLv = productAlls[i].ZheKouLv;
                product1.ShuiLv = productAlls[i].ShuiLv;
                product1.HanShuiJia = productAlls[i].HanShuiJia;
                product1.ShuiE = productAlls[i].ShuiE;
                product1.ZongJinE = productAlls[i].ZongJinE;
                product1.QiTaFeiYong = productAlls[i].QiTaFeiYong;
                product1.TiaoXingMa = productAlls[i].TiaoXingMa;
                product1.ChuKuDanJia = productAlls[i].ChuKuDanJia;
                product1.BeiZhu = productAlls[i].BeiZhu;
                product1.DanJuXuHao = (i+1).ToString();
                products.Add(product1);
            }
            // Only the header was built, meaning productAlls is empty. This happens, for example,
            // after a lookup left the grid showing productChaXun lines.
            if (products.Count == 1)
            {
                products.Clear();
                MessageBox.Show("当前没有任何明细,不能保存入库单");
                return;
            }
            // The flag starts false. It becomes true only when the loop below inserts every row.
            bool cunzai = false;
            // Each row is inserted by a separate upRuKuDan call on its own connection, all in one
            // transaction. The loop stops at the first false, which upRuKuDan has shown; the rows
            // inserted before it are rolled back, and the method returns without resetting the form.
            using (TransactionScope shiwu = new TransactionScope())
            {
                for (int i = 0; i < products.Count; i++)
                {
                    cunzai = upRuKuDan(products[i]);
                    if (cunzai==false)
                    {
                        break;
                    }
                }
                // Complete is called only when every row was inserted. Leaving the scope without
                // it does not commit the transaction.
                if (cunzai)
                {
                    shiwu.Complete();
                }
            }
            // On failure the form keeps all its fields and lines, so the user can correct the
            // problem and save again.
            if (cunzai == false)
            {
                products.Clear();
                return;
            }
            // After a successful save, the form is reset the same way as in Rbcgrk_Click. The
            // editing controls stay enabled for the next slip.
            products.Clear();
            productAlls.Clear();
            dataGridRuKu.ItemsSource = null;
            txtRKGYS.Text = "";
            txtRKLXR.Text = "";
            txtRuKuRiQi.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            txtRKJSR.Text = MainClass.dengLu.UserName;
            txtRKYF.Text = "";
            
            txtRKFKZH.Text = "";

            txtRKZFFS.Text = "";

            txtRKCK.Text = "";
            txtRKBZ.Text = "";
            rukudayinfou.Visibility = Visibility.Hidden;
            labshenhe.Visibility = Visibility.Hidden;
            // upZhangDanBianHao runs only after the rows were committed. A failed save returns
            // earlier and never reaches it.
            upZhangDanBianHao();
        }

        private void Rbrkcshang_Click(object sender, RoutedEventArgs e)
        {
            // Loads the nearest earlier saved slip with the same prefix. A slip number is a prefix
            // followed by a 4-digit serial.
            if (tabControl.SelectedIndex != 1)
            {
                tabControl.SelectedIndex = 1;
            }
            //链接数据库查询当前值，如果当前值不存在则依次往下进行查询，直到为止
            string xuhaos = string.Empty;
            string zhangdanbianhaos = txtDanJuBianHao.Text;
            int xuhaoint;
            // The last four characters must parse as an int. For "X0012" the serial is 12 and the
            // prefix is "X". For "12" the length check alone fails.
            if (zhangdanbianhaos.Length < 4 || !int.TryParse(zhangdanbianhaos.Substring(zhangdanbianhaos.Length - 4), out xuhaoint))
            {
                MessageBox.Show("单据编号格式不正确");
                return;
            }
            string shijianchuo = zhangdanbianhaos.Substring(0, zhangdanbianhaos.Length - 4);
            xuhaoint = xuhaoint - 1;
            // Serial 0 has no predecessor, so the method reports the first record and stops.
            if (xuhaoint < 0)
            {
                MessageBox.Show("此单据编号为第一条记录");
                return;
            }
            // Scans downward from serial − 1 to 0 and skips numbers that readYongHuZhangDanHao
            // rejects. If none is accepted, the loop ends with no message and the form unchanged.
            for (int i = xuhaoint; i >= 0; i--)
            {
                // The serial is zero-padded back to four digits, for example 7 → "0007", 45 →
                // "0045" and 312 → "0312". Values of 1000 and above are used as they are.
                if (i < 10)
                {
                    xuhaos = "000" + i.ToString();
                }
                else if (i >= 10 && i < 100)
                {
                    xuhaos = "00" + i.ToString();
                }
                else if (i >= 100 && i < 1000)
                {
                    xuhaos = "0" + i.ToString();
                }
                else if (i >= 1000)
                {
                    xuhaos = i.ToString();
                }
                // The first accepted number is loaded and locked read-only, and the scan stops
                // there.
                if (readYongHuZhangDanHao(shijianchuo + xuhaos))
                {
                    chaxunZhangDanHao(shijianchuo + xuhaos);
                    //不允许修改
                    groupBoxRuKuDan.IsEnabled = false;
                    dataGridRuKu.IsEnabled = false;
                    btnAddMingXi.IsEnabled = false;
                    btnShanChuMingXi.IsEnabled = false;
                    btnQingKongMingXi.IsEnabled = false;
                    btnChaXunKuCun.IsEnabled = false;
                    btnChaXunShangPinXiangQing.IsEnabled = false;
                    break;
                }
            }
        }

        private void Rbrkcxia_Click(object sender, RoutedEventArgs e)
        {

            // Loads the next saved slip after the current number. An admin gets the next existing
            // slip. Any other user gets the next one whose handler is themselves, skipping slips
            // of other handlers.
            if (tabControl.SelectedIndex != 1)
            {
                tabControl.SelectedIndex = 1;
            }
            //利用链接节点查询当前值，如果当前值不存在则依次往下进行查询，直到为止
            string xuhaos = string.Empty;
            string zhangdanbianhaos = txtDanJuBianHao.Text;
            //查询确保是下一条
            int xuhaoint;
            if (zhangdanbianhaos.Length < 4 || !int.TryParse(zhangdanbianhaos.Substring(zhangdanbianhaos.Length - 4), out xuhaoint))
            {
                MessageBox.Show("单据编号格式不正确");
                return;
            }
            string shijianchuo = zhangdanbianhaos.Substring(0, zhangdanbianhaos.Length - 4);
            xuhaoint = xuhaoint + 1;
            // The serial can only be negative when the last four characters hold a sign. For
            // example, "-005" parses to -5, and adding 1 gives -4.
            if (xuhaoint < 0)
            {
                MessageBox.Show("此单据编号为第一条记录");
                return;
            }
            // Unlike the backward scan, this loop stops at the first number that does not exist. A
            // gap in the serials therefore ends the search even if later slips exist.
            while (true)
            {
                if (xuhaoint < 10)
                {
                    xuhaos = "000" + xuhaoint.ToString();
                }
                else if (xuhaoint >= 10 && xuhaoint < 100)
                {
                    xuhaos = "00" + xuhaoint.ToString();
                }
                else if (xuhaoint >= 100 && xuhaoint < 1000)
                {
                    xuhaos = "0" + xuhaoint.ToString();
                }
                else if (xuhaoint >= 1000)
                {
                    // The serial can grow past 9999. Serial 10000 becomes a 5-digit suffix, and
                    // the format check on the next click then reads only its last four digits.
                    xuhaos = xuhaoint.ToString();
                }

                // One lookup returns both whether the number exists and its handler. The handler
                // is used below to decide whether a non-admin may open the slip.
                ZhangdanChaXunXia cunzaiFou = readXiaZhangDanHao(shijianchuo + xuhaos);
                if (!cunzaiFou.IsCunzai)
                {
                    break;
                }
                // An admin may open any existing slip, so the first existing number is loaded and
                // locked.
                if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                {
                    chaxunZhangDanHao(shijianchuo + xuhaos);
                    //不允许修改
                    groupBoxRuKuDan.IsEnabled = false;
                    dataGridRuKu.IsEnabled = false;
                    btnAddMingXi.IsEnabled = false;
                    btnShanChuMingXi.IsEnabled = false;
                    btnQingKongMingXi.IsEnabled = false;
                    btnChaXunKuCun.IsEnabled = false;
                    btnChaXunShangPinXiangQing.IsEnabled = false;
                    return;
                }
                // A non-admin may only open slips they handled. For example, from "X0012", if 13
                // belongs to another user and 14 to this user, 14 is loaded.
                if (MainClass.dengLu.UserName.Equals(cunzaiFou.JingShouRen))
                {
                    chaxunZhangDanHao(shijianchuo + xuhaos);
                    //不允许修改
                    groupBoxRuKuDan.IsEnabled = false;
                    dataGridRuKu.IsEnabled = false;
                    btnAddMingXi.IsEnabled = false;
                    btnShanChuMingXi.IsEnabled = false;
                    btnQingKongMingXi.IsEnabled = false;
                    btnChaXunKuCun.IsEnabled = false;
                    btnChaXunShangPinXiangQing.IsEnabled = false;
                    return;
                }
                //继续往下循环
                xuhaoint = xuhaoint + 1;
            }
            // Shows the first missing number. From "X0012" with no serial 13 saved, the message
            // names "X0013".
            MessageBox.Show(shijianchuo + xuhaos + "单据号不存在，无法查询");
        }

        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the content tabs in step with the ribbon tabs: ribbon 0, 1 and 2 map to the
            // same tab indices, and ribbon 4 maps to tab 3. Ribbon tab 3 and any other index leave
            // tabControl as it is.
            switch (this.ribbon.SelectedIndex)
            {
                case 0:
                    if (tabControl.SelectedIndex != 0)
                    {
                        tabControl.SelectedIndex = 0;
                    }
                    break;
                case 1:
                    if (tabControl.SelectedIndex != 1)
                    {
                        tabControl.SelectedIndex = 1;
                    }
                    break;
                case 2:
                    if (tabControl.SelectedIndex != 2)
                    {
                        tabControl.SelectedIndex = 2;
                    }
                    break;
                case 4:
                    if (tabControl.SelectedIndex != 3)
                    {
                        tabControl.SelectedIndex = 3;
                    }
                    break;
            }
        }

        private void Cxrkcx_Click(object sender, RoutedEventArgs e)
        {
            // Opens the query dialog modally. Nothing on this form is reloaded after it closes.
            ChaXunGuanLi chaXunGuanLi = new ChaXunGuanLi("账单查询");
            chaXunGuanLi.ShowDialog();
        }

        private void Ckkhth_Click(object sender, RoutedEventArgs e)
        {
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            // Switches to the outbound page before opening the return-management dialog.
            if (tabControl.SelectedIndex != 2)
            {
                tabControl.SelectedIndex = 2;
            }
            ChuKuChaXunGuanLi chuKuChaXunGuanLi = new ChuKuChaXunGuanLi("出库退货管理");
            chuKuChaXunGuanLi.ShowDialog();
            // ShowDialog blocks, so the outbound slip number is read again only after the dialog
            // closes.
            readZhangDanBianHaoChuKu();
        }

        //采购退货：退货单占用入库单号，关闭后重新读取入库单号
        private void Rkth_Click(object sender, RoutedEventArgs e)
        {
            if (MainClass.jieZhuanFou)
            {
                MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            if (tabControl.SelectedIndex != 1)
            {
                tabControl.SelectedIndex = 1;
            }
            ChaXunGuanLi chaXunGuanLi = new ChaXunGuanLi("采购退货");
            chaXunGuanLi.ShowDialog();
            readZhangDanBianHao();
        }

        private void BtnShanChuMingXi_Click(object sender, RoutedEventArgs e)
        {
            // Deleting a line needs both a non-empty grid and a selected row. Either check alone
            // shows the same message.
            if(this.dataGridRuKu.Items.Count == 0)
            {
                MessageBox.Show("当前没有选中记录，无法进行删除操作");
                return;
            }

            if (this.dataGridRuKu.SelectedIndex == -1)
            {
                MessageBox.Show("当前没有选中记录，无法进行删除操作");
                return;
            }
            // The grid's selected index is used as an index into productAlls. This holds while the
            // grid is bound to productAlls. After a lookup, the grid shows productChaXun, but the
            // delete button is disabled then.
            productAlls.RemoveAt(this.dataGridRuKu.SelectedIndex);
            //对序号重新排序
            for (int i = 0; i < productAlls.Count; i++)
            {
                // Line numbers are rewritten as 1..n so they stay consecutive after the removal.
                productAlls[i].XuHao = (i+1).ToString();
            }
            dataGridRuKu.ItemsSource = null;
            dataGridRuKu.ItemsSource = productAlls;
            //重新统计应付金额
            float benciyingfu = 0;
            for (int i = 0; i < productAlls.Count; i++)
            {
                // The payable is recomputed as the sum of every remaining line's ZongJinE, so it
                // always reflects the grid contents.
                benciyingfu = benciyingfu + float.Parse(productAlls[i].ZongJinE);
            }
            txtRKYF.Text = benciyingfu.ToString("F" + MainClass.jiaGeWeiShu);
        }

        private void BtnQingKongMingXi_Click(object sender, RoutedEventArgs e)
        {
            // Clears every line and rebinds the empty list. The payable is then set to empty text
            // rather than 0, and Rbbcrkd_Click refuses to save with an empty payable.
            productAlls.Clear();
            dataGridRuKu.ItemsSource = null;
            dataGridRuKu.ItemsSource = productAlls;
            //重新统计应付金额
            txtRKYF.Text = "";
        }
    }
}
