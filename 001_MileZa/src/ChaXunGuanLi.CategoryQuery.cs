/*
 * Loads rows from the stock-in table into productAlls for a list of categories, filtered by check
 * boxes on the window and by an optional numeric range on a column picked in a combo box. The
 * method first reads the controls: the column to test, the lower and upper bounds, and two status
 * check boxes. It stops with a message if a checked bound does not parse. It then opens an Npgsql
 * connection and runs one SELECT over the whole table in id order, limited to the logged-in user's
 * rows unless the user is the admin or the window title marks an outbound query. Category, status
 * and range tests run in C# on each row read, and each row that passes becomes a ProductAll with a
 * running sequence number. productAlls is cleared at the start and is the only output, and any
 * exception ends the load with a message.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Resources;
using System.Drawing.Printing;

using Npgsql;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace MileZa
{
    /// <summary>
    /// ChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChaXunGuanLi : Window
    {
        #region 读入热门库存列表
        /// <summary>
        /// 读入热门库存列表
        /// </summary>
        /// <param name="leibie">类别</param>
        public void readRuKuTree( List<string> leibie )
        {
            // The list is cleared before any input is validated. An early return for a bad bound
            // therefore leaves the list empty instead of holding the previous result. Each call
            // rebuilds the list from scratch.
            productAlls.Clear();

            // check is the first of the two status switches. When it is true, the branches below
            // drop rows whose danjuxuhao reads exactly "0".
            bool check = false;
            // IsChecked is a nullable bool, so comparing it with true treats an unchecked box and
            // an indeterminate box the same way. Both give false here, and the same holds for the
            // other three check boxes read below.
            if (checkbutui.IsChecked == true)
            {
                check = true;
            }
            else
            {
                check = false;
            }

           
            // name is the column tested by the range filter. It is read from the row only when at
            // least one bound is checked. With no bound checked the column is never accessed, so a
            // wrong column name in the chain goes unnoticed. The default, danjubianhao, passes the
            // parse only when the document number text is numeric.
            string name = "danjubianhao";

            // Labels are matched exactly against the combo box Text, so a label not listed here,
            // or one with extra spaces, falls back to danjubianhao. Each column named in this
            // chain has to exist in the table. Otherwise reader[name] throws, and the catch at the
            // end ends the load with a message.
            if (comboBoxTiaoJianXiang.Text.Equals("本次应付"))
            {
                // benciyingfu can be used as the filter column, but every added row gets an empty
                // BenCiYingFu below. The value that passed the filter is therefore not carried
                // into the result.
                name = "benciyingfu";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("入库数量"))
            {
                // shuliang is also copied into ShuLiang below, so in this case the column shown
                // and the column filtered are the same.
                name = "shuliang";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("单价"))
            {
                name = "danjia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("折扣"))
            {
                name = "zhekoulv";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税率"))
            {
                name = "shuilv";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("含税价"))
            {
                name = "hanshuijia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税额"))
            {
                name = "shuie";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("其他费用"))
            {
                name = "qitafeiyong";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("总金额"))
            {
                name = "zongjine";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("出库单价"))
            {
                // chukudanjia is copied into ChuKuDanJia below. Choosing it filters on the same
                // value the row displays.
                name = "chukudanjia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("库存"))
            {
                // kucun is the last label in the chain. Any later label would need its own branch
                // here and a matching column in the table.
                name = "kucun";
            }



            // bDayu switches the lower bound on and dDayu holds it. dDayu stays 0 while the box is
            // unchecked and is then never compared, because every use of it sits under a bDayu
            // test.
            bool bDayu = false;
            float dDayu = 0;
            if ( checkdayu.IsChecked==true )
            {
                bDayu = true;

                // float.TryParse uses the current culture. The decimal separator the user types
                // must match the system setting; under a culture that uses a comma, "1.5" can
                // parse to a different number or fail. The default number style also accepts a
                // sign, an exponent and thousands separators, so "-2", "1e3" and "1,000" are all
                // valid input under a culture that uses a comma for grouping.
                if (!float.TryParse(txtdayu .Text.Trim(), out dDayu))
                {
                    // Returning here stops before any database access. productAlls has already
                    // been cleared, and the upper bound is not checked at all. When both bounds
                    // are invalid, only the 大于 message appears, because the lower bound is
                    // validated first.
                    MessageBox.Show("大于 格式不正确");
                    txtdayu.Focus();
                    return;
                }
            }
            else
            {
                bDayu = false;
            }


            // The upper bound is read the same way as the lower one. dXiaoyu keeps 0 when the box
            // is unchecked and is then never used.
            bool bXiaoyu = false;
            float dXiaoyu = 0;
            if (checkxiaoyu.IsChecked == true)
            {
                bXiaoyu = true;

                // No check compares the two bounds. With dDayu 20 and dXiaoyu 10, every row fails
                // the closed range, and the list comes back empty with no message.
                if (!float.TryParse(txtxiaoyu.Text.Trim(), out dXiaoyu))
                {
                    MessageBox.Show("小于 格式不正确");
                    txtxiaoyu.Focus();
                    return;
                }
            }
            else
            {
                bXiaoyu = false;
            }



            // b_buju is the second status switch. When it is true, the branches below drop rows
            // whose shenhe reads exactly "2". Because of this, the 拒绝审核 label assigned later can
            // never appear while this box is checked.
            bool b_buju = false;
            if (checkbuju .IsChecked==true)
            {
                b_buju = true;
            }
            else
            {
                b_buju = false;
            }




            // id_int is the running display number written into XuHao. It starts at 1 and grows
            // only when a row is added. The numbers shown run 1, 2, 3 without gaps even where
            // database ids have gaps or rows are skipped; for example, passing rows with ids 4, 9
            // and 15 get XuHao 1, 2 and 3.
            int id_int = 1;
            // Any exception ends the method with a message. That covers opening the connection,
            // running the query, or reading a column, including a missing column name in
            // reader[...]. Rows added before the exception stay in productAlls.
            try
            {
                // A new connection is opened for each call and disposed by the using block.
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    // Opening fails for an unreachable server or a bad MainClass.connString. That
                    // exception goes to the catch, and its message is appended to the text shown.
                    conn.Open();

                    // The table name comes from MainClass.softRuKuTable and is joined into the SQL
                    // text, because a table name cannot be a parameter. Only jingshouren is bound
                    // as a parameter. ORDER BY id ASC fixes the order in which rows are read,
                    // tested and numbered. Category and range are not in the SQL, so every row the
                    // user may see is sent from the server and filtered here.
                    string sql = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    // Title is the window's caption. When it reads exactly 出库查询, every user sees
                    // every row. The assignment inside repeats the default query, so this case
                    // skips the user filter only.
                    if ( Title.Equals("出库查询"))
                    {
                        sql = "SELECT * FROM " + MainClass.softRuKuTable + " ORDER BY id ASC;";
                    }
                    else
                    {
                        // For any other caption, a user whose name is not exactly
                        // MainClass.softAdmin is limited to rows whose jingshouren equals the
                        // login name. The admin keeps the unfiltered query. The comparison is
                        // ordinal and case-sensitive.
                        if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        {
                            // In SQL, NULL never equals a value, so rows whose jingshouren is NULL
                            // are left out for non-admin users.
                            sql = "SELECT * FROM " + MainClass.softRuKuTable + " where jingshouren=@jingshouren ORDER BY id ASC;";
                        }
                    }


                    // The command and the reader are each disposed by their own using block. The
                    // reader closes first, then the command, then the connection.
                    using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                    {

                        // This test has to match the one that chose the SQL. The filtered query
                        // names @jingshouren, and a query that names it without a value fails at
                        // ExecuteReader and ends in the catch. The unfiltered text takes no
                        // parameter.
                        if (!Title.Equals("出库查询"))
                        {
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                // AddWithValue takes its type from the string passed in, so
                                // jingshouren is compared as text.
                                cmd.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }
                        }
                       
                        // Every reader[...] lookup below is by column name. The SELECT * result
                        // must contain each name used, including the ones only copied into the
                        // object.
                        using (NpgsqlDataReader reader = cmd.ExecuteReader())
                        {
                            // Each Read moves to the next row. A break inside the category loop
                            // ends work on the current row only, and this loop then goes on to the
                            // next row.
                            while (reader.Read())
                            {
                                // Every entry of leibie is compared with the row's category. A
                                // category listed twice in leibie adds a matching row twice, each
                                // copy with its own XuHao. With distinct entries, at most one
                                // entry can match, so a row is added at most once.
                                for (int i = 0; i < leibie.Count; i++)
                                {
                                    // string.Equals here is ordinal and case-sensitive, so a
                                    // different letter case or a trailing space means no match. A
                                    // NULL category reads as an empty string and matches only an
                                    // empty entry in leibie.
                                    if (reader["shangpinleibie"].ToString().Equals(leibie[i]))
                                    {
                                        // check and b_buju select one of four status filters.
                                        // check alone keeps rows whose danjuxuhao is not exactly
                                        // "0". b_buju alone keeps rows whose shenhe is not exactly
                                        // "2". Both together require both conditions, and with
                                        // neither every category match goes on. Each of the four
                                        // then holds the same four range cases.
                                        if (check)
                                        {
                                            // Both status switches are on: this branch applies the
                                            // shenhe test and the danjuxuhao test together.
                                            if (b_buju)
                                            {
                                                // Both tests compare the text form of the value. A
                                                // NULL shenhe or danjuxuhao reads as empty and
                                                // passes, because an empty string is neither "2" nor
                                                // "0". For example, shenhe "1" with danjuxuhao "3"
                                                // passes, while shenhe "2" is dropped whatever its
                                                // danjuxuhao.
                                                if ((!reader["shenhe"].ToString().Equals("2")) && (!reader["danjuxuhao"].ToString().Equals("0")))
                                                {
                                                    // & on two bools evaluates both sides and gives the
                                                    // same result as &&. This case covers both bounds
                                                    // being checked.
                                                    if (bDayu & bXiaoyu)
                                                    {
                                                        float tDayu1 = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tDayu1))
                                                        {
                                                            // A value in the chosen column that does not parse
                                                            // as a float skips this row: the category loop is
                                                            // left and reading goes on with the next row. This
                                                            // includes a NULL, which reads back as an empty
                                                            // string. No message is shown.
                                                            break;
                                                        }
                                                        // The same column is parsed a second time into
                                                        // tXiaoyu, so both bounds are tested against one
                                                        // value. The second parse succeeds whenever the
                                                        // first did.
                                                        float tXiaoyu = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tXiaoyu))
                                                        {
                                                            break;
                                                        }

                                                        // Both bounds are inclusive. With dDayu 10 and
                                                        // dXiaoyu 20, the values 10, 15 and 20 are added,
                                                        // while 9.99 and 20.5 are not. Bound and value are
                                                        // both parsed to float, so a bound typed as 19.99
                                                        // equals a stored 19.99.
                                                        if ((tDayu1 >= dDayu) && (tXiaoyu <= dXiaoyu))
                                                        {
                                                            // Each added row gets a new ProductAll filled from
                                                            // the current reader row. The same filling block
                                                            // appears in all sixteen combinations of status and
                                                            // range filter. A new or renamed column therefore
                                                            // has to be changed in every copy, or some filter
                                                            // settings will show it and others will not.
                                                            ProductAll pA1 = new ProductAll();
                                                            pA1.XuHao = id_int.ToString();
                                                            // Columns are copied as their ToString text. Numbers
                                                            // and dates keep whatever format the driver's values
                                                            // give, and NULL becomes an empty string.
                                                            pA1.RuKuShiJian = reader["rukushijian"].ToString();
                                                            // DanJuBianHao copies danjubianhao, which is also
                                                            // the range column when the combo box text matches
                                                            // no label in the chain above.
                                                            pA1.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA1.DaYinFou = reader["dayinfou"].ToString();
                                                            // shenhe "1" maps to 已审核 and "2" to 拒绝审核. Anything
                                                            // else shows as 未审核, including "0", the empty text
                                                            // of a NULL, or a value with spaces. In this branch
                                                            // "2" has already been dropped, so only the first
                                                            // and last labels occur.
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA1.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pA1.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA1.ShenHe = "未审核";
                                                            }
                                                            // IsCheck starts as "N" for every added row,
                                                            // whichever branch adds it.
                                                            pA1.IsCheck = "N";
                                                            pA1.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA1.LianXiRen = reader["lianxiren"].ToString();
                                                            pA1.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA1.JingShouRen = reader["jingshouren"].ToString();
                                                            // These four fields are not read from the row. Each
                                                            // added row carries empty strings for them.
                                                            pA1.BenCiYingFu = "";
                                                            pA1.FuKuanZhangHu = "";
                                                            pA1.ZhiFuFangShi = "";
                                                            pA1.DanJuBeiZhu = "";
                                                            pA1.BianHao = reader["bianhao"].ToString();
                                                            pA1.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA1.GuiGe = reader["guige"].ToString();
                                                            pA1.XingZhi = reader["xingzhi"].ToString();
                                                            pA1.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA1.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA1.DanWei = reader["danwei"].ToString();
                                                            // Amount and rate fields keep the raw column text,
                                                            // with no parsing or rounding. Only the one selected
                                                            // column is ever parsed, and that parsed value is
                                                            // used for the test only.
                                                            pA1.ShuLiang = reader["shuliang"].ToString();
                                                            pA1.DanJia = reader["danjia"].ToString();
                                                            pA1.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA1.ShuiLv = reader["shuilv"].ToString();
                                                            pA1.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA1.ShuiE = reader["shuie"].ToString();
                                                            pA1.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA1.ZongJinE = reader["zongjine"].ToString();
                                                            pA1.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA1.BeiZhu = reader["beizhu"].ToString();
                                                            pA1.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            // ID keeps the database id as text. It is separate
                                                            // from XuHao, the display number.
                                                            pA1.ID = reader["id"].ToString();
                                                            pA1.KuCun = reader["kucun"].ToString();
                                                            // The object is added only after every field is
                                                            // filled. If a column lookup throws partway through,
                                                            // this row is not added, and the exception ends the
                                                            // whole load in the catch.
                                                            pA1.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA1);

                                                            // The counter grows only after an Add. XuHao
                                                            // therefore always equals the item's position in
                                                            // productAlls plus one for rows added in this call.
                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bDayu)
                                                    {
                                                        float tDayu1 = 0;
                                                        // reader[name] returns the column's typed value. For
                                                        // a numeric column, its ToString and float.TryParse
                                                        // both use the current culture, so the text parses
                                                        // back; for example, 12.50 reads as 12.5.
                                                        if (!float.TryParse(reader[name].ToString(), out tDayu1))
                                                        {
                                                            // A value that does not parse skips this row here
                                                            // too, with no message.
                                                            break;
                                                        }

                                                        // Only the lower bound applies here. With dDayu 100,
                                                        // the values 100 and 250 pass and 99.5 does not.
                                                        if (tDayu1 >= dDayu )
                                                        {
                                                            ProductAll pA1 = new ProductAll();
                                                            pA1.XuHao = id_int.ToString();
                                                            pA1.RuKuShiJian = reader["rukushijian"].ToString();
                                                            pA1.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA1.DaYinFou = reader["dayinfou"].ToString();
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA1.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pA1.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA1.ShenHe = "未审核";
                                                            }
                                                            pA1.IsCheck = "N";
                                                            pA1.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA1.LianXiRen = reader["lianxiren"].ToString();
                                                            pA1.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA1.JingShouRen = reader["jingshouren"].ToString();
                                                            pA1.BenCiYingFu = "";
                                                            pA1.FuKuanZhangHu = "";
                                                            pA1.ZhiFuFangShi = "";
                                                            pA1.DanJuBeiZhu = "";
                                                            pA1.BianHao = reader["bianhao"].ToString();
                                                            pA1.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA1.GuiGe = reader["guige"].ToString();
                                                            pA1.XingZhi = reader["xingzhi"].ToString();
                                                            pA1.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA1.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA1.DanWei = reader["danwei"].ToString();
                                                            pA1.ShuLiang = reader["shuliang"].ToString();
                                                            pA1.DanJia = reader["danjia"].ToString();
                                                            pA1.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA1.ShuiLv = reader["shuilv"].ToString();
                                                            pA1.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA1.ShuiE = reader["shuie"].ToString();
                                                            pA1.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA1.ZongJinE = reader["zongjine"].ToString();
                                                            pA1.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA1.BeiZhu = reader["beizhu"].ToString();
                                                            pA1.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            pA1.ID = reader["id"].ToString();
                                                            pA1.KuCun = reader["kucun"].ToString();
                                                            pA1.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA1);

                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bXiaoyu)
                                                    {
                                                        float tXiaoyu = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tXiaoyu))
                                                        {
                                                            // The break leaves the whole category loop, so later
                                                            // entries of leibie are not tried for this row. A
                                                            // duplicated category therefore does not add a
                                                            // second copy of a row that failed to parse.
                                                            break;
                                                        }

                                                        // Only the upper bound applies here. With dXiaoyu 0,
                                                        // the values 0 and -3 pass and 0.01 does not.
                                                        if (tXiaoyu <= dXiaoyu)
                                                        {
                                                            ProductAll pA1 = new ProductAll();
                                                            pA1.XuHao = id_int.ToString();
                                                            pA1.RuKuShiJian = reader["rukushijian"].ToString();
                                                            pA1.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA1.DaYinFou = reader["dayinfou"].ToString();
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA1.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pA1.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA1.ShenHe = "未审核";
                                                            }
                                                            pA1.IsCheck = "N";
                                                            pA1.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA1.LianXiRen = reader["lianxiren"].ToString();
                                                            pA1.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA1.JingShouRen = reader["jingshouren"].ToString();
                                                            pA1.BenCiYingFu = "";
                                                            pA1.FuKuanZhangHu = "";
                                                            pA1.ZhiFuFangShi = "";
                                                            pA1.DanJuBeiZhu = "";
                                                            pA1.BianHao = reader["bianhao"].ToString();
                                                            pA1.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA1.GuiGe = reader["guige"].ToString();
                                                            pA1.XingZhi = reader["xingzhi"].ToString();
                                                            pA1.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA1.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA1.DanWei = reader["danwei"].ToString();
                                                            pA1.ShuLiang = reader["shuliang"].ToString();
                                                            pA1.DanJia = reader["danjia"].ToString();
                                                            pA1.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA1.ShuiLv = reader["shuilv"].ToString();
                                                            pA1.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA1.ShuiE = reader["shuie"].ToString();
                                                            pA1.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA1.ZongJinE = reader["zongjine"].ToString();
                                                            pA1.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA1.BeiZhu = reader["beizhu"].ToString();
                                                            pA1.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            pA1.ID = reader["id"].ToString();
                                                            pA1.KuCun = reader["kucun"].ToString();
                                                            pA1.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA1);

                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bDayu == false && bXiaoyu == false)
                                                    {
                                                        // The three range cases above leave only this one,
                                                        // where no bound is checked. The row is added
                                                        // without reading the name column, so text or NULL
                                                        // in that column does not matter here.
                                                        ProductAll pA1 = new ProductAll();
                                                        pA1.XuHao = id_int.ToString();
                                                        pA1.RuKuShiJian = reader["rukushijian"].ToString();
                                                        pA1.DanJuBianHao = reader["danjubianhao"].ToString();
                                                        pA1.DaYinFou = reader["dayinfou"].ToString();
                                                        if (reader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pA1.ShenHe = "已审核";
                                                        }
                                                        else if (reader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pA1.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pA1.ShenHe = "未审核";
                                                        }
                                                        pA1.IsCheck = "N";
                                                        pA1.GongYingShang = reader["gongyingshang"].ToString();
                                                        pA1.LianXiRen = reader["lianxiren"].ToString();
                                                        pA1.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                        pA1.JingShouRen = reader["jingshouren"].ToString();
                                                        pA1.BenCiYingFu = "";
                                                        pA1.FuKuanZhangHu = "";
                                                        pA1.ZhiFuFangShi = "";
                                                        pA1.DanJuBeiZhu = "";
                                                        pA1.BianHao = reader["bianhao"].ToString();
                                                        pA1.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                        pA1.GuiGe = reader["guige"].ToString();
                                                        pA1.XingZhi = reader["xingzhi"].ToString();
                                                        pA1.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                        pA1.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                        pA1.DanWei = reader["danwei"].ToString();
                                                        pA1.ShuLiang = reader["shuliang"].ToString();
                                                        pA1.DanJia = reader["danjia"].ToString();
                                                        pA1.ZheKouLv = reader["zhekoulv"].ToString();
                                                        pA1.ShuiLv = reader["shuilv"].ToString();
                                                        pA1.HanShuiJia = reader["hanshuijia"].ToString();
                                                        pA1.ShuiE = reader["shuie"].ToString();
                                                        pA1.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                        pA1.ZongJinE = reader["zongjine"].ToString();
                                                        pA1.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                        pA1.BeiZhu = reader["beizhu"].ToString();
                                                        pA1.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                        pA1.ID = reader["id"].ToString();
                                                        pA1.KuCun = reader["kucun"].ToString();
                                                        pA1.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                        productAlls.Add(pA1);

                                                        id_int += 1;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // check is on and b_buju is off, so only the
                                                // danjuxuhao test applies. The value must read
                                                // exactly "0" to be dropped; "00" or " 0" stays, and
                                                // so does a NULL, which reads as empty.
                                                if ((!reader["danjuxuhao"].ToString().Equals("0")))
                                                {
                                                    // Closed range on the selected column, tested the
                                                    // same way as in the branch above.
                                                    if (bDayu & bXiaoyu)
                                                    {
                                                        float tDayu1 = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tDayu1))
                                                        {
                                                            break;
                                                        }
                                                        float tXiaoyu = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tXiaoyu))
                                                        {
                                                            break;
                                                        }

                                                        // Negative bounds parse normally, so with dDayu -5
                                                        // and dXiaoyu 5 a value of -5 passes.
                                                        if (tDayu1 >= dDayu && tXiaoyu <= dXiaoyu )
                                                        {
                                                            ProductAll pA1 = new ProductAll();
                                                            pA1.XuHao = id_int.ToString();
                                                            pA1.RuKuShiJian = reader["rukushijian"].ToString();
                                                            pA1.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA1.DaYinFou = reader["dayinfou"].ToString();
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA1.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                // 拒绝审核 can appear in this branch, because rows with
                                                                // shenhe "2" are not filtered out.
                                                                pA1.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA1.ShenHe = "未审核";
                                                            }
                                                            pA1.IsCheck = "N";
                                                            pA1.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA1.LianXiRen = reader["lianxiren"].ToString();
                                                            pA1.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA1.JingShouRen = reader["jingshouren"].ToString();
                                                            pA1.BenCiYingFu = "";
                                                            pA1.FuKuanZhangHu = "";
                                                            pA1.ZhiFuFangShi = "";
                                                            pA1.DanJuBeiZhu = "";
                                                            pA1.BianHao = reader["bianhao"].ToString();
                                                            pA1.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA1.GuiGe = reader["guige"].ToString();
                                                            pA1.XingZhi = reader["xingzhi"].ToString();
                                                            pA1.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA1.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA1.DanWei = reader["danwei"].ToString();
                                                            pA1.ShuLiang = reader["shuliang"].ToString();
                                                            pA1.DanJia = reader["danjia"].ToString();
                                                            pA1.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA1.ShuiLv = reader["shuilv"].ToString();
                                                            pA1.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA1.ShuiE = reader["shuie"].ToString();
                                                            pA1.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA1.ZongJinE = reader["zongjine"].ToString();
                                                            pA1.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA1.BeiZhu = reader["beizhu"].ToString();
                                                            pA1.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            pA1.ID = reader["id"].ToString();
                                                            pA1.KuCun = reader["kucun"].ToString();
                                                            pA1.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA1);

                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bDayu)
                                                    {
                                                        // Lower bound only. A NULL or non-numeric value in
                                                        // the chosen column skips the row here.
                                                        float tDayu1 = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tDayu1))
                                                        {
                                                            break;
                                                        }

                                                        // With dDayu 0, every parsable value from 0 upward
                                                        // passes, while negative values are dropped.
                                                        if (tDayu1 >= dDayu )
                                                        {
                                                            ProductAll pA1 = new ProductAll();
                                                            pA1.XuHao = id_int.ToString();
                                                            pA1.RuKuShiJian = reader["rukushijian"].ToString();
                                                            pA1.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA1.DaYinFou = reader["dayinfou"].ToString();
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA1.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pA1.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA1.ShenHe = "未审核";
                                                            }
                                                            pA1.IsCheck = "N";
                                                            pA1.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA1.LianXiRen = reader["lianxiren"].ToString();
                                                            pA1.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA1.JingShouRen = reader["jingshouren"].ToString();
                                                            pA1.BenCiYingFu = "";
                                                            pA1.FuKuanZhangHu = "";
                                                            pA1.ZhiFuFangShi = "";
                                                            pA1.DanJuBeiZhu = "";
                                                            pA1.BianHao = reader["bianhao"].ToString();
                                                            pA1.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA1.GuiGe = reader["guige"].ToString();
                                                            pA1.XingZhi = reader["xingzhi"].ToString();
                                                            pA1.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA1.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA1.DanWei = reader["danwei"].ToString();
                                                            pA1.ShuLiang = reader["shuliang"].ToString();
                                                            pA1.DanJia = reader["danjia"].ToString();
                                                            pA1.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA1.ShuiLv = reader["shuilv"].ToString();
                                                            pA1.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA1.ShuiE = reader["shuie"].ToString();
                                                            pA1.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA1.ZongJinE = reader["zongjine"].ToString();
                                                            pA1.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA1.BeiZhu = reader["beizhu"].ToString();
                                                            pA1.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            pA1.ID = reader["id"].ToString();
                                                            pA1.KuCun = reader["kucun"].ToString();
                                                            pA1.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA1);

                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bXiaoyu)
                                                    {
                                                        float tXiaoyu = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tXiaoyu))
                                                        {
                                                            break;
                                                        }

                                                        // With dXiaoyu 50, a row valued 50 passes and one
                                                        // valued 50.01 does not. A very small or negative
                                                        // value always passes.
                                                        if (tXiaoyu <= dXiaoyu)
                                                        {
                                                            ProductAll pA1 = new ProductAll();
                                                            pA1.XuHao = id_int.ToString();
                                                            pA1.RuKuShiJian = reader["rukushijian"].ToString();
                                                            pA1.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA1.DaYinFou = reader["dayinfou"].ToString();
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA1.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pA1.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA1.ShenHe = "未审核";
                                                            }
                                                            pA1.IsCheck = "N";
                                                            pA1.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA1.LianXiRen = reader["lianxiren"].ToString();
                                                            pA1.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA1.JingShouRen = reader["jingshouren"].ToString();
                                                            pA1.BenCiYingFu = "";
                                                            pA1.FuKuanZhangHu = "";
                                                            pA1.ZhiFuFangShi = "";
                                                            pA1.DanJuBeiZhu = "";
                                                            pA1.BianHao = reader["bianhao"].ToString();
                                                            pA1.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA1.GuiGe = reader["guige"].ToString();
                                                            pA1.XingZhi = reader["xingzhi"].ToString();
                                                            pA1.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA1.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA1.DanWei = reader["danwei"].ToString();
                                                            pA1.ShuLiang = reader["shuliang"].ToString();
                                                            pA1.DanJia = reader["danjia"].ToString();
                                                            pA1.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA1.ShuiLv = reader["shuilv"].ToString();
                                                            pA1.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA1.ShuiE = reader["shuie"].ToString();
                                                            pA1.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA1.ZongJinE = reader["zongjine"].ToString();
                                                            pA1.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA1.BeiZhu = reader["beizhu"].ToString();
                                                            pA1.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            pA1.ID = reader["id"].ToString();
                                                            pA1.KuCun = reader["kucun"].ToString();
                                                            pA1.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA1);

                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bDayu == false && bXiaoyu == false)
                                                    {
                                                        // No bound and no shenhe test: every category match
                                                        // whose danjuxuhao is not exactly "0" is added, even
                                                        // with NULL in the selected column.
                                                        ProductAll pA1 = new ProductAll();
                                                        pA1.XuHao = id_int.ToString();
                                                        pA1.RuKuShiJian = reader["rukushijian"].ToString();
                                                        pA1.DanJuBianHao = reader["danjubianhao"].ToString();
                                                        pA1.DaYinFou = reader["dayinfou"].ToString();
                                                        if (reader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pA1.ShenHe = "已审核";
                                                        }
                                                        else if (reader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pA1.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pA1.ShenHe = "未审核";
                                                        }
                                                        pA1.IsCheck = "N";
                                                        pA1.GongYingShang = reader["gongyingshang"].ToString();
                                                        pA1.LianXiRen = reader["lianxiren"].ToString();
                                                        pA1.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                        pA1.JingShouRen = reader["jingshouren"].ToString();
                                                        pA1.BenCiYingFu = "";
                                                        pA1.FuKuanZhangHu = "";
                                                        pA1.ZhiFuFangShi = "";
                                                        pA1.DanJuBeiZhu = "";
                                                        pA1.BianHao = reader["bianhao"].ToString();
                                                        pA1.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                        pA1.GuiGe = reader["guige"].ToString();
                                                        pA1.XingZhi = reader["xingzhi"].ToString();
                                                        pA1.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                        pA1.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                        pA1.DanWei = reader["danwei"].ToString();
                                                        pA1.ShuLiang = reader["shuliang"].ToString();
                                                        pA1.DanJia = reader["danjia"].ToString();
                                                        pA1.ZheKouLv = reader["zhekoulv"].ToString();
                                                        pA1.ShuiLv = reader["shuilv"].ToString();
                                                        pA1.HanShuiJia = reader["hanshuijia"].ToString();
                                                        pA1.ShuiE = reader["shuie"].ToString();
                                                        pA1.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                        pA1.ZongJinE = reader["zongjine"].ToString();
                                                        pA1.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                        pA1.BeiZhu = reader["beizhu"].ToString();
                                                        pA1.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                        pA1.ID = reader["id"].ToString();
                                                        pA1.KuCun = reader["kucun"].ToString();
                                                        pA1.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                        productAlls.Add(pA1);

                                                        id_int += 1;
                                                    }
                                                }

                                            }

                                        }
                                        else
                                        {
                                            // check is off, so danjuxuhao is not consulted in this
                                            // branch or the next one. Only b_buju decides on
                                            // shenhe.
                                            if (b_buju)
                                            {
                                                // Drops rows whose shenhe reads exactly "2". A NULL
                                                // shenhe reads as empty, so the row is kept and
                                                // later labelled 未审核.
                                                if (!reader["shenhe"].ToString().Equals("2"))
                                                {
                                                    if (bDayu & bXiaoyu)
                                                    {
                                                        float tDayu1 = 0;
                                                        // The paired parse works as in the first branch; the
                                                        // second TryParse reads the identical column value.
                                                        if (!float.TryParse(reader[name].ToString(), out tDayu1))
                                                        {
                                                            break;
                                                        }
                                                        float tXiaoyu = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tXiaoyu))
                                                        {
                                                            break;
                                                        }

                                                        // Parsing to float rounds long or very large
                                                        // numbers. 16777217 becomes 16777216, so a value
                                                        // that large can compare equal to a bound it differs
                                                        // from by one.
                                                        if (tDayu1 >= dDayu && tXiaoyu <= dXiaoyu )
                                                        {

                                                            // pA here and pA1 in the earlier branches are filled
                                                            // the same way; only the variable name differs.
                                                            ProductAll pA = new ProductAll();
                                                            pA.XuHao = id_int.ToString();
                                                            pA.RuKuShiJian = reader["rukushijian"].ToString();
                                                            pA.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA.DaYinFou = reader["dayinfou"].ToString();
                                                            // Rows with shenhe "2" never reach this point, so
                                                            // this branch yields only 已审核 or 未审核.
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pA.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA.ShenHe = "未审核";
                                                            }
                                                            pA.IsCheck = "N";
                                                            pA.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA.LianXiRen = reader["lianxiren"].ToString();
                                                            pA.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA.JingShouRen = reader["jingshouren"].ToString();
                                                            pA.BenCiYingFu = "";
                                                            pA.FuKuanZhangHu = "";
                                                            pA.ZhiFuFangShi = "";
                                                            pA.DanJuBeiZhu = "";
                                                            pA.BianHao = reader["bianhao"].ToString();
                                                            pA.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA.GuiGe = reader["guige"].ToString();
                                                            pA.XingZhi = reader["xingzhi"].ToString();
                                                            pA.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA.DanWei = reader["danwei"].ToString();
                                                            pA.ShuLiang = reader["shuliang"].ToString();
                                                            pA.DanJia = reader["danjia"].ToString();
                                                            pA.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA.ShuiLv = reader["shuilv"].ToString();
                                                            pA.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA.ShuiE = reader["shuie"].ToString();
                                                            pA.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA.ZongJinE = reader["zongjine"].ToString();
                                                            pA.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA.BeiZhu = reader["beizhu"].ToString();
                                                            pA.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            pA.ID = reader["id"].ToString();
                                                            pA.KuCun = reader["kucun"].ToString();
                                                            pA.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA);

                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bDayu)
                                                    {
                                                        // Lower bound only. An unparsable value skips the
                                                        // row.
                                                        float tDayu1 = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tDayu1))
                                                        {
                                                            break;
                                                        }

                                                        // A bound typed as 1e3 is accepted, because the
                                                        // default float parse allows exponents, and it is
                                                        // compared as 1000.
                                                        if (tDayu1 >= dDayu )
                                                        {

                                                            ProductAll pA = new ProductAll();
                                                            pA.XuHao = id_int.ToString();
                                                            pA.RuKuShiJian = reader["rukushijian"].ToString();
                                                            pA.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA.DaYinFou = reader["dayinfou"].ToString();
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pA.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA.ShenHe = "未审核";
                                                            }
                                                            pA.IsCheck = "N";
                                                            pA.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA.LianXiRen = reader["lianxiren"].ToString();
                                                            pA.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA.JingShouRen = reader["jingshouren"].ToString();
                                                            pA.BenCiYingFu = "";
                                                            pA.FuKuanZhangHu = "";
                                                            pA.ZhiFuFangShi = "";
                                                            pA.DanJuBeiZhu = "";
                                                            pA.BianHao = reader["bianhao"].ToString();
                                                            pA.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA.GuiGe = reader["guige"].ToString();
                                                            pA.XingZhi = reader["xingzhi"].ToString();
                                                            pA.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA.DanWei = reader["danwei"].ToString();
                                                            pA.ShuLiang = reader["shuliang"].ToString();
                                                            pA.DanJia = reader["danjia"].ToString();
                                                            pA.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA.ShuiLv = reader["shuilv"].ToString();
                                                            pA.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA.ShuiE = reader["shuie"].ToString();
                                                            pA.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA.ZongJinE = reader["zongjine"].ToString();
                                                            pA.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA.BeiZhu = reader["beizhu"].ToString();
                                                            pA.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            pA.ID = reader["id"].ToString();
                                                            pA.KuCun = reader["kucun"].ToString();
                                                            pA.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA);

                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bXiaoyu)
                                                    {
                                                        float tXiaoyu = 0;
                                                        if (!float.TryParse(reader[name].ToString(), out tXiaoyu))
                                                        {
                                                            break;
                                                        }

                                                        // A bound typed as 1,000 under a culture that groups
                                                        // digits with a comma parses as 1000, because the
                                                        // default parse allows thousands separators.
                                                        if (tXiaoyu <= dXiaoyu)
                                                        {

                                                            ProductAll pA = new ProductAll();
                                                            pA.XuHao = id_int.ToString();
                                                            pA.RuKuShiJian = reader["rukushijian"].ToString();
                                                            pA.DanJuBianHao = reader["danjubianhao"].ToString();
                                                            pA.DaYinFou = reader["dayinfou"].ToString();
                                                            if (reader["shenhe"].ToString().Equals("1"))
                                                            {
                                                                pA.ShenHe = "已审核";
                                                            }
                                                            else if (reader["shenhe"].ToString().Equals("2"))
                                                            {
                                                                pA.ShenHe = "拒绝审核";
                                                            }
                                                            else
                                                            {
                                                                pA.ShenHe = "未审核";
                                                            }
                                                            pA.IsCheck = "N";
                                                            pA.GongYingShang = reader["gongyingshang"].ToString();
                                                            pA.LianXiRen = reader["lianxiren"].ToString();
                                                            pA.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                            pA.JingShouRen = reader["jingshouren"].ToString();
                                                            pA.BenCiYingFu = "";
                                                            pA.FuKuanZhangHu = "";
                                                            pA.ZhiFuFangShi = "";
                                                            pA.DanJuBeiZhu = "";
                                                            pA.BianHao = reader["bianhao"].ToString();
                                                            pA.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                            pA.GuiGe = reader["guige"].ToString();
                                                            pA.XingZhi = reader["xingzhi"].ToString();
                                                            pA.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                            pA.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                            pA.DanWei = reader["danwei"].ToString();
                                                            pA.ShuLiang = reader["shuliang"].ToString();
                                                            pA.DanJia = reader["danjia"].ToString();
                                                            pA.ZheKouLv = reader["zhekoulv"].ToString();
                                                            pA.ShuiLv = reader["shuilv"].ToString();
                                                            pA.HanShuiJia = reader["hanshuijia"].ToString();
                                                            pA.ShuiE = reader["shuie"].ToString();
                                                            pA.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                            pA.ZongJinE = reader["zongjine"].ToString();
                                                            pA.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                            pA.BeiZhu = reader["beizhu"].ToString();
                                                            pA.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                            pA.ID = reader["id"].ToString();
                                                            pA.KuCun = reader["kucun"].ToString();
                                                            pA.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                            productAlls.Add(pA);

                                                            id_int += 1;
                                                        }


                                                    }
                                                    else if (bDayu == false && bXiaoyu == false)
                                                    {

                                                        // No range: every category match whose shenhe is not
                                                        // "2" is added.
                                                        ProductAll pA = new ProductAll();
                                                        pA.XuHao = id_int.ToString();
                                                        pA.RuKuShiJian = reader["rukushijian"].ToString();
                                                        pA.DanJuBianHao = reader["danjubianhao"].ToString();
                                                        pA.DaYinFou = reader["dayinfou"].ToString();
                                                        if (reader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pA.ShenHe = "已审核";
                                                        }
                                                        else if (reader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pA.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pA.ShenHe = "未审核";
                                                        }
                                                        pA.IsCheck = "N";
                                                        pA.GongYingShang = reader["gongyingshang"].ToString();
                                                        pA.LianXiRen = reader["lianxiren"].ToString();
                                                        pA.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                        pA.JingShouRen = reader["jingshouren"].ToString();
                                                        pA.BenCiYingFu = "";
                                                        pA.FuKuanZhangHu = "";
                                                        pA.ZhiFuFangShi = "";
                                                        pA.DanJuBeiZhu = "";
                                                        pA.BianHao = reader["bianhao"].ToString();
                                                        pA.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                        pA.GuiGe = reader["guige"].ToString();
                                                        pA.XingZhi = reader["xingzhi"].ToString();
                                                        pA.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                        pA.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                        pA.DanWei = reader["danwei"].ToString();
                                                        pA.ShuLiang = reader["shuliang"].ToString();
                                                        pA.DanJia = reader["danjia"].ToString();
                                                        pA.ZheKouLv = reader["zhekoulv"].ToString();
                                                        pA.ShuiLv = reader["shuilv"].ToString();
                                                        pA.HanShuiJia = reader["hanshuijia"].ToString();
                                                        pA.ShuiE = reader["shuie"].ToString();
                                                        pA.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                        pA.ZongJinE = reader["zongjine"].ToString();
                                                        pA.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                        pA.BeiZhu = reader["beizhu"].ToString();
                                                        pA.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                        pA.ID = reader["id"].ToString();
                                                        pA.KuCun = reader["kucun"].ToString();
                                                        pA.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                        productAlls.Add(pA);

                                                        id_int += 1;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Neither status switch is on, so rows are filtered
                                                // by category and range only, and all three shenhe
                                                // labels can appear.
                                                if (bDayu & bXiaoyu)
                                                {
                                                    // Closed range with no status filter. A row of a
                                                    // chosen category that does not parse here is
                                                    // skipped.
                                                    float tDayu1 = 0;
                                                    if (!float.TryParse(reader[name].ToString(), out tDayu1))
                                                    {
                                                        break;
                                                    }
                                                    float tXiaoyu = 0;
                                                    if (!float.TryParse(reader[name].ToString(), out tXiaoyu))
                                                    {
                                                        break;
                                                    }

                                                    // With bounds 0 and 0, only rows whose value parses
                                                    // to exactly 0 are kept.
                                                    if (tDayu1 >= dDayu && tXiaoyu <= dXiaoyu)
                                                    {

                                                        ProductAll pA = new ProductAll();
                                                        pA.XuHao = id_int.ToString();
                                                        pA.RuKuShiJian = reader["rukushijian"].ToString();
                                                        pA.DanJuBianHao = reader["danjubianhao"].ToString();
                                                        pA.DaYinFou = reader["dayinfou"].ToString();
                                                        if (reader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pA.ShenHe = "已审核";
                                                        }
                                                        else if (reader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pA.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pA.ShenHe = "未审核";
                                                        }
                                                        pA.IsCheck = "N";
                                                        pA.GongYingShang = reader["gongyingshang"].ToString();
                                                        pA.LianXiRen = reader["lianxiren"].ToString();
                                                        pA.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                        pA.JingShouRen = reader["jingshouren"].ToString();
                                                        pA.BenCiYingFu = "";
                                                        pA.FuKuanZhangHu = "";
                                                        pA.ZhiFuFangShi = "";
                                                        pA.DanJuBeiZhu = "";
                                                        pA.BianHao = reader["bianhao"].ToString();
                                                        pA.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                        pA.GuiGe = reader["guige"].ToString();
                                                        pA.XingZhi = reader["xingzhi"].ToString();
                                                        pA.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                        pA.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                        pA.DanWei = reader["danwei"].ToString();
                                                        pA.ShuLiang = reader["shuliang"].ToString();
                                                        pA.DanJia = reader["danjia"].ToString();
                                                        pA.ZheKouLv = reader["zhekoulv"].ToString();
                                                        pA.ShuiLv = reader["shuilv"].ToString();
                                                        pA.HanShuiJia = reader["hanshuijia"].ToString();
                                                        pA.ShuiE = reader["shuie"].ToString();
                                                        pA.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                        pA.ZongJinE = reader["zongjine"].ToString();
                                                        pA.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                        pA.BeiZhu = reader["beizhu"].ToString();
                                                        pA.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                        pA.ID = reader["id"].ToString();
                                                        pA.KuCun = reader["kucun"].ToString();
                                                        pA.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                        productAlls.Add(pA);

                                                        id_int += 1;
                                                    }


                                                }
                                                else if (bDayu)
                                                {
                                                    float tDayu1 = 0;
                                                    if (!float.TryParse(reader[name].ToString(), out tDayu1))
                                                    {
                                                        break;
                                                    }

                                                    // With dDayu 5, every row of a listed category
                                                    // valued 5 or more is added, whatever its shenhe or
                                                    // danjuxuhao.
                                                    if (tDayu1 >= dDayu )
                                                    {

                                                        ProductAll pA = new ProductAll();
                                                        pA.XuHao = id_int.ToString();
                                                        pA.RuKuShiJian = reader["rukushijian"].ToString();
                                                        pA.DanJuBianHao = reader["danjubianhao"].ToString();
                                                        pA.DaYinFou = reader["dayinfou"].ToString();
                                                        if (reader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pA.ShenHe = "已审核";
                                                        }
                                                        else if (reader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pA.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pA.ShenHe = "未审核";
                                                        }
                                                        pA.IsCheck = "N";
                                                        pA.GongYingShang = reader["gongyingshang"].ToString();
                                                        pA.LianXiRen = reader["lianxiren"].ToString();
                                                        pA.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                        pA.JingShouRen = reader["jingshouren"].ToString();
                                                        pA.BenCiYingFu = "";
                                                        pA.FuKuanZhangHu = "";
                                                        pA.ZhiFuFangShi = "";
                                                        pA.DanJuBeiZhu = "";
                                                        pA.BianHao = reader["bianhao"].ToString();
                                                        pA.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                        pA.GuiGe = reader["guige"].ToString();
                                                        pA.XingZhi = reader["xingzhi"].ToString();
                                                        pA.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                        pA.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                        pA.DanWei = reader["danwei"].ToString();
                                                        pA.ShuLiang = reader["shuliang"].ToString();
                                                        pA.DanJia = reader["danjia"].ToString();
                                                        pA.ZheKouLv = reader["zhekoulv"].ToString();
                                                        pA.ShuiLv = reader["shuilv"].ToString();
                                                        pA.HanShuiJia = reader["hanshuijia"].ToString();
                                                        pA.ShuiE = reader["shuie"].ToString();
                                                        pA.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                        pA.ZongJinE = reader["zongjine"].ToString();
                                                        pA.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                        pA.BeiZhu = reader["beizhu"].ToString();
                                                        pA.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                        pA.ID = reader["id"].ToString();
                                                        pA.KuCun = reader["kucun"].ToString();
                                                        pA.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                        productAlls.Add(pA);

                                                        id_int += 1;
                                                    }


                                                }
                                                else if (bXiaoyu)
                                                {
                                                    float tXiaoyu = 0;
                                                    if (!float.TryParse(reader[name].ToString(), out tXiaoyu))
                                                    {
                                                        break;
                                                    }

                                                    // The upper bound alone applies, with no status
                                                    // test. A row that parses to a value at or below
                                                    // dXiaoyu is kept whatever its shenhe or danjuxuhao.
                                                    if (tXiaoyu <= dXiaoyu)
                                                    {

                                                        ProductAll pA = new ProductAll();
                                                        pA.XuHao = id_int.ToString();
                                                        pA.RuKuShiJian = reader["rukushijian"].ToString();
                                                        pA.DanJuBianHao = reader["danjubianhao"].ToString();
                                                        pA.DaYinFou = reader["dayinfou"].ToString();
                                                        if (reader["shenhe"].ToString().Equals("1"))
                                                        {
                                                            pA.ShenHe = "已审核";
                                                        }
                                                        else if (reader["shenhe"].ToString().Equals("2"))
                                                        {
                                                            pA.ShenHe = "拒绝审核";
                                                        }
                                                        else
                                                        {
                                                            pA.ShenHe = "未审核";
                                                        }
                                                        pA.IsCheck = "N";
                                                        pA.GongYingShang = reader["gongyingshang"].ToString();
                                                        pA.LianXiRen = reader["lianxiren"].ToString();
                                                        pA.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                        pA.JingShouRen = reader["jingshouren"].ToString();
                                                        pA.BenCiYingFu = "";
                                                        pA.FuKuanZhangHu = "";
                                                        pA.ZhiFuFangShi = "";
                                                        pA.DanJuBeiZhu = "";
                                                        pA.BianHao = reader["bianhao"].ToString();
                                                        pA.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                        pA.GuiGe = reader["guige"].ToString();
                                                        pA.XingZhi = reader["xingzhi"].ToString();
                                                        pA.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                        pA.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                        pA.DanWei = reader["danwei"].ToString();
                                                        pA.ShuLiang = reader["shuliang"].ToString();
                                                        pA.DanJia = reader["danjia"].ToString();
                                                        pA.ZheKouLv = reader["zhekoulv"].ToString();
                                                        pA.ShuiLv = reader["shuilv"].ToString();
                                                        pA.HanShuiJia = reader["hanshuijia"].ToString();
                                                        pA.ShuiE = reader["shuie"].ToString();
                                                        pA.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                        pA.ZongJinE = reader["zongjine"].ToString();
                                                        pA.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                        pA.BeiZhu = reader["beizhu"].ToString();
                                                        pA.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                        pA.ID = reader["id"].ToString();
                                                        pA.KuCun = reader["kucun"].ToString();
                                                        pA.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                        productAlls.Add(pA);

                                                        id_int += 1;
                                                    }


                                                }
                                                else if (bDayu == false && bXiaoyu == false)
                                                {


                                                    // The simplest case: every row whose category is in
                                                    // leibie is added. The result is the category match
                                                    // alone, limited only by the user filter in the SQL.
                                                    ProductAll pA = new ProductAll();
                                                    pA.XuHao = id_int.ToString();
                                                    pA.RuKuShiJian = reader["rukushijian"].ToString();
                                                    pA.DanJuBianHao = reader["danjubianhao"].ToString();
                                                    pA.DaYinFou = reader["dayinfou"].ToString();
                                                    if (reader["shenhe"].ToString().Equals("1"))
                                                    {
                                                        pA.ShenHe = "已审核";
                                                    }
                                                    else if (reader["shenhe"].ToString().Equals("2"))
                                                    {
                                                        pA.ShenHe = "拒绝审核";
                                                    }
                                                    else
                                                    {
                                                        pA.ShenHe = "未审核";
                                                    }
                                                    pA.IsCheck = "N";
                                                    pA.GongYingShang = reader["gongyingshang"].ToString();
                                                    pA.LianXiRen = reader["lianxiren"].ToString();
                                                    pA.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                    pA.JingShouRen = reader["jingshouren"].ToString();
                                                    pA.BenCiYingFu = "";
                                                    pA.FuKuanZhangHu = "";
                                                    pA.ZhiFuFangShi = "";
                                                    pA.DanJuBeiZhu = "";
                                                    pA.BianHao = reader["bianhao"].ToString();
                                                    pA.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                    pA.GuiGe = reader["guige"].ToString();
                                                    pA.XingZhi = reader["xingzhi"].ToString();
                                                    pA.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                    pA.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                    pA.DanWei = reader["danwei"].ToString();
                                                    pA.ShuLiang = reader["shuliang"].ToString();
                                                    pA.DanJia = reader["danjia"].ToString();
                                                    pA.ZheKouLv = reader["zhekoulv"].ToString();
                                                    pA.ShuiLv = reader["shuilv"].ToString();
                                                    pA.HanShuiJia = reader["hanshuijia"].ToString();
                                                    pA.ShuiE = reader["shuie"].ToString();
                                                    pA.QiTaFeiYong = reader["qitafeiyong"].ToString();
                                                    pA.ZongJinE = reader["zongjine"].ToString();
                                                    pA.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                    pA.BeiZhu = reader["beizhu"].ToString();
                                                    pA.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                    pA.ID = reader["id"].ToString();
                                                    pA.KuCun = reader["kucun"].ToString();
                                                    pA.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                    // Rows from this case are added in ascending id
                                                    // order, like every other case, because of the ORDER
                                                    // BY.
                                                    productAlls.Add(pA);

                                                    id_int += 1;
                                                }
                                            }
                                        }
                                    }//判断类别匹配

                                }
                            }//循环
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The message text reports a connection failure for any exception, including a
                // missing column, an unbound parameter or a null leibie. ex.Message is the only
                // detail that tells these cases apart.
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }

        }
        #endregion

    }
}
