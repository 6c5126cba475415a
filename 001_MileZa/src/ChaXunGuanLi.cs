/*
 * Code-behind for a WPF window that reads voucher rows from PostgreSQL into productAlls, builds a
 * prefix + middle + suffix number from a settings table, and writes settings and stock values
 * back. readRuKuZhiDing fills the list for one voucher number, filtered by the logged-in user and
 * the checkZong box. readZhangDanBianHao gets the settings through readsystemset. When the clock
 * has passed the stored middle part, it rolls that part forward and saves the reset through
 * gengxinSetQZH before joining the parts. Each method opens its own connection from
 * MainClass.connString and passes values as parameters, with table names built from MainClass
 * fields. Database errors end the reading and settings methods without a message, while
 * gengxindayinfou shows the error text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NPOI.HPSF;
using Npgsql;

namespace MileZa
{
    /// <summary>
    /// ChaXunGuanli.xaml 的交互逻辑
    /// </summary>
    public partial class ChaXunGuanLi : Window
    {
        /// <summary>
        /// Refills productAlls with the rows whose danjubianhao equals danhao, in ascending id
        /// order, adding one ProductAll per accepted row. A row whose danjuxuhao is "0" is accepted
        /// in both modes. When checkZong is checked, every other row is skipped; when it is
        /// unchecked, those rows are added with all fields copied. Example: rows with danjuxuhao 0,
        /// 1 and 2 give one entry (XuHao 1) when checked and three entries (XuHao 1, 2, 3) when
        /// unchecked.
        /// </summary>
        public void readRuKuZhiDing(string danhao)
        {
            // The list is cleared before any query runs. After an early return or a swallowed
            // error it therefore holds only the entries added up to that point, or nothing at all.
            productAlls.Clear();

            bool t = false;

            // IsChecked is a nullable bool, so an indeterminate (null) state counts as unchecked
            // here, the same as false.
            if (checkZong.IsChecked == true)
            {
                t = true;
            }
            else
            {
                t = false;
            }

            // Display counter for XuHao. It starts at 1 and is incremented only when an entry is
            // added, so skipped rows leave no gaps in the numbering.
            int sss = 1;

            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();

                    // The table name is concatenated from MainClass.softRuKuTable, while the
                    // voucher number travels as the @danjubianhao parameter.
                    string strStmt = "SELECT * FROM " + MainClass.softRuKuTable + " where danjubianhao =@danjubianhao ORDER BY id ASC;";

                    // Any user whose UserName differs from MainClass.softAdmin sees only rows
                    // where jingshouren equals their own name. string.Equals here is ordinal and
                    // case-sensitive, so a name differing only in letter case is not treated as
                    // the admin.
                    if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        strStmt = "SELECT * FROM " + MainClass.softRuKuTable + " where jingshouren=@jingshouren and danjubianhao =@danjubianhao ORDER BY id ASC;";

                    try
                    {
                        using (var cmd = new NpgsqlCommand(strStmt, connection))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danhao);

                            // This condition must match the one that picks the statement above, so
                            // the @jingshouren parameter is supplied exactly when the SQL refers
                            // to it.
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                                cmd.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);

                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {

                                while (rdr.Read())
                                {
                                    // Checked mode handles only rows whose danjuxuhao is "0"; rows
                                    // with any other value fall through this branch and are never
                                    // added.
                                    if (t == true)
                                    {
                                        // The test compares the column's text form, so a stored
                                        // value such as "00" or " 0" does not count as "0" and is
                                        // treated like any other line number.
                                        if (rdr["danjuxuhao"].ToString().Equals("0"))
                                        {
                                            float bencjf;
                                            // Only danjuxuhao "0" rows have benciyingfu parsed.
                                            // TryParse uses the current culture, and a NULL column
                                            // reads as "" through DBNull.ToString, which fails the
                                            // parse.
                                            if (!float.TryParse(rdr["benciyingfu"].ToString().Trim(), out bencjf))
                                            {
                                                MessageBox.Show("本次应付 格式不正确");
                                                // Returning here leaves the reader loop and disposes
                                                // the reader and connection without loading the
                                                // remaining rows. productAlls keeps the entries
                                                // added before this row.
                                                return;
                                            }

                                            // A zero or negative amount keeps the row's item
                                            // columns (bianhao through beizhu, plus kucun). A
                                            // positive amount takes the else branch, which blanks
                                            // them. Example: benciyingfu "0" keeps the item
                                            // values, and "12.5" empties them.
                                            if (bencjf <= 0)
                                            {
                                                ProductAll osa = new ProductAll();
                                                osa.XuHao = sss.ToString();


                                                osa.RuKuShiJian = rdr["rukushijian"].ToString();


                                                osa.DanJuBianHao = rdr["danjubianhao"].ToString();
                                                osa.DaYinFou = rdr["dayinfou"].ToString();

                                                // shenhe "1" maps to 已审核 and "2" maps to 拒绝审核.
                                                // Anything else, including NULL read as "", maps to
                                                // 未审核. The same mapping is repeated in every branch
                                                // below.
                                                if (rdr["shenhe"].ToString().Equals("1"))
                                                {
                                                    osa.ShenHe = "已审核";
                                                }
                                                else if (rdr["shenhe"].ToString().Equals("2"))
                                                {
                                                    osa.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    osa.ShenHe = "未审核";
                                                }

                                                osa.GongYingShang = rdr["gongyingshang"].ToString();
                                                osa.LianXiRen = rdr["lianxiren"].ToString();
                                                osa.CangKuMingCheng = rdr["cangkumingcheng"].ToString();
                                                osa.JingShouRen = rdr["jingshouren"].ToString();
                                                osa.BenCiYingFu = rdr["benciyingfu"].ToString();
                                                osa.FuKuanZhangHu = rdr["fukuanzhanghu"].ToString();
                                                osa.ZhiFuFangShi = rdr["zhifufangshi"].ToString();
                                                osa.DanJuBeiZhu = rdr["danjubeizhu"].ToString();
                                                osa.BianHao = rdr["bianhao"].ToString();
                                                osa.ShangPinMingCheng = rdr["shangpinmingcheng"].ToString();
                                                osa.GuiGe = rdr["guige"].ToString();
                                                osa.XingZhi = rdr["xingzhi"].ToString();
                                                osa.ShangPinLeiBie = rdr["shangpinleibie"].ToString();
                                                osa.TiaoXingMa = rdr["tiaoxingma"].ToString();
                                                osa.DanWei = rdr["danwei"].ToString();
                                                osa.ShuLiang = rdr["shuliang"].ToString();
                                                osa.DanJia = rdr["danjia"].ToString();
                                                osa.ZheKouLv = rdr["zhekoulv"].ToString();
                                                osa.ShuiLv = rdr["shuilv"].ToString();
                                                osa.HanShuiJia = rdr["hanshuijia"].ToString();
                                                osa.ShuiE = rdr["shuie"].ToString();
                                                osa.QiTaFeiYong = rdr["qitafeiyong"].ToString();
                                                osa.ZongJinE = rdr["zongjine"].ToString();
                                                osa.ChuKuDanJia = rdr["chukudanjia"].ToString();
                                                osa.BeiZhu = rdr["beizhu"].ToString();
                                                // Copied as read, so every entry built in this
                                                // branch carries DanJuXuHao "0".
                                                osa.DanJuXuHao = rdr["danjuxuhao"].ToString();


                                                osa.KuCun = rdr["kucun"].ToString();

                                                osa.ID = rdr["id"].ToString();

                                                osa.XiangXiBeiZhu = rdr["xiangxibeizhu"].ToString();

                                                // Entries are appended in reader order, which the
                                                // ORDER BY makes ascending id.
                                                productAlls.Add(osa);

                                                sss++;
                                            }
                                            else
                                            {
                                                // Positive benciyingfu: the header fields, ID and
                                                // xiangxibeizhu are copied, but the item columns are
                                                // replaced by empty strings instead of being read.
                                                ProductAll osa = new ProductAll();
                                                osa.XuHao = sss.ToString();


                                                osa.RuKuShiJian = rdr["rukushijian"].ToString();


                                                osa.DanJuBianHao = rdr["danjubianhao"].ToString();
                                                osa.DaYinFou = rdr["dayinfou"].ToString();

                                                if (rdr["shenhe"].ToString().Equals("1"))
                                                {
                                                    osa.ShenHe = "已审核";
                                                }
                                                else if (rdr["shenhe"].ToString().Equals("2"))
                                                {
                                                    osa.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    osa.ShenHe = "未审核";
                                                }

                                                osa.GongYingShang = rdr["gongyingshang"].ToString();
                                                osa.LianXiRen = rdr["lianxiren"].ToString();
                                                osa.CangKuMingCheng = rdr["cangkumingcheng"].ToString();
                                                osa.JingShouRen = rdr["jingshouren"].ToString();
                                                osa.BenCiYingFu = rdr["benciyingfu"].ToString();
                                                osa.FuKuanZhangHu = rdr["fukuanzhanghu"].ToString();
                                                osa.ZhiFuFangShi = rdr["zhifufangshi"].ToString();
                                                osa.DanJuBeiZhu = rdr["danjubeizhu"].ToString();
                                                // The blanks exist only in the displayed entry;
                                                // nothing is written back to the table.
                                                osa.BianHao = "";
                                                osa.ShangPinMingCheng = "";
                                                osa.GuiGe = "";
                                                osa.XingZhi = "";
                                                osa.ShangPinLeiBie = "";
                                                osa.TiaoXingMa = "";
                                                osa.DanWei = "";
                                                osa.ShuLiang = "";
                                                osa.DanJia = "";
                                                osa.ZheKouLv = "";
                                                osa.ShuiLv = "";
                                                osa.HanShuiJia = "";
                                                osa.ShuiE = "";
                                                osa.QiTaFeiYong = "";
                                                osa.ZongJinE = "";
                                                osa.ChuKuDanJia = "";
                                                osa.BeiZhu = "";
                                                osa.DanJuXuHao = rdr["danjuxuhao"].ToString();

                                                osa.ID = rdr["id"].ToString();

                                                // KuCun is blanked as well, unlike the
                                                // zero-or-negative case, which reads kucun.
                                                osa.KuCun = "";

                                                osa.XiangXiBeiZhu = rdr["xiangxibeizhu"].ToString();

                                                productAlls.Add(osa);

                                                sss++;
                                            }

                                        }

                                    }
                                    else
                                    {
                                        // Unchecked mode handles danjuxuhao "0" rows exactly as
                                        // checked mode does, including the benciyingfu parse, the
                                        // early return on bad text and the blanking on a positive
                                        // amount.
                                        if (rdr["danjuxuhao"].ToString().Equals("0"))
                                        {
                                            float bencjf;
                                            if (!float.TryParse(rdr["benciyingfu"].ToString().Trim(), out bencjf))
                                            {
                                                MessageBox.Show("本次应付 格式不正确");
                                                return;
                                            }

                                            // Same split as in checked mode: zero or negative
                                            // keeps the item columns, and positive blanks them
                                            // further down.
                                            if (bencjf <= 0)
                                            {
                                                ProductAll osa = new ProductAll();
                                                osa.XuHao = sss.ToString();


                                                osa.RuKuShiJian = rdr["rukushijian"].ToString();


                                                osa.DanJuBianHao = rdr["danjubianhao"].ToString();
                                                osa.DaYinFou = rdr["dayinfou"].ToString();

                                                if (rdr["shenhe"].ToString().Equals("1"))
                                                {
                                                    osa.ShenHe = "已审核";
                                                }
                                                else if (rdr["shenhe"].ToString().Equals("2"))
                                                {
                                                    osa.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    osa.ShenHe = "未审核";
                                                }

                                                osa.GongYingShang = rdr["gongyingshang"].ToString();
                                                osa.LianXiRen = rdr["lianxiren"].ToString();
                                                osa.CangKuMingCheng = rdr["cangkumingcheng"].ToString();
                                                osa.JingShouRen = rdr["jingshouren"].ToString();
                                                osa.BenCiYingFu = rdr["benciyingfu"].ToString();
                                                osa.FuKuanZhangHu = rdr["fukuanzhanghu"].ToString();
                                                osa.ZhiFuFangShi = rdr["zhifufangshi"].ToString();
                                                osa.DanJuBeiZhu = rdr["danjubeizhu"].ToString();
                                                osa.BianHao = rdr["bianhao"].ToString();
                                                osa.ShangPinMingCheng = rdr["shangpinmingcheng"].ToString();
                                                osa.GuiGe = rdr["guige"].ToString();
                                                osa.XingZhi = rdr["xingzhi"].ToString();
                                                osa.ShangPinLeiBie = rdr["shangpinleibie"].ToString();
                                                osa.TiaoXingMa = rdr["tiaoxingma"].ToString();
                                                osa.DanWei = rdr["danwei"].ToString();
                                                osa.ShuLiang = rdr["shuliang"].ToString();
                                                osa.DanJia = rdr["danjia"].ToString();
                                                osa.ZheKouLv = rdr["zhekoulv"].ToString();
                                                osa.ShuiLv = rdr["shuilv"].ToString();
                                                osa.HanShuiJia = rdr["hanshuijia"].ToString();
                                                osa.ShuiE = rdr["shuie"].ToString();
                                                osa.QiTaFeiYong = rdr["qitafeiyong"].ToString();
                                                osa.ZongJinE = rdr["zongjine"].ToString();
                                                osa.ChuKuDanJia = rdr["chukudanjia"].ToString();
                                                osa.BeiZhu = rdr["beizhu"].ToString();
                                                osa.DanJuXuHao = rdr["danjuxuhao"].ToString();
                                                osa.KuCun = rdr["kucun"].ToString();

                                                osa.ID = rdr["id"].ToString();

                                                osa.XiangXiBeiZhu = rdr["xiangxibeizhu"].ToString();

                                                productAlls.Add(osa);

                                                sss++;
                                            }
                                            else
                                            {
                                                // Positive benciyingfu in unchecked mode: item
                                                // columns and KuCun are set to empty strings, as in
                                                // the matching checked-mode branch.
                                                ProductAll osa = new ProductAll();
                                                osa.XuHao = sss.ToString();


                                                osa.RuKuShiJian = rdr["rukushijian"].ToString();


                                                osa.DanJuBianHao = rdr["danjubianhao"].ToString();
                                                osa.DaYinFou = rdr["dayinfou"].ToString();

                                                if (rdr["shenhe"].ToString().Equals("1"))
                                                {
                                                    osa.ShenHe = "已审核";
                                                }
                                                else if (rdr["shenhe"].ToString().Equals("2"))
                                                {
                                                    osa.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    osa.ShenHe = "未审核";
                                                }

                                                osa.GongYingShang = rdr["gongyingshang"].ToString();
                                                osa.LianXiRen = rdr["lianxiren"].ToString();
                                                osa.CangKuMingCheng = rdr["cangkumingcheng"].ToString();
                                                osa.JingShouRen = rdr["jingshouren"].ToString();
                                                osa.BenCiYingFu = rdr["benciyingfu"].ToString();
                                                osa.FuKuanZhangHu = rdr["fukuanzhanghu"].ToString();
                                                osa.ZhiFuFangShi = rdr["zhifufangshi"].ToString();
                                                osa.DanJuBeiZhu = rdr["danjubeizhu"].ToString();
                                                osa.BianHao = "";
                                                osa.ShangPinMingCheng = "";
                                                osa.GuiGe = "";
                                                osa.XingZhi = "";
                                                osa.ShangPinLeiBie = "";
                                                osa.TiaoXingMa = "";
                                                osa.DanWei = "";
                                                osa.ShuLiang = "";
                                                osa.DanJia = "";
                                                osa.ZheKouLv = "";
                                                osa.ShuiLv = "";
                                                osa.HanShuiJia = "";
                                                osa.ShuiE = "";
                                                osa.QiTaFeiYong = "";
                                                osa.ZongJinE = "";
                                                osa.ChuKuDanJia = "";
                                                osa.BeiZhu = "";
                                                osa.DanJuXuHao = rdr["danjuxuhao"].ToString();

                                                osa.ID = rdr["id"].ToString();

                                                osa.KuCun = "";

                                                osa.XiangXiBeiZhu = rdr["xiangxibeizhu"].ToString();

                                                productAlls.Add(osa);

                                                sss++;
                                            }


                                        }
                                        else
                                        {
                                            // Rows whose danjuxuhao is not "0" are added only in
                                            // unchecked mode, and they always keep every item
                                            // column. benciyingfu is copied but not parsed here,
                                            // so malformed text in these rows does not stop the
                                            // load.
                                            ProductAll osa = new ProductAll();
                                            osa.XuHao = sss.ToString();


                                            osa.RuKuShiJian = rdr["rukushijian"].ToString();


                                            osa.DanJuBianHao = rdr["danjubianhao"].ToString();
                                            osa.DaYinFou = rdr["dayinfou"].ToString();

                                            if (rdr["shenhe"].ToString().Equals("1"))
                                            {
                                                osa.ShenHe = "已审核";
                                            }
                                            else if (rdr["shenhe"].ToString().Equals("2"))
                                            {
                                                osa.ShenHe = "拒绝审核";
                                            }
                                            else
                                            {
                                                osa.ShenHe = "未审核";
                                            }

                                            osa.GongYingShang = rdr["gongyingshang"].ToString();
                                            osa.LianXiRen = rdr["lianxiren"].ToString();
                                            osa.CangKuMingCheng = rdr["cangkumingcheng"].ToString();
                                            osa.JingShouRen = rdr["jingshouren"].ToString();
                                            osa.BenCiYingFu = rdr["benciyingfu"].ToString();
                                            osa.FuKuanZhangHu = rdr["fukuanzhanghu"].ToString();
                                            osa.ZhiFuFangShi = rdr["zhifufangshi"].ToString();
                                            osa.DanJuBeiZhu = rdr["danjubeizhu"].ToString();
                                            osa.BianHao = rdr["bianhao"].ToString();
                                            osa.ShangPinMingCheng = rdr["shangpinmingcheng"].ToString();
                                            osa.GuiGe = rdr["guige"].ToString();
                                            osa.XingZhi = rdr["xingzhi"].ToString();
                                            osa.ShangPinLeiBie = rdr["shangpinleibie"].ToString();
                                            osa.TiaoXingMa = rdr["tiaoxingma"].ToString();
                                            osa.DanWei = rdr["danwei"].ToString();
                                            osa.ShuLiang = rdr["shuliang"].ToString();
                                            osa.DanJia = rdr["danjia"].ToString();
                                            osa.ZheKouLv = rdr["zhekoulv"].ToString();
                                            osa.ShuiLv = rdr["shuilv"].ToString();
                                            osa.HanShuiJia = rdr["hanshuijia"].ToString();
                                            osa.ShuiE = rdr["shuie"].ToString();
                                            osa.QiTaFeiYong = rdr["qitafeiyong"].ToString();
                                            osa.ZongJinE = rdr["zongjine"].ToString();
                                            osa.ChuKuDanJia = rdr["chukudanjia"].ToString();
                                            osa.BeiZhu = rdr["beizhu"].ToString();
                                            osa.DanJuXuHao = rdr["danjuxuhao"].ToString();

                                            osa.ID = rdr["id"].ToString();

                                            // kucun is the column that gengxindayinfou overwrites,
                                            // so this shows the latest value written there.
                                            osa.KuCun = rdr["kucun"].ToString();

                                            osa.XiangXiBeiZhu = rdr["xiangxibeizhu"].ToString();

                                            productAlls.Add(osa);

                                            sss++;
                                        }
                                    }

                                }
                                // Reached after the last row. A query that matches nothing leaves
                                // productAlls empty.
                                return;
                            }
                        }
                    }
                    catch
                    {


                        // Errors from the command or reader end the method without a message, and
                        // productAlls keeps whatever entries were added before the failure.
                        return;
                    }
                }
            }
            catch
            {
                // Errors while opening the connection also return silently. At that point
                // productAlls has already been cleared and stays empty.
                return;
            }
        }


        /// <summary>
        /// Builds a number as prefix + middle + suffix from the settings row, where the middle is a
        /// date stamp at the granularity the format names (yyyyMMdd, yyyyMM or yyyy). When the
        /// clock has passed the stored middle, the middle becomes the current stamp, the suffix
        /// restarts at "0001", and both are saved through gengxinSetQZH. When they are equal, the
        /// stored suffix is returned unchanged, since nothing here increments it. The result is an
        /// empty string when settings cannot be read, the clock is behind, or the format is not one
        /// of the six below.
        /// </summary>
        public string readZhangDanBianHao()
        {
            string zhangdanbianhao = string.Empty;
           
            string qianzhui = string.Empty;
            string zhongzhui = string.Empty;
            string houzhui = string.Empty;

            // readsystemset returns null on any database or parse error, or when the clock is
            // earlier than the stored middle. Either way this method returns an empty string
            // without a message of its own.
            SystemSet ss = readsystemset();

            if (ss == null)
                return zhangdanbianhao;

            // Taken once, so the comparison and the new middle in the same call come from one
            // instant.
            DateTime now = DateTime.Now;

            // Formats match by exact string equality with the stored setting. Text outside these
            // six matches no branch, so all three parts stay empty and the result is "".
            if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                qianzhui = ss.QianZhui;
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                // int.Parse throws FormatException for an empty or non-numeric stored middle. No
                // catch exists in this method, so the exception reaches the caller.
                int zonzzhui = int.Parse(zhongzhui);

                // yyyyMMdd read as an integer preserves chronological order, so a greater value
                // means a later day, and eight digits fit in an int.
                int xitongshijian = int.Parse(string.Format("{0:yyyyMMdd}", now));

                // Example: if the stored middle is one day behind today, the middle becomes
                // today's yyyyMMdd and the suffix "0001", so the result is prefix + today +
                // "0001".
                if (xitongshijian > zonzzhui)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", now);

                    houzhui = "0001";

                    // The reset is saved before the number is returned. gengxinSetQZH swallows its
                    // own errors, so the new number is returned whether or not the save took
                    // effect.
                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);
                }
                else if (xitongshijian == zonzzhui)
                {

                }
                else if (xitongshijian < zonzzhui)
                {
                    // The clock is earlier than the stored middle: show a message and return
                    // empty, leaving settings untouched. readsystemset has already rejected this
                    // case at the granularity implied by the middle's length. This branch is
                    // therefore reached when that granularity differs from the selected format's,
                    // or when the clock moved between the two reads.
                    System.Windows.MessageBox.Show("数据库内部错误");



                    return zhangdanbianhao;
                }
            }

            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                qianzhui = ss.QianZhui;
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int zonzzhui = int.Parse(zhongzhui);

                // Monthly form: yyyyMM is compared as a six-digit integer, with the same
                // reset-or-keep rule as the daily format.
                int xitongshijian = int.Parse(string.Format("{0:yyyyMM}", now));

                if (xitongshijian > zonzzhui)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", now);

                    houzhui = "0001";

                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);
                }
                else if (xitongshijian == zonzzhui)
                {

                }
                else if (xitongshijian < zonzzhui)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");

                    return zhangdanbianhao;
                }

            }

            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                qianzhui = ss.QianZhui;
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int zonzzhui = int.Parse(zhongzhui);

                // Yearly form: the four-digit year is compared the same way, so the suffix
                // restarts only when the year changes.
                int xitongshijian = int.Parse(string.Format("{0:yyyy}", now));

                if (xitongshijian > zonzzhui)
                {
                    zhongzhui = string.Format("{0:yyyy}", now);

                    houzhui = "0001";

                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);
                }
                else if (xitongshijian == zonzzhui)
                {

                }
                else if (xitongshijian < zonzzhui)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");

                    return zhangdanbianhao;
                }
            }

            else if (ss.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                // Formats without a prefix force qianzhui to "". On a reset, that empty prefix is
                // also written over the stored qianzhui by gengxinSetQZH.
                qianzhui = "";
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int zonzzhui = int.Parse(zhongzhui);

                int xitongshijian = int.Parse(string.Format("{0:yyyyMMdd}", now));

                if (xitongshijian > zonzzhui)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", now);

                    houzhui = "0001";

                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);
                }
                else if (xitongshijian == zonzzhui)
                {

                }
                else if (xitongshijian < zonzzhui)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");

                    return zhangdanbianhao;
                }
            }

            else if (ss.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                // Monthly form without a prefix: the comparison follows the prefixed monthly case,
                // with the prefix fixed at "".
                qianzhui = "";
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int zonzzhui = int.Parse(zhongzhui);

                int xitongshijian = int.Parse(string.Format("{0:yyyyMM}", now));

                if (xitongshijian > zonzzhui)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", now);

                    houzhui = "0001";

                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);
                }
                else if (xitongshijian == zonzzhui)
                {

                }
                else if (xitongshijian < zonzzhui)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");

                    return zhangdanbianhao;
                }
            }

            else if (ss.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                // Yearly form without a prefix: the comparison follows the prefixed yearly case,
                // with the prefix fixed at "".
                qianzhui = "";
                zhongzhui = ss.ZhongZhui;
                houzhui = ss.HouZhui;

                int zonzzhui = int.Parse(zhongzhui);

                int xitongshijian = int.Parse(string.Format("{0:yyyy}", now));

                if (xitongshijian > zonzzhui)
                {
                    zhongzhui = string.Format("{0:yyyy}", now);

                    houzhui = "0001";

                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);
                }
                else if (xitongshijian == zonzzhui)
                {

                }
                else if (xitongshijian < zonzzhui)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");

                    return zhangdanbianhao;
                }
            }

                // Plain concatenation with no separators. In the equal case the suffix is whatever
                // text the settings row holds, in its stored width.
                zhangdanbianhao = qianzhui + zhongzhui + houzhui;



            return zhangdanbianhao;
        }



        /// <summary>
        /// Writes the three parts to the settings row with id 1 only. Other rows are left alone,
        /// and if no row has id 1 nothing is written. Every error is swallowed without a message,
        /// and the method returns void, so the caller cannot tell whether the update happened.
        /// </summary>
        public void gengxinSetQZH(string qianzhui, string zhongzhui, string houzhui)
        {
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();

                    // The table name comes from MainClass.softSystemSet by concatenation, while
                    // all three values are passed as parameters.
                    string strStmt = "UPDATE " + MainClass.softSystemSet + " set qianzhui=@qianzhui,zhongzhui=@zhongzhui,houzhui=@houzhui where id=1;";

                    try
                    {
                        using (var cmd = new NpgsqlCommand(strStmt, connection))
                        {
                            cmd.Parameters.AddWithValue("@qianzhui", qianzhui);
                            cmd.Parameters.AddWithValue("@zhongzhui", zhongzhui);
                            cmd.Parameters.AddWithValue("@houzhui", houzhui);

                            // ExecuteReader runs the UPDATE. The reader is disposed straight away
                            // because the statement returns no rows to read.
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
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
            catch (Exception ex)
            {
                return;
            }
        }

        /// <summary>
        /// Loads the settings row with the lowest id into a SystemSet and checks the clock against
        /// its stored middle. It returns null on any exception or when the clock is earlier. Reads
        /// take the lowest id while gengxinSetQZH writes id 1, so the two refer to the same row
        /// only when the lowest id is 1.
        /// </summary>
        public SystemSet readsystemset()
        {


            // Created before the query, so an empty table yields this object with no column values
            // assigned, rather than null.
            SystemSet ss = new SystemSet();

            DateTime now = DateTime.Now;


            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();

                    string strStmt = "SELECT * FROM " + MainClass.softSystemSet + " ORDER BY id ASC;";

                    try
                    {
                        using (var cmd = new NpgsqlCommand(strStmt, connection))
                        {

                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {



                                while (rdr.Read())
                                {
                                    ss.ShuLiangXiaoShuWeiShu = rdr["shuliangxiaoshuweishu"].ToString();

                                    ss.JiaGeXiaoShuWeiShu = rdr["jiagexiaoshuweishu"].ToString();

                                    ss.ZhangDanBianHaoGeShi = rdr["zhangdanbianhaogeshi"].ToString();

                                    ss.QianZhui = rdr["qianzhui"].ToString();

                                    ss.ZhongZhui = rdr["zhongzhui"].ToString();

                                    ss.HouZhui = rdr["houzhui"].ToString();

                                    // int.Parse throws for an empty or non-numeric zhongzhui, and
                                    // the inner catch turns that into a null result.
                                    int zhongzhui = int.Parse(ss.ZhongZhui);

                                    string xitongshijian = string.Empty;

                                    // The comparison stamp follows the stored middle's length: 8
                                    // gives yyyyMMdd, 6 gives yyyyMM, and under 6 gives yyyy. A
                                    // length of 7 or over 8 leaves xitongshijian empty, so the
                                    // int.Parse below throws and the method returns null.
                                    if(ss.ZhongZhui.Length ==8)
                                    {
                                        xitongshijian = string.Format("{0:yyyyMMdd}", now);
                                    }
                                    else if(ss.ZhongZhui.Length==6)
                                    {
                                        xitongshijian = string.Format("{0:yyyyMM}", now);
                                    }
                                    else if(ss.ZhongZhui.Length<6)
                                    {
                                        xitongshijian = string.Format("{0:yyyy}", now);
                                    }

                                    // An equal or later clock passes. Example: a six-character
                                    // middle is compared with the current yyyyMM, so an earlier or
                                    // equal month passes and a month ahead of the clock fails.
                                    if (int.Parse(xitongshijian) >= zhongzhui)
                                    {

                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("系统时间错误，请修正系统时间后，重启开启软件");
                                        // A null result makes readZhangDanBianHao return an empty
                                        // string without showing its own message.
                                        return null;
                                    }

                                    // Only the first row by id is used; any further settings rows
                                    // are never read.
                                    break;
                                }

                            }
                            return ss;
                        }
                    }
                    catch
                    {
                        // Errors from the command, the reader or the int.Parse calls above all end
                        // here as null, without a message.
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // A connection failure also yields null, which callers treat the same as the clock
                // check failing.
                return null;
            }
        }

        /// <summary>
        /// Sets kucun to shengyushuliang and replaces xiangxibeizhu on every row of voucher
        /// danjubianhao with line danjuxuhao. If no row matches, nothing changes. Errors are
        /// reported to the user in a message box.
        /// </summary>
        public void gengxindayinfou(string danjubianhao, string danjuxuhao, string shengyushuliang,string xiangxibeizhu)
        {
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();

                    // Table name by concatenation; the filter uses both the voucher number and the
                    // line number, so different lines of the same voucher are not affected.
                    string strStmt = "UPDATE " + MainClass.softRuKuTable + " set kucun=@kucun,xiangxibeizhu=@xiangxibeizhu where danjubianhao=@danjubianhao and danjuxuhao=@danjuxuhao;";

                    try
                    {
                        using (var cmd = new NpgsqlCommand(strStmt, connection))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            // The remaining quantity goes into kucun, the column readRuKuZhiDing
                            // shows as KuCun on entries that keep their item columns.
                            cmd.Parameters.AddWithValue("@kucun", shengyushuliang);

                            cmd.Parameters.AddWithValue("@xiangxibeizhu", xiangxibeizhu);

                            cmd.Parameters.AddWithValue("@danjuxuhao", danjuxuhao);

                            // ExecuteReader runs the UPDATE, and the empty reader is disposed
                            // immediately.
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Command errors show the exception text after the 库存更新失败 prefix and
                        // return, with nothing updated.
                        System.Windows.MessageBox.Show("库存更新失败：" + ex.Message);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Connection errors use the same message form, so the user sees the same prefix
                // for both kinds of failure.
                System.Windows.MessageBox.Show("库存更新失败：" + ex.Message);
                return;
            }
        }
    }
}
