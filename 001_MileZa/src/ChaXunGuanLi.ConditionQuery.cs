/*
 * Loads rows from one PostgreSQL table into productAlls for the query window through
 * readRuKuTiaoJian. The method first reads the window's controls into locals: a search column
 * chosen from comboBoxTiaoJian, a bound column chosen from comboBoxTiaoJianXiang, optional lower
 * and upper bounds, and the states of checkZong, checkbutui, checkbuju and checkJingQue. It then
 * runs one SELECT ordered by id, whose WHERE clause depends on the search text, the match mode,
 * the window title and the login name. Each returned row goes through a time test and a tree of
 * flag tests that decide whether it is shown and which fields are copied or blanked.
 */
using Npgsql;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MileZa
{
    public partial class ChaXunGuanLi : Window
    {
        /// <summary>
        /// Results go into productAlls and nothing is returned. time1 and time2 must match the
        /// pattern yyyy/MM/dd HH:mm exactly, with minutes and no seconds, or the ParseExact calls
        /// below throw. An empty tiaojian means no text filter at all. Any other value is compared
        /// with the column picked from comboBoxTiaoJian, either for equality or as a
        /// case-insensitive regular expression. The method returns early with a message when a
        /// ticked bound box holds text that is not a number, or when a row that reaches the
        /// benciyingfu test holds text that does not parse.
        /// </summary>
        public void readRuKuTiaoJian(string time1, string time2, string tiaojian)
        {
            // The list is emptied before any input is checked. Every early return below therefore
            // leaves it empty, or holding only the rows this call added before it stopped, and
            // never the result of an earlier call. This also holds when a bad bound text or a bad
            // time string stops the call before the database is touched. A caller that wants to
            // keep the old result on failure has to copy it before calling.
            productAlls.Clear();
            // tiaojianzhi names the column that the search text is matched against. It starts as
            // danjubianhao, so a comboBoxTiaoJian text that equals none of the labels below, such
            // as an empty box, searches that column. The value is spliced into the SQL text as a
            // column name, while the search text itself is sent as a parameter. Because only this
            // chain assigns it, the spliced name is always one of the column names written here
            // and never text typed by the user.
            string tiaojianzhi = "danjubianhao";
            // Each label is compared with the whole combo box text using ordinal, case-sensitive
            // Equals. A label with a trailing space or any other difference matches nothing, and
            // the default column stays in force without any message. The chosen column is only
            // used when tiaojian is not empty, because the empty-text queries never name
            // tiaojianzhi. To make a new column searchable, add a label here and make sure the
            // combo box offers exactly the same text.
            if (comboBoxTiaoJian.Text.Equals("单据编号"))
            {
                tiaojianzhi = "danjubianhao";
            }
            else if (comboBoxTiaoJian.Text.Equals("供应商"))
            {
                tiaojianzhi = "gongyingshang";
            }
            else if (comboBoxTiaoJian.Text.Equals("联系人"))
            {
                tiaojianzhi = "lianxiren";
            }
            else if (comboBoxTiaoJian.Text.Equals("入库仓库"))
            {
                tiaojianzhi = "cangkumingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("经手人"))
            {
                tiaojianzhi = "jingshouren";
            }
            else if (comboBoxTiaoJian.Text.Equals("本次应付"))
            {
                tiaojianzhi = "benciyingfu";
            }
            else if (comboBoxTiaoJian.Text.Equals("付款账户"))
            {
                tiaojianzhi = "fukuanzhanghu";
            }
            else if (comboBoxTiaoJian.Text.Equals("支付方式"))
            {
                tiaojianzhi = "zhifufangshi";
            }
            else if (comboBoxTiaoJian.Text.Equals("单据备注"))
            {
                // 单据备注 maps to danjubeizhu, while 明细备注 further down maps to beizhu. The two labels
                // search different columns, and their values land in different ProductAll fields,
                // DanJuBeiZhu and BeiZhu, on the paths that copy them. On detail rows DanJuBeiZhu
                // is shown blank, so a danjubeizhu search can list rows whose displayed
                // DanJuBeiZhu is empty.
                tiaojianzhi = "danjubeizhu";
            }
            else if (comboBoxTiaoJian.Text.Equals("编号"))
            {
                // 编号 maps to bianhao, which is a different column from danjubianhao. Both 单据编号 and
                // the fallback for unmatched text use danjubianhao, so only this exact label
                // searches bianhao.
                tiaojianzhi = "bianhao";
            }
            else if (comboBoxTiaoJian.Text.Equals("商品名称"))
            {
                tiaojianzhi = "shangpinmingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("规格"))
            {
                tiaojianzhi = "guige";
            }
            else if (comboBoxTiaoJian.Text.Equals("商品类别"))
            {
                tiaojianzhi = "shangpinleibie";
            }
            else if (comboBoxTiaoJian.Text.Equals("性质"))
            {
                tiaojianzhi = "xingzhi";
            }
            else if (comboBoxTiaoJian.Text.Equals("单位"))
            {
                tiaojianzhi = "danwei";
            }
            else if (comboBoxTiaoJian.Text.Equals("条形码"))
            {
                tiaojianzhi = "tiaoxingma";
            }
            else if (comboBoxTiaoJian.Text.Equals("入库数量"))
            {
                // The label 入库数量 maps to the column shuliang, not to a column named after the
                // label. The bound-column chain below uses the same mapping, so a text search and
                // a numeric bound chosen with this label both work on shuliang.
                tiaojianzhi = "shuliang";
            }
            else if (comboBoxTiaoJian.Text.Equals("单价"))
            {
                tiaojianzhi = "danjia";
            }
            else if (comboBoxTiaoJian.Text.Equals("折扣"))
            {
                // 折扣 maps to zhekoulv. The bound chain below maps the same label to the same
                // column, so a search and a bound chosen with 折扣 read the same value.
                tiaojianzhi = "zhekoulv";
            }
            else if (comboBoxTiaoJian.Text.Equals("税率"))
            {
                tiaojianzhi = "shuilv";
            }
            else if (comboBoxTiaoJian.Text.Equals("含税价"))
            {
                tiaojianzhi = "hanshuijia";
            }
            else if (comboBoxTiaoJian.Text.Equals("税额"))
            {
                tiaojianzhi = "shuie";
            }
            else if (comboBoxTiaoJian.Text.Equals("其他费用"))
            {
                tiaojianzhi = "qitafeiyong";
            }
            else if (comboBoxTiaoJian.Text.Equals("总金额"))
            {
                tiaojianzhi = "zongjine";
            }
            else if (comboBoxTiaoJian.Text.Equals("出库单价"))
            {
                tiaojianzhi = "chukudanjia";
            }
            else if (comboBoxTiaoJian.Text.Equals("明细备注"))
            {
                // 明细备注 maps to beizhu. On header-only rows BeiZhu is blanked, so a beizhu search
                // can return header rows that show an empty BeiZhu even though the stored value
                // matched.
                tiaojianzhi = "beizhu";
            }
            else if (comboBoxTiaoJian.Text.Equals("库存"))
            {
                // 库存 is the last label in the chain. On the header-only rows built below KuCun is
                // blanked, so a kucun search can return a row whose displayed KuCun is empty even
                // though its stored value matched the search.
                tiaojianzhi = "kucun";
            }
            // zongji holds the checkZong state. IsChecked is a nullable bool, so an indeterminate
            // check box counts as unticked here. When zongji is true, only rows whose danjuxuhao
            // is "0" can be shown. When it is false, those rows and the rows with any other
            // danjuxuhao can both be shown, each in its own field layout.
            bool zongji = false;
            if (checkZong.IsChecked == true)
            {
                zongji = true;
            }
            else
            {
                zongji = false;
            }
            // ituihuo holds the checkbutui state. It is consulted only for rows whose danjuxuhao
            // is "0" and whose benciyingfu parses to zero or less. When it is true such rows are
            // dropped, and when it is false they are shown with every field copied. Rows with a
            // positive benciyingfu and rows with another danjuxuhao are never affected by it.
            bool ituihuo = false;
            if (checkbutui.IsChecked == true)
            {
                ituihuo = true;
            }
            else
            {
                ituihuo = false;
            }
            // This is the column the numeric bounds are tested against. It is read only when
            // checkdayu or checkxiaoyu is ticked. Unmatched text falls back to danjubianhao, and
            // then every row whose danjubianhao does not parse as a float is skipped.
            string tiaojianzhi2 = "danjubianhao";
            // Eleven labels are accepted here, each naming a column whose values are parsed as
            // float in the bound tests. A label offered by the first chain but not by this one,
            // such as 供应商, falls to the default column. The choice made in comboBoxTiaoJian never
            // carries over to this chain.
            if (comboBoxTiaoJianXiang.Text.Equals("本次应付"))
            {
                // 本次应付 maps to benciyingfu. This is the same column that is parsed into yinfu on
                // "0" rows, so a bound on this label tests the value that also chose the row's
                // layout.
                tiaojianzhi2 = "benciyingfu";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("入库数量"))
            {
                tiaojianzhi2 = "shuliang";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("单价"))
            {
                tiaojianzhi2 = "danjia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("折扣"))
            {
                tiaojianzhi2 = "zhekoulv";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税率"))
            {
                tiaojianzhi2 = "shuilv";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("含税价"))
            {
                tiaojianzhi2 = "hanshuijia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税额"))
            {
                tiaojianzhi2 = "shuie";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("其他费用"))
            {
                tiaojianzhi2 = "qitafeiyong";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("总金额"))
            {
                tiaojianzhi2 = "zongjine";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("出库单价"))
            {
                tiaojianzhi2 = "chukudanjia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("库存"))
            {
                tiaojianzhi2 = "kucun";
            }
            // bjdayu and txtdayuf hold the lower bound. txtdayuf keeps the value 0 when the box is
            // unticked, but it is only compared when bjdayu is true, so that 0 never filters
            // anything.
            bool bjdayu = false;
            float txtdayuf = 0;
            if (checkdayu.IsChecked == true)
            {
                bjdayu = true;
                // The box text is trimmed and then parsed with float.TryParse in the current
                // culture. Under a culture that uses a dot as decimal separator, " 12.5 " gives
                // 12.5, while "abc" or an empty box fails. On failure the message is shown, focus
                // moves to the box, and the method returns before any database work, leaving
                // productAlls empty.
                if (!float.TryParse(txtdayu.Text.Trim(), out txtdayuf))
                {
                    // The message is shown first; focus only moves after the box has been closed,
                    // and nothing after the return runs.
                    MessageBox.Show("大于 格式不正确");
                    txtdayu.Focus();
                    return;
                }
            }
            else
            {
                bjdayu = false;
            }
            // bjxiaoyu and txtxiaoyuf hold the upper bound in the same way as the lower one. Both
            // bounds are inclusive in the tests below, and the two are never compared with each
            // other. With lower 50 and upper 10 no value can satisfy both tests, so no row passes
            // while both boxes are ticked.
            bool bjxiaoyu = false;
            float txtxiaoyuf = 0;
            if (checkxiaoyu.IsChecked == true)
            {
                bjxiaoyu = true;
                // The upper box is parsed only after the lower one has passed. When both boxes
                // hold bad text, only the lower box's message appears and focus goes to txtdayu.
                if (!float.TryParse(txtxiaoyu.Text.Trim(), out txtxiaoyuf))
                {
                    MessageBox.Show("小于 格式不正确");
                    txtxiaoyu.Focus();
                    return;
                }
            }
            else
            {
                bjxiaoyu = false;
            }
            // ckisbuju holds the checkbuju state. When it is true, a row whose shenhe is "2" is
            // dropped before its danjuxuhao or benciyingfu is looked at. Such a row can then
            // neither be shown nor stop the call through a bad benciyingfu.
            bool ckisbuju = false;
            if (checkbuju.IsChecked == true)
            {
                ckisbuju = true;
            }
            else
            {
                ckisbuju = false;
            }
            // ParseExact sits outside both try blocks, so a time string in another layout throws a
            // FormatException out of this method to its caller, after productAlls has already been
            // cleared. In a custom format, '/' and ':' stand for the current culture's date and
            // time separators. The input must therefore use this culture's separators, and under a
            // culture whose date separator is not '/', a slash-separated string fails.
            DateTime startTime = DateTime.ParseExact(time1, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // endTime is parsed in the same way. Both values are passed unchanged to
            // MainClass.DateTimeBiJiao for every row. The time test runs in C# after the rows are
            // read; it is not part of the SQL.
            DateTime endTime = DateTime.ParseExact(time2, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // tianjiashu is the display sequence number. It rises by one only right after a row is
            // added, so XuHao runs 1, 2, 3 and onward over the shown rows in id order. If ten rows
            // are read and only the second, fifth and ninth pass, they get "1", "2" and "3".
            int tianjiashu = 1;
            // Any exception not handled inside, such as a failed Open, ends the call with a
            // message and leaves the rows added so far.
            try
            {
                // The using block disposes the connection on every way out of it, including the
                // returns from deep inside the read loop. MainClass.connString is read once, when
                // the connection is created.
                using (NpgsqlConnection myConnection = new NpgsqlConnection(MainClass.connString))
                {
                    // A failure to open the connection, for example an unreachable server, jumps
                    // to the outer catch. That catch shows 数据库连接失败 with the exception text, and
                    // productAlls stays empty.
                    myConnection.Open();
                    // Every branch of the if-chain below assigns sql, so the command is never
                    // built from the empty string. Nine assignments produce six distinct shapes:
                    // no filter, a user filter, an exact match, an exact match plus the user
                    // filter, a regex match, and a regex match plus the user filter.
                    string sql = "";
                    // An empty tiaojian means no text filter: tiaojianzhi and checkJingQue are
                    // both ignored, and the query returns all rows or all of the current user's
                    // rows. Equals is an exact compare, so a tiaojian made of one space is not
                    // empty and becomes a filter value.
                    if (tiaojian.Equals(""))
                    {
                        // Title is the window's own title. When it is 出库查询, the query never adds
                        // the jingshouren filter, whoever is logged in. Under any other title,
                        // only the user whose name equals MainClass.softAdmin sees every user's
                        // rows.
                        if (Title.Equals("出库查询"))
                        {
                            // The whole table is read in id order, and all further filtering
                            // happens row by row in C#.
                            sql = @"select * from " + MainClass.softRuKuTable + "  ORDER BY id ASC;";
                        }
                        else
                        {
                            // The admin test is an exact, case-sensitive compare of the login name
                            // with MainClass.softAdmin. The same test decides below whether
                            // @jingshouren is bound, so the two tests have to stay in step.
                            if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // The admin gets the same unfiltered query as the 出库查询 title, so
                                // the two branches return the same rows.
                                sql = @"select * from " + MainClass.softRuKuTable + "  ORDER BY id ASC;";
                            }
                            else
                            {
                                // A non-admin user gets only rows whose jingshouren column equals
                                // the login name. The name is bound as @jingshouren and is not
                                // spliced into the text.
                                sql = @"select * from " + MainClass.softRuKuTable + @" where jingshouren=@jingshouren  ORDER BY id ASC;";
                            }
                        }
                    }
                    else
                    {
                        // checkJingQue picks the operator. Ticked gives = for exact equality;
                        // unticked or indeterminate gives ~*.
                        if (checkJingQue.IsChecked == true)
                        {
                            // This is the same title test as in the empty-text branch, so the 出库查询
                            // title drops the user filter here too.
                            if (Title.Equals("出库查询"))
                            {
                                // Exact match: with tiaojian "A1", a value of exactly "A1" is
                                // returned, while "A1 " or "xA1" is not, because = does no
                                // trimming or substring matching.
                                sql = @"select * from " + MainClass.softRuKuTable + " where " + tiaojianzhi + " = @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {
                                // The admin test again, inside the exact-match branch. The admin
                                // gets the exact match without the user filter.
                                if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                                {
                                    // The admin under any other title runs the same SQL as the
                                    // 出库查询 case.
                                    sql = @"select * from " + MainClass.softRuKuTable + " where " + tiaojianzhi + " = @tiaojian ORDER BY id ASC;";
                                }
                                else
                                {
                                    // Both conditions must hold: the row's jingshouren is the
                                    // login name, and its chosen column equals tiaojian.
                                    sql = @"select * from " + MainClass.softRuKuTable + " where jingshouren=@jingshouren and " + tiaojianzhi + " = @tiaojian ORDER BY id ASC;";
                                }
                            }
                        }
                        else
                        {
                            // ~* is PostgreSQL's case-insensitive regular-expression match, and it
                            // is not anchored. tiaojian "ab" therefore finds "xABy", and a leading
                            // ^ is needed to restrict it to a prefix.
                            if (Title.Equals("出库查询"))
                            {
                                // Characters such as ".", "(", "*" and "[" in tiaojian act as
                                // regular-expression syntax. An invalid pattern makes the server
                                // raise an error, and the inner catch shows that error and
                                // returns with an empty list.
                                sql = @"select * from " + MainClass.softRuKuTable + " where " + tiaojianzhi + " ~* @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {
                                // The admin test for the regex branch. The admin gets the
                                // unfiltered regex search.
                                if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                                {
                                    // This is the same SQL as the 出库查询 regex branch; the two
                                    // differ only in the title and user tests that lead to them.
                                    sql = @"select * from " + MainClass.softRuKuTable + " where " + tiaojianzhi + " ~* @tiaojian ORDER BY id ASC;";
                                }
                                else
                                {
                                    // A regex search limited to the current user. The two
                                    // conditions are joined with and, so their order in the text
                                    // does not change which rows come back.
                                    sql = @"select * from " + MainClass.softRuKuTable + " where  " + tiaojianzhi + " ~* @tiaojian and jingshouren=@jingshouren ORDER BY id ASC;";
                                }
                            }
                        }
                    }
                    // This catch shows a message and returns on any error from building, running
                    // or reading the query. Rows added before the error stay in productAlls.
                    try
                    {
                        // The command runs on the connection opened above and is disposed when
                        // this using ends, including on the returns inside the loop.
                        using (NpgsqlCommand myCommand = new NpgsqlCommand(sql, myConnection))
                        {
                            // @tiaojian is bound only when the search text is not empty, which
                            // matches the branches whose SQL names it. AddWithValue sends the text
                            // as a string parameter, so its characters never become part of the
                            // SQL text.
                            if (!tiaojian.Equals(""))
                            {
                                // The value is bound exactly as passed in, so leading or trailing
                                // spaces take part in both the = and the ~* comparisons.
                                myCommand.Parameters.AddWithValue("@tiaojian", tiaojian);
                            }
                            // @jingshouren is bound whenever the login name differs from
                            // MainClass.softAdmin, using the same compare as the SQL branches
                            // above.
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // The login name is bound as the parameter value for the user
                                // filter.
                                myCommand.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }
                            // ExecuteReader sends the query, and an error raised by the server
                            // while it runs goes to the inner catch. The reader is disposed when
                            // this using ends, so each early return inside the loop also releases
                            // it before the command and the connection.
                            using (NpgsqlDataReader dr = myCommand.ExecuteReader())
                            {
                                // Rows arrive in id order. A continue inside the loop skips only
                                // the current row and moves on to the next Read. A return ends the
                                // whole call and keeps the rows added so far.
                                while (dr.Read())
                                {
                                    // The row's rukushijian text goes with startTime and endTime
                                    // to MainClass.DateTimeBiJiao. A row for which it returns
                                    // false is passed over before any other test, so its
                                    // benciyingfu and bound column are never parsed, and it cannot
                                    // stop the call or be counted.
                                    if (MainClass.DateTimeBiJiao(dr["rukushijian"].ToString(), startTime, endTime))
                                    {
                                        // With zongji true, only rows whose danjuxuhao is "0" are
                                        // considered in both sub-branches; any other row is read
                                        // and dropped without a message. The else-if chain after
                                        // this block handles zongji false, where both kinds of row
                                        // can be shown.
                                        if (zongji)
                                        {
                                            // Inside the zongji branch, ckisbuju adds one more
                                            // gate, on shenhe, in front of the same danjuxuhao
                                            // test that the else branch below uses without that
                                            // gate.
                                            if (ckisbuju)
                                            {
                                                // shenhe is compared as text, so only exactly "2" is
                                                // excluded. " 2" passes on, and so does a null
                                                // value, because DBNull.ToString() gives "".
                                                if (!dr["shenhe"].ToString().Equals("2"))
                                                {
                                                    // danjuxuhao is compared as text with "0", so "00"
                                                    // or "0 " does not count, and a null value reads as
                                                    // "" and fails. Rows that fail here are dropped,
                                                    // because zongji is true in this branch.
                                                    if (dr["danjuxuhao"].ToString().Equals("0"))
                                                    {
                                                        // yinfu is this row's parsed benciyingfu. It decides
                                                        // whether the row is shown in full, dropped by
                                                        // checkbutui, or shown header-only.
                                                        float yinfu = 0f;
                                                        // The text is trimmed and parsed in the current
                                                        // culture: "-15.5" gives -15.5, while "" fails. This
                                                        // failure shows 本次应付 格式不正确 and returns from the
                                                        // method, so no further rows are read, unlike a
                                                        // failed bound-column parse, which only skips its
                                                        // row. Rows already added stay in productAlls, and
                                                        // all using blocks dispose their objects.
                                                        if (!float.TryParse(dr["benciyingfu"].ToString().Trim(), out yinfu))
                                                        {
                                                            MessageBox.Show("本次应付 格式不正确");
                                                            // The return sits inside three using blocks, so the
                                                            // reader, the command and the connection are
                                                            // disposed in that order; neither catch runs.
                                                            return;
                                                        }
                                                        // Zero or a negative value selects this branch: "0"
                                                        // and "-15.5" come here, while "0.01" goes to the
                                                        // header-only else branch below.
                                                        if (yinfu <= 0)
                                                        {
                                                            // With checkbutui ticked, a row in this branch is
                                                            // dropped whatever the bounds say. Unticked, the
                                                            // bound tests below decide.
                                                            if (!ituihuo)
                                                            {
                                                                // The four bound cases below cover every combination
                                                                // of bjdayu and bjxiaoyu and exclude one another, so
                                                                // exactly one of them runs for each row that reaches
                                                                // here. The last case, neither box ticked, is always
                                                                // true when it is reached.
                                                                if (bjdayu && bjxiaoyu)
                                                                {
                                                                    float dayuZhi;
                                                                    // If the tiaojianzhi2 value does not parse as a
                                                                    // float, this row is skipped with no message and
                                                                    // later rows are still read. A null value reads as ""
                                                                    // and fails the same way.
                                                                    if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                        continue;

                                                                    // This parses the same column again, so dayuZhi and
                                                                    // xiaoyuZhi always hold the same number, and once
                                                                    // the first parse has passed this one passes too.
                                                                    // The test below is therefore a closed range on one
                                                                    // value.
                                                                    float xiaoyuZhi;
                                                                    if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                        continue;

                                                                    // With both bounds the value must lie in the closed
                                                                    // range. Lower 10 and upper 50 keep 10, 30 and 50,
                                                                    // and drop 9.99 and 50.5.
                                                                    if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                                    {
                                                                        // Full layout: every column, from both the header
                                                                        // and the detail part, is copied into the new
                                                                        // ProductAll, because this is a "0" row whose
                                                                        // benciyingfu is zero or less while checkbutui is
                                                                        // off.
                                                                        ProductAll pd = new ProductAll();
                                                                        // XuHao is the running count of shown rows as a
                                                                        // string, not the row's id; ID is filled separately
                                                                        // from the id column.
                                                                        pd.XuHao = tianjiashu + "";
                                                                        // rukushijian is copied as the same text that was
                                                                        // handed to the time test.
                                                                        pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                        pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                        pd.DaYinFou = dr["dayinfou"].ToString();
                                                                        // shenhe "1" and "2" map to their labels, and any
                                                                        // other text, including "" from a null, maps to 未审核.
                                                                        // Rows with "2" were dropped earlier on this path by
                                                                        // checkbuju, so 拒绝审核 cannot appear here.
                                                                        if (dr["shenhe"].ToString().Equals("1"))
                                                                        {
                                                                            pd.ShenHe = "已审核";
                                                                        }
                                                                        else if (dr["shenhe"].ToString().Equals("2"))
                                                                        {
                                                                            pd.ShenHe = "拒绝审核";
                                                                        }
                                                                        else
                                                                        {
                                                                            pd.ShenHe = "未审核";
                                                                        }
                                                                        pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                        pd.LianXiRen = dr["lianxiren"].ToString();

                                                                        pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                        pd.JingShouRen = dr["jingshouren"].ToString();
                                                                        // BenCiYingFu keeps the stored text, not the parsed
                                                                        // yinfu, so "-15.50" is shown as stored rather than
                                                                        // as -15.5.
                                                                        pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                        pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                        pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                        pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                        // Every new row starts with IsCheck set to "N".
                                                                        pd.IsCheck = "N";

                                                                        // From here on the detail columns are copied as
                                                                        // text. Null columns read as "", so none of these
                                                                        // fields is set to null on this path.
                                                                        pd.BianHao = dr["bianhao"].ToString();
                                                                        pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                        pd.GuiGe = dr["guige"].ToString();
                                                                        pd.XingZhi = dr["xingzhi"].ToString();
                                                                        pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                        pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                        pd.DanWei = dr["danwei"].ToString();
                                                                        pd.ShuLiang = dr["shuliang"].ToString();
                                                                        pd.DanJia = dr["danjia"].ToString();
                                                                        pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                        pd.ShuiLv = dr["shuilv"].ToString();
                                                                        pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                        pd.ShuiE = dr["shuie"].ToString();
                                                                        pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                        pd.ZongJinE = dr["zongjine"].ToString();
                                                                        pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                        pd.BeiZhu = dr["beizhu"].ToString();
                                                                        pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                        pd.KuCun = dr["kucun"].ToString();
                                                                        // ID holds the database id as text. It identifies
                                                                        // the source row, while XuHao depends on which rows
                                                                        // the filters kept.
                                                                        pd.ID = dr["id"].ToString();
                                                                        pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                        // The row is added to the shared productAlls list,
                                                                        // which this method cleared at the start.
                                                                        productAlls.Add(pd);

                                                                        // The counter moves only after an add, so skipped or
                                                                        // dropped rows leave no gaps in XuHao.
                                                                        tianjiashu++;
                                                                    }
                                                                }
                                                                else if (bjdayu)
                                                                {
                                                                    // Only the lower box is ticked here, and the value
                                                                    // must be at least txtdayuf. A lower bound of 0
                                                                    // keeps every row whose bound column parses to 0 or
                                                                    // more, and drops negatives such as -3.
                                                                    float dayuZhi;
                                                                    // The column named by tiaojianzhi2 is looked up by
                                                                    // name in the reader. If that lookup throws, the
                                                                    // inner catch reports it and ends the call with the
                                                                    // rows added so far.
                                                                    if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                        continue;
                                                                    // Example: with txtdayuf 100 and 入库数量 as the bound
                                                                    // column, a shuliang of "100" passes because the
                                                                    // test is >=, while "99.9" is dropped.
                                                                    if (dayuZhi >= txtdayuf)
                                                                    {
                                                                        // This is the same full layout as in the both-bounds
                                                                        // case. Each case builds its row separately, so a
                                                                        // field added to ProductAll has to be filled in
                                                                        // every one of these copies.
                                                                        ProductAll pd = new ProductAll();
                                                                        pd.XuHao = tianjiashu + "";
                                                                        pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                        pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                        pd.DaYinFou = dr["dayinfou"].ToString();
                                                                        if (dr["shenhe"].ToString().Equals("1"))
                                                                        {
                                                                            pd.ShenHe = "已审核";
                                                                        }
                                                                        else if (dr["shenhe"].ToString().Equals("2"))
                                                                        {
                                                                            pd.ShenHe = "拒绝审核";
                                                                        }
                                                                        else
                                                                        {
                                                                            pd.ShenHe = "未审核";
                                                                        }
                                                                        pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                        pd.LianXiRen = dr["lianxiren"].ToString();

                                                                        pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                        pd.JingShouRen = dr["jingshouren"].ToString();
                                                                        pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                        pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                        pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                        pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                        pd.IsCheck = "N";

                                                                        pd.BianHao = dr["bianhao"].ToString();
                                                                        pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                        pd.GuiGe = dr["guige"].ToString();
                                                                        pd.XingZhi = dr["xingzhi"].ToString();
                                                                        pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                        pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                        pd.DanWei = dr["danwei"].ToString();
                                                                        pd.ShuLiang = dr["shuliang"].ToString();
                                                                        pd.DanJia = dr["danjia"].ToString();
                                                                        pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                        pd.ShuiLv = dr["shuilv"].ToString();
                                                                        pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                        pd.ShuiE = dr["shuie"].ToString();
                                                                        pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                        pd.ZongJinE = dr["zongjine"].ToString();
                                                                        pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                        pd.BeiZhu = dr["beizhu"].ToString();
                                                                        pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                        pd.KuCun = dr["kucun"].ToString();
                                                                        pd.ID = dr["id"].ToString();
                                                                        pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                        productAlls.Add(pd);

                                                                        tianjiashu++;
                                                                    }
                                                                }
                                                                else if (bjxiaoyu)
                                                                {
                                                                    // Only the upper box is ticked here, and the value
                                                                    // must be at most txtxiaoyuf. An upper bound of 0
                                                                    // keeps 0 and negatives such as -20.
                                                                    float xiaoyuZhi;
                                                                    if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                        continue;
                                                                    // Example: with txtxiaoyuf 5 and 单价 as the bound
                                                                    // column, a danjia of "5" is kept and "5.01" is
                                                                    // dropped.
                                                                    if (xiaoyuZhi <= txtxiaoyuf)
                                                                    {
                                                                        // Full layout for the upper-bound-only case, copied
                                                                        // field for field like the two cases before it.
                                                                        ProductAll pd = new ProductAll();
                                                                        pd.XuHao = tianjiashu + "";
                                                                        pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                        pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                        pd.DaYinFou = dr["dayinfou"].ToString();
                                                                        if (dr["shenhe"].ToString().Equals("1"))
                                                                        {
                                                                            pd.ShenHe = "已审核";
                                                                        }
                                                                        else if (dr["shenhe"].ToString().Equals("2"))
                                                                        {
                                                                            pd.ShenHe = "拒绝审核";
                                                                        }
                                                                        else
                                                                        {
                                                                            pd.ShenHe = "未审核";
                                                                        }
                                                                        pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                        pd.LianXiRen = dr["lianxiren"].ToString();

                                                                        pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                        pd.JingShouRen = dr["jingshouren"].ToString();
                                                                        pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                        pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                        pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                        pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                        pd.IsCheck = "N";

                                                                        pd.BianHao = dr["bianhao"].ToString();
                                                                        pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                        pd.GuiGe = dr["guige"].ToString();
                                                                        pd.XingZhi = dr["xingzhi"].ToString();
                                                                        pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                        pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                        pd.DanWei = dr["danwei"].ToString();
                                                                        pd.ShuLiang = dr["shuliang"].ToString();
                                                                        pd.DanJia = dr["danjia"].ToString();
                                                                        pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                        pd.ShuiLv = dr["shuilv"].ToString();
                                                                        pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                        pd.ShuiE = dr["shuie"].ToString();
                                                                        pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                        pd.ZongJinE = dr["zongjine"].ToString();
                                                                        pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                        pd.BeiZhu = dr["beizhu"].ToString();
                                                                        pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                        pd.KuCun = dr["kucun"].ToString();
                                                                        pd.ID = dr["id"].ToString();
                                                                        pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                        productAlls.Add(pd);

                                                                        tianjiashu++;
                                                                    }
                                                                }
                                                                else if (!bjdayu && !bjxiaoyu)
                                                                {
                                                                    // With no bound ticked, tiaojianzhi2 is never read,
                                                                    // so a comboBoxTiaoJianXiang text that matches no
                                                                    // label cannot cause rows to be skipped on this path.
                                                                    ProductAll pd = new ProductAll();
                                                                    // With neither bound ticked, every row that reaches
                                                                    // this point is added. For example, with checkbuju
                                                                    // and checkZong ticked and checkbutui unticked, a
                                                                    // "0" row with benciyingfu "0" and shenhe "1" lands
                                                                    // here and is shown in full as 已审核.
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();

                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    pd.BianHao = dr["bianhao"].ToString();
                                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    pd.GuiGe = dr["guige"].ToString();
                                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    pd.DanWei = dr["danwei"].ToString();
                                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                                    pd.DanJia = dr["danjia"].ToString();
                                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    pd.ShuiE = dr["shuie"].ToString();
                                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = dr["kucun"].ToString();
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Header-only layout for a "0" row whose benciyingfu
                                                            // is above zero, such as "120". checkbutui is not
                                                            // consulted here, so such rows appear whether it is
                                                            // ticked or not. The same four bound cases follow.
                                                            if (bjdayu && bjxiaoyu)
                                                            {
                                                                float dayuZhi;
                                                                // The bound test still reads tiaojianzhi2 from the
                                                                // database row, even though this layout blanks the
                                                                // detail fields it shows. With 入库数量 as the bound
                                                                // column, the test uses the stored shuliang, while
                                                                // ShuLiang is shown empty.
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                    continue;

                                                                float xiaoyuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                    continue;

                                                                // Closed range: with 本次应付 as the bound column, lower
                                                                // 100 and upper 200 keep a benciyingfu of 150 and
                                                                // drop 250.
                                                                if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                                {
                                                                    // Header fields are copied, and the detail fields
                                                                    // are set to empty strings rather than left unset.
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();

                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    // From BianHao through BeiZhu, and also KuCun, the
                                                                    // fields are set to "" on this path. DanJuXuHao, ID
                                                                    // and XiangXiBeiZhu are still copied from the row.
                                                                    pd.BianHao = "";
                                                                    pd.ShangPinMingCheng = "";
                                                                    pd.GuiGe = "";
                                                                    pd.XingZhi = "";
                                                                    pd.ShangPinLeiBie = "";
                                                                    pd.TiaoXingMa = "";
                                                                    pd.DanWei = "";
                                                                    pd.ShuLiang = "";
                                                                    pd.DanJia = "";
                                                                    pd.ZheKouLv = "";
                                                                    pd.ShuiLv = "";
                                                                    pd.HanShuiJia = "";
                                                                    pd.ShuiE = "";
                                                                    pd.QiTaFeiYong = "";
                                                                    pd.ZongJinE = "";
                                                                    pd.ChuKuDanJia = "";
                                                                    pd.BeiZhu = "";
                                                                    // danjuxuhao is still copied, so this row carries
                                                                    // "0" in DanJuXuHao, and code that reads the list
                                                                    // can tell these rows apart from detail rows by that
                                                                    // value.
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = "";
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    // Numbering is shared across layouts: a header-only
                                                                    // row and a full row shown one after another get
                                                                    // consecutive XuHao values.
                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (bjdayu)
                                                            {
                                                                // Lower bound only, inclusive, with the same rule
                                                                // that a failed parse skips the row.
                                                                float dayuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                    continue;
                                                                // Example: with 本次应付 as the bound column and lower
                                                                // 0, every row on this path whose benciyingfu parses
                                                                // is kept, because here that value is already above
                                                                // 0.
                                                                if (dayuZhi >= txtdayuf)
                                                                {
                                                                    // Same blanking as the both-bounds header-only case.
                                                                    // Keep the blanked set identical across all
                                                                    // header-only copies when changing it.
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();

                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    pd.BianHao = "";
                                                                    pd.ShangPinMingCheng = "";
                                                                    pd.GuiGe = "";
                                                                    pd.XingZhi = "";
                                                                    pd.ShangPinLeiBie = "";
                                                                    pd.TiaoXingMa = "";
                                                                    pd.DanWei = "";
                                                                    pd.ShuLiang = "";
                                                                    pd.DanJia = "";
                                                                    pd.ZheKouLv = "";
                                                                    pd.ShuiLv = "";
                                                                    pd.HanShuiJia = "";
                                                                    pd.ShuiE = "";
                                                                    pd.QiTaFeiYong = "";
                                                                    pd.ZongJinE = "";
                                                                    pd.ChuKuDanJia = "";
                                                                    pd.BeiZhu = "";
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = "";
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (bjxiaoyu)
                                                            {
                                                                // Upper bound only on a header-only row. With 本次应付
                                                                // as the bound column and an upper bound of 0, no
                                                                // row on this path passes, because benciyingfu here
                                                                // is above 0.
                                                                float xiaoyuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                    continue;
                                                                // Example: with upper 1000 and 总金额 as the bound
                                                                // column, a zongjine of "1000" is kept and "1000.5"
                                                                // is dropped, though ZongJinE itself is shown blank.
                                                                if (xiaoyuZhi <= txtxiaoyuf)
                                                                {
                                                                    // Built like the other header-only rows; ShenHe uses
                                                                    // the same three-way mapping.
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();

                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    pd.BianHao = "";
                                                                    pd.ShangPinMingCheng = "";
                                                                    pd.GuiGe = "";
                                                                    pd.XingZhi = "";
                                                                    pd.ShangPinLeiBie = "";
                                                                    pd.TiaoXingMa = "";
                                                                    pd.DanWei = "";
                                                                    pd.ShuLiang = "";
                                                                    pd.DanJia = "";
                                                                    pd.ZheKouLv = "";
                                                                    pd.ShuiLv = "";
                                                                    pd.HanShuiJia = "";
                                                                    pd.ShuiE = "";
                                                                    pd.QiTaFeiYong = "";
                                                                    pd.ZongJinE = "";
                                                                    pd.ChuKuDanJia = "";
                                                                    pd.BeiZhu = "";
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = "";
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (!bjdayu && !bjxiaoyu)
                                                            {
                                                                // Neither bound ticked: every "0" row with a
                                                                // positive benciyingfu that passed the shenhe gate
                                                                // is shown header-only. For example, a row with
                                                                // benciyingfu "80" and shenhe "0" appears with 未审核.
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();

                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                // Seventeen detail fields from BianHao to BeiZhu,
                                                                // plus KuCun, are blanked on every header-only row.
                                                                pd.BianHao = "";
                                                                pd.ShangPinMingCheng = "";
                                                                pd.GuiGe = "";
                                                                pd.XingZhi = "";
                                                                pd.ShangPinLeiBie = "";
                                                                pd.TiaoXingMa = "";
                                                                pd.DanWei = "";
                                                                pd.ShuLiang = "";
                                                                pd.DanJia = "";
                                                                pd.ZheKouLv = "";
                                                                pd.ShuiLv = "";
                                                                pd.HanShuiJia = "";
                                                                pd.ShuiE = "";
                                                                pd.QiTaFeiYong = "";
                                                                pd.ZongJinE = "";
                                                                pd.ChuKuDanJia = "";
                                                                pd.BeiZhu = "";
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = "";
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Without checkbuju, shenhe is not tested, so with
                                                // checkZong ticked every "0" row, including one with
                                                // shenhe "2", goes on to the benciyingfu parse.
                                                // Other rows are dropped.
                                                if (dr["danjuxuhao"].ToString().Equals("0"))
                                                {
                                                    float yinfu = 0f;
                                                    // Same parse as in the checkbuju branch, but more
                                                    // rows reach it: a "0" row with shenhe "2" and a bad
                                                    // benciyingfu stops the call here, while with
                                                    // checkbuju ticked it would have been dropped
                                                    // without a message.
                                                    if (!float.TryParse(dr["benciyingfu"].ToString().Trim(), out yinfu))
                                                    {
                                                        MessageBox.Show("本次应付 格式不正确");
                                                        // Returning here leaves cleanup to the using blocks;
                                                        // the outer catch is not involved, and the rows
                                                        // added so far stay.
                                                        return;
                                                    }
                                                    // Zero or less selects the full layout and the
                                                    // checkbutui test; above zero selects the
                                                    // header-only layout.
                                                    if (yinfu <= 0)
                                                    {
                                                        // checkbutui ticked drops these rows. A row with
                                                        // shenhe "2" that is shown here displays 拒绝审核,
                                                        // because checkbuju is off.
                                                        if (!ituihuo)
                                                        {
                                                            // Both bounds, full layout. The four cases here have
                                                            // the same structure as in the checkbuju branch;
                                                            // only the shenhe gate in front of them differs.
                                                            if (bjdayu && bjxiaoyu)
                                                            {
                                                                float dayuZhi;
                                                                // Parsing uses the current culture, so under a
                                                                // culture whose decimal separator is a comma, a
                                                                // stored "1.5" may not be read as 1.5. Rows skipped
                                                                // here do not use up a sequence number.
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                    continue;

                                                                float xiaoyuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                    continue;

                                                                // Example: with 含税价 as the bound column, lower 1 and
                                                                // upper 1 keep only values that parse to exactly 1,
                                                                // such as "1" or "1.00".
                                                                if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                                {
                                                                    // Full layout row, with the same field list as the
                                                                    // checkbuju full layout, so a change to one has to
                                                                    // be copied to the other.
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();

                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    // Detail columns are copied here because benciyingfu
                                                                    // was zero or less; the yinfu > 0 branch below
                                                                    // blanks the same fields.
                                                                    pd.BianHao = dr["bianhao"].ToString();
                                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    pd.GuiGe = dr["guige"].ToString();
                                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    pd.DanWei = dr["danwei"].ToString();
                                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                                    pd.DanJia = dr["danjia"].ToString();
                                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    pd.ShuiE = dr["shuie"].ToString();
                                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = dr["kucun"].ToString();
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (bjdayu)
                                                            {
                                                                // Lower bound only. With 其他费用 as the bound column
                                                                // and lower 0.5, a qitafeiyong of "0.5" is kept and
                                                                // "0.49" is dropped.
                                                                float dayuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                    continue;
                                                                if (dayuZhi >= txtdayuf)
                                                                {
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();

                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    pd.BianHao = dr["bianhao"].ToString();
                                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    pd.GuiGe = dr["guige"].ToString();
                                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    pd.DanWei = dr["danwei"].ToString();
                                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                                    pd.DanJia = dr["danjia"].ToString();
                                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    pd.ShuiE = dr["shuie"].ToString();
                                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = dr["kucun"].ToString();
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (bjxiaoyu)
                                                            {
                                                                // Upper bound only, full layout. With 税率 as the
                                                                // bound column and upper 0.13, a shuilv of "0.13" is
                                                                // kept, because the bound and the value are parsed
                                                                // from the same text to the same float.
                                                                float xiaoyuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                    continue;
                                                                if (xiaoyuZhi <= txtxiaoyuf)
                                                                {
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();

                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    pd.BianHao = dr["bianhao"].ToString();
                                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    pd.GuiGe = dr["guige"].ToString();
                                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    pd.DanWei = dr["danwei"].ToString();
                                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                                    pd.DanJia = dr["danjia"].ToString();
                                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    pd.ShuiE = dr["shuie"].ToString();
                                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = dr["kucun"].ToString();
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (!bjdayu && !bjxiaoyu)
                                                            {
                                                                // No bounds, full layout: every "0" row with
                                                                // benciyingfu zero or less reaches this point when
                                                                // checkbutui is off, whatever its shenhe.
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();

                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                pd.BianHao = dr["bianhao"].ToString();
                                                                pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                pd.GuiGe = dr["guige"].ToString();
                                                                pd.XingZhi = dr["xingzhi"].ToString();
                                                                pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                pd.DanWei = dr["danwei"].ToString();
                                                                pd.ShuLiang = dr["shuliang"].ToString();
                                                                pd.DanJia = dr["danjia"].ToString();
                                                                pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                pd.ShuiLv = dr["shuilv"].ToString();
                                                                pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                pd.ShuiE = dr["shuie"].ToString();
                                                                pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                pd.ZongJinE = dr["zongjine"].ToString();
                                                                pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                pd.BeiZhu = dr["beizhu"].ToString();
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = dr["kucun"].ToString();
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Header-only layout for "0" rows with a positive
                                                        // benciyingfu, here without the shenhe gate. A "0"
                                                        // row with shenhe "2" and benciyingfu "50" is
                                                        // therefore shown with 拒绝审核.
                                                        if (bjdayu && bjxiaoyu)
                                                        {
                                                            float dayuZhi;
                                                            // tiaojianzhi2 may name a detail column that this
                                                            // layout then blanks, such as danjia; the filter
                                                            // still uses the stored value.
                                                            if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                continue;

                                                            float xiaoyuZhi;
                                                            if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                continue;

                                                            // Closed range: lower -10 and upper 10 keep values
                                                            // from -10 to 10 inclusive. Negative bounds are
                                                            // accepted, because the boxes are parsed as signed
                                                            // floats.
                                                            if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                            {
                                                                // Header-only row, with the same blanking as the
                                                                // checkbuju header-only cases.
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();

                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                pd.BianHao = "";
                                                                pd.ShangPinMingCheng = "";
                                                                pd.GuiGe = "";
                                                                pd.XingZhi = "";
                                                                pd.ShangPinLeiBie = "";
                                                                pd.TiaoXingMa = "";
                                                                pd.DanWei = "";
                                                                pd.ShuLiang = "";
                                                                pd.DanJia = "";
                                                                pd.ZheKouLv = "";
                                                                pd.ShuiLv = "";
                                                                pd.HanShuiJia = "";
                                                                pd.ShuiE = "";
                                                                pd.QiTaFeiYong = "";
                                                                pd.ZongJinE = "";
                                                                pd.ChuKuDanJia = "";
                                                                pd.BeiZhu = "";
                                                                // DanJuXuHao is copied, and holds "0" on this path,
                                                                // while KuCun is blanked.
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = "";
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                        else if (bjdayu)
                                                        {
                                                            // Lower bound only on a header-only row. With 总金额 as
                                                            // the bound column and lower 1000, a zongjine of
                                                            // "999.99" drops the whole header row.
                                                            float dayuZhi;
                                                            if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                continue;
                                                            if (dayuZhi >= txtdayuf)
                                                            {
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();

                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                pd.BianHao = "";
                                                                pd.ShangPinMingCheng = "";
                                                                pd.GuiGe = "";
                                                                pd.XingZhi = "";
                                                                pd.ShangPinLeiBie = "";
                                                                pd.TiaoXingMa = "";
                                                                pd.DanWei = "";
                                                                pd.ShuLiang = "";
                                                                pd.DanJia = "";
                                                                pd.ZheKouLv = "";
                                                                pd.ShuiLv = "";
                                                                pd.HanShuiJia = "";
                                                                pd.ShuiE = "";
                                                                pd.QiTaFeiYong = "";
                                                                pd.ZongJinE = "";
                                                                pd.ChuKuDanJia = "";
                                                                pd.BeiZhu = "";
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = "";
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                        else if (bjxiaoyu)
                                                        {
                                                            // Upper bound only, with the same rule as elsewhere:
                                                            // the parsed value must be at most txtxiaoyuf. With
                                                            // 库存 as the bound column and upper 0, only kucun
                                                            // values of 0 or below pass.
                                                            float xiaoyuZhi;
                                                            if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                continue;
                                                            if (xiaoyuZhi <= txtxiaoyuf)
                                                            {
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();

                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                pd.BianHao = "";
                                                                pd.ShangPinMingCheng = "";
                                                                pd.GuiGe = "";
                                                                pd.XingZhi = "";
                                                                pd.ShangPinLeiBie = "";
                                                                pd.TiaoXingMa = "";
                                                                pd.DanWei = "";
                                                                pd.ShuLiang = "";
                                                                pd.DanJia = "";
                                                                pd.ZheKouLv = "";
                                                                pd.ShuiLv = "";
                                                                pd.HanShuiJia = "";
                                                                pd.ShuiE = "";
                                                                pd.QiTaFeiYong = "";
                                                                pd.ZongJinE = "";
                                                                pd.ChuKuDanJia = "";
                                                                pd.BeiZhu = "";
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = "";
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                        else if (!bjdayu && !bjxiaoyu)
                                                        {
                                                            // No bounds: every "0" row with a positive
                                                            // benciyingfu appears here as a header-only row,
                                                            // whatever its shenhe, because checkbuju and both
                                                            // bounds are off.
                                                            ProductAll pd = new ProductAll();
                                                            pd.XuHao = tianjiashu + "";
                                                            pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                            pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            pd.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pd.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pd.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pd.ShenHe = "未审核";
                                                            }
                                                            pd.GongYingShang = dr["gongyingshang"].ToString();
                                                            pd.LianXiRen = dr["lianxiren"].ToString();

                                                            pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            pd.JingShouRen = dr["jingshouren"].ToString();
                                                            pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                            pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                            pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                            pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                            pd.IsCheck = "N";

                                                            pd.BianHao = "";
                                                            pd.ShangPinMingCheng = "";
                                                            pd.GuiGe = "";
                                                            pd.XingZhi = "";
                                                            pd.ShangPinLeiBie = "";
                                                            pd.TiaoXingMa = "";
                                                            pd.DanWei = "";
                                                            pd.ShuLiang = "";
                                                            pd.DanJia = "";
                                                            pd.ZheKouLv = "";
                                                            pd.ShuiLv = "";
                                                            pd.HanShuiJia = "";
                                                            pd.ShuiE = "";
                                                            pd.QiTaFeiYong = "";
                                                            pd.ZongJinE = "";
                                                            pd.ChuKuDanJia = "";
                                                            pd.BeiZhu = "";
                                                            pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            pd.KuCun = "";
                                                            pd.ID = dr["id"].ToString();
                                                            pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                            productAlls.Add(pd);

                                                            tianjiashu++;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (ckisbuju)
                                        {
                                            // With checkZong unticked and checkbuju ticked, rows
                                            // with shenhe "2" are dropped first. The rest are
                                            // split into "0" rows and all other rows, and both
                                            // kinds can be shown.
                                            if (!dr["shenhe"].ToString().Equals("2"))
                                            {
                                                // A "0" row takes the benciyingfu path. Any other
                                                // danjuxuhao, including "" from a null, takes the
                                                // detail-row path in the else branch.
                                                if (dr["danjuxuhao"].ToString().Equals("0"))
                                                {
                                                    float yinfu = 0f;
                                                    // Only "0" rows are parsed here, so a bad
                                                    // benciyingfu on a detail row never stops the call.
                                                    if (!float.TryParse(dr["benciyingfu"].ToString().Trim(), out yinfu))
                                                    {
                                                        // The message text is the same at all four parse
                                                        // sites, so it does not tell which branch raised it.
                                                        MessageBox.Show("本次应付 格式不正确");
                                                        return;
                                                    }

                                                    // The same three-way split as with checkZong ticked:
                                                    // zero or less with checkbutui off gives a full row,
                                                    // zero or less with checkbutui on drops the row, and
                                                    // above zero gives a header-only row.
                                                    if (yinfu <= 0)
                                                    {
                                                        if (!ituihuo)
                                                        {
                                                            // Both bounds, full layout, inside the branch where
                                                            // checkZong is off.
                                                            if (bjdayu && bjxiaoyu)
                                                            {
                                                                float dayuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                    continue;

                                                                float xiaoyuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                    continue;

                                                                // Example: with 税额 as the bound column, lower 0 and
                                                                // upper 0 keep only rows whose shuie parses to 0,
                                                                // such as "0" and "0.00".
                                                                if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                                {
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();
                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    // Every detail column is copied here, including
                                                                    // KuCun, unlike the header-only layout.
                                                                    pd.BianHao = dr["bianhao"].ToString();
                                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    pd.GuiGe = dr["guige"].ToString();
                                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    pd.DanWei = dr["danwei"].ToString();
                                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                                    pd.DanJia = dr["danjia"].ToString();
                                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    pd.ShuiE = dr["shuie"].ToString();
                                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = dr["kucun"].ToString();
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (bjdayu)
                                                            {
                                                                // Lower bound only. With 出库单价 as the bound column
                                                                // and lower 2, a chukudanjia of "2" passes and
                                                                // "1.999" does not.
                                                                float dayuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                    continue;
                                                                if (dayuZhi >= txtdayuf)
                                                                {
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();
                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    pd.BianHao = dr["bianhao"].ToString();
                                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    pd.GuiGe = dr["guige"].ToString();
                                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    pd.DanWei = dr["danwei"].ToString();
                                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                                    pd.DanJia = dr["danjia"].ToString();
                                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    pd.ShuiE = dr["shuie"].ToString();
                                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = dr["kucun"].ToString();
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (bjxiaoyu)
                                                            {
                                                                // Upper bound only, full layout. With 折扣 as the
                                                                // bound column and upper 1, a zhekoulv of "0.95"
                                                                // passes and "1.05" does not.
                                                                float xiaoyuZhi;
                                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                    continue;
                                                                if (xiaoyuZhi <= txtxiaoyuf)
                                                                {
                                                                    ProductAll pd = new ProductAll();
                                                                    pd.XuHao = tianjiashu + "";
                                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        pd.ShenHe = "已审核";
                                                                    }
                                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        pd.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        pd.ShenHe = "未审核";
                                                                    }
                                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                    pd.LianXiRen = dr["lianxiren"].ToString();
                                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                    pd.IsCheck = "N";

                                                                    pd.BianHao = dr["bianhao"].ToString();
                                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                    pd.GuiGe = dr["guige"].ToString();
                                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                    pd.DanWei = dr["danwei"].ToString();
                                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                                    pd.DanJia = dr["danjia"].ToString();
                                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                    pd.ShuiE = dr["shuie"].ToString();
                                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                    pd.KuCun = dr["kucun"].ToString();
                                                                    pd.ID = dr["id"].ToString();
                                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                    productAlls.Add(pd);

                                                                    tianjiashu++;
                                                                }
                                                            }
                                                            else if (!bjdayu && !bjxiaoyu)
                                                            {
                                                                // No bounds, full layout. With checkZong off, these
                                                                // rows sit in id order among detail rows and
                                                                // header-only rows and are numbered together with
                                                                // them.
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();
                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                pd.BianHao = dr["bianhao"].ToString();
                                                                pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                                pd.GuiGe = dr["guige"].ToString();
                                                                pd.XingZhi = dr["xingzhi"].ToString();
                                                                pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                                pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                                pd.DanWei = dr["danwei"].ToString();
                                                                pd.ShuLiang = dr["shuliang"].ToString();
                                                                pd.DanJia = dr["danjia"].ToString();
                                                                pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                                pd.ShuiLv = dr["shuilv"].ToString();
                                                                pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                                pd.ShuiE = dr["shuie"].ToString();
                                                                pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                                pd.ZongJinE = dr["zongjine"].ToString();
                                                                pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                                pd.BeiZhu = dr["beizhu"].ToString();
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = dr["kucun"].ToString();
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Header-only layout for "0" rows with a positive
                                                        // benciyingfu while checkZong is off and checkbuju
                                                        // is on; checkbutui does not apply here.
                                                        if (bjdayu && bjxiaoyu)
                                                        {
                                                            float dayuZhi;
                                                            if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                continue;

                                                            float xiaoyuZhi;
                                                            if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                continue;

                                                            // Closed range on a header row. With 本次应付 as the
                                                            // bound column, lower 1 and upper 99, a benciyingfu
                                                            // of "100" drops this row, while each detail row is
                                                            // judged by its own value in that column.
                                                            if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                            {
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();
                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                // Detail fields are blanked, as on every header-only
                                                                // path.
                                                                pd.BianHao = "";
                                                                pd.ShangPinMingCheng = "";
                                                                pd.GuiGe = "";
                                                                pd.XingZhi = "";
                                                                pd.ShangPinLeiBie = "";
                                                                pd.TiaoXingMa = "";
                                                                pd.DanWei = "";
                                                                pd.ShuLiang = "";
                                                                pd.DanJia = "";
                                                                pd.ZheKouLv = "";
                                                                pd.ShuiLv = "";
                                                                pd.HanShuiJia = "";
                                                                pd.ShuiE = "";
                                                                pd.QiTaFeiYong = "";
                                                                pd.ZongJinE = "";
                                                                pd.ChuKuDanJia = "";
                                                                pd.BeiZhu = "";
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = "";
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                        else if (bjdayu)
                                                        {
                                                            float dayuZhi;
                                                            if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                                continue;
                                                            // Example: with 税率 as the bound column and lower
                                                            // 0.1, a shuilv of "0.06" drops the header row, even
                                                            // though ShuiLv is shown blank on it.
                                                            if (dayuZhi >= txtdayuf)
                                                            {
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();
                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                pd.BianHao = "";
                                                                pd.ShangPinMingCheng = "";
                                                                pd.GuiGe = "";
                                                                pd.XingZhi = "";
                                                                pd.ShangPinLeiBie = "";
                                                                pd.TiaoXingMa = "";
                                                                pd.DanWei = "";
                                                                pd.ShuLiang = "";
                                                                pd.DanJia = "";
                                                                pd.ZheKouLv = "";
                                                                pd.ShuiLv = "";
                                                                pd.HanShuiJia = "";
                                                                pd.ShuiE = "";
                                                                pd.QiTaFeiYong = "";
                                                                pd.ZongJinE = "";
                                                                pd.ChuKuDanJia = "";
                                                                pd.BeiZhu = "";
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = "";
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                        else if (bjxiaoyu)
                                                        {
                                                            float xiaoyuZhi;
                                                            if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                                continue;
                                                            // Upper bound only. With upper 500 and 总金额 as the
                                                            // bound column, a header row whose zongjine is "600"
                                                            // is dropped, though ZongJinE itself would be shown
                                                            // blank.
                                                            if (xiaoyuZhi <= txtxiaoyuf)
                                                            {
                                                                ProductAll pd = new ProductAll();
                                                                pd.XuHao = tianjiashu + "";
                                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                                if (dr["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    pd.ShenHe = "已审核";
                                                                }
                                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    pd.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    pd.ShenHe = "未审核";
                                                                }
                                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                                pd.LianXiRen = dr["lianxiren"].ToString();
                                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                                pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                                pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                                pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                                pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                                pd.IsCheck = "N";

                                                                pd.BianHao = "";
                                                                pd.ShangPinMingCheng = "";
                                                                pd.GuiGe = "";
                                                                pd.XingZhi = "";
                                                                pd.ShangPinLeiBie = "";
                                                                pd.TiaoXingMa = "";
                                                                pd.DanWei = "";
                                                                pd.ShuLiang = "";
                                                                pd.DanJia = "";
                                                                pd.ZheKouLv = "";
                                                                pd.ShuiLv = "";
                                                                pd.HanShuiJia = "";
                                                                pd.ShuiE = "";
                                                                pd.QiTaFeiYong = "";
                                                                pd.ZongJinE = "";
                                                                pd.ChuKuDanJia = "";
                                                                pd.BeiZhu = "";
                                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                                pd.KuCun = "";
                                                                pd.ID = dr["id"].ToString();
                                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                                productAlls.Add(pd);

                                                                tianjiashu++;
                                                            }
                                                        }
                                                        else if (!bjdayu && !bjxiaoyu)
                                                        {
                                                            // No bounds, header-only row. With checkbuju on, its
                                                            // ShenHe is 已审核 or 未审核, never 拒绝审核.
                                                            ProductAll pd = new ProductAll();
                                                            pd.XuHao = tianjiashu + "";
                                                            pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                            pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            pd.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pd.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pd.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pd.ShenHe = "未审核";
                                                            }
                                                            pd.GongYingShang = dr["gongyingshang"].ToString();
                                                            pd.LianXiRen = dr["lianxiren"].ToString();
                                                            pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            pd.JingShouRen = dr["jingshouren"].ToString();
                                                            pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                            pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                            pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                            pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                            pd.IsCheck = "N";

                                                            pd.BianHao = "";
                                                            pd.ShangPinMingCheng = "";
                                                            pd.GuiGe = "";
                                                            pd.XingZhi = "";
                                                            pd.ShangPinLeiBie = "";
                                                            pd.TiaoXingMa = "";
                                                            pd.DanWei = "";
                                                            pd.ShuLiang = "";
                                                            pd.DanJia = "";
                                                            pd.ZheKouLv = "";
                                                            pd.ShuiLv = "";
                                                            pd.HanShuiJia = "";
                                                            pd.ShuiE = "";
                                                            pd.QiTaFeiYong = "";
                                                            pd.ZongJinE = "";
                                                            pd.ChuKuDanJia = "";
                                                            pd.BeiZhu = "";
                                                            pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            pd.KuCun = "";
                                                            pd.ID = dr["id"].ToString();
                                                            pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                            productAlls.Add(pd);

                                                            tianjiashu++;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Detail-row path, where danjuxuhao is not "0". Here
                                                    // benciyingfu is not parsed and checkbutui is not
                                                    // consulted; the layout keeps the detail columns and
                                                    // blanks four header fields.
                                                    if (bjdayu && bjxiaoyu)
                                                    {
                                                        float dayuZhi;
                                                        if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                            continue;

                                                        float xiaoyuZhi;
                                                        if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                            continue;

                                                        // Example: with 入库数量 as the bound column, lower 5
                                                        // and upper 10 keep detail rows whose shuliang
                                                        // parses to any value from 5 to 10.
                                                        if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                        {
                                                            ProductAll pd = new ProductAll();
                                                            pd.XuHao = tianjiashu + "";
                                                            pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                            pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            pd.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pd.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pd.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pd.ShenHe = "未审核";
                                                            }
                                                            pd.IsCheck = "N";
                                                            pd.GongYingShang = dr["gongyingshang"].ToString();
                                                            pd.LianXiRen = dr["lianxiren"].ToString();
                                                            pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            pd.JingShouRen = dr["jingshouren"].ToString();
                                                            // BenCiYingFu, FuKuanZhangHu, ZhiFuFangShi and
                                                            // DanJuBeiZhu are blanked on detail rows. This is
                                                            // the reverse of the header-only layout, which
                                                            // blanks the detail columns instead.
                                                            pd.BenCiYingFu = "";
                                                            pd.FuKuanZhangHu = "";
                                                            pd.ZhiFuFangShi = "";
                                                            pd.DanJuBeiZhu = "";

                                                            // Detail columns and KuCun are copied from the row
                                                            // as text.
                                                            pd.BianHao = dr["bianhao"].ToString();
                                                            pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                            pd.GuiGe = dr["guige"].ToString();
                                                            pd.XingZhi = dr["xingzhi"].ToString();
                                                            pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                            pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                            pd.DanWei = dr["danwei"].ToString();
                                                            pd.ShuLiang = dr["shuliang"].ToString();
                                                            pd.DanJia = dr["danjia"].ToString();
                                                            pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                            pd.ShuiLv = dr["shuilv"].ToString();
                                                            pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                            pd.ShuiE = dr["shuie"].ToString();
                                                            pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                            pd.ZongJinE = dr["zongjine"].ToString();
                                                            pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                            pd.BeiZhu = dr["beizhu"].ToString();
                                                            pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            pd.KuCun = dr["kucun"].ToString();
                                                            pd.ID = dr["id"].ToString();
                                                            pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                            productAlls.Add(pd);

                                                            tianjiashu++;
                                                        }
                                                    }
                                                    else if (bjdayu)
                                                    {
                                                        // Lower bound only, inclusive. A line row whose
                                                        // tiaojianzhi2 value does not parse is skipped,
                                                        // the same as for "0" rows.
                                                        float dayuZhi;
                                                        if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                            continue;
                                                        // Example: with 单价 as the bound column and lower
                                                        // 100, a detail row whose danjia is "100" is kept
                                                        // and one at "99.5" is dropped.
                                                        if (dayuZhi >= txtdayuf)
                                                        {
                                                            ProductAll pd = new ProductAll();
                                                            pd.XuHao = tianjiashu + "";
                                                            pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                            pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            pd.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pd.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pd.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pd.ShenHe = "未审核";
                                                            }
                                                            pd.IsCheck = "N";
                                                            pd.GongYingShang = dr["gongyingshang"].ToString();
                                                            pd.LianXiRen = dr["lianxiren"].ToString();
                                                            pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            pd.JingShouRen = dr["jingshouren"].ToString();
                                                            // BenCiYingFu is blank even when the column holds a
                                                            // value, so a bound on 本次应付 can keep a row whose
                                                            // BenCiYingFu is shown empty.
                                                            pd.BenCiYingFu = "";
                                                            pd.FuKuanZhangHu = "";
                                                            pd.ZhiFuFangShi = "";
                                                            pd.DanJuBeiZhu = "";

                                                            pd.BianHao = dr["bianhao"].ToString();
                                                            pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                            pd.GuiGe = dr["guige"].ToString();
                                                            pd.XingZhi = dr["xingzhi"].ToString();
                                                            pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                            pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                            pd.DanWei = dr["danwei"].ToString();
                                                            pd.ShuLiang = dr["shuliang"].ToString();
                                                            pd.DanJia = dr["danjia"].ToString();
                                                            pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                            pd.ShuiLv = dr["shuilv"].ToString();
                                                            pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                            pd.ShuiE = dr["shuie"].ToString();
                                                            pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                            pd.ZongJinE = dr["zongjine"].ToString();
                                                            pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                            pd.BeiZhu = dr["beizhu"].ToString();
                                                            pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            pd.KuCun = dr["kucun"].ToString();
                                                            pd.ID = dr["id"].ToString();
                                                            pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                            productAlls.Add(pd);

                                                            tianjiashu++;
                                                        }
                                                    }
                                                    else if (bjxiaoyu)
                                                    {
                                                        // Upper bound only on detail rows. With 其他费用 as the
                                                        // bound column and upper 0, only rows whose
                                                        // qitafeiyong parses to 0 or less are kept.
                                                        float xiaoyuZhi;
                                                        if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                            continue;
                                                        if (xiaoyuZhi <= txtxiaoyuf)
                                                        {
                                                            ProductAll pd = new ProductAll();
                                                            pd.XuHao = tianjiashu + "";
                                                            pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                            pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            pd.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pd.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pd.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pd.ShenHe = "未审核";
                                                            }
                                                            pd.IsCheck = "N";
                                                            pd.GongYingShang = dr["gongyingshang"].ToString();
                                                            pd.LianXiRen = dr["lianxiren"].ToString();
                                                            pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            pd.JingShouRen = dr["jingshouren"].ToString();
                                                            pd.BenCiYingFu = "";
                                                            pd.FuKuanZhangHu = "";
                                                            pd.ZhiFuFangShi = "";
                                                            pd.DanJuBeiZhu = "";

                                                            pd.BianHao = dr["bianhao"].ToString();
                                                            pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                            pd.GuiGe = dr["guige"].ToString();
                                                            pd.XingZhi = dr["xingzhi"].ToString();
                                                            pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                            pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                            pd.DanWei = dr["danwei"].ToString();
                                                            pd.ShuLiang = dr["shuliang"].ToString();
                                                            pd.DanJia = dr["danjia"].ToString();
                                                            pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                            pd.ShuiLv = dr["shuilv"].ToString();
                                                            pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                            pd.ShuiE = dr["shuie"].ToString();
                                                            pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                            pd.ZongJinE = dr["zongjine"].ToString();
                                                            pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                            pd.BeiZhu = dr["beizhu"].ToString();
                                                            pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            pd.KuCun = dr["kucun"].ToString();
                                                            pd.ID = dr["id"].ToString();
                                                            pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                            productAlls.Add(pd);

                                                            tianjiashu++;
                                                        }
                                                    }
                                                    else if (!bjdayu && !bjxiaoyu)
                                                    {
                                                        // No bounds: every detail row that passed the time
                                                        // and shenhe tests is shown, with the four header
                                                        // fields blank.
                                                        ProductAll pd = new ProductAll();
                                                        pd.XuHao = tianjiashu + "";
                                                        pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                        pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                        pd.DaYinFou = dr["dayinfou"].ToString();
                                                        if (dr["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pd.ShenHe = "已审核";
                                                        }
                                                        else if (dr["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pd.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pd.ShenHe = "未审核";
                                                        }
                                                        pd.IsCheck = "N";
                                                        pd.GongYingShang = dr["gongyingshang"].ToString();
                                                        pd.LianXiRen = dr["lianxiren"].ToString();
                                                        pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                        pd.JingShouRen = dr["jingshouren"].ToString();
                                                        pd.BenCiYingFu = "";
                                                        pd.FuKuanZhangHu = "";
                                                        pd.ZhiFuFangShi = "";
                                                        pd.DanJuBeiZhu = "";

                                                        pd.BianHao = dr["bianhao"].ToString();
                                                        pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                        pd.GuiGe = dr["guige"].ToString();
                                                        pd.XingZhi = dr["xingzhi"].ToString();
                                                        pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                        pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                        pd.DanWei = dr["danwei"].ToString();
                                                        pd.ShuLiang = dr["shuliang"].ToString();
                                                        pd.DanJia = dr["danjia"].ToString();
                                                        pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                        pd.ShuiLv = dr["shuilv"].ToString();
                                                        pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                        pd.ShuiE = dr["shuie"].ToString();
                                                        pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                        pd.ZongJinE = dr["zongjine"].ToString();
                                                        pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                        pd.BeiZhu = dr["beizhu"].ToString();
                                                        pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                        pd.KuCun = dr["kucun"].ToString();
                                                        pd.ID = dr["id"].ToString();
                                                        pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                        productAlls.Add(pd);

                                                        tianjiashu++;
                                                    }
                                                }
                                            }
                                        }
                                        else if (dr["danjuxuhao"].ToString().Equals("0"))
                                        {
                                            // checkZong and checkbuju are both off, so shenhe is
                                            // not tested. "0" rows are handled here with the
                                            // benciyingfu split, and other rows fall to the final
                                            // else.
                                            float yinfu = 0f;
                                            // Both check boxes unticked is the case in which the
                                            // most rows reach this parse. A single "0" row in the
                                            // time window with a benciyingfu such as "abc" stops
                                            // the whole listing here.
                                            if (!float.TryParse(dr["benciyingfu"].ToString().Trim(), out yinfu))
                                            {
                                                MessageBox.Show("本次应付 格式不正确");
                                                // Because the return sits inside the nested usings,
                                                // leaving here disposes the reader, the command and
                                                // the connection, in that order.
                                                return;
                                            }
                                            // Zero or less, such as "0" or "-8", goes on to the
                                            // checkbutui test; "8" goes to the header-only else
                                            // branch.
                                            if (yinfu <= 0)
                                            {
                                                // checkbutui ticked drops these rows; this is the
                                                // only test in this branch that depends on it.
                                                if (!ituihuo)
                                                {
                                                    // Both bounds, full layout, in the branch where both
                                                    // check boxes are off.
                                                    if (bjdayu && bjxiaoyu)
                                                    {
                                                        float dayuZhi;
                                                        if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                            continue;

                                                        float xiaoyuZhi;
                                                        if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                            continue;

                                                        // Example: with 单价 as the bound column, lower 0 and
                                                        // upper 100 keep a danjia of "100.0" and drop
                                                        // "100.1" and "-1".
                                                        if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                        {
                                                            ProductAll pd = new ProductAll();
                                                            pd.XuHao = tianjiashu + "";
                                                            pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                            pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            pd.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pd.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pd.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pd.ShenHe = "未审核";
                                                            }
                                                            pd.GongYingShang = dr["gongyingshang"].ToString();
                                                            pd.LianXiRen = dr["lianxiren"].ToString();
                                                            pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            pd.JingShouRen = dr["jingshouren"].ToString();
                                                            pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                            pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                            pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                            pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                            pd.IsCheck = "N";

                                                            pd.BianHao = dr["bianhao"].ToString();
                                                            pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                            pd.GuiGe = dr["guige"].ToString();
                                                            pd.XingZhi = dr["xingzhi"].ToString();
                                                            pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                            pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                            pd.DanWei = dr["danwei"].ToString();
                                                            pd.ShuLiang = dr["shuliang"].ToString();
                                                            pd.DanJia = dr["danjia"].ToString();
                                                            pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                            pd.ShuiLv = dr["shuilv"].ToString();
                                                            pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                            pd.ShuiE = dr["shuie"].ToString();
                                                            pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                            pd.ZongJinE = dr["zongjine"].ToString();
                                                            pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                            pd.BeiZhu = dr["beizhu"].ToString();
                                                            pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            pd.KuCun = dr["kucun"].ToString();
                                                            pd.ID = dr["id"].ToString();
                                                            pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                            productAlls.Add(pd);

                                                            tianjiashu++;
                                                        }
                                                    }
                                                    else if (bjdayu)
                                                    {
                                                        // Lower bound only. With 库存 as the bound column and
                                                        // lower 1, rows whose kucun is "0" are dropped and
                                                        // "1" is kept.
                                                        float dayuZhi;
                                                        if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                            continue;
                                                        if (dayuZhi >= txtdayuf)
                                                        {
                                                            ProductAll pd = new ProductAll();
                                                            pd.XuHao = tianjiashu + "";
                                                            pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                            pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            pd.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pd.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pd.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pd.ShenHe = "未审核";
                                                            }
                                                            pd.GongYingShang = dr["gongyingshang"].ToString();
                                                            pd.LianXiRen = dr["lianxiren"].ToString();
                                                            pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            pd.JingShouRen = dr["jingshouren"].ToString();
                                                            pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                            pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                            pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                            pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                            pd.IsCheck = "N";

                                                            pd.BianHao = dr["bianhao"].ToString();
                                                            pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                            pd.GuiGe = dr["guige"].ToString();
                                                            pd.XingZhi = dr["xingzhi"].ToString();
                                                            pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                            pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                            pd.DanWei = dr["danwei"].ToString();
                                                            pd.ShuLiang = dr["shuliang"].ToString();
                                                            pd.DanJia = dr["danjia"].ToString();
                                                            pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                            pd.ShuiLv = dr["shuilv"].ToString();
                                                            pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                            pd.ShuiE = dr["shuie"].ToString();
                                                            pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                            pd.ZongJinE = dr["zongjine"].ToString();
                                                            pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                            pd.BeiZhu = dr["beizhu"].ToString();
                                                            pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            pd.KuCun = dr["kucun"].ToString();
                                                            pd.ID = dr["id"].ToString();
                                                            pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                            productAlls.Add(pd);

                                                            tianjiashu++;
                                                        }
                                                    }
                                                    else if (bjxiaoyu)
                                                    {
                                                        // Upper bound only. With 含税价 as the bound column and
                                                        // upper 9.99, "9.99" is kept and "10" is dropped.
                                                        float xiaoyuZhi;
                                                        if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                            continue;
                                                        if (xiaoyuZhi <= txtxiaoyuf)
                                                        {
                                                            ProductAll pd = new ProductAll();
                                                            pd.XuHao = tianjiashu + "";
                                                            pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                            pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                            pd.DaYinFou = dr["dayinfou"].ToString();
                                                            if (dr["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pd.ShenHe = "已审核";
                                                            }
                                                            else if (dr["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pd.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pd.ShenHe = "未审核";
                                                            }
                                                            pd.GongYingShang = dr["gongyingshang"].ToString();
                                                            pd.LianXiRen = dr["lianxiren"].ToString();
                                                            pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                            pd.JingShouRen = dr["jingshouren"].ToString();
                                                            pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                            pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                            pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                            pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                            pd.IsCheck = "N";

                                                            pd.BianHao = dr["bianhao"].ToString();
                                                            pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                            pd.GuiGe = dr["guige"].ToString();
                                                            pd.XingZhi = dr["xingzhi"].ToString();
                                                            pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                            pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                            pd.DanWei = dr["danwei"].ToString();
                                                            pd.ShuLiang = dr["shuliang"].ToString();
                                                            pd.DanJia = dr["danjia"].ToString();
                                                            pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                            pd.ShuiLv = dr["shuilv"].ToString();
                                                            pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                            pd.ShuiE = dr["shuie"].ToString();
                                                            pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                            pd.ZongJinE = dr["zongjine"].ToString();
                                                            pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                            pd.BeiZhu = dr["beizhu"].ToString();
                                                            pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                            pd.KuCun = dr["kucun"].ToString();
                                                            pd.ID = dr["id"].ToString();
                                                            pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                            productAlls.Add(pd);

                                                            tianjiashu++;
                                                        }
                                                    }
                                                    else if (!bjdayu && !bjxiaoyu)
                                                    {
                                                        // No bounds, full layout. With checkZong, checkbuju,
                                                        // checkbutui, checkdayu and checkxiaoyu all
                                                        // unticked, a "0" row whose benciyingfu is zero or
                                                        // less ends here.
                                                        ProductAll pd = new ProductAll();
                                                        pd.XuHao = tianjiashu + "";
                                                        pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                        pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                        pd.DaYinFou = dr["dayinfou"].ToString();
                                                        if (dr["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pd.ShenHe = "已审核";
                                                        }
                                                        else if (dr["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pd.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pd.ShenHe = "未审核";
                                                        }
                                                        pd.GongYingShang = dr["gongyingshang"].ToString();
                                                        pd.LianXiRen = dr["lianxiren"].ToString();
                                                        pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                        pd.JingShouRen = dr["jingshouren"].ToString();
                                                        pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                        pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                        pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                        pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                        pd.IsCheck = "N";

                                                        pd.BianHao = dr["bianhao"].ToString();
                                                        pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                        pd.GuiGe = dr["guige"].ToString();
                                                        pd.XingZhi = dr["xingzhi"].ToString();
                                                        pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                        pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                        pd.DanWei = dr["danwei"].ToString();
                                                        pd.ShuLiang = dr["shuliang"].ToString();
                                                        pd.DanJia = dr["danjia"].ToString();
                                                        pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                        pd.ShuiLv = dr["shuilv"].ToString();
                                                        pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                        pd.ShuiE = dr["shuie"].ToString();
                                                        pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                        pd.ZongJinE = dr["zongjine"].ToString();
                                                        pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                        pd.BeiZhu = dr["beizhu"].ToString();
                                                        pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                        pd.KuCun = dr["kucun"].ToString();
                                                        pd.ID = dr["id"].ToString();
                                                        pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                        productAlls.Add(pd);

                                                        tianjiashu++;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Header-only layout for "0" rows with a positive
                                                // benciyingfu when both checkZong and checkbuju are
                                                // off.
                                                if (bjdayu && bjxiaoyu)
                                                {
                                                    float dayuZhi;
                                                    if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                        continue;

                                                    float xiaoyuZhi;
                                                    if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                        continue;

                                                    // Example: with 本次应付 as the bound column, lower 10
                                                    // and upper 20 keep a header row with benciyingfu
                                                    // "15" and drop one with "25".
                                                    if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                    {
                                                        ProductAll pd = new ProductAll();
                                                        pd.XuHao = tianjiashu + "";
                                                        pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                        pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                        pd.DaYinFou = dr["dayinfou"].ToString();
                                                        if (dr["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pd.ShenHe = "已审核";
                                                        }
                                                        else if (dr["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pd.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pd.ShenHe = "未审核";
                                                        }
                                                        pd.GongYingShang = dr["gongyingshang"].ToString();
                                                        pd.LianXiRen = dr["lianxiren"].ToString();
                                                        pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                        pd.JingShouRen = dr["jingshouren"].ToString();
                                                        pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                        pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                        pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                        pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                        pd.IsCheck = "N";

                                                        pd.BianHao = "";
                                                        pd.ShangPinMingCheng = "";
                                                        pd.GuiGe = "";
                                                        pd.XingZhi = "";
                                                        pd.ShangPinLeiBie = "";
                                                        pd.TiaoXingMa = "";
                                                        pd.DanWei = "";
                                                        pd.ShuLiang = "";
                                                        pd.DanJia = "";
                                                        pd.ZheKouLv = "";
                                                        pd.ShuiLv = "";
                                                        pd.HanShuiJia = "";
                                                        pd.ShuiE = "";
                                                        pd.QiTaFeiYong = "";
                                                        pd.ZongJinE = "";
                                                        pd.ChuKuDanJia = "";
                                                        pd.BeiZhu = "";
                                                        pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                        pd.KuCun = "";
                                                        pd.ID = dr["id"].ToString();
                                                        pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                        productAlls.Add(pd);

                                                        tianjiashu++;
                                                    }
                                                }
                                                else if (bjdayu)
                                                {
                                                    float dayuZhi;
                                                    if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                        continue;
                                                    // Lower bound only on header rows. With 本次应付 as the
                                                    // bound column and lower 50, a header row with
                                                    // benciyingfu "40" is dropped.
                                                    if (dayuZhi >= txtdayuf)
                                                    {
                                                        ProductAll pd = new ProductAll();
                                                        pd.XuHao = tianjiashu + "";
                                                        pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                        pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                        pd.DaYinFou = dr["dayinfou"].ToString();
                                                        if (dr["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pd.ShenHe = "已审核";
                                                        }
                                                        else if (dr["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pd.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pd.ShenHe = "未审核";
                                                        }
                                                        pd.GongYingShang = dr["gongyingshang"].ToString();
                                                        pd.LianXiRen = dr["lianxiren"].ToString();
                                                        pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                        pd.JingShouRen = dr["jingshouren"].ToString();
                                                        pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                        pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                        pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                        pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                        pd.IsCheck = "N";

                                                        pd.BianHao = "";
                                                        pd.ShangPinMingCheng = "";
                                                        pd.GuiGe = "";
                                                        pd.XingZhi = "";
                                                        pd.ShangPinLeiBie = "";
                                                        pd.TiaoXingMa = "";
                                                        pd.DanWei = "";
                                                        pd.ShuLiang = "";
                                                        pd.DanJia = "";
                                                        pd.ZheKouLv = "";
                                                        pd.ShuiLv = "";
                                                        pd.HanShuiJia = "";
                                                        pd.ShuiE = "";
                                                        pd.QiTaFeiYong = "";
                                                        pd.ZongJinE = "";
                                                        pd.ChuKuDanJia = "";
                                                        pd.BeiZhu = "";
                                                        pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                        pd.KuCun = "";
                                                        pd.ID = dr["id"].ToString();
                                                        pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                        productAlls.Add(pd);

                                                        tianjiashu++;
                                                    }
                                                }
                                                else if (bjxiaoyu)
                                                {
                                                    float xiaoyuZhi;
                                                    if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                        continue;
                                                    // Upper bound only on header rows. With 本次应付 as the
                                                    // bound column and upper 50, benciyingfu values "40"
                                                    // and "50" are kept.
                                                    if (xiaoyuZhi <= txtxiaoyuf)
                                                    {
                                                        ProductAll pd = new ProductAll();
                                                        pd.XuHao = tianjiashu + "";
                                                        pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                        pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                        pd.DaYinFou = dr["dayinfou"].ToString();
                                                        if (dr["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pd.ShenHe = "已审核";
                                                        }
                                                        else if (dr["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pd.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pd.ShenHe = "未审核";
                                                        }
                                                        pd.GongYingShang = dr["gongyingshang"].ToString();
                                                        pd.LianXiRen = dr["lianxiren"].ToString();
                                                        pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                        pd.JingShouRen = dr["jingshouren"].ToString();
                                                        pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                        pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                        pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                        pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                        pd.IsCheck = "N";

                                                        pd.BianHao = "";
                                                        pd.ShangPinMingCheng = "";
                                                        pd.GuiGe = "";
                                                        pd.XingZhi = "";
                                                        pd.ShangPinLeiBie = "";
                                                        pd.TiaoXingMa = "";
                                                        pd.DanWei = "";
                                                        pd.ShuLiang = "";
                                                        pd.DanJia = "";
                                                        pd.ZheKouLv = "";
                                                        pd.ShuiLv = "";
                                                        pd.HanShuiJia = "";
                                                        pd.ShuiE = "";
                                                        pd.QiTaFeiYong = "";
                                                        pd.ZongJinE = "";
                                                        pd.ChuKuDanJia = "";
                                                        pd.BeiZhu = "";
                                                        pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                        pd.KuCun = "";
                                                        pd.ID = dr["id"].ToString();
                                                        pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                        productAlls.Add(pd);

                                                        tianjiashu++;
                                                    }
                                                }
                                                else if (!bjdayu && !bjxiaoyu)
                                                {
                                                    // No bounds: every "0" row with a positive
                                                    // benciyingfu in the time window is shown
                                                    // header-only here, whatever its shenhe or the
                                                    // checkbutui state.
                                                    ProductAll pd = new ProductAll();
                                                    pd.XuHao = tianjiashu + "";
                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                    {
                                                        pd.ShenHe = "已审核";
                                                    }
                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                    {
                                                        pd.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        pd.ShenHe = "未审核";
                                                    }
                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                    pd.LianXiRen = dr["lianxiren"].ToString();
                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                    pd.BenCiYingFu = dr["benciyingfu"].ToString();
                                                    pd.FuKuanZhangHu = dr["fukuanzhanghu"].ToString();
                                                    pd.ZhiFuFangShi = dr["zhifufangshi"].ToString();
                                                    pd.DanJuBeiZhu = dr["danjubeizhu"].ToString();
                                                    pd.IsCheck = "N";

                                                    pd.BianHao = "";
                                                    pd.ShangPinMingCheng = "";
                                                    pd.GuiGe = "";
                                                    pd.XingZhi = "";
                                                    pd.ShangPinLeiBie = "";
                                                    pd.TiaoXingMa = "";
                                                    pd.DanWei = "";
                                                    pd.ShuLiang = "";
                                                    pd.DanJia = "";
                                                    pd.ZheKouLv = "";
                                                    pd.ShuiLv = "";
                                                    pd.HanShuiJia = "";
                                                    pd.ShuiE = "";
                                                    pd.QiTaFeiYong = "";
                                                    pd.ZongJinE = "";
                                                    pd.ChuKuDanJia = "";
                                                    pd.BeiZhu = "";
                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                    pd.KuCun = "";
                                                    pd.ID = dr["id"].ToString();
                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                    productAlls.Add(pd);

                                                    tianjiashu++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Final branch: detail rows, whose danjuxuhao is not
                                            // "0", while checkZong and checkbuju are both off. No
                                            // column is parsed unless a bound is ticked, so these
                                            // rows never trigger the benciyingfu message.
                                            if (bjdayu && bjxiaoyu)
                                            {
                                                float dayuZhi;
                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                    continue;

                                                float xiaoyuZhi;
                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                    continue;

                                                // Both bounds on detail rows. With 税额 as the bound
                                                // column, lower 0.5 and upper 1.5, a shuie of "1" is
                                                // kept and "2" is dropped.
                                                if (dayuZhi >= txtdayuf && xiaoyuZhi <= txtxiaoyuf)
                                                {
                                                    ProductAll pd = new ProductAll();
                                                    pd.XuHao = tianjiashu + "";
                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                    {
                                                        pd.ShenHe = "已审核";
                                                    }
                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                    {
                                                        pd.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        pd.ShenHe = "未审核";
                                                    }
                                                    pd.IsCheck = "N";
                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                    pd.LianXiRen = dr["lianxiren"].ToString();
                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                    // Header fields are blank and detail fields are
                                                    // copied, as for detail rows under checkbuju.
                                                    pd.BenCiYingFu = "";
                                                    pd.FuKuanZhangHu = "";
                                                    pd.ZhiFuFangShi = "";
                                                    pd.DanJuBeiZhu = "";

                                                    pd.BianHao = dr["bianhao"].ToString();
                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                    pd.GuiGe = dr["guige"].ToString();
                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                    pd.DanWei = dr["danwei"].ToString();
                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                    pd.DanJia = dr["danjia"].ToString();
                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                    pd.ShuiE = dr["shuie"].ToString();
                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                    pd.KuCun = dr["kucun"].ToString();
                                                    pd.ID = dr["id"].ToString();
                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                    productAlls.Add(pd);

                                                    tianjiashu++;
                                                }
                                            }
                                            else if (bjdayu)
                                            {
                                                // Lower bound only, inclusive. A value that does not
                                                // parse skips this row.
                                                float dayuZhi;
                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out dayuZhi))
                                                    continue;
                                                // Example: with 出库单价 as the bound column and lower
                                                // 10, a chukudanjia of "10" is kept and "9" is
                                                // dropped.
                                                if (dayuZhi >= txtdayuf)
                                                {
                                                    ProductAll pd = new ProductAll();
                                                    pd.XuHao = tianjiashu + "";
                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                    {
                                                        pd.ShenHe = "已审核";
                                                    }
                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                    {
                                                        pd.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        pd.ShenHe = "未审核";
                                                    }
                                                    pd.IsCheck = "N";
                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                    pd.LianXiRen = dr["lianxiren"].ToString();
                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                    pd.BenCiYingFu = "";
                                                    pd.FuKuanZhangHu = "";
                                                    pd.ZhiFuFangShi = "";
                                                    pd.DanJuBeiZhu = "";

                                                    pd.BianHao = dr["bianhao"].ToString();
                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                    pd.GuiGe = dr["guige"].ToString();
                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                    pd.DanWei = dr["danwei"].ToString();
                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                    pd.DanJia = dr["danjia"].ToString();
                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                    pd.ShuiE = dr["shuie"].ToString();
                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                    pd.KuCun = dr["kucun"].ToString();
                                                    pd.ID = dr["id"].ToString();
                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                    productAlls.Add(pd);

                                                    tianjiashu++;
                                                }
                                            }
                                            else if (bjxiaoyu)
                                            {
                                                float xiaoyuZhi;
                                                if (!float.TryParse(dr[tiaojianzhi2].ToString(), out xiaoyuZhi))
                                                    continue;
                                                // Upper bound only. With 折扣 as the bound column and
                                                // upper 0.9, zhekoulv values "0.85" and "0.9" are
                                                // kept and "0.95" is dropped.
                                                if (xiaoyuZhi <= txtxiaoyuf)
                                                {
                                                    ProductAll pd = new ProductAll();
                                                    pd.XuHao = tianjiashu + "";
                                                    pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                    pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                    pd.DaYinFou = dr["dayinfou"].ToString();
                                                    if (dr["shenhe"].ToString().Equals("1"))
                                                    {
                                                        pd.ShenHe = "已审核";
                                                    }
                                                    else if (dr["shenhe"].ToString().Equals("2"))
                                                    {
                                                        pd.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        pd.ShenHe = "未审核";
                                                    }
                                                    pd.IsCheck = "N";
                                                    pd.GongYingShang = dr["gongyingshang"].ToString();
                                                    pd.LianXiRen = dr["lianxiren"].ToString();
                                                    pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                    pd.JingShouRen = dr["jingshouren"].ToString();
                                                    pd.BenCiYingFu = "";
                                                    pd.FuKuanZhangHu = "";
                                                    pd.ZhiFuFangShi = "";
                                                    pd.DanJuBeiZhu = "";

                                                    pd.BianHao = dr["bianhao"].ToString();
                                                    pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                    pd.GuiGe = dr["guige"].ToString();
                                                    pd.XingZhi = dr["xingzhi"].ToString();
                                                    pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                    pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                    pd.DanWei = dr["danwei"].ToString();
                                                    pd.ShuLiang = dr["shuliang"].ToString();
                                                    pd.DanJia = dr["danjia"].ToString();
                                                    pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                    pd.ShuiLv = dr["shuilv"].ToString();
                                                    pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                    pd.ShuiE = dr["shuie"].ToString();
                                                    pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                    pd.ZongJinE = dr["zongjine"].ToString();
                                                    pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                    pd.BeiZhu = dr["beizhu"].ToString();
                                                    pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                    pd.KuCun = dr["kucun"].ToString();
                                                    pd.ID = dr["id"].ToString();
                                                    pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                    productAlls.Add(pd);

                                                    tianjiashu++;
                                                }
                                            }
                                            else if (!bjdayu && !bjxiaoyu)
                                            {
                                                // No bounds: every detail row in the time window is
                                                // shown, with shenhe mapped the same three ways.
                                                // Rows with shenhe "2" appear here because checkbuju
                                                // is off.
                                                ProductAll pd = new ProductAll();
                                                pd.XuHao = tianjiashu + "";
                                                pd.RuKuShiJian = dr["rukushijian"].ToString();
                                                pd.DanJuBianHao = dr["danjubianhao"].ToString();
                                                pd.DaYinFou = dr["dayinfou"].ToString();
                                                if (dr["shenhe"].ToString().Equals("1"))
                                                {
                                                    pd.ShenHe = "已审核";
                                                }
                                                else if (dr["shenhe"].ToString().Equals("2"))
                                                {
                                                    pd.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    pd.ShenHe = "未审核";
                                                }
                                                pd.IsCheck = "N";
                                                pd.GongYingShang = dr["gongyingshang"].ToString();
                                                pd.LianXiRen = dr["lianxiren"].ToString();
                                                pd.CangKuMingCheng = dr["cangkumingcheng"].ToString();
                                                pd.JingShouRen = dr["jingshouren"].ToString();
                                                pd.BenCiYingFu = "";
                                                pd.FuKuanZhangHu = "";
                                                pd.ZhiFuFangShi = "";
                                                pd.DanJuBeiZhu = "";

                                                pd.BianHao = dr["bianhao"].ToString();
                                                pd.ShangPinMingCheng = dr["shangpinmingcheng"].ToString();
                                                pd.GuiGe = dr["guige"].ToString();
                                                pd.XingZhi = dr["xingzhi"].ToString();
                                                pd.ShangPinLeiBie = dr["shangpinleibie"].ToString();
                                                pd.TiaoXingMa = dr["tiaoxingma"].ToString();
                                                pd.DanWei = dr["danwei"].ToString();
                                                pd.ShuLiang = dr["shuliang"].ToString();
                                                pd.DanJia = dr["danjia"].ToString();
                                                pd.ZheKouLv = dr["zhekoulv"].ToString();
                                                pd.ShuiLv = dr["shuilv"].ToString();
                                                pd.HanShuiJia = dr["hanshuijia"].ToString();
                                                pd.ShuiE = dr["shuie"].ToString();
                                                pd.QiTaFeiYong = dr["qitafeiyong"].ToString();
                                                pd.ZongJinE = dr["zongjine"].ToString();
                                                pd.ChuKuDanJia = dr["chukudanjia"].ToString();
                                                pd.BeiZhu = dr["beizhu"].ToString();
                                                pd.DanJuXuHao = dr["danjuxuhao"].ToString();
                                                pd.KuCun = dr["kucun"].ToString();
                                                pd.ID = dr["id"].ToString();
                                                pd.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();

                                                productAlls.Add(pd);

                                                // This increment is the last step for a row; the
                                                // loop then reads the next one.
                                                tianjiashu++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Reached after the reader is exhausted. It returns from the method inside
                        // the using block, so the connection is disposed and the outer catch is
                        // not involved. productAlls then holds every shown row in id order.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Any query or read error ends the call here after showing its message.
                        // productAlls keeps whatever was added before the error, which is nothing
                        // if the query itself failed.
                        MessageBox.Show("查询失败：" + ex.Message);
                        // The return leaves productAlls as it stands, and the outer catch does not
                        // run for errors handled here.
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors raised in the outer block outside the inner try, such as a failed Open,
                // land here, with the exception text appended to 数据库连接失败. The method then ends
                // normally with productAlls empty.
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }
        }
    }
}
