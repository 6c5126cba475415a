/*
 * Loads rows of the MainClass.softChuKuTable table into productAlls as ProductAllChuKu items,
 * using one PostgreSQL query and then C# filters on each row as it is read. Form controls supply a
 * searched column, a bounded column, two optional float bounds and two status flags. A bound that
 * does not parse ends the call with a message. The query uses no condition, an exact match or a
 * case-insensitive regex match, and limits rows to the login's jingshouren unless the window title
 * or the admin login lifts that. Each row must pass the date window, a category in leibie, the
 * status flags and the active bounds before it is mapped and numbered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;

namespace MileZa
{
    public partial class ChuKuChaXunGuanLi : System.Windows.Window
    {
        public void readRuKuTiaoJianTree(string time1, string time2, string tiaojian, List<string> leibie)
        {
            // The list is cleared before any validation. Every exit path therefore leaves no rows
            // from an earlier query, including the early returns for a bad bound and an exception
            // from the date parsing. Neither catch block clears the list. If reading fails part
            // way, the items already added stay in productAlls alongside the error message.
            productAlls.Clear();
            // tiaojianlie is concatenated into the SQL text, not passed as a parameter, so it must only ever
            // take one of the literal column names in this chain. A label that matches none of
            // them leaves it at danjubianhao. An empty combo box also leaves it there.
            string tiaojianlie = "danjubianhao";
            // Each caption is compared with string.Equals, which is ordinal and case-sensitive, so
            // a caption with an extra space or different wording falls through every branch. For
            // example, the text 客户名称 sets tiaojianlie to kehumingcheng, and a fuzzy search then
            // runs kehumingcheng ~* @tiaojian. When tiaojian is empty, the column name is still
            // computed but never appears in the statement.
            if (comboBoxTiaoJian.Text.Equals("单据编号"))
            {
                // This branch assigns the value tiaojianlie already holds, so the caption 单据编号 and
                // any unmatched caption produce the same statement.
                tiaojianlie = "danjubianhao";
            }
            else if (comboBoxTiaoJian.Text.Equals("客户名称"))
            {
                tiaojianlie = "kehumingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("客户电话"))
            {
                tiaojianlie = "kehudianhua";
            }
            else if (comboBoxTiaoJian.Text.Equals("出库仓库"))
            {
                // The caption 出库仓库 maps to cangkumingcheng, the same column that fills
                // CangKuMingCheng in each item, so the grid shows the value that was searched.
                tiaojianlie = "cangkumingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("经手人"))
            {
                // When a non-admin user searches jingshouren outside the 出库查询 window, the
                // statement tests that column twice: once against the login name and once against
                // tiaojian. An exact search for another person's name therefore returns no rows. A
                // fuzzy search returns only the login's own rows, and only those whose jingshouren
                // also matches the pattern.
                tiaojianlie = "jingshouren";
            }
            else if (comboBoxTiaoJian.Text.Equals("本次合计"))
            {
                // benciheji can be searched, but every item built below sets BenCiHeJi to an empty
                // string, so rows found through this column do not show the matched value in that
                // field.
                tiaojianlie = "benciheji";
            }
            else if (comboBoxTiaoJian.Text.Equals("支付方式"))
            {
                // zhifufangshi is copied into ZhiFuFangShi. In fuzzy mode, an alternation pattern
                // such as 'a|b' finds rows holding either text, because the server reads tiaojian
                // as a regular expression.
                tiaojianlie = "zhifufangshi";
            }
            else if (comboBoxTiaoJian.Text.Equals("单据备注"))
            {
                // danjubeizhu can be searched, yet each item's DanJuBeiZhu is set to an empty
                // string, so the matched text does not show in that field. The item's BeiZhu comes
                // from beizhu, which is the column chosen by 明细备注.
                tiaojianlie = "danjubeizhu";
            }
            else if (comboBoxTiaoJian.Text.Equals("编号"))
            {
                // bianhao is a different column from danjubianhao. 编号 searches the value that
                // fills BianHao, while 单据编号 searches the value that fills DanJuBianHao.
                tiaojianlie = "bianhao";
            }
            else if (comboBoxTiaoJian.Text.Equals("商品名称"))
            {
                // In fuzzy mode the pattern matches anywhere in the value unless it is anchored.
                // '^ab' finds only names that start with ab, in any letter case, while 'ab' also
                // finds names with ab in the middle.
                tiaojianlie = "shangpinmingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("规格"))
            {
                tiaojianlie = "guige";
            }
            else if (comboBoxTiaoJian.Text.Equals("商品类别"))
            {
                // Searching shangpinleibie narrows the rows in SQL, but leibie is still applied
                // afterwards. A row must match both the tiaojian condition and one entry of leibie
                // to be kept, so a search for a category that is not in leibie yields nothing.
                tiaojianlie = "shangpinleibie";
            }
            else if (comboBoxTiaoJian.Text.Equals("性质"))
            {
                tiaojianlie = "xingzhi";
            }
            else if (comboBoxTiaoJian.Text.Equals("单位"))
            {
                tiaojianlie = "danwei";
            }
            else if (comboBoxTiaoJian.Text.Equals("条形码"))
            {
                // In fuzzy mode a partial code such as '123' also finds '91234' and '12345',
                // because the match is unanchored. Only exact mode, chosen by checkJingQue,
                // requires the whole tiaoxingma value to equal tiaojian.
                tiaojianlie = "tiaoxingma";
            }
            else if (comboBoxTiaoJian.Text.Equals("出库数量"))
            {
                // 出库数量 maps to shuliang, the same column that tiaojianxiang falls back to, so a
                // text search and a numeric bound can both act on it in one call.
                tiaojianlie = "shuliang";
            }
            else if (comboBoxTiaoJian.Text.Equals("单价"))
            {
                // The numeric captions from here on also appear in the second chain. The same
                // column can therefore be searched as text through tiaojian and bounded as a
                // number through txtdayu and txtxiaoyu in a single call, or the two can target
                // different columns.
                tiaojianlie = "danjia";
            }
            else if (comboBoxTiaoJian.Text.Equals("税率"))
            {
                tiaojianlie = "shuilv";
            }
            else if (comboBoxTiaoJian.Text.Equals("含税价"))
            {
                tiaojianlie = "hanshuijia";
            }
            else if (comboBoxTiaoJian.Text.Equals("税额"))
            {
                tiaojianlie = "shuie";
            }
            else if (comboBoxTiaoJian.Text.Equals("总金额"))
            {
                tiaojianlie = "zongjine";
            }
            else if (comboBoxTiaoJian.Text.Equals("明细备注"))
            {
                // 明细备注 maps to beizhu, not to xiangxibeizhu. xiangxibeizhu fills XiangXiBeiZhu in
                // each item, but no caption in this chain selects it as a search column.
                tiaojianlie = "beizhu";
            }
            // isbutui drops rows whose danjuxuhao is "0". isbuju, set below, drops rows whose shenhe
            // is "2". The four combinations of these two flags select the four status branches
            // inside the read loop.
            bool isbutui = false;
            // IsChecked is a nullable bool. Comparing it with true treats both the unchecked state
            // and the indeterminate null state as off. Every check box read in this method is
            // tested this way, checkJingQue included.
            if (this.checkbutui.IsChecked == true)
            {
                isbutui = true;
            }
            else
            {
                isbutui = false;
            }
            // tiaojianxiang names the column that the numeric bounds are tested against. It is chosen
            // independently of tiaojianlie, so the searched field and the bounded field can differ. A label
            // that matches none of these falls back to shuliang. It is used as a reader column
            // key, so it must name a column in the select * result, or the indexer throws into the
            // inner catch.
            string tiaojianxiang = "shuliang";
            // This chain covers only the seven numeric captions. A caption such as 客户名称 matches
            // nothing here and leaves shuliang. As in the first chain, the comparison is ordinal
            // and exact. The chosen column is read through the reader's indexer only when at least
            // one bound is on, so with both bounds off this choice has no effect on the result.
            if (comboBoxTiaoJianXiang.Text.Equals("出库数量"))
            {
                // This branch assigns the default again, so 出库数量 and any unmatched caption bound
                // the same column.
                tiaojianxiang = "shuliang";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("单价"))
            {
                tiaojianxiang = "danjia";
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
            else if (comboBoxTiaoJianXiang.Text.Equals("总金额"))
            {
                tiaojianxiang = "zongjine";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("本次合计"))
            {
                // A bound on benciheji parses that column's value for the test, but the item's
                // BenCiHeJi is still set to an empty string, so the number that passed the bound
                // does not show in the grid.
                tiaojianxiang = "benciheji";
            }
            // isdayu means a lower bound is active, and floatdayu holds it. When the box is unchecked,
            // floatdayu stays 0 and is never compared.
            bool isdayu = false;
            float floatdayu = 0.0f;
            if (this.checkdayu.IsChecked == true)
            {
                isdayu = true;
                // The text is trimmed and then parsed with float.TryParse. That call accepts a
                // sign, an exponent, and group and decimal separators as the current culture
                // defines them, so whether a comma or a point is the decimal mark depends on the
                // machine. For example, ' 12.5 ' gives 12.5 under a culture that uses a point. An
                // empty or non-numeric box fails here and no connection is opened. The bound is
                // not range-checked, so a negative value is accepted.
                if (!float.TryParse(this.txtdayu.Text.Trim(), out floatdayu))
                {
                    MessageBox.Show("大于 格式不正确");
                    // Focus puts the caret in the box that failed, so the user can correct it. The
                    // return that follows leaves productAlls empty, because it was cleared at the
                    // start.
                    this.txtdayu.Focus();
                    return;
                }
            }
            else
            {
                isdayu = false;
            }
            // isxiaoyu and floatxiaoyu play the same role for the upper bound that isdayu and floatdayu play for
            // the lower one.
            bool isxiaoyu = false;
            float floatxiaoyu = 0.0f;
            if (this.checkxiaoyu.IsChecked == true)
            {
                isxiaoyu = true;
                // The lower bound is validated first. When both boxes hold bad text, only the 大于
                // message appears, and the upper box is not checked until the next call. The two
                // bounds are never compared with each other here.
                if (!float.TryParse(this.txtxiaoyu.Text.Trim(), out floatxiaoyu))
                {
                    MessageBox.Show("小于 格式不正确");
                    this.txtxiaoyu.Focus();
                    return;
                }
            }
            else
            {
                isxiaoyu = false;
            }
            // isbuju drops rows whose shenhe is "2", the value that the grid shows as 拒绝审核.
            bool isbuju = false;
            if (this.checkbuju.IsChecked == true)
            {
                isbuju = true;
            }
            else
            {
                isbuju = false;
            }
            // ParseExact needs the whole string to match the pattern: a four-digit year, two-digit
            // month and day, 24-hour hours and minutes, and no seconds. In a custom pattern, '/'
            // and ':' stand for the date and time separators of the culture given, here
            // CultureInfo.CurrentCulture. On a machine whose date separator is not a slash, the
            // input must use that culture's separator instead. A mismatch throws FormatException
            // here, outside every try in this method, so it reaches the caller instead of a
            // message box.
            DateTime dt1 = DateTime.ParseExact(time1, "yyyy/MM/dd HH:mm", CultureInfo.CurrentCulture);
            // dt1 and dt2 go to MainClass.DateTimeBiJiao in this order and are neither swapped nor
            // compared here. Which of them acts as the start of the window is decided inside that
            // method.
            DateTime dt2 = DateTime.ParseExact(time2, "yyyy/MM/dd HH:mm", CultureInfo.CurrentCulture);
            // xuhao is the 1-based display number. It rises only when a row is added, so XuHao runs
            // 1, 2, 3 … in id order with no gaps, whatever the id values are.
            int xuhao = 1;
            try
            {
                // One connection is made per call. The using disposes it on every exit.
                using (Npgsql.NpgsqlConnection npgsqlConnection = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    // Open is the first step that talks to the server. A bad MainClass.connString,
                    // an unreachable server or a refused login throws here, and the outer catch
                    // shows it with the 数据库连接失败 prefix.
                    npgsqlConnection.Open();
                    // Each of the nine assignments below sets commandText, so the empty starting
                    // value never reaches the command.
                    string commandText = "";
                    // tiaojian is compared through an instance call to Equals. A null tiaojian
                    // therefore throws NullReferenceException here, after the connection is
                    // already open. The outer catch takes it and shows it as a connection failure.
                    // A value made only of spaces is not empty and becomes a real condition.
                    if (tiaojian.Equals(""))
                    {
                        // The window Title decides scope before the login does. A window titled
                        // 出库查询 reads every user's rows. Any other title limits a non-admin user to
                        // rows whose jingshouren equals the login name. The exact and fuzzy modes
                        // below repeat the same three-way choice.
                        if (this.Title.Equals("出库查询"))
                        {
                            // With no text condition and no login limit, the server returns every
                            // row of the table, and all narrowing by date, category, status and
                            // bound happens in the read loop. The amount read therefore grows with
                            // the whole table.
                            commandText = "select * from " + MainClass.softChuKuTable + "  ORDER BY id ASC;";
                        }
                        else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        {
                            // softAdmin is compared with UserName by ordinal, case-sensitive
                            // Equals, so only an exact match of the admin name lifts the
                            // jingshouren limit.
                            commandText = "select * from " + MainClass.softChuKuTable + "  ORDER BY id ASC;";
                        }
                        else
                        {
                            // This restricted form refers to @jingshouren. The value is attached
                            // after the command is created, further down, under a test that looks
                            // at the login alone.
                            commandText = "select * from " + MainClass.softChuKuTable + " where jingshouren=@jingshouren  ORDER BY id ASC;";
                        }
                    }
                    else if (this.checkJingQue.IsChecked == true)
                    {
                        if (this.Title.Equals("出库查询"))
                        {
                            // Exact mode compares with = against the bound string, so the whole
                            // column value must equal tiaojian. For example, tiaojian 'ab' does
                            // not match 'abc'. The column name is literal text taken from
                            // tiaojianlie, while the searched value stays a parameter.
                            commandText = "select * from " + MainClass.softChuKuTable + " where " + tiaojianlie + " = @tiaojian ORDER BY id ASC;";
                        }
                        else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        {
                            commandText = "select * from " + MainClass.softChuKuTable + " where " + tiaojianlie + " = @tiaojian ORDER BY id ASC;";
                        }
                        else
                        {
                            // The two conditions are joined with and, so a row must belong to the
                            // login and also equal tiaojian in the chosen column.
                            commandText = "select * from " + MainClass.softChuKuTable + " where jingshouren=@jingshouren and " + tiaojianlie + " = @tiaojian ORDER BY id ASC;";
                        }
                    }
                    else if (this.Title.Equals("出库查询"))
                    {
                        // ~* is the PostgreSQL case-insensitive regular-expression match, so
                        // tiaojian is read as a pattern that may match anywhere in the value. For
                        // example, 'ab' matches 'xABy', and '.' matches any single character. A
                        // pattern the server cannot compile, such as a lone '(', makes
                        // ExecuteReader fail, and the inner catch shows 查询失败. To search for a
                        // metacharacter literally, it has to be escaped with a backslash.
                        commandText = "select * from " + MainClass.softChuKuTable + " where " + tiaojianlie + " ~* @tiaojian ORDER BY id ASC;";
                    }
                    else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                    {
                        // This is the same fuzzy statement as in the 出库查询 branch. The admin login
                        // reaches it from any other window title.
                        commandText = "select * from " + MainClass.softChuKuTable + " where " + tiaojianlie + " ~* @tiaojian ORDER BY id ASC;";
                    }
                    else
                    {
                        // The fuzzy condition and the login condition appear here in the reverse
                        // order from the exact-mode statement. Because they are joined with and,
                        // the set of matching rows is the same.
                        commandText = "select * from " + MainClass.softChuKuTable + " where  " + tiaojianlie + " ~* @tiaojian and jingshouren=@jingshouren ORDER BY id ASC;";
                    }
                    // Failures while running the statement or reading rows end in the catch that
                    // closes this block. Failures from opening the connection or building the
                    // statement go to the outer catch. Either way the caller gets no exception, and
                    // the error is shown in a message.
                    try
                    {
                        // Creating the command and adding its parameters both happen inside the
                        // inner try, so a failure at this point shows the 查询失败 prefix.
                        using (Npgsql.NpgsqlCommand npgsqlCommand = new Npgsql.NpgsqlCommand(commandText, npgsqlConnection))
                        {
                            // This test repeats the one that chose the statement, so @tiaojian is
                            // attached exactly when the text contains it. The value is passed as a
                            // plain string. In fuzzy mode the server treats it as a pattern, and
                            // in exact mode as a literal.
                            if (!tiaojian.Equals(""))
                            {
                                npgsqlCommand.Parameters.AddWithValue("@tiaojian", tiaojian);
                            }
                            // Unlike the statement choice, this test looks only at the login and
                            // not at the window Title. A non-admin user in the 出库查询 window gets
                            // @jingshouren attached even though that statement has no such
                            // placeholder. An admin never gets it, and none of the statements
                            // built for an admin refer to it.
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // The bound value is the same UserName that was compared with
                                // softAdmin, so the jingshouren column must hold the login name
                                // exactly as it is stored in MainClass.dengLu.
                                npgsqlCommand.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }
                            // ExecuteReader sends the statement, and server-side errors such as a
                            // pattern that does not compile surface here, inside the inner try.
                            // The reader is forward-only, so each row is filtered and mapped while
                            // it is current and cannot be visited again.
                            using (Npgsql.NpgsqlDataReader npgsqlDataReader = npgsqlCommand.ExecuteReader())
                            {
                                // Read moves to the next row and returns false after the last one.
                                // An empty result leaves productAlls empty and shows no message.
                                while (npgsqlDataReader.Read())
                                {
                                    // The date range is not part of the SQL. Every row the
                                    // statement returns is fetched, and its chukushijian string is
                                    // tested here against dt1 and dt2 through
                                    // MainClass.DateTimeBiJiao. Only rows it accepts go on to the
                                    // category check.
                                    if (MainClass.DateTimeBiJiao(npgsqlDataReader["chukushijian"].ToString(), dt1, dt2))
                                    {
                                        // Every entry of leibie is compared with the row's
                                        // category, and the loop has no break. A category listed
                                        // twice therefore produces two items for the same row,
                                        // numbered one after the other. Each continue below
                                        // belongs to this for loop, not to the while loop: a parse
                                        // failure moves on to the next entry of leibie, and the
                                        // reader advances only when this loop ends. A null leibie
                                        // throws at Count once a row passes the date test, and the
                                        // inner catch reports it.
                                        for (int i = 0; i < leibie.Count; i++)
                                        {
                                            // The category is matched with ordinal, case-sensitive
                                            // Equals on the text of shangpinleibie. A DBNull
                                            // category reads as an empty string and matches only
                                            // if leibie holds an empty entry. The reader's indexer
                                            // is called once for each entry of leibie that is
                                            // tried.
                                            if (npgsqlDataReader["shangpinleibie"].ToString().Equals(leibie[i]))
                                            {
                                                // The status branches are, in order: isbutui and isbuju
                                                // together, isbutui alone, isbuju alone, and neither.
                                                // Each ends in the same four bound cases, which
                                                // gives sixteen Add calls with one identical row
                                                // mapping. A change to that mapping has to be made
                                                // in all sixteen.
                                                if (isbutui)
                                                {
                                                    // Inside the isbutui branch, isbuju decides whether
                                                    // shenhe "2" rows are dropped as well as danjuxuhao
                                                    // "0" rows.
                                                    if (isbuju)
                                                    {
                                                        // Both status filters at once. A row with shenhe '1'
                                                        // and danjuxuhao '0' is dropped by the second test,
                                                        // one with shenhe '2' and danjuxuhao '5' by the
                                                        // first, and one with shenhe '0' and danjuxuhao '3'
                                                        // goes on to the bound checks. Both tests compare
                                                        // text, so a DBNull in either column reads as an
                                                        // empty string and passes.
                                                        if (!npgsqlDataReader["shenhe"].ToString().Equals("2") && !npgsqlDataReader["danjuxuhao"].ToString().Equals("0"))
                                                        {
                                                            // The bound cases are tried in the order both, lower
                                                            // only, upper only, neither. Exactly one of them
                                                            // runs for each combination of isdayu and isxiaoyu.
                                                            if (isdayu && isxiaoyu)
                                                            {
                                                                float dayuZhi;
                                                                // If the chosen numeric column does not parse, this
                                                                // row is skipped and reading goes on. A DBNull reads
                                                                // as "" here and also fails. No message is shown. Only
                                                                // rows that already passed the date, category and
                                                                // status checks reach this parse.
                                                                if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out dayuZhi))
                                                                {
                                                                    continue;
                                                                }
                                                                float xiaoyuZhi;
                                                                // xiaoyuZhi is read from the same column as dayuZhi, so both
                                                                // always hold one value. The test below is therefore
                                                                // lower <= value <= upper on a single number.
                                                                if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out xiaoyuZhi))
                                                                {
                                                                    continue;
                                                                }
                                                                // Both bounds are inclusive. With floatdayu 10 and
                                                                // floatxiaoyu 20, values '10', '15.5' and '20' are
                                                                // kept, while '9.9' and '20.01' are not. The
                                                                // comparison is done in float, so a stored value
                                                                // with more significant digits than a float holds is
                                                                // rounded first, just as the typed bounds were.
                                                                if (dayuZhi >= floatdayu && xiaoyuZhi <= floatxiaoyu)
                                                                {
                                                                    // Most fields are copied as text through ToString,
                                                                    // so a DBNull column becomes an empty string. Four
                                                                    // fields do not come straight from a column: XuHao
                                                                    // is the running counter, IsCheck is always 'N', and
                                                                    // BenCiHeJi and DanJuBeiZhu are always empty. ShenHe
                                                                    // is translated: '1' gives 已审核, '2' gives 拒绝审核, and
                                                                    // any other text, '0' and empty included, gives 未审核.
                                                                    this.productAlls.Add(new ProductAllChuKu
                                                                    {
                                                                        XuHao = xuhao.ToString(),
                                                                        ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                        DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                        DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                        ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                        IsCheck = "N",
                                                                        KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                        KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                        CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                        JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                        BenCiHeJi = "",
                                                                        ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                        DanJuBeiZhu = "",
                                                                        BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                        ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                        GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                        XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                        ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                        TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                        DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                        ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                        DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                        ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                        HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                        ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                        ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                        ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                        BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                        DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                        LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                        LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                        ID = npgsqlDataReader["id"].ToString(),
                                                                        XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                    });
                                                                    // xuhao moves on only after an Add that succeeded, so
                                                                    // a row skipped by any filter leaves no gap in
                                                                    // XuHao.
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isdayu)
                                                            {
                                                                float dayuZhi;
                                                                // Only the lower bound is active, so a value above
                                                                // any size passes. A value that does not parse is
                                                                // skipped.
                                                                if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out dayuZhi))
                                                                {
                                                                    continue;
                                                                }
                                                                // Lower bound only, inclusive. With floatdayu 5, '5'
                                                                // is kept and '4.99' is dropped, and '1e3' parses as
                                                                // 1000 and is kept, because the parse accepts an
                                                                // exponent.
                                                                if (dayuZhi >= floatdayu)
                                                                {
                                                                    // Under both status filters, items added here can
                                                                    // show only 已审核 or 未审核 as ShenHe, since shenhe '2'
                                                                    // rows never get this far. Their DanJuXuHao is never
                                                                    // '0'.
                                                                    this.productAlls.Add(new ProductAllChuKu
                                                                    {
                                                                        XuHao = xuhao.ToString(),
                                                                        ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                        DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                        DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                        ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                        IsCheck = "N",
                                                                        KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                        KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                        CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                        JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                        BenCiHeJi = "",
                                                                        ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                        DanJuBeiZhu = "",
                                                                        BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                        ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                        GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                        XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                        ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                        TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                        DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                        ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                        DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                        ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                        HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                        ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                        ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                        ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                        BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                        DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                        LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                        LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                        ID = npgsqlDataReader["id"].ToString(),
                                                                        XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                    });
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isxiaoyu)
                                                            {
                                                                float xiaoyuZhi;
                                                                if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out xiaoyuZhi))
                                                                {
                                                                    continue;
                                                                }
                                                                // Upper bound only, inclusive. With floatxiaoyu 0,
                                                                // zero and negative values are kept and any positive
                                                                // value is dropped.
                                                                if (xiaoyuZhi <= floatxiaoyu)
                                                                {
                                                                    this.productAlls.Add(new ProductAllChuKu
                                                                    {
                                                                        XuHao = xuhao.ToString(),
                                                                        ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                        DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                        DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                        ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                        IsCheck = "N",
                                                                        KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                        KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                        CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                        JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                        BenCiHeJi = "",
                                                                        ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                        DanJuBeiZhu = "",
                                                                        BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                        ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                        GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                        XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                        ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                        TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                        DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                        ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                        DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                        ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                        HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                        ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                        ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                        ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                        BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                        DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                        LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                        LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                        ID = npgsqlDataReader["id"].ToString(),
                                                                        XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                    });
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (!isdayu && !isxiaoyu)
                                                            {
                                                                // With no bound active, tiaojianxiang is never read
                                                                // and nothing is parsed. Rows whose bound column is
                                                                // empty or non-numeric are therefore kept here,
                                                                // although every bound branch would skip them.
                                                                this.productAlls.Add(new ProductAllChuKu
                                                                {
                                                                    XuHao = xuhao.ToString(),
                                                                    ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                    DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                    DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                    ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                    IsCheck = "N",
                                                                    KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                    KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                    CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                    JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                    BenCiHeJi = "",
                                                                    ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                    DanJuBeiZhu = "",
                                                                    BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                    ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                    GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                    XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                    ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                    TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                    DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                    ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                    DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                    ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                    HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                    ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                    ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                    ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                    BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                    DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                    LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                    LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                    ID = npgsqlDataReader["id"].ToString(),
                                                                    XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                });
                                                                xuhao++;
                                                            }
                                                        }
                                                    }
                                                    else if (!npgsqlDataReader["danjuxuhao"].ToString().Equals("0"))
                                                    {
                                                        // This path is reached when isbutui is on and isbuju
                                                        // is off, for rows whose danjuxuhao is not '0'. Rows
                                                        // with shenhe '2' are kept on this path, and their
                                                        // ShenHe shows 拒绝审核.
                                                        if (isdayu && isxiaoyu)
                                                        {
                                                            float dayuZhi;
                                                            // A parse failure here skips the row the same way as
                                                            // in the first branch.
                                                            if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out dayuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            float xiaoyuZhi;
                                                            // xiaoyuZhi re-reads the column that dayuZhi came from, so
                                                            // the range test below is on one value.
                                                            if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out xiaoyuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            // This is the same inclusive test as in the first
                                                            // branch. With floatdayu 1 and floatxiaoyu 1, only
                                                            // values that parse to exactly 1, such as '1' or
                                                            // '1.0', pass.
                                                            if (dayuZhi >= floatdayu && xiaoyuZhi <= floatxiaoyu)
                                                            {
                                                                // Items from this path can carry any of the three
                                                                // ShenHe texts, 拒绝审核 included, but never a
                                                                // DanJuXuHao of '0'.
                                                                this.productAlls.Add(new ProductAllChuKu
                                                                {
                                                                    XuHao = xuhao.ToString(),
                                                                    ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                    DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                    DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                    ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                    IsCheck = "N",
                                                                    KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                    KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                    CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                    JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                    BenCiHeJi = "",
                                                                    ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                    DanJuBeiZhu = "",
                                                                    BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                    ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                    GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                    XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                    ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                    TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                    DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                    ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                    DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                    ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                    HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                    ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                    ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                    ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                    BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                    DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                    LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                    LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                    ID = npgsqlDataReader["id"].ToString(),
                                                                    XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                });
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu)
                                                        {
                                                            float dayuZhi;
                                                            // Lower bound only. An empty value from DBNull fails
                                                            // to parse and the row is skipped.
                                                            if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out dayuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            // Lower bound alone under the danjuxuhao filter. A
                                                            // floatdayu of 0 keeps every value from zero upwards
                                                            // and drops negative values.
                                                            if (dayuZhi >= floatdayu)
                                                            {
                                                                this.productAlls.Add(new ProductAllChuKu
                                                                {
                                                                    XuHao = xuhao.ToString(),
                                                                    ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                    DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                    DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                    ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                    IsCheck = "N",
                                                                    KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                    KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                    CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                    JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                    BenCiHeJi = "",
                                                                    ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                    DanJuBeiZhu = "",
                                                                    BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                    ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                    GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                    XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                    ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                    TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                    DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                    ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                    DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                    ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                    HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                    ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                    ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                    ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                    BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                    DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                    LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                    LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                    ID = npgsqlDataReader["id"].ToString(),
                                                                    XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                });
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isxiaoyu)
                                                        {
                                                            float xiaoyuZhi;
                                                            // Upper bound only. An empty value from DBNull fails
                                                            // to parse and the row is skipped.
                                                            if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out xiaoyuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            // Upper bound alone under the danjuxuhao filter. A
                                                            // very large floatxiaoyu keeps nearly every row
                                                            // whose value parses, but rows whose value does not
                                                            // parse are still skipped, so it never behaves
                                                            // exactly like an unchecked box.
                                                            if (xiaoyuZhi <= floatxiaoyu)
                                                            {
                                                                this.productAlls.Add(new ProductAllChuKu
                                                                {
                                                                    XuHao = xuhao.ToString(),
                                                                    ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                    DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                    DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                    ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                    IsCheck = "N",
                                                                    KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                    KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                    CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                    JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                    BenCiHeJi = "",
                                                                    ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                    DanJuBeiZhu = "",
                                                                    BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                    ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                    GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                    XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                    ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                    TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                    DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                    ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                    DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                    ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                    HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                    ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                    ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                    ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                    BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                    DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                    LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                    LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                    ID = npgsqlDataReader["id"].ToString(),
                                                                    XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                });
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (!isdayu && !isxiaoyu)
                                                        {
                                                            // No bound and only the danjuxuhao filter. The row
                                                            // is added as soon as its category matches and its
                                                            // danjuxuhao is not '0'.
                                                            this.productAlls.Add(new ProductAllChuKu
                                                            {
                                                                XuHao = xuhao.ToString(),
                                                                ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                IsCheck = "N",
                                                                KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                BenCiHeJi = "",
                                                                ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                DanJuBeiZhu = "",
                                                                BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                ID = npgsqlDataReader["id"].ToString(),
                                                                XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                            });
                                                            xuhao++;
                                                        }
                                                    }
                                                }
                                                else if (isbuju)
                                                {
                                                    // isbuju without isbutui, so only shenhe '2' rows
                                                    // are dropped. Rows with danjuxuhao '0' are kept
                                                    // here and can appear in the grid with that value.
                                                    if (!npgsqlDataReader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        if (isdayu && isxiaoyu)
                                                        {
                                                            float dayuZhi;
                                                            // In this shenhe-only branch, a value that does not
                                                            // parse skips the row just as in the others.
                                                            if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out dayuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            float xiaoyuZhi;
                                                            // xiaoyuZhi is read from the same column as dayuZhi, so
                                                            // the two hold one value.
                                                            if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out xiaoyuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            // This is an inclusive range on a single value, as
                                                            // in the other branches. With floatdayu -5 and
                                                            // floatxiaoyu 5, '-5' passes and '-5.01' does not.
                                                            if (dayuZhi >= floatdayu && xiaoyuZhi <= floatxiaoyu)
                                                            {
                                                                // Items added under isbuju alone never show 拒绝审核,
                                                                // because shenhe '2' rows stopped at the status
                                                                // test. 已审核 and 未审核 are the only ShenHe texts that
                                                                // can appear here.
                                                                this.productAlls.Add(new ProductAllChuKu
                                                                {
                                                                    XuHao = xuhao.ToString(),
                                                                    ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                    DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                    DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                    ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                    IsCheck = "N",
                                                                    KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                    KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                    CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                    JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                    BenCiHeJi = "",
                                                                    ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                    DanJuBeiZhu = "",
                                                                    BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                    ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                    GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                    XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                    ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                    TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                    DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                    ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                    DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                    ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                    HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                    ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                    ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                    ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                    BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                    DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                    LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                    LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                    ID = npgsqlDataReader["id"].ToString(),
                                                                    XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                });
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu)
                                                        {
                                                            float dayuZhi;
                                                            if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out dayuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            // Lower bound with the shenhe filter. The status
                                                            // test runs before the parse, so a rejected row is
                                                            // dropped even when its value would pass the bound.
                                                            if (dayuZhi >= floatdayu)
                                                            {
                                                                this.productAlls.Add(new ProductAllChuKu
                                                                {
                                                                    XuHao = xuhao.ToString(),
                                                                    ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                    DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                    DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                    ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                    IsCheck = "N",
                                                                    KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                    KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                    CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                    JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                    BenCiHeJi = "",
                                                                    ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                    DanJuBeiZhu = "",
                                                                    BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                    ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                    GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                    XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                    ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                    TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                    DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                    ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                    DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                    ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                    HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                    ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                    ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                    ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                    BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                    DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                    LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                    LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                    ID = npgsqlDataReader["id"].ToString(),
                                                                    XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                });
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isxiaoyu)
                                                        {
                                                            float xiaoyuZhi;
                                                            if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out xiaoyuZhi))
                                                            {
                                                                continue;
                                                            }
                                                            // Upper bound with the shenhe filter. Only rows that
                                                            // passed the status test reach the parse, so a row
                                                            // with shenhe '2' is dropped whatever its value.
                                                            if (xiaoyuZhi <= floatxiaoyu)
                                                            {
                                                                this.productAlls.Add(new ProductAllChuKu
                                                                {
                                                                    XuHao = xuhao.ToString(),
                                                                    ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                    DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                    DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                    ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                    IsCheck = "N",
                                                                    KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                    KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                    CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                    JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                    BenCiHeJi = "",
                                                                    ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                    DanJuBeiZhu = "",
                                                                    BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                    ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                    GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                    XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                    ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                    TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                    DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                    ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                    DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                    ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                    HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                    ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                    ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                    ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                    BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                    DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                    LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                    LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                    ID = npgsqlDataReader["id"].ToString(),
                                                                    XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                                });
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (!isdayu && !isxiaoyu)
                                                        {
                                                            // No bound with the shenhe filter. Any row whose
                                                            // category matches and whose shenhe is not '2' is
                                                            // added, whatever its bound column holds.
                                                            this.productAlls.Add(new ProductAllChuKu
                                                            {
                                                                XuHao = xuhao.ToString(),
                                                                ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                                DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                                DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                                ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                                IsCheck = "N",
                                                                KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                                KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                                CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                                JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                                BenCiHeJi = "",
                                                                ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                                DanJuBeiZhu = "",
                                                                BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                                ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                                GuiGe = npgsqlDataReader["guige"].ToString(),
                                                                XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                                ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                                TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                                DanWei = npgsqlDataReader["danwei"].ToString(),
                                                                ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                                DanJia = npgsqlDataReader["danjia"].ToString(),
                                                                ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                                HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                                ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                                ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                                ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                                BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                                DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                                LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                                LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                                ID = npgsqlDataReader["id"].ToString(),
                                                                XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                            });
                                                            xuhao++;
                                                        }
                                                    }
                                                }
                                                else if (isdayu && isxiaoyu)
                                                {
                                                    // This path is reached when both status check boxes
                                                    // are off. Rows of every shenhe and danjuxuhao value
                                                    // take part, and only the date, the category and
                                                    // both bounds decide.
                                                    float dayuZhi;
                                                    // Even with no status filter, a single value that
                                                    // does not parse is skipped.
                                                    if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out dayuZhi))
                                                    {
                                                        continue;
                                                    }
                                                    float xiaoyuZhi;
                                                    // xiaoyuZhi repeats the read of dayuZhi on the same
                                                    // column.
                                                    if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out xiaoyuZhi))
                                                    {
                                                        continue;
                                                    }
                                                    // With floatdayu 100 and floatxiaoyu 50, no value
                                                    // can pass this test. The call then ends with an
                                                    // empty list and no message, because inverted bounds
                                                    // are not reported anywhere.
                                                    if (dayuZhi >= floatdayu && xiaoyuZhi <= floatxiaoyu)
                                                    {
                                                        // With no status filter, items added here can show
                                                        // any of the three ShenHe texts and any DanJuXuHao,
                                                        // '0' included.
                                                        this.productAlls.Add(new ProductAllChuKu
                                                        {
                                                            XuHao = xuhao.ToString(),
                                                            ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                            DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                            DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                            ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                            IsCheck = "N",
                                                            KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                            KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                            CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                            JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                            BenCiHeJi = "",
                                                            ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                            DanJuBeiZhu = "",
                                                            BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                            ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                            GuiGe = npgsqlDataReader["guige"].ToString(),
                                                            XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                            ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                            TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                            DanWei = npgsqlDataReader["danwei"].ToString(),
                                                            ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                            DanJia = npgsqlDataReader["danjia"].ToString(),
                                                            ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                            HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                            ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                            ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                            ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                            BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                            DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                            LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                            LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                            ID = npgsqlDataReader["id"].ToString(),
                                                            XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                        });
                                                        xuhao++;
                                                    }
                                                }
                                                else if (isdayu)
                                                {
                                                    float dayuZhi;
                                                    // Lower bound only, with no status filter. Rows
                                                    // whose value parses and is at least floatdayu are kept.
                                                    if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out dayuZhi))
                                                    {
                                                        continue;
                                                    }
                                                    // Lower bound alone with no status filter. With
                                                    // tiaojianxiang set to shuliang and floatdayu 3,
                                                    // rows whose shuliang is '3' or '12' are kept and
                                                    // '2.5' is dropped.
                                                    if (dayuZhi >= floatdayu)
                                                    {
                                                        this.productAlls.Add(new ProductAllChuKu
                                                        {
                                                            XuHao = xuhao.ToString(),
                                                            ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                            DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                            DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                            ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                            IsCheck = "N",
                                                            KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                            KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                            CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                            JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                            BenCiHeJi = "",
                                                            ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                            DanJuBeiZhu = "",
                                                            BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                            ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                            GuiGe = npgsqlDataReader["guige"].ToString(),
                                                            XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                            ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                            TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                            DanWei = npgsqlDataReader["danwei"].ToString(),
                                                            ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                            DanJia = npgsqlDataReader["danjia"].ToString(),
                                                            ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                            HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                            ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                            ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                            ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                            BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                            DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                            LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                            LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                            ID = npgsqlDataReader["id"].ToString(),
                                                            XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                        });
                                                        xuhao++;
                                                    }
                                                }
                                                else if (isxiaoyu)
                                                {
                                                    float xiaoyuZhi;
                                                    // Upper bound only, with no status filter. Rows
                                                    // whose value parses and is at most floatxiaoyu are kept.
                                                    if (!float.TryParse(npgsqlDataReader[tiaojianxiang].ToString(), out xiaoyuZhi))
                                                    {
                                                        continue;
                                                    }
                                                    // Upper bound alone with no status filter. With
                                                    // tiaojianxiang set to zongjine and floatxiaoyu 100,
                                                    // a zongjine of '100' is kept and '100.5' is
                                                    // dropped.
                                                    if (xiaoyuZhi <= floatxiaoyu)
                                                    {
                                                        this.productAlls.Add(new ProductAllChuKu
                                                        {
                                                            XuHao = xuhao.ToString(),
                                                            ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                            DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                            DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                            ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                            IsCheck = "N",
                                                            KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                            KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                            CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                            JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                            BenCiHeJi = "",
                                                            ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                            DanJuBeiZhu = "",
                                                            BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                            ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                            GuiGe = npgsqlDataReader["guige"].ToString(),
                                                            XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                            ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                            TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                            DanWei = npgsqlDataReader["danwei"].ToString(),
                                                            ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                            DanJia = npgsqlDataReader["danjia"].ToString(),
                                                            ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                            HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                            ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                            ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                            ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                            BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                            DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                            LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                            LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                            ID = npgsqlDataReader["id"].ToString(),
                                                            XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                        });
                                                        xuhao++;
                                                    }
                                                }
                                                else if (!isdayu && !isxiaoyu)
                                                {
                                                    // With no status filter and no bound, every row that
                                                    // passed the date window and matches a category in
                                                    // leibie is added. For a given statement, this path
                                                    // gives the widest result.
                                                    this.productAlls.Add(new ProductAllChuKu
                                                    {
                                                        XuHao = xuhao.ToString(),
                                                        ChuKuShiJian = npgsqlDataReader["chukushijian"].ToString(),
                                                        DanJuBianHao = npgsqlDataReader["danjubianhao"].ToString(),
                                                        DaYinFou = npgsqlDataReader["dayinfou"].ToString(),
                                                        ShenHe = (npgsqlDataReader["shenhe"].ToString().Equals("1") ? "已审核" : ((npgsqlDataReader["shenhe"].ToString().Equals("2") ? "拒绝审核" : "未审核"))),
                                                        IsCheck = "N",
                                                        KeHuMingCheng = npgsqlDataReader["kehumingcheng"].ToString(),
                                                        KeHuDianHua = npgsqlDataReader["kehudianhua"].ToString(),
                                                        CangKuMingCheng = npgsqlDataReader["cangkumingcheng"].ToString(),
                                                        JingShouRen = npgsqlDataReader["jingshouren"].ToString(),
                                                        BenCiHeJi = "",
                                                        ZhiFuFangShi = npgsqlDataReader["zhifufangshi"].ToString(),
                                                        DanJuBeiZhu = "",
                                                        BianHao = npgsqlDataReader["bianhao"].ToString(),
                                                        ShangPinMingCheng = npgsqlDataReader["shangpinmingcheng"].ToString(),
                                                        GuiGe = npgsqlDataReader["guige"].ToString(),
                                                        XingZhi = npgsqlDataReader["xingzhi"].ToString(),
                                                        ShangPinLeiBie = npgsqlDataReader["shangpinleibie"].ToString(),
                                                        TiaoXingMa = npgsqlDataReader["tiaoxingma"].ToString(),
                                                        DanWei = npgsqlDataReader["danwei"].ToString(),
                                                        ShuLiang = npgsqlDataReader["shuliang"].ToString(),
                                                        DanJia = npgsqlDataReader["danjia"].ToString(),
                                                        ShuiLv = npgsqlDataReader["shuilv"].ToString(),
                                                        HanShuiJia = npgsqlDataReader["hanshuijia"].ToString(),
                                                        ShuiE = npgsqlDataReader["shuie"].ToString(),
                                                        ZongJinE = npgsqlDataReader["zongjine"].ToString(),
                                                        ChuKuDanJia = npgsqlDataReader["chukudanjia"].ToString(),
                                                        BeiZhu = npgsqlDataReader["beizhu"].ToString(),
                                                        DanJuXuHao = npgsqlDataReader["danjuxuhao"].ToString(),
                                                        LaiZiDanJu = npgsqlDataReader["laizidanju"].ToString(),
                                                        LaiZiDanJuXuHao = npgsqlDataReader["laizidanjuxuhao"].ToString(),
                                                        ID = npgsqlDataReader["id"].ToString(),
                                                        XiangXiBeiZhu = npgsqlDataReader["xiangxibeizhu"].ToString()
                                                    });
                                                    // After the last Add, xuhao is one more than the
                                                    // number of items this call has added, because
                                                    // productAlls was cleared at the start.
                                                    xuhao++;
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
                        // The message shows the exception text after the 查询失败 prefix. The reader
                        // and the command are disposed as the exception leaves their using blocks.
                        // The connection is disposed once control leaves its own using after this
                        // catch.
                        MessageBox.Show("查询失败：" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch receives failures from creating or opening the connection and from
                // choosing the statement, including a null tiaojian. All of them are shown with
                // the same 数据库连接失败 prefix, whatever their cause.
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }
        }
    }
}
