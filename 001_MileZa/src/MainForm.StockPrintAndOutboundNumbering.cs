/*
 * Handles several MainForm actions against PostgreSQL tables through Npgsql: stock totals, audit
 * and ownership checks on bill numbers, paper-size lookup and print settings from config.ini,
 * saving company info, and the outbound (出库) form, which covers product and customer picking, date
 * entry, quantity checks and bill numbering. Each database helper opens its own connection per
 * call, builds the table name from a MainClass field and passes values as parameters. The helpers
 * catch exceptions and return a default (0, false, null or an empty result) instead of throwing.
 * Shared state lives in MainClass static fields (connection string, table names, login user, print
 * settings, the picked product or customer) and in form fields such as productAllChuKu,
 * chuKuCangKu, editQian and zhangdanbianhao. Outbound numbers are shown by
 * readZhangDanBianHaoChuKu and advanced by upZhangDanBianHaoChuKu, and both store new number parts
 * through gengxinSetChuKu.
 */
using Microsoft.Win32;
using Npgsql;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MileZa.Properties;
using Forms = System.Windows.Forms;


namespace MileZa
{
    /// <summary>
    /// MainForm.xaml 的交互逻辑
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Shows the total stock for the product name and spec of the selected 入库 grid row, after
        /// checking that the grid has rows and one of them is selected.
        /// </summary>
        private void BtnChaXunKuCun_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridRuKu.Items.Count == 0)
            {
                MessageBox.Show("当前没有选中记录，无法进行查询操作");
                return;
            }
            // SelectedIndex is -1 when rows exist but none is selected; both guards show the same
            // message.
            if (dataGridRuKu.SelectedIndex == -1)
            {
                MessageBox.Show("当前没有选中记录，无法进行查询操作");
                return;
            }
            // The grid's SelectedIndex is used directly as an index into productAlls, so the grid
            // rows must stay in the same order as that list.
            string shangpinmingcheng = productAlls[dataGridRuKu.SelectedIndex].ShangPinMingCheng;
            string guige = productAlls[dataGridRuKu.SelectedIndex].GuiGe;
            // chaxunkucun returns 0 both when nothing matches and when the query fails, so a zero
            // in the message does not tell those cases apart.
            float kucunsuzhong = chaxunkucun(shangpinmingcheng, guige);
            MessageBox.Show("商品名:" + shangpinmingcheng + "\n规格:" + guige + "\n总库存数:" + kucunsuzhong);
        }

        /// <summary>
        /// 查询库存
        /// </summary>
        /// <param name="guige"></param>
        /// <returns></returns>
        public float chaxunkucun(string shangpinmingcheng, string guige)
        {
            // Sums the kucun column over every 入库 row whose shangpinmingcheng and guige both equal
            // the arguments; the match is an exact, case-sensitive string comparison.
            float hanghao = 0;
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // Every row is fetched and filtered in the loop below rather than in SQL, so
                    // the work grows with the size of the whole table.
                    string sql = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (var cmd = new NpgsqlCommand(sql, conn))
                        {
                            using (NpgsqlDataReader dr = cmd.ExecuteReader()) {
                                while (dr.Read()) {
                                    if (shangpinmingcheng.Equals(dr["shangpinmingcheng"].ToString()) && guige.Equals(dr["guige"].ToString()))
                                    {
                                        // Example: two matching rows with kucun "5" and "2.5" give
                                        // 7.5. If a kucun value fails to parse, the inner catch
                                        // returns the sum of the rows read before it.
                                        hanghao += float.Parse(dr["kucun"].ToString());
                                    }
                                }
                                return hanghao;
                            }
                        }
                    }
                    catch
                    {
                        return hanghao;
                    }

                }
            }
            catch
            {
                return hanghao;
            }
        }

        private void Rbdysz_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until PrintSet closes, so readPrintXinXi runs only after that,
            // whatever result the dialog returned.
            PrintSet ps = new PrintSet();
            ps.ShowDialog();
            // 重新读取打印设置，打印时用新的纸张和边距
            readPrintXinXi();
        }


        /// <summary>
        /// 张单号是否审核了
        /// </summary>
        /// <param name="danjubianhao"></param>
        /// <returns></returns>
        public bool zhangDanHaoShenHe(string danjubianhao)
        {
            // Decides from the first row (lowest id) with the given danjubianhao only. Later rows
            // with the same number are never examined, and no matching row or any query error
            // gives false.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "SELECT * FROM " + MainClass.softRuKuTable + " where danjubianhao=@danjubianhao  ORDER BY id ASC;";
                    try
                    {
                        using (var cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // Only the exact string "1" counts as audited; "0", "" or a
                                    // null column (DBNull converts to "") all give false.
                                    if(dr["shenhe"].ToString().Equals("1"))
                                    {
                                        return true;
                                    }else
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
            catch
            {
                return false;
            }
        }







        #region 查询纸张尺寸
        /// <summary>
        /// 查询纸张尺寸
        /// </summary>
        /// <returns></returns>
        public MyPaper readpaperming(string paperming)
        {
            // Builds a MyPaper from the first row (lowest id) of the paper table whose paperming
            // equals the argument, keeping chang and kuan as strings. It returns null when no row
            // matches or any exception is thrown.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "SELECT * FROM " + MainClass.softPaper + " where paperming=@paperming  ORDER BY id ASC;";
                    using (var cmd = new NpgsqlCommand(sql, conn))
                    {
                        cmd.Parameters.AddWithValue("@paperming", paperming);
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Returning inside the loop stops at the first row; the using
                                // blocks still dispose the reader, command and connection.
                                return new MyPaper
                                {
                                    PaperMing = dr["paperming"].ToString(),
                                    Chang = dr["chang"].ToString(),
                                    Kuan = dr["kuan"].ToString()
                                };
                            }
                        }
                    }

                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        #endregion


        #region 报表事件

        //报表数据接入事件
        private void ReportList_FetchRecord()
        {
            // Fetch-record handler for the report: GridReportHelper.FillRecordToReport fills
            // Report from productChaXun, treating its items as ProductAll.
            GridReportHelper.FillRecordToReport<ProductAll>(Report, productChaXun);
        }

        #endregion
        /// <summary>
        /// 设置企业信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSZQYM_Click(object sender, RoutedEventArgs e)
        {
            // Name, phone and address are checked in that order. The first empty one gets a
            // message and focus, and nothing is saved. Values are trimmed first, so text made only
            // of spaces counts as empty.
            string qiyemingcheng = txtqiyeming.Text.Trim();
            if (qiyemingcheng.Equals(""))
            {
                MessageBox.Show("企业名称不能为空");
                txtqiyeming.Focus();
                return;
            }
            string dianhua = txtdianhua.Text.Trim();
            if (dianhua.Equals(""))
            {
                MessageBox.Show("电话不能为空");
                txtdianhua.Focus();
                return;
            }
            string dizhi = txtdizhi.Text.Trim();
            if (dizhi.Equals(""))
            {
                MessageBox.Show("地址不能为空");
                txtdizhi.Focus();
                return;
            }
            // The two voucher descriptions are optional and may be saved as empty strings.
            string rudanjushuoming = txtRKDJSM.Text.Trim();
            string chudanjushuoming = txtCKDJSM.Text.Trim();
            gengxinDanWei(qiyemingcheng, dianhua, dizhi, rudanjushuoming, chudanjushuoming);
        }


        public void gengxinDanWei(string qiyemingcheng, string dianhua, string dizhi, string rudanjushuoming, string chudanjushuoming)
        {
            // Overwrites the company info row with id 1 in softQiYeXinXi with the five values,
            // then mirrors them into MainClass.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql;
                    sql = sql = "UPDATE " + MainClass.softQiYeXinXi + " set qiyemingcheng=@qiyemingcheng,dianhua=@dianhua,dizhi=@dizhi,rudanjushuoming=@rudanjushuoming,chudanjushuoming=@chudanjushuoming where id=1;";
                    try
                    {
                        using (var cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@qiyemingcheng", qiyemingcheng);
                            cmd.Parameters.AddWithValue("@dianhua", dianhua);
                            cmd.Parameters.AddWithValue("@dizhi", dizhi);
                            cmd.Parameters.AddWithValue("@rudanjushuoming", rudanjushuoming);
                            cmd.Parameters.AddWithValue("@chudanjushuoming", chudanjushuoming);
                            // The MainClass copies change only after the command runs without
                            // throwing, so on failure the in-memory company info keeps its old
                            // values.
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                //赋值
                                MainClass.qiYeMingCheng = qiyemingcheng;
                                MainClass.dianHua = dianhua;
                                MainClass.diZhi = dizhi;
                                MainClass.ruDanJuShuoMing = rudanjushuoming;
                                MainClass.chuDanJuShuoMing = chudanjushuoming;
                                MessageBox.Show("修改成功,全部设置完毕后");
                                return;
                            }
                        }
                    }
                    catch
                    {
                        // Command errors land here and connection errors land in the outer catch;
                        // both show the same failure message.
                        MessageBox.Show("修改失败");
                        return;
                    }

                }
            }
            catch
            {
                MessageBox.Show("修改失败");
            }
        }





        #region 读取打印参数
        /// <summary>
        /// 读取打印参数
        /// </summary>
        public void readPrintXinXi()
        {
            // Margins, orientation and paper type come from the 信息 section of config.ini in the
            // current working directory. A missing margin key reads as "0" and a missing
            // orientation as "竖". Because the path is built from the current directory at each
            // call, a change of working directory changes which file is read.
            MainClass.myprintC.ZuoBianJu = MainClass.ReadIniData("信息", "左边距", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            MainClass.myprintC.YouBianJu = MainClass.ReadIniData("信息", "右边距", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            MainClass.myprintC.ShangBianJu = MainClass.ReadIniData("信息", "上边距", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            MainClass.myprintC.XiaBianJu = MainClass.ReadIniData("信息", "下边距", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            MainClass.myprintC.DaYinFangXiang = MainClass.ReadIniData("信息", "纸张方向", "竖", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            // The paper type is only a name; its length and width must be looked up in the paper
            // table with readpaper.
            string zhizhangleixing = MainClass.ReadIniData("信息", "纸张类型", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            // No paper type set: fall back to "A4 29.7x21", copy its size into myprintC and write
            // that name back, so later calls take the normal path below.
            if (zhizhangleixing.Equals(""))
            {
                MyPaper mypaper0 = readpaper("A4 29.7x21");
                if (mypaper0 == null)
                {
                    // If even the fallback is not in the paper table, the key is cleared and the
                    // method returns. The margins and orientation above are already updated, but
                    // the paper fields of myprintC keep their earlier values.
                    MessageBox.Show("纸张类型错误，请先设置纸张");
                    MainClass.WriteIniData("信息", "纸张类型", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                    return;
                }
                MainClass.myprintC.ZhiChangDu = mypaper0.Chang;
                MainClass.myprintC.ZhiKuanDu = mypaper0.Kuan;
                MainClass.myprintC.ZhiMing = mypaper0.PaperMing;
                MainClass.WriteIniData("信息", "纸张类型", mypaper0.PaperMing, System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                return;
            }
            MyPaper mypaper = readpaper(zhizhangleixing);
            if (mypaper == null)
            {
                // A configured name missing from the paper table is handled the same way; clearing
                // the key makes the next call try the A4 fallback.
                MessageBox.Show("纸张类型错误，请先设置纸张");
                MainClass.WriteIniData("信息", "纸张类型", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                return;
            }
            MainClass.myprintC.ZhiChangDu = mypaper.Chang;
            MainClass.myprintC.ZhiKuanDu = mypaper.Kuan;
            MainClass.myprintC.ZhiMing = mypaper.PaperMing;
        }
        #endregion

        #region 查询纸张尺寸
        /// <summary>
        /// 查询纸张尺寸
        /// </summary>
        /// <returns></returns>
        public MyPaper readpaper(string paperming)
        {
            // Same lookup as readpaperming: the first matching row by id, or null on no match or
            // on any error. readPrintXinXi relies on that null to detect an unknown paper name.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "SELECT * FROM " + MainClass.softPaper + " where paperming = @paperming  ORDER BY id ASC;";
                    using (var cmd = new NpgsqlCommand(sql, conn))
                    {
                        cmd.Parameters.AddWithValue("@paperming",paperming);
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                return new MyPaper
                                {
                                    PaperMing = dr["paperming"].ToString(),
                                    Chang = dr["chang"].ToString(),
                                    Kuan = dr["kuan"].ToString()
                                };
                            }
                        }
                    }

                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        #endregion


        #region 检查账单编号是否属于自己 是返回true
        /// <summary>
        /// 检查账单编号是否属于自己 是返回true
        /// </summary>
        /// <returns></returns>
        public bool readYongHuZhangDanHao(string zhangdanbianhao)
        {
            // Tells whether the logged-in user may use the given bill number. When the login name
            // equals MainClass.softAdmin, any 入库 row with that danjubianhao gives true. Other
            // users need a row whose danjubianhao matches and whose jingshouren equals their user
            // name.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // The whole table is scanned in id order and the first qualifying row returns
                    // true; no match or any error gives false.
                    string sql = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (var cmd = new NpgsqlCommand(sql, conn))
                        {
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                                    {
                                        if (zhangdanbianhao.Equals(dr["danjubianhao"].ToString()))
                                        {
                                            return true;
                                        }
                                    }
                                    else if (zhangdanbianhao.Equals(dr["danjubianhao"].ToString()) && MainClass.dengLu.UserName.Equals(dr["jingshouren"].ToString()))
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
            catch
            {
                return false;
            }
        }
        #endregion


        #region 检查账单编号是否存在数据库里
        /// <summary>
        /// 检查账单编号是否存在数据库里(存在，检查是否属于这个人)
        /// </summary>
        /// <returns></returns>
        public ZhangdanChaXunXia readXiaZhangDanHao(string zhangdanbianhao)
        {
            // Default result: IsCunzai false and an empty JingShouRen. It is returned unchanged
            // when no row matches or an exception is thrown.
            ZhangdanChaXunXia czz = new ZhangdanChaXunXia();
            czz.IsCunzai = false;
            czz.JingShouRen = "";
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (var cmd = new NpgsqlCommand(sql, conn))
                        {
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // Only the first row in id order with this number is reported,
                                    // so callers get its jingshouren even if later rows with the
                                    // same number name someone else.
                                    if (zhangdanbianhao.Equals(dr["danjubianhao"].ToString()))
                                    {
                                        czz.IsCunzai = true;
                                        czz.JingShouRen = dr["jingshouren"].ToString();
                                        return czz;
                                    }

                                }
                            }
                        }
                        return czz;
                    }
                    catch
                    {
                        return czz;
                    }

                }
            }
            catch
            {
                return czz;
            }
        }

        #endregion


        #region 入库待办
        private void DataGridDaiBan_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Hit test at the pointer position: a double-click where no element is found clears
            // the selection instead of opening anything.
            if (MainClass.GetElementFromPoint(((DataGrid)sender), e.GetPosition(((DataGrid)sender))) != null)
            {
                if (dataGridDaiBan.SelectedIndex > -1 && dataGridDaiBan.Items.Count > 0)
                {
                    DaiBan model = (DaiBan)dataGridDaiBan.SelectedItem;
                    // Only to-do items of type "入库记录待审核" open the detail window. Their JuTiShiYi
                    // value is put in MainClass.readMingXiHao before ReadMingXi is created.
                    if (model.DaiBanShiYi.Equals("入库记录待审核"))
                    {
                        MainClass.readMingXiHao = model.JuTiShiYi;
                        ReadMingXi rmx = new ReadMingXi("入库待办账单详情");
                        rmx.ShowDialog();
                    }
                }
            }
            else
            {
                dataGridDaiBan.UnselectAll();
            }
        }
        #endregion
        #region 出库管理事件
        /// <summary>
        /// 选择商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCAddMingXi_Click(object sender, RoutedEventArgs e)
        {
            // Product picker for the outbound list; only a true result from ShowDialog adds a row,
            // taken from MainClass.proudctChuKu.
            ChaXunGuanLi cxgl = new ChaXunGuanLi("出库查询");
            bool? cf = cxgl.ShowDialog();
            if(cf==true)
            {
                // The row number is the current row count plus one, so with three rows the new one
                // gets "4". Quantity and total amount start at "0".
                int xuhao = dataGridChuKu.Items.Count + 1;
                MainClass.proudctChuKu.XuHao = xuhao.ToString();
                MainClass.proudctChuKu.ShuLiang = "0";
                MainClass.proudctChuKu.ZongJinE = "0";
                productAllChuKu.Add(MainClass.proudctChuKu);

                //查询是否有仓库名字没添加
                bool tjcangkuming = false;
                // chuKuCangKu keeps each warehouse name once. The warehouse text box is rewritten
                // only when this product brings a new name.
                for(int i=0;i<chuKuCangKu.Count;i++)
                {
                    if(chuKuCangKu[i].Equals(MainClass.proudctChuKu.CangKuMingCheng))
                    {
                        tjcangkuming = true;
                    }
                }
                if(tjcangkuming==false)
                {
                    chuKuCangKu.Add(MainClass.proudctChuKu.CangKuMingCheng);
                    // One warehouse shows its bare name. With two or more, every name is followed
                    // by ";", for example "A;B;".
                    if(chuKuCangKu.Count==1)
                    {
                        txtCKCK.Text = chuKuCangKu[0];
                    }else
                    {
                        string cangkumingchengs = "";
                        for (int i = 0; i < chuKuCangKu.Count; i++)
                        {
                            cangkumingchengs = cangkumingchengs + chuKuCangKu[i] + ";";
                        }
                        txtCKCK.Text = cangkumingchengs;
                    }
                }

                // Rebinding through null makes the grid reload its rows from productAllChuKu.
                dataGridChuKu.ItemsSource =null;
                dataGridChuKu.ItemsSource = productAllChuKu;
            }
        }

        private void BtnKH_Click(object sender, RoutedEventArgs e)
        {
            // Customer picker. On a true result the name and phone it left in MainClass are copied
            // into the outbound fields, and the shared fields are then reset to empty.
            KeHuGuanLi khgl = new KeHuGuanLi();
            bool? cf=khgl.ShowDialog();
            if(cf==true)
            {
                txtCKKHM.Text = MainClass.keHuMingCheng;
                txtCKDH.Text = MainClass.keHuDianHua;
                MainClass.keHuMingCheng = "";
                MainClass.keHuDianHua = "";
            }
        }
        private void DatepickerCK_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Appends the current hour and minute, unpadded, to the picked date text and reformats
            // the result. Hour 9 and minute 5 become "09:05" in "yyyy/MM/dd HH:mm".
            // Convert.ToDateTime throws if the combined text cannot be parsed.
            txtCKRiQi.Text = Convert.ToDateTime(datepickerCK.Text + " " + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString()).ToString("yyyy/MM/dd HH:mm");
        }
        private void TxtCKRiQi_TextChanged(object sender, TextChangedEventArgs e)
        {
            DateTime dateoutTime;
            // Text that DateTime.TryParse rejects, including an emptied box, is replaced by the
            // current time. Setting Text raises this handler again, but the new value parses, so
            // it does not loop.
            if (!DateTime.TryParse(txtCKRiQi.Text.Trim(), out dateoutTime))
            {
                MessageBox.Show("日期格式不正确");
                txtCKRiQi.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            }
        }


        //读取账单编号
        public void readZhangDanBianHaoChuKu()
        {
            // Shows the outbound bill number built from the stored prefix, infix and suffix,
            // without advancing the counter. The number goes to zhangdanbianhao and
            // txtDanJuBianHaoChuKu. A null setting from readsystemsetchuku leaves both untouched.
            string qianzhui = string.Empty;
            string zhongzhui = string.Empty;
            string houzhui = string.Empty;
            //读账单编号规格
            SystemSet ss = MainClass.readsystemsetchuku();
            if (ss == null)
            {
                return;
            }
            DateTime t = DateTime.Now;
            //判断账单编号格式
            if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                qianzhui = ss.QianZhui;
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                // int.Parse throws on an infix that is not all digits, and this method has no
                // catch.
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyyMMdd}", t));
                // After a format change, a six-digit yyyyMM infix compared with an eight-digit
                // yyyyMMdd value is always smaller, so the counter restarts at 0001 under the new
                // pattern.
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", t);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (systemshijian == dangqianshijian)
                {
                    
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                qianzhui = ss.QianZhui;
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyyMM}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", t);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (systemshijian == dangqianshijian)
                {
                    
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                qianzhui = ss.QianZhui;
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyy}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyy}", t);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (systemshijian == dangqianshijian)
                {
                    
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                // The prefix-less formats set the prefix to empty, whatever prefix is stored.
                qianzhui = "";
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyyMMdd}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", t);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (systemshijian == dangqianshijian)
                {
                    
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                qianzhui = "";
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyyMM}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", t);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (systemshijian == dangqianshijian)
                {
                    
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }


            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                // This branch takes the stored prefix, as the 前缀 formats do.
                qianzhui = ss.QianZhui;
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyy}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyy}", t);
                    houzhui = "0001";
                    gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
                }
                else if (systemshijian == dangqianshijian)
                {
                    
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }


            }
            // A format string that matches none of the six branches leaves all three parts empty,
            // so an empty number is shown.
            zhangdanbianhao = qianzhui + zhongzhui + houzhui;
            txtDanJuBianHaoChuKu.Text = zhangdanbianhao;
        }


        //调整账单编号
        public void upZhangDanBianHaoChuKu()
        {
            // Advances the outbound bill number, shows it and saves all three parts with
            // gengxinSetChuKu. The save runs on both the same-period path and the new-period path.
            string qianzhui = string.Empty;
            string zhongzhui = string.Empty;
            string houzhui = string.Empty;
            //读账单编号规格
            SystemSet ss = MainClass.readsystemsetchuku();
            if (ss == null)
            {
                return;
            }
            DateTime t = DateTime.Now;
            //判断账单编号格式
            if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                qianzhui = ss.QianZhui;
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyyMMdd}", t));
                if (systemshijian > dangqianshijian)
                {
                    // New period: the infix becomes today's value and the suffix restarts at
                    // "0001".
                    zhongzhui = string.Format("{0:yyyyMMdd}", t);
                    houzhui = "0001";
                }
                else if (systemshijian == dangqianshijian)
                {
                    // Same period: the suffix plus one is left-padded to four digits, so "0009"
                    // gives 10 and then "0010". From 1000 upward no padding is added, and 9999 + 1
                    // gives the five-digit "10000".
                    int dangqiande = int.Parse(houzhui) + 1;
                    if (dangqiande < 10)
                    {
                        houzhui = "000" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 10 && dangqiande < 100)
                    {
                        houzhui = "00" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 100 && dangqiande < 1000)
                    {
                        houzhui = "0" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 1000)
                    {
                        houzhui = dangqiande.ToString();
                    }
                }
                else if (systemshijian < dangqianshijian)
                {
                    // The error path returns before saving, so the stored counter and the
                    // displayed number stay unchanged.
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                qianzhui = ss.QianZhui;
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyyMM}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", t);
                    houzhui = "0001";
                }
                else if (systemshijian == dangqianshijian)
                {
                    int dangqiande = int.Parse(houzhui) + 1;
                    if (dangqiande < 10)
                    {
                        houzhui = "000" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 10 && dangqiande < 100)
                    {
                        houzhui = "00" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 100 && dangqiande < 1000)
                    {
                        houzhui = "0" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 1000)
                    {
                        houzhui = dangqiande.ToString();
                    }
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                qianzhui = ss.QianZhui;
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyy}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyy}", t);
                    houzhui = "0001";
                }
                else if (systemshijian == dangqianshijian)
                {
                    int dangqiande = int.Parse(houzhui) + 1;
                    if (dangqiande < 10)
                    {
                        houzhui = "000" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 10 && dangqiande < 100)
                    {
                        houzhui = "00" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 100 && dangqiande < 1000)
                    {
                        houzhui = "0" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 1000)
                    {
                        houzhui = dangqiande.ToString();
                    }
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                qianzhui = "";
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyyMMdd}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", t);
                    houzhui = "0001";
                }
                else if (systemshijian == dangqianshijian)
                {
                    int dangqiande = int.Parse(houzhui) + 1;
                    if (dangqiande < 10)
                    {
                        houzhui = "000" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 10 && dangqiande < 100)
                    {
                        houzhui = "00" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 100 && dangqiande < 1000)
                    {
                        houzhui = "0" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 1000)
                    {
                        houzhui = dangqiande.ToString();
                    }
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                qianzhui = "";
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyyMM}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", t);
                    houzhui = "0001";
                }
                else if (systemshijian == dangqianshijian)
                {
                    int dangqiande = int.Parse(houzhui) + 1;
                    if (dangqiande < 10)
                    {
                        houzhui = "000" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 10 && dangqiande < 100)
                    {
                        houzhui = "00" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 100 && dangqiande < 1000)
                    {
                        houzhui = "0" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 1000)
                    {
                        houzhui = dangqiande.ToString();
                    }
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }


            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                // This branch takes the stored prefix, while the other two prefix-less branches
                // use an empty prefix.
                qianzhui = ss.QianZhui;
                //先判断当前中缀是否等于现在日期
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;
                int dangqianshijian = int.Parse(zhongzhui);
                int systemshijian = int.Parse(string.Format("{0:yyyy}", t));
                if (systemshijian > dangqianshijian)
                {
                    zhongzhui = string.Format("{0:yyyy}", t);
                    houzhui = "0001";
                }
                else if (systemshijian == dangqianshijian)
                {
                    int dangqiande = int.Parse(houzhui) + 1;
                    if (dangqiande < 10)
                    {
                        houzhui = "000" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 10 && dangqiande < 100)
                    {
                        houzhui = "00" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 100 && dangqiande < 1000)
                    {
                        houzhui = "0" + dangqiande.ToString();
                    }
                    else if (dangqiande >= 1000)
                    {
                        houzhui = dangqiande.ToString();
                    }
                }
                else if (systemshijian < dangqianshijian)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }


            }
            //修改账单编号
            zhangdanbianhao = qianzhui + zhongzhui + houzhui;
            //显示账单编号
            txtDanJuBianHaoChuKu.Text = zhangdanbianhao;
            //调整数据库
            gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
        }


        /// <summary>
        /// Writes prefix, infix and suffix to the softSystemSet row with id 2. Every error is
        /// swallowed, so callers cannot tell whether the counter was stored.
        /// </summary>
        public void gengxinSetChuKu(string qianzhui, string zhongzhui, string houzhui)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql;
                    sql = sql = "UPDATE " + MainClass.softSystemSet + " set qianzhui=@qianzhui,zhongzhui=@zhongzhui,houzhui=@houzhui where id=2;";
                    try
                    {
                        using (var cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@qianzhui", qianzhui);
                            cmd.Parameters.AddWithValue("@zhongzhui", zhongzhui);
                            cmd.Parameters.AddWithValue("@houzhui", houzhui);
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                return;
                            }
                        }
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


        private void ShuLiangChuKuChanged(object sender, TextChangedEventArgs e)
        {
            // Quantity cell handler for the selected outbound row. Empty text returns at once with
            // no checks and no changes.
            string nowtext = ((TextBox)sender).Text.Trim();
            if (nowtext.Equals(""))
            {
                return;
            }
            // Any exception ends silently in the empty catch, for example when no row is selected
            // (SelectedIndex -1) or when KuCun is not a number.
            try
            {
                //只允许录入正整数和小数
                Regex regex = new Regex("^[0-9]+(\\.[0-9]{0," + MainClass.shuLiangWeiShu + "})?$");
                // The pattern accepts digits, optionally followed by a dot and at most
                // shuLiangWeiShu decimal digits. With 2, "12", "12." and "12.34" match, while
                // "12.345", ".5" and "-1" do not.
                if (regex.IsMatch(nowtext))
                {
                    //判断是否大于数据库数量
                    if (float.Parse(nowtext) > float.Parse(productAllChuKu[dataGridChuKu.SelectedIndex].KuCun))
                    {
                        // A quantity above the selected row's KuCun is refused. The text reverts
                        // to editQian, the last accepted value, and is selected whole.
                        MessageBox.Show("输入数量大于库存数量");
                        ((TextBox)sender).Text = editQian;
                        if (!editQian.Equals(""))
                        {
                            ((TextBox)sender).Select(0, editQian.Length);
                        }
                        return;
                    }

                    // Exactly "0" is stored as "0", without decimal formatting.
                    if (nowtext.Equals("0"))
                    {
                        productAllChuKu[dataGridChuKu.SelectedIndex].ShuLiang = "0";
                        editQian = "0";
                    }
                    else if (!nowtext.Substring(nowtext.Length - 1, 1).Equals("."))
                    {
                        // A complete number is reformatted to shuLiangWeiShu decimals for the row
                        // and editQian, but the box keeps the typed text. For example, "3" with 2
                        // decimals stores "3.00".
                        string fonmattxt = float.Parse(nowtext).ToString("F" + MainClass.shuLiangWeiShu);
                        productAllChuKu[dataGridChuKu.SelectedIndex].ShuLiang = fonmattxt;
                        editQian = fonmattxt;
                    }
                    else
                    {
                        // Trailing dot: the part before it is formatted, so "3." becomes "3.00".
                        // That is written back to the box with the decimals selected (start 2,
                        // length 2), so the next keystrokes replace them. The write raises this
                        // handler again with "3.00", which takes the branch above.
                        string fonmattxt = float.Parse(nowtext.Substring(0, nowtext.Length - 1)).ToString("F" + MainClass.shuLiangWeiShu);
                        productAllChuKu[dataGridChuKu.SelectedIndex].ShuLiang = fonmattxt;
                        int qzzuobiao = fonmattxt.IndexOf(".", 0);
                        if (qzzuobiao != -1)
                        {
                            ((TextBox)sender).Text = fonmattxt;
                            ((TextBox)sender).Select(qzzuobiao + 1, int.Parse(MainClass.shuLiangWeiShu));
                            editQian = fonmattxt;
                        }
                    }


                    // The selected row index and its new quantity are passed to upJiSuanChuKu
                    // together with the value 1.
                    upJiSuanChuKu(1, dataGridChuKu.SelectedIndex, productAllChuKu[dataGridChuKu.SelectedIndex].ShuLiang);
                }
                else
                {
                    // Text that does not match the pattern is refused the same way: the box
                    // reverts to editQian, which is selected when it is not empty.
                    MessageBox.Show("输入格式不符合数量类格式\n大于0的整数或小数\n小数位数:" + MainClass.shuLiangWeiShu + "位");
                    ((TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((TextBox)sender).Select(0, editQian.Length);
                    }
                }
            }
            catch
            {

            }

        }
        #endregion
    }
}
