/*
 * Lists the rows of the table named by MainClass.softdanwei in a grid. The user can add, rename
 * and delete rows, and a chosen value goes back to the caller through MainClass.value before the
 * dialog closes. Each database method opens its own Npgsql connection from MainClass.connString.
 * readdanwei refills the shared danWeiCs list, and each add, rename or delete handler follows its
 * write with readdanwei and a rebind of dataGrid.ItemsSource. Adding checks for duplicates in the
 * loaded list, while renaming checks the database through iscunzai.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MileZa
{
    /// <summary>
    /// DanWeiGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class DanWeiGuanLi : Window
    {
        /// <summary>
        /// Backing list for dataGrid. readdanwei refills this same instance rather than replacing
        /// it.
        /// </summary>
        List<DanWeiC> danWeiCs = new List<DanWeiC>();
        public DanWeiGuanLi()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list is filled before it is bound, so the grid shows the rows when it first
            // appears.
            readdanwei();
            dataGrid.ItemsSource = danWeiCs;
        }
        /// <summary>
        /// Clears danWeiCs and refills it from the table in ascending id order. XuHao is the
        /// 1-based read position, so rows with ids 3, 7 and 9 get XuHao 1, 2 and 3. Any connection
        /// or query exception is caught and ignored, and the list keeps whatever rows were added
        /// before it.
        /// </summary>
        public void readdanwei()
        {
            int xuhao = 1;
            danWeiCs.Clear();
            try
            {
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string selectstr = "SELECT * FROM " + MainClass.softdanwei + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(selectstr, conn))
                        {
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    DanWeiC danwei = new DanWeiC();
                                    danwei.ID = dr["id"].ToString();
                                    danwei.XuHao = xuhao.ToString();
                                    danwei.DanWei = dr["danwei"].ToString();
                                    danWeiCs.Add(danwei);
                                    xuhao++;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 添加单位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnTianJia_Click(object sender, RoutedEventArgs e)
        {
            // The input is trimmed, so surrounding spaces neither count toward the empty check nor
            // reach the database.
            string tianjiadanwei = txttianjia.Text.Trim();
            if (!tianjiadanwei.Equals(""))
            {
                //查看是否存在
                for (int i = 0; i < danWeiCs.Count; i++)
                {
                    // Exact, case-sensitive comparison against the loaded list. With "A" listed,
                    // the input " A " trims to "A", selects that row and stops, while the input
                    // "a" passes.
                    if (danWeiCs[i].DanWei.ToString().Equals(tianjiadanwei))
                    {
                        dataGrid.SelectedIndex = i;
                        MessageBox.Show("已存在相同单位请勿重复添加");
                        return;
                    }
                }
                // "this." is required because the local string of the same name hides the method.
                this.tianjiadanwei(tianjiadanwei);
                txttianjia.Text = "";
                readdanwei();
                // List<T> raises no change notifications, so ItemsSource is cleared and reassigned
                // to make the grid re-read the refilled list.
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = danWeiCs;

                // The new row's position is known only after the reload, so it is found again by
                // its text and selected.
                for (int i = 0; i < danWeiCs.Count; i++)
                {
                    if (danWeiCs[i].DanWei.Equals(tianjiadanwei))
                    {
                        dataGrid.SelectedIndex = i;
                        break;
                    }
                }
                // tianjiadanwei returns no outcome, so this log entry is written whatever the
                // insert did.
                MainClass.gengxinrizhi("", "添加单位" + tianjiadanwei);
            }
            else
            {
                MessageBox.Show("单位不能为空");
            }
        }
        /// <summary>
        /// 添加单位
        /// </summary>
        public void tianjiadanwei(string tianjiadanwei)
        {
            try
            {
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string insertstr = "insert into " + MainClass.softdanwei + " (danwei) values (@tianjiadanwei);";
                    try
                    {
                        using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(insertstr, conn))
                        {
                            cmd.Parameters.AddWithValue("@tianjiadanwei", tianjiadanwei);  
                            cmd.ExecuteReader();

                        }
                    }
                    catch
                    {

                    }
           
                }
            }
            catch 
            {


            }
        }
        /// <summary>
        /// 添加右击列表名
        /// </summary>
        public void tianjiaMenu()
        {
            // A new menu is built on every call and replaces the previous one, so click handlers
            // do not pile up over repeated right-clicks.
            ContextMenu cm = new ContextMenu();
            MenuItem item = new MenuItem();
            item.Header = "修改选中单位";
            item.Click += btEdit_Click;
            cm.Items.Add(item);
            MenuItem itemdel = new MenuItem();
            itemdel.Header = "删除选中单位";
            itemdel.Click += btDel_Click;
            cm.Items.Add(itemdel);
            dataGrid.ContextMenu = cm;
        }
        /// <summary>
        /// 删除选中单位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btDel_Click(object sender, RoutedEventArgs e)
        {
            // Both menu actions work on dataGrid.SelectedItem. The right-click handler in this
            // window does not change the selection.
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {

                DanWeiC danwei = (DanWeiC)dataGrid.SelectedItem;
                // Deletion is by text, so every row whose danwei equals the selected value is
                // removed, not only the row with this ID.
                deldanwei(danwei.DanWei);
                readdanwei();
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = danWeiCs;
            }
        }
        /// <summary>
        /// 编辑选中的
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btEdit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {

                DanWeiC danwei = (DanWeiC)dataGrid.SelectedItem;
                // The Visual Basic InputBox returns an empty string when cancelled, and the check
                // below treats that like blank input.
                string newdanwei = Microsoft.VisualBasic.Interaction.InputBox("欲修改的单位为: " + danwei.DanWei, "请输入新的单位", "", -1, -1);
                if (!newdanwei.Trim().Equals(""))
                {
                    // Only the emptiness test trims the text. Both iscunzai and the update receive
                    // it untrimmed, and iscunzai queries the database rather than danWeiCs.
                    if (!iscunzai(newdanwei))
                    {
                        // Renames every row whose danwei equals the old text.
                        xiugaidanwei(newdanwei, danwei.DanWei);
                        readdanwei();
                        dataGrid.ItemsSource = null;
                        dataGrid.ItemsSource = danWeiCs;
                    }
                    else
                    {
                        MessageBox.Show("此单位名已存在，无法添加");
                        return;
                    }
                }
            }
        }
        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The result is cast to DanWeiC, so it is the row item under the pointer, or null when
            // the press lands outside every row.
            var dObj = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            if (dObj != null)
            {
                // ID must parse as an integer, or Int32.Parse throws. The menu is attached only
                // for positive ids, and once attached it stays on the grid for later right-clicks.
                if (Int32.Parse(((DanWeiC)dObj).ID) > 0)
                {
                    tianjiaMenu();
                }
            }
            else
            {
                // A press outside the rows clears the selection, so the menu actions then find
                // nothing selected.
                dataGrid.UnselectAll();
            }
        }

        /// <summary>
        /// Returns true when at least one row has exactly this danwei, re-comparing the text of the
        /// rows the query returns. An exception inside the command block is swallowed and reaches
        /// the final return false. A connection failure returns false directly, so errors read as
        /// "not present".
        /// </summary>
        public bool iscunzai(string danweiming)
        {
            try
            {
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string selectstr = "SELECT * FROM " + MainClass.softdanwei + " where danwei = @danwei ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(selectstr, conn))
                        {
                            cmd.Parameters.AddWithValue("@danwei", danweiming);
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    if (dr["danwei"].ToString().Equals(danweiming))
                                    {
                                        return true;
                                    }
                                }
                            }
                            return false;
                        }
                    }
                    catch
                    {

                    }

                }
            }
            catch 
            {

                return false;
            }
            return false;
        }
        /// <summary>
        /// Matches rows by the old text, not by id. An UPDATE without RETURNING yields no rows, so
        /// the reader loop never runs, and the method ends once the reader is disposed. All
        /// exceptions are swallowed.
        /// </summary>
        public void xiugaidanwei(string newdanwei, string olddanwei)
        {
            try
            {
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string updatestr = "update  " + MainClass.softdanwei + " set danwei=@newdanwei  where danwei = @olddanwei;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(updatestr, conn))
                        {
                            cmd.Parameters.AddWithValue("@newdanwei", newdanwei);
                            cmd.Parameters.AddWithValue("@olddanwei", olddanwei);
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    return;

                                }
                            }

                        }
                    }
                    catch
                    {

                    }

                }
            }
            catch
            {


            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="danwei"></param>
        public void deldanwei(string danwei)
        {

            // Removes every row with this exact danwei text. It reports nothing and drops any
            // exception.
            try
            {
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string updatestr = "DELETE FROM " + MainClass.softdanwei + "  where danwei = @danwei;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(updatestr, conn))
                        {
                            cmd.Parameters.AddWithValue("@danwei", danwei);
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    return;

                                }
                            }

                        }
                    }
                    catch
                    {

                    }

                }
            }
            catch
            {


            }
        }
        /// <summary>
        /// With a row selected, a double-click anywhere in the grid returns that row's danwei.
        /// Setting DialogResult closes a window opened with ShowDialog.
        /// </summary>
        private void DataGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                MainClass.value = ((DanWeiC)dataGrid.SelectedItem).DanWei;
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// The same hand-back as the double-click, triggered by the button.
        /// </summary>
        private void BtnXuanZe_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                MainClass.value = ((DanWeiC)dataGrid.SelectedItem).DanWei;
                this.DialogResult = true;
            }
        }
        /// <summary>
        /// Row model for the grid. All three properties are text, and ID must hold an integer
        /// string because the right-click handler parses it.
        /// </summary>
        public class DanWeiC
        {
            public string ID { get; set; }
            public string XuHao { get; set; }
            public string DanWei { get; set; }
        }
    }
}
