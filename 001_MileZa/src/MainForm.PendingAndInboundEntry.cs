/*
 * Runs the inbound-entry page and the pending-approval tab of the main window, along with a few
 * system-setting buttons. The approve and reject methods each open their own PostgreSQL connection
 * and write a shenhe flag for one document number into the inbound or outbound table named in
 * MainClass. Detail rows live in productAlls, which is bound to dataGridRuKu. The cell TextChanged
 * handlers check input against the decimal places held in MainClass and store it on the selected
 * row; the quantity, price, discount, tax and fee handlers then call upJiSuan to recompute that
 * row. editQian holds the last accepted cell value so rejected input can be put back, and
 * CellEditEnding rebinds the grid and totals the lines. Picker dialogs hand their choice back
 * through static MainClass fields, which the handlers read and mostly clear afterwards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;

using System.Text.RegularExpressions;

using System.Windows.Interop;
using System.Data.SqlClient;


using System.Windows.Controls.Ribbon;
using System.Net.NetworkInformation;
using Window = System.Windows.Window;
using Label = System.Windows.Controls.Label;
using ListBox = System.Windows.Controls.ListBox;
using Npgsql;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HSSF.Util;
using NPOI.XSSF.UserModel;
using NPOI.XSSF.Util;

using NPOI.SS.Util;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
namespace MileZa
{
    /// <summary>
    /// MainForm.xaml 的交互逻辑
    /// </summary>
    public partial class MainForm : Window
    {
        #region 全选与反选
        private void ckbSelectedAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears the XuanZe flag on every pending item. Setting ItemsSource to null and back
            // makes the grid rebuild its rows, so the cleared boxes appear.
            for (int i = 0; i < daiBans.Count; i++)
            {
                daiBans[i].XuanZe = false;
            }
            dataGridDaiBan.ItemsSource = null;
            dataGridDaiBan.ItemsSource = daiBans;
        }
        //全选事件
        private void CkbSelectedAll_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region 代办事宜

        private void BtnDaiBanShiYi_Click(object sender, RoutedEventArgs e)
        {
        }
        private void BtnSXDBSY_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnPLSXDBSY_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 审核代办事宜
        /// </summary>
        public void shenheDaiBan(string danjubianhao)
        {
            // Sets shenhe to '1' on every row of the inbound table whose danjubianhao equals the
            // argument. The number is passed as a parameter, while the table name comes from
            // MainClass.softRuKuTable. Any exception from opening the connection or running the
            // statement is caught and dropped, so the caller gets no sign of whether a row
            // changed.
            try
            {
                using (Npgsql.NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string zhi = "update " + MainClass.softRuKuTable + " set shenhe = '1' where danjubianhao = @danjubianhao;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(zhi, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            // ExecuteReader runs the UPDATE. The reader has no rows and is
                            // disposed at once.
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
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
        /// 审核代办事宜出库
        /// </summary>
        public void shenheDaiBanChuKu(string danjubianhao)
        {
            // Works like shenheDaiBan but on the outbound table softChuKuTable, so a number that
            // exists only in the inbound table is not touched here.
            try
            {
                using (Npgsql.NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string zhi = "update " + MainClass.softChuKuTable + " set shenhe = '1' where danjubianhao = @danjubianhao;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(zhi, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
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

        private void BtnPLJJDBSY_Click(object sender, RoutedEventArgs e)
        {
        }
        public void jujueDaiBan(string danjubianhao)
        {
            // Writes shenhe '2' on matching inbound rows, where the approval methods write '1'.
            // Errors are dropped in the same way as in those methods.
            try
            {
                using (Npgsql.NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string zhi = "update " + MainClass.softRuKuTable + " set shenhe = '2' where danjubianhao = @danjubianhao;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(zhi, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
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
        /// 拒绝代办出库
        /// </summary>
        /// <param name="danjubianhao"></param>
        public void jujueDaiBanChuKu(string danjubianhao)
        {
            // Outbound counterpart of jujueDaiBan: sets shenhe '2' in softChuKuTable for the given
            // document number and ignores any failure.
            try
            {
                using (Npgsql.NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string zhi = "update " + MainClass.softChuKuTable + " set shenhe = '2' where danjubianhao = @danjubianhao;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(zhi, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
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
        #endregion

        #region  日期选择
        private void Datepicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Joins the calendar's date text with the current hour and minute, then parses the
            // result and writes it back as yyyy/MM/dd HH:mm. For example, picking a day at 9:05
            // gives that day at 09:05, with the zero padding added by the format.
            txtRuKuRiQi.Text =
                Convert.ToDateTime(datepicker.Text + " " + (DateTime.Now.Hour.ToString()) + ":" + (DateTime.Now.Minute.ToString())).ToString("yyyy/MM/dd HH:mm");
        }

        private void TxtRuKuRiQi_TextChanged(object sender, TextChangedEventArgs e)
        {
            DateTime dt;
            // Rejects only text that DateTime.TryParse cannot read; valid text stays as typed. The
            // replacement written on failure parses itself, so the TextChanged it raises passes
            // without a second message.
            if (DateTime.TryParse(txtRuKuRiQi.Text.Trim(), out dt))
            {
            }
            else
            {
                System.Windows.MessageBox.Show("日期格式不正确");
                txtRuKuRiQi.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            }
        }
        #endregion
        #region 供货商连系人选择
        private void BtnGHS_Click(object sender, RoutedEventArgs e)
        {
            // GongHuoLianXi returns its pick through MainClass.proudctGHS rather than a return
            // value. The field is cleared after a confirmed dialog so that a later open does not
            // reuse the old supplier.
            GongHuoLianXi gg = new GongHuoLianXi();
            if (gg.ShowDialog() == true)
            {
                if (MainClass.proudctGHS != null)
                {
                    txtRKGYS.Text = MainClass.proudctGHS.GongYingShangMingCheng;
                    txtRKLXR.Text = MainClass.proudctGHS.LianXiRen;
                }
                MainClass.proudctGHS = null;
            }
        }

        private void BtnRKLXR_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same steps as BtnGHS_Click, so the contact button also fills both the
            // supplier box and the contact box.
            GongHuoLianXi gg = new GongHuoLianXi();
            if (gg.ShowDialog() == true)
            {
                if (MainClass.proudctGHS != null)
                {
                    txtRKGYS.Text = MainClass.proudctGHS.GongYingShangMingCheng;
                    txtRKLXR.Text = MainClass.proudctGHS.LianXiRen;
                }
                MainClass.proudctGHS = null;
            }
        }
        #endregion
        #region 系统设置位数 - 更新数量小数位、价格小数位
        public void gengxinSetweishu(string shuliang, string jiage)
        {
            try
            {
                using (Npgsql.NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // The UPDATE has no WHERE clause, so both decimal-place columns are written on
                    // every settings row, including the separate inbound and outbound rows used
                    // for the number prefixes. The values are stored as the strings passed in.
                    string zhi = "UPDATE " + MainClass.softSystemSet + " set shuliangxiaoshuweishu=@shuliang,jiagexiaoshuweishu=@jiage;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(zhi, conn))
                        {
                            cmd.Parameters.AddWithValue("@shuliang", shuliang);
                            cmd.Parameters.AddWithValue("@jiage", jiage);
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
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
        private void BtnXGXSWS_Click(object sender, RoutedEventArgs e)
        {
            // An empty box falls back to 1 decimal for quantities and 2 for prices before saving.
            string shuliangweishu = "1";
            if (txtShuLiangWeiShu.Text.Trim().Equals(""))
            {
                shuliangweishu = "1";
            }
            else
            {
                shuliangweishu = txtShuLiangWeiShu.Text.Trim();
            }
            string jiageweishu = "2";
            if (txtJiaGeWeiShu.Text.Trim().Equals(""))
            {
                jiageweishu = "2";
            }
            else
            {
                jiageweishu = txtJiaGeWeiShu.Text.Trim();
            }
            // The order matters. The database is written first, systemset() then rereads the
            // settings, and only after that are the MainClass fields set from the boxes. The
            // regexes and format strings that read those fields then use the new widths on the
            // next edit.
            gengxinSetweishu(shuliangweishu, jiageweishu);
            //重新读取设置文件
            systemset();
            MainClass.shuLiangWeiShu = txtShuLiangWeiShu.Text.Trim();
            MainClass.jiaGeWeiShu = txtJiaGeWeiShu.Text.Trim();
            MainClass.gengxinrizhi("", "修改小数位数" + shuliangweishu + " " + jiageweishu);
        }
        #endregion
        #region 系统设置 - 单号前缀与格式（入库单号为设置第1行，出库单号为第2行）
        private void BtnSZQZ_Click(object sender, RoutedEventArgs e)
        {
            // Both prefix buttons use this handler. btnSZQZ selects the inbound controls and
            // settings row id 1; any other sender selects the outbound controls and row id 2.
            bool ruku = sender == btnSZQZ;
            string qianzhui = ruku ? txtQZ.Text.Trim() : txtCKQZ.Text.Trim();
            string geshi = ruku ? cboxZHGS.Text : cboxCKBHGS.Text;
            if (geshi.Equals(""))
            {
                MessageBox.Show("请选择单号格式");
                return;
            }
            // 中缀换成新格式下的当前日期，后缀接着原来的编号，已用过的单号不会重复
            string zhongzhui = DateTime.Now.ToString(geshi.Contains("年月日") ? "yyyyMMdd" : geshi.Contains("年月") ? "yyyyMM" : "yyyy");
            // This connection has no try block, unlike the other writes in this file, so a
            // database error propagates out of the click handler.
            using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand("UPDATE " + MainClass.softSystemSet + " set qianzhui=@qianzhui,zhangdanbianhaogeshi=@geshi,zhongzhui=@zhongzhui where id=@id;", conn))
                {
                    cmd.Parameters.AddWithValue("@qianzhui", qianzhui);
                    cmd.Parameters.AddWithValue("@geshi", geshi);
                    cmd.Parameters.AddWithValue("@zhongzhui", zhongzhui);
                    cmd.Parameters.AddWithValue("@id", ruku ? 1 : 2);
                    cmd.ExecuteNonQuery();
                }
            }
            //重新读取设置和单号
            systemset();
            // Runs after systemset so that the outbound number is rebuilt from the prefix, format
            // and middle part just saved.
            readZhangDanBianHaoChuKu();
            MainClass.gengxinrizhi("", "修改单号前缀和格式" + qianzhui + " " + geshi);
        }
        #endregion
        #region  位数设置小数位数
        private void TxtShuLiangWeiShu_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The pattern accepts any run of digits, including 0. Other text resets the box to 1,
            // shows a message and selects the digit so the next keystroke replaces it.
            Regex regex = new Regex("^[0-9]\\d*$");//判断输入格式是否符合规则  
            if (!regex.IsMatch(txtShuLiangWeiShu.Text.Trim()))
            {
                txtShuLiangWeiShu.Text = "1";
                System.Windows.MessageBox.Show("只能输入大于0的整数");
                txtShuLiangWeiShu.Select(0, 1);
            }
        }
        private void TxtJiaGeWeiShu_TextChanged(object sender, TextChangedEventArgs e)
        {
            Regex regex = new Regex("^[0-9]\\d*$");//判断输入格式是否符合规则  
            // Same check as the quantity box, but rejected text resets the box to 2, the default
            // price precision.
            if (!regex.IsMatch(txtJiaGeWeiShu.Text.Trim()))
            {
                txtJiaGeWeiShu.Text = "2";
                System.Windows.MessageBox.Show("只能输入大于0的整数");
                txtJiaGeWeiShu.Select(0, 1);
            }
        }
        #endregion
        #region 仓库选择
        private void BtnRKCK_Click(object sender, RoutedEventArgs e)
        {
            // CangKuGuanLi returns the chosen warehouse name in MainClass.cangKuMingCheng. The box
            // is left unchanged if the dialog is cancelled.
            CangKuGuanLi gg = new CangKuGuanLi();
            if (gg.ShowDialog() == true)
            {
                txtRKCK.Text = MainClass.cangKuMingCheng;
                MainClass.proudctGHS = null;
            }
        }

        #endregion
        #region  付款账户
        private void BtnRKFKZH_Click(object sender, RoutedEventArgs e)
        {
            // On confirm, the chosen account comes back in MainClass.ziJinZhangHao. Both branches
            // reset that field to an empty string so the next dialog starts empty.
            FuKuanZhangHu ff = new FuKuanZhangHu();
            if (ff.ShowDialog() == true)
            {
                txtRKFKZH.Text = MainClass.ziJinZhangHao;
                MainClass.ziJinZhangHao = "";
            }
            else
            {
                txtRKFKZH.Text = "";//防止加完账户后直接关闭了，导致账户太靠前。
                MainClass.ziJinZhangHao = "";
            }
        }
        #endregion
        #region 支付方式
        private void BtnRKZFFS_Click(object sender, RoutedEventArgs e)
        {
            // Works like the payment-account handler. The method text comes back through
            // MainClass.zhiFuFangShi, and a cancelled dialog clears both the box and the field.
            ZhiFuFangShi gg = new ZhiFuFangShi();
            if (gg.ShowDialog() == true)
            {
                txtRKZFFS.Text = MainClass.zhiFuFangShi;
                MainClass.zhiFuFangShi = "";
            }
            else
            {
                //防止加完支付方式后直接关闭了，导致账户太靠前。
                txtRKZFFS.Text = "";
                MainClass.zhiFuFangShi = "";
            }
        }
        #endregion
        #region 打印
        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
        }


        #endregion
        #region  明细商品管理 
        private void BtnAddMingXi_Click(object sender, RoutedEventArgs e)
        {
            // ShangPinGuanLi(1) fills parallel lists in MainClass, with one entry per picked
            // product at the same index in every list. That is why each list is read with the same
            // i.
            ShangPinGuanLi ff = new ShangPinGuanLi(1);
            if (ff.ShowDialog() == true)
            {
                // Serial numbers continue from the current row count. For example, with 3 rows
                // already in the grid and 2 products picked, the new rows get 4 and 5.
                int xuhao = (dataGridRuKu.Items.Count) + 1;
                for (int i = 0; i < MainClass.proudctShangPinMingM.Count; i++)
                {
                    // New rows start with quantity 0, discount 100, tax rate 0 and all amounts 0.
                    // The product's outbound price fills the unit price, the tax-inclusive price
                    // and the outbound price.
                    ProductAll p = new ProductAll
                    {
                        ShangPinMingCheng = MainClass.proudctShangPinMingM[i],
                        XuHao = xuhao.ToString(),
                        BianHao = MainClass.proudctBianHaoM[i],
                        XingZhi = MainClass.proudctXingZhiM[i],
                        ShangPinLeiBie = MainClass.proudctShangPinLeiBieM[i],
                        GuiGe = MainClass.proudctGuiGeM[i],
                        DanWei = MainClass.proudctDanWeiM[i],
                        ShuLiang = "0",
                        DanJia = MainClass.proudctChuKuJiaM[i],
                        ZheKouLv = "100",
                        ShuiLv = "0",
                        HanShuiJia = MainClass.proudctChuKuJiaM[i],
                        ShuiE = "0",
                        ZongJinE = "0",
                        QiTaFeiYong = "0",
                        TiaoXingMa = MainClass.proudctTiaoXingMaM[i],
                        ChuKuDanJia = MainClass.proudctChuKuJiaM[i],
                        BeiZhu = MainClass.proudctBeiZhuM[i],

                    };
                    productAlls.Add(p);
                    xuhao = xuhao + 1;
                }
                // Rebinding makes the grid show the rows just added to productAlls.
                dataGridRuKu.ItemsSource = null;
                dataGridRuKu.ItemsSource = productAlls;
            }
        }
        public void upJiSuan(int jutixiang, int i, string zhi)
        {
            // Recomputes row i of productAlls after field jutixiang changed to zhi: 1 is quantity,
            // 2 unit price, 3 discount, 4 tax rate, 5 tax-inclusive price and 6 other fees.
            // Results are stored as N-format strings with MainClass.jiaGeWeiShu decimals. Later
            // steps parse those strings again, so the total uses the rounded tax. A field that
            // float.Parse cannot read throws out to the calling handler's catch.
            switch (jutixiang)
            {
                // Example with 2 price decimals: unit price 10, discount 90, tax rate 13, other
                // fees 5 and a new quantity of 2. This gives a tax-inclusive price of 11.30, tax
                // of 0.9×0.13×10×2 = 2.34 and a total of 0.9×10×2 + 2.34 + 5 = 25.34.
                case 1://数量
                    string geshi1 = "{0:N" + MainClass.jiaGeWeiShu + "}";
                    //数量相关计算
                    float shuliang1 = float.Parse(zhi);
                    // Discount and tax rate are stored as whole percentages, so a discount of 90
                    // becomes the factor 0.9.
                    float liang1 = float.Parse(productAlls[i].ZheKouLv) * 0.01f;//折扣率
                    float shuilv1 = float.Parse(productAlls[i].ShuiLv) * 0.01f;//税率
                    //含税价
                    productAlls[i].HanShuiJia = (string.Format(geshi1, ((1 + shuilv1) * float.Parse(productAlls[i].DanJia))));
                    //税额
                    float shuie1 = liang1 * shuilv1 * float.Parse(productAlls[i].DanJia) * shuliang1;
                    productAlls[i].ShuiE = string.Format(geshi1, shuie1);
                    //总金额
                    float qita1 = float.Parse(productAlls[i].QiTaFeiYong);
                    // The total is the discounted net amount plus the tax just stored (read back
                    // after rounding) plus other fees.
                    float zongjine1 = liang1 * float.Parse(productAlls[i].DanJia) * shuliang1 + float.Parse(productAlls[i].ShuiE) + qita1;
                    productAlls[i].ZongJinE = string.Format(geshi1, zongjine1);

                    break;
                case 2://单价
                    string geshi2 = "{0:N" + MainClass.jiaGeWeiShu + "}";
                    //单价计算
                    float danjia2 = float.Parse(zhi);
                    float liang2 = float.Parse(productAlls[i].ZheKouLv) * 0.01f;//折扣率
                    float shuilv2 = float.Parse(productAlls[i].ShuiLv) * 0.01f;//税率
                    float shuliang2 = float.Parse(productAlls[i].ShuLiang);
                    //含税价
                    productAlls[i].HanShuiJia = (string.Format(geshi2, danjia2 * (1 + shuilv2)));
                    //税额
                    float shuie2 = liang2 * shuilv2 * danjia2 * shuliang2;
                    productAlls[i].ShuiE = string.Format(geshi2, shuie2);
                    //总金额
                    float qita2 = float.Parse(productAlls[i].QiTaFeiYong);
                    float zongjine2 = liang2 * float.Parse(productAlls[i].DanJia) * shuliang2 + float.Parse(productAlls[i].ShuiE) + qita2;
                    productAlls[i].ZongJinE = string.Format(geshi2, zongjine2);

                    break;
                case 3://折扣
                    string geshi3 = "{0:N" + MainClass.jiaGeWeiShu + "}";
                    float danjia3 = float.Parse(productAlls[i].DanJia);
                    // A discount change alters the tax and the total but not the tax-inclusive
                    // price, which depends only on the unit price and the tax rate.
                    float liang3 = float.Parse(zhi) * 0.01f;
                    float shuilv3 = float.Parse(productAlls[i].ShuiLv) * 0.01f;//税率
                    float shuliang3 = float.Parse(productAlls[i].ShuLiang);

                    //含税价
                    productAlls[i].HanShuiJia = (string.Format(geshi3, danjia3 * (1 + shuilv3)));
                    //税额
                    float shuie3 = liang3 * shuilv3 * danjia3 * shuliang3;
                    productAlls[i].ShuiE = string.Format(geshi3, shuie3);
                    //总金额
                    float qita3 = float.Parse(productAlls[i].QiTaFeiYong);
                    float zongjine3 = liang3 * float.Parse(productAlls[i].DanJia) * shuliang3 + float.Parse(productAlls[i].ShuiE) + qita3;
                    productAlls[i].ZongJinE = string.Format(geshi3, zongjine3);

                    break;
                case 4://税率
                    string geshi4 = "{0:N" + MainClass.jiaGeWeiShu + "}";
                    float danjia4 = float.Parse(productAlls[i].DanJia);
                    float liang4 = float.Parse(productAlls[i].ZheKouLv) * 0.01f;//折扣率
                    // Example: unit price 10, discount 100, quantity 3 and a new rate of 6 give a
                    // tax-inclusive price of 10.60, tax of 1.80 and, with no other fees, a total
                    // of 31.80.
                    float shuilv4 = float.Parse(zhi) * 0.01f;//税率
                    float shuliang4 = float.Parse(productAlls[i].ShuLiang);
                    //含税价
                    productAlls[i].HanShuiJia = (string.Format(geshi4, danjia4 * (1 + shuilv4)));
                    //税额
                    float shuie4 = liang4 * shuilv4 * danjia4 * shuliang4;
                    productAlls[i].ShuiE = string.Format(geshi4, shuie4);
                    //总金额
                    float qita4 = float.Parse(productAlls[i].QiTaFeiYong);
                    float zongjine4 = liang4 * float.Parse(productAlls[i].DanJia) * shuliang4 + float.Parse(productAlls[i].ShuiE) + qita4;
                    productAlls[i].ZongJinE = string.Format(geshi4, zongjine4);

                    break;

                case 5://含税单价
                    string geshi5 = "{0:N" + MainClass.jiaGeWeiShu + "}";
                    // Example: a tax-inclusive price of 11.3 at rate 13 gives a unit price of
                    // 10.00. With discount 100 and quantity 2, the tax is 2.60 and the total is
                    // 22.60 plus other fees.
                    float hanshuidanjia5 = float.Parse(zhi);
                    float liang5 = float.Parse(productAlls[i].ZheKouLv) * 0.01f;//折扣率
                    float shuilv5 = float.Parse(productAlls[i].ShuiLv) * 0.01f;//税率
                    // The net price is the tax-inclusive price divided by (1 + rate), and the tax
                    // below uses the net price, as in the other cases. HanShuiJia itself stays as
                    // the caller stored it.
                    float danjia5 = hanshuidanjia5 / (1 + shuilv5);
                    productAlls[i].DanJia = string.Format(geshi5, danjia5);
                    float shuliang5 = float.Parse(productAlls[i].ShuLiang);
                    float shuie5 = danjia5 * liang5 * shuilv5 * shuliang5;
                    productAlls[i].ShuiE = string.Format(geshi5, shuie5);
                    float qita5 = float.Parse(productAlls[i].QiTaFeiYong);
                    float zongjine5 = liang5 * float.Parse(productAlls[i].DanJia) * shuliang5 + float.Parse(productAlls[i].ShuiE) + qita5;
                    productAlls[i].ZongJinE = string.Format(geshi5, zongjine5);
                    break;

                case 6://其他费用
                    // Only the total changes, and the tax is read as stored. Example: discount 90,
                    // price 10, quantity 2, tax 2.34 and a new fee of 5 give 25.34.
                    float qita6 = float.Parse(zhi);
                    //总金额
                    string geshi6 = "{0:N" + MainClass.jiaGeWeiShu + "}";
                    float shuliang6 = float.Parse(productAlls[i].ShuLiang);
                    float zongjine6 =
                        float.Parse(productAlls[i].ZheKouLv) * 0.01f *
                        float.Parse(productAlls[i].DanJia) * shuliang6 +
                        float.Parse(productAlls[i].ShuiE) + qita6;
                    productAlls[i].ZongJinE = string.Format(geshi6, zongjine6);

                    break;

            }
        }
        /// <summary>
        /// 数量修改
        /// </summary>
        private void ShuLiangChanged(object sender, TextChangedEventArgs e)
        {

            // Empty text is ignored so the user can clear the cell and type again. The pattern
            // allows digits with up to MainClass.shuLiangWeiShu decimals, and also a trailing dot
            // with no decimals yet.
            string chuangkou = ((TextBox)sender).Text.Trim();
            if (chuangkou.Equals(""))
            { return; }
            try
            {
                Regex regex = new Regex("^[0-9]+(\\.[0-9]{0," + MainClass.shuLiangWeiShu + "})?$");//判断输入格式是否符合规则  
                if (regex.IsMatch(chuangkou))
                {
                    if (chuangkou.Equals("0"))
                    {
                        productAlls[dataGridRuKu.SelectedIndex].ShuLiang = "0"; editQian = "0";

                    }
                    else
                    {
                        // A value that does not end in a dot is set to exactly shuLiangWeiShu
                        // decimals and stored. The box text is not rewritten, so typing continues
                        // without interruption.
                        if (!(chuangkou.Substring(chuangkou.Length - 1, 1).Equals(".")))
                        {
                            string ok = float.Parse(chuangkou).ToString("F" + MainClass.shuLiangWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].ShuLiang = ok;
                            editQian = ok;
                        }
                        else
                        {
                            // Text ending in a dot is padded, written back to the box, and its
                            // decimals are selected so the next digits replace them. Example with
                            // 2 decimals: typing 12. becomes 12.00 with 00 selected. Writing Text
                            // raises this handler again with 12.00, which then takes the branch
                            // above.
                            string ok = float.Parse(chuangkou.Substring(0, chuangkou.Length - 1)).ToString("F" + MainClass.shuLiangWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].ShuLiang = ok;
                            int ll = ok.IndexOf(".", 0);
                            if (ll != -1)
                            {
                                ((TextBox)sender).Text = ok;
                                ((TextBox)sender).Select(ll + 1, int.Parse(MainClass.shuLiangWeiShu));
                                editQian = ok;
                            }
                        }
                    }
                    // SelectedIndex identifies the row being edited. With no selection it is -1,
                    // the indexer throws, and the catch below drops the change.
                    upJiSuan(1, dataGridRuKu.SelectedIndex, productAlls[dataGridRuKu.SelectedIndex].ShuLiang);
                }
                else
                {
                    // Rejected input puts back editQian, which is either the last accepted value
                    // or the cell text captured when editing began, and selects it for
                    // replacement.
                    System.Windows.MessageBox.Show("输入格式不符合数量类格式\n大于0的整数或小数\n小数位数:" + MainClass.shuLiangWeiShu + "位");
                    ((TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((TextBox)sender).Select(0, editQian.Length);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 单价修改
        /// </summary>
        private void DanJiaChanged(object sender, TextChangedEventArgs e)
        {

            string chuangkou = ((TextBox)sender).Text.Trim();
            if (chuangkou.Equals(""))
            { return; }
            try
            {
                // Price patterns also accept comma-grouped thousands such as 1,234.5, which
                // matches the N format that upJiSuan writes back. float.Parse reads the commas as
                // group separators.
                Regex regex = new Regex("^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");//判断输入格式是否符合规则  
                if (regex.IsMatch(chuangkou))
                {
                    if (chuangkou.Equals("0"))
                    {
                        productAlls[dataGridRuKu.SelectedIndex].DanJia = "0"; editQian = "0";

                    }
                    else
                    {
                        if (!(chuangkou.Substring(chuangkou.Length - 1, 1).Equals(".")))
                        {
                            string ok = float.Parse(chuangkou).ToString("F" + MainClass.jiaGeWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].DanJia = ok;
                            editQian = ok;
                        }
                        else
                        {
                            string ok = float.Parse(chuangkou.Substring(0, chuangkou.Length - 1)).ToString("F" + MainClass.jiaGeWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].DanJia = ok;
                            int ll = ok.IndexOf(".", 0);
                            if (ll != -1)
                            {
                                ((TextBox)sender).Text = ok;
                                ((TextBox)sender).Select(ll + 1, int.Parse(MainClass.jiaGeWeiShu));
                                editQian = ok;
                            }
                        }
                    }
                    // Case 2 recomputes the tax-inclusive price, the tax and the total from the
                    // new unit price.
                    upJiSuan(2, dataGridRuKu.SelectedIndex, productAlls[dataGridRuKu.SelectedIndex].DanJia);
                }
                else
                {
                    System.Windows.MessageBox.Show("输入格式不符合价格类格式\n大于等于0的整数或小数\n小数位数:" + MainClass.jiaGeWeiShu + "位");
                    ((TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((TextBox)sender).Select(0, editQian.Length);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 折扣修改
        /// </summary>
        private void ZheKouChanged(object sender, TextChangedEventArgs e)
        {

            string chuangkou = ((TextBox)sender).Text.Trim();
            if (chuangkou.Equals(""))
            {
                // Empty text resets the discount to 100 on the row and in editQian. Empty text
                // then fails the pattern below, so the message appears and the box is refilled
                // with 100.
                productAlls[dataGridRuKu.SelectedIndex].ZheKouLv = "100"; editQian = "100";
                ((TextBox)sender).Select(0, 3);
            }
            try
            {
                // Accepts one to three digits. Values above 100 are capped at 100 and the box is
                // rewritten; for example, typing 150 stores 100.
                Regex regex = new Regex(@"^\d{1,3}$");//判断输入格式是否符合规则  
                if (regex.IsMatch(chuangkou))
                {
                    if (int.Parse(chuangkou) > 100)
                    {
                        productAlls[dataGridRuKu.SelectedIndex].ZheKouLv = "100"; editQian = "100";
                        ((TextBox)sender).Text = "100";
                        ((TextBox)sender).Select(0, chuangkou.Length);
                    }
                    else
                    {
                        productAlls[dataGridRuKu.SelectedIndex].ZheKouLv = chuangkou;
                        editQian = chuangkou;
                    }
                    upJiSuan(3, dataGridRuKu.SelectedIndex, productAlls[dataGridRuKu.SelectedIndex].ZheKouLv);
                }
                else
                {
                    // Rejected text puts back editQian and places the caret at its end instead of
                    // selecting it.
                    System.Windows.MessageBox.Show("折扣率格式:0-100的整数");
                    ((TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((TextBox)sender).SelectionStart = editQian.Length;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 税率修改
        /// </summary>
        private void ShuiLvChanged(object sender, TextChangedEventArgs e)
        {

            string chuangkou = ((TextBox)sender).Text.Trim();
            if (chuangkou.Equals(""))
            { return; }
            try
            {
                Regex regex = new Regex(@"^\d{1,3}$");//判断输入格式是否符合规则  
                if (regex.IsMatch(chuangkou))
                {
                    // A rate of 100 or more is stored as 100; lower values are kept as typed. Case
                    // 4 of upJiSuan then recomputes the row.
                    if (int.Parse(chuangkou) >= 100)
                    {
                        productAlls[dataGridRuKu.SelectedIndex].ShuiLv = "100"; editQian = "100";
                        ((TextBox)sender).Text = "100";
                        ((TextBox)sender).Select(0, chuangkou.Length);
                    }
                    else
                    {
                        productAlls[dataGridRuKu.SelectedIndex].ShuiLv = chuangkou;
                        editQian = chuangkou;
                    }
                    upJiSuan(4, dataGridRuKu.SelectedIndex, productAlls[dataGridRuKu.SelectedIndex].ShuiLv);
                }
                else
                {
                    System.Windows.MessageBox.Show("税率格式:0-100的整数");
                    ((TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((TextBox)sender).SelectionStart = editQian.Length;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 含税价修改
        /// </summary>
        private void HanShuiJiaChanged(object sender, TextChangedEventArgs e)
        {

            string chuangkou = ((TextBox)sender).Text.Trim();
            if (chuangkou.Equals(""))
            { return; }
            try
            {
                // After the tax-inclusive price is stored, case 5 derives the unit price from it,
                // so editing this column also changes DanJia.
                Regex regex = new Regex("^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");//判断输入格式是否符合规则  
                if (regex.IsMatch(chuangkou))
                {
                    if (chuangkou.Equals("0"))
                    {
                        productAlls[dataGridRuKu.SelectedIndex].HanShuiJia = "0"; editQian = "0";

                    }
                    else
                    {
                        if (!(chuangkou.Substring(chuangkou.Length - 1, 1).Equals(".")))
                        {
                            string ok = float.Parse(chuangkou).ToString("F" + MainClass.jiaGeWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].HanShuiJia = ok;
                            editQian = ok;
                        }
                        else
                        {
                            string ok = float.Parse(chuangkou.Substring(0, chuangkou.Length - 1)).ToString("F" + MainClass.jiaGeWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].HanShuiJia = ok;
                            int ll = ok.IndexOf(".", 0);
                            if (ll != -1)
                            {
                                ((TextBox)sender).Text = ok;
                                ((TextBox)sender).Select(ll + 1, int.Parse(MainClass.jiaGeWeiShu));
                                editQian = ok;
                            }
                        }
                    }
                    upJiSuan(5, dataGridRuKu.SelectedIndex, productAlls[dataGridRuKu.SelectedIndex].HanShuiJia);
                }
                else
                {
                    System.Windows.MessageBox.Show("输入格式不符合价格类格式\n大于等于0的整数或小数\n小数位数:" + MainClass.jiaGeWeiShu + "位");
                    ((TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((TextBox)sender).Select(0, editQian.Length);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 其他费用修改
        /// </summary>
        private void QitaChanged(object sender, TextChangedEventArgs e)
        {

            string chuangkou = ((TextBox)sender).Text.Trim();
            if (chuangkou.Equals(""))
            { return; }
            try
            {
                // Uses the same check as the unit price. Case 6 then refreshes only the line
                // total.
                Regex regex = new Regex("^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");//判断输入格式是否符合规则  
                if (regex.IsMatch(chuangkou))
                {
                    if (chuangkou.Equals("0"))
                    {
                        productAlls[dataGridRuKu.SelectedIndex].QiTaFeiYong = "0"; editQian = "0";

                    }
                    else
                    {
                        if (!(chuangkou.Substring(chuangkou.Length - 1, 1).Equals(".")))
                        {
                            string ok = float.Parse(chuangkou).ToString("F" + MainClass.jiaGeWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].QiTaFeiYong = ok;
                            editQian = ok;
                        }
                        else
                        {
                            string ok = float.Parse(chuangkou.Substring(0, chuangkou.Length - 1)).ToString("F" + MainClass.jiaGeWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].QiTaFeiYong = ok;
                            int ll = ok.IndexOf(".", 0);
                            if (ll != -1)
                            {
                                ((TextBox)sender).Text = ok;
                                ((TextBox)sender).Select(ll + 1, int.Parse(MainClass.jiaGeWeiShu));
                                editQian = ok;
                            }
                        }
                    }
                    upJiSuan(6, dataGridRuKu.SelectedIndex, productAlls[dataGridRuKu.SelectedIndex].QiTaFeiYong);
                }
                else
                {
                    System.Windows.MessageBox.Show("输入格式不符合价格类格式\n大于等于0的整数或小数\n小数位数:" + MainClass.jiaGeWeiShu + "位");
                    ((TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((TextBox)sender).Select(0, editQian.Length);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 总金额修改
        /// </summary>
        private void ZongJinEChanged(object sender, TextChangedEventArgs e)
        {

            string chuangkou = ((TextBox)sender).Text.Trim();
            if (chuangkou.Equals(""))
            { return; }
            try
            {
                // A typed total is checked and stored, but nothing is recomputed. It stays as
                // entered until another field of the row changes and upJiSuan overwrites it.
                Regex regex = new Regex("^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");//判断输入格式是否符合规则  
                if (regex.IsMatch(chuangkou))
                {
                    if (chuangkou.Equals("0"))
                    {
                        productAlls[dataGridRuKu.SelectedIndex].ZongJinE = "0"; editQian = "0";
                    }
                    else
                    {
                        if (!(chuangkou.Substring(chuangkou.Length - 1, 1).Equals(".")))
                        {
                            string ok = float.Parse(chuangkou).ToString("F" + MainClass.jiaGeWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].ZongJinE = ok;
                            editQian = ok;
                        }
                        else
                        {
                            string ok = float.Parse(chuangkou.Substring(0, chuangkou.Length - 1)).ToString("F" + MainClass.jiaGeWeiShu);
                            productAlls[dataGridRuKu.SelectedIndex].ZongJinE = ok;
                            int ll = ok.IndexOf(".", 0);
                            if (ll != -1)
                            {
                                ((TextBox)sender).Text = ok;
                                ((TextBox)sender).Select(ll + 1, int.Parse(MainClass.jiaGeWeiShu));
                                editQian = ok;
                            }
                        }
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("输入格式不符合价格类格式\n大于等于0的整数或小数\n小数位数:" + MainClass.jiaGeWeiShu + "位");
                    ((TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((TextBox)sender).Select(0, editQian.Length);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 备注修改
        /// </summary>
        private void BeiZhuChanged(object sender, TextChangedEventArgs e)
        {

            // Any non-empty text is stored as the remark. Clearing the box leaves the previous
            // remark on the row.
            string chuangkou = ((TextBox)sender).Text.Trim();
            if (chuangkou.Equals(""))
            { return; }
            try
            {
                productAlls[dataGridRuKu.SelectedIndex].BeiZhu = chuangkou;
            }
            catch { }
        }
        /// <summary>
        /// dg里的input开始编辑
        /// </summary>
        private void DataGridRuKu_BeginningEdit(object sender, System.Windows.Controls.DataGridBeginningEditEventArgs e)
        {
            //开始编辑保存现有价格
            editQian = (e.Column.GetCellContent(e.Row) as System.Windows.Controls.TextBlock).Text;
        }
        /// <summary>
        /// DG里Input结束编辑
        /// </summary>
        private void DataGridRuKu_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Rebinding makes the grid show the values upJiSuan wrote to other columns. The
            // payable amount is then the sum of every row's ZongJinE; for example, rows of 25.34
            // and 22.60 give 47.94.
            dataGridRuKu.ItemsSource = null;
            dataGridRuKu.ItemsSource = productAlls;
            double zje = 0;
            for (int i = 0; i < productAlls.Count; i++)
            { zje += float.Parse(productAlls[i].ZongJinE); }
            string geshi6 = "{0:N" + MainClass.jiaGeWeiShu + "}";
            txtRKYF.Text = string.Format(geshi6, zje);
        }
        #endregion

        #region  单据编号

        private void BtnAddRuKuDan_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 读取账单 判断账单是否存在
        /// </summary>
        public bool readZhangDanHao(string zhangdanbianhao)
        {
            // Reads every row of the inbound table in id order and compares danjubianhao as text,
            // returning true at the first exact match. No match, an empty table or any error all
            // return false, so a failed query looks the same as an unused number.
            try
            {
                using (Npgsql.NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string yuanchuankou = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(yuanchuankou, conn))
                        {
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (zhangdanbianhao.Equals((reader["danjubianhao"]).ToString()))
                                    {
                                        // Returning from inside the using blocks still disposes
                                        // the reader, the command and the connection.
                                        return true;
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
            catch { return false; }
        }
        #endregion
    }
}
