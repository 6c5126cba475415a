/*
 * Shows one outbound bill read from the table named by MainClass.softChuKuTable, and lets it be
 * printed. On load, chaxunZhangDanHao scans that table, copies the first matching row's header
 * columns into the text boxes and labels, and collects item rows into productChaXun, which the
 * DataGrid shows. Printing re-checks that the bill number in the text box still exists, hands the
 * header text to DaYinBaoBiao, and lets ReportList_FetchRecordChuKu feed productChaXun to the
 * shared Report. Afterwards the bill's rows are marked as printed and the form reloads. Every
 * database method opens its own connection from MainClass.connString.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MileZa
{
    /// <summary>
    /// ReadMingXiChuKu.xaml 的交互逻辑
    /// </summary>
    public partial class ReadMingXiChuKu : Window
    {
        /// <summary>
        /// The one report object that both BtnDaYin_Click and ReportList_FetchRecordChuKu use, so
        /// the record callback fills the same report that is being printed.
        /// </summary>
        gregn6Lib.GridppReport Report = new gregn6Lib.GridppReport();
        /// <summary>
        /// Filled by chaxunZhangDanHao and read by ReportList_FetchRecordChuKu, so a print only
        /// carries items after a query has run. It is the same list instance each time, cleared and
        /// refilled.
        /// </summary>
        private List<ProductAllChuKu> productChaXun = new List<ProductAllChuKu>();

        public ReadMingXiChuKu()
        {
            InitializeComponent();
        }
        private void ShuLiangChuKuChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void DanJiaChuKuChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ZheKouChuKuChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ShuiLvChuKuChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void HanShuiJiaChuKuChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ZongJinEChuKuChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The bill number is set elsewhere before this window opens; when it is empty, the
            // query is skipped and the form stays blank.
            if (!MainClass.readMingXiHao.Equals(""))
            {
                chaxunZhangDanHao(MainClass.readMingXiHao);
            }
        }
        public void chaxunZhangDanHao(string zhangdanbianhao)
        {
            // Clearing first keeps items from an earlier bill out of the grid and the report when
            // this runs again after printing.
            productChaXun.Clear();
            // Counts the matching rows seen so far; zero marks the first match, which also
            // supplies the header fields.
            int xuhao = 0;
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // Reads the whole table in id order and filters by bill number in C#, so item
                    // order follows id.
                    string sql = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
                        {
                            using (NpgsqlDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Bill numbers are compared as exact, case-sensitive strings.
                                    if (zhangdanbianhao.Equals(reader["danjubianhao"].ToString()))
                                    {
                                        // Header columns repeat on every row of a bill, so they
                                        // are copied from the first matching row only.
                                        if (xuhao == 0)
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
                                            // The printed-status label is shown only once a
                                            // matching row has been found.
                                            rukudayinfouCK.Visibility = Visibility.Visible;
                                            // The review column is read as text: "1" shows
                                            // approved, "2" shows rejected, and any other value,
                                            // including empty, shows not yet reviewed.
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
                                            // A negative bill total switches the captions to
                                            // return wording. For example, benciheji "-35.5"
                                            // parses to -35.5 < 0, so the date, warehouse and
                                            // payment labels read as return time, return warehouse
                                            // and refund method.
                                            if (float.Parse(reader["benciheji"].ToString()) < 0)
                                            {
                                                labriqi.Content = "退货时间";
                                                labcangku.Content = "退货仓库";
                                                labzhifu.Content = "收款方式";
                                                ProductAllChuKu pd = new ProductAllChuKu();
                                                pd.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                pd.BianHao = reader["bianhao"].ToString();
                                                pd.XingZhi = reader["xingzhi"].ToString();
                                                pd.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                pd.GuiGe = reader["guige"].ToString();
                                                pd.DanWei = reader["danwei"].ToString();
                                                pd.ShuLiang = reader["shuliang"].ToString();
                                                pd.DanJia = reader["danjia"].ToString();
                                                pd.ShuiLv = reader["shuilv"].ToString();
                                                pd.HanShuiJia = reader["hanshuijia"].ToString();
                                                pd.ShuiE = reader["shuie"].ToString();
                                                pd.ZongJinE = reader["zongjine"].ToString();
                                                pd.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                pd.BeiZhu = reader["beizhu"].ToString();
                                                pd.XuHao = (xuhao + 1).ToString();
                                                pd.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                pd.LaiZiDanJu = reader["laizidanju"].ToString();
                                                pd.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
                                                pd.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                productChaXun.Add(pd);
                                            }

                                        }
                                        else
                                        {
                                            ProductAllChuKu pd = new ProductAllChuKu();
                                            pd.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                            pd.BianHao = reader["bianhao"].ToString();
                                            pd.XingZhi = reader["xingzhi"].ToString();
                                            pd.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                            pd.GuiGe = reader["guige"].ToString();
                                            pd.DanWei = reader["danwei"].ToString();
                                            pd.ShuLiang = reader["shuliang"].ToString();
                                            pd.DanJia = reader["danjia"].ToString();
                                            pd.ShuiLv = reader["shuilv"].ToString();
                                            pd.HanShuiJia = reader["hanshuijia"].ToString();
                                            pd.ShuiE = reader["shuie"].ToString();
                                            pd.ZongJinE = reader["zongjine"].ToString();
                                            pd.TiaoXingMa = reader["tiaoxingma"].ToString();
                                            pd.BeiZhu = reader["beizhu"].ToString();
                                            // Later rows take the current counter as their display
                                            // number, before it is incremented below.
                                            pd.XuHao = xuhao.ToString();
                                            pd.DanJuXuHao = reader["danjuxuhao"].ToString();
                                            pd.LaiZiDanJu = reader["laizidanju"].ToString();
                                            pd.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
                                            pd.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                            productChaXun.Add(pd);
                                        }
                                        // Incremented only for matching rows, so unrelated rows in
                                        // the table do not affect the numbering.
                                        xuhao++;
                                        
                                    }
                                }
                                // Clearing ItemsSource first makes the DataGrid rebind. Assigning
                                // the same list instance again would not refresh the displayed
                                // rows.
                                dataGridChuKu.ItemsSource = null;
                                dataGridChuKu.ItemsSource = productChaXun;

                            }
                        }
                    }
                    catch
                    {
                       
                    }
                    
                }
            }
            catch (Exception error)
            {
               
            }
        }
        /// <summary>
        /// Returns true at the first row whose bill number matches exactly, and false after a full
        /// scan with no match. Any database error also gives false, so a caller cannot tell a
        /// missing bill from a failed query.
        /// </summary>
        public bool readZhangDanHao(string zhangdanbianhao)
        {
            
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
                        {
                            using (NpgsqlDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (zhangdanbianhao.Equals(reader["danjubianhao"].ToString()))
                                    {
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
            catch (Exception error)
            {
                return false;
            }
        }
        /// <summary>
        /// Only the first row of the bill decides the result: true when its review value is "1" or
        /// "2", and false for any other value. A bill with no rows, or a failed query, also gives
        /// false.
        /// </summary>
        public bool zhangDanHaoShenHe(string danjubianhao)
        {

            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // Unlike the full scans above, this filters in SQL through a bound parameter,
                    // so the bill number never becomes part of the SQL text.
                    string sql = "SELECT * FROM " + MainClass.softChuKuTable + " where danjubianhao=@danjubianhao  ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
                        {
                            command.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            using (NpgsqlDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (reader["shenhe"].ToString().Equals("1") || reader["shenhe"].ToString().Equals("2"))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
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
            catch (Exception error)
            {
                return false;
            }
        }
        /// <summary>
        /// 读取纸张的名字
        /// </summary>
        public MyPaper readpaperming(string paperming)
        {
            // Returns the first row whose paper name matches, or null when none match or the query
            // fails; callers must check for null.
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    using (var cmd = new NpgsqlCommand("SELECT * FROM " + MainClass.softPaper + " where paperming=@paperming  ORDER BY id ASC;", conn))
                    {
                        cmd.Parameters.AddWithValue("@paperming", paperming);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Returning inside the loop stops at the first row in id order,
                                // and the using blocks still dispose the reader and connection.
                                return new MyPaper { PaperMing = reader["paperming"].ToString(), Chang = reader["chang"].ToString(), Kuan = reader["kuan"].ToString() };

                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception error)
            {
                return null;
            }
        }
        /// <summary>
        /// Keeps the paper name and the chang and kuan columns exactly as the database text gives
        /// them, with no numeric parsing.
        /// </summary>
        public class MyPaper
        {
            public string PaperMing { get; set; }
            public string Chang { get; set; }

            public string Kuan { get; set; }

        }
        /// <summary>
        /// Sets the printed flag to "已打印" on every row of the bill, since the filter is only the
        /// bill number.
        /// </summary>
        public void gengxindayinfou(string danjubianhao)
        {
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "UPDATE " + MainClass.softChuKuTable + " set dayinfou=@dayinfou where danjubianhao=@danjubianhao;";
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
                        {
                            command.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            command.Parameters.AddWithValue("@dayinfou", "已打印");
                            // The update runs when ExecuteReader is called. The empty block only
                            // disposes the reader, and no affected-row count is checked.
                            using (NpgsqlDataReader reader = command.ExecuteReader())
                            {

                            }
                        }

                    }
                    catch
                    {
                       
                    }

                }
            }
            catch (Exception error)
            {
               
            }
        }

        /// <summary>
        /// Does the same exact-match scan as readZhangDanHao, with the same false result on no
        /// match or on any error; the print button uses this one.
        /// </summary>
        public bool readZhangDanHaoChuKu(string zhangdanbianhao)
        {

            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
                        {
                            using (NpgsqlDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (zhangdanbianhao.Equals(reader["danjubianhao"].ToString()))
                                    {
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
            catch (Exception error)
            {
                return false;
            }
        }

        /// <summary>
        /// Same update as gengxindayinfou, setting "已打印" on all rows of the bill. The print
        /// button's completion delegate calls this one.
        /// </summary>
        public void gengxindayinfouChuKu(string danjubianhao)
        {
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "UPDATE " + MainClass.softChuKuTable + " set dayinfou=@dayinfou where danjubianhao=@danjubianhao;";
                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
                        {
                            command.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            command.Parameters.AddWithValue("@dayinfou", "已打印");
                            using (NpgsqlDataReader reader = command.ExecuteReader())
                            {

                            }
                        }

                    }
                    catch
                    {
                        
                    }

                }
            }
            catch (Exception error)
            {
               
            }
        }
        /// <summary>
        /// 打印本出库单，打印完成后标记已打印
        /// </summary>
        private void BtnDaYin_Click(object sender, RoutedEventArgs e)
        {
            // Reads the bill number from the form's text box, not from MainClass.readMingXiHao, so
            // printing follows whatever bill is currently displayed.
            string danjubianhao = txtDanJuBianHaoChuKu.Text;
            // Printing is refused when no row carries this number, and this includes the case
            // where the lookup itself failed.
            if (!readZhangDanHaoChuKu(danjubianhao))
            {
                MessageBox.Show("单据不存在，不能打印");
                return;
            }
            // The header values are taken from the text boxes as displayed, and the item rows come
            // from productChaXun through ReportList_FetchRecordChuKu. The last delegate marks the
            // bill as printed, then reloads it so the printed-status label and the grid show the
            // new state.
            DaYinBaoBiao.dayin(Report, typeof(ProductAllChuKu), DaYinBaoBiao.chuKuCanShu(txtCKRiQi.Text, danjubianhao, txtCKKHM.Text, txtCKDH.Text, txtCKCK.Text, txtCKJSR.Text, txtCKHJJE.Text, txtCKZFFS.Text, txtCKBZ.Text),
                false, ReportList_FetchRecordChuKu, delegate { gengxindayinfouChuKu(danjubianhao); chaxunZhangDanHao(danjubianhao); });
        }
        /// <summary>
        /// Copies the current productChaXun into Report as its detail records, so its contents must
        /// match the bill shown in the header.
        /// </summary>
        private void ReportList_FetchRecordChuKu()
        {
            GridReportHelper.FillRecordToReport(Report, productChaXun);
        }
    }   
}
