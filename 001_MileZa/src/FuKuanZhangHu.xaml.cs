/*
 * Manages rows of the table named by MainClass.softZhangHuXinXI, each a zhanghao text with a
 * beizhu remark. A chosen pair goes back to the caller through MainClass.ziJinZhangHao and
 * MainClass.ziJinBeiZhu. One button both adds and saves edits: its Content text selects the mode,
 * and xiugaiStr carries the account being edited from the context-menu edit to the button press.
 * Each write method opens its own connection and, on success, calls readzhanghuxinxi, which
 * refills zhangHuXinXis and rebinds the grid. The right-click handler selects the row under the
 * pointer and attaches an edit/delete menu.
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
    /// FuKuanZhangHu.xaml 的交互逻辑
    /// </summary>
    public partial class FuKuanZhangHu : Window
    {
        /// <summary>
        /// Grid backing list, refilled in place by readzhanghuxinxi.
        /// </summary>
        List<ZhangHuXinXi> zhangHuXinXis = new List<ZhangHuXinXi>();
        /// <summary>
        /// Original account text of the row being edited; empty means no edit is pending. It is the
        /// WHERE key in xiuGaiZH, so it has to be captured before the account text box changes.
        /// </summary>
        string xiugaiStr = string.Empty;
        public FuKuanZhangHu()
        {
            InitializeComponent();
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The list loads when the grid itself loads, not when the window does.
            readzhanghuxinxi();
        }

        /// <summary>
        /// Rebuilds the list in id order and rebinds the grid itself, so callers do not rebind.
        /// XuHao is the 1-based display position.
        /// </summary>
        public void readzhanghuxinxi()
        {
            try
            {
                // Cleared before connecting. The grid is rebound only when the query finishes
                // without error.
                zhangHuXinXis.Clear();
                int xuhao = 1;
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string selectstr = "SELECT * FROM " + MainClass.softZhangHuXinXI + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(selectstr, conn))
                        {
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    ZhangHuXinXi zhangHu = new ZhangHuXinXi();
                                    zhangHu.XuHao = xuhao.ToString();
                                    zhangHu.ZhangHao = dr["zhanghao"].ToString();
                                    zhangHu.BeiZhu = dr["beizhu"].ToString();
                                    zhangHuXinXis.Add(zhangHu);
                                    xuhao++;
                                }
                            }
                            // Setting null first makes the grid re-read the same List instance,
                            // which raises no change notifications.
                            dataGrid.ItemsSource = null;
                            dataGrid.ItemsSource = zhangHuXinXis;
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

        private void BtnTianJia_Click(object sender, RoutedEventArgs e)
        {
            // Both modes need an account, but the remark may be empty.
            if (txtZhangHao.Text.Trim().Equals(""))
            {
                MessageBox.Show("账号不能为空");
                return;
            }
            // The mode comes from the button text. btEdit_Click sets it to "修改", and a successful
            // save sets it back to "添加".
            if (btnTianJia.Content.Equals("添加"))
            {
                //添加账号
                if (tianJiaZH(txtZhangHao.Text.Trim(),txtBeiZhu.Text.Trim()))
                {
                    // The text boxes are cleared only after a successful insert, so a rejected
                    // duplicate keeps the input for correction.
                    MainClass.gengxinrizhi("", "添加银行账户" + txtZhangHao.Text.Trim());
                    txtZhangHao.Text = "";
                    txtBeiZhu.Text = "";
                }
            }
            else
            {
                //修改账户
                if (xiugaiStr.Equals(""))
                {
                    // In edit mode with no remembered account, the press does nothing.
                    return;
                }
                else
                {
                    // Failure here means only an exception. An update that matches no row still
                    // counts as success.
                    if (!xiuGaiZH(txtZhangHao.Text.Trim(), txtBeiZhu.Text.Trim()))
                    {
                        MessageBox.Show("修改失败");
                        return;
                    }
                    MainClass.gengxinrizhi("", "修改银行账户" + txtZhangHao.Text.Trim());
                    txtZhangHao.Text = "";
                    txtBeiZhu.Text = "";
                    // Clearing xiugaiStr and restoring the button text puts the window back in add
                    // mode.
                    xiugaiStr = "";
                    btnTianJia.Content = "添加";
                }
            }

        }
        /// <summary>
        /// Reads the whole table and compares each zhanghao exactly with the given text. On a match
        /// it shows a message and returns false without inserting. Otherwise it inserts the pair on
        /// the same connection, reloads the grid and returns true. Any exception yields false.
        /// </summary>
        public bool tianJiaZH(string zhanghao,string beizhu)
        {
            bool iscunzai = false;
            try
            {
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string selectstr = "SELECT * FROM " + MainClass.softZhangHuXinXI + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(selectstr, conn))
                        {
                            using (NpgsqlDataReader dr1 = cmd.ExecuteReader())
                            {
                                while (dr1.Read())
                                {
                                    if (dr1["zhanghao"].ToString().Equals(zhanghao))
                                    {
                                        iscunzai = true;
                                        MessageBox.Show("已存在此账号信息，如需修改，右击此记录修改即可");
                                        break;
                                    }
                                }
                            }
                            // The first reader has been disposed by this point. Npgsql allows only
                            // one open reader per connection, so the insert could not run inside
                            // the read loop.
                            if (!iscunzai)
                            {
                                string insertstr = "insert into " + MainClass.softZhangHuXinXI + " (zhanghao,beizhu) values (@zhanghao,@beizhu);";
                                try
                                {
                                    using (Npgsql.NpgsqlCommand cmd1 = new Npgsql.NpgsqlCommand(insertstr, conn))
                                    {
                                        cmd1.Parameters.AddWithValue("@zhanghao", zhanghao);
                                        cmd1.Parameters.AddWithValue("@beizhu", beizhu);
                                        cmd1.ExecuteReader();
                                        // Reloads on its own connection while this one is still
                                        // open.
                                        readzhanghuxinxi();
                                        return true;
                                    }
                                }
                                catch 
                                {

                                    return false;
                                }
                          
                            }

                        }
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
            return false;
        }
        /// <summary>
        /// Changes both columns of every row whose zhanghao equals xiugaiStr. Unlike tianJiaZH, it
        /// does not check the new account text against existing rows.
        /// </summary>
        public bool xiuGaiZH(string zhanghao, string beizhu)
        {
            // Finds the row to change by the field xiugaiStr, not by a parameter. True only when
            // the update ran without error.
            try
            {
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string updatestr = "UPDATE " + MainClass.softZhangHuXinXI + " SET zhanghao=@zhanghao , beizhu=@beizhu WHERE zhanghao =@xiugaiStr;";
                    try
                    {
                        using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(updatestr, conn))
                        {
                            cmd.Parameters.AddWithValue("@zhanghao", zhanghao);
                            cmd.Parameters.AddWithValue("@beizhu", beizhu);
                            cmd.Parameters.AddWithValue("@xiugaiStr", xiugaiStr);
                            cmd.ExecuteReader();
                            readzhanghuxinxi();
                            return true;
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
            return false;
        }
        /// <summary>
        /// 添加右击列表名
        /// </summary>
        public void tianjiaMenu()
        {
            // Rebuilt on every right-click that hits a row, replacing the previous menu so its
            // handlers are not attached twice.
            ContextMenu cm = new ContextMenu();
            MenuItem item = new MenuItem();
            item.Header = "修改选中信息";
            item.Click += btEdit_Click;
            cm.Items.Add(item);
            MenuItem itemdel = new MenuItem();
            itemdel.Header = "删除选中信息";
            itemdel.Click += btDel_Click;
            cm.Items.Add(itemdel);
            dataGrid.ContextMenu = cm;
        }
        /// <summary>
        /// 删除选中信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btDel_Click(object sender, RoutedEventArgs e)
        {
            // Both menu actions use the selected item, which the right-click handler has just set
            // to the clicked row.
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                ZhangHuXinXi zhangHuXin = (ZhangHuXinXi)dataGrid.SelectedItem;
                // The remark is passed as well, so only rows matching both values are deleted.
                shanChuZH(zhangHuXin.ZhangHao,zhangHuXin.BeiZhu);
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
                // Edits happen in the shared text boxes. xiugaiStr keeps the old account so the
                // row can still be found after the account box is changed.
                ZhangHuXinXi zhangHu = (ZhangHuXinXi)dataGrid.SelectedItem;
                txtZhangHao.Text = zhangHu.ZhangHao;
                txtBeiZhu.Text = zhangHu.BeiZhu;
                btnTianJia.Content = "修改";
                xiugaiStr = zhangHu.ZhangHao;
            }
            else
            {
                // With no selection, the pending edit key is cleared; the button text is not
                // touched here.
                xiugaiStr = "";
            }
        }

        public void shanChuZH(string zhanghao,string beizhu)
        {
            try
            {
                using (var conn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // Matches account and remark together, so every row with that exact pair is
                    // removed.
                    string updatestr = "DELETE FROM " + MainClass.softZhangHuXinXI + " WHERE zhanghao=@zhanghao and beizhu=@beizhu;";
                    try
                    {
                        using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(updatestr, conn))
                        {
                            cmd.Parameters.AddWithValue("@zhanghao", zhanghao);
                            cmd.Parameters.AddWithValue("@beizhu", beizhu);
                            cmd.ExecuteReader();
                            // Logged once the command runs without error; the log text does not
                            // include the account.
                            MainClass.gengxinrizhi("", "删除银行账户账号");
                            readzhanghuxinxi();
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

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The result is the row item under the pointer, or null when the click misses every
            // row.
            var dObj = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            if (dObj != null)
            {
                if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
                {
                    ZhangHuXinXi zhangHu = (ZhangHuXinXi)dataGrid.SelectedItem;
                    // The chosen pair returns through static fields, and setting DialogResult
                    // closes a window opened with ShowDialog.
                    MainClass.ziJinZhangHao = zhangHu.ZhangHao;
                    MainClass.ziJinBeiZhu = zhangHu.BeiZhu;
                    this.DialogResult = true;
                }
            }else
            {
                // A double-click away from the rows clears the selection instead of choosing one.
                dataGrid.UnselectAll();
            }
        }

        private void DataGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dObj = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            if (dObj != null)
            {
                // XuHao is 1-based. The row is selected by its item, so sorting does not matter.
                int hanglie = Int32.Parse(((ZhangHuXinXi)dObj).XuHao);
                // readzhanghuxinxi numbers rows from 1, so every loaded row passes this test.
                if (hanglie>0)
                {
                    //不为0
                    dataGrid.SelectedItem = dObj;
                    if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
                    {
                        tianjiaMenu();
                        return;
                    }
                }
                
            }
            else
            {
                dataGrid.UnselectAll();

                // Removing the menu keeps the last edit/delete menu from opening over empty space.
                dataGrid.ContextMenu = null;
            }
        }

        private void BtnXuanZe_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the double-click, there is no hit test: the current selection is returned as
            // it stands.
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                ZhangHuXinXi zhangHu = (ZhangHuXinXi)dataGrid.SelectedItem;
                MainClass.ziJinZhangHao = zhangHu.ZhangHao;
                MainClass.ziJinBeiZhu = zhangHu.BeiZhu;
                this.DialogResult = true;
            }
        }
    }
}
