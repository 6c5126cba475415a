/*
 * Records one purchase-entry row, advances a document-number counter kept in system settings, and
 * drives a category tree that filters the query window's records. Tree data comes from a table of
 * named nodes: its dengji column holds the parent id, and its isexpand and isselected columns keep
 * the tree's display state. getDepts reads that table, getTrees nests it, and the handlers rebuild
 * departmentTree.ItemsSource from it after zhankaishousuo writes changes. Selecting or toggling a
 * node uses readTree to gather that node and all its descendants into listLeiBie, which chaxun
 * then uses to load records and page them into dataGrid. The zhuangTai flag is shared by those
 * handlers so that a refresh started in one does not re-enter another. Each database helper opens
 * its own connection per call and turns failures into default results instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Npgsql;
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows.Media;

namespace MileZa
{
    /// <summary>
    /// ChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChaXunGuanLi : Window
    {
        // 单张入库单录入
        public Boolean ruKuTuiHuo(ProductAll product)
        {
            // Returns true once the insert has run and false on any exception, whether it comes
            // from opening the connection or from building and running the command; the caller
            // gets no detail about the failure.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                  
                    // The table name is concatenated from MainClass.softRuKuTable, while every
                    // value goes in as a named parameter. Each @name in the values list needs a
                    // matching AddWithValue below, or the command fails and the method returns
                    // false.
                    string sql = "insert into " + MainClass.softRuKuTable + " (danjubianhao,gongyingshang,lianxiren,rukushijian,jingshouren,benciyingfu,fukuanzhanghu,zhifufangshi,danjubeizhu,bianhao,shangpinmingcheng,guige,shangpinleibie,danwei,shuliang,danjia,zhekoulv,shuilv,hanshuijia,shuie,zongjine,qitafeiyong,chukudanjia,beizhu,danjuxuhao,cangkumingcheng,kucun,dayinfou,xingzhi,tiaoxingma,shenhe) values (@danjubianhao,@gongyingshang,@lianxiren,@rukushijian,@jingshouren,@benciyingfu,@fukuanzhanghu,@zhifufangshi,@danjubeizhu,@bianhao,@shangpinmingcheng,@guige,@shangpinleibie,@danwei,@shuliang,@danjia,@zhekoulv,@shuilv,@hanshuijia,@shuie,@zongjine,@qitafeiyong,@chukudanjia,@beizhu,@danjuxuhao,@cangkumingcheng,@kucun,@dayinfou,@xingzhi,@tiaoxingma,@shenhe);";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", product.DanJuBianHao);
                            cmd.Parameters.AddWithValue("@gongyingshang", product.GongYingShang);
                            cmd.Parameters.AddWithValue("@lianxiren", product.LianXiRen);
                            cmd.Parameters.AddWithValue("@rukushijian", product.RuKuShiJian);
                            cmd.Parameters.AddWithValue("@jingshouren", product.JingShouRen);
                            cmd.Parameters.AddWithValue("@benciyingfu", product.BenCiYingFu);
                            cmd.Parameters.AddWithValue("@fukuanzhanghu", product.FuKuanZhangHu);
                            cmd.Parameters.AddWithValue("@zhifufangshi", product.ZhiFuFangShi);
                            cmd.Parameters.AddWithValue("@danjubeizhu", product.DanJuBeiZhu);
                            cmd.Parameters.AddWithValue("@bianhao", product.BianHao);
                            cmd.Parameters.AddWithValue("@shangpinmingcheng", product.ShangPinMingCheng);
                            cmd.Parameters.AddWithValue("@guige", product.GuiGe);
                            cmd.Parameters.AddWithValue("@shangpinleibie", product.ShangPinLeiBie);
                            cmd.Parameters.AddWithValue("@danwei", product.DanWei);
                            cmd.Parameters.AddWithValue("@shuliang", product.ShuLiang);
                            cmd.Parameters.AddWithValue("@danjia", product.DanJia);
                            cmd.Parameters.AddWithValue("@zhekoulv", product.ZheKouLv);
                            cmd.Parameters.AddWithValue("@shuilv", product.ShuiLv);
                            cmd.Parameters.AddWithValue("@hanshuijia", product.HanShuiJia);
                            cmd.Parameters.AddWithValue("@shuie", product.ShuiE);
                            cmd.Parameters.AddWithValue("@zongjine", product.ZongJinE);
                            cmd.Parameters.AddWithValue("@qitafeiyong", product.QiTaFeiYong);
                            cmd.Parameters.AddWithValue("@chukudanjia", product.ChuKuDanJia);
                            cmd.Parameters.AddWithValue("@beizhu", product.BeiZhu);
                            cmd.Parameters.AddWithValue("@danjuxuhao", product.DanJuXuHao);
                            cmd.Parameters.AddWithValue("@cangkumingcheng", product.CangKuMingCheng);
                            // kucun and dayinfou are not taken from the product: every inserted
                            // row starts with stock "0" and the not-printed marker.
                            cmd.Parameters.AddWithValue("@kucun", "0");
                            cmd.Parameters.AddWithValue("@dayinfou", "未打印");
                            cmd.Parameters.AddWithValue("@xingzhi", product.XingZhi);
                            cmd.Parameters.AddWithValue("@tiaoxingma", product.TiaoXingMa);
                            // Rows whose handler equals MainClass.softAdmin are stored with shenhe
                            // "1", and all others with "0". A null JingShouRen makes this Equals
                            // call throw, and the inner catch turns that into false.
                            if (!product.JingShouRen.Equals(MainClass.softAdmin))
                            {
                                cmd.Parameters.AddWithValue("@shenhe", "0");
                            }
                            else
                            {
                                cmd.Parameters.AddWithValue("@shenhe", "1");
                            }
                            // ExecuteReader only runs the insert here; the empty using block
                            // disposes the reader at once, and no affected-row count is checked.
                            using (NpgsqlDataReader lerdr = cmd.ExecuteReader())
                            {
                            }
                        }
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        // 更新单据编号
        public void upZhangDanBianHao()
        {
            // Builds the next document number from a prefix, a date stamp and a counter, then
            // saves the three parts through gengxinSetQZH. The six formats differ only in how
            // precise the stamp is (yyyyMMdd, yyyyMM or yyyy) and in whether a prefix is used.
            string qianZui = string.Empty;
            string zhongZui = string.Empty;
            string houZui = string.Empty;
            SystemSet ss = readsystemset();
            // Without stored settings, nothing is computed or saved.
            if (ss == null)
            {
                return;
            }
            DateTime time = System.DateTime.Now;
            // 前缀+年月日+0000递增
            if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                qianZui = ss.QianZhui;
                zhongZui = ss.ZhongZhui;
                houZui = ss.HouZhui;
                // ZhongZhui and HouZhui must parse as integers, because int.Parse throws otherwise
                // and nothing here catches it. An eight-digit yyyyMMdd value still fits in an int.
                int zz = int.Parse(zhongZui);
                int ds = int.Parse(String.Format("{0:yyyyMMdd}", time));
                // A current stamp newer than the stored one starts a new period: the stamp is
                // replaced and the counter restarts at "0001". An equal stamp keeps the period and
                // increments the counter.
                if (ds > zz)
                {
                    zhongZui = String.Format("{0:yyyyMMdd}", time);
                    houZui = "0001";
                }
                else if (ds == zz)
                {
                    // The counter is padded with zeros to four digits, so "0009" becomes 10 and
                    // then "0010", and "0099" becomes "0100". From 10000 up no padding is added,
                    // so "9999" yields "10000".
                    int a = int.Parse(houZui) + 1;
                    if (a < 10)
                    {
                        houZui = "000" + a.ToString();
                    }
                    else if (a >= 10 && a < 100)
                    {
                        houZui = "00" + a.ToString();
                    }
                    else if (a >= 100 && a < 1000)
                    {
                        houZui = "0" + a.ToString();
                    }
                    else if (a >= 1000)
                    {
                        houZui = a.ToString();
                    }
                }
                else if (ds < zz)
                {
                    // A stored stamp later than the current clock is treated as a data error: the
                    // message is shown and the stored parts stay unchanged.
                    System.Windows.MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                qianZui = ss.QianZhui;
                zhongZui = ss.ZhongZhui;
                houZui = ss.HouZhui;
                int zz = int.Parse(zhongZui);
                int ds = int.Parse(String.Format("{0:yyyyMM}", time));
                if (ds > zz)
                {
                    zhongZui = String.Format("{0:yyyyMM}", time);
                    houZui = "0001";
                }
                else if (ds == zz)
                {
                    int a = int.Parse(houZui) + 1;
                    if (a < 10)
                    {
                        houZui = "000" + a.ToString();
                    }
                    else if (a >= 10 && a < 100)
                    {
                        houZui = "00" + a.ToString();
                    }
                    else if (a >= 100 && a < 1000)
                    {
                        houZui = "0" + a.ToString();
                    }
                    else if (a >= 1000)
                    {
                        houZui = a.ToString();
                    }
                }
                else if (ds < zz)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                qianZui = ss.QianZhui;
                zhongZui = ss.ZhongZhui;
                houZui = ss.HouZhui;
                int zz = int.Parse(zhongZui);
                int ds = int.Parse(String.Format("{0:yyyy}", time));
                if (ds > zz)
                {
                    zhongZui = String.Format("{0:yyyy}", time);
                    houZui = "0001";
                }
                else if (ds == zz)
                {
                    int a = int.Parse(houZui) + 1;
                    if (a < 10)
                    {
                        houZui = "000" + a.ToString();
                    }
                    else if (a >= 10 && a < 100)
                    {
                        houZui = "00" + a.ToString();
                    }
                    else if (a >= 100 && a < 1000)
                    {
                        houZui = "0" + a.ToString();
                    }
                    else if (a >= 1000)
                    {
                        houZui = a.ToString();
                    }
                }
                else if (ds < zz)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                qianZui = "";
                zhongZui = ss.ZhongZhui;
                houZui = ss.HouZhui;
                int zz = int.Parse(zhongZui);
                int ds = int.Parse(String.Format("{0:yyyyMMdd}", time));
                if (ds > zz)
                {
                    zhongZui = String.Format("{0:yyyyMMdd}", time);
                    houZui = "0001";
                }
                else if (ds == zz)
                {
                    int a = int.Parse(houZui) + 1;
                    if (a < 10)
                    {
                        houZui = "000" + a.ToString();
                    }
                    else if (a >= 10 && a < 100)
                    {
                        houZui = "00" + a.ToString();
                    }
                    else if (a >= 100 && a < 1000)
                    {
                        houZui = "0" + a.ToString();
                    }
                    else if (a >= 1000)
                    {
                        houZui = a.ToString();
                    }
                }
                else if (ds < zz)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                qianZui = "";
                zhongZui = ss.ZhongZhui;
                houZui = ss.HouZhui;
                int zz = int.Parse(zhongZui);
                int ds = int.Parse(String.Format("{0:yyyyMM}", time));
                if (ds > zz)
                {
                    zhongZui = String.Format("{0:yyyyMM}", time);
                    houZui = "0001";
                }
                else if (ds == zz)
                {
                    int a = int.Parse(houZui) + 1;
                    if (a < 10)
                    {
                        houZui = "000" + a.ToString();
                    }
                    else if (a >= 10 && a < 100)
                    {
                        houZui = "00" + a.ToString();
                    }
                    else if (a >= 100 && a < 1000)
                    {
                        houZui = "0" + a.ToString();
                    }
                    else if (a >= 1000)
                    {
                        houZui = a.ToString();
                    }
                }
                else if (ds < zz)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            else if (ss.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                qianZui = ss.QianZhui;
                zhongZui = ss.ZhongZhui;
                houZui = ss.HouZhui;
                int zz = int.Parse(zhongZui);
                int ds = int.Parse(String.Format("{0:yyyy}", time));
                if (ds > zz)
                {
                    zhongZui = String.Format("{0:yyyy}", time);
                    houZui = "0001";
                }
                else if (ds == zz)
                {
                    int a = int.Parse(houZui) + 1;
                    if (a < 10)
                    {
                        houZui = "000" + a.ToString();
                    }
                    else if (a >= 10 && a < 100)
                    {
                        houZui = "00" + a.ToString();
                    }
                    else if (a >= 100 && a < 1000)
                    {
                        houZui = "0" + a.ToString();
                    }
                    else if (a >= 1000)
                    {
                        houZui = a.ToString();
                    }
                }
                else if (ds < zz)
                {
                    System.Windows.MessageBox.Show("数据库内部错误");
                    return;
                }
            }
            // Reached after any matched branch whose stamp is not behind the stored one, and also
            // when no format matched.
            gengxinSetQZH(qianZui, zhongZui, houZui);
        }
        
        // 收付款信息
        public ProductAll readzhifu(string danjubianhao)
        {
            // Returned with empty payment fields when no row matches or the query fails, so an
            // empty result stands for both cases.
            ProductAll product = new ProductAll();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // Only the row with the lowest id among the rows for this document number is
                    // used; ascending order puts that row first.
                    string sql = "select * from " + MainClass.softRuKuTable + " where danjubianhao=@danjubianhao  ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            using (NpgsqlDataReader lerdr = cmd.ExecuteReader())
                            {
                                while (lerdr.Read())
                                {
                                    product.ZhiFuFangShi = lerdr["zhifufangshi"].ToString();
                                    product.FuKuanZhangHu = lerdr["fukuanzhanghu"].ToString();
                                    // Returning inside the loop means at most one row is read.
                                    return product;
                                }
                                return product;
                            }
                        }
                    }
                    catch
                    {
                        return product;
                    }
                }
            }
            catch
            {
                return product;
            }
        }



        // 标记：树形四
        // 点击树节点选择产品
        private void DepartmentTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // zhuangTai is true while this handler or the expand and collapse button handlers are
            // refreshing. Rebinding the tree or reloading data can raise this event again, and the
            // early return stops that nested run.
            if(zhuangTai)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;
                DepartmentModel item = (DepartmentModel)departmentTree.SelectedItem;
                // readTree returns the chosen node plus every descendant, so picking a parent
                // category also filters on all its subcategories. getDepts is read again here, so
                // the list follows the table rather than the bound tree.
                List<DepartmentModel> list = readTree(item.id, getDepts());
                // listLeiBie holds category names, not ids; chaxun hands these names to the record
                // queries.
                listLeiBie.Clear();
                for (int i = 0; i < list.Count;i++ )
                {
                    listLeiBie.Add(list[i].deptName); 
                }
                chaxun();
            }
            // Reset outside the if, so the guard is cleared even when nothing was selected.
            zhuangTai = false;
        }

        /// <summary>
        /// Runs on the tunnelling route of a mouse press. It finds the TreeViewItem containing the
        /// click target by walking up the visual tree, gives it focus, and marks the event handled
        /// so the TreeView's own mouse handling does not run. Presses outside any item pass through
        /// unchanged.
        /// </summary>
        private void DepartmentTree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var treeViewItem = MainClass.VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Toggles the stored expand flag of the selected node by name ("0" becomes "1", anything
        /// else becomes "0"). It then rebuilds the whole tree from the table so the bound
        /// IsExpanded and IsSelected values show the new state. Unlike zhankaiz_Click, it does not
        /// rerun the record query.
        /// </summary>
        private void DepartmentTree_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (departmentTree.SelectedItem != null)
            {
                DepartmentModel item = (DepartmentModel)departmentTree.SelectedItem;
                if (readzhuangtai(item.deptName.ToString()).Equals("0"))
                {
                    zhankaishousuo(item.deptName.ToString(), "1");
                }
                else
                {
                    zhankaishousuo(item.deptName.ToString(), "0");
                }
                departmentTree.ItemsSource = getTrees(0, getDepts());
            }
        }

        /// <summary>
        /// Recursively sets IsExpanded on every generated TreeViewItem that has children. Only the
        /// visual containers change; the isexpand column is not written, so the next rebuild from
        /// getDepts restores the stored state. Items without a generated container yield null and
        /// are skipped, and any exception ends the walk silently.
        /// </summary>
        private void SetNodeExpandedState(ItemsControl control, Boolean expandNode)
        {
            try
            {
                if (control != null)
                {
                    foreach (object item in control.Items)
                    {
                        var treeViewItem = control.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                        if (treeViewItem != null && treeViewItem.HasItems)
                        {
                            treeViewItem.IsExpanded = expandNode;

                            // Expanding a node does not create its child containers at once;
                            // UpdateLayout forces them to be generated so the recursive
                            // ContainerFromItem calls can find them.
                            if (treeViewItem.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                            {
                                treeViewItem.UpdateLayout();
                            }

                            SetNodeExpandedState(treeViewItem, expandNode);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Collects the node with the given id and its direct children. It then keeps moving nodes
        /// from the remainder list whose ParentId matches any collected id, until a full pass adds
        /// nothing. Example: with nodes 1 (parent 0), 2 (parent 1), 3 (parent 2) and 4 (parent 0),
        /// readTree(1) first takes 1 and 2, then takes 3 through 2, and leaves 4 out.
        /// </summary>
        public List<DepartmentModel> readTree(int id, List<DepartmentModel> nodes)
        {
            List<DepartmentModel> list = new List<DepartmentModel>();
            List<DepartmentModel> list2 = new List<DepartmentModel>();
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].id == id)
                {
                    list.Add(nodes[i]);
                }
                else if (nodes[i].ParentId == id)
                {
                    list.Add(nodes[i]);
                }
                else
                {
                    list2.Add(nodes[i]);
                }
            }
            bool bIsAdd = false;
            while (true)
            {
                bIsAdd = false;
                // list.Count is read again on each step of j, so nodes appended during a pass are
                // searched for their own children in that same pass.
                for (int j = 0; j < list.Count; j++)
                {
                    List<int> list3 = new List<int>();
                    // Indices are gathered from high to low, so removing them in that order below
                    // leaves the lower indices still pointing at the right nodes.
                    for (int k = list2.Count - 1; k >= 0; k--)
                    {
                        if (list[j].id == list2[k].ParentId)
                        {
                            bIsAdd = true;
                            list.Add(list2[k]);
                            list3.Add(k);
                        }

                    }
                    for (int l = 0; l < list3.Count; l++)
                    {
                        list2.Remove(list2[list3[l]]);
                    }
                }
                // Stops once a full pass finds no new child. Each node leaves list2 when it is
                // added, so the loop ends.
                if (!bIsAdd)
                {
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the isexpand text of the first row whose shangpinming matches. It returns "0"
        /// when no row matches or the query fails, so callers treat unknown names the same as
        /// collapsed ones.
        /// </summary>
        public string readzhuangtai(string shangpinming)
        {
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
                            using (NpgsqlDataReader lerdr = cmd.ExecuteReader())
                            {
                                while (lerdr.Read())
                                {
                                    return lerdr["isexpand"].ToString();
                                }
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
        /// Runs two updates on one connection: the first clears isselected on every row, and the
        /// second gives rows with this name the new isexpand value and isselected "1". After the
        /// next getDepts read, only those rows come back selected. The first update sits outside
        /// the inner try, so if it fails the second one is skipped; every failure is swallowed.
        /// </summary>
        public void zhankaishousuo(string shangpinming,string isexpand)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "UPDATE " + MainClass.softShangPinMingTree + " SET  isselected = @isselected;";
                    using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                    {
                        cmd.Parameters.AddWithValue("@isselected", "0");
                        using (NpgsqlDataReader lerdr = cmd.ExecuteReader())
                        {
                        }
                    }
                    string sql2 = "UPDATE " + MainClass.softShangPinMingTree + " SET isexpand=@isexpand , isselected = @isselected  WHERE shangpinming =@shangpinming;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql2, conn))
                        {
                            cmd.Parameters.AddWithValue("@shangpinming", shangpinming);
                            cmd.Parameters.AddWithValue("@isexpand", isexpand);
                            cmd.Parameters.AddWithValue("@isselected", "1");
                            using (NpgsqlDataReader lerdr = cmd.ExecuteReader())
                            {
                            }
                        }
                        return;
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Maps each row to a DepartmentModel: dengji becomes the parent id, isexpand "0" means
        /// collapsed and any other value expanded, and isselected "1" means selected and any other
        /// value not. If an id or dengji value fails to parse, the catch returns the rows mapped so
        /// far. If the connection fails, the list is empty.
        /// </summary>
        public List<DepartmentModel> getDepts()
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
                            using (NpgsqlDataReader lerdr = cmd.ExecuteReader())
                            {
                                while (lerdr.Read())
                                {
                                    Boolean bo = false;
                                    if (lerdr["isexpand"].ToString().Equals("0"))
                                    {
                                        bo = false;
                                    }
                                    else
                                    {
                                        bo = true;
                                    }
                                    Boolean boselect = false;
                                    if (lerdr["isselected"].ToString().Equals("1"))
                                    {
                                        boselect = true;
                                    }
                                    else
                                    {
                                        boselect = false;
                                    }
                                    list.Add(new DepartmentModel
                                    {
                                        id = int.Parse(lerdr["id"].ToString()),
                                        deptName = lerdr["shangpinming"].ToString(),
                                        ParentId = int.Parse(lerdr["dengji"].ToString()),
                                        IsExpanded = bo,
                                        IsSelected = boselect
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
        /// Same mapping as getDepts, except IsSelected is always false, so the result carries no
        /// stored selection.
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
                            using (NpgsqlDataReader lerdr = cmd.ExecuteReader())
                            {
                                while (lerdr.Read())
                                {
                                    Boolean bo = false;
                                    if (lerdr["isexpand"].ToString().Equals("0"))
                                    {
                                        bo = false;
                                    }
                                    else
                                    {
                                        bo = true;
                                    }
                                    list.Add(new DepartmentModel
                                    {
                                        id = int.Parse(lerdr["id"].ToString()),
                                        deptName = lerdr["shangpinming"].ToString(),
                                        ParentId = int.Parse(lerdr["dengji"].ToString()),
                                        IsExpanded = bo,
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
        /// Nests the flat list by parent id. The nodes whose ParentId equals parentid form this
        /// level, and each one gets its Nodes from a recursive call on the remaining nodes.
        /// Example: with A (id 1, parent 0), B (2, parent 1) and C (3, parent 2), getTrees(0, …)
        /// returns [A], where A.Nodes is [B] and B.Nodes is [C]. Each call passes a strictly
        /// smaller list, so the recursion ends. Nodes whose parent chain never reaches parentid are
        /// left out, and the Nodes property of the passed objects is overwritten.
        /// </summary>
        public List<DepartmentModel> getTrees(int parentid, List<DepartmentModel> nodes)
        {
            var query = (from x in nodes
                         where x.ParentId == parentid
                         select x).ToList();
            var others = (from x in nodes
                          where x.ParentId != parentid
                          select x).ToList();
            foreach (DepartmentModel item in query)
            {
                item.Nodes = getTrees(item.id, others);
            }
            return query;
        }
        /// <summary>
        /// Walks up the visual tree to the first element whose runtime type is exactly T, not a
        /// subclass, and returns null when there is none.
        /// </summary>
        internal static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }
        /// <summary>
        /// Toggles the selected node's stored expand state as the double-click handler does,
        /// rebuilds the tree, and then filters records on the node and its descendants. The
        /// descendant list comes from a fresh getDepts read taken before the toggle, so it does not
        /// depend on the rebuilt tree.
        /// </summary>
        private void zhankaiz_Click(object sender, RoutedEventArgs e)
        {
            if (zhuangTai)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;
                DepartmentModel item = (DepartmentModel)departmentTree.SelectedItem;
                List<DepartmentModel> list = readTree(item.id, getDepts());
                if (readzhuangtai(item.deptName.ToString()).Equals("0"))
                {
                    zhankaishousuo(item.deptName.ToString(), "1");
                }
                else
                {
                    zhankaishousuo(item.deptName.ToString(), "0");
                }
                departmentTree.ItemsSource = getTrees(0, getDepts());
                listLeiBie.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    listLeiBie.Add(list[i].deptName);
                }
                chaxun();
            }
            zhuangTai = false;
        }

        /// <summary>
        /// Both branches store "0", so the selected node is always saved as collapsed whatever its
        /// current state. The rest matches zhankaiz_Click.
        /// </summary>
        private void shousuoz_Click(object sender, RoutedEventArgs e)
        {
            if (zhuangTai)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;
                DepartmentModel item = (DepartmentModel)departmentTree.SelectedItem;
                List<DepartmentModel> list = readTree(item.id, getDepts());
                if (readzhuangtai(item.deptName.ToString()).Equals("0"))
                {
                    zhankaishousuo(item.deptName.ToString(), "0");
                }
                else
                {
                    zhankaishousuo(item.deptName.ToString(), "0");
                }
                departmentTree.ItemsSource = getTrees(0, getDepts());
                listLeiBie.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    listLeiBie.Add(list[i].deptName);
                }
                chaxun();
            }
            zhuangTai = false;
        }
        /// <summary>
        /// Expands every generated tree item on screen without changing stored state, then reloads
        /// records through chaxunAll.
        /// </summary>
        private void zhankai_Click(object sender, RoutedEventArgs e)
        {
            SetNodeExpandedState(departmentTree, true);
            chaxunAll();
        }
        /// <summary>
        /// Collapses the visible tree, empties both the record list and the paged list, and unbinds
        /// the grid. Stored isexpand values are left unchanged.
        /// </summary>
        private void shousuo_Click(object sender, RoutedEventArgs e)
        {
            SetNodeExpandedState(departmentTree, false);
            productAlls.Clear();
            chaProductAlls.Clear();
            dataGrid.ItemsSource = null;
        }



        /// <summary>
        /// Loads records for the categories in listLeiBie: either all of them, or only those
        /// matching the date range and condition text, depending on radioquanbu. It then shows them
        /// in dataGrid, split into pages when paging is on.
        /// </summary>
        public void chaxun()
        {
            chaProductAlls.Clear();
            // 判断
            int fyts;
            // The page size is validated only when paging is on. Text that fails to parse, or a
            // value of 0, stops the method before any query runs.
            if (checkFenYe.IsChecked == true && (!int.TryParse(txtFYTS.Text.Trim(), out fyts) || fyts == 0))
            {
                System.Windows.MessageBox.Show("分页显示条目数不能为0");
                return;
            }
            if (radioquanbu.IsChecked == true)
            {
                readRuKuTree(listLeiBie);
            }
            else
            {
                readRuKuTiaoJianTree(dateEditKS.Text.Trim(), dateEditJS.Text.Trim(), txtTiaoJian.Text.Trim(), listLeiBie);
            }
            // 分页显示
            if (checkFenYe.IsChecked == true)
            {
                // Parsing here relies on the check above. After every query, paging restarts at
                // the first page (yeShu 0).
                chaProductAlls = listFenZu(productAlls, int.Parse(txtFYTS.Text.Trim()));
                if (chaProductAlls.Count > 0)
                {
                    yeShu = 0;
                    // Clearing ItemsSource before assigning it makes the grid rebind even when the
                    // same collection object is set again.
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = chaProductAlls[yeShu];
                    // The label shows the page count, the current page (yeShu + 1) and the number
                    // of rows on this page.
                    labShuoMing.Content = "共 " + chaProductAlls.Count.ToString() + " 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + chaProductAlls[yeShu].Count.ToString() + " 条记录";
                }
                else
                {
                    // When there are no pages, the grid is bound to the full list and the label is
                    // cleared.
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
                // The unpaged view always reports a single page along with the total row count.
                labShuoMing.Content = "共 1 页,当前为第 " + (yeShu + 1).ToString() + " 页,共 " + productAlls.Count.ToString() + " 条记录";
            }
        }

    }
}
