/*
 * Runs the main window: on load it stamps the title and header fields, fills a grid with
 * unreviewed records and reads the numbering settings and the company details. Unreviewed records
 * come from the tables named by MainClass.softRuKuTable and MainClass.softChuKuTable. The admin
 * user gets every such record; other users get only their own from the first table. The number
 * shown in txtDanJuBianHao has three parts, qianzhui, zhongzhui and houzhui, stored in row id=1 of
 * the settings table. readZhangDanBianHao only rolls the period part forward, while
 * upZhangDanBianHao also advances the counter and writes all three parts back through
 * gengxinSetQZH. Several values are copied into MainClass static fields so that other code can
 * read them.
 */
using System;
using System.Collections.Generic;
using Npgsql;
using System.Windows;
using System.Windows.Controls;

namespace MileZa
{
    public partial class MainForm : System.Windows.Window
    {
        /// <summary>
        /// Grid source list. Window_Loaded binds this same instance to dataGridDaiBan, and the read
        /// methods clear and refill it in place. List&lt;T&gt; raises no collection-change events,
        /// so the grid only shows new or removed items after its ItemsSource is reassigned.
        /// </summary>
        private List<DaiBan> daiBans = new List<DaiBan>();
        /// <summary>
        /// Last composed number, prefix + period part + counter, as set by readZhangDanBianHao or
        /// upZhangDanBianHao; it keeps its old value whenever either of them returns early.
        /// </summary>
        private string zhangdanbianhao = string.Empty;
        private string editQian=string.Empty;
        private List<ProductAll> productAlls = new List<ProductAll>();
        private List< ProductAll> productChaXun = new List<ProductAll>();
        private List<ProductAllChuKu> productChaXunChuKu = new List<ProductAllChuKu>();
        private List<ProductAll> productAllChuKu = new List<ProductAll>();
        private List<string> chuKuCangKu = new List<string>();
        private gregn6Lib.GridppReport Report = new gregn6Lib.GridppReport();
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Startup order matters: into and the list load run first, then systemset, which ends by
        /// calling readZhangDanBianHao, then readDanWei and readPrintXinXi. An exception from any
        /// step stops the ones after it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The time in the title is taken once at load, to the minute, and is not refreshed.
            this.Title = MileZa.Properties.Resources.title + "   当前用户:" + MainClass.dengLu.UserName + "   登陆时间:" + System.DateTime.Now.ToString("yyyy/MM/dd HH:mm") + "   当前账套:" + MainClass.softZhangTao;
            into();
            // Exact, case-sensitive match of the logged-in name against MainClass.softAdmin
            // decides whether all unreviewed records are listed or the per-user list is used.
            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
            {
                readDaiBan();
            }
            else
            {
                readZhiDingDaiBan();
            }
            // Built after the read so it counts what was actually loaded; if a read failed
            // partway, it counts only the records added before the failure.
            labelDaiBan.Content = "当前共 " + daiBans.Count.ToString() + " 条待办事宜";
            dataGridDaiBan.ItemsSource = daiBans;
            systemset();
            readDanWei();
            readPrintXinXi();
            
        }
       /// <summary>
       /// Seeds both entry forms with the current time, to the minute, and the logged-in user's
       /// name, and hides two labels on each form. It then reads the second form's number through
       /// readZhangDanBianHaoChuKu.
       /// </summary>
       public void into()
        {
            txtRuKuRiQi.Text = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            txtRKJSR.Text = MainClass.dengLu.UserName;
            rukudayinfou.Visibility = System.Windows.Visibility.Hidden;
            labshenhe.Visibility = System.Windows.Visibility.Hidden;
            //出库
            txtCKRiQi.Text = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            txtCKJSR.Text = MainClass.dengLu.UserName;
            rukudayinfouCK.Visibility = Visibility.Hidden;
            labshenheCK.Visibility = Visibility.Hidden;
            //账单编号
            readZhangDanBianHaoChuKu();
        }
        /// <summary>
        /// Loads the two settings records in turn. A null first record skips everything, including
        /// the MainClass digit counts and readZhangDanBianHao. A null second record returns after
        /// only the first combo box has been set up.
        /// </summary>
        public void systemset()
        {
            SystemSet systemset = MainClass.readsystemset();
            if (systemset == null)
            {
                return;
            }
            // The six format choices are added only while the combo text is empty. Once Text holds
            // the stored format, a repeated call does not add the items again. The Text assignment
            // after them selects the stored value among the added items.
            if (cboxZHGS.Text.Equals(""))
            {
                cboxZHGS.Items.Add("前缀+年月日+0000递增");
                cboxZHGS.Items.Add("前缀+年月+0000递增");
                cboxZHGS.Items.Add("前缀+年+0000递增");
                cboxZHGS.Items.Add("年月日+0000递增");
                cboxZHGS.Items.Add("年月+0000递增");
                cboxZHGS.Items.Add("年+0000递增");

                cboxZHGS.Text = systemset.ZhangDanBianHaoGeShi;
            }
            SystemSet systemsetchuku = MainClass.readsystemsetchuku();
            if (systemsetchuku == null)
            {
                return;
            }
            if (cboxCKBHGS.Text.Equals(""))
            {
                cboxCKBHGS.Items.Add("前缀+年月日+0000递增");
                cboxCKBHGS.Items.Add("前缀+年月+0000递增");
                cboxCKBHGS.Items.Add("前缀+年+0000递增");
                cboxCKBHGS.Items.Add("年月日+0000递增");
                cboxCKBHGS.Items.Add("年月+0000递增");
                cboxCKBHGS.Items.Add("年+0000递增");

                cboxCKBHGS.Text = systemsetchuku.ZhangDanBianHaoGeShi;
            }
            // Reached only when both records loaded, so txtQZ and txtCKQZ are both set or neither
            // is.
            txtQZ.Text = systemset.QianZhui;
            txtCKQZ.Text = systemsetchuku.QianZhui;
            txtShuLiangWeiShu.Text = systemset.ShuLiangXiaoShuWeiShu;
       
            txtJiaGeWeiShu.Text = systemset.JiaGeXiaoShuWeiShu;
            // Trimmed copies go to MainClass statics so the digit counts are shared outside this
            // window; the text boxes above keep the untrimmed values.
            MainClass.shuLiangWeiShu =systemset.ShuLiangXiaoShuWeiShu.Trim();
            MainClass.jiaGeWeiShu =systemset.JiaGeXiaoShuWeiShu.Trim();
            //账单编号
            readZhangDanBianHao();

        }
        //读取单位
        public void readDanWei()
        {          
            // The outer catch covers opening the connection and the inner one covers the query;
            // both show the same message, so the two failures cannot be told apart from the
            // screen.
            try
            {
                using (NpgsqlConnection pgconn = new NpgsqlConnection(MainClass.connString))
                {
                    pgconn.Open();
                    string strsql = "SELECT * FROM " + MainClass.softQiYeXinXi + " where id = 1;";
                    try
                    {
                        using (NpgsqlCommand pgcmd = new NpgsqlCommand(strsql, pgconn))
                        {
                            using (NpgsqlDataReader pgread = pgcmd.ExecuteReader())
                            {
                                while (pgread.Read())
                                {
                                    txtqiyeming.Text = pgread["qiyemingcheng"].ToString();
                                    txtdianhua.Text = pgread["dianhua"].ToString();
                                    txtdizhi.Text = pgread["dizhi"].ToString();
                                    txtRKDJSM.Text = pgread["rudanjushuoming"].ToString();
                                    txtCKDJSM.Text = pgread["chudanjushuoming"].ToString();

                                    MainClass.qiYeMingCheng = pgread["qiyemingcheng"].ToString();
                                    MainClass.dianHua = pgread["dianhua"].ToString();
                                    MainClass.diZhi = pgread["dizhi"].ToString();
                                    MainClass.ruDanJuShuoMing=pgread["rudanjushuoming"].ToString();
                                    MainClass.chuDanJuShuoMing =pgread["chudanjushuoming"].ToString();
                                    // Only the first row is used; the break stops the read even if
                                    // more rows with id 1 come back.
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("企业信息读取失败");
                    }
                }
            }
            catch
            {
                MessageBox.Show("企业信息读取失败");
            }
        }
        //载入待办
        public void readDaiBan()
        {
            daiBans.Clear();
            // One running counter covers both queries, so numbering continues across them. For
            // example, two records from the first table and one from the second get XuHao 1, 2 and
            // 3.
            int n = 1;
            try
            {
                using (NpgsqlConnection pgconn = new NpgsqlConnection(MainClass.connString))
                {
                    pgconn.Open();
                    string strsql = "SELECT * FROM " + MainClass.softRuKuTable + " where danjuxuhao = '0' ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand pgcmd = new NpgsqlCommand(strsql, pgconn))
                        {

                            // The reader is closed by its using block before the second command
                            // runs on the same connection, which Npgsql requires since it allows
                            // one open reader per connection by default.
                            using (NpgsqlDataReader pgread = pgcmd.ExecuteReader())
                            {
                                while (pgread.Read())
                                {
                                    // The shenhe filter is applied in C# on the string form of the
                                    // column; a null column gives an empty string and the record
                                    // is skipped.
                                    if (pgread["shenhe"].ToString().Equals("0"))
                                    {
                                        DaiBan dai = new DaiBan();
                                        dai.XuHao = n.ToString();
                                        dai.XuanZe = false;
                                        dai.DaiBanShiYi = "入库记录待审核";
                                        dai.JuTiShiYi = pgread["danjubianhao"].ToString();
                                        dai.JingBanRen = pgread["jingshouren"].ToString();
                                        daiBans.Add(dai);
                                        n = n + 1;
                                    }
                                }
                            }
                        }
                        // The table name is concatenated in while the filter value is written into
                        // the SQL text, so this query takes no parameters.
                        using (NpgsqlCommand pgcmd1 = new NpgsqlCommand("SELECT * FROM " + MainClass.softChuKuTable + " where danjuxuhao = '0' ORDER BY id ASC;", pgconn))
                        {
                            using (NpgsqlDataReader pgread = pgcmd1.ExecuteReader())
                            {
                                while (pgread.Read())
                                {
                                    if (pgread["shenhe"].ToString().Equals("0"))
                                    {
                                        DaiBan dai = new DaiBan();
                                        dai.XuHao = n.ToString();
                                        dai.XuanZe = false;
                                        dai.DaiBanShiYi = "出库记录待审核";
                                        dai.JuTiShiYi = pgread["danjubianhao"].ToString();
                                        dai.JingBanRen = pgread["jingshouren"].ToString();
                                        daiBans.Add(dai);
                                        n = n + 1;
                                    }
                                }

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
        //读取该经手人的待办
        public void readZhiDingDaiBan()
        {
            daiBans.Clear();
            int n = 1;
            try
            {
                using (NpgsqlConnection pgconn = new NpgsqlConnection(MainClass.connString))
                {
                    pgconn.Open();
                    string strsql = "SELECT * FROM " + MainClass.softRuKuTable + " where danjuxuhao = '0' and jingshouren=@jingshouren ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand pgcmd = new NpgsqlCommand(strsql, pgconn))
                        {
                            pgcmd.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            using (NpgsqlDataReader pgread = pgcmd.ExecuteReader())
                            {
                                while (pgread.Read())
                                {
                                    if (pgread["shenhe"].ToString().Equals("0"))
                                    {
                                        DaiBan dai = new DaiBan();
                                        dai.XuHao = n.ToString();
                                        dai.XuanZe = false;
                                        // A negative benciyingfu gives the other label. For
                                        // example, "-12.5" parses to -12.5, which is less than 0,
                                        // so the record is labelled "入库退货记录待审核". float.Parse uses
                                        // the current culture. A value it cannot parse throws into
                                        // the empty catch below, and loading stops with the
                                        // records added so far.
                                        if (float.Parse(pgread["benciyingfu"].ToString()) < 0)
                                        {
                                            dai.DaiBanShiYi = "入库退货记录待审核";
                                        }
                                        else
                                        {
                                            dai.DaiBanShiYi = "入库记录待审核";
                                        }                                     
                                        dai.JuTiShiYi = pgread["danjubianhao"].ToString();
                                        dai.JingBanRen = pgread["jingshouren"].ToString();
                                        daiBans.Add(dai);
                                        n = n + 1;
                                    }
                                }

                            }
                        }
                        // Also not filtered by jingshouren, unlike the query above.
                        using (NpgsqlCommand pgcmd1 = new NpgsqlCommand("SELECT * FROM " + MainClass.softChuKuTable + " where danjuxuhao = '0' ORDER BY id ASC;", pgconn))
                        {
                            using (NpgsqlDataReader pgread = pgcmd1.ExecuteReader())
                            {
                                while (pgread.Read())
                                {
                                    if (pgread["shenhe"].ToString().Equals("0"))
                                    {
                                        DaiBan dai = new DaiBan();
                                        dai.XuHao = n.ToString();
                                        dai.XuanZe = false;
                                        dai.DaiBanShiYi = "出库记录待审核";
                                        dai.JuTiShiYi = pgread["danjubianhao"].ToString();
                                        dai.JingBanRen = pgread["jingshouren"].ToString();
                                        daiBans.Add(dai);
                                        n = n + 1;
                                    }
                                }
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
        //更新账单编号
        public void gengxinSetQZH(string qianzhui,string zhongzhui,string houzhui)
        {
            try
            {
                using (NpgsqlConnection pgconn = new NpgsqlConnection(MainClass.connString))
                {
                    pgconn.Open();
                    string strsql = "UPDATE " + MainClass.softSystemSet+" set qianzhui=@qianzhui,zhongzhui=@zhongzhui,houzhui=@houzhui where id=1;";
                    try
                    {
                        using (NpgsqlCommand pgcmd = new NpgsqlCommand(strsql, pgconn))
                        {
                            pgcmd.Parameters.AddWithValue("@qianzhui", qianzhui);
                            pgcmd.Parameters.AddWithValue("@zhongzhui", zhongzhui);
                            pgcmd.Parameters.AddWithValue("@houzhui", houzhui);
                            using (NpgsqlDataReader pgread = pgcmd.ExecuteReader())
                            {}
                        }
                    }
                    catch { }
                }
            }
            catch
            {
            }
        }
        //读取账单编号
        public void readZhangDanBianHao()
        {
            string Qian = string.Empty;
            string Zhong = string.Empty;
            string Hou = string.Empty;
            SystemSet systemset = MainClass.readsystemset();
            if (systemset == null)
            {
                return;
            }
            DateTime dt = DateTime.Now;
            // Formats are matched by exact string. If none matches, all three parts stay empty, so
            // an empty number is stored in the field and the text box is cleared.
            if (systemset.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                Qian = systemset.QianZhui;
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                // int.Parse throws if zhongzhui is empty or not numeric, and nothing in this
                // method catches it.
                int aas=int.Parse(Zhong);
                int aad=int.Parse(string.Format("{0:yyyyMMdd}", dt));

                if (aad > aas)
                {
                    Zhong = string.Format("{0:yyyyMMdd}", dt);
                    Hou = "0001";
                    //更新
                    gengxinSetQZH(Qian, Zhong, Hou);
                }
                else if (aad == aas)
                {

                }
                else if (aad < aas)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                Qian = systemset.QianZhui;
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyyMM}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyyMM}", dt);
                    Hou = "0001";
                    //更新
                    gengxinSetQZH(Qian, Zhong, Hou);
                }
                else if (shijian == aad)
                {

                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                Qian = systemset.QianZhui;
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyy}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyy}", dt);
                    Hou = "0001";
                    //更新
                    gengxinSetQZH(Qian, Zhong, Hou);
                }
                else if (shijian == aad)
                {

                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                // The formats without a prefix build the number from an empty qianzhui. On
                // rollover, that empty value is what gengxinSetQZH writes back to the qianzhui
                // column.
                Qian = "";
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyyMMdd}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyyMMdd}", dt);
                    Hou = "0001";
                    //更新
                    gengxinSetQZH(Qian, Zhong, Hou);
                }
                else if (shijian == aad)
                {

                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                Qian = "";
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyyMM}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyyMM}", dt);
                    Hou = "0001";
                    //更新
                    gengxinSetQZH(Qian, Zhong, Hou);
                }
                else if (shijian == aad)
                {

                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                Qian = "";
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyy}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyy}", dt);
                    Hou = "0001";
                    //更新
                    gengxinSetQZH(Qian, Zhong, Hou);
                }
                else if (shijian == aad)
                {

                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            // Prefix, period and counter are joined with no separator.
            zhangdanbianhao = Qian + Zhong + Hou;
            txtDanJuBianHao.Text = zhangdanbianhao;
        }
        //更新账单编号
        public void upZhangDanBianHao()
        {
            string Qian = string.Empty;
            string Zhong = string.Empty;
            string Hou = string.Empty;
            SystemSet systemset = MainClass.readsystemset();
            if (systemset == null)
            {
                return;
            }
            DateTime dt = DateTime.Now;
            if (systemset.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                Qian = systemset.QianZhui;
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aas = int.Parse(Zhong);
                int aad = int.Parse(string.Format("{0:yyyyMMdd}", dt));

                if (aad > aas)
                {
                    Zhong = string.Format("{0:yyyyMMdd}", dt);
                    Hou = "0001";
                }
                else if (aad == aas)
                {
                    // Padding examples: "0009" becomes 10 and then "0010"; "0999" becomes 1000,
                    // which is shown as is; "9999" becomes 10000, a five-digit counter, since no
                    // branch limits the length.
                    Int32 tthou = int.Parse(systemset.HouZhui) + 1;
                    if (tthou < 10) { Hou = "000" + tthou.ToString(); }
                    else if (tthou >= 10 && tthou < 100) { Hou = "00" + tthou.ToString(); }
                    else if (tthou >= 100 && tthou < 1000) { Hou = "0" + tthou.ToString(); }
                    else if (tthou >= 1000) { Hou = tthou.ToString(); }
                }
                else if (aad < aas)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }

            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                Qian = systemset.QianZhui;
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyyMM}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyyMM}", dt);
                    Hou = "0001";
                }
                else if (shijian == aad)
                {
                    Int32 tthou = int.Parse(systemset.HouZhui) + 1;
                    if (tthou < 10) { Hou = "000" + tthou.ToString(); }
                    else if (tthou >= 10 && tthou < 100) { Hou = "00" + tthou.ToString(); }
                    else if (tthou >= 100 && tthou < 1000) { Hou = "0" + tthou.ToString(); }
                    else if (tthou >= 1000) { Hou = tthou.ToString(); }
                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                Qian = systemset.QianZhui;
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyy}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyy}", dt);
                    Hou = "0001";
                }
                else if (shijian == aad)
                {
                    Int32 tthou = int.Parse(systemset.HouZhui) + 1;
                    if (tthou < 10) { Hou = "000" + tthou.ToString(); }
                    else if (tthou >= 10 && tthou < 100) { Hou = "00" + tthou.ToString(); }
                    else if (tthou >= 100 && tthou < 1000) { Hou = "0" + tthou.ToString(); }
                    else if (tthou >= 1000) { Hou = tthou.ToString(); }
                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                Qian = "";
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyyMMdd}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyyMMdd}", dt);
                    Hou = "0001";
                }
                else if (shijian == aad)
                {
                    Int32 tthou = int.Parse(systemset.HouZhui) + 1;
                    if (tthou < 10) { Hou = "000" + tthou.ToString(); }
                    else if (tthou >= 10 && tthou < 100) { Hou = "00" + tthou.ToString(); }
                    else if (tthou >= 100 && tthou < 1000) { Hou = "0" + tthou.ToString(); }
                    else if (tthou >= 1000) { Hou = tthou.ToString(); }
                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                Qian = "";
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyyMM}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyyMM}", dt);
                    Hou = "0001";
                }
                else if (shijian == aad)
                {
                    Int32 tthou = int.Parse(systemset.HouZhui) + 1;
                    if (tthou < 10) { Hou = "000" + tthou.ToString(); }
                    else if (tthou >= 10 && tthou < 100) { Hou = "00" + tthou.ToString(); }
                    else if (tthou >= 100 && tthou < 1000) { Hou = "0" + tthou.ToString(); }
                    else if (tthou >= 1000) { Hou = tthou.ToString(); }
                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemset.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                Qian = "";
                Zhong = systemset.ZhongZhui;
                Hou = systemset.HouZhui;
                int aad = int.Parse(Zhong);
                int shijian = int.Parse(string.Format("{0:yyyy}", dt));

                if (shijian > aad)
                {
                    Zhong = string.Format("{0:yyyy}", dt);
                    Hou = "0001";
                }
                else if (shijian == aad)
                {
                    Int32 tthou = int.Parse(systemset.HouZhui) + 1;
                    if (tthou < 10) { Hou = "000" + tthou.ToString(); }
                    else if (tthou >= 10 && tthou < 100) { Hou = "00" + tthou.ToString(); }
                    else if (tthou >= 100 && tthou < 1000) { Hou = "0" + tthou.ToString(); }
                    else if (tthou >= 1000) { Hou = tthou.ToString(); }
                }
                else if (shijian < aad)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            // Reached after a matching format, and also when no format matched, in which case all
            // three parts are empty. Field, text box and database are updated in that order, and
            // the write happens whether the counter advanced or the period rolled over.
            zhangdanbianhao = Qian + Zhong + Hou;
            txtDanJuBianHao.Text = zhangdanbianhao;
            gengxinSetQZH(Qian, Zhong, Hou);
        }



        /// <summary>
        /// Sets XuanZe on every item in the list. Setting ItemsSource to null and back to the same
        /// list makes the grid rebuild its rows, so the new flags appear even if the items raise no
        /// change events.
        /// </summary>
        private void ckbSelectedAll_Checked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < daiBans.Count; i++)
            {
                daiBans[i].XuanZe = true;
            }
            this.dataGridDaiBan.ItemsSource = null;
            this.dataGridDaiBan.ItemsSource = daiBans;
        }
    }
}
