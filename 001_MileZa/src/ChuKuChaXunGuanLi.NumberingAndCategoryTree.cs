/*
 * Produces the next document number from a prefix, a date part and a counter, reads the payment
 * method stored for a document, and drives the left-hand category tree that limits what the query
 * grid shows. The two numbering methods read a settings record and compare its stored date part
 * with the current date at day, month or year precision. They then either restart or advance a
 * four-digit counter and hand prefix, middle and suffix to a save method. The tree methods keep
 * expand and select flags in a table keyed by node name: handlers flip those flags, reload every
 * row with getDepts, rebuild the nested model with getTrees, and collect a node's subtree names
 * into listLeiBie through readTree. chaxun then queries for those names and binds the result to
 * the grid, one page at a time when paging is on, while the zhuangTai flag keeps the selection
 * handler and the expand and collapse buttons from running into each other during a reload.
 */
using Microsoft.VisualBasic;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MileZa
{
    /// <summary>
    /// ChuKuChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChuKuChaXunGuanLi : Window
    {
        #region 构造函数
        /// <summary>
        /// 单据编号更新
        /// </summary>
        public void upZhangDanBianHaoChuKu()
        {
            // Builds the numbering triple from the settings returned by
            // MainClass.readsystemsetchuku and writes it back through gengxinSetChuKu. The three
            // locals stay empty unless one of the six format strings below matches exactly, and if
            // none matches, those empty values are what gets saved.
            string qianzhui = string.Empty;
            string zhongzhui = string.Empty;
            string houzhui = string.Empty;

            // A null settings record ends the method before anything is saved.
            SystemSet systemSet = MainClass.readsystemsetchuku();
            if (systemSet == null)
            {
                return;
            }
            // The clock is read once, so every formatted piece in the chosen branch comes from the
            // same instant.
            DateTime dt = DateTime.Now;

            // Only exact matches of these format strings are handled. The branches differ in the
            // date pattern they compare against (yyyyMMdd, yyyyMM or yyyy) and in where the prefix
            // comes from.
            if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                // The stored middle part and the current date are both turned into plain integers
                // so they can be ordered. A non-numeric stored value makes int.Parse throw here,
                // and nothing in this method catches it.
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyyMMdd}", dt));

                // A larger current value means a new period has started, so the middle becomes the
                // current value and the counter restarts at 0001.
                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    // Same period: the stored counter is parsed, advanced by one, and then
                    // left-padded with zeros to four characters.
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    // The padding chain turns 7 into 0007, 42 into 0042 and 100 into 0100. From
                    // 1000 on, the number is used as it is, so after 9999 the suffix grows to five
                    // digits (10000).
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    // A stored middle later than the current date cannot be advanced. The user is
                    // warned and the method returns without saving, so the stored numbering is
                    // left untouched.
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                // Month precision: the middle is compared with yyyyMM, so the counter restarts on
                // the first call in a new month and otherwise keeps climbing across days.
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyyMM}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                // Year precision: only a change of year resets the counter, so all numbers within
                // a year share one sequence.
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyy}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyy}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                // This format carries no prefix, so the prefix is set empty whatever the settings
                // hold.
                qianzhui = "";
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyyMMdd}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                // Same month rule as the prefixed month format, but with an empty prefix.
                qianzhui = "";
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyyMM}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                // The prefix here is taken from the settings record, so whatever QianZhui holds is
                // saved back together with the year part and the counter.
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyy}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyy}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            // The warning path and the null-settings path have already returned, so only a
            // completed branch, or an unmatched format with empty parts, reaches this save.
            gengxinSetChuKu(qianzhui, zhongzhui, houzhui);
        }
        /// <summary>
        /// 单据编号更新
        /// </summary>
        public void upZhangDanBianHao()
        {
            //前缀，中缀，后缀
            string qianzhui = string.Empty;
            // Same numbering rules as upZhangDanBianHaoChuKu, except that the settings come from
            // this window's readsystemset and the result goes to gengxinSetQZH.
            string zhongzhui = string.Empty;
            string houzhui = string.Empty;

            // Without a settings record there is nothing to advance, so nothing is saved.
            SystemSet systemSet = readsystemset();
            if (systemSet == null)
            {
                return;
            }
            DateTime dt = DateTime.Now;

            //前缀+年月日+0000递增
            if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                // Example: if the stored middle equals the current yyyyMMdd value and the stored
                // suffix is 0099, the equal branch runs and the suffix becomes 0100. If the stored
                // middle is an earlier day, the middle is replaced and the suffix restarts at
                // 0001.
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyyMMdd}", dt));//20160830

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    // The stored suffix must parse as an integer. Leading zeros as in 0042 are
                    // accepted and dropped, and the padding below restores them.
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    // Reached when the stored middle is after the current date, for example when
                    // the machine's clock is behind the stored value; nothing is saved.
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            //前缀+年月+0000递增
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                // Month precision, as in the outbound method: a new month resets the counter, and
                // days within a month share it.
                int dateint = int.Parse(string.Format("{0:yyyyMM}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            //前缀+年+0000递增
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                // Year precision: only a later year replaces the middle and resets the counter.
                int dateint = int.Parse(string.Format("{0:yyyy}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyy}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            //年月日+0000递增
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                // The prefix is forced empty for this format, so any stored QianZhui is dropped on
                // save.
                qianzhui = "";
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyyMMdd}", dt));//20160830

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            //年月+0000递增
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                // Month rule without a prefix: the saved number consists only of the yyyyMM middle
                // and the counter.
                qianzhui = "";
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyyMM}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            //年+0000递增
            else if (systemSet.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                // As in the outbound method, this branch keeps the stored prefix.
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhuidate = int.Parse(zhongzhui);
                int dateint = int.Parse(string.Format("{0:yyyy}", dt));

                if (dateint > zhongzhuidate)
                {
                    zhongzhui = string.Format("{0:yyyy}", dt);
                    houzhui = "0001";
                }
                else if (dateint == zhongzhuidate)
                {
                    int houzhuiint = int.Parse(houzhui);
                    houzhuiint++;
                    if (houzhuiint < 10)
                    {
                        houzhui = "000" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 10 && houzhuiint < 100)
                    {
                        houzhui = "00" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 100 && houzhuiint < 1000)
                    {
                        houzhui = "0" + houzhuiint.ToString();
                    }
                    else if (houzhuiint >= 1000)
                    {
                        houzhui = houzhuiint.ToString();
                    }
                }
                else if (dateint < zhongzhuidate)
                {
                    MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            // Reached only when settings were found and no branch warned; an unmatched format
            // string still arrives here with all three parts empty.
            gengxinSetQZH(qianzhui, zhongzhui, houzhui);//单据编号更新
        }
        #endregion
        #region 数据库操作
        /// <summary>
        /// 读取支付
        /// </summary>
        /// <param name="danjubianhao"></param>
        /// <returns></returns>
        public ProductAllChuKu readzhifu(string danjubianhao)
        {
            // This object is returned in every case. When no row matches or any database step
            // fails, its ZhiFuFangShi keeps the default the object was created with.
            ProductAllChuKu productAll = new ProductAllChuKu();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();

                    // The table name comes from MainClass and is concatenated into the text, while
                    // the document number is bound as a parameter. Sorting by id makes the first
                    // row read the one with the lowest id.
                    string sql = "select * from " + MainClass.softChuKuTable + " where danjubianhao=@danjubianhao  ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            using (NpgsqlDataReader returnReader = cmd.ExecuteReader())
                            {
                                // The loop body returns on the first row, so only the payment
                                // method of the lowest-id row is read, even if the document has
                                // several rows.
                                while (returnReader.Read())
                                {
                                    productAll.ZhiFuFangShi = returnReader["zhifufangshi"].ToString();
                                    return productAll;
                                }
                                return productAll;
                            }
                        }
                    }
                    catch
                    {
                        // Query and read failures are swallowed and reported as the empty result,
                        // so callers cannot tell a failure from a document that has no rows.
                        return productAll;
                    }
                }
            }
            catch
            {
                // A failure to open the connection gives the same empty result.
                return productAll;
            }
        }
        #endregion
        #region 左边Tree类别
        /// <summary>
        /// tree选择改变（分类选择）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DepartmentTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // zhuangTai is set while a reload or query is running. A selection change raised
            // during that time, for example by replacing the tree's ItemsSource in zhankaiz_Click,
            // returns here without querying.
            if (zhuangTai)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;
                // The selected item is cast to DepartmentModel, so the tree must be filled with
                // DepartmentModel objects, as getTrees provides.
                DepartmentModel det = (DepartmentModel)departmentTree.SelectedItem;
                // readTree returns the selected node and all its descendants from a fresh read of
                // the table, so choosing a parent filters the grid by every category beneath it.
                List<DepartmentModel> list = readTree(det.id, getDepts());
                // listLeiBie is rebuilt rather than appended to, so only the names of the current
                // subtree reach chaxun.
                listLeiBie.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    listLeiBie.Add(list[i].deptName);
                }
                chaxun();

            }
            // Reset after the query, and also when nothing is selected.
            zhuangTai = false;
        }

        private void DepartmentTree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The click source may be an inner element of the item template. Walking up the visual
            // tree finds the TreeViewItem that owns it, or gives null when the click fell outside
            // any item.
            TreeViewItem treeViewItem = MainClass.VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (treeViewItem != null)
            {
                // Giving a TreeViewItem focus selects it, which raises SelectedItemChanged.
                // Marking the event handled keeps the tree's own mouse handling from running after
                // that.
                treeViewItem.Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// 双击事件（自动展开与缩放）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DepartmentTree_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (departmentTree.SelectedItem != null)
            {
                DepartmentModel det = (DepartmentModel)departmentTree.SelectedItem;
                // The stored expand flag of the selected name is flipped: "0" or a missing row
                // becomes "1", and anything else becomes "0". Rows are matched by name, so every
                // row that shares that name gets the new flag.
                if (readzhuangtai(det.deptName.ToString()).Equals("0"))
                {
                    zhankaishousuo(det.deptName.ToString(), "1");
                }
                else
                {
                    zhankaishousuo(det.deptName.ToString(), "0");
                }
                // The whole tree is rebuilt from the database, so each node's IsExpanded and
                // IsSelected come from the rows just written, and the old model objects are
                // dropped.
                departmentTree.ItemsSource = getTrees(0, getDepts());
            }
        }
        /// <summary>
        /// 所有节点展开
        /// </summary>
        /// <param name="control"></param>
        /// <param name="expandNode"></param>
        private void SetNodeExpandedState(ItemsControl control, bool expandNode)
        {
            // Exceptions anywhere in the walk are swallowed, so a failure partway through leaves
            // some nodes changed and others not.
            try
            {
                if (control != null)
                {
                    foreach (var item in control.Items)
                    {
                        // ContainerFromItem returns null for items whose container has not been
                        // generated. Those items and their whole subtrees are skipped.
                        TreeViewItem treeItem = control.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                        // Leaf items are left alone; only nodes with children get the new state
                        // and are descended into.
                        if (treeItem != null && treeItem.HasItems)
                        {
                            treeItem.IsExpanded = expandNode;
                            // Expanding a node does not create its child containers by itself.
                            // Forcing a layout pass generates them so the recursive call can find
                            // the children; without it the walk would stop at the first level.
                            if (treeItem.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                            {
                                treeItem.UpdateLayout();
                            }

                            SetNodeExpandedState(treeItem, expandNode);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 读取Tree
        /// </summary>
        /// <param name="id"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        public List<DepartmentModel> readTree(int id, List<DepartmentModel> nodes)
        {
            // newList gathers the result, and nochoose holds the nodes not yet attached. Each node
            // moves from nochoose to newList at most once, so the loop below ends.
            List<DepartmentModel> newList = new List<DepartmentModel>();
            List<DepartmentModel> nochoose = new List<DepartmentModel>();

            // First pass: collect the node with the given id and its direct children. If no node
            // has that id, its children and their descendants are still returned, and an empty
            // input gives an empty list.
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].id == id)
                {
                    newList.Add(nodes[i]);
                }
                else if (nodes[i].ParentId == id)
                {
                    newList.Add(nodes[i]);
                }
                else
                {
                    nochoose.Add(nodes[i]);
                }
            }
            bool queding = false;
            // Repeats until a full pass adds nothing. newList.Count is read again on each step, so
            // nodes appended during a pass are themselves searched for children in that same pass.
            while (true)
            {
                queding = false;
                for (int i = 0; i < newList.Count; i++)
                {
                    List<int> scno = new List<int>();
                    // nochoose is scanned from the end, so scno holds indices in descending order,
                    // and removing them in that order never shifts an index still waiting to be
                    // removed.
                    for (int j = nochoose.Count - 1; j >= 0; j--)
                    {
                        if (newList[i].id == nochoose[j].ParentId)
                        {
                            queding = true;
                            newList.Add(nochoose[j]);
                            scno.Add(j);
                        }
                    }
                    for (int k = 0; k < scno.Count; k++)
                    {
                        // Removal is by item and goes through the element's equality; with
                        // reference equality this removes exactly the entry found at that index.
                        nochoose.Remove(nochoose[scno[k]]);
                    }
                }
                if (queding == false)
                {
                    break;
                }
            }
            // Example: for id 1 with nodes 1 (parent 0), 2 (parent 1), 3 (parent 2) and 4 (parent
            // 0), the first pass gives [1, 2] and leaves [3, 4]. The loop adds 3 as a child of 2,
            // finds nothing on the next pass, and returns [1, 2, 3], ordered by discovery rather
            // than by depth.
            return newList;
        }
        /// <summary>
        /// 读取状态
        /// </summary>
        /// <returns></returns>
        public string readzhuangtai(string shangpinming)
        {
            // Looks a node up by its name, not by its id. When several rows share the name, the
            // row read first decides, and without ORDER BY that choice is left to the database.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();

                    string sql = "SELECT * FROM " + MainClass.softShangPinMingTree + " WHERE shangpinming = @shangpinming;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@shangpinming", shangpinming);
                            using (NpgsqlDataReader returnReader = cmd.ExecuteReader())
                            {
                                while (returnReader.Read())
                                {
                                    // The flag is returned as text; a NULL column becomes an empty
                                    // string, which callers treat as anything other than "0".
                                    return returnReader["isexpand"].ToString();
                                }
                                // No matching row and any failure both give "0", so an unknown
                                // name is treated as collapsed.
                                return "0";
                            }
                        }
                    }
                    catch
                    {
                        return "0";
                    }

                }
            }
            catch
            {
                return "0";
            }
        }
        /// <summary>
        /// 伸展和收索列表
        /// </summary>
        /// <param name="shangpinming"></param>
        /// <param name="isexpand"></param>
        public void zhankaishousuo(string shangpinming, string isexpand)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();

                    // Clears the selected flag on every row of the table first, so afterwards only
                    // the rows with the given name can be marked selected. This update sits
                    // outside the inner try, so if it fails, the outer catch skips the second
                    // update as well.
                    string aa1 = "UPDATE " + MainClass.softShangPinMingTree + " SET  isselected = @isselected;";
                    using (NpgsqlCommand cmd7 = new NpgsqlCommand(aa1, conn))
                    {
                        cmd7.Parameters.AddWithValue("@isselected", "0");
                        // ExecuteReader runs the UPDATE, and the reader is opened and disposed
                        // without reading anything.
                        using (NpgsqlDataReader returnReader = cmd7.ExecuteReader())
                        {

                        }
                    }
                    // Sets the expand flag and marks the node selected on every row with this
                    // name. A name with no row changes nothing here, but the first update has
                    // already cleared every selection.
                    string sql = "UPDATE " + MainClass.softShangPinMingTree + " SET isexpand=@isexpand , isselected = @isselected  WHERE shangpinming =@shangpinming;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@shangpinming", shangpinming);
                            cmd.Parameters.AddWithValue("@isexpand", isexpand);
                            cmd.Parameters.AddWithValue("@isselected", "1");
                            using (NpgsqlDataReader returnReader = cmd.ExecuteReader())
                            {
                                return;
                            }
                        }
                    }
                    catch
                    {
                        // Errors from this update are swallowed; the caller gets no signal either
                        // way.
                        return;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 获取department列表
        /// </summary>
        /// <returns></returns>
        public List<DepartmentModel> getDepts()
        {
            // The list is returned even on failure, holding whatever rows were converted before
            // the error; a failed open gives an empty list.
            List<DepartmentModel> list = new List<DepartmentModel>();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();

                    // Ordering by id sets the order of siblings in the tree that getTrees builds
                    // from this list.
                    string sql = "SELECT * FROM " + MainClass.softShangPinMingTree + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                        {
                            using (NpgsqlDataReader returnReader = cmd.ExecuteReader())
                            {
                                while (returnReader.Read())
                                {
                                    bool isex = false;
                                    // Only the text "0" means collapsed. Any other value,
                                    // including the empty string from NULL, gives an expanded
                                    // node.
                                    if (returnReader["isexpand"].ToString().Equals("0"))
                                    {
                                        isex = false;
                                    }
                                    else
                                    {
                                        isex = true;
                                    }
                                    bool issl = false;
                                    // Only "1" means selected; every other value gives false.
                                    if (returnReader["isselected"].ToString().Equals("1"))
                                    {
                                        issl = true;
                                    }
                                    else
                                    {
                                        issl = false;
                                    }
                                    // The dengji column is used as the parent id, and getTrees(0,
                                    // ...) treats 0 as the top level. Both id and dengji must
                                    // parse as integers; a failure here jumps to the inner catch
                                    // and ends reading early.
                                    list.Add(new DepartmentModel
                                    {
                                        id = int.Parse(returnReader["id"].ToString()),
                                        deptName = returnReader["shangpinming"].ToString(),
                                        ParentId = int.Parse(returnReader["dengji"].ToString()),
                                        IsExpanded = isex,
                                        IsSelected = issl

                                    });
                                }
                            }
                            return list;
                        }
                    }
                    catch
                    {
                        return list;
                    }
                }
            }
            catch
            {
                return list;
            }
        }
        /// <summary>
        /// Same read as getDepts, except that IsSelected is always false, so a tree built from this
        /// list shows no stored selection.
        /// </summary>
        public List<DepartmentModel> getDeptsoly()
        {
            List<DepartmentModel> list = new List<DepartmentModel>();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();

                    string sql = "SELECT * FROM " + MainClass.softShangPinMingTree + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                        {
                            using (NpgsqlDataReader returnReader = cmd.ExecuteReader())
                            {
                                while (returnReader.Read())
                                {
                                    bool isex = false;
                                    if (returnReader["isexpand"].ToString().Equals("0"))
                                    {
                                        isex = false;
                                    }
                                    else
                                    {
                                        isex = true;
                                    }
                                    list.Add(new DepartmentModel
                                    {
                                        id = int.Parse(returnReader["id"].ToString()),
                                        deptName = returnReader["shangpinming"].ToString(),
                                        ParentId = int.Parse(returnReader["dengji"].ToString()),
                                        IsExpanded = isex,
                                        IsSelected = false

                                    });
                                }
                            }
                            return list;
                        }
                    }
                    catch
                    {
                        return list;
                    }
                }
            }
            catch
            {
                return list;
            }
        }
        /// <summary>
        /// 显示结构
        /// </summary>
        /// <param name="parentid"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        public List<DepartmentModel> getTrees(int parentid, List<DepartmentModel> nodes)
        {
            // Splits the input into the nodes directly under parentid and all others. Each child
            // level is searched only among the others, so a node is never placed again at the
            // level it was just placed on.
            List<DepartmentModel> treelist = nodes.Where(x => x.ParentId == parentid).ToList();
            List<DepartmentModel> removenode = nodes.Where(x => !(x.ParentId == parentid)).ToList();
            foreach (var item in treelist)
            {
                // Each node's Nodes is overwritten in place, so the objects passed in are changed.
                // Example: with A (id 1, parent 0), B (id 2, parent 1) and C (id 3, parent 2),
                // getTrees(0, ...) returns [A] with A.Nodes = [B] and B.Nodes = [C]; a node whose
                // parent id is neither 0 nor any node's id never appears.
                item.Nodes = getTrees(item.id, removenode);
            }
            return treelist;
        }
        /// <summary>
        /// 实现父类查找方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Walks up through visual parents until it meets an object whose runtime type is
            // exactly T, so subclasses of T do not match. It returns null once it passes the top
            // of the tree without a match. VisualTreeHelper.GetParent accepts only Visual or
            // Visual3D objects, so starting from anything else throws.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }
        /// <summary>
        /// 展开左侧tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zhankaiz_Click(object sender, RoutedEventArgs e)
        {
            // Same re-entry guard as the selection handler.
            if (zhuangTai)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;
                DepartmentModel det = (DepartmentModel)departmentTree.SelectedItem;
                // The subtree is computed before the flags change. Only expand and select flags
                // are written below, so the set of names stays the same.
                List<DepartmentModel> list = readTree(det.id, getDepts());
                // Toggles the same way as the double-click handler: a stored "0" or a missing row
                // becomes expanded, and anything else becomes collapsed.
                if (readzhuangtai(det.deptName.ToString()).Equals("0"))
                {
                    zhankaishousuo(det.deptName.ToString(), "1");
                }
                else
                {
                    zhankaishousuo(det.deptName.ToString(), "0");
                }
                // Rebuilding the ItemsSource can raise SelectedItemChanged; zhuangTai is still
                // set, so that handler returns early and the query below runs once.
                departmentTree.ItemsSource = getTrees(0, getDepts());
                listLeiBie.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    listLeiBie.Add(list[i].deptName);
                }
                // The grid is refreshed for the node that was selected before the rebuild, and its
                // subtree remains the filter.
                chaxun();

            }
            zhuangTai = false;
        }
        /// <summary>
        /// 收索左侧tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shousuoz_Click(object sender, RoutedEventArgs e)
        {
            if (zhuangTai)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;
                DepartmentModel det = (DepartmentModel)departmentTree.SelectedItem;
                List<DepartmentModel> list = readTree(det.id, getDepts());
                // Both branches write "0", so the selected node always ends up collapsed and
                // marked selected in the stored table, whatever its earlier flag was.
                if (readzhuangtai(det.deptName.ToString()).Equals("0"))
                {
                    zhankaishousuo(det.deptName.ToString(), "0");
                }
                else
                {
                    zhankaishousuo(det.deptName.ToString(), "0");
                }
                departmentTree.ItemsSource = getTrees(0, getDepts());
                listLeiBie.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    listLeiBie.Add(list[i].deptName);
                }
                // As in the expand handler, the query still covers the node's whole subtree;
                // collapsing changes only how the tree looks.
                chaxun();

            }
            zhuangTai = false;
        }
        #endregion

        #region 键盘事件
        #endregion

        #region 按钮事件
        /// <summary>
        /// 展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zhankai_Click(object sender, RoutedEventArgs e)
        {
            // Expands every node whose container exists, without writing the stored isexpand
            // flags, so the next rebuild from getDepts brings back the stored state. It then calls
            // chaxunAll instead of the subtree query chaxun.
            SetNodeExpandedState(this.departmentTree, true);

            chaxunAll();

        }
        /// <summary>
        /// 收索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shousuo_Click(object sender, RoutedEventArgs e)
        {
            // Collapses all existing containers without writing the stored flags. It then empties
            // both result collections and detaches the grid so nothing is shown, while listLeiBie
            // keeps the last subtree names.
            SetNodeExpandedState(this.departmentTree, false);
            productAlls.Clear();
            chaProductAlls.Clear();
            dataGrid.ItemsSource = null;


        }
        /// <summary>
        /// 查询
        /// </summary>
        public void chaxun()
        {
            // Old pages are dropped first, so a refused page size never leaves stale pages behind.
            chaProductAlls.Clear();

            if (checkFenYe.IsChecked == true)
            {
                // An empty or non-numeric page size is refused with zero, because neither can
                // size a page.
                int fyts;
                if (!int.TryParse(txtFYTS.Text.Trim(), out fyts) || fyts == 0)
                {
                    MessageBox.Show("分页显示条目数不能为0");
                    return;
                }
            }

            // The all-records option passes only the category names. Otherwise the start date, end
            // date and condition text are trimmed and passed along with the names, and the results
            // are then read from productAlls.
            if (radioquanbu.IsChecked == true)
            {
                readRuKuTree(listLeiBie);
            }
            else
            {
                readRuKuTiaoJianTree(dateEditKS.Text.Trim(), dateEditJS.Text.Trim(), txtTiaoJian.Text.Trim(), listLeiBie);
            }

            if (checkFenYe.IsChecked == true)
            {

                // The page size text was already checked above. listFenZu splits productAlls into
                // a list of pages of that size.
                chaProductAlls = listFenZu(productAlls, int.Parse(txtFYTS.Text.Trim()));
                if (chaProductAlls.Count > 0)
                {
                    // Each new query starts on the first page. yeShu is the zero-based page index
                    // and is shown to the user as yeShu + 1.
                    yeShu = 0;
                    // ItemsSource is cleared before it is set, because assigning the same
                    // collection instance again would not make the grid reload.
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    // The label reports the page count, the one-based current page and the number
                    // of rows on that page, not the total number of records.
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    // With no pages there is nothing to page through, so the whole collection is
                    // bound and the label is blanked.
                    yeShu = 0;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = productAlls;
                    labShuoMing.Content = "";
                }
            }
            else
            {
                yeShu = 0;
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = productAlls;

                // Without paging, everything counts as one page and the label shows the full
                // number of records.
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";

            }
        }
        #endregion

    }
}
