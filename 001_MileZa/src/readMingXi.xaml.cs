/*
 * Loads one document, identified by its danjubianhao value, from a PostgreSQL table into a WPF
 * window and lets it be printed. On load, the number in MainClass.readMingXiHao goes to
 * chaxunZhangDanHao. That method fills the header text boxes from the first matching row and
 * gathers item rows into productChaXun, which is the grid's source. Printing first re-checks in
 * the database that the number exists and carries a review status, then passes Report and a record
 * callback to DaYinBaoBiao.dayin. That callback copies productChaXun into the report, so the
 * printout holds whatever the last query loaded. Database errors are swallowed everywhere, so
 * failures show up only as false, null or unchanged controls.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace MileZa
{
    public partial class ReadMingXi : Window
    {
        /// <summary>
        /// Shared between BtnDaYin_Click, which hands it to the print helper, and
        /// ReportList_FetchRecord, which fills it with rows; both must use this same instance for
        /// the records to reach the report being printed.
        /// </summary>
        gregn6Lib.GridppReport Report = new gregn6Lib.GridppReport();
        /// <summary>
        /// Item rows of the currently shown document; written only by chaxunZhangDanHao, bound to
        /// dataGridRuKu and read again by ReportList_FetchRecord, so grid and printout share one
        /// list.
        /// </summary>
        List<ProductAll> productChaXun = new List<ProductAll>();
        /// <summary>
        /// The caller's value becomes the window title, and Window_Loaded compares that title to
        /// decide whether the print button stays visible.
        /// </summary>
        public ReadMingXi(string value)
        {
            InitializeComponent();
            this.Title = value;
        }

        private void ShuLiangChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void DanJiaChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ZheKouChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ShuiLvChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void HanShuiJiaChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void QitaChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ZongJinEChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The group box is disabled whenever the window loads, whether or not a document
            // number was supplied.
            groupBox3.IsEnabled = false;

            // With an empty number nothing is queried, so every text box keeps its initial
            // content.
            if (!MainClass.readMingXiHao.Equals(""))
            {
                // Only this exact title hides the print button; any other title leaves it shown.
                if (this.Title.Equals("待办账单详情"))
                {
                    btnDaYin.Visibility = System.Windows.Visibility.Hidden;
                }

                chaxunZhangDanHao(MainClass.readMingXiHao);
            }
        }

        //////////查询账单
        public void chaxunZhangDanHao(string zhangdanbianhao)
        {
            // Cleared first so that the reload after printing does not append a second copy of the
            // rows to the list.
            productChaXun.Clear();


            // Counts matching rows, so zero marks the first match, which supplies the header
            // fields.
            int kk = 0;
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    // The whole table is read in id order and filtered in code below, so the first
                    // match is the matching row with the lowest id.
                    string querystring = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(querystring, con))
                        {
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Plain string comparison of the column text; rows whose
                                    // number differs in case or spacing are not matched.
                                    if (zhangdanbianhao.Equals(reader["danjubianhao"].ToString()))
                                    {
                                        // Only the first matching row writes the header text
                                        // boxes; later matches contribute item rows only.
                                        if (kk == 0)
                                        {
                                            this.txtRuKuRiQi.Text = reader["rukushijian"].ToString();
                                            this.txtDanJuBianHao.Text = reader["danjubianhao"].ToString();
                                            this.txtRKGYS.Text = reader["gongyingshang"].ToString();
                                            this.txtRKLXR.Text = reader["lianxiren"].ToString();
                                            this.txtRKCK.Text = reader["cangkumingcheng"].ToString();
                                            this.txtRKJSR.Text = reader["jingshouren"].ToString();
                                            this.txtRKYF.Text = reader["benciyingfu"].ToString();
                                            this.txtRKFKZH.Text = reader["fukuanzhanghu"].ToString();
                                            this.txtRKZFFS.Text = reader["zhifufangshi"].ToString();
                                            this.txtRKBZ.Text = reader["danjubeizhu"].ToString();
                                            // This label shows the stored print flag, which
                                            // gengxindayinfou overwrites after printing; it is
                                            // refreshed only when this method runs again.
                                            this.rukudayinfou.Content = reader["dayinfou"].ToString();
                                            this.rukudayinfou.Visibility = System.Windows.Visibility.Visible;
                                            // Status text comes from the shenhe column: "1" and
                                            // "2" get their own labels, and every other value,
                                            // including empty, falls to the last branch.
                                            if (reader["shenhe"].ToString().Equals("1"))
                                            {
                                                this.labshenhe.Content = "已审核";
                                            }
                                            else if (reader["shenhe"].ToString().Equals("2"))
                                            {
                                                this.labshenhe.Content = "拒绝审核";
                                            }
                                            else
                                            {
                                                this.labshenhe.Content = "未审核";
                                            }
                                            // A negative benciyingfu switches the header labels to
                                            // their alternate wording. Single.Parse throws on
                                            // empty or non-numeric text, and the inner catch then
                                            // ends the read before the grid is rebound, so the
                                            // grid keeps its previous source.
                                            if (Single.Parse(reader["benciyingfu"].ToString()) < 0)
                                            {
                                                this.labriqi.Content = "退货时间";
                                                this.labcangku.Content = "退货仓库";
                                                this.labyingfu.Content = "本次应收";
                                                this.labzhanghu.Content = "收款账户";
                                                this.labzhifu.Content = "收款方式";

                                                // In this branch the first row is also listed as an
                                                // item, with XuHao "1"; when the amount is zero or
                                                // positive, the first row supplies only the header.
                                                ProductAll xz = new ProductAll();
                                                xz.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                xz.BianHao = reader["bianhao"].ToString();
                                                xz.XingZhi = reader["xingzhi"].ToString();
                                                xz.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                xz.GuiGe = reader["guige"].ToString();
                                                xz.DanWei = reader["danwei"].ToString();
                                                xz.ShuLiang = reader["shuliang"].ToString();
                                                xz.DanJia = reader["danjia"].ToString();
                                                xz.ZheKouLv = reader["zhekoulv"].ToString();
                                                xz.ShuiLv = reader["shuilv"].ToString();
                                                xz.HanShuiJia = reader["hanshuijia"].ToString();
                                                xz.ShuiE = reader["shuie"].ToString();
                                                xz.ZongJinE = reader["zongjine"].ToString();
                                                xz.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                xz.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                xz.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                xz.BeiZhu = reader["beizhu"].ToString();
                                                xz.XuHao = (kk + 1).ToString();
                                                xz.KuCun = reader["kucun"].ToString();
                                                xz.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                productChaXun.Add(xz);
                                            }
                                        }
                                        else
                                        {
                                            // Each further matching row becomes one grid item,
                                            // copying the columns as text.
                                            ProductAll xz = new ProductAll();
                                            xz.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                            xz.BianHao = reader["bianhao"].ToString();
                                            xz.XingZhi = reader["xingzhi"].ToString();
                                            xz.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                            xz.GuiGe = reader["guige"].ToString();
                                            xz.DanWei = reader["danwei"].ToString();
                                            xz.ShuLiang = reader["shuliang"].ToString();
                                            xz.DanJia = reader["danjia"].ToString();
                                            xz.ZheKouLv = reader["zhekoulv"].ToString();
                                            xz.ShuiLv = reader["shuilv"].ToString();
                                            xz.HanShuiJia = reader["hanshuijia"].ToString();
                                            xz.ShuiE = reader["shuie"].ToString();
                                            xz.ZongJinE = reader["zongjine"].ToString();
                                            xz.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                            xz.TiaoXingMa = reader["tiaoxingma"].ToString();
                                            xz.ChuKuDanJia = reader["chukudanjia"].ToString();
                                            xz.BeiZhu = reader["beizhu"].ToString();
                                            // XuHao takes the match count before incrementing; for
                                            // example, the second match gets "1" and the third
                                            // gets "2".
                                            xz.XuHao = kk.ToString();
                                            xz.KuCun = reader["kucun"].ToString();
                                            xz.DanJuXuHao = reader["danjuxuhao"].ToString();
                                            productChaXun.Add(xz);
                                        }

                                        kk++;
                                    }

                                }

                                // The list instance is the same on every reload and List raises no
                                // change notifications, so the source is set to null first to make
                                // the grid rebind and show the new contents.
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

        /////读取总账单
        public bool readZhangDanHao(string zhangdanbianhao)
        {

            // Any exception, including a failed connection, yields false, so callers cannot tell a
            // missing document from a database error.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    // Scans every row rather than filtering in SQL, stopping at the first row
                    // whose number matches exactly.
                    string querystring = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(querystring, con))
                        {
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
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

                        // Reached when the scan finishes with no match.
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


        public bool zhangDanHaoShenHe(string danjubianhao)
        {
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    // The number is passed as a parameter, and rows come back in id order, so the
                    // lowest-id row of the document is read first.
                    string querystring = "SELECT * FROM " + MainClass.softRuKuTable + " where danjubianhao=@danjubianhao  ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(querystring, con))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Only the first returned row decides the result: true when
                                    // shenhe is "1" or "2", the two values chaxunZhangDanHao
                                    // labels as reviewed or refused, and false for anything else.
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

                        // No rows for the number also gives false, so a document missing here is
                        // treated the same as an unreviewed one.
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


        /// <summary>
        /// Plain holder for the three text columns read by readpaperming; values are kept as
        /// strings, not parsed.
        /// </summary>
        public class MyPaper
        {
            public string PaperMing
            {
                get;
                set;
            }
            public string Chang
            {
                get;
                set;
            }
            public string Kuan
            {
                get;
                set;
            }
        }
        /// <summary>
        /// Looks up a row in MainClass.softPaper by paperming and returns the lowest-id match, or
        /// null when none exists or any error occurs.
        /// </summary>
        public MyPaper readpaperming(string paperming)
        {
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string querystring = "SELECT * FROM " + MainClass.softPaper + " where paperming=@paperming  ORDER BY id ASC;";
                    using (NpgsqlCommand cmd = new NpgsqlCommand(querystring, con))
                    {
                        cmd.Parameters.AddWithValue("@paperming", paperming);
                        using (NpgsqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                MyPaper paper = new MyPaper();
                                paper.PaperMing = reader["paperming"].ToString();
                                paper.Chang = reader["chang"].ToString();
                                paper.Kuan = reader["kuan"].ToString();
                                // Returns inside the loop, so at most one row is ever read.
                                return paper;
                            }

                        }
                    }
                }

                // Null here means no row matched; the catch below returns null for errors as well.
                return null;
            }
            catch
            {
                return null;
            }

        }


        ///打印后更新打印状况
        public void gengxindayinfou(string danjubianhao)
        {
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string querystring;
                    // Updates every row sharing the document number, so all item rows of the
                    // document get the same print flag.
                    querystring = "UPDATE " + MainClass.softRuKuTable + " set dayinfou=@dayinfou where danjubianhao=@danjubianhao;";

                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(querystring, con))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            // This is the text that chaxunZhangDanHao later displays in
                            // rukudayinfou.
                            cmd.Parameters.AddWithValue("@dayinfou", "已打印");
                            // The UPDATE runs through ExecuteReader; the empty using block just
                            // opens and disposes the reader, and any error is discarded.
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
        /// 打印本入库单：须已审核，打印完成后标记已打印
        /// </summary>
        private void BtnDaYin_Click(object sender, RoutedEventArgs e)
        {
            // The number comes from the text box that chaxunZhangDanHao filled, not from
            // MainClass.readMingXiHao, so it reflects the last loaded document.
            string danjubianhao = txtDanJuBianHao.Text;
            // Both checks query the database again instead of using the loaded labels, so a status
            // changed since loading is taken into account.
            if (!readZhangDanHao(danjubianhao))
            {
                MessageBox.Show("单据不存在，不能打印");
                return;
            }
            // Passes only when the first stored row has shenhe "1" or "2"; the message box is the
            // only feedback on failure.
            if (!zhangDanHaoShenHe(danjubianhao))
            {
                MessageBox.Show("单据未审核，不能打印");
                return;
            }
            // Header values are read from the text boxes at click time, while item rows come later
            // through ReportList_FetchRecord. The trailing delegate writes the print flag and then
            // calls chaxunZhangDanHao again, because the flag label is only refreshed by that
            // query.
            DaYinBaoBiao.dayin(Report, typeof(ProductAll), DaYinBaoBiao.ruKuCanShu(txtRuKuRiQi.Text, danjubianhao, txtRKGYS.Text, txtRKLXR.Text, txtRKCK.Text, txtRKJSR.Text, txtRKYF.Text, txtRKZFFS.Text, txtRKFKZH.Text, txtRKBZ.Text),
                false, ReportList_FetchRecord, delegate { gengxindayinfou(danjubianhao); chaxunZhangDanHao(danjubianhao); });
        }

        /// <summary>
        /// Passed to the print helper as the record-fetch callback; it copies productChaXun into
        /// Report, so the rows printed are the rows currently in the grid.
        /// </summary>
        private void ReportList_FetchRecord()
        {
            GridReportHelper.FillRecordToReport(Report, productChaXun);
        }

    }
}
