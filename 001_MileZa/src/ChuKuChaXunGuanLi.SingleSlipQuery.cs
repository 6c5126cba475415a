/*
 * Reloads productAlls with rows read from the PostgreSQL table named by MainClass.softChuKuTable,
 * limited to a time window and an optional filter on danjubianhao. readRuKuTiaoJianZhiDing picks
 * one of six SQL statements from three inputs: whether the filter text is empty, whether
 * checkJingQue asks for an exact match, and whether the signed-in user name equals
 * MainClass.softAdmin. For any other user, only rows whose jingshouren is their own name are
 * returned. Each row read is kept only when MainClass.DateTimeBiJiao accepts its chukushijian,
 * then copied into a ProductAllChuKu whose filled fields depend on danjuxuhao, benciheji and
 * checkZong. Errors are shown with MessageBox and end the load, leaving any rows already added in
 * productAlls.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using System.Management;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Net.Sockets;
using Npgsql;

namespace MileZa
{
    /// <summary>
    /// ChuKuChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class ChuKuChaXunGuanLi : Window
    {
        /// <summary>
        /// time1 and time2 are the window bounds given to MainClass.DateTimeBiJiao, and tiaojian is
        /// the danjubianhao search text, where only the empty string means no text filter; a string
        /// of spaces is still used as a filter. The method reads checkZong and checkJingQue and
        /// shows message boxes, so it must run on the window's UI thread, because WPF controls
        /// throw when touched from another thread.
        /// </summary>
        public void readRuKuTiaoJianZhiDing(string time1, string time2,string tiaojian)
        {
            
            // Cleared before anything else, so the rows of an earlier search never mix with the
            // new ones, even when this load fails part way.
            productAlls.Clear();
            // The only column any filtered statement below tests. It is spliced into the SQL text
            // rather than bound, because parameters can carry values but not column names, so it
            // must stay a fixed column name.
            string tiaojiantianshu = "danjubianhao";
            // When true, only rows with danjuxuhao "0" are listed. When false, every row in the
            // window is listed, whatever its danjuxuhao.
            bool zongzhi = false;
            // IsChecked is a nullable bool, so comparing with true treats both unchecked and
            // indeterminate as false.
            if (checkZong.IsChecked == true)
            {
                zongzhi = true;
            }
            else
            {
                zongzhi = false;
            }

            // ParseExact needs a four-digit year and two-digit month, day, hour and minute. A
            // value with seconds or single-digit parts throws FormatException, and because this
            // runs before either try block, that exception goes to the caller instead of a message
            // box. Under CurrentCulture, "/" and ":" in the format stand for the culture's date
            // and time separators, so the input must use those.
            DateTime dt_time1 = DateTime.ParseExact(time1, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // Parsed by the same rules as time1. Both values are used only as arguments to
            // MainClass.DateTimeBiJiao for each row.
            DateTime dt_time2 = DateTime.ParseExact(time2, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);

            // Sequence number shown as XuHao. It starts at 1 and grows only when a row is added,
            // so numbering stays contiguous across skipped rows. Example: ids 7, 8 and 9, with 8
            // outside the window, give XuHao "1" for id 7 and "2" for id 9.
            int xuhao = 1;

            try
            {
                // The using block disposes the connection when it ends, including on the early
                // returns inside the read loop. A failure to create or open it lands in the outer
                // catch.
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();

                    //，字段~*'值'，等同 LIKE 不区分大小写模糊查询
                    string sql = "";
                    // With no filter text, the statement returns the whole table or the user's own
                    // rows, and the time window is applied later in C#. Every such row is
                    // therefore read and tested one by one.
                    if (tiaojian.Equals(""))
                    {
                        // The softAdmin test is an exact, case-sensitive string comparison. The
                        // same test is repeated further down to decide which parameters to bind,
                        // so the statement and the bindings agree only while both tests stay
                        // identical.
                        if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        {
                            // No WHERE clause, so rows of every jingshouren are returned. ORDER BY
                            // id ASC fixes the order in which XuHao numbers are handed out.
                            sql = "select * from " + MainClass.softChuKuTable + "  ORDER BY id ASC;";
                        }
                        else
                        {
                            // Any user other than softAdmin only gets rows whose jingshouren
                            // equals their own user name, bound below as @jingshouren.
                            sql = "select * from " + MainClass.softChuKuTable + " where jingshouren=@jingshouren  ORDER BY id ASC;";
                        }
                    }
                    else
                    {
                        // Checked chooses equality on danjubianhao. Unchecked or indeterminate
                        // falls through to the regular-expression match.
                        if (checkJingQue.IsChecked == true)
                        {
                            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // For a text column, PostgreSQL equality is exact: case and
                                // surrounding spaces in tiaojian count. For example, "a1" does not
                                // find "A1".
                                sql = "select * from " + MainClass.softChuKuTable + " where " + tiaojiantianshu + " = @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {
                                // Exact match combined with the per-user restriction; both
                                // @jingshouren and @tiaojian are bound below.
                                sql = "select * from " + MainClass.softChuKuTable + " where jingshouren=@jingshouren and " + tiaojiantianshu + " = @tiaojian ORDER BY id ASC;";
                            }
                            //关键词两边不要添加%，等同精确查询
                        }
                        else
                        {
                            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // ~* is PostgreSQL's case-insensitive regular-expression match, so
                                // the text matches anywhere inside danjubianhao. Characters such
                                // as . * ( [ keep their pattern meaning; "A.1" also matches "AB1".
                                // A pattern PostgreSQL cannot compile makes the command fail, and
                                // the inner catch then shows the error and ends the load.
                                sql = "select * from " + MainClass.softChuKuTable + " where " + tiaojiantianshu + " ~* @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {
                                // Same regular-expression search as above, also limited to the
                                // current user's jingshouren rows.
                                sql = "select * from " + MainClass.softChuKuTable + " where jingshouren=@jingshouren and " + tiaojiantianshu + " ~* @tiaojian ORDER BY id ASC;";
                            }
                        }
                    }

                    try
                    {
                        // tiaojian and the user name go in as parameter values, so quotes or other
                        // characters in them are sent as data. Only the table name and the column
                        // name are part of the SQL text.
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
                        {
                            // @tiaojian is bound only when the statement has that placeholder,
                            // which is exactly when tiaojian is not empty.
                            if (!tiaojian.Equals(""))
                            {
                                cmd.Parameters.AddWithValue("@tiaojian", tiaojian);
                            }
                            // Uses the same softAdmin test that chose the statement, so
                            // @jingshouren is bound exactly when the SQL contains it.
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {

                                cmd.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }
                            // The reader walks the rows once, forward, in id order. The time
                            // window and the field rules are applied to each row in C#.
                            using (var reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Rows that MainClass.DateTimeBiJiao rejects are skipped
                                    // without using up a sequence number. A null chukushijian
                                    // reaches the check as an empty string, because
                                    // DBNull.ToString returns one.
                                    if (MainClass.DateTimeBiJiao(reader["chukushijian"].ToString(), dt_time1, dt_time2))
                                    {
                                        // In zongzhi mode only rows with danjuxuhao "0" are
                                        // listed. Rows with any other danjuxuhao are dropped
                                        // silently.
                                        if (zongzhi)
                                        {
                                            // danjuxuhao is compared as text, so "0" matches but
                                            // "00" or " 0" does not. A null value becomes an empty
                                            // string and does not match either.
                                            if (reader["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                float benciheji = 0f;
                                                // benciheji is trimmed and must parse as a float in
                                                // the current culture. An empty or null value fails
                                                // the parse, so a single such row stops the whole
                                                // load.
                                                if (!float.TryParse(reader["benciheji"].ToString().Trim(), out benciheji))
                                                {
                                                    // Shows the format message, then the return ends the
                                                    // load. The reader, command and connection are
                                                    // disposed through their using blocks. Rows already
                                                    // added stay in productAlls, and the remaining rows
                                                    // are never read.
                                                    MessageBox.Show("本次应付 格式不正确");
                                                    return;
                                                }
                                                // A benciheji of zero or below keeps the columns
                                                // bianhao through beizhu on the row; a positive
                                                // value takes the else branch, which empties them.
                                                // Example: "0" or "-12.5" copies those columns,
                                                // while "120" leaves them as empty strings.
                                                if (benciheji <= 0f)
                                                {
                                                    // Every stored value is copied as a string through
                                                    // ToString, so a null column shows as an empty
                                                    // string.
                                                    ProductAllChuKu productAll = new ProductAllChuKu();
                                                    productAll.XuHao = xuhao.ToString();
                                                    productAll.ChuKuShiJian = reader["chukushijian"].ToString();
                                                    productAll.DanJuBianHao = reader["danjubianhao"].ToString();
                                                    productAll.DaYinFou = reader["dayinfou"].ToString();
                                                    // shenhe "1" shows "已审核" and "2" shows "拒绝审核". Any
                                                    // other value, including null (which reads as an
                                                    // empty string), shows "未审核".
                                                    if (reader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        productAll.ShenHe = "已审核";
                                                    }
                                                    else if (reader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        productAll.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        productAll.ShenHe = "未审核";
                                                    }

                                                    productAll.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                    productAll.KeHuDianHua = reader["kehudianhua"].ToString();

                                                    productAll.CangKuMingCheng = reader["cangkumingcheng"].ToString();

                                                    productAll.JingShouRen = reader["jingshouren"].ToString();
                                                    productAll.BenCiHeJi = reader["benciheji"].ToString();

                                                    productAll.ZhiFuFangShi = reader["zhifufangshi"].ToString();

                                                    productAll.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                                    // IsCheck starts as "N" on every row this method
                                                    // builds, in all five branches.
                                                    productAll.IsCheck = "N";

                                                    productAll.BianHao = reader["bianhao"].ToString();
                                                    productAll.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                    productAll.GuiGe = reader["guige"].ToString();
                                                    productAll.XingZhi = reader["xingzhi"].ToString();
                                                    productAll.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                    productAll.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                    productAll.DanWei = reader["danwei"].ToString();
                                                    productAll.ShuLiang = reader["shuliang"].ToString();
                                                    productAll.DanJia = reader["danjia"].ToString();
                                                    productAll.ShuiLv = reader["shuilv"].ToString();
                                                    productAll.HanShuiJia = reader["hanshuijia"].ToString();
                                                    productAll.ShuiE = reader["shuie"].ToString();
                                                    productAll.ZongJinE = reader["zongjine"].ToString();
                                                    productAll.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                    productAll.BeiZhu = reader["beizhu"].ToString();
                                                    // DanJuXuHao, ID, XiangXiBeiZhu, LaiZiDanJu and
                                                    // LaiZiDanJuXuHao are copied in every branch. This
                                                    // keeps each listed row traceable to its table row,
                                                    // even when other fields are emptied.
                                                    productAll.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                    productAll.ID = reader["id"].ToString();
                                                    productAll.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                    productAll.LaiZiDanJu = reader["laizidanju"].ToString();
                                                    productAll.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
                                                    productAlls.Add(productAll);
                                                    // Incremented only after the Add, so the next
                                                    // accepted row gets the next number.
                                                    xuhao += 1;
                                                }
                                                else
                                                {
                                                    // Positive benciheji: BenCiHeJi, DanJuBeiZhu and the
                                                    // other header fields are filled from the row, while
                                                    // the columns bianhao through beizhu are set to
                                                    // empty strings.
                                                    ProductAllChuKu productAll = new ProductAllChuKu();
                                                    productAll.XuHao = xuhao.ToString();
                                                    productAll.ChuKuShiJian = reader["chukushijian"].ToString();
                                                    productAll.DanJuBianHao = reader["danjubianhao"].ToString();
                                                    productAll.DaYinFou = reader["dayinfou"].ToString();
                                                    if (reader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        productAll.ShenHe = "已审核";
                                                    }
                                                    else if (reader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        productAll.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        productAll.ShenHe = "未审核";
                                                    }
                                                    productAll.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                    productAll.KeHuDianHua = reader["kehudianhua"].ToString();

                                                    productAll.CangKuMingCheng = reader["cangkumingcheng"].ToString();

                                                    productAll.JingShouRen = reader["jingshouren"].ToString();
                                                    productAll.BenCiHeJi = reader["benciheji"].ToString();

                                                    productAll.ZhiFuFangShi = reader["zhifufangshi"].ToString();

                                                    productAll.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                                    productAll.IsCheck = "N";

                                                    // These fields are emptied rather than read, so the
                                                    // stored values of bianhao through beizhu do not
                                                    // appear for a row with a positive benciheji.
                                                    productAll.BianHao = "";
                                                    productAll.ShangPinMingCheng = "";
                                                    productAll.GuiGe = "";
                                                    productAll.XingZhi = "";
                                                    productAll.ShangPinLeiBie = "";
                                                    productAll.TiaoXingMa = "";
                                                    productAll.DanWei = "";
                                                    productAll.ShuLiang = "";
                                                    productAll.DanJia = "";
                                                    productAll.ShuiLv = "";
                                                    productAll.HanShuiJia = "";
                                                    productAll.ShuiE = "";
                                                    productAll.ZongJinE = "";
                                                    productAll.ChuKuDanJia = "";
                                                    productAll.BeiZhu = "";
                                                    productAll.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                    // KuCun is set only in the two branches that empty
                                                    // the columns; the other branches leave KuCun
                                                    // untouched.
                                                    productAll.KuCun = "";
                                                    productAll.ID = reader["id"].ToString();
                                                    productAll.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                    productAll.LaiZiDanJu = reader["laizidanju"].ToString();
                                                    productAll.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
                                                    productAlls.Add(productAll);
                                                    xuhao += 1;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Outside zongzhi mode, rows with danjuxuhao "0"
                                            // follow the same benciheji rule as above, and every
                                            // other row is added by the last branch.
                                            if (reader["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                float benciheji = 0f;
                                                // Same rule as in zongzhi mode: a failed parse shows
                                                // the message and ends the load, keeping the rows
                                                // added so far.
                                                if (!float.TryParse(reader["benciheji"].ToString().Trim(), out benciheji))
                                                {
                                                    MessageBox.Show("本次应付 格式不正确");
                                                    return;
                                                }
                                                // Same split as in zongzhi mode: zero or below
                                                // copies bianhao through beizhu, and above zero
                                                // empties them.
                                                if (benciheji <= 0f)
                                                {
                                                    // Built field for field like the zongzhi-mode branch
                                                    // for a benciheji of zero or below.
                                                    ProductAllChuKu productAll = new ProductAllChuKu();
                                                    productAll.XuHao = xuhao.ToString();
                                                    productAll.ChuKuShiJian = reader["chukushijian"].ToString();
                                                    productAll.DanJuBianHao = reader["danjubianhao"].ToString();
                                                    productAll.DaYinFou = reader["dayinfou"].ToString();
                                                    if (reader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        productAll.ShenHe = "已审核";
                                                    }
                                                    else if (reader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        productAll.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        productAll.ShenHe = "未审核";
                                                    }

                                                    productAll.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                    productAll.KeHuDianHua = reader["kehudianhua"].ToString();

                                                    productAll.CangKuMingCheng = reader["cangkumingcheng"].ToString();

                                                    productAll.JingShouRen = reader["jingshouren"].ToString();
                                                    productAll.BenCiHeJi = reader["benciheji"].ToString();

                                                    productAll.ZhiFuFangShi = reader["zhifufangshi"].ToString();

                                                    productAll.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                                    productAll.IsCheck = "N";

                                                    productAll.BianHao = reader["bianhao"].ToString();
                                                    productAll.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                    productAll.GuiGe = reader["guige"].ToString();
                                                    productAll.XingZhi = reader["xingzhi"].ToString();
                                                    productAll.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                    productAll.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                    productAll.DanWei = reader["danwei"].ToString();
                                                    productAll.ShuLiang = reader["shuliang"].ToString();
                                                    productAll.DanJia = reader["danjia"].ToString();
                                                    productAll.ShuiLv = reader["shuilv"].ToString();
                                                    productAll.HanShuiJia = reader["hanshuijia"].ToString();
                                                    productAll.ShuiE = reader["shuie"].ToString();
                                                    productAll.ZongJinE = reader["zongjine"].ToString();
                                                    productAll.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                    productAll.BeiZhu = reader["beizhu"].ToString();
                                                    productAll.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                    productAll.ID = reader["id"].ToString();
                                                    productAll.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                    productAll.LaiZiDanJu = reader["laizidanju"].ToString();
                                                    productAll.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
                                                    productAlls.Add(productAll);
                                                    xuhao += 1;
                                                }
                                                else
                                                {
                                                    // Built field for field like the zongzhi-mode branch
                                                    // for a positive benciheji, including the empty
                                                    // KuCun.
                                                    ProductAllChuKu productAll = new ProductAllChuKu();
                                                    productAll.XuHao = xuhao.ToString();
                                                    productAll.ChuKuShiJian = reader["chukushijian"].ToString();
                                                    productAll.DanJuBianHao = reader["danjubianhao"].ToString();
                                                    productAll.DaYinFou = reader["dayinfou"].ToString();
                                                    if (reader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        productAll.ShenHe = "已审核";
                                                    }
                                                    else if (reader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        productAll.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        productAll.ShenHe = "未审核";
                                                    }
                                                    productAll.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                    productAll.KeHuDianHua = reader["kehudianhua"].ToString();

                                                    productAll.CangKuMingCheng = reader["cangkumingcheng"].ToString();

                                                    productAll.JingShouRen = reader["jingshouren"].ToString();
                                                    productAll.BenCiHeJi = reader["benciheji"].ToString();

                                                    productAll.ZhiFuFangShi = reader["zhifufangshi"].ToString();

                                                    productAll.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                                    productAll.IsCheck = "N";

                                                    // Emptied for the same reason as in the zongzhi-mode
                                                    // positive branch.
                                                    productAll.BianHao = "";
                                                    productAll.ShangPinMingCheng = "";
                                                    productAll.GuiGe = "";
                                                    productAll.XingZhi = "";
                                                    productAll.ShangPinLeiBie = "";
                                                    productAll.TiaoXingMa = "";
                                                    productAll.DanWei = "";
                                                    productAll.ShuLiang = "";
                                                    productAll.DanJia = "";
                                                    productAll.ShuiLv = "";
                                                    productAll.HanShuiJia = "";
                                                    productAll.ShuiE = "";
                                                    productAll.ZongJinE = "";
                                                    productAll.ChuKuDanJia = "";
                                                    productAll.BeiZhu = "";
                                                    productAll.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                    productAll.KuCun = "";
                                                    productAll.ID = reader["id"].ToString();
                                                    productAll.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                    productAll.LaiZiDanJu = reader["laizidanju"].ToString();
                                                    productAll.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
                                                    productAlls.Add(productAll);
                                                    xuhao += 1;
                                                }
                                            }
                                            else
                                            {
                                                // Rows whose danjuxuhao is not "0" copy bianhao
                                                // through beizhu but leave BenCiHeJi and DanJuBeiZhu
                                                // empty. benciheji is never parsed here, so a bad
                                                // value in it does not stop the load.
                                                ProductAllChuKu productAll = new ProductAllChuKu();
                                                productAll.XuHao = xuhao.ToString();
                                                productAll.ChuKuShiJian = reader["chukushijian"].ToString();
                                                productAll.DanJuBianHao = reader["danjubianhao"].ToString();
                                                productAll.DaYinFou = reader["dayinfou"].ToString();
                                                if (reader["shenhe"].ToString().Equals("1"))
                                                {
                                                    productAll.ShenHe = "已审核";
                                                }
                                                else if (reader["shenhe"].ToString().Equals("2"))
                                                {
                                                    productAll.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    productAll.ShenHe = "未审核";
                                                }
                                                productAll.IsCheck = "N";
                                                productAll.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                productAll.KeHuDianHua = reader["kehudianhua"].ToString();

                                                productAll.CangKuMingCheng = reader["cangkumingcheng"].ToString();

                                                productAll.JingShouRen = reader["jingshouren"].ToString();
                                                // Left empty even when the benciheji column holds a
                                                // value for this row.
                                                productAll.BenCiHeJi = "";

                                                productAll.ZhiFuFangShi = reader["zhifufangshi"].ToString();

                                                // DanJuBeiZhu is left empty, while XiangXiBeiZhu
                                                // below still carries the row's own xiangxibeizhu.
                                                productAll.DanJuBeiZhu = "";
                                                productAll.BianHao = reader["bianhao"].ToString();
                                                productAll.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                productAll.GuiGe = reader["guige"].ToString();
                                                productAll.XingZhi = reader["xingzhi"].ToString();
                                                productAll.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                productAll.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                productAll.DanWei = reader["danwei"].ToString();
                                                productAll.ShuLiang = reader["shuliang"].ToString();
                                                productAll.DanJia = reader["danjia"].ToString();
                                                productAll.ShuiLv = reader["shuilv"].ToString();
                                                productAll.HanShuiJia = reader["hanshuijia"].ToString();
                                                productAll.ShuiE = reader["shuie"].ToString();
                                                productAll.ZongJinE = reader["zongjine"].ToString();
                                                productAll.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                productAll.BeiZhu = reader["beizhu"].ToString();
                                                productAll.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                productAll.ID = reader["id"].ToString();
                                                productAll.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                productAll.LaiZiDanJu = reader["laizidanju"].ToString();
                                                productAll.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
                                                productAlls.Add(productAll);
                                                // Example outside zongzhi mode: in-window rows with
                                                // danjuxuhao "0" and benciheji "50", then "1", then
                                                // "2", become XuHao "1" (bianhao through beizhu
                                                // empty), then "2" and "3" (those columns filled,
                                                // BenCiHeJi empty). In zongzhi mode only XuHao "1"
                                                // would appear.
                                                xuhao += 1;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while executing or reading shows the error and ends the load.
                        // productAlls keeps whatever rows were added before the failure.
                        MessageBox.Show(ex.Message);
                        // Ends the method here. The enclosing using block still disposes the
                        // connection.
                        return;
                    }                 

                }
            }
            catch (Exception ex)
            {
                // Reached when the connection cannot be created or opened, for example with a bad
                // MainClass.connString or an unreachable server, or when building the SQL throws.
                // No row is added before the inner try, so productAlls is empty in that case.
                MessageBox.Show(ex.Message);
            }

        }
    }
}
