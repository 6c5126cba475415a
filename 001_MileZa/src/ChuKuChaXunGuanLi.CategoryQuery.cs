/*
 * Fills productAlls with outbound records from the table named by MainClass.softChuKuTable,
 * keeping only rows whose shangpinleibie equals one of the given category names and that pass the
 * filters set on the window's controls. readRuKuTree reads the controls first: checkbutui drops
 * rows whose danjuxuhao is "0", checkbuju drops rows whose shenhe is "2", and checkdayu and
 * checkxiaoyu set inclusive bounds on the column picked in comboBoxTiaoJianXiang. It then opens
 * one connection, picks a query from the window Title and the logged-in user, and reads the rows
 * in id order. Each kept row becomes a ProductAllChuKu numbered from 1, and errors are shown in a
 * message box rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Npgsql;
using NPOI.XSSF.UserModel;

namespace MileZa  
{
    public partial class ChuKuChaXunGuanLi : Window
    {
        /// <summary>
        /// Takes the category names to keep, matched by exact, case-sensitive string equality
        /// against shangpinleibie. An empty list leaves productAlls empty after the query runs. A
        /// null list throws inside the inner try, so the user sees the 查询失败 message. A name listed
        /// twice makes a matching row pass through the filters twice, so that row can be added
        /// twice with two different XuHao numbers. Nothing is returned; the result is whatever
        /// productAlls holds when the method ends.
        /// </summary>
        public void readRuKuTree(List<string> leibie)
        {
            // The list is cleared before the bound boxes are checked, so when a bound is rejected
            // and the method returns early, productAlls is left empty rather than holding the
            // result of the previous call.
            productAlls.Clear(); //每次读取都应该清除之前的内容
            // IsChecked is a nullable bool, so comparing it with true treats both an unchecked and
            // an indeterminate checkbutui as false. When this flag is set, rows whose danjuxuhao
            // reads as the exact text "0" are left out. A NULL danjuxuhao reads as "" and is kept.
            bool checkDanJuBeiZhu = false;
            if (checkbutui.IsChecked == true) checkDanJuBeiZhu = true;
            else checkDanJuBeiZhu = false;
            // Picks the column that the numeric bounds test. The combo text is compared exactly
            // with the seven captions, so any other text, including an empty box or a caption with
            // extra spaces, keeps the default shuliang. The column is read only for rows that
            // reach a bound test, so when neither bound is checked the chosen name never affects
            // the result.
            string comboxTiaoJian = "shuliang";
            // Each caption maps to one column name. Of the seven, benciheji is the only one whose
            // value is never copied into the built object, because BenCiHeJi is always set to
            // empty text further down.
            if (comboBoxTiaoJianXiang.Text.Equals("出库数量")) comboxTiaoJian = "shuliang";
            else if (comboBoxTiaoJianXiang.Text.Equals("单价")) comboxTiaoJian = "danjia";
            else if (comboBoxTiaoJianXiang.Text.Equals("税率")) comboxTiaoJian = "shuilv";
            else if (comboBoxTiaoJianXiang.Text.Equals("含税价")) comboxTiaoJian = "hanshuijia";
            else if (comboBoxTiaoJianXiang.Text.Equals("税额")) comboxTiaoJian = "shuie";
            else if (comboBoxTiaoJianXiang.Text.Equals("总金额")) comboxTiaoJian = "zongjine";
            else if (comboBoxTiaoJianXiang.Text.Equals("本次合计")) comboxTiaoJian = "benciheji";
            // largerValue is the inclusive lower bound. It is read only when checkdayu is checked,
            // and it stays 0 and unused otherwise. Invalid text shows a message, moves focus back
            // to txtdayu and ends the method before any database work. Leading and trailing spaces
            // are trimmed first, so " 10 " is accepted as 10.
            bool isLargeThan = false; float largerValue=0;
            if (checkdayu.IsChecked == true)
            {
                isLargeThan = true;
                // float.TryParse uses the current culture here, and it does the same when column
                // values are parsed below. The typed number must therefore follow the machine's
                // number format; in a culture with a comma as the decimal mark, text such as "1.5"
                // may be rejected or read as a different number.
                if (!float.TryParse(txtdayu.Text.Trim(), out largerValue))
                {
                    MessageBox.Show("大于 格式不正确");
                    txtdayu.Focus();
                    return;
                }
            }
            else isLargeThan = false;
            // lessValue is the inclusive upper bound from txtxiaoyu. It is checked after the lower
            // bound, so when both boxes hold bad text only the 大于 message appears. Nothing
            // compares the two bounds: with 30 as the lower bound and 20 as the upper, both
            // checked, no row can pass and productAlls ends empty.
            bool isLessThan = false; float lessValue =0;
            if (checkxiaoyu.IsChecked == true)
            {
                isLessThan = true;
                if (!float.TryParse(txtxiaoyu.Text.Trim(), out lessValue))
                {
                    MessageBox.Show("小于 格式不正确");
                    txtxiaoyu.Focus();
                    return;
                }
            }
            else isLessThan = false;
            // When isBuju is set, rows whose shenhe reads as "2" are dropped. This test runs
            // before the danjuxuhao test, so when checkbutui is also checked a row must pass both
            // tests before any bound is looked at.
            bool isBuju=false;//是否补储(不显示审核为 2 的记录)
            if (checkbuju.IsChecked == true) isBuju = true;
            else isBuju = false;
            // tempi is the next display number. It starts at 1 and grows only right after an
            // object is added, so the XuHao values in productAlls run 1, 2, 3 with no gaps, in the
            // order the rows are added: by ascending id, and once per copy for a category listed
            // more than once.
            int tempi = 1;
            try
            {
                // The using blocks close the reader and connection on every exit, including
                // exceptions thrown inside the read loop.
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    // Open runs inside the outer try, so a server that can't be reached or a bad
                    // MainClass.connString ends in the 数据库连接失败 message. Anything else thrown
                    // before the inner try is reported under that same message, such as a null
                    // MainClass.dengLu or UserName while the query is being chosen.
                    conn.Open();
                    // The default query takes every row of the table, lowest id first. The table
                    // name is joined into the SQL text, so MainClass.softChuKuTable must hold a
                    // valid table identifier; only the user name below is sent as a parameter. The
                    // ORDER BY fixes the order in which XuHao numbers are given out.
                    string selectSql = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";
                    // Which rows are visible depends on the window. Under the title 出库查询 every
                    // user sees all rows. Under any other title, a user whose UserName equals
                    // MainClass.softAdmin by ordinal comparison also sees all rows, and any other
                    // user sees only the rows whose jingshouren equals their user name.
                    if (this.Title.Equals("出库查询"))
                    {
                        // This is the same text as the default, so under this title the query is
                        // never narrowed by user, whoever is logged in.
                        selectSql = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";
                    }else if (!MainClass.dengLu.UserName .Equals(  MainClass.softAdmin))
                    {
                        // The user filter is an exact equality test in SQL against the login name.
                        // A jingshouren stored in any other form does not match, and those rows
                        // never reach the in-memory filters.
                        selectSql = "SELECT * FROM " + MainClass.softChuKuTable + " where jingshouren=@jingshouren ORDER BY id ASC;";
                    }
                    
                    // Any exception while querying or reading ends the method with a message,
                    // and productAlls keeps the rows added before the failure. A missing column
                    // name throws here too, on the first row that reads it.
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(selectSql, conn))
                        {
                            // This condition repeats the one that chose the filtered query, so the
                            // parameter is added exactly when the SQL text contains @jingshouren.
                            // If one test is changed without the other, the SQL text and the
                            // parameter list no longer agree.
                            if (!this.Title.Equals("出库查询") && !MainClass.dengLu.UserName .Equals(  MainClass.softAdmin))
                            cmd.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            // Rows are read one at a time while the connection stays open. Each
                            // row is turned into an object before the next Read, and every column
                            // is looked up by name on the current row.
                            using (NpgsqlDataReader dataRead = cmd.ExecuteReader())
                            {
                                // Every row the query returns is fetched, whatever the categories.
                                // The category, flag and bound filters all run here in memory, so
                                // the time taken grows with the whole table, or with the user's
                                // share of it, not with the number of matches.
                                while (dataRead.Read())
                                {
                                    // Each row is compared against every listed category, and
                                    // nothing leaves this loop after a match. Every continue below
                                    // targets this loop, not the row loop. It moves on to the next
                                    // category for the same row, and that row then fails the
                                    // equality test unless the list repeats the same category.
                                    for (int i = 0; i < leibie.Count; i++)
                                    {
                                        // shangpinleibie is compared as text. A NULL reads as ""
                                        // and so matches only an empty category name in the list.
                                        if (dataRead["shangpinleibie"].ToString().Equals(leibie[i]))
                                        {
                                            // Four branches follow from the two flags, one for
                                            // each combination of checkbutui and checkbuju. Each
                                            // branch then makes the same bound dispatch and builds
                                            // the same object, which gives sixteen places that
                                            // build objects. A change to the copied fields, the
                                            // status text or the bound rules must be made in all
                                            // sixteen to keep the branches consistent.
                                            if (checkDanJuBeiZhu)
                                            {
                                                // First branch, with checkbutui and checkbuju both
                                                // set. A row must pass the shenhe test and then the
                                                // danjuxuhao test before any bound is checked.
                                                if (isBuju)//补充
                                                {
                                                    // shenhe is compared as text. A NULL reads as "",
                                                    // which is not "2", so such a row is kept and later
                                                    // shows 未审核.
                                                    if (!dataRead["shenhe"].ToString().Equals("2"))
                                                    {
                                                        // Only the exact text "0" is dropped here. A NULL
                                                        // danjuxuhao reads as "" and passes, as does any
                                                        // value whose text form differs from "0".
                                                        if (!dataRead["danjuxuhao"].ToString().Equals("0"))
                                                        {
                                                            // The bound case is chosen in a fixed order: both
                                                            // bounds, lower only, upper only, none. For each row
                                                            // exactly one case runs, because the last test is
                                                            // true whenever the first three are false.
                                                            if (isLargeThan && isLessThan)
                                                            {
                                                                float temp;
                                                                // A value that does not parse skips this row, and
                                                                // that includes NULL, which reads as "". The row is
                                                                // not added, later rows are still examined, and no
                                                                // message is shown.
                                                                // Every parse in the range cases below follows this
                                                                // rule. The column value is turned into text and
                                                                // parsed back under the same culture, so a text
                                                                // column must hold numbers in the machine's format.
                                                                if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                                {
                                                                    continue;
                                                                }
                                                                // temp2 parses the same column text as temp, so the
                                                                // two always hold the same number, and this check
                                                                // cannot fail once the first one has succeeded. The
                                                                // condition below therefore keeps a row when
                                                                // largerValue <= value <= lessValue.
                                                                float temp2;
                                                                if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp2))
                                                                {
                                                                    continue;
                                                                }
                                                                // Worked case: with danjia chosen and bounds 5 and
                                                                // 8, a row whose danjia reads 6.5 is added. A row
                                                                // reading 8 is also added, since both ends are
                                                                // inclusive, and one reading 8.01 is not. The test
                                                                // runs on floats, which keep about seven significant
                                                                // digits, so longer values are rounded before they
                                                                // are compared.
                                                                if (temp >= largerValue && temp2 <= lessValue)
                                                                {
                                                                    // Every value is copied as the reader's text form of
                                                                    // the column. Numbers therefore appear as ToString
                                                                    // under the current culture, and NULL columns become
                                                                    // empty strings.
                                                                    ProductAllChuKu p = new ProductAllChuKu();
                                                                    // XuHao holds the running count, not the row's
                                                                    // database key; the key is stored in ID further
                                                                    // down.
                                                                    p.XuHao = tempi.ToString();
                                                                    // chukushijian goes through ToString, so if the
                                                                    // column holds a date or time value it appears in
                                                                    // the current culture's format.
                                                                    p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                    p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                    // dayinfou is copied as stored, with no mapping to
                                                                    // display text, unlike shenhe just below.
                                                                    p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                    // Status text: "1" shows 已审核, "2" shows 拒绝审核, and
                                                                    // anything else, NULL included, shows 未审核. On this
                                                                    // path rows with shenhe "2" were already dropped, so
                                                                    // 拒绝审核 can appear only on the paths where checkbuju
                                                                    // is clear.
                                                                    if (dataRead["shenhe"].ToString().Equals("1"))
                                                                        p.ShenHe = "已审核";
                                                                    else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                        p.ShenHe = "拒绝审核";
                                                                    else 
                                                                        p.ShenHe = "未审核";
                                                                    // Every new object starts with IsCheck set to "N";
                                                                    // nothing in this method sets it to anything else.
                                                                    p.IsCheck = "N";
                                                                    p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                    p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                    p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                    p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                    // BenCiHeJi and DanJuBeiZhu are not read from the
                                                                    // row. They are always empty, even when benciheji is
                                                                    // the column chosen for the bound test.
                                                                    p.BenCiHeJi = "";
                                                                    p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                    p.DanJuBeiZhu = "";
                                                                    p.BianHao = dataRead["bianhao"].ToString();
                                                                    p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                    p.GuiGe = dataRead["guige"].ToString();
                                                                    p.XingZhi = dataRead["xingzhi"].ToString();
                                                                    p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                    p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                    p.DanWei = dataRead["danwei"].ToString();

                                                                    // All six amounts are copied as text, whichever of
                                                                    // them the bound test used. The object keeps the
                                                                    // column text, not the parsed float, so it shows the
                                                                    // database value without float rounding.
                                                                    p.ShuLiang = dataRead["shuliang"].ToString();
                                                                    p.DanJia = dataRead["danjia"].ToString();
                                                                    p.ShuiLv = dataRead["shuilv"].ToString();
                                                                    p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                    p.ShuiE = dataRead["shuie"].ToString();
                                                                    p.ZongJinE = dataRead["zongjine"].ToString();

                                                                    // chukudanjia is not among the seven combo captions,
                                                                    // so no bound ever tests it; it is only copied for
                                                                    // display.
                                                                    p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                    p.BeiZhu = dataRead["beizhu"].ToString();
                                                                    p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                    // ID holds the database key that links this object
                                                                    // to its table row; XuHao above is only a position
                                                                    // in the list.
                                                                    p.ID = dataRead["id"].ToString();
                                                                    // laizidanju and laizidanjuxuhao are copied for the
                                                                    // caller and are not used by any test in this
                                                                    // method.
                                                                    p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                    p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                    p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                    // The object is added only after all its fields are
                                                                    // set. An exception while reading one of this row's
                                                                    // columns therefore leaves the row out, while rows
                                                                    // added earlier stay in the list.
                                                                    productAlls.Add(p);
                                                                    // tempi changes only here and in the fifteen
                                                                    // matching places below, each one right after an
                                                                    // Add. This keeps every XuHao equal to the object's
                                                                    // one-based position in the list built by this call.
                                                                    tempi++;
                                                                }
                                                            }
                                                            else if (isLargeThan)
                                                            {
                                                                // Lower bound only: the row is kept when its value
                                                                // is at least largerValue, with no upper limit.
                                                                // txtxiaoyu is not read, even when it holds text,
                                                                // because checkxiaoyu is clear.
                                                                float temp;
                                                                if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                                {
                                                                    continue;
                                                                }
                                                                // With largerValue 100 and zongjine chosen, rows
                                                                // reading 100 and 250 are added and one reading 99.9
                                                                // is not. A negative bound such as -1 lets every
                                                                // numeric value from -1 upward through.
                                                                if (temp >= largerValue)
                                                                {
                                                                    ProductAllChuKu p = new ProductAllChuKu();
                                                                    p.XuHao = tempi.ToString();
                                                                    p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                    p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                    p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                    if (dataRead["shenhe"].ToString().Equals("1"))
                                                                        p.ShenHe = "已审核";
                                                                    else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                        p.ShenHe = "拒绝审核";
                                                                    else
                                                                        p.ShenHe = "未审核";
                                                                    p.IsCheck = "N";
                                                                    p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                    p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                    p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                    p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                    p.BenCiHeJi = "";
                                                                    p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                    p.DanJuBeiZhu = "";
                                                                    p.BianHao = dataRead["bianhao"].ToString();
                                                                    p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                    p.GuiGe = dataRead["guige"].ToString();
                                                                    p.XingZhi = dataRead["xingzhi"].ToString();
                                                                    p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                    p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                    p.DanWei = dataRead["danwei"].ToString();

                                                                    p.ShuLiang = dataRead["shuliang"].ToString();
                                                                    p.DanJia = dataRead["danjia"].ToString();
                                                                    p.ShuiLv = dataRead["shuilv"].ToString();
                                                                    p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                    p.ShuiE = dataRead["shuie"].ToString();
                                                                    p.ZongJinE = dataRead["zongjine"].ToString();

                                                                    p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                    p.BeiZhu = dataRead["beizhu"].ToString();
                                                                    p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                    p.ID = dataRead["id"].ToString();
                                                                    p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                    p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                    p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(p);
                                                                    tempi++;
                                                                }
                                                            }
                                                            else if (isLessThan)
                                                            {
                                                                // Upper bound only. The value must still parse as a
                                                                // float, so a row with a NULL in the chosen column
                                                                // is dropped, even though only an upper limit was
                                                                // asked for.
                                                                float temp;
                                                                if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                                {
                                                                    continue;
                                                                }
                                                                // With lessValue 0, only zero and negative values
                                                                // pass. For shuliang this keeps the rows whose
                                                                // quantity is not positive.
                                                                if (temp <= lessValue)
                                                                {
                                                                    ProductAllChuKu p = new ProductAllChuKu();
                                                                    p.XuHao = tempi.ToString();
                                                                    p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                    p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                    p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                    if (dataRead["shenhe"].ToString().Equals("1"))
                                                                        p.ShenHe = "已审核";
                                                                    else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                        p.ShenHe = "拒绝审核";
                                                                    else
                                                                        p.ShenHe = "未审核";
                                                                    p.IsCheck = "N";
                                                                    p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                    p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                    p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                    p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                    p.BenCiHeJi = "";
                                                                    p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                    p.DanJuBeiZhu = "";
                                                                    p.BianHao = dataRead["bianhao"].ToString();
                                                                    p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                    p.GuiGe = dataRead["guige"].ToString();
                                                                    p.XingZhi = dataRead["xingzhi"].ToString();
                                                                    p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                    p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                    p.DanWei = dataRead["danwei"].ToString();

                                                                    p.ShuLiang = dataRead["shuliang"].ToString();
                                                                    p.DanJia = dataRead["danjia"].ToString();
                                                                    p.ShuiLv = dataRead["shuilv"].ToString();
                                                                    p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                    p.ShuiE = dataRead["shuie"].ToString();
                                                                    p.ZongJinE = dataRead["zongjine"].ToString();

                                                                    p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                    p.BeiZhu = dataRead["beizhu"].ToString();
                                                                    p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                    p.ID = dataRead["id"].ToString();
                                                                    p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                    p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                    p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                    productAlls.Add(p);
                                                                    tempi++;
                                                                }
                                                            }else if (!isLargeThan && !isLessThan)
                                                            {
                                                                // No bound is checked, so the row is added without
                                                                // reading comboxTiaoJian. A NULL or non-numeric
                                                                // value in the chosen column does not drop the row
                                                                // here, unlike in the three bounded cases.
                                                                ProductAllChuKu p = new ProductAllChuKu();
                                                                p.XuHao = tempi.ToString();
                                                                p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                if (dataRead["shenhe"].ToString().Equals("1"))
                                                                    p.ShenHe = "已审核";
                                                                else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                    p.ShenHe = "拒绝审核";
                                                                else
                                                                    p.ShenHe = "未审核";
                                                                p.IsCheck = "N";
                                                                p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                p.BenCiHeJi = "";
                                                                p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                p.DanJuBeiZhu = "";
                                                                p.BianHao = dataRead["bianhao"].ToString();
                                                                p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                p.GuiGe = dataRead["guige"].ToString();
                                                                p.XingZhi = dataRead["xingzhi"].ToString();
                                                                p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                p.DanWei = dataRead["danwei"].ToString();

                                                                p.ShuLiang = dataRead["shuliang"].ToString();
                                                                p.DanJia = dataRead["danjia"].ToString();
                                                                p.ShuiLv = dataRead["shuilv"].ToString();
                                                                p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                p.ShuiE = dataRead["shuie"].ToString();
                                                                p.ZongJinE = dataRead["zongjine"].ToString();

                                                                p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                p.BeiZhu = dataRead["beizhu"].ToString();
                                                                p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                p.ID = dataRead["id"].ToString();
                                                                p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                productAlls.Add(p);
                                                                tempi++;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {//不补充
                                                    // Second branch, with checkbutui set and checkbuju
                                                    // clear. shenhe is not tested, so rows marked "2"
                                                    // stay and show 拒绝审核; only rows with danjuxuhao "0"
                                                    // are dropped before the bound tests.
                                                    if (!dataRead["danjuxuhao"].ToString().Equals("0"))
                                                    {
                                                        // The bound dispatch is the same as in the first
                                                        // branch; only the row tests before it differ.
                                                        if (isLargeThan && isLessThan)
                                                        {
                                                            float temp;
                                                            // An unparsable value skips this row here as well,
                                                            // and later rows are still read.
                                                            if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                            {
                                                                continue;
                                                            }
                                                            // As in the first branch, temp2 reads the same
                                                            // column again and gets the same number as temp.
                                                            float temp2;
                                                            if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp2))
                                                            {
                                                                continue;
                                                            }
                                                            // With both bounds set to 1, only values that parse
                                                            // to exactly 1 pass, so equal bounds select a single
                                                            // value.
                                                            if (temp >= largerValue && temp2 <= lessValue)
                                                            {
                                                                ProductAllChuKu p = new ProductAllChuKu();
                                                                p.XuHao = tempi.ToString();
                                                                p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                // All three status texts can occur here, because no
                                                                // shenhe filter ran on this path.
                                                                if (dataRead["shenhe"].ToString().Equals("1"))
                                                                    p.ShenHe = "已审核";
                                                                else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                    p.ShenHe = "拒绝审核";
                                                                else
                                                                    p.ShenHe = "未审核";
                                                                p.IsCheck = "N";
                                                                p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                p.BenCiHeJi = "";
                                                                p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                p.DanJuBeiZhu = "";
                                                                p.BianHao = dataRead["bianhao"].ToString();
                                                                p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                p.GuiGe = dataRead["guige"].ToString();
                                                                p.XingZhi = dataRead["xingzhi"].ToString();
                                                                p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                p.DanWei = dataRead["danwei"].ToString();

                                                                p.ShuLiang = dataRead["shuliang"].ToString();
                                                                p.DanJia = dataRead["danjia"].ToString();
                                                                p.ShuiLv = dataRead["shuilv"].ToString();
                                                                p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                p.ShuiE = dataRead["shuie"].ToString();
                                                                p.ZongJinE = dataRead["zongjine"].ToString();

                                                                p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                p.BeiZhu = dataRead["beizhu"].ToString();
                                                                p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                p.ID = dataRead["id"].ToString();
                                                                p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                productAlls.Add(p);
                                                                tempi++;
                                                            }
                                                        }
                                                        else if (isLargeThan)
                                                        {
                                                            float temp;
                                                            if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                            {
                                                                continue;
                                                            }
                                                            // On this path, a lower bound of 0 keeps every
                                                            // non-negative value and drops negative ones,
                                                            // whatever the row's shenhe.
                                                            if (temp >= largerValue)
                                                            {
                                                                ProductAllChuKu p = new ProductAllChuKu();
                                                                p.XuHao = tempi.ToString();
                                                                p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                if (dataRead["shenhe"].ToString().Equals("1"))
                                                                    p.ShenHe = "已审核";
                                                                else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                    p.ShenHe = "拒绝审核";
                                                                else
                                                                    p.ShenHe = "未审核";
                                                                p.IsCheck = "N";
                                                                p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                p.BenCiHeJi = "";
                                                                p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                p.DanJuBeiZhu = "";
                                                                p.BianHao = dataRead["bianhao"].ToString();
                                                                p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                p.GuiGe = dataRead["guige"].ToString();
                                                                p.XingZhi = dataRead["xingzhi"].ToString();
                                                                p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                p.DanWei = dataRead["danwei"].ToString();

                                                                p.ShuLiang = dataRead["shuliang"].ToString();
                                                                p.DanJia = dataRead["danjia"].ToString();
                                                                p.ShuiLv = dataRead["shuilv"].ToString();
                                                                p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                p.ShuiE = dataRead["shuie"].ToString();
                                                                p.ZongJinE = dataRead["zongjine"].ToString();

                                                                p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                p.BeiZhu = dataRead["beizhu"].ToString();
                                                                p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                p.ID = dataRead["id"].ToString();
                                                                p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                productAlls.Add(p);
                                                                tempi++;
                                                            }
                                                        }
                                                        else if (isLessThan)
                                                        {
                                                            // Upper bound with checkbutui only. A value that
                                                            // does not parse still drops the row, as it does on
                                                            // every bounded path.
                                                            float temp;
                                                            if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                            {
                                                                continue;
                                                            }
                                                            // For example, with lessValue 50 and shuilv chosen,
                                                            // rows reading 13 and 50 pass and a row reading 50.5
                                                            // does not.
                                                            if (temp <= lessValue)
                                                            {
                                                                ProductAllChuKu p = new ProductAllChuKu();
                                                                p.XuHao = tempi.ToString();
                                                                p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                if (dataRead["shenhe"].ToString().Equals("1"))
                                                                    p.ShenHe = "已审核";
                                                                else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                    p.ShenHe = "拒绝审核";
                                                                else
                                                                    p.ShenHe = "未审核";
                                                                p.IsCheck = "N";
                                                                p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                p.BenCiHeJi = "";
                                                                p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                p.DanJuBeiZhu = "";
                                                                p.BianHao = dataRead["bianhao"].ToString();
                                                                p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                p.GuiGe = dataRead["guige"].ToString();
                                                                p.XingZhi = dataRead["xingzhi"].ToString();
                                                                p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                p.DanWei = dataRead["danwei"].ToString();

                                                                p.ShuLiang = dataRead["shuliang"].ToString();
                                                                p.DanJia = dataRead["danjia"].ToString();
                                                                p.ShuiLv = dataRead["shuilv"].ToString();
                                                                p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                p.ShuiE = dataRead["shuie"].ToString();
                                                                p.ZongJinE = dataRead["zongjine"].ToString();

                                                                p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                p.BeiZhu = dataRead["beizhu"].ToString();
                                                                p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                p.ID = dataRead["id"].ToString();
                                                                p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                productAlls.Add(p);
                                                                tempi++;
                                                            }
                                                        }
                                                        else if (!isLargeThan && !isLessThan)
                                                        {
                                                            // No bound on the checkbutui-only path: every
                                                            // listed-category row whose danjuxuhao is not "0" is
                                                            // added, whatever its shenhe.
                                                            ProductAllChuKu p = new ProductAllChuKu();
                                                            p.XuHao = tempi.ToString();
                                                            p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                            p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                            p.DaYinFou = dataRead["dayinfou"].ToString();
                                                            if (dataRead["shenhe"].ToString().Equals("1"))
                                                                p.ShenHe = "已审核";
                                                            else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                p.ShenHe = "拒绝审核";
                                                            else
                                                                p.ShenHe = "未审核";
                                                            p.IsCheck = "N";
                                                            p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                            p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                            p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                            p.JingShouRen = dataRead["jingshouren"].ToString();
                                                            p.BenCiHeJi = "";
                                                            p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                            p.DanJuBeiZhu = "";
                                                            p.BianHao = dataRead["bianhao"].ToString();
                                                            p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                            p.GuiGe = dataRead["guige"].ToString();
                                                            p.XingZhi = dataRead["xingzhi"].ToString();
                                                            p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                            p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                            p.DanWei = dataRead["danwei"].ToString();

                                                            p.ShuLiang = dataRead["shuliang"].ToString();
                                                            p.DanJia = dataRead["danjia"].ToString();
                                                            p.ShuiLv = dataRead["shuilv"].ToString();
                                                            p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                            p.ShuiE = dataRead["shuie"].ToString();
                                                            p.ZongJinE = dataRead["zongjine"].ToString();

                                                            p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                            p.BeiZhu = dataRead["beizhu"].ToString();
                                                            p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                            p.ID = dataRead["id"].ToString();
                                                            p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                            p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                            p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                            productAlls.Add(p);
                                                            tempi++;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Third branch, with checkbutui clear and checkbuju
                                                // set. danjuxuhao is never examined, so rows whose
                                                // danjuxuhao is "0" are kept; only the shenhe test
                                                // applies.
                                                if (isBuju)//补充
                                                {
                                                    // A row that fails this test goes to the next
                                                    // category entry. It is not added and no message is
                                                    // shown.
                                                    if (!dataRead["shenhe"].ToString().Equals("2"))
                                                    {
                                                        // This is the bound dispatch for the path that tests
                                                        // shenhe only.
                                                        if(isLargeThan && isLessThan)
                                                        {
                                                            float temp;
                                                            // Same skip-on-unparsable rule: this row is dropped
                                                            // and later rows are still read.
                                                            if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                            {
                                                                continue;
                                                            }
                                                            // Here too temp2 equals temp, so only the two
                                                            // comparisons below decide.
                                                            float temp2;
                                                            if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp2))
                                                            {
                                                                continue;
                                                            }
                                                            // With hanshuijia chosen and bounds 10 and 20, a row
                                                            // reading 15 is added unless its shenhe is "2",
                                                            // which was already excluded above.
                                                            if (temp >= largerValue && temp2 <= lessValue)
                                                            {
                                                                ProductAllChuKu p = new ProductAllChuKu();
                                                                p.XuHao = tempi.ToString();
                                                                p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                if (dataRead["shenhe"].ToString().Equals("1"))
                                                                    p.ShenHe = "已审核";
                                                                else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                    p.ShenHe = "拒绝审核";
                                                                else
                                                                    p.ShenHe = "未审核";
                                                                p.IsCheck = "N";
                                                                p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                p.BenCiHeJi = "";
                                                                p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                p.DanJuBeiZhu = "";
                                                                p.BianHao = dataRead["bianhao"].ToString();
                                                                p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                p.GuiGe = dataRead["guige"].ToString();
                                                                p.XingZhi = dataRead["xingzhi"].ToString();
                                                                p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                p.DanWei = dataRead["danwei"].ToString();

                                                                p.ShuLiang = dataRead["shuliang"].ToString();
                                                                p.DanJia = dataRead["danjia"].ToString();
                                                                p.ShuiLv = dataRead["shuilv"].ToString();
                                                                p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                p.ShuiE = dataRead["shuie"].ToString();
                                                                p.ZongJinE = dataRead["zongjine"].ToString();

                                                                p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                p.BeiZhu = dataRead["beizhu"].ToString();
                                                                p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                p.ID = dataRead["id"].ToString();
                                                                p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                productAlls.Add(p);
                                                                tempi++;
                                                            }
                                                        }
                                                        else if (isLargeThan)
                                                        {
                                                            // Lower bound on the path that tests shenhe only.
                                                            // The parse failure rule and the inclusive
                                                            // comparison are the same as on the other paths.
                                                            float temp;
                                                            if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                            {
                                                                continue;
                                                            }
                                                            // A row reading exactly largerValue is kept, because
                                                            // the comparison is greater-or-equal.
                                                            if (temp >= largerValue)
                                                            {
                                                                ProductAllChuKu p = new ProductAllChuKu();
                                                                p.XuHao = tempi.ToString();
                                                                p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                if (dataRead["shenhe"].ToString().Equals("1"))
                                                                    p.ShenHe = "已审核";
                                                                else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                    p.ShenHe = "拒绝审核";
                                                                else
                                                                    p.ShenHe = "未审核";
                                                                p.IsCheck = "N";
                                                                p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                p.BenCiHeJi = "";
                                                                p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                p.DanJuBeiZhu = "";
                                                                p.BianHao = dataRead["bianhao"].ToString();
                                                                p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                p.GuiGe = dataRead["guige"].ToString();
                                                                p.XingZhi = dataRead["xingzhi"].ToString();
                                                                p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                p.DanWei = dataRead["danwei"].ToString();

                                                                p.ShuLiang = dataRead["shuliang"].ToString();
                                                                p.DanJia = dataRead["danjia"].ToString();
                                                                p.ShuiLv = dataRead["shuilv"].ToString();
                                                                p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                p.ShuiE = dataRead["shuie"].ToString();
                                                                p.ZongJinE = dataRead["zongjine"].ToString();

                                                                p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                p.BeiZhu = dataRead["beizhu"].ToString();
                                                                p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                p.ID = dataRead["id"].ToString();
                                                                p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                productAlls.Add(p);
                                                                tempi++;
                                                            }
                                                        }
                                                        else if (isLessThan)
                                                        {
                                                            // Upper bound on the path that tests shenhe only.
                                                            // Rows whose danjuxuhao is "0" can pass here, unlike
                                                            // on the first two branches.
                                                            float temp;
                                                            if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                            {
                                                                continue;
                                                            }
                                                            // A row reading exactly lessValue is kept, because
                                                            // the comparison is less-or-equal.
                                                            if (temp <= lessValue)
                                                            {
                                                                ProductAllChuKu p = new ProductAllChuKu();
                                                                p.XuHao = tempi.ToString();
                                                                p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                                p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                                p.DaYinFou = dataRead["dayinfou"].ToString();
                                                                if (dataRead["shenhe"].ToString().Equals("1"))
                                                                    p.ShenHe = "已审核";
                                                                else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                    p.ShenHe = "拒绝审核";
                                                                else
                                                                    p.ShenHe = "未审核";
                                                                p.IsCheck = "N";
                                                                p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                                p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                                p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                                p.JingShouRen = dataRead["jingshouren"].ToString();
                                                                p.BenCiHeJi = "";
                                                                p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                                p.DanJuBeiZhu = "";
                                                                p.BianHao = dataRead["bianhao"].ToString();
                                                                p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                                p.GuiGe = dataRead["guige"].ToString();
                                                                p.XingZhi = dataRead["xingzhi"].ToString();
                                                                p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                                p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                                p.DanWei = dataRead["danwei"].ToString();

                                                                p.ShuLiang = dataRead["shuliang"].ToString();
                                                                p.DanJia = dataRead["danjia"].ToString();
                                                                p.ShuiLv = dataRead["shuilv"].ToString();
                                                                p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                                p.ShuiE = dataRead["shuie"].ToString();
                                                                p.ZongJinE = dataRead["zongjine"].ToString();

                                                                p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                                p.BeiZhu = dataRead["beizhu"].ToString();
                                                                p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                                p.ID = dataRead["id"].ToString();
                                                                p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                                p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                                p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                                productAlls.Add(p);
                                                                tempi++;
                                                            }
                                                        }
                                                        else if (!isLargeThan && !isLessThan)
                                                        {
                                                            // No bound with checkbuju only: every
                                                            // listed-category row whose shenhe is not "2" is
                                                            // added, including rows whose danjuxuhao is "0".
                                                            ProductAllChuKu p = new ProductAllChuKu();
                                                            p.XuHao = tempi.ToString();
                                                            p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                            p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                            p.DaYinFou = dataRead["dayinfou"].ToString();
                                                            if (dataRead["shenhe"].ToString().Equals("1"))
                                                                p.ShenHe = "已审核";
                                                            else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                p.ShenHe = "拒绝审核";
                                                            else
                                                                p.ShenHe = "未审核";
                                                            p.IsCheck = "N";
                                                            p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                            p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                            p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                            p.JingShouRen = dataRead["jingshouren"].ToString();
                                                            p.BenCiHeJi = "";
                                                            p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                            p.DanJuBeiZhu = "";
                                                            p.BianHao = dataRead["bianhao"].ToString();
                                                            p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                            p.GuiGe = dataRead["guige"].ToString();
                                                            p.XingZhi = dataRead["xingzhi"].ToString();
                                                            p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                            p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                            p.DanWei = dataRead["danwei"].ToString();

                                                            p.ShuLiang = dataRead["shuliang"].ToString();
                                                            p.DanJia = dataRead["danjia"].ToString();
                                                            p.ShuiLv = dataRead["shuilv"].ToString();
                                                            p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                            p.ShuiE = dataRead["shuie"].ToString();
                                                            p.ZongJinE = dataRead["zongjine"].ToString();

                                                            p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                            p.BeiZhu = dataRead["beizhu"].ToString();
                                                            p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                            p.ID = dataRead["id"].ToString();
                                                            p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                            p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                            p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                            productAlls.Add(p);
                                                            tempi++;
                                                        }
                                                    }
                                                }
                                                else
                                                {//不补充
                                                    // Fourth branch, with neither checkbox set. No row
                                                    // test runs before the bounds, and every status text
                                                    // can appear.
                                                    if (isLargeThan && isLessThan)
                                                    {
                                                        float temp;
                                                        // A non-numeric or NULL value in the chosen column
                                                        // skips this row.
                                                        if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                        {
                                                            continue;
                                                        }
                                                        // temp2 again equals temp, so only the inclusive
                                                        // range test below decides.
                                                        float temp2;
                                                        if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp2))
                                                        {
                                                            continue;
                                                        }
                                                        // With shuie chosen and bounds 0 and 100, a row
                                                        // reading -3 is dropped and one reading 0 is kept.
                                                        if (temp >= largerValue && temp2 <= lessValue)
                                                        {
                                                            ProductAllChuKu p = new ProductAllChuKu();
                                                            p.XuHao = tempi.ToString();
                                                            p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                            p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                            p.DaYinFou = dataRead["dayinfou"].ToString();
                                                            if (dataRead["shenhe"].ToString().Equals("1"))
                                                                p.ShenHe = "已审核";
                                                            else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                p.ShenHe = "拒绝审核";
                                                            else
                                                                p.ShenHe = "未审核";
                                                            p.IsCheck = "N";
                                                            p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                            p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                            p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                            p.JingShouRen = dataRead["jingshouren"].ToString();
                                                            p.BenCiHeJi = "";
                                                            p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                            p.DanJuBeiZhu = "";
                                                            p.BianHao = dataRead["bianhao"].ToString();
                                                            p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                            p.GuiGe = dataRead["guige"].ToString();
                                                            p.XingZhi = dataRead["xingzhi"].ToString();
                                                            p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                            p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                            p.DanWei = dataRead["danwei"].ToString();

                                                            p.ShuLiang = dataRead["shuliang"].ToString();
                                                            p.DanJia = dataRead["danjia"].ToString();
                                                            p.ShuiLv = dataRead["shuilv"].ToString();
                                                            p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                            p.ShuiE = dataRead["shuie"].ToString();
                                                            p.ZongJinE = dataRead["zongjine"].ToString();

                                                            p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                            p.BeiZhu = dataRead["beizhu"].ToString();
                                                            p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                            p.ID = dataRead["id"].ToString();
                                                            p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                            p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                            p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                            productAlls.Add(p);
                                                            tempi++;
                                                        }
                                                    }
                                                    else if (isLargeThan)
                                                    {
                                                        // Lower bound with no flag set: the only reasons to
                                                        // drop a row are a value below largerValue or one
                                                        // that does not parse.
                                                        float temp;
                                                        if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                        {
                                                            continue;
                                                        }
                                                        // With largerValue 1 and shuliang chosen, a row
                                                        // reading 0.5 is dropped and one reading 1 is kept.
                                                        if (temp >= largerValue)
                                                        {
                                                            ProductAllChuKu p = new ProductAllChuKu();
                                                            p.XuHao = tempi.ToString();
                                                            p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                            p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                            p.DaYinFou = dataRead["dayinfou"].ToString();
                                                            if (dataRead["shenhe"].ToString().Equals("1"))
                                                                p.ShenHe = "已审核";
                                                            else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                p.ShenHe = "拒绝审核";
                                                            else
                                                                p.ShenHe = "未审核";
                                                            p.IsCheck = "N";
                                                            p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                            p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                            p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                            p.JingShouRen = dataRead["jingshouren"].ToString();
                                                            p.BenCiHeJi = "";
                                                            p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                            p.DanJuBeiZhu = "";
                                                            p.BianHao = dataRead["bianhao"].ToString();
                                                            p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                            p.GuiGe = dataRead["guige"].ToString();
                                                            p.XingZhi = dataRead["xingzhi"].ToString();
                                                            p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                            p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                            p.DanWei = dataRead["danwei"].ToString();

                                                            p.ShuLiang = dataRead["shuliang"].ToString();
                                                            p.DanJia = dataRead["danjia"].ToString();
                                                            p.ShuiLv = dataRead["shuilv"].ToString();
                                                            p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                            p.ShuiE = dataRead["shuie"].ToString();
                                                            p.ZongJinE = dataRead["zongjine"].ToString();

                                                            p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                            p.BeiZhu = dataRead["beizhu"].ToString();
                                                            p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                            p.ID = dataRead["id"].ToString();
                                                            p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                            p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                            p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                            productAlls.Add(p);
                                                            tempi++;
                                                        }
                                                    }
                                                    else if (isLessThan)
                                                    {
                                                        // Upper bound with no flag set: a row is dropped
                                                        // only when its value does not parse or is above
                                                        // lessValue.
                                                        float temp;
                                                        if (!float.TryParse(dataRead[comboxTiaoJian].ToString(), out temp))
                                                        {
                                                            continue;
                                                        }
                                                        // With lessValue 1000 and zongjine chosen, a row
                                                        // reading 1000 is kept and one reading 1000.01 is
                                                        // dropped.
                                                        if (temp <= lessValue)
                                                        {
                                                            ProductAllChuKu p = new ProductAllChuKu();
                                                            p.XuHao = tempi.ToString();
                                                            p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                            p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                            p.DaYinFou = dataRead["dayinfou"].ToString();
                                                            if (dataRead["shenhe"].ToString().Equals("1"))
                                                                p.ShenHe = "已审核";
                                                            else if(dataRead["shenhe"].ToString().Equals("2"))
                                                                p.ShenHe = "拒绝审核";
                                                            else
                                                                p.ShenHe = "未审核";
                                                            p.IsCheck = "N";
                                                            p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                            p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                            p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                            p.JingShouRen = dataRead["jingshouren"].ToString();
                                                            p.BenCiHeJi = "";
                                                            p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                            p.DanJuBeiZhu = "";
                                                            p.BianHao = dataRead["bianhao"].ToString();
                                                            p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                            p.GuiGe = dataRead["guige"].ToString();
                                                            p.XingZhi = dataRead["xingzhi"].ToString();
                                                            p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                            p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                            p.DanWei = dataRead["danwei"].ToString();

                                                            p.ShuLiang = dataRead["shuliang"].ToString();
                                                            p.DanJia = dataRead["danjia"].ToString();
                                                            p.ShuiLv = dataRead["shuilv"].ToString();
                                                            p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                            p.ShuiE = dataRead["shuie"].ToString();
                                                            p.ZongJinE = dataRead["zongjine"].ToString();

                                                            p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                            p.BeiZhu = dataRead["beizhu"].ToString();
                                                            p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                            p.ID = dataRead["id"].ToString();
                                                            p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                            p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                            p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                            productAlls.Add(p);
                                                            tempi++;
                                                        }
                                                    }
                                                    else if (!isLargeThan && !isLessThan)
                                                    {
                                                        // With neither checkbox and no bound set, every row
                                                        // the query returns whose shangpinleibie is in the
                                                        // list is added. This is the widest result the
                                                        // method can give for the given categories and the
                                                        // current query scope.
                                                        ProductAllChuKu p = new ProductAllChuKu();
                                                        p.XuHao = tempi.ToString();
                                                        p.ChuKuShiJian = dataRead["chukushijian"].ToString();
                                                        p.DanJuBianHao = dataRead["danjubianhao"].ToString();
                                                        p.DaYinFou = dataRead["dayinfou"].ToString();
                                                        if (dataRead["shenhe"].ToString().Equals("1"))
                                                            p.ShenHe = "已审核";
                                                        else if(dataRead["shenhe"].ToString().Equals("2"))
                                                            p.ShenHe = "拒绝审核";
                                                        else
                                                            p.ShenHe = "未审核";
                                                        p.IsCheck = "N";
                                                        p.KeHuMingCheng = dataRead["kehumingcheng"].ToString();
                                                        p.KeHuDianHua = dataRead["kehudianhua"].ToString();
                                                        p.CangKuMingCheng = dataRead["cangkumingcheng"].ToString();
                                                        p.JingShouRen = dataRead["jingshouren"].ToString();
                                                        p.BenCiHeJi = "";
                                                        p.ZhiFuFangShi = dataRead["zhifufangshi"].ToString();
                                                        p.DanJuBeiZhu = "";
                                                        p.BianHao = dataRead["bianhao"].ToString();
                                                        p.ShangPinMingCheng = dataRead["shangpinmingcheng"].ToString();
                                                        p.GuiGe = dataRead["guige"].ToString();
                                                        p.XingZhi = dataRead["xingzhi"].ToString();
                                                        p.ShangPinLeiBie = dataRead["shangpinleibie"].ToString();
                                                        p.TiaoXingMa = dataRead["tiaoxingma"].ToString();
                                                        p.DanWei = dataRead["danwei"].ToString();

                                                        p.ShuLiang = dataRead["shuliang"].ToString();
                                                        p.DanJia = dataRead["danjia"].ToString();
                                                        p.ShuiLv = dataRead["shuilv"].ToString();
                                                        p.HanShuiJia = dataRead["hanshuijia"].ToString();
                                                        p.ShuiE = dataRead["shuie"].ToString();
                                                        p.ZongJinE = dataRead["zongjine"].ToString();

                                                        p.ChuKuDanJia = dataRead["chukudanjia"].ToString();
                                                        p.BeiZhu = dataRead["beizhu"].ToString();
                                                        p.DanJuXuHao = dataRead["danjuxuhao"].ToString();
                                                        p.ID = dataRead["id"].ToString();
                                                        p.LaiZiDanJu = dataRead["laizidanju"].ToString();
                                                        p.LaiZiDanJuXuHao = dataRead["laizidanjuxuhao"].ToString();
                                                        p.XiangXiBeiZhu = dataRead["xiangxibeizhu"].ToString();
                                                        // As on every path, the object joins productAlls
                                                        // only after all its fields have been read from the
                                                        // same row.
                                                        productAlls.Add(p);
                                                        // After this increment, tempi is one more than the
                                                        // number of objects added so far in this call.
                                                        tempi++;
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
                        // Reports any failure after the connection opened, for example a SQL
                        // error, a missing column, a null category list or a conversion error,
                        // with ex.Message after the 查询失败 text. The method then returns normally,
                        // and the using blocks close the reader and connection.
                        MessageBox.Show("查询失败：" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures before the inner try, chiefly Open, and shows ex.Message after
                // the 数据库连接失败 text. The inner catch keeps query and read errors from reaching
                // here, so the two messages separate connecting from reading, apart from
                // exceptions thrown while the query text is being chosen.
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }
        }
        
    }
}
