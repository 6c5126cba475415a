using Npgsql;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MileZa
{
    /// <summary>
    /// AddProductLB.xaml 的交互逻辑：商品类别（商品名称树表）的列表、添加、修改、删除和选择
    /// </summary>
    public partial class AddProductLB : Window
    {
        /// <summary>
        /// The grid is bound to this one list instance. readleibie clears and refills it in place,
        /// so the binding never needs a new list.
        /// </summary>
        List<LeiBieC> leiBieCs = new List<LeiBieC>();
        public AddProductLB()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            readleibie();
            dataGrid.ItemsSource = leiBieCs;
        }
        /// <summary>
        /// 读取全部商品类别
        /// </summary>
        public void readleibie()
        {
            // XuHao is a display position that restarts at 1 on every read. It follows the id
            // order of the query, not the id values, so ids 3, 8 and 9 show as 1, 2 and 3.
            int xuhao = 1;
            // The list is cleared before the query. If the query fails, the empty catch below
            // leaves the list empty, or holding only the rows read before the error, and no
            // message is shown.
            leiBieCs.Clear();
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // Only the table name is concatenated into the SQL, and it comes from
                    // MainClass, not from user input.
                    string selectstr = "SELECT * FROM " + MainClass.softShangPinMingTree + " ORDER BY id ASC;";
                    using (NpgsqlCommand cmd = new NpgsqlCommand(selectstr, conn))
                    {
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                LeiBieC leibie = new LeiBieC();
                                // id is kept as text. The edit and delete handlers turn it back
                                // into an int with Int32.Parse.
                                leibie.ID = dr["id"].ToString();
                                leibie.XuHao = xuhao.ToString();
                                leibie.LeiBie = dr["shangpinming"].ToString();
                                leibie.DengJi = dr["dengji"].ToString();
                                leiBieCs.Add(leibie);
                                xuhao++;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 重新读取并刷新列表
        /// </summary>
        public void shuaxin()
        {
            readleibie();
            // leiBieCs is the same List instance on every call and raises no change notifications.
            // Assigning the same reference again would not make the grid re-read it, so
            // ItemsSource is cleared first.
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = leiBieCs;
        }
        /// <summary>
        /// 添加商品类别（顶级类别）
        /// </summary>
        private void BtnTianJia_Click(object sender, RoutedEventArgs e)
        {
            string tianjialeibie = txttianjia.Text.Trim();
            if (tianjialeibie.Equals(""))
            {
                MessageBox.Show("商品类别不能为空");
                return;
            }
            // The duplicate check runs against the list from the last read, not against the table.
            // It is an ordinal, case-sensitive comparison of the trimmed name, so "abc" and "ABC"
            // both pass.
            if (leiBieCs.Exists(x => x.LeiBie.Equals(tianjialeibie)))
            {
                MessageBox.Show("此商品类别名称已存在，无法添加");
                return;
            }
            // dengji holds the parent category's id, and "0" puts the new category at the top
            // level. All three values are bound as parameters. Any error is swallowed inside
            // zhixing.
            zhixing("insert into " + MainClass.softShangPinMingTree + " (shangpinming,dengji,isexpand) values (@shangpinming,@dengji,@isexpand);",
                "@shangpinming", tianjialeibie, "@dengji", "0", "@isexpand", "1");
            txttianjia.Text = "";
            shuaxin();
            // FindIndex returns -1 when the insert did not happen, for example because zhixing
            // swallowed an error. That clears the selection instead of selecting a wrong row.
            dataGrid.SelectedIndex = leiBieCs.FindIndex(x => x.LeiBie.Equals(tianjialeibie));
            // The log entry is written whether or not the insert reached the database.
            MainClass.gengxinrizhi("", "添加商品类别" + tianjialeibie);
        }
        /// <summary>
        /// 修改选中类别名称
        /// </summary>
        private void btEdit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex < 0)
            {
                return;
            }
            LeiBieC leibie = (LeiBieC)dataGrid.SelectedItem;
            // InputBox returns an empty string when the user cancels. After Trim, a cancel and a
            // blank entry both reach the early return below.
            string newleibie = Microsoft.VisualBasic.Interaction.InputBox("原商品类别为:" + leibie.LeiBie, "请输入新的商品类别", "", -1, -1).Trim();
            if (newleibie.Equals(""))
            {
                return;
            }
            // The selected row is part of the list, so entering its current name again is reported
            // as a duplicate.
            if (leiBieCs.Exists(x => x.LeiBie.Equals(newleibie)))
            {
                MessageBox.Show("此商品类别名称已存在，无法修改");
                return;
            }
            zhixing("UPDATE " + MainClass.softShangPinMingTree + " SET shangpinming=@newshangpinming WHERE id=@id;",
                "@newshangpinming", newleibie, "@id", Int32.Parse(leibie.ID));
            shuaxin();
            MainClass.gengxinrizhi("", "修改商品类别" + leibie.LeiBie + "为" + newleibie);
        }
        /// <summary>
        /// 删除选中类别，有下级类别时不删除
        /// </summary>
        private void btDel_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex < 0)
            {
                return;
            }
            LeiBieC leibie = (LeiBieC)dataGrid.SelectedItem;
            // dengji 为上级类别的 id
            if (leiBieCs.Exists(x => x.DengJi.Equals(leibie.ID)))
            {
                MessageBox.Show("此商品类别名称存在下级目录，无法删除");
                return;
            }
            // Deletes by id. The name shown in the log is taken from the row before the refresh.
            zhixing("DELETE FROM " + MainClass.softShangPinMingTree + " WHERE id=@id;", "@id", Int32.Parse(leibie.ID));
            shuaxin();
            MainClass.gengxinrizhi("", "删除商品类别" + leibie.LeiBie);
        }
        /// <summary>
        /// 执行一条带参数的语句，参数按 名称、值 成对给出
        /// </summary>
        public static void zhixing(string sql, params object[] canshu)
        {
            // Every failure, whether connecting, a bad SQL string or a constraint violation, is
            // swallowed. Callers cannot tell whether the statement ran.
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                    {
                        // Arguments are read as name/value pairs. ("@id", 5) gives one parameter.
                        // An odd trailing name has no value and is ignored by the i + 1 < Length
                        // test.
                        for (int i = 0; i + 1 < canshu.Length; i += 2)
                        {
                            // canshu[i] must be a string, or the cast throws inside the try and
                            // the whole statement is skipped silently.
                            cmd.Parameters.AddWithValue((string)canshu[i], canshu[i + 1]);
                        }
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 右击：点在行上时选中该行并挂上修改、删除菜单，点在空白处时取消选择
        /// </summary>
        public static void youjiancaidan(DataGrid dataGrid, MouseButtonEventArgs e, string mingcheng, RoutedEventHandler xiugai, RoutedEventHandler shanchu)
        {
            // A null result is handled as a click outside any row.
            var dObj = MainClass.GetElementFromPoint(dataGrid, e.GetPosition(dataGrid));
            if (dObj == null)
            {
                dataGrid.UnselectAll();
                // The menu is removed so that a right-click on blank space does not open the menu
                // left over from an earlier row click.
                dataGrid.ContextMenu = null;
                return;
            }
            // The clicked row is selected before the menu is attached. The edit and delete
            // handlers read SelectedItem, so they act on this row rather than on the earlier
            // selection.
            dataGrid.SelectedItem = dObj;
            // A new menu is built on every right-click, so handlers from earlier clicks are never
            // attached twice to the same item.
            ContextMenu cm = new ContextMenu();
            MenuItem item = new MenuItem();
            item.Header = "修改选中" + mingcheng;
            item.Click += xiugai;
            cm.Items.Add(item);
            MenuItem itemdel = new MenuItem();
            itemdel.Header = "删除选中" + mingcheng;
            itemdel.Click += shanchu;
            cm.Items.Add(itemdel);
            dataGrid.ContextMenu = cm;
        }
        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // btEdit_Click and btDel_Click are reused as menu handlers. Both work from the
            // SelectedItem that youjiancaidan has just set.
            youjiancaidan(dataGrid, e, "类别", btEdit_Click, btDel_Click);
        }
        private void DataGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            xuanze();
        }
        private void BtnXuanZe_Click(object sender, RoutedEventArgs e)
        {
            xuanze();
        }
        /// <summary>
        /// 选中的类别通过 MainClass.value 交回调用者
        /// </summary>
        public void xuanze()
        {
            // Both checks must pass. An empty grid or no selection leaves the dialog open with no
            // result.
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                // The result goes through the static MainClass.value before DialogResult is set,
                // so the caller can read it once ShowDialog returns true.
                MainClass.value = ((LeiBieC)dataGrid.SelectedItem).LeiBie;
                this.DialogResult = true;
            }
        }
        /// <summary>
        /// All fields are text. DengJi holds the parent's id as text and is compared with ID by
        /// string equality.
        /// </summary>
        public class LeiBieC
        {
            public string ID { get; set; }
            public string XuHao { get; set; }
            public string LeiBie { get; set; }
            public string DengJi { get; set; }
        }
    }
}
