/*
 * Lists stock-receipt records for the query window. It reads rows from a PostgreSQL table through
 * Npgsql, keeps those that pass the user, document-number and time filters, and turns each kept
 * row into a ProductAll line added to the shared productAlls list. The steps run in a fixed order:
 * clear the list, take a snapshot of checkZong, parse both time strings, open a connection, pick
 * one of six SQL texts, bind the parameters that text needs, then read rows in id order. For each
 * row, the date test, the checkZong snapshot, danjuxuhao and the parsed benciyingfu decide whether
 * a line is added and which fields are copied or left blank.
 */
using Npgsql;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MileZa
{
    /// <summary>
    /// ChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChaXunGuanLi : Window
    {
        #region "入库查询条件指定"
        /// <summary>
        /// 入库查询条件指定
        /// </summary>
        /// <param name="tiaojian"></param>
        public void readRuKuTiaoJianZhiDing(string time1, string time2, string tiaojian)
        {

            // Fills productAlls with stock-receipt rows for the date range, numbered from 1 in id
            // order. The list is cleared first, so each call replaces the previous result. Rows
            // for which MainClass.DateTimeBiJiao returns false are skipped. An exception from the
            // query or reading ends the method with an error message, and any rows already added stay in
            // the list.
            productAlls.Clear();
            // Only this fixed column name is put into the SQL text. The user's text always goes in
            // through the @tiaojian parameter.
            string tjTmp = "danjubianhao";
            // b is a snapshot of checkZong, taken once before the query. It is the only thing the
            // read loop checks to choose between the two listing modes; the loop never reads the
            // check box itself.
            Boolean b = false;
            // When checkZong is checked, only rows whose danjuxuhao is "0" are listed. Otherwise
            // the rows with other danjuxuhao values are listed as well, each as its own line.
            if (checkZong.IsChecked == true)
            {
                // Checked: only rows whose danjuxuhao is "0" become lines, and every other row is
                // dropped after its date test.
                b = true;
            }
            else
            {
                // IsChecked is a nullable bool, so an indeterminate (null) state also lands here,
                // the same as unchecked, and the fuller listing is used.
                b = false;
            }
            // ParseExact throws FormatException on a bad time string. This happens before the try,
            // so the error reaches the caller. In the format, "/" stands for the current culture's
            // date separator, so "2024/01/05 10:30" parses only where that separator is "/".
            DateTime dt1 = DateTime.ParseExact(time1, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // Nothing checks that dt1 is not later than dt2. Both values go unchanged to
            // MainClass.DateTimeBiJiao for every row, so what that method does with a reversed
            // range decides the result. A null time2 also throws here, outside any try.
            DateTime dt2 = DateTime.ParseExact(time2, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // Running serial shown in XuHao. It goes up only when a row is added, so skipped rows
            // leave no gaps. For example, three rows that pass the filters get "1", "2" and "3".
            int danhaoStatic = 1;
            // This outer try covers opening the connection and building the SQL text. An exception
            // in that part is reported with the connection-failure message below, even when the
            // database is reachable. Examples are a null tiaojian, or a null UserName when Equals
            // is called on it.
            try
            {
                #region "检索"
                // The using block disposes the connection on every way out of it, including the
                // early return after a bad payable value and the return in the inner catch.
                using (NpgsqlConnection myConnection = new NpgsqlConnection(MainClass.connString))
                {
                    // Open throws when the server can't be reached or the connection string is
                    // bad. The outer catch turns that into a message, and productAlls stays as
                    // cleared above.
                    myConnection.Open();
                    // Exactly one of six texts is assigned below, chosen by whether tiaojian is
                    // empty, whether checkJingQue is checked and whether the user is the admin.
                    // Every text ends with ORDER BY id ASC, which makes the XuHao numbering follow
                    // id order. The table name comes from MainClass.softRuKuTable by
                    // concatenation, because SQL parameters can bind values but not table names.
                    string updateStr = "";
                    // An empty tiaojian means no document-number filter; only the user restriction
                    // and the date range apply.
                    if (tiaojian.Equals(""))
                    {
                        // Exact, case-sensitive comparison. Only the admin account skips the
                        // jingshouren = current user condition.
                        if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        { updateStr = "select * from " + MainClass.softRuKuTable + "  ORDER BY id ASC;"; }
                        else
                        { updateStr = "select * from " + MainClass.softRuKuTable + " where jingshouren=@jingshouren  ORDER BY id ASC;"; }
                    }
                    else
                    {
                        // Exact mode matches the document number with "=". The other mode uses
                        // PostgreSQL "~*", a case-insensitive regular-expression match on any part
                        // of the value. In that mode, characters such as "." or "*" in tiaojian
                        // act as pattern symbols. An invalid pattern makes the server fail the
                        // query, which the catch below reports with an error message.
                        if (checkJingQue.IsChecked == true)
                        {
                            // As with an empty filter, the admin gets the same condition without
                            // the jingshouren restriction. An admin searching for a document
                            // number therefore finds it whoever handled the receipt.
                            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // With "=", the whole value must match. For example, tiaojian
                                // "RK001" finds a row whose danjubianhao is "RK001" but not one
                                // whose value is "RK0012".
                                updateStr = "select * from " + MainClass.softRuKuTable + " where " + tjTmp + " = @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {
                                // Non-admin exact search: both conditions must hold, so the user
                                // sees no receipt handled by someone else, even when the document
                                // number matches exactly.
                                updateStr = "select * from " + MainClass.softRuKuTable + " where jingshouren=@jingshouren and " + tjTmp + " = @tiaojian ORDER BY id ASC;";
                            }
                        }
                        else
                        {
                            // Pattern mode is used whenever checkJingQue is not checked, including
                            // an indeterminate state, since only true selects exact matching.
                            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // Example for pattern mode: tiaojian "rk0" matches "RK001",
                                // "rk0099" and "ARK05", since the pattern may match anywhere in
                                // the value and letter case is ignored.
                                updateStr = "select * from " + MainClass.softRuKuTable + " where " + tjTmp + " ~* @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {
                                // Non-admin pattern search: the jingshouren condition is joined
                                // with "and", so the pattern is tested only against this user's
                                // rows.
                                updateStr = "select * from " + MainClass.softRuKuTable + " where jingshouren=@jingshouren and " + tjTmp + " ~* @tiaojian ORDER BY id ASC;";
                            }
                        }

                    }
                    // The inner try catches failures from running the query and from reading rows,
                    // so they get the query-failure message rather than the connection-failure
                    // one. Its catch returns, so the outer catch never reports the same error a
                    // second time.
                    try
                    {
                        // The command is disposed when this block ends, before the return below.
                        using (NpgsqlCommand nc = new NpgsqlCommand(updateStr, myConnection))
                        {
                            // The conditions here must stay in step with the ones that chose
                            // updateStr above. @tiaojian exists only in the non-empty branch, and
                            // @jingshouren only in the non-admin queries.
                            if (!tiaojian.Equals(""))
                            {
                                // AddWithValue takes the type from the value, here a string. The
                                // text reaches the server as a parameter value, whether it is
                                // compared with "=" or used as a pattern.
                                nc.Parameters.AddWithValue("@tiaojian", tiaojian);
                            }
                            // This is the same admin comparison used to choose the SQL text. The
                            // admin's query has no @jingshouren placeholder, so no user value is
                            // bound for it.
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // The logged-in name is bound as given. Rows whose jingshouren
                                // differs from it in any character, spaces included, are not
                                // returned.
                                nc.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }
                            // The query runs here. A server-side error, such as an invalid pattern
                            // or a missing table, is thrown from this call and lands in the inner
                            // catch.
                            using (NpgsqlDataReader dr = nc.ExecuteReader())
                            {
                                // Read moves forward one row at a time and returns false after the
                                // last row, so each row is examined once, in the id order the
                                // query set. With no matching rows the loop body never runs, and
                                // productAlls stays empty with no message.
                                while (dr.Read())
                                {
                                    // The date range is checked here, row by row, not in SQL. All
                                    // rows that match the user and document-number conditions are
                                    // read, whatever their date.
                                    if (MainClass.DateTimeBiJiao(dr["rukushijian"].ToString(), dt1, dt2))
                                    {
                                        // In this mode, rows with any danjuxuhao other than "0"
                                        // pass the date test and are then dropped, with no line
                                        // added and no step of the counter.
                                        if (b)
                                        {
                                            // A row whose danjuxuhao is "0" carries the receipt's
                                            // header fields, such as payable, payment account and
                                            // document note.
                                            if (dr["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                // fuCalculated only picks the branch below. The
                                                // BenCiYingFu value shown on the line is the raw
                                                // column text.
                                                float fuCalculated;
                                                // benciyingfu is trimmed and parsed with the current
                                                // culture's number format. One value that won't
                                                // parse shows a message and ends the whole method.
                                                // Rows listed before it stay in productAlls, and
                                                // later rows are not read.
                                                if (!float.TryParse(dr["benciyingfu"].ToString().Trim(), out fuCalculated))
                                                {
                                                    // An empty or NULL benciyingfu becomes "" after
                                                    // ToString and Trim, which fails to parse, so such a
                                                    // row also stops the listing here. The message box
                                                    // appears while the reader and connection are still
                                                    // open; they are disposed when the return leaves the
                                                    // using blocks.
                                                    MessageBox.Show("本次应付 格式不正确"); return;
                                                }
                                                // When the payable is zero or negative, the row is
                                                // shown with its item fields filled in as well. When
                                                // it is positive, the item fields are set to ""
                                                // below and only the header is shown.
                                                if (fuCalculated <= 0f)
                                                {
                                                    // A new ProductAll is created for each listed row,
                                                    // so no two lines share an object.
                                                    ProductAll p = new ProductAll();
                                                    // XuHao is the running counter, not the database id.
                                                    // A row with id 57 may be shown as "1".
                                                    p.XuHao = danhaoStatic.ToString();
                                                    // RuKuShiJian shows the rukushijian text exactly as
                                                    // it was passed to the date test. It is not
                                                    // reformatted from dt1 or dt2.
                                                    p.RuKuShiJian = dr["rukushijian"].ToString();
                                                    // DanJuBianHao holds the document number that the
                                                    // tiaojian filter was matched against.
                                                    p.DanJuBianHao = dr["danjubianhao"].ToString();
                                                    p.DaYinFou = dr["dayinfou"].ToString();
                                                    // shenhe "1" means reviewed and "2" means review
                                                    // rejected. Any other value, including an empty or
                                                    // NULL column, shows as not reviewed.
                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                    {
                                                        p.ShenHe = "已审核";
                                                    }
                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                    {
                                                        p.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        p.ShenHe = "未审核";
                                                    }
                                                    p.GongYingShang = dr["gongyingshang"].ToString();
                                                    p.LianXiRen = dr["lianxiren"].ToString();
                                                    p.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                    p.JingShouRen = dr["jingshouren"].ToString();
                                                    // A NULL column comes back as DBNull, and its
                                                    // ToString() gives "". So missing values show as
                                                    // blank text, not as an error.
                                                    p.BenCiYingFu = dr["benciyingfu"].ToString();
                                                    p.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                    p.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                    p.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                    // Every listed row starts unchecked.
                                                    p.IsCheck = "N";
                                                    p.BianHao = dr["bianhao"].ToString();
                                                    p.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                    p.GuiGe = dr["guige"].ToString();
                                                    p.XingZhi = dr["xingzhi"].ToString();
                                                    p.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                    p.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                    p.DanWei = dr["danwei"].ToString();
                                                    p.ShuLiang = dr["shuliang"].ToString();
                                                    p.DanJia = dr["danjia"].ToString();
                                                    p.ZheKouLv = dr["zhekoulv"].ToString();
                                                    p.ShuiLv = dr["shuilv"].ToString();
                                                    p.HanShuiJia = dr["hanshuijia"].ToString();
                                                    p.ShuiE = dr["shuie"].ToString();
                                                    p.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                    p.ZongJinE = dr["zongjine"].ToString();
                                                    p.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                    p.BeiZhu = dr["beizhu"].ToString();
                                                    p.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                    p.KuCun = dr["kucun"].ToString();
                                                    // ID keeps the database id as text, separate from
                                                    // the display number in XuHao.
                                                    p.ID = dr["id"].ToString();
                                                    p.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                    // The line is added before the counter goes up. The
                                                    // first line therefore gets "1", and the counter
                                                    // always holds the number the next line will get.
                                                    productAlls.Add(p);
                                                    danhaoStatic = danhaoStatic + 1;
                                                }
                                                else
                                                {
                                                    // Positive payable: the header fields are kept and
                                                    // every item field is set to "". DanJuXuHao, ID and
                                                    // XiangXiBeiZhu still come from the row, so the line
                                                    // can still be tied to its record.
                                                    ProductAll p = new ProductAll();
                                                    // Header-only lines take a number from the same
                                                    // counter, so they count in the XuHao sequence like
                                                    // any other line.
                                                    p.XuHao = danhaoStatic.ToString();
                                                    p.RuKuShiJian = dr["rukushijian"].ToString();
                                                    p.DanJuBianHao = dr["danjubianhao"].ToString();
                                                    p.DaYinFou = dr["dayinfou"].ToString();
                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                    {
                                                        p.ShenHe = "已审核";
                                                    }
                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                    {
                                                        p.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        p.ShenHe = "未审核";
                                                    }
                                                    p.GongYingShang = dr["gongyingshang"].ToString();
                                                    p.LianXiRen = dr["lianxiren"].ToString();
                                                    p.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                    p.JingShouRen = dr["jingshouren"].ToString();
                                                    // As in the other branch, BenCiYingFu shows the raw
                                                    // column text, not fuCalculated. A stored " 12.50"
                                                    // keeps its leading space here, because the Trim
                                                    // above applied only to the parse.
                                                    p.BenCiYingFu = dr["benciyingfu"].ToString();
                                                    p.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                    p.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                    p.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                    p.IsCheck = "N";
                                                    // From here through BeiZhu the item columns are not
                                                    // read at all, so their database values have no
                                                    // effect on this line.
                                                    p.BianHao = "";
                                                    p.ShangPinMingCheng = "";
                                                    p.GuiGe = "";
                                                    p.XingZhi = "";
                                                    p.ShangPinLeiBie = "";
                                                    p.TiaoXingMa = "";
                                                    p.DanWei = "";
                                                    p.ShuLiang = "";
                                                    p.DanJia = "";
                                                    p.ZheKouLv = "";
                                                    p.ShuiLv = "";
                                                    p.HanShuiJia = "";
                                                    p.ShuiE = "";
                                                    p.QiTaFeiYong = "";
                                                    p.ZongJinE = "";
                                                    p.ChuKuDanJia = "";
                                                    p.BeiZhu = "";
                                                    // This branch is reached only when danjuxuhao's text
                                                    // equals "0", so DanJuXuHao is always "0" here.
                                                    p.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                    // KuCun is left blank along with the other item
                                                    // fields.
                                                    p.KuCun = "";
                                                    p.ID = dr["id"].ToString();
                                                    p.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                    productAlls.Add(p);
                                                    danhaoStatic = danhaoStatic + 1;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This branch handles danjuxuhao "0" the same way as
                                            // the checkZong branch above. The difference is the
                                            // else part below, which also lists the rows with
                                            // other danjuxuhao values.
                                            if (dr["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                // From here, the danjuxuhao "0" handling repeats the
                                                // code of the checkZong branch line for line. A
                                                // change to the header rules has to be made in both
                                                // places to keep the two modes alike.
                                                float fuCalculated;
                                                if (!float.TryParse(dr["benciyingfu"].ToString().Trim(), out fuCalculated))
                                                {
                                                    // This early return also leaves out every later row
                                                    // in id order, item rows included. In this mode, one
                                                    // bad payable value cuts off the rest of the list.
                                                    MessageBox.Show("本次应付 格式不正确"); return;
                                                }
                                                if (fuCalculated <= 0f)
                                                {
                                                    // Zero or negative payable: both header and item
                                                    // fields are shown, as in the checkZong mode.
                                                    ProductAll p = new ProductAll();
                                                    p.XuHao = danhaoStatic.ToString();
                                                    p.RuKuShiJian = dr["rukushijian"].ToString();
                                                    p.DanJuBianHao = dr["danjubianhao"].ToString();
                                                    p.DaYinFou = dr["dayinfou"].ToString();
                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                    {
                                                        p.ShenHe = "已审核";
                                                    }
                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                    {
                                                        p.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        p.ShenHe = "未审核";
                                                    }
                                                    p.GongYingShang = dr["gongyingshang"].ToString();
                                                    p.LianXiRen = dr["lianxiren"].ToString();
                                                    p.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                    p.JingShouRen = dr["jingshouren"].ToString();
                                                    p.BenCiYingFu = dr["benciyingfu"].ToString();
                                                    p.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                    p.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                    p.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                    p.IsCheck = "N";
                                                    p.BianHao = dr["bianhao"].ToString();
                                                    p.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                    p.GuiGe = dr["guige"].ToString();
                                                    p.XingZhi = dr["xingzhi"].ToString();
                                                    p.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                    p.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                    p.DanWei = dr["danwei"].ToString();
                                                    p.ShuLiang = dr["shuliang"].ToString();
                                                    p.DanJia = dr["danjia"].ToString();
                                                    p.ZheKouLv = dr["zhekoulv"].ToString();
                                                    p.ShuiLv = dr["shuilv"].ToString();
                                                    p.HanShuiJia = dr["hanshuijia"].ToString();
                                                    p.ShuiE = dr["shuie"].ToString();
                                                    p.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                    p.ZongJinE = dr["zongjine"].ToString();
                                                    p.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                    p.BeiZhu = dr["beizhu"].ToString();
                                                    p.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                    p.KuCun = dr["kucun"].ToString();
                                                    p.ID = dr["id"].ToString();
                                                    p.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                    productAlls.Add(p);
                                                    danhaoStatic = danhaoStatic + 1;
                                                }
                                                else
                                                {
                                                    // Positive payable: header fields are shown with
                                                    // blank item fields, as in the checkZong mode.
                                                    ProductAll p = new ProductAll();
                                                    p.XuHao = danhaoStatic.ToString();
                                                    p.RuKuShiJian = dr["rukushijian"].ToString();
                                                    p.DanJuBianHao = dr["danjubianhao"].ToString();
                                                    p.DaYinFou = dr["dayinfou"].ToString();
                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                    {
                                                        p.ShenHe = "已审核";
                                                    }
                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                    {
                                                        p.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        p.ShenHe = "未审核";
                                                    }
                                                    p.GongYingShang = dr["gongyingshang"].ToString();
                                                    p.LianXiRen = dr["lianxiren"].ToString();
                                                    p.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                    p.JingShouRen = dr["jingshouren"].ToString();
                                                    p.BenCiYingFu = dr["benciyingfu"].ToString();
                                                    p.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                    p.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                    p.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                    p.IsCheck = "N";
                                                    p.BianHao = "";
                                                    p.ShangPinMingCheng = "";
                                                    p.GuiGe = "";
                                                    p.XingZhi = "";
                                                    p.ShangPinLeiBie = "";
                                                    p.TiaoXingMa = "";
                                                    p.DanWei = "";
                                                    p.ShuLiang = "";
                                                    p.DanJia = "";
                                                    p.ZheKouLv = "";
                                                    p.ShuiLv = "";
                                                    p.HanShuiJia = "";
                                                    p.ShuiE = "";
                                                    p.QiTaFeiYong = "";
                                                    p.ZongJinE = "";
                                                    p.ChuKuDanJia = "";
                                                    p.BeiZhu = "";
                                                    // DanJuXuHao is "0" here as well, for the same
                                                    // reason as in the checkZong branch.
                                                    p.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                    p.KuCun = "";
                                                    p.ID = dr["id"].ToString();
                                                    p.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                    productAlls.Add(p);
                                                    danhaoStatic = danhaoStatic + 1;
                                                }
                                            }
                                            else
                                            {
                                                // A row with a danjuxuhao other than "0" is listed
                                                // with its item fields. Its payment fields are left
                                                // blank so the receipt's payable is not repeated on
                                                // every line.
                                                ProductAll p = new ProductAll();
                                                // Worked example of this mode: rows with id 5
                                                // (danjuxuhao "0", benciyingfu "100"), id 6 ("1")
                                                // and id 7 ("2"), all in range, give line "1" with
                                                // header fields only. They then give lines "2" and
                                                // "3" with item fields and blank payment fields.
                                                // With checkZong checked, the same rows give only
                                                // line "1".
                                                p.XuHao = danhaoStatic.ToString();
                                                p.RuKuShiJian = dr["rukushijian"].ToString();
                                                p.DanJuBianHao = dr["danjubianhao"].ToString();
                                                p.DaYinFou = dr["dayinfou"].ToString();
                                                if (dr["shenhe"].ToString().Equals("1"))
                                                {
                                                    p.ShenHe = "已审核";
                                                }
                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                {
                                                    p.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    p.ShenHe = "未审核";
                                                }
                                                p.IsCheck = "N";
                                                p.GongYingShang = dr["gongyingshang"].ToString();
                                                p.LianXiRen = dr["lianxiren"].ToString();
                                                p.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                p.JingShouRen = dr["jingshouren"].ToString();
                                                // These four header fields are always "" on rows
                                                // with a danjuxuhao other than "0", even if the
                                                // database row has values for them.
                                                p.BenCiYingFu = "";
                                                p.FuKuanZhangHu = "";
                                                p.ZhiFuFangShi = "";
                                                p.DanJuBeiZhu = "";
                                                // Item fields are copied as stored, each through
                                                // ToString. Quantities, prices and amounts are not
                                                // rounded or recalculated here.
                                                p.BianHao = dr["bianhao"].ToString();
                                                p.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                p.GuiGe = dr["guige"].ToString();
                                                p.XingZhi = dr["xingzhi"].ToString();
                                                p.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                p.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                p.DanWei = dr["danwei"].ToString();
                                                p.ShuLiang = dr["shuliang"].ToString();
                                                p.DanJia = dr["danjia"].ToString();
                                                p.ZheKouLv = dr["zhekoulv"].ToString();
                                                p.ShuiLv = dr["shuilv"].ToString();
                                                p.HanShuiJia = dr["hanshuijia"].ToString();
                                                p.ShuiE = dr["shuie"].ToString();
                                                p.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                p.ZongJinE = dr["zongjine"].ToString();
                                                p.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                p.BeiZhu = dr["beizhu"].ToString();
                                                // DanJuXuHao here is never "0". Besides the blank
                                                // payment fields, this is how item lines can be told
                                                // apart from header lines in the list.
                                                p.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                // KuCun is copied only on lines that carry item
                                                // fields.
                                                p.KuCun = dr["kucun"].ToString();
                                                p.ID = dr["id"].ToString();
                                                p.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                productAlls.Add(p);
                                                danhaoStatic = danhaoStatic + 1;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        // Reached after the reader is used up; by then productAlls holds every row
                        // that passed the filters.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Only ex.Message is shown and the exception is not rethrown. The caller
                        // returns normally and can tell this outcome from success only by the
                        // message box. A column name that the reader can't find also throws from
                        // the indexer and ends up here. Any lines added before the failure stay in
                        // productAlls.
                        MessageBox.Show("查询失败：" + ex.Message);
                        // This return keeps the outer catch from running, so a query failure
                        // produces one message.
                        return;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Reached for failures before the query ran, such as Open or choosing the SQL
                // text. As with the inner catch, nothing is rethrown, so the caller continues as
                // if the call had finished.
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }

        }
        #endregion
    }
}
