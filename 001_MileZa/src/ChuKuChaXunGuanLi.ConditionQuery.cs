/*
 * Rebuilds productAlls from rows of MainClass.softChuKuTable, driven by this window's controls.
 * Combo-box texts and check boxes become a search column, a threshold column, two optional
 * inclusive bounds and several flags, and the two time strings are parsed before any database
 * work. One SQL text is chosen from the search term, the exact-match box and the login or window
 * title. Rows read in id order must pass MainClass.DateTimeBiJiao. After that, checkZong,
 * checkbuju, danjuxuhao and the sign of benciheji decide whether each row is added and which of
 * its fields are blanked.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Npgsql;

namespace MileZa
{
    /// <summary>
    /// ChuKuChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChuKuChaXunGuanLi : Window
    {
        /// <summary>
        /// time1 and time2 must be text in the yyyy/MM/dd HH:mm pattern and are used only as the
        /// dt1 and dt2 arguments of MainClass.DateTimeBiJiao. tiaojian is the search term, where ""
        /// removes the column condition from the SQL. The method returns nothing: its outcome is
        /// the new contents of productAlls, or a message box when input or data cannot be read.
        /// Everything else it needs comes from this window's controls, Title and MainClass members,
        /// so as WPF requires it must run on the thread that owns the window.
        /// </summary>
        public void readRuKuTiaoJian(string time1, string time2, string tiaojian)
        {
            // Clearing comes first, so every early return below (a bad threshold, an unreadable
            // amount, a database error) leaves an empty or partial list rather than the
            // previous result.
            productAlls.Clear();

            // lie names the column of the WHERE condition and is used only when tiaojian is not
            // empty. It starts as danjubianhao, so a comboBoxTiaoJian text that matches no label
            // below, an empty one included, searches danjubianhao. string.Equals is an ordinal,
            // case-sensitive comparison of whole strings, so a label with a trailing space also
            // falls back to danjubianhao.
            string lie = "danjubianhao";
            // Each recognised label sets one fixed column name, and lie only ever holds one of
            // these literals or the default, never the box text itself. lie is concatenated into
            // the command text below, while the search value travels separately as the @tiaojian
            // parameter.
            if (comboBoxTiaoJian.Text.Equals("单据编号"))
            {
                lie = "danjubianhao";
            }
            else if (comboBoxTiaoJian.Text.Equals("客户名称"))
            {
                lie = "kehumingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("客户电话"))
            {
                lie = "kehudianhua";
            }
            else if (comboBoxTiaoJian.Text.Equals("出库仓库"))
            {
                lie = "cangkumingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("经手人"))
            {
                lie = "jingshouren";
            }
            else if (comboBoxTiaoJian.Text.Equals("本次合计"))
            {
                // 本次合计 searches benciheji. The loop later reads the same column to split
                // danjuxuhao "0" rows by sign, so a search on it narrows the very rows that this
                // split divides.
                lie = "benciheji";
            }
            else if (comboBoxTiaoJian.Text.Equals("支付方式"))
            {
                lie = "zhifufangshi";
            }
            else if (comboBoxTiaoJian.Text.Equals("单据备注"))
            {
                lie = "danjubeizhu";
            }

            else if (comboBoxTiaoJian.Text.Equals("编号"))
            {
                // 编号 and 单据编号 are different labels. Equals compares whole strings, so 编号 selects
                // bianhao and never matches the earlier 单据编号 test, which selects danjubianhao.
                lie = "bianhao";
            }
            else if (comboBoxTiaoJian.Text.Equals("商品名称"))
            {
                lie = "shangpinmingcheng";
            }
            else if (comboBoxTiaoJian.Text.Equals("规格"))
            {
                lie = "guige";
            }

            else if (comboBoxTiaoJian.Text.Equals("商品类别"))
            {
                lie = "shangpinleibie";
            }
            else if (comboBoxTiaoJian.Text.Equals("性质"))
            {
                lie = "xingzhi";
            }
            else if (comboBoxTiaoJian.Text.Equals("单位"))
            {
                lie = "danwei";
            }
            else if (comboBoxTiaoJian.Text.Equals("条形码"))
            {
                lie = "tiaoxingma";
            }
            else if (comboBoxTiaoJian.Text.Equals("出库数量"))
            {
                // 出库数量 selects shuliang here, and the threshold combo below maps the same label to
                // the same column, so one label names one column in both lists.
                lie = "shuliang";
            }
            else if (comboBoxTiaoJian.Text.Equals("单价"))
            {
                lie = "danjia";
            }
            else if (comboBoxTiaoJian.Text.Equals("税率"))
            {
                lie = "shuilv";
            }
            else if (comboBoxTiaoJian.Text.Equals("含税价"))
            {
                lie = "hanshuijia";
            }
            else if (comboBoxTiaoJian.Text.Equals("税额"))
            {
                lie = "shuie";
            }
            else if (comboBoxTiaoJian.Text.Equals("总金额"))
            {
                lie = "zongjine";
            }
            else if (comboBoxTiaoJian.Text.Equals("明细备注"))
            {
                // 明细备注 searches beizhu and 单据备注 searches danjubeizhu. xiangxibeizhu, laizidanju,
                // chukushijian, shenhe and dayinfou are read into each row but have no label here,
                // so none of them can be the search column.
                lie = "beizhu";
            }


            // These locals hold a snapshot of the check boxes and text boxes, taken once before
            // the query, so every row in the loop is judged by the same settings. The first values
            // given here are all replaced in the blocks that follow before any of them is read.
            bool isZong = false;
            bool isbutui = false;
            string zongzhi = "shuliang";

            // isdayu and isxiaoyu switch the lower and upper bound on. dayufloat and xiaoyufloat
            // are compared only when their flag is true, so their start value of 0 never filters a
            // row by itself.
            bool isdayu = false;
            float dayufloat = 0;
            bool isxiaoyu = false;
            float xiaoyufloat = 0;
            bool isbuju = false;

            // IsChecked is a bool?, so comparing it with true treats the indeterminate null state
            // the same as unchecked. Every check box in this method is read this way, checkJingQue
            // included.
            if (checkZong.IsChecked == true)
            {
                isZong = true;
            }
            else
            {
                isZong = false;
            }
            // isbutui matters only for danjuxuhao "0" rows whose benciheji reads as zero or below.
            // When it is true those rows are not added, so from that group only rows with
            // benciheji above zero remain. Rows with any other danjuxuhao ignore it.
            isbutui = false;
            if (checkbutui.IsChecked == true)
            {
                isbutui = true;
            }
            else
            {
                isbutui = false;
            }
            zongzhi = "shuliang";
            // Only numeric-looking columns are offered for the thresholds; an empty or unlisted
            // text keeps shuliang. Each tested row's value in this column must parse as a float,
            // or that row is skipped silently.
            if (comboBoxTiaoJianXiang.Text.Equals("出库数量"))
            {
                zongzhi = "shuliang";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("单价"))
            {
                zongzhi = "danjia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税率"))
            {
                zongzhi = "shuilv";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("含税价"))
            {
                zongzhi = "hanshuijia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税额"))
            {
                zongzhi = "shuie";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("总金额"))
            {
                zongzhi = "zongjine";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("本次合计"))
            {
                // With 本次合计 chosen, the bounds read benciheji, the value that splits danjuxuhao
                // "0" rows by sign. For example, an upper bound of 0 keeps only zero-or-below rows
                // from that group, since every row on the other side is above zero.
                zongzhi = "benciheji";
            }

            isdayu = false;
            dayufloat = 0;
            // checkdayu turns on the inclusive lower bound. Its text is trimmed and parsed with
            // the current culture's number format, the same format later used for each row's
            // threshold value, so the bound and the column text are read by one rule.
            if (checkdayu.IsChecked == true)
            {
                isdayu = true;
                // An empty txtdayu with checkdayu ticked also fails TryParse, so ticking the box
                // requires a number. No range check follows: a negative bound such as -5 is
                // accepted and compared as it is.
                if (!float.TryParse(txtdayu.Text.Trim(), out dayufloat))
                {
                    MessageBox.Show("大于 格式不正确");
                    // Focus goes to the offending box before returning. No connection has been
                    // opened yet, so this exit costs no database work.
                    txtdayu.Focus();
                    return;
                }
            }
            else
            {
                isdayu = false;
            }

            isxiaoyu = false;
            xiaoyufloat = 0;
            // checkxiaoyu turns on the inclusive upper bound, read the same way as the lower one.
            // The lower bound is checked first, so when both boxes hold bad text only the 大于
            // message appears and txtdayu gets the focus.
            if (checkxiaoyu.IsChecked == true)
            {
                isxiaoyu = true;

                // The two bounds are not compared with each other. With both ticked, every path
                // that adds a row goes through a two-bound test, so 大于 30 with 小于 20 lets no value
                // pass and the list ends up with no rows at all.
                if (!float.TryParse(txtxiaoyu.Text.Trim(), out xiaoyufloat))
                {
                    MessageBox.Show("小于 格式不正确");
                    // Returning here means time1 and time2 are never parsed, so a bad bound is
                    // reported even when a time string would also have failed.
                    txtxiaoyu.Focus();
                    return;
                }
            }
            else
            {
                isxiaoyu = false;
            }

            isbuju = false;
            // isbuju comes from checkbuju and drops rows whose shenhe text is exactly "2", the
            // code the loop labels 拒绝审核. With isZong also true it is tested together with the
            // danjuxuhao "0" condition; otherwise it is tested on its own before the danjuxuhao
            // split.
            if (checkbuju.IsChecked == true)
            {
                isbuju = true;
            }
            else
            {
                isbuju = false;
            }


            // ParseExact with CurrentCulture treats "/" as the culture's date separator and ":" as
            // its time separator, so the text must use those characters. Two-digit month, day,
            // hour and minute are required, and seconds are not accepted. A mismatch throws
            // FormatException here, outside both try blocks, so the exception leaves this method
            // for the caller to handle.
            DateTime dt1 = DateTime.ParseExact(time1, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // dt2 is parsed by the same rule. Nothing here orders the two values, so a dt1 later
            // than dt2 is handed on unchanged, and its effect is decided by
            // MainClass.DateTimeBiJiao.
            DateTime dt2 = DateTime.ParseExact(time2, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CurrentCulture);

            // xuhao is the next XuHao to hand out and rises only when a row is added, so skipped
            // rows leave no gaps. If rows with ids 3, 5 and 8 pass the date test and id 5 fails a
            // bound, id 3 gets XuHao "1" and id 8 gets "2".
            int xuhao = 1;

            // A failed connection or a null tiaojian hitting Equals is shown here; query and
            // reader errors are shown by the inner catch. The list is left with whatever was
            // added before the failure.
            try
            {
                // The using block closes the connection on every way out: a normal end, the return
                // after an unreadable benciheji, and exceptions caught by either catch.
                using (NpgsqlConnection myCon = new NpgsqlConnection(MainClass.connString))
                {
                    // Open runs before the command text is chosen. The connection then stays open
                    // for the whole read loop, including while a modal message box raised inside
                    // the loop is showing.
                    myCon.Open();

                    // strCom becomes one of six distinct texts: no term, exact term or pattern
                    // term, each with or without the jingshouren condition. Each of them selects
                    // every column and sorts by id ascending, which fixes the order in which rows
                    // reach productAlls and so the order of XuHao.
                    string strCom = "";
                    // tiaojian is compared with "" without trimming, so a single space is a real
                    // term. In exact mode it looks for a value equal to one space, and in pattern
                    // mode it matches any value that contains a space.
                    if (tiaojian.Equals(""))
                    {
                        // In a window titled 出库查询, every login sees the rows of all handlers.
                        // Under any other title, only the login whose UserName equals
                        // MainClass.softAdmin does, and everyone else sees only rows whose
                        // jingshouren equals their own UserName. The same three-way choice repeats
                        // in each search mode below.
                        if (Title.Equals("出库查询"))
                        {
                            strCom = "select * from " + MainClass.softChuKuTable + "  ORDER BY id ASC;";
                        }
                        else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        {//管理员
                            // The admin test is an exact, case-sensitive comparison of UserName
                            // with MainClass.softAdmin, so a name that differs only in letter case
                            // takes the handler branch.
                            strCom = "select * from " + MainClass.softChuKuTable + "  ORDER BY id ASC;";
                        }
                        else
                        {//不是管理员
                            // jingshouren must equal the login name exactly, so a row stored with
                            // extra spaces or another spelling of the name does not appear for
                            // that login.
                            strCom = "select * from " + MainClass.softChuKuTable + " where jingshouren=@jingshouren  ORDER BY id ASC;";
                        }
                    }
                    else
                    {
                        // checkJingQue chooses whole-value equality; unticked or indeterminate,
                        // the pattern search is used. In exact mode the term "abc" finds only
                        // values that are exactly abc under the server's normal text comparison,
                        // so case and surrounding spaces matter.
                        if (checkJingQue.IsChecked == true)
                        {
                            if (Title.Equals("出库查询"))
                            {
                                // Only the value is a parameter here. The column part of the
                                // condition comes from lie, so the statements this method can send
                                // are limited to the labels mapped above.
                                strCom = "select * from " + MainClass.softChuKuTable + " where " + lie + " = @tiaojian ORDER BY id ASC;";
                            }
                            else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {//管理员
                                strCom = "select * from " + MainClass.softChuKuTable + " where " + lie + " = @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {//不是管理员
                                // For a handler outside the 出库查询 window, both conditions must
                                // hold: jingshouren equals the login, and the chosen column equals
                                // the term.
                                strCom = "select * from " + MainClass.softChuKuTable + " where jingshouren=@jingshouren and " + lie + " = @tiaojian ORDER BY id ASC;";
                            }
                        }
                        else
                        {
                            if (Title.Equals("出库查询"))
                            {
                                // "~*" is PostgreSQL's case-insensitive POSIX regular-expression
                                // match, so tiaojian is a pattern, not literal text. It matches
                                // anywhere in the value unless anchored with ^ or $, and "."
                                // matches any character: "ab" finds "xABy", and "1.5" also finds
                                // "105". A pattern the server cannot compile raises an error when
                                // the command runs. The inner catch shows that error in a
                                // message, and the list stays empty.
                                strCom = "select * from " + MainClass.softChuKuTable + " where " + lie + " ~* @tiaojian ORDER BY id ASC;";
                            }
                            else if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {//管理员
                                strCom = "select * from " + MainClass.softChuKuTable + " where " + lie + " ~* @tiaojian ORDER BY id ASC;";
                            }
                            else
                            {//不是管理员
                                // These are the same two conditions as in the exact handler case,
                                // in the other order. With AND, the order does not change which
                                // rows come back.
                                strCom = "select * from " + MainClass.softChuKuTable + " where  " + lie + " ~* @tiaojian and jingshouren=@jingshouren ORDER BY id ASC;";
                            }
                        }
                    }

                    // Anything thrown by the command or the reader is caught and shown in a message: a
                    // column name in the chain above missing from the table, a regex error, or a
                    // reader column below that does not exist. Rows added before the throw stay
                    // listed.
                    try
                    {
                        // The command runs on the connection opened above, and its own using block
                        // disposes of it before the connection is closed.
                        using (NpgsqlCommand myCommand = new NpgsqlCommand(strCom, myCon))
                        {
                            // @tiaojian is added exactly when a term was put into the text, since
                            // both use the same tiaojian == "" test. The term goes through
                            // unchanged, so in pattern mode its regular-expression characters keep
                            // their meaning.
                            if (!tiaojian.Equals(""))
                            {
                                myCommand.Parameters.AddWithValue("@tiaojian", tiaojian);
                            }
                            // This test looks only at the login, with the same exact comparison
                            // against MainClass.softAdmin that was used when the text was chosen.
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {//不是管理员
                                // The login name is sent as a parameter value, not written into
                                // the text, so whatever characters it holds are compared with
                                // jingshouren literally.
                                myCommand.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }

                            // Every field below is read by column name through the indexer and
                            // turned into text with ToString, so a database null becomes "" in
                            // every property this method fills.
                            using (NpgsqlDataReader dataReader = myCommand.ExecuteReader())
                            {
                                // Each pass handles one row. continue moves on to the next row,
                                // while return ends the whole method, leaving through the using
                                // blocks that close the reader, the command and the connection.
                                while (dataReader.Read())
                                {
                                    // The row's chukushijian text goes to MainClass.DateTimeBiJiao
                                    // together with dt1 and dt2. A row for which it does not
                                    // return true is skipped before any other test, so such a row
                                    // can never raise the benciheji message.
                                    if (MainClass.DateTimeBiJiao(dataReader["chukushijian"].ToString(), dt1, dt2) == true)
                                    {
                                        // isZong, from checkZong, limits the result to rows whose
                                        // danjuxuhao is "0". Both inner branches require that
                                        // value, and a row with any other danjuxuhao reaches
                                        // neither of them and is not added.
                                        if (isZong == true)
                                        {
                                            // With isbuju as well, a row must have a shenhe other
                                            // than "2" and a danjuxuhao of "0" at the same time;
                                            // failing either drops it silently here.
                                            if (isbuju == true)
                                            {
                                                // Both tests compare text, so a danjuxuhao of "00"
                                                // or " 0" is not "0". Examples: shenhe "1" with
                                                // danjuxuhao "0" passes; shenhe "2" with "0", or
                                                // shenhe "1" with "3", is dropped.
                                                if (!dataReader["shenhe"].ToString().Equals("2") && dataReader["danjuxuhao"].ToString().Equals("0"))
                                                {
                                                    // benci is read only to choose the branch and is not
                                                    // stored. The item's BenCiHeJi is copied from the
                                                    // original text further down.
                                                    float benci = 0;
                                                    // A bad threshold value skips only its own row, but
                                                    // an unreadable benciheji stops the whole read. A
                                                    // null benciheji, read as "", counts as unreadable
                                                    // too.
                                                    if (!float.TryParse(dataReader["benciheji"].ToString().Trim(), out benci))
                                                    {
                                                        // MessageBox.Show is modal, so the reader and
                                                        // connection stay open until the user closes the
                                                        // box. Only then does return run and the using
                                                        // blocks release them.
                                                        MessageBox.Show("本次应付 格式不正确");
                                                        return;
                                                    }
                                                    // Examples: a benciheji of "0", "0.00" or "-12"
                                                    // reads as zero or below and takes this branch,
                                                    // while "0.01" takes the else branch. Only the sign
                                                    // of the parsed float counts, not the text.
                                                    if (benci <= 0)
                                                    {//不欠款
                                                        // With isbutui true, nothing in this branch adds a
                                                        // row, since this if has no else. Only rows with
                                                        // benci above zero, from the else branch below, can
                                                        // then come from this group.
                                                        if (isbutui == false)
                                                        {
                                                            // The four bound cases are tried in order: both,
                                                            // lower only, upper only, neither. The last one
                                                            // tests the remaining combination, so exactly one
                                                            // case applies for any pair of flags.
                                                            if (isdayu == true && isxiaoyu == true)
                                                            {
                                                                float zong1 = 0;
                                                                // zong1 is the value the lower bound is checked
                                                                // against. The text is not trimmed first, but
                                                                // float.TryParse with its default styles accepts
                                                                // leading and trailing white space, so " 12 " still
                                                                // reads as 12.
                                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                                {
                                                                    // An unparsable threshold value, including a
                                                                    // database null read as "", cannot meet the bounds,
                                                                    // so this row is skipped and reading goes on with
                                                                    // the next one.
                                                                    continue;
                                                                }
                                                                float zong2 = 0;
                                                                // zong2 is the value the upper bound is checked
                                                                // against. The default number styles also accept a
                                                                // group separator, so in a culture that groups with
                                                                // commas "1,200" reads as 1200 instead of failing.
                                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                                {
                                                                    continue;
                                                                }
                                                                // Both ends are inclusive. With 大于 10 and 小于 20, the
                                                                // values 10 and 20 pass while 9.99 and 20.01 do not.
                                                                // The comparison is in float, so stored text like
                                                                // "19.9999999" rounds to 20 and passes.
                                                                if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                                {
                                                                    // The item is built completely and added only after
                                                                    // every field is set, so if reading a column throws,
                                                                    // no half-filled item reaches the list.
                                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                                    // xuhao + "" turns the counter into decimal text.
                                                                    // XuHao is only a display count; ID below carries
                                                                    // the table's own id.
                                                                    productAll.XuHao = xuhao + "";

                                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                    // dayinfou is copied as stored, without the label
                                                                    // mapping that shenhe gets just below.
                                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                    // shenhe "1" becomes 已审核 and "2" becomes 拒绝审核.
                                                                    // Anything else, such as "0", an unexpected code or
                                                                    // "" from a null, becomes 未审核. On this checkbuju
                                                                    // path the "2" rows were dropped above, so only 已审核
                                                                    // or 未审核 can result.
                                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll.ShenHe = "已审核";
                                                                    }
                                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll.ShenHe = "未审核";
                                                                    }
                                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                    // BenCiHeJi keeps the raw text rather than the
                                                                    // parsed benci, so "0.00" is shown as "0.00" even
                                                                    // though it was read as zero for the branch choice.
                                                                    productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                    productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                    // IsCheck starts as "N" on each item this method
                                                                    // builds, and productAlls was cleared first, so a
                                                                    // new query never keeps an earlier row's IsCheck
                                                                    // value.
                                                                    productAll.IsCheck = "N";

                                                                    // On every zero-or-below benciheji path, the fields
                                                                    // from bianhao to beizhu are copied from the row;
                                                                    // the above-zero paths set them to "" instead.
                                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                    // ID is the row id as text. Rows arrive in ascending
                                                                    // id order and XuHao is handed out in arrival order,
                                                                    // so within one result both rise together.
                                                                    productAll.ID = dataReader["id"].ToString();
                                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                    // Add and xuhao++ always run as a pair, and xuhao
                                                                    // started at 1 after the list was cleared, so the
                                                                    // last item's XuHao always equals the list's count.
                                                                    productAlls.Add(productAll);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isdayu == true)
                                                            {
                                                                float zong = 0;
                                                                // This case is reached with 大于 ticked and 小于 not.
                                                                // Only zong >= dayufloat is tested, with no upper
                                                                // limit: with 大于 100, a value of 100 is kept and
                                                                // 99.5 is left out.
                                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                                {
                                                                    // A non-numeric or null threshold value skips this
                                                                    // row without a message; later rows are still read.
                                                                    continue;
                                                                }
                                                                // With a lower bound of 0, a value of "0" stays
                                                                // while "-3" is left out. The test runs on the
                                                                // parsed float, so "0.0" and "0" behave alike.
                                                                if (zong >= dayufloat)
                                                                {
                                                                    // Apart from the bound test, this item gets exactly
                                                                    // the fields of the two-bound case above: the header
                                                                    // fields, the full detail fields and the mapped
                                                                    // review label.
                                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                                    productAll.XuHao = xuhao + "";

                                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                    // The review label for this row: "1" gives 已审核, and
                                                                    // any other value gives 未审核, because a "2" was
                                                                    // already filtered out on this checkbuju path.
                                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll.ShenHe = "已审核";
                                                                    }
                                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll.ShenHe = "未审核";
                                                                    }
                                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                    productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                    productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                    productAll.IsCheck = "N";

                                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                                    // ShuLiang is copied as text whatever zongzhi was.
                                                                    // Even when the bound was tested on shuliang, the
                                                                    // list shows the stored text, not the parsed float.
                                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                    productAll.ID = dataReader["id"].ToString();
                                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                    // The item joins the list only now, after the
                                                                    // lower-bound test has passed; xuhao then moves on
                                                                    // for the next accepted row.
                                                                    productAlls.Add(productAll);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isxiaoyu == true)
                                                            {
                                                                float zong = 0;
                                                                // This case is reached with only 小于 ticked. No lower
                                                                // limit applies, so large negative values pass the
                                                                // test below.
                                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                                {
                                                                    // As above: an unparsable value here skips the row
                                                                    // silently.
                                                                    continue;
                                                                }
                                                                // This upper test is inclusive. With 小于 0, the
                                                                // values "0" and "-1" are kept and "0.5" is left
                                                                // out.
                                                                if (zong <= xiaoyufloat)
                                                                {
                                                                    // This item is filled the same way as in the
                                                                    // lower-only case; only the passing condition
                                                                    // differs.
                                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                                    productAll.XuHao = xuhao + "";

                                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                    // shenhe is read again for each comparison, and the
                                                                    // first match wins, so a row with shenhe "1" never
                                                                    // reaches the "2" test.
                                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll.ShenHe = "已审核";
                                                                    }
                                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll.ShenHe = "未审核";
                                                                    }
                                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                    // benciheji here is the same text already parsed as
                                                                    // benci. On this path it is zero or below, and it is
                                                                    // shown unchanged.
                                                                    productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                    productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                    productAll.IsCheck = "N";

                                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                    // DanJuXuHao is always "0" on this path, since the
                                                                    // row had to pass the danjuxuhao test above to get
                                                                    // here.
                                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                    productAll.ID = dataReader["id"].ToString();
                                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                    // On an upper-bound match the item is appended and
                                                                    // the counter advances for the next accepted row.
                                                                    productAlls.Add(productAll);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isdayu == false && isxiaoyu == false)
                                                            {
                                                                // With neither bound set, zongzhi is never parsed,
                                                                // so a non-numeric value in that column cannot drop
                                                                // the row in this case.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                // Every zero-or-below row that arrives here is
                                                                // listed and numbered in arrival order.
                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // The review mapping is the same as above, so on
                                                                // this path the label is 已审核 for shenhe "1" and 未审核
                                                                // otherwise.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // BenCiHeJi shows the stored text of an amount that
                                                                // read as zero or below, for example "0" or "-20".
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                                // ShuLiang, DanJia and the other amounts are copied
                                                                // as stored text; none of them is checked on this
                                                                // path.
                                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // Every row that reaches this point is added. The
                                                                // only conditions are the ones already passed: the
                                                                // date test, shenhe, danjuxuhao, benci at or below
                                                                // zero and isbutui false.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {//欠款
                                                        if (isdayu == true && isxiaoyu == true)
                                                        {
                                                            // Both variables parse the same zongzhi column; an
                                                            // unparsable value skips the row with no message.
                                                            float zong1 = 0;
                                                            // On this path benciheji is above zero and isbutui
                                                            // is not consulted, so the two-bound test alone
                                                            // decides.
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                            {
                                                                continue;
                                                            }
                                                            float zong2 = 0;
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                            {
                                                                continue;
                                                            }
                                                            // Both ends are inclusive, as in the zero-or-below
                                                            // case: with 大于 5 and 小于 5, only a value of exactly
                                                            // 5 passes.
                                                            if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                            {
                                                                // Rows with benciheji above zero are built with
                                                                // header fields only; the detail fields are blanked
                                                                // further down.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // The review mapping is the same as before. The row
                                                                // passed the shenhe filter, so it shows 已审核 or 未审核.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // BenCiHeJi shows the stored above-zero amount, for
                                                                // example "35.5", the value that sent the row down
                                                                // this branch.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                // The detail fields from bianhao to beizhu are set
                                                                // to "" instead of being read. The bound test above
                                                                // still read zongzhi from the row, so a hidden value
                                                                // such as zongjine can still decide whether the row
                                                                // appears.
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
                                                                // danjuxuhao, id, xiangxibeizhu, laizidanju and
                                                                // laizidanjuxuhao are still read on this path, so ID
                                                                // keeps pointing at the table row even though the
                                                                // detail fields are blank.
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                // KuCun is assigned "" only on the above-zero paths;
                                                                // on the others it keeps whatever value the new
                                                                // object was created with.
                                                                productAll.KuCun = "";
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The counter is shared across both sides of the
                                                                // split, so an above-zero row takes the next XuHao
                                                                // in sequence with the zero-or-below rows.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu == true)
                                                        {
                                                            // Lower bound only, inclusive, for a debt row; an
                                                            // unparsable value skips the row silently.
                                                            float zong = 0;
                                                            // The lower bound alone is tested here, on the
                                                            // above-zero side of the checkZong and checkbuju
                                                            // path.
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                            {
                                                                continue;
                                                            }
                                                            // With 本次合计 as the threshold column and 大于 0, this
                                                            // test always passes here: benci already parsed the
                                                            // same text as above zero, and the untrimmed parse
                                                            // succeeds too because white space is allowed.
                                                            if (zong >= dayufloat)
                                                            {
                                                                // The item has the same shape as in the two-bound
                                                                // case on this side: header fields kept, detail
                                                                // fields blank.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // If 本次合计 is the threshold column, this row's
                                                                // benciheji has now been parsed twice, once trimmed
                                                                // for the split and once untrimmed for the bound,
                                                                // and it is shown here as stored.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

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
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                // KuCun is blanked here, in the same way as the
                                                                // detail fields above.
                                                                productAll.KuCun = "";
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isxiaoyu == true)
                                                        {
                                                            // Upper bound only, inclusive, for a debt row; an
                                                            // unparsable value skips the row silently.
                                                            float zong = 0;
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                            {
                                                                continue;
                                                            }
                                                            // With 本次合计 as the threshold and 小于 0, nothing on
                                                            // this above-zero side can pass, so those settings
                                                            // list no rows from this side.
                                                            if (zong <= xiaoyufloat)
                                                            {
                                                                // The item is built only after the upper bound
                                                                // passes, with the header-only shape of the
                                                                // above-zero side.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // The stored benciheji of an above-zero row is
                                                                // shown; it is never zero or negative on this path.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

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
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                // KuCun is set to "" as on the other above-zero
                                                                // items.
                                                                productAll.KuCun = "";
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The item is added and the counter advances, as
                                                                // after every accepted row.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu == false && isxiaoyu == false)
                                                        {
                                                            // With neither bound ticked, every danjuxuhao "0",
                                                            // non-rejected row with benciheji above zero is
                                                            // added here, whatever isbutui says, because isbutui
                                                            // is tested only on the zero-or-below side.
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            // BenCiHeJi is the stored above-zero amount;
                                                            // DanJuBeiZhu and the customer fields are kept as
                                                            // well.
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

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
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            // KuCun is set to "" like every other above-zero
                                                            // item.
                                                            productAll.KuCun = "";
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // This is the last place in the checkZong and
                                                            // checkbuju path that adds an item.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                }
                                            }
                                            else if (dataReader["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                float benci = 0;
                                                // benciheji is read the same way as in the checkbuju
                                                // path. This path also meets rejected rows, so a
                                                // rejected row with an unreadable benciheji stops
                                                // the read here, while with checkbuju ticked it
                                                // would have been dropped first.
                                                if (!float.TryParse(dataReader["benciheji"].ToString().Trim(), out benci))
                                                {
                                                    MessageBox.Show("本次应付 格式不正确");
                                                    // The method ends at once, and rows later in id
                                                    // order are not read at all.
                                                    return;
                                                }
                                                // Zero or below takes the first branch: for example,
                                                // "0" goes here and "12" goes to the else branch.
                                                if (benci <= 0)
                                                {//不欠款
                                                    // With isbutui ticked, no zero-or-below row of this
                                                    // path is added.
                                                    if (isbutui == false)
                                                    {
                                                        // Both bounds read the same column; an unparsable
                                                        // value skips the row silently.
                                                        if (isdayu == true && isxiaoyu == true)
                                                        {
                                                            // This is the two-bound test on the checkZong-only
                                                            // path. The threshold text is parsed as is, without
                                                            // the trim that benciheji gets.
                                                            float zong1 = 0;
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                            {
                                                                continue;
                                                            }
                                                            float zong2 = 0;
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                            {
                                                                continue;
                                                            }
                                                            // An example with 大于 1 and 小于 1.5: a value of "1.2"
                                                            // passes, "1.6" does not, and "1" passes because the
                                                            // lower end is inclusive.
                                                            if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                            {
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // Here shenhe "2" is possible, so all three labels
                                                                // can appear: 已审核, 拒绝审核 and 未审核.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // BenCiHeJi shows the stored amount that read as
                                                                // zero or below.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                // The full detail fields are copied, as on every
                                                                // zero-or-below path.
                                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is added only after passing both bounds.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu == true)
                                                        {
                                                            // Lower bound only, inclusive; an unparsable value
                                                            // skips the row silently.
                                                            float zong = 0;
                                                            // This is the lower bound alone on the
                                                            // checkZong-only path; the value is parsed with the
                                                            // same culture rules as txtdayu.
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                            {
                                                                continue;
                                                            }
                                                            // With 大于 -1, every value of -1 or more passes, so a
                                                            // bound can also admit negative amounts.
                                                            if (zong >= dayufloat)
                                                            {
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // The review label is three-way here; a rejected row
                                                                // shows 拒绝审核 because checkbuju did not remove it.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // The stored amount is shown; on this branch it read
                                                                // as zero or below.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                // The detail fields are copied from the row on this
                                                                // zero-or-below path.
                                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is appended after the lower-bound test.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isxiaoyu == true)
                                                        {
                                                            // Upper bound only, inclusive; an unparsable value
                                                            // skips the row silently.
                                                            float zong = 0;
                                                            // This is the upper bound alone on the
                                                            // checkZong-only path.
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                            {
                                                                continue;
                                                            }
                                                            // With 小于 1000, a value of "999.9" passes and
                                                            // "1000.1" does not; "1000" passes since the end is
                                                            // inclusive.
                                                            if (zong <= xiaoyufloat)
                                                            {
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // There are three possible labels; shenhe "2" gives
                                                                // 拒绝审核 on this path.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // BenCiHeJi is copied from the stored text,
                                                                // unchanged.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                                // The amounts are copied as text; the bound above
                                                                // looked only at the zongzhi column.
                                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is appended after the upper-bound test.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu == false && isxiaoyu == false)
                                                        {
                                                            // With no bound, every zero-or-below row that
                                                            // reaches here is listed, rejected ones included.
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            // The review label mapping can produce 拒绝审核 here.
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            // The stored amount is shown as text.
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

                                                            // The detail fields are copied in full.
                                                            productAll.BianHao = dataReader["bianhao"].ToString();
                                                            productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                            productAll.GuiGe = dataReader["guige"].ToString();
                                                            productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                            productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                            productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                            productAll.DanWei = dataReader["danwei"].ToString();
                                                            productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                            productAll.DanJia = dataReader["danjia"].ToString();
                                                            productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                            productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                            productAll.ShuiE = dataReader["shuie"].ToString();
                                                            productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                            productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                            productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // The row is appended without any bound test.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                }
                                                else
                                                {//欠款
                                                    // This is the above-zero side of the checkZong-only
                                                    // path. isbutui is not consulted, and the
                                                    // header-only item shape is used.
                                                    if (isdayu == true && isxiaoyu == true)
                                                    {
                                                        float zong1 = 0;
                                                        if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                        {
                                                            continue;
                                                        }
                                                        float zong2 = 0;
                                                        if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                        {
                                                            continue;
                                                        }
                                                        // Both bounds are inclusive; with 大于 0 and 小于 100,
                                                        // every value from 0 through 100 passes.
                                                        if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                        {
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            // The label is three-way, since this path keeps
                                                            // rejected rows.
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

                                                            // The detail fields are blanked, as on every
                                                            // above-zero path.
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
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            // KuCun is set to "" as on the other above-zero
                                                            // items.
                                                            productAll.KuCun = "";
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // The row is appended after both bounds pass.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                    else if (isdayu == true)
                                                    {
                                                        // Lower bound only, inclusive; an unparsable value
                                                        // skips the row silently.
                                                        float zong = 0;
                                                        // This is the lower bound alone on the above-zero
                                                        // side without checkbuju.
                                                        if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                        {
                                                            continue;
                                                        }
                                                        // With zongzhi left at shuliang and 大于 50, the test
                                                        // reads shuliang from the row even though ShuLiang
                                                        // itself is shown blank on this item.
                                                        if (zong >= dayufloat)
                                                        {
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            // The review label can be any of the three on this
                                                            // path.
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

                                                            // bianhao and the following detail fields are blank
                                                            // for this above-zero row.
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
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            // KuCun is blank as well.
                                                            productAll.KuCun = "";
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // The row is appended after the lower-bound test.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                    else if (isxiaoyu == true)
                                                    {
                                                        // Upper bound only, inclusive; an unparsable value
                                                        // skips the row silently.
                                                        float zong = 0;
                                                        // This is the upper bound alone on the above-zero
                                                        // side without checkbuju.
                                                        if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                        {
                                                            continue;
                                                        }
                                                        // With 小于 10 and zongjine as the threshold, a row
                                                        // whose stored zongjine is "12" is left out,
                                                        // although zongjine is not shown on the item.
                                                        if (zong <= xiaoyufloat)
                                                        {
                                                            // The item is built with the header-only shape of
                                                            // the above-zero side.
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            // BenCiHeJi shows the stored above-zero amount.
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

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
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            // KuCun is set to "" here.
                                                            productAll.KuCun = "";
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // The row is appended after the upper-bound test.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                    else if (isdayu == false && isxiaoyu == false)
                                                    {
                                                        // With no bound, every above-zero danjuxuhao "0" row
                                                        // of this path is listed.
                                                        ProductAllChuKu productAll = new ProductAllChuKu();

                                                        productAll.XuHao = xuhao + "";

                                                        productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                        productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                        productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                        // The label is three-way; rejected rows are kept on
                                                        // this path.
                                                        if (dataReader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            productAll.ShenHe = "已审核";
                                                        }
                                                        else if (dataReader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            productAll.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            productAll.ShenHe = "未审核";
                                                        }
                                                        productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                        productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                        productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                        productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                        // The stored above-zero amount is shown.
                                                        productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                        productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                        productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                        productAll.IsCheck = "N";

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
                                                        productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                        // KuCun is blank, as on the other above-zero items.
                                                        productAll.KuCun = "";
                                                        productAll.ID = dataReader["id"].ToString();
                                                        productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                        productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                        productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                        // This is the last add of the checkZong-only path.
                                                        productAlls.Add(productAll);
                                                        xuhao++;
                                                    }
                                                }
                                            }
                                        }
                                        else if (isbuju == true)
                                        {
                                            // checkbuju without checkZong: shenhe "2" rows are
                                            // dropped first, and then danjuxuhao decides which
                                            // group of rules applies. Unlike on the checkZong
                                            // paths, rows with other danjuxuhao values are listed
                                            // too.
                                            if (!dataReader["shenhe"].ToString().Equals("2"))
                                            {//未拒绝审核
                                                // danjuxuhao "0" rows go through the benciheji split
                                                // below; every other row goes to the else-if chain
                                                // at the end of this block.
                                                if (dataReader["danjuxuhao"].ToString().Equals("0"))
                                                {
                                                    float benci = 0;
                                                    // An unreadable benciheji ends the read only for
                                                    // danjuxuhao "0" rows, because rows of the other
                                                    // group never have benciheji parsed.
                                                    if (!float.TryParse(dataReader["benciheji"].ToString().Trim(), out benci))
                                                    {
                                                        MessageBox.Show("本次应付 格式不正确");
                                                        return;
                                                    }
                                                    // Example: "-0.5" goes to the zero-or-below branch,
                                                    // and "0.5" to the other.
                                                    if (benci <= 0)
                                                    {//不欠款
                                                        // isbutui applies only here, to danjuxuhao "0" rows
                                                        // at zero or below.
                                                        if (isbutui == false)
                                                        {
                                                            // Both bounds read the same column; an unparsable
                                                            // value skips the row silently.
                                                            if (isdayu == true && isxiaoyu == true)
                                                            {
                                                                // This is the two-bound test for zero-or-below rows
                                                                // on the checkbuju-only path.
                                                                float zong1 = 0;
                                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                                {
                                                                    continue;
                                                                }
                                                                float zong2 = 0;
                                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                                {
                                                                    continue;
                                                                }
                                                                // Both ends are inclusive. With 大于 2 and 小于 2.5, a
                                                                // stored "2.50" reads as 2.5 and passes.
                                                                if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                                {
                                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                                    productAll.XuHao = xuhao + "";

                                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                    // Rejected rows were removed above, so this label is
                                                                    // 已审核 or 未审核.
                                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll.ShenHe = "已审核";
                                                                    }
                                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll.ShenHe = "未审核";
                                                                    }
                                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                    // BenCiHeJi shows the stored amount that read as
                                                                    // zero or below.
                                                                    productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                    productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                    productAll.IsCheck = "N";

                                                                    // The detail fields are copied in full on this
                                                                    // zero-or-below path.
                                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                    productAll.ID = dataReader["id"].ToString();
                                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                    // The row is appended after both bounds pass.
                                                                    productAlls.Add(productAll);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isdayu == true)
                                                            {
                                                                // Lower bound only, inclusive; an unparsable value
                                                                // skips the row silently.
                                                                float zong = 0;
                                                                // This is the lower bound alone for zero-or-below
                                                                // rows on the checkbuju-only path.
                                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                                {
                                                                    continue;
                                                                }
                                                                // With 大于 0.5, a value of "0.5" passes and "0.49"
                                                                // does not.
                                                                if (zong >= dayufloat)
                                                                {
                                                                    // The item gets the full-detail shape of the
                                                                    // zero-or-below side.
                                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                                    productAll.XuHao = xuhao + "";

                                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll.ShenHe = "已审核";
                                                                    }
                                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll.ShenHe = "未审核";
                                                                    }
                                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                    // The stored amount is shown unchanged.
                                                                    productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                    productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                    productAll.IsCheck = "N";

                                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                    productAll.ID = dataReader["id"].ToString();
                                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                    // The row is appended after the lower-bound test.
                                                                    productAlls.Add(productAll);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isxiaoyu == true)
                                                            {
                                                                // Upper bound only, inclusive; an unparsable value
                                                                // skips the row silently.
                                                                float zong = 0;
                                                                // This is the upper bound alone for zero-or-below
                                                                // rows on the checkbuju-only path.
                                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                                {
                                                                    continue;
                                                                }
                                                                // With 小于 -1, only values of -1 or below pass.
                                                                if (zong <= xiaoyufloat)
                                                                {
                                                                    // The item gets the full-detail shape of the
                                                                    // zero-or-below side.
                                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                                    productAll.XuHao = xuhao + "";

                                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                                    {
                                                                        productAll.ShenHe = "已审核";
                                                                    }
                                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                    {
                                                                        productAll.ShenHe = "拒绝审核";
                                                                    }
                                                                    else
                                                                    {
                                                                        productAll.ShenHe = "未审核";
                                                                    }
                                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                    // BenCiHeJi is copied as stored.
                                                                    productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                    productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                    productAll.IsCheck = "N";

                                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                    productAll.ID = dataReader["id"].ToString();
                                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                    // The row is appended after the upper-bound test.
                                                                    productAlls.Add(productAll);
                                                                    xuhao++;
                                                                }
                                                            }
                                                            else if (isdayu == false && isxiaoyu == false)
                                                            {
                                                                // With no bound, each zero-or-below danjuxuhao "0"
                                                                // row that arrives here is listed.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // The label can only be 已审核 or 未审核 on this checkbuju
                                                                // path.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // The stored amount is shown as text.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                // The detail fields are copied in full.
                                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();

                                                                // The row is appended without any bound test.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {//欠款
                                                        // This is the above-zero side on the checkbuju-only
                                                        // path, with no isbutui test.
                                                        if (isdayu == true && isxiaoyu == true)
                                                        {
                                                            float zong1 = 0;
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                            {
                                                                continue;
                                                            }
                                                            float zong2 = 0;
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                            {
                                                                continue;
                                                            }
                                                            // Both bounds are inclusive; with 大于 100 and 小于 200,
                                                            // a value of 150 passes.
                                                            if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                            {
                                                                // The item is built with the header-only shape of
                                                                // the above-zero side.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // The label is 已审核 or 未审核 here, since rejected rows
                                                                // were dropped.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // BenCiHeJi shows the stored above-zero amount.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                // The detail fields are blanked for above-zero rows.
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
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                // KuCun is set to "".
                                                                productAll.KuCun = "";
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is appended after both bounds pass.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu == true)
                                                        {
                                                            // Lower bound only, inclusive; an unparsable value
                                                            // skips the row silently.
                                                            float zong = 0;
                                                            // This is the lower bound alone on the above-zero
                                                            // side with checkbuju.
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                            {
                                                                continue;
                                                            }
                                                            // With 大于 1 and 本次合计 as the threshold, an above-zero
                                                            // row with benciheji "0.5" is left out.
                                                            if (zong >= dayufloat)
                                                            {
                                                                // The item has the header-only shape.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // The stored above-zero amount is shown.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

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
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                // KuCun is blank.
                                                                productAll.KuCun = "";
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is appended after the lower-bound test.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isxiaoyu == true)
                                                        {
                                                            // Upper bound only, inclusive; an unparsable value
                                                            // skips the row silently.
                                                            float zong = 0;
                                                            // This is the upper bound alone on the above-zero
                                                            // side with checkbuju.
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                            {
                                                                continue;
                                                            }
                                                            // With 小于 20, a value of "20" passes and "20.5" does
                                                            // not.
                                                            if (zong <= xiaoyufloat)
                                                            {
                                                                // The item has the header-only shape.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // BenCiHeJi shows the stored amount.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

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
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                // KuCun is blank.
                                                                productAll.KuCun = "";
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is appended after the upper-bound test.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu == false && isxiaoyu == false)
                                                        {
                                                            // With no bound, every above-zero danjuxuhao "0" row
                                                            // that is not rejected is listed.
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            // The stored above-zero amount is shown.
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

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
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            // KuCun is set to "" as on the other above-zero
                                                            // items.
                                                            productAll.KuCun = "";
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // This is the last add for the danjuxuhao "0" group
                                                            // on this path.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                }
                                                else if (isdayu == true && isxiaoyu == true)
                                                {
                                                    // Rows whose danjuxuhao is not "0", including a null
                                                    // one. No debt test and no checkbutui test apply,
                                                    // and benciheji is not parsed, so only the
                                                    // thresholds can drop them. An unparsable zongzhi
                                                    // value skips the row silently.
                                                    float zong1 = 0;
                                                    if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                    {
                                                        continue;
                                                    }
                                                    // This parse reads the same text as the one above,
                                                    // for the upper-bound side of the test.
                                                    float zong2 = 0;
                                                    if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                    {
                                                        continue;
                                                    }
                                                    // With 大于 3 and 小于 3, only a value of exactly 3
                                                    // passes.
                                                    if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                    {
                                                        // These items have their own shape: BenCiHeJi and
                                                        // DanJuBeiZhu are blank and the detail fields are
                                                        // kept, the reverse of the above-zero items, which
                                                        // keep those header fields and blank the details.
                                                        ProductAllChuKu productAll = new ProductAllChuKu();

                                                        productAll.XuHao = xuhao + "";

                                                        productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                        productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                        productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                        // The label is 已审核 or 未审核, since checkbuju removed
                                                        // the "2" rows.
                                                        if (dataReader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            productAll.ShenHe = "已审核";
                                                        }
                                                        else if (dataReader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            productAll.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            productAll.ShenHe = "未审核";
                                                        }

                                                        // IsCheck is set before the customer fields here;
                                                        // each assignment sets its own property, so the
                                                        // order has no effect.
                                                        productAll.IsCheck = "N";

                                                        // The customer, warehouse and handler fields are
                                                        // read from this row's own columns.
                                                        productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                        productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                        productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                        productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                        // With 本次合计 as the threshold column, the bound read
                                                        // the stored benciheji even though BenCiHeJi is
                                                        // blank on this item.
                                                        productAll.BenCiHeJi = "";
                                                        productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                        // DanJuBeiZhu is blank for rows outside the
                                                        // danjuxuhao "0" group.
                                                        productAll.DanJuBeiZhu = "";
                                                        // The detail fields are read from the row, so these
                                                        // items show bianhao, amounts and beizhu.
                                                        productAll.BianHao = dataReader["bianhao"].ToString();
                                                        productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                        productAll.GuiGe = dataReader["guige"].ToString();
                                                        productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                        productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                        productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                        productAll.DanWei = dataReader["danwei"].ToString();
                                                        productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                        productAll.DanJia = dataReader["danjia"].ToString();
                                                        productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                        productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                        productAll.ShuiE = dataReader["shuie"].ToString();
                                                        productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                        productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                        productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                        // DanJuXuHao shows the row's own non-"0" value, or
                                                        // "" for a null.
                                                        productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                        productAll.ID = dataReader["id"].ToString();
                                                        productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                        productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                        productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                        // The row is appended after both bounds pass.
                                                        productAlls.Add(productAll);
                                                        xuhao++;
                                                    }
                                                }
                                                else if (isdayu == true)
                                                {
                                                    // Lower bound only, inclusive; an unparsable value
                                                    // skips the row silently.
                                                    float zong = 0;
                                                    // This is the lower bound alone for rows whose
                                                    // danjuxuhao is not "0", on the checkbuju-only path.
                                                    if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                    {
                                                        continue;
                                                    }
                                                    // With 大于 7, a value of "7" passes and "6.9" does
                                                    // not.
                                                    if (zong >= dayufloat)
                                                    {
                                                        // The item has the same shape as in the two-bound
                                                        // case for this group.
                                                        ProductAllChuKu productAll = new ProductAllChuKu();

                                                        productAll.XuHao = xuhao + "";

                                                        productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                        productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                        productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                        // There are two possible labels here: 已审核 or 未审核.
                                                        if (dataReader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            productAll.ShenHe = "已审核";
                                                        }
                                                        else if (dataReader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            productAll.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            productAll.ShenHe = "未审核";
                                                        }

                                                        productAll.IsCheck = "N";

                                                        productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                        productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                        productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                        productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                        // BenCiHeJi is blank for this group, whatever the
                                                        // stored value.
                                                        productAll.BenCiHeJi = "";
                                                        productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                        productAll.DanJuBeiZhu = "";
                                                        productAll.BianHao = dataReader["bianhao"].ToString();
                                                        productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                        productAll.GuiGe = dataReader["guige"].ToString();
                                                        productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                        productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                        productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                        productAll.DanWei = dataReader["danwei"].ToString();
                                                        productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                        productAll.DanJia = dataReader["danjia"].ToString();
                                                        productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                        productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                        productAll.ShuiE = dataReader["shuie"].ToString();
                                                        productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                        productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                        productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                        // DanJuXuHao shows the row's stored value.
                                                        productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                        productAll.ID = dataReader["id"].ToString();
                                                        productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                        productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                        productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                        // The row is appended after the lower-bound test.
                                                        productAlls.Add(productAll);
                                                        xuhao++;
                                                    }
                                                }
                                                else if (isxiaoyu == true)
                                                {
                                                    // Upper bound only, inclusive; an unparsable value
                                                    // skips the row silently.
                                                    float zong = 0;
                                                    // This is the upper bound alone for rows outside the
                                                    // danjuxuhao "0" group, with checkbuju.
                                                    if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                    {
                                                        continue;
                                                    }
                                                    // With 小于 3.5, a value of "3.5" passes and "4" does
                                                    // not.
                                                    if (zong <= xiaoyufloat)
                                                    {
                                                        // The item has the same shape: blank header amount
                                                        // and remark, full detail.
                                                        ProductAllChuKu productAll = new ProductAllChuKu();

                                                        productAll.XuHao = xuhao + "";

                                                        productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                        productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                        productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                        if (dataReader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            productAll.ShenHe = "已审核";
                                                        }
                                                        else if (dataReader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            productAll.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            productAll.ShenHe = "未审核";
                                                        }

                                                        productAll.IsCheck = "N";

                                                        productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                        productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                        productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                        productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                        // BenCiHeJi is blank, as for the rest of this group.
                                                        productAll.BenCiHeJi = "";
                                                        productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                        productAll.DanJuBeiZhu = "";
                                                        productAll.BianHao = dataReader["bianhao"].ToString();
                                                        productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                        productAll.GuiGe = dataReader["guige"].ToString();
                                                        productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                        productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                        productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                        productAll.DanWei = dataReader["danwei"].ToString();
                                                        productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                        productAll.DanJia = dataReader["danjia"].ToString();
                                                        productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                        productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                        productAll.ShuiE = dataReader["shuie"].ToString();
                                                        productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                        productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                        productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                        // DanJuXuHao is copied as stored.
                                                        productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                        productAll.ID = dataReader["id"].ToString();
                                                        productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                        productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                        productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                        // The row is appended after the upper-bound test.
                                                        productAlls.Add(productAll);
                                                        xuhao++;
                                                    }
                                                }
                                                else if (isdayu == false && isxiaoyu == false)
                                                {
                                                    // With no bound, every non-rejected row whose
                                                    // danjuxuhao is not "0" is listed.
                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                    productAll.XuHao = xuhao + "";

                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                    // The label is 已审核 or 未审核.
                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        productAll.ShenHe = "已审核";
                                                    }
                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        productAll.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        productAll.ShenHe = "未审核";
                                                    }

                                                    productAll.IsCheck = "N";

                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                    // BenCiHeJi and DanJuBeiZhu are blank for this
                                                    // group.
                                                    productAll.BenCiHeJi = "";
                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                    productAll.DanJuBeiZhu = "";
                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                    // DanJuXuHao shows the row's value.
                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                    productAll.ID = dataReader["id"].ToString();
                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                    // This is the last add of the checkbuju-only path.
                                                    productAlls.Add(productAll);
                                                    xuhao++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Neither checkZong nor checkbuju: every row that
                                            // passed the date test is considered, rejected ones
                                            // included, and it is split by danjuxuhao as on the
                                            // checkbuju-only path.
                                            if (dataReader["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                float benci = 0;
                                                // Rejected danjuxuhao "0" rows are parsed here too,
                                                // so a rejected row with an unreadable benciheji
                                                // also ends the read.
                                                if (!float.TryParse(dataReader["benciheji"].ToString().Trim(), out benci))
                                                {
                                                    // The message names only the amount, not the row; no
                                                    // id is shown.
                                                    MessageBox.Show("本次应付 格式不正确");
                                                    return;
                                                }
                                                // A benciheji of "0" goes here and "0.1" to the else
                                                // branch.
                                                if (benci <= 0)
                                                {//不欠款
                                                    // isbutui can drop only the zero-or-below danjuxuhao
                                                    // "0" rows of this path.
                                                    if (isbutui == false)
                                                    {
                                                        // Both bounds read the same column; an unparsable
                                                        // value skips the row silently.
                                                        if (isdayu == true && isxiaoyu == true)
                                                        {
                                                            // This is the two-bound test for zero-or-below rows
                                                            // with no checkZong or checkbuju.
                                                            float zong1 = 0;
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                            {
                                                                continue;
                                                            }
                                                            float zong2 = 0;
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                            {
                                                                continue;
                                                            }
                                                            // Both ends are inclusive; with 大于 8 and 小于 9, the
                                                            // values 8, 8.5 and 9 pass.
                                                            if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                            {
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // All three labels are possible, since no shenhe
                                                                // filter applies on this path.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // BenCiHeJi shows the stored amount that read as
                                                                // zero or below.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                // The detail fields are copied in full.
                                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is appended after both bounds pass.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu == true)
                                                        {
                                                            // Lower bound only, inclusive; an unparsable value
                                                            // skips the row silently.
                                                            float zong = 0;
                                                            // This is the lower bound alone for zero-or-below
                                                            // rows on the unfiltered path.
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                            {
                                                                continue;
                                                            }
                                                            // With 大于 -10, the values -10 and 0 pass and -10.5
                                                            // does not.
                                                            if (zong >= dayufloat)
                                                            {
                                                                // The item gets the full-detail shape.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                // A shenhe of "2" gives 拒绝审核 here.
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // The stored amount is shown.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is appended after the lower-bound test.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isxiaoyu == true)
                                                        {
                                                            // Upper bound only, inclusive; an unparsable value
                                                            // skips the row silently.
                                                            float zong = 0;
                                                            // This is the upper bound alone for zero-or-below
                                                            // rows on the unfiltered path.
                                                            if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                            {
                                                                continue;
                                                            }
                                                            // With 小于 5, a value of "5" passes and "5.01" does
                                                            // not.
                                                            if (zong <= xiaoyufloat)
                                                            {
                                                                // The item gets the full-detail shape.
                                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                                productAll.XuHao = xuhao + "";

                                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                                {
                                                                    productAll.ShenHe = "已审核";
                                                                }
                                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                                {
                                                                    productAll.ShenHe = "拒绝审核";
                                                                }
                                                                else
                                                                {
                                                                    productAll.ShenHe = "未审核";
                                                                }
                                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                                // BenCiHeJi is copied as stored.
                                                                productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                                productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                                productAll.IsCheck = "N";

                                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                                productAll.ID = dataReader["id"].ToString();
                                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                                // The row is appended after the upper-bound test.
                                                                productAlls.Add(productAll);
                                                                xuhao++;
                                                            }
                                                        }
                                                        else if (isdayu == false && isxiaoyu == false)
                                                        {
                                                            // With no bound, each zero-or-below danjuxuhao "0"
                                                            // row that arrives here is listed, whatever its
                                                            // shenhe.
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            // The label is three-way on this path.
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            // The stored amount is shown.
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

                                                            productAll.BianHao = dataReader["bianhao"].ToString();
                                                            productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                            productAll.GuiGe = dataReader["guige"].ToString();
                                                            productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                            productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                            productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                            productAll.DanWei = dataReader["danwei"].ToString();
                                                            productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                            productAll.DanJia = dataReader["danjia"].ToString();
                                                            productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                            productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                            productAll.ShuiE = dataReader["shuie"].ToString();
                                                            productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                            productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                            productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();

                                                            // The row is appended without any bound test.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                }
                                                else
                                                {//欠款
                                                    // This is the above-zero side on the unfiltered
                                                    // path, with no isbutui test.
                                                    if (isdayu == true && isxiaoyu == true)
                                                    {
                                                        float zong1 = 0;
                                                        if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                        {
                                                            continue;
                                                        }
                                                        float zong2 = 0;
                                                        if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                        {
                                                            continue;
                                                        }
                                                        // Both bounds are inclusive; with 大于 1 and 小于 1,
                                                        // only a value of 1 passes.
                                                        if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                        {
                                                            // The item is built with the header-only shape.
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            // All three labels are possible here.
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            // BenCiHeJi shows the stored above-zero amount.
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

                                                            // The detail fields are blanked for the above-zero
                                                            // row.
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
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            // KuCun is set to "".
                                                            productAll.KuCun = "";
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // The row is appended after both bounds pass.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                    else if (isdayu == true)
                                                    {
                                                        // Lower bound only, inclusive; an unparsable value
                                                        // skips the row silently.
                                                        float zong = 0;
                                                        // This is the lower bound alone on the above-zero
                                                        // side of the unfiltered path.
                                                        if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                        {
                                                            continue;
                                                        }
                                                        // With 大于 60, a value of "60" passes and "59" does
                                                        // not.
                                                        if (zong >= dayufloat)
                                                        {
                                                            // The item has the header-only shape.
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            // The stored amount is shown.
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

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
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            // KuCun is blank.
                                                            productAll.KuCun = "";
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // The row is appended after the lower-bound test.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                    else if (isxiaoyu == true)
                                                    {
                                                        // Upper bound only, inclusive; an unparsable value
                                                        // skips the row silently.
                                                        float zong = 0;
                                                        // This is the upper bound alone on the above-zero
                                                        // side of the unfiltered path.
                                                        if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                        {
                                                            continue;
                                                        }
                                                        // With 小于 2, a value of "2" passes and "2.2" does
                                                        // not.
                                                        if (zong <= xiaoyufloat)
                                                        {
                                                            // The item has the header-only shape.
                                                            ProductAllChuKu productAll = new ProductAllChuKu();

                                                            productAll.XuHao = xuhao + "";

                                                            productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                            productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                            productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                            if (dataReader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                productAll.ShenHe = "已审核";
                                                            }
                                                            else if (dataReader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                productAll.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                productAll.ShenHe = "未审核";
                                                            }
                                                            productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                            productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                            productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                            productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                            // The stored amount is shown.
                                                            productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                            productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                            productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                            productAll.IsCheck = "N";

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
                                                            productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                            // KuCun is blank.
                                                            productAll.KuCun = "";
                                                            productAll.ID = dataReader["id"].ToString();
                                                            productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                            productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                            productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                            // The row is appended after the upper-bound test.
                                                            productAlls.Add(productAll);
                                                            xuhao++;
                                                        }
                                                    }
                                                    else if (isdayu == false && isxiaoyu == false)
                                                    {
                                                        // With no bound, every above-zero danjuxuhao "0" row
                                                        // is listed, rejected ones included.
                                                        ProductAllChuKu productAll = new ProductAllChuKu();

                                                        productAll.XuHao = xuhao + "";

                                                        productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                        productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                        productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                        // The label is three-way.
                                                        if (dataReader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            productAll.ShenHe = "已审核";
                                                        }
                                                        else if (dataReader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            productAll.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            productAll.ShenHe = "未审核";
                                                        }
                                                        productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                        productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                        productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                        productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                        // BenCiHeJi shows the stored above-zero amount.
                                                        productAll.BenCiHeJi = dataReader["benciheji"].ToString();
                                                        productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                        productAll.DanJuBeiZhu = dataReader["danjubeizhu"].ToString();

                                                        productAll.IsCheck = "N";

                                                        // The detail fields are blanked.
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
                                                        productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                        // KuCun is set to "".
                                                        productAll.KuCun = "";
                                                        productAll.ID = dataReader["id"].ToString();
                                                        productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                        productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                        productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                        // This is the last add for the danjuxuhao "0" group
                                                        // on the unfiltered path.
                                                        productAlls.Add(productAll);
                                                        xuhao++;
                                                    }
                                                }
                                            }
                                            else if (isdayu == true && isxiaoyu == true)
                                            {
                                                // Rows whose danjuxuhao is not "0", rejected ones
                                                // included. benciheji is not parsed and checkbutui
                                                // does not apply, so only the thresholds can drop
                                                // them, and an unparsable zongzhi value skips the
                                                // row silently.
                                                float zong1 = 0;
                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong1))
                                                {
                                                    continue;
                                                }
                                                // This parse repeats the one above for the upper
                                                // side of the test.
                                                float zong2 = 0;
                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong2))
                                                {
                                                    continue;
                                                }
                                                // With 大于 4 and 小于 6, a value of 5 passes and 6.5
                                                // does not.
                                                if (zong1 >= dayufloat && zong2 <= xiaoyufloat)
                                                {
                                                    // The item keeps the detail fields and blanks
                                                    // BenCiHeJi and DanJuBeiZhu.
                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                    productAll.XuHao = xuhao + "";

                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                    // A rejected row shows 拒绝审核 here, because no filter
                                                    // removed it.
                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        productAll.ShenHe = "已审核";
                                                    }
                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        productAll.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        productAll.ShenHe = "未审核";
                                                    }

                                                    // IsCheck starts as "N" for this group too.
                                                    productAll.IsCheck = "N";

                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                    // BenCiHeJi is blank for rows outside the danjuxuhao
                                                    // "0" group.
                                                    productAll.BenCiHeJi = "";
                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                    // DanJuBeiZhu is blank too.
                                                    productAll.DanJuBeiZhu = "";
                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                    // DanJuXuHao shows the row's own value.
                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                    productAll.ID = dataReader["id"].ToString();
                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                    // The row is appended after both bounds pass.
                                                    productAlls.Add(productAll);
                                                    xuhao++;
                                                }
                                            }
                                            else if (isdayu == true)
                                            {
                                                // Lower bound only, inclusive; an unparsable value
                                                // skips the row silently.
                                                float zong = 0;
                                                // This is the lower bound alone for rows outside the
                                                // danjuxuhao "0" group, with no filters.
                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                {
                                                    continue;
                                                }
                                                // With 大于 12, a value of "12" passes and "11.9" does
                                                // not.
                                                if (zong >= dayufloat)
                                                {
                                                    // The item has the same shape as the two-bound case
                                                    // for this group.
                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                    productAll.XuHao = xuhao + "";

                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                    // The label is three-way.
                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        productAll.ShenHe = "已审核";
                                                    }
                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        productAll.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        productAll.ShenHe = "未审核";
                                                    }

                                                    productAll.IsCheck = "N";

                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                    // BenCiHeJi is blank.
                                                    productAll.BenCiHeJi = "";
                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                    productAll.DanJuBeiZhu = "";
                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                    // DanJuXuHao is copied as stored.
                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                    productAll.ID = dataReader["id"].ToString();
                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                    // The row is appended after the lower-bound test.
                                                    productAlls.Add(productAll);
                                                    xuhao++;
                                                }
                                            }
                                            else if (isxiaoyu == true)
                                            {
                                                // Upper bound only, inclusive; an unparsable value
                                                // skips the row silently.
                                                float zong = 0;
                                                // This is the upper bound alone for rows outside the
                                                // danjuxuhao "0" group, with no filters.
                                                if (!float.TryParse(dataReader[zongzhi].ToString(), out zong))
                                                {
                                                    continue;
                                                }
                                                // With 小于 0.5, a value of "0.5" passes and "0.6"
                                                // does not.
                                                if (zong <= xiaoyufloat)
                                                {
                                                    // The item has the same shape as above.
                                                    ProductAllChuKu productAll = new ProductAllChuKu();

                                                    productAll.XuHao = xuhao + "";

                                                    productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                    productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                    productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                    // The label is three-way.
                                                    if (dataReader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        productAll.ShenHe = "已审核";
                                                    }
                                                    else if (dataReader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        productAll.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        productAll.ShenHe = "未审核";
                                                    }

                                                    productAll.IsCheck = "N";

                                                    productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                    productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                    productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                    productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                    // BenCiHeJi is blank.
                                                    productAll.BenCiHeJi = "";
                                                    productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                    productAll.DanJuBeiZhu = "";
                                                    productAll.BianHao = dataReader["bianhao"].ToString();
                                                    productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                    productAll.GuiGe = dataReader["guige"].ToString();
                                                    productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                    productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                    productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                    productAll.DanWei = dataReader["danwei"].ToString();
                                                    productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                    productAll.DanJia = dataReader["danjia"].ToString();
                                                    productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                    productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                    productAll.ShuiE = dataReader["shuie"].ToString();
                                                    productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                    productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                    productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                    // DanJuXuHao is copied as stored.
                                                    productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                    productAll.ID = dataReader["id"].ToString();
                                                    productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                    productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                    productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                    // The row is appended after the upper-bound test.
                                                    productAlls.Add(productAll);
                                                    xuhao++;
                                                }
                                            }
                                            else if (isdayu == false && isxiaoyu == false)
                                            {
                                                // With no bound and no filters, every row whose
                                                // danjuxuhao is not "0" is listed.
                                                ProductAllChuKu productAll = new ProductAllChuKu();

                                                productAll.XuHao = xuhao + "";

                                                productAll.ChuKuShiJian = dataReader["chukushijian"].ToString();
                                                productAll.DanJuBianHao = dataReader["danjubianhao"].ToString();
                                                productAll.DaYinFou = dataReader["dayinfou"].ToString();
                                                // The label is three-way.
                                                if (dataReader["shenhe"].ToString().Equals("1"))
                                                {
                                                    productAll.ShenHe = "已审核";
                                                }
                                                else if (dataReader["shenhe"].ToString().Equals("2"))
                                                {
                                                    productAll.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    productAll.ShenHe = "未审核";
                                                }

                                                productAll.IsCheck = "N";

                                                productAll.KeHuMingCheng = dataReader["kehumingcheng"].ToString();
                                                productAll.KeHuDianHua = dataReader["kehudianhua"].ToString();
                                                productAll.CangKuMingCheng = dataReader["cangkumingcheng"].ToString();
                                                productAll.JingShouRen = dataReader["jingshouren"].ToString();
                                                // BenCiHeJi is blank for this group.
                                                productAll.BenCiHeJi = "";
                                                productAll.ZhiFuFangShi = dataReader["zhifufangshi"].ToString();
                                                productAll.DanJuBeiZhu = "";
                                                productAll.BianHao = dataReader["bianhao"].ToString();
                                                productAll.ShangPinMingCheng = dataReader["shangpinmingcheng"].ToString();
                                                productAll.GuiGe = dataReader["guige"].ToString();
                                                productAll.XingZhi = dataReader["xingzhi"].ToString();
                                                productAll.ShangPinLeiBie = dataReader["shangpinleibie"].ToString();
                                                productAll.TiaoXingMa = dataReader["tiaoxingma"].ToString();
                                                productAll.DanWei = dataReader["danwei"].ToString();
                                                productAll.ShuLiang = dataReader["shuliang"].ToString();
                                                productAll.DanJia = dataReader["danjia"].ToString();
                                                productAll.ShuiLv = dataReader["shuilv"].ToString();
                                                productAll.HanShuiJia = dataReader["hanshuijia"].ToString();
                                                productAll.ShuiE = dataReader["shuie"].ToString();
                                                productAll.ZongJinE = dataReader["zongjine"].ToString();
                                                productAll.ChuKuDanJia = dataReader["chukudanjia"].ToString();
                                                productAll.BeiZhu = dataReader["beizhu"].ToString();
                                                // DanJuXuHao shows the row's value.
                                                productAll.DanJuXuHao = dataReader["danjuxuhao"].ToString();
                                                productAll.ID = dataReader["id"].ToString();
                                                productAll.XiangXiBeiZhu = dataReader["xiangxibeizhu"].ToString();
                                                productAll.LaiZiDanJu = dataReader["laizidanju"].ToString();
                                                productAll.LaiZiDanJuXuHao = dataReader["laizidanjuxuhao"].ToString();
                                                // This is the last add in the method.
                                                productAlls.Add(productAll);
                                                xuhao++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message shows the exception text with no prefix, unlike the outer
                        // catch. Afterwards the outer using closes the connection and the method
                        // ends without another message.
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // The 数据库连接失败： prefix is shown for anything thrown outside the inner try. That
                // includes failures while choosing the command text, not only a failed Open.
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }
        }
    }
}
