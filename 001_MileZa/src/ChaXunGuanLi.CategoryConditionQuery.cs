/*
 * Loads stock-in detail rows from the PostgreSQL table named by MainClass.softRuKuTable into
 * productAlls. Rows are filtered by a search text, a time window, a category list, two checkboxes
 * and an optional numeric range. The method maps the two combo box labels to column names and
 * validates the 大于 and 小于 boxes. It then picks one of nine SQL branches from the search text, the
 * window title and whether the login name equals MainClass.softAdmin. The server applies only the
 * text and jingshouren conditions; the window, category, danjuxuhao, shenhe and range tests run in
 * C# on each row, and every accepted row becomes a numbered ProductAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ServiceProcess;
using System.Management;
using Npgsql;
using NPOI.HSSF.UserModel;
using NPOI.OpenXmlFormats.Dml;
using NPOI.SS.UserModel;

namespace MileZa
{
    /// <summary>
    /// ChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChaXunGuanLi : Window
    {
        /// <summary>
        /// time1 and time2 must match the yyyy/MM/dd HH:mm pattern. tiaojian is the value searched
        /// for in the column chosen by comboBoxTiaoJian, and an empty string means no column
        /// filter. leibie lists the category names that a row's shangpinleibie must equal exactly.
        /// The method returns nothing; its result is the contents of productAlls, which it clears
        /// first, so the caller reads that list after the call. A bad bound entry is reported in a
        /// message box and ends the call early. Database and row errors are reported by the two
        /// catch blocks.
        /// </summary>
        public void readRuKuTiaoJianTree(string time1, string time2, string tiaojian, List<string> leibie)
        {
            // Clearing comes before every check. The early returns for a bad 大于 or 小于 entry, and a
            // failure before the first row is read, therefore all leave an empty list. A second
            // call never adds to the rows of the first; the list starts empty on every call.
            productAlls.Clear();
            // Maps the text shown in comboBoxTiaoJian to the column that the SQL tests against
            // tiaojian. The comparisons are ordinal and cover the whole text. A label with an
            // extra space, or any label not listed in this chain, keeps the default danjubianhao.
            // For example, when the box shows 供应商, the column becomes gongyingshang and the search
            // text is matched against that column.
            String tiaojian1 = "danjubianhao";
            if (comboBoxTiaoJian.Text.Equals("单据编号"))
            {
                tiaojian1 = "danjubianhao";
            }
            else if (comboBoxTiaoJian.Text.Equals("供应商"))
            {
                tiaojian1 = "gongyingshang";
            }
            else if (comboBoxTiaoJian.Text.Equals("联系人"))
            {
                tiaojian1 = "lianxiren";
            }
            else if (comboBoxTiaoJian.Text.Equals("入库仓库"))
            {
                tiaojian1 = "cangkumingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("经手人"))
            {
                tiaojian1 = "jingshouren";
            }
            else if (comboBoxTiaoJian.Text.Equals("本次应付"))
            {
                tiaojian1 = "benciyingfu";
            }
            else if (comboBoxTiaoJian.Text.Equals("付款账户"))
            {
                tiaojian1 = "fukuanzhanghu";
            }
            else if (comboBoxTiaoJian.Text.Equals("支付方式"))
            {
                tiaojian1 = "zhifufangshi";
            }
            else if (comboBoxTiaoJian.Text.Equals("单据备注"))
            {
                tiaojian1 = "danjubeizhu";
            }
            else if (comboBoxTiaoJian.Text.Equals("编号"))
            {
                // 编号 and 单据编号 are separate labels that select different columns: bianhao here and
                // danjubianhao above. Picking one instead of the other searches a different field
                // of the same rows and can return entirely different results.
                tiaojian1 = "bianhao";
            }
            else if (comboBoxTiaoJian.Text.Equals("商品名称"))
            {
                tiaojian1 = "shangpinmingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("规格"))
            {
                tiaojian1 = "guige";
            }
            else if (comboBoxTiaoJian.Text.Equals("商品类别"))
            {
                tiaojian1 = "shangpinleibie";
            }
            else if (comboBoxTiaoJian.Text.Equals("性质"))
            {
                tiaojian1 = "xingzhi";
            }
            else if (comboBoxTiaoJian.Text.Equals("单位"))
            {
                tiaojian1 = "danwei";
            }
            else if (comboBoxTiaoJian.Text.Equals("条形码"))
            {
                tiaojian1 = "tiaoxingma";
            }
            else if (comboBoxTiaoJian.Text.Equals("入库数量"))
            {
                // The label 入库数量 selects shuliang, so the label shown and the column name differ.
                // The same holds further down for 折扣 with zhekoulv and 明细备注 with beizhu. A change
                // to the column names must keep these pairs in step with the combo box texts.
                tiaojian1 = "shuliang";
            }
            else if (comboBoxTiaoJian.Text.Equals("单价"))
            {
                tiaojian1 = "danjia";
            }
            else if (comboBoxTiaoJian.Text.Equals("折扣"))
            {
                tiaojian1 = "zhekoulv";
            }
            else if (comboBoxTiaoJian.Text.Equals("税率"))
            {
                tiaojian1 = "shuilv";
            }
            else if (comboBoxTiaoJian.Text.Equals("含税价"))
            {
                tiaojian1 = "hanshuijia";
            }
            else if (comboBoxTiaoJian.Text.Equals("税额"))
            {
                tiaojian1 = "shuie";
            }
            else if (comboBoxTiaoJian.Text.Equals("其他费用"))
            {
                tiaojian1 = "qitafeiyong";
            }
            else if (comboBoxTiaoJian.Text.Equals("总金额"))
            {
                tiaojian1 = "zongjine";
            }
            else if (comboBoxTiaoJian.Text.Equals("出库单价"))
            {
                tiaojian1 = "chukudanjia";
            }
            else if (comboBoxTiaoJian.Text.Equals("明细备注"))
            {
                // 明细备注 selects beizhu and 单据备注 selects danjubeizhu, which are two different
                // columns. The row builder below copies beizhu into BeiZhu but sets DanJuBeiZhu to
                // an empty string. A search on 单据备注 can therefore match rows whose matching text
                // then does not appear in the list.
                tiaojian1 = "beizhu";
            }
            else if (comboBoxTiaoJian.Text.Equals("库存"))
            {
                // Every column name assigned in this chain is a fixed literal. The text later
                // joined into the SQL as a column name can only be one of these names or the
                // default danjubianhao, never free text typed by the user.
                tiaojian1 = "kucun";
            }
            // isbutui mirrors checkbutui. IsChecked is a nullable bool in WPF, so the == true test
            // treats both the unchecked state and the indeterminate null state as off. The same
            // rule applies to the other checkbox flags below.
            bool isbutui = false;
            if (checkbutui.IsChecked == true)
            {
                isbutui = true;
            }
            else
            {
                isbutui = false;
            }
            // Column that the 大于 and 小于 bounds are checked against. Only the labels listed here
            // select a column. Any other text leaves it at danjubianhao, and then every row
            // whose danjubianhao does not parse as a number is skipped (see the parse checks
            // in the loop).
            String tiaojianxiang = "danjubianhao";
            // This label set is smaller than the one for comboBoxTiaoJian. Text columns such as
            // 供应商 or 商品名称 have no entry here, so choosing one of them leaves the default. For
            // example, with 单价 chosen, a row whose danjia cell reads 8.5 is compared against the
            // bounds as the float 8.5.
            if (comboBoxTiaoJianXiang.Text.Equals("本次应付"))
            {
                tiaojianxiang = "benciyingfu";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("入库数量"))
            {
                tiaojianxiang = "shuliang";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("单价"))
            {
                tiaojianxiang = "danjia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("折扣"))
            {
                tiaojianxiang = "zhekoulv";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税率"))
            {
                tiaojianxiang = "shuilv";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("含税价"))
            {
                tiaojianxiang = "hanshuijia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税额"))
            {
                tiaojianxiang = "shuie";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("其他费用"))
            {
                tiaojianxiang = "qitafeiyong";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("总金额"))
            {
                tiaojianxiang = "zongjine";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("出库单价"))
            {
                tiaojianxiang = "chukudanjia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("库存"))
            {
                // 库存 maps to kucun. This is the last numeric column offered for the range, and the
                // same column is later copied into KuCun for display.
                tiaojianxiang = "kucun";
            }
            // isdayu switches on the lower bound. The text in txtdayu is trimmed and parsed using
            // the number rules of the current culture. For example, 10 gives 10 and 10.5 gives
            // 10.5 when the culture's decimal separator is a dot, while an empty box or letters
            // fail.
            bool isdayu = false;
            float floatdayu = 0;
            if (checkdayu.IsChecked == true)
            {
                isdayu = true;
                // A failed parse stops the whole search before the database is touched. The list
                // is already empty because of the earlier Clear, and the focus moves to the faulty
                // box.
                if (!float.TryParse(txtdayu.Text.Trim(), out floatdayu))
                {
                    MessageBox.Show("大于 格式不正确");
                    txtdayu.Focus();
                    // Returning here means txtxiaoyu is not checked in the same call. If both
                    // boxes are wrong, only the 大于 message appears, and the 小于 message shows on
                    // the next attempt, after the first box has been corrected.
                    return;
                }
            }
            else
            {
                isdayu = false;
            }
            // Same pattern for the upper bound. A bound box whose checkbox is off is never parsed,
            // so its text may hold anything, and its float keeps the value 0, which none of the
            // comparisons below use.
            bool isxiaoyu = false;
            float floatxiaoyu = 0;
            if (checkxiaoyu.IsChecked == true)
            {
                isxiaoyu = true;
                if (!float.TryParse(txtxiaoyu.Text.Trim(), out floatxiaoyu))
                {
                    MessageBox.Show("小于 格式不正确");
                    txtxiaoyu.Focus();
                    // As with 大于, this exit comes before the date parsing and the connection, so
                    // no database message can follow the format message.
                    return;
                }
            }
            else
            {
                isxiaoyu = false;
            }
            // isbuju mirrors checkbuju, with the same rule that null counts as off. Together with
            // isbutui it selects one of four filter branches inside the row loop, and each branch
            // repeats the same four bound cases.
            bool isbuju = false;
            if (checkbuju.IsChecked == true)
            {
                isbuju = true;
            }
            else
            {
                isbuju = false;
            }
            // ParseExact requires the whole text to match the pattern, with month, day, hour and
            // minute all zero-padded. In a custom format the slash stands for the date separator
            // of the given culture, here CurrentCulture, so on a system whose separator is a
            // hyphen the text must use hyphens. A mismatch throws FormatException. This call sits
            // outside both try blocks, so the exception leaves the method and the list stays
            // empty.
            DateTime dt1 = DateTime.ParseExact(time1, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // dt2 is parsed the same way. The two values are passed to MainClass.DateTimeBiJiao
            // for every row without being compared with each other here. How their order is
            // treated is decided in that method.
            DateTime dt2 = DateTime.ParseExact(time2, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // xuhao numbers the accepted rows starting at 1 and grows only when a row is added.
            // The numbers therefore run 1, 2, 3 with no gaps in list order, regardless of the
            // database id. For example, if three rows are read and the second is filtered out, the
            // two kept rows get 1 and 2.
            int xuhao = 1;
            // This try covers opening the connection and choosing the SQL. A connection failure is
            // shown by the catch at the end, and so is a null tiaojian failing at the Equals call
            // below. In both cases the list stays empty.
            try
            {
                // A new connection is created on each call. Disposing it at the end of the using
                // block also ends the command and reader nested inside, whether the search
                // succeeds or one of the catches runs.
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    // If Open throws, for example because the server cannot be reached, control
                    // jumps to the outer catch. That catch shows 数据库连接失败 with the exception text,
                    // and the list stays empty.
                    conn.Open();
                    // sql is chosen by asking three questions in order: is tiaojian empty, does
                    // the window title read 出库查询, and does the login name equal
                    // MainClass.softAdmin. When tiaojian is not empty, checkJingQue then chooses
                    // exact or fuzzy matching. Every branch orders by id ascending, so rows arrive
                    // with the lowest id first.
                    String sql = "";
                    // Only the exact empty string means no column filter. A tiaojian made of a
                    // single space is not empty, so it is used as a search value and is bound as
                    // @tiaojian.
                    if (tiaojian.Equals(""))
                    {
                        // The title test comes before the user test. In a window titled 出库查询,
                        // every login, admin or not, therefore gets rows for all jingshouren
                        // values.
                        if (this.Title.Equals("出库查询"))
                        {
                            sql = "select * from " + MainClass.softRuKuTable + "  ORDER BY id ASC;";
                        }
                        else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        {
                            // For the admin login the same unfiltered query is used as for the
                            // 出库查询 title, so both paths return every row of the table to the C#
                            // filters.
                            sql = "select * from " + MainClass.softRuKuTable + "  ORDER BY id ASC;";
                        }
                        else
                        {
                            // Any other login sees only rows whose jingshouren equals its own user
                            // name. The name is supplied later as the @jingshouren parameter.
                            sql = "select * from " + MainClass.softRuKuTable + " where jingshouren=@jingshouren  ORDER BY id ASC;";
                        }
                    }
                    else
                    {
                        // checkJingQue selects equality against the parameter. When it is off or
                        // indeterminate, the fuzzy branch further down is used instead.
                        if (checkJingQue.IsChecked == true)
                        {
                            if (this.Title.Equals("出库查询"))
                            {
                                // A column name cannot be sent as a parameter, so tiaojian1 is
                                // joined into the SQL text while the search value travels as
                                // @tiaojian. For a text column, exact mode with RK1 matches a cell
                                // holding RK1 but not RK10 or rk1.
                                sql = "select * from " + MainClass.softRuKuTable + " where " + tiaojian1 + " = @tiaojian ORDER BY id ASC;";
                            }
                            else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // Admin branch of exact mode. The statement is the same as for the
                                // 出库查询 title, with no user condition.
                                sql = "select * from " + MainClass.softRuKuTable + " where " + tiaojian1 + " = @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {
                                // Non-admin exact mode joins the jingshouren condition with AND,
                                // so a row must match both the column value and the user name to
                                // be returned.
                                sql = "select * from " + MainClass.softRuKuTable + " where jingshouren=@jingshouren and " + tiaojian1 + " = @tiaojian ORDER BY id ASC;";
                            }
                        }
                        else
                        {
                            // Fuzzy mode uses ~*, PostgreSQL's case-insensitive POSIX
                            // regular-expression match, and the pattern is not anchored. The text
                            // "12" matches "RK120" and "a012b", and "abc" also matches "ABC".
                            // Characters such as ".", "+", "(" and "[" keep their regex meaning. A
                            // malformed pattern such as a lone "(" makes the server raise an
                            // error, the catch below shows it in a message, and the list stays empty.
                            if (this.Title.Equals("出库查询"))
                            {
                                // Fuzzy mode for the 出库查询 title, again with no user condition, so
                                // every jingshouren can appear.
                                sql = "select * from " + MainClass.softRuKuTable + " where " + tiaojian1 + " ~* @tiaojian ORDER BY id ASC;";
                            }
                            else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // Admin branch of fuzzy mode, identical to the title branch above
                                // it.
                                sql = "select * from " + MainClass.softRuKuTable + " where " + tiaojian1 + " ~* @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {
                                // Non-admin fuzzy mode puts the regex condition first and the user
                                // condition second. Because the two are joined with AND, their
                                // order does not change which rows come back.
                                sql = "select * from " + MainClass.softRuKuTable + " where  " + tiaojian1 + " ~* @tiaojian and jingshouren=@jingshouren ORDER BY id ASC;";
                            }
                        }

                    }
                    // Errors from running the command or reading any row end the search in the
                    // catch below, which shows a message. productAlls keeps whatever rows were
                    // added before the error.
                    try
                    {
                        // The command runs on the open connection. Values reach the server as
                        // parameters, so quotes or semicolons in tiaojian are treated as part of
                        // the searched text, not as part of the SQL.
                        using (NpgsqlCommand comm = new NpgsqlCommand(sql, conn))
                        {
                            // The parameter is added under the same condition that put @tiaojian
                            // into the SQL: the text is not empty.
                            if (!tiaojian.Equals(""))
                            {
                                comm.Parameters.AddWithValue("@tiaojian", tiaojian);
                            }
                            // The user name is bound whenever the login differs from
                            // MainClass.softAdmin. The non-admin SQL branches that contain
                            // @jingshouren take their value from here.
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                comm.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }
                            // The reader walks the result once, forward only. All filtering from
                            // here on happens in C# as each row is read, so rows that fail the
                            // later tests are still sent by the server and then discarded.
                            using (NpgsqlDataReader dr = comm.ExecuteReader())
                            {
                                // Rows arrive in ascending id, so productAlls keeps that order and
                                // the xuhao numbers follow it.
                                while (dr.Read())
                                {
                                    // rukushijian is passed as text, and a DBNull cell becomes an
                                    // empty string. Rows for which MainClass.DateTimeBiJiao
                                    // returns false are dropped before the category and checkbox
                                    // tests run.
                                    if (MainClass.DateTimeBiJiao(dr["rukushijian"].ToString(), dt1, dt2))
                                    {
                                        // Each row is compared with every entry of leibie. An
                                        // empty list drops every row. If a category appears twice
                                        // in leibie, a matching row passes the test twice and is
                                        // added twice, with two different xuhao numbers.
                                        for (int i = 0; i < leibie.Count; i++)
                                        {
                                            // The category test is exact ordinal equality, so case
                                            // and spaces matter. Tools does not match tools, and a
                                            // trailing space on either side also prevents a match.
                                            if (dr["shangpinleibie"].ToString().Equals(leibie[i]))
                                            {
                                                // The next two levels branch on the checkboxes.
                                                // isbutui (checkbutui) drops rows with danjuxuhao
                                                // "0", and isbuju (checkbuju) drops rows with shenhe
                                                // "2". Each of the four combinations then applies
                                                // the same bound logic: both bounds, only 大于, only
                                                // 小于, or none.
                                                if (isbutui)
                                                {
                                                    // With checkbutui and checkbuju both on, a row must
                                                    // pass both tests in the next line at once. For
                                                    // example, shenhe 1 with danjuxuhao 3 passes, while
                                                    // shenhe 2 or danjuxuhao 0 fails.
                                                    if (isbuju)
                                                    {
                                                        if (!dr["shenhe"].ToString().Equals("2") && !dr["danjuxuhao"].ToString().Equals("0"))
                                                        {
                                                            // Both bound checkboxes are on, so the value in the
                                                            // bound column must lie within a closed range.
                                                            if (isdayu && isxiaoyu)
                                                            {
                                                                // The bound column is read as text and parsed as a
                                                                // float. A value that does not parse, including an
                                                                // empty or DBNull cell, skips this row only. Later
                                                                // rows are still examined.
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float dayuZhi))
                                                                {
                                                                    // This continue, like every continue in these
                                                                    // branches, leaves the current pass of the leibie
                                                                    // loop, not the while loop. The row's category is
                                                                    // then compared with the remaining leibie entries,
                                                                    // which differ from it unless the list repeats it.
                                                                    continue;
                                                                }
                                                                // This parses the same column a second time, so
                                                                // xiaoyuZhi always equals dayuZhi. The two names
                                                                // only show which bound each side of the test below
                                                                // uses.
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float xiaoyuZhi))
                                                                {
                                                                    continue;
                                                                }

                                                                // Both ends are inclusive. With 大于 10 and 小于 20, the
                                                                // values 10, 15 and 20 pass, while 9.9 and 20.1
                                                                // fail. If 大于 is set above 小于, for example 20 and
                                                                // 10, no value passes and this branch adds nothing.
                                                                if (dayuZhi >= floatdayu && xiaoyuZhi <= floatxiaoyu)
                                                                {
                                                                    // Builds one display row. Every value is copied as
                                                                    // text with ToString, so numbers keep whatever text
                                                                    // form the reader gives them, and DBNull cells
                                                                    // become empty strings.
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    // The sequence number is set before the row is added
                                                                    // and raised after it, so the first accepted row
                                                                    // shows 1.
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    // dayinfou is copied unchanged, without the text
                                                                    // mapping that shenhe gets in the next step.
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    // shenhe becomes a status text: 1 gives 已审核, 2 gives
                                                                    // 拒绝审核, and anything else gives 未审核, including 0, an
                                                                    // empty cell or other digits. In this branch
                                                                    // checkbuju has already excluded 2, so 拒绝审核 cannot
                                                                    // appear here.
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    // Every new row starts unticked, with IsCheck set to
                                                                    // N. Nothing in this method sets any other value.
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    // BenCiYingFu, FuKuanZhangHu, ZhiFuFangShi and
                                                                    // DanJuBeiZhu are set to empty strings, not read
                                                                    // from the row. Their columns never reach the list,
                                                                    // even when the search filtered on one of them.
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    // From here on, the detail columns are copied one to
                                                                    // one by name. If a name is missing from the result
                                                                    // set, the indexer throws, and the inner catch ends
                                                                    // the loop while keeping the rows gathered so far.
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    // danjuxuhao is copied as it is read. Because
                                                                    // checkbutui is on in this branch, the text is never
                                                                    // 0 in rows built here.
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    // ID holds the database id as text. It is the same
                                                                    // value the SQL sorted by, so IDs increase down the
                                                                    // list.
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    // The row is added while the reader is still open. A
                                                                    // read error on a later row keeps this row in the
                                                                    // list.
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isdayu)
                                                            {
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float dayuZhi))
                                                                {
                                                                    // As in the range case, an unparsable value skips
                                                                    // this row only.
                                                                    continue;
                                                                }
                                                                // Only the lower bound applies, and it is inclusive:
                                                                // with 大于 5, a value of 5 passes and 4.99 fails.
                                                                // txtxiaoyu is ignored whatever it holds, because
                                                                // its checkbox is off.
                                                                if (dayuZhi >= floatdayu)
                                                                {
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    // Same status mapping as in the range case. 拒绝审核
                                                                    // still cannot appear here, because checkbuju is on
                                                                    // in this branch.
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isxiaoyu)
                                                            {
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float xiaoyuZhi))
                                                                {
                                                                    // An unparsable value here also skips only this
                                                                    // row.
                                                                    continue;
                                                                }
                                                                // Only the upper bound applies, and it is inclusive:
                                                                // with 小于 100, the values 100 and -3 pass, while
                                                                // 100.5 fails. With no lower bound, every negative
                                                                // value passes.
                                                                if (xiaoyuZhi <= floatxiaoyu)
                                                                {
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    // Same three-way status mapping. Only 已审核 and 未审核
                                                                    // can result, because rows with shenhe 2 were
                                                                    // dropped by checkbuju.
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (!isdayu && !isxiaoyu)
                                                            {
                                                                // No bound checkbox is on, so the bound column is
                                                                // not read. A non-numeric value in it does not
                                                                // matter, and every row that passed both checkbox
                                                                // tests is added.
                                                                ProductAll productAll1 = new ProductAll();
                                                                productAll1.XuHao = xuhao.ToString();
                                                                productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll1.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll1.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll1.ShenHe = "未审核";
                                                                }
                                                                productAll1.IsCheck = "N";
                                                                productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                productAll1.BenCiYingFu = "";
                                                                productAll1.FuKuanZhangHu = "";
                                                                productAll1.ZhiFuFangShi = "";
                                                                productAll1.DanJuBeiZhu = "";
                                                                productAll1.BianHao = dr["bianhao"].ToString();
                                                                productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                productAll1.GuiGe = dr["guige"].ToString();
                                                                productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                productAll1.DanWei = dr["danwei"].ToString();
                                                                productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                productAll1.DanJia = dr["danjia"].ToString();
                                                                productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                productAll1.ShuiE = dr["shuie"].ToString();
                                                                productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                productAll1.KuCun = dr["kucun"].ToString();
                                                                productAll1.ID = dr["id"].ToString();
                                                                productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                productAlls.Add(productAll1);
                                                                xuhao++;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Only checkbutui is on, so rows whose danjuxuhao
                                                        // text is exactly 0 are dropped. The test compares
                                                        // text, so 00 or an empty cell is kept.
                                                        if (!dr["danjuxuhao"].ToString().Equals("0"))
                                                        {
                                                            if (isdayu && isxiaoyu)
                                                            {
                                                                // Same parse rule as the other range branches: one
                                                                // bad value in the bound column skips that
                                                                // row.
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float dayuZhi))
                                                                {
                                                                    continue;
                                                                }
                                                                // Same column parsed again, so this value equals
                                                                // dayuZhi.
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float xiaoyuZhi))
                                                                {
                                                                    continue;
                                                                }
                                                                // Same closed range as in the branch above, but here
                                                                // rows with shenhe 2 are let through. With 大于 0 and
                                                                // 小于 50, a row with shenhe 2 and value 30 is added.
                                                                if (dayuZhi >= floatdayu && xiaoyuZhi <= floatxiaoyu)
                                                                {
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    // Unlike the branches where checkbuju is on, a
                                                                    // shenhe of 2 can reach this mapping, so 拒绝审核 does
                                                                    // appear in these rows.
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isdayu)
                                                            {
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float dayuZhi))
                                                                {
                                                                    // Skips this row when its value is not numeric,
                                                                    // with no message.
                                                                    continue;
                                                                }
                                                                // Inclusive lower bound only. Rows kept here may
                                                                // have any shenhe value, including 2, but never
                                                                // danjuxuhao 0.
                                                                if (dayuZhi >= floatdayu)
                                                                {
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    // All three status texts can occur in this branch,
                                                                    // because no shenhe filter was applied before it.
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isxiaoyu)
                                                            {
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float xiaoyuZhi))
                                                                {
                                                                    // An empty or non-numeric cell skips this row here,
                                                                    // as in the other bound branches.
                                                                    continue;
                                                                }
                                                                // Inclusive upper bound only. shenhe is left
                                                                // unfiltered and danjuxuhao 0 is excluded. For
                                                                // example, with 小于 0, only rows whose value parses
                                                                // to zero or less are kept.
                                                                if (xiaoyuZhi <= floatxiaoyu)
                                                                {
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (!isdayu && !isxiaoyu)
                                                            {
                                                                // No bounds and only checkbutui: every row within
                                                                // the time window and the categories whose
                                                                // danjuxuhao is not 0 is added.
                                                                ProductAll productAll1 = new ProductAll();
                                                                productAll1.XuHao = xuhao.ToString();
                                                                productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll1.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll1.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll1.ShenHe = "未审核";
                                                                }
                                                                productAll1.IsCheck = "N";
                                                                productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                productAll1.BenCiYingFu = "";
                                                                productAll1.FuKuanZhangHu = "";
                                                                productAll1.ZhiFuFangShi = "";
                                                                productAll1.DanJuBeiZhu = "";
                                                                productAll1.BianHao = dr["bianhao"].ToString();
                                                                productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                productAll1.GuiGe = dr["guige"].ToString();
                                                                productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                productAll1.DanWei = dr["danwei"].ToString();
                                                                productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                productAll1.DanJia = dr["danjia"].ToString();
                                                                productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                productAll1.ShuiE = dr["shuie"].ToString();
                                                                productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                productAll1.KuCun = dr["kucun"].ToString();
                                                                productAll1.ID = dr["id"].ToString();
                                                                productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                productAlls.Add(productAll1);
                                                                xuhao++;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // checkbutui is off here, so danjuxuhao is not
                                                    // tested anywhere below and rows with 0 are kept.
                                                    if (isbuju)
                                                    {
                                                        // Only checkbuju is on, so rows whose shenhe text is
                                                        // exactly 2 are dropped. The values 1 and 0 and an
                                                        // empty cell all pass.
                                                        if (!dr["shenhe"].ToString().Equals("2"))
                                                        {
                                                            if (isdayu && isxiaoyu)
                                                            {
                                                                // Same parse rule: a value that is not a
                                                                // float skips its row, and later rows are still
                                                                // examined.
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float dayuZhi))
                                                                {
                                                                    continue;
                                                                }
                                                                // Parses the same column again, so this value equals
                                                                // dayuZhi.
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float xiaoyuZhi))
                                                                {
                                                                    continue;
                                                                }
                                                                // Closed range again. For example, 大于 1.5 with 小于
                                                                // 1.5 keeps only rows whose value parses to exactly
                                                                // 1.5, because both comparisons allow equality.
                                                                if (dayuZhi >= floatdayu && xiaoyuZhi <= floatxiaoyu)
                                                                {
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    // shenhe 2 is excluded just above, so only 已审核 and
                                                                    // 未审核 can result here.
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isdayu)
                                                            {
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float dayuZhi))
                                                                {
                                                                    // Skips only this row; later rows of any
                                                                    // category are still examined.
                                                                    continue;
                                                                }
                                                                // Lower bound only, within the checkbuju branch. A
                                                                // row needs a shenhe other than 2 and a parsed value
                                                                // at or above floatdayu.
                                                                if (dayuZhi >= floatdayu)
                                                                {
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isxiaoyu)
                                                            {
                                                                if (!float.TryParse(dr[tiaojianxiang].ToString(), out float xiaoyuZhi))
                                                                {
                                                                    // An unparsable value skips this row only, and
                                                                    // the search goes on.
                                                                    continue;
                                                                }
                                                                // Upper bound only, within the checkbuju branch.
                                                                // With 小于 10, a row with shenhe 1 and value 10 is
                                                                // added, while a row with shenhe 2 and value 1 is
                                                                // not.
                                                                if (xiaoyuZhi <= floatxiaoyu)
                                                                {
                                                                    ProductAll productAll1 = new ProductAll();
                                                                    productAll1.XuHao = xuhao.ToString();
                                                                    productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll1.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll1.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll1.ShenHe = "未审核";
                                                                    }
                                                                    productAll1.IsCheck = "N";
                                                                    productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                    productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                    productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                    productAll1.BenCiYingFu = "";
                                                                    productAll1.FuKuanZhangHu = "";
                                                                    productAll1.ZhiFuFangShi = "";
                                                                    productAll1.DanJuBeiZhu = "";
                                                                    productAll1.BianHao = dr["bianhao"].ToString();
                                                                    productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    productAll1.GuiGe = dr["guige"].ToString();
                                                                    productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                    productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    productAll1.DanWei = dr["danwei"].ToString();
                                                                    productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                    productAll1.DanJia = dr["danjia"].ToString();
                                                                    productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                    productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    productAll1.ShuiE = dr["shuie"].ToString();
                                                                    productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                    productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                    productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    productAll1.KuCun = dr["kucun"].ToString();
                                                                    productAll1.ID = dr["id"].ToString();
                                                                    productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(productAll1);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (!isdayu && !isxiaoyu)
                                                            {
                                                                // No bounds with only checkbuju: every row within
                                                                // the window and categories is added unless its
                                                                // shenhe is 2. danjuxuhao may be anything, including
                                                                // 0.
                                                                ProductAll productAll1 = new ProductAll();
                                                                productAll1.XuHao = xuhao.ToString();
                                                                productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll1.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll1.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll1.ShenHe = "未审核";
                                                                }
                                                                productAll1.IsCheck = "N";
                                                                productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                productAll1.BenCiYingFu = "";
                                                                productAll1.FuKuanZhangHu = "";
                                                                productAll1.ZhiFuFangShi = "";
                                                                productAll1.DanJuBeiZhu = "";
                                                                productAll1.BianHao = dr["bianhao"].ToString();
                                                                productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                productAll1.GuiGe = dr["guige"].ToString();
                                                                productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                productAll1.DanWei = dr["danwei"].ToString();
                                                                productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                productAll1.DanJia = dr["danjia"].ToString();
                                                                productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                productAll1.ShuiE = dr["shuie"].ToString();
                                                                productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                productAll1.KuCun = dr["kucun"].ToString();
                                                                productAll1.ID = dr["id"].ToString();
                                                                productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                productAlls.Add(productAll1);
                                                                xuhao++;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Neither checkbox is on, so rows are filtered only
                                                        // by the time window, the category and the bounds.
                                                        // Rows with shenhe 2 and rows with danjuxuhao 0 both
                                                        // remain.
                                                        if (isdayu && isxiaoyu)
                                                        {
                                                            // Even with no checkbox filter, a non-numeric
                                                            // value in the bound column skips that row.
                                                            if (!float.TryParse(dr[tiaojianxiang].ToString(), out float dayuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            if (!float.TryParse(dr[tiaojianxiang].ToString(), out float xiaoyuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            // Closed range on the bound column. For example, 大于
                                                            // 0 with 小于 0 keeps only rows whose value parses to
                                                            // zero, such as 0 or 0.00.
                                                            if (dayuZhi >= floatdayu && xiaoyuZhi <= floatxiaoyu)
                                                            {
                                                                ProductAll productAll1 = new ProductAll();
                                                                productAll1.XuHao = xuhao.ToString();
                                                                productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                // All three status texts can appear here, since no
                                                                // shenhe filter applies in this branch.
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll1.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll1.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll1.ShenHe = "未审核";
                                                                }
                                                                productAll1.IsCheck = "N";
                                                                productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                productAll1.BenCiYingFu = "";
                                                                productAll1.FuKuanZhangHu = "";
                                                                productAll1.ZhiFuFangShi = "";
                                                                productAll1.DanJuBeiZhu = "";
                                                                productAll1.BianHao = dr["bianhao"].ToString();
                                                                productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                productAll1.GuiGe = dr["guige"].ToString();
                                                                productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                productAll1.DanWei = dr["danwei"].ToString();
                                                                productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                productAll1.DanJia = dr["danjia"].ToString();
                                                                productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                productAll1.ShuiE = dr["shuie"].ToString();
                                                                productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                productAll1.KuCun = dr["kucun"].ToString();
                                                                productAll1.ID = dr["id"].ToString();
                                                                productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                productAlls.Add(productAll1);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu)
                                                        {
                                                            if (!float.TryParse(dr[tiaojianxiang].ToString(), out float dayuZhi))
                                                            {
                                                                // An unparsable value skips this row, as
                                                                // elsewhere.
                                                                continue;
                                                            }
                                                            // Inclusive lower bound with no checkbox filter.
                                                            // With 大于 -1, every row whose value parses to -1 or
                                                            // more is added.
                                                            if (dayuZhi >= floatdayu)
                                                            {
                                                                ProductAll productAll1 = new ProductAll();
                                                                productAll1.XuHao = xuhao.ToString();
                                                                productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll1.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll1.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll1.ShenHe = "未审核";
                                                                }
                                                                productAll1.IsCheck = "N";
                                                                productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                productAll1.BenCiYingFu = "";
                                                                productAll1.FuKuanZhangHu = "";
                                                                productAll1.ZhiFuFangShi = "";
                                                                productAll1.DanJuBeiZhu = "";
                                                                productAll1.BianHao = dr["bianhao"].ToString();
                                                                productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                productAll1.GuiGe = dr["guige"].ToString();
                                                                productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                productAll1.DanWei = dr["danwei"].ToString();
                                                                productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                productAll1.DanJia = dr["danjia"].ToString();
                                                                productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                productAll1.ShuiE = dr["shuie"].ToString();
                                                                productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                productAll1.KuCun = dr["kucun"].ToString();
                                                                productAll1.ID = dr["id"].ToString();
                                                                productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                productAlls.Add(productAll1);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isxiaoyu)
                                                        {
                                                            if (!float.TryParse(dr[tiaojianxiang].ToString(), out float xiaoyuZhi))
                                                            {
                                                                // Skips a row whose value does not
                                                                // parse as a float.
                                                                continue;
                                                            }
                                                            // Inclusive upper bound with no checkbox filter. A
                                                            // row whose bound column is empty is skipped by the
                                                            // parse check above, even though no other filter
                                                            // applies.
                                                            if (xiaoyuZhi <= floatxiaoyu)
                                                            {
                                                                ProductAll productAll1 = new ProductAll();
                                                                productAll1.XuHao = xuhao.ToString();
                                                                productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                                productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll1.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll1.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll1.ShenHe = "未审核";
                                                                }
                                                                productAll1.IsCheck = "N";
                                                                productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                                productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                                productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                                productAll1.BenCiYingFu = "";
                                                                productAll1.FuKuanZhangHu = "";
                                                                productAll1.ZhiFuFangShi = "";
                                                                productAll1.DanJuBeiZhu = "";
                                                                productAll1.BianHao = dr["bianhao"].ToString();
                                                                productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                productAll1.GuiGe = dr["guige"].ToString();
                                                                productAll1.XingZhi = dr["xingzhi"].ToString();
                                                                productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                productAll1.DanWei = dr["danwei"].ToString();
                                                                productAll1.ShuLiang = dr["shuliang"].ToString();
                                                                productAll1.DanJia = dr["danjia"].ToString();
                                                                productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                                productAll1.ShuiLv = dr["shuilv"].ToString();
                                                                productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                                productAll1.ShuiE = dr["shuie"].ToString();
                                                                productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                productAll1.ZongJinE = dr["zongjine"].ToString();
                                                                productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                productAll1.BeiZhu = dr["beizhu"].ToString();
                                                                productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                productAll1.KuCun = dr["kucun"].ToString();
                                                                productAll1.ID = dr["id"].ToString();
                                                                productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                                productAlls.Add(productAll1);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (!isdayu && !isxiaoyu)
                                                        {
                                                            // With no checkbox and no bound, every row read that
                                                            // passes the time window and category tests is
                                                            // added. This is the widest case of the method.
                                                            ProductAll productAll1 = new ProductAll();
                                                            productAll1.XuHao = xuhao.ToString();
                                                            productAll1.RuKuShiJian = dr["rukushijian"].ToString();
                                                            productAll1.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            productAll1.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll1.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll1.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll1.ShenHe = "未审核";
                                                            }
                                                            productAll1.IsCheck = "N";
                                                            productAll1.GongYingShang = dr["gongyingshang"].ToString();
                                                            productAll1.LianXiRen = dr["lianxiren"].ToString();
                                                            productAll1.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            productAll1.JingShouRen = dr["jingshouren"].ToString();
                                                            productAll1.BenCiYingFu = "";
                                                            productAll1.FuKuanZhangHu = "";
                                                            productAll1.ZhiFuFangShi = "";
                                                            productAll1.DanJuBeiZhu = "";
                                                            productAll1.BianHao = dr["bianhao"].ToString();
                                                            productAll1.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                            productAll1.GuiGe = dr["guige"].ToString();
                                                            productAll1.XingZhi = dr["xingzhi"].ToString();
                                                            productAll1.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                            productAll1.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                            productAll1.DanWei = dr["danwei"].ToString();
                                                            productAll1.ShuLiang = dr["shuliang"].ToString();
                                                            productAll1.DanJia = dr["danjia"].ToString();
                                                            productAll1.ZheKouLv = dr["zhekoulv"].ToString();
                                                            productAll1.ShuiLv = dr["shuilv"].ToString();
                                                            productAll1.HanShuiJia = dr["hanshuijia"].ToString();
                                                            productAll1.ShuiE = dr["shuie"].ToString();
                                                            productAll1.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                            productAll1.ZongJinE = dr["zongjine"].ToString();
                                                            productAll1.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                            productAll1.BeiZhu = dr["beizhu"].ToString();
                                                            productAll1.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            productAll1.KuCun = dr["kucun"].ToString();
                                                            productAll1.ID = dr["id"].ToString();
                                                            productAll1.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
                                                            // Adding the row and raising xuhao together keeps
                                                            // the numbering continuous. All branches share the
                                                            // one counter, so the numbers never repeat or skip,
                                                            // whichever branch added a row.
                                                            productAlls.Add(productAll1);
                                                            xuhao++;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Shown for any exception after the connection opened, for example an
                        // invalid regex pattern or a missing column. The reader and command are
                        // disposed before this runs. The list keeps the rows added before the
                        // failure, numbered 1 to n.
                        MessageBox.Show("查询失败：" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // The using block has already closed the connection when this runs. After the
                // message the method returns normally. The contents of productAlls show how far
                // the search got: empty if the failure happened before any row was read.
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }
        }
    }
}
