/*
 * Runs a WPF window for managing operator accounts stored in a PostgreSQL table, whose name comes
 * from MainClass.serverAdminUser. On load it fills the department combo box from
 * MainClass.softBuMen and the grid from the account table. Add, update, password change,
 * enable/disable and delete each open their own connection and write one entry through
 * MainClass.gengxinrizhi. The caller then calls readGuanliYuan again so the grid shows the new
 * state. The add button works in two modes, switched by its Content text, and the right-click menu
 * acts on dataGrid.SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Npgsql;
using System.ServiceProcess;
using System.Management;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;

namespace MileZa
{
    /// <summary>
    /// caozuoyuanguanli.xaml 的交互逻辑
    /// </summary>
    public partial class CaoZuoYuanGuanLi : Window
    {
        /// <summary>
        /// Backing list for the grid; readGuanliYuan clears and refills this same instance instead
        /// of creating a new one.
        /// </summary>
        private List<DengLu> dengLus = new List<DengLu>();

        public CaoZuoYuanGuanLi()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Departments load before accounts, so comBM already has entries when an account is
            // later copied into the form for editing.
            readBuMen();
            readGuanliYuan();
        }

        public void readBuMen()
        {
            // Counts the rows read, so the first department is selected only when at least one
            // exists.
            int i = 0;
            try
            {
                // Every exception, from opening the connection or from the query, is swallowed and
                // leaves comBM with whatever it had loaded so far.
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql2 = "SELECT * FROM " + MainClass.softBuMen + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand command2 = new NpgsqlCommand(sql2, conn))
                        {
                            using (NpgsqlDataReader sdr = command2.ExecuteReader())
                            {
                                while (sdr.Read())
                                {

                                    string cName = sdr["bumenmingcheng"].ToString();
                                    // Items are appended without clearing, so each call adds the
                                    // departments again; only Window_Loaded calls it.
                                    comBM.Items.Add(cName);
                                    i++;
                                }
                            }
                            if (i > 0)
                            {
                                comBM.SelectedIndex = 0;
                            }
                        }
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

        public void readGuanliYuan()
        {
            // Rebuilds the list from scratch on each call, because every change handler calls this
            // afterwards to refresh the grid.
            dengLus.Clear();
            // XuHao is a 1-based display number taken from the row's position in id order, not the
            // database id; the right-click handler relies on it being at least 1.
            int i = 1;
            using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
            {
                // Open sits outside the try, so a connection failure is not caught here and
                // reaches the caller.
                conn.Open();
                string sql2 = "SELECT * FROM " + MainClass.serverAdminUser + " ORDER BY id ASC;";
                try
                {
                    using (NpgsqlCommand command2 = new NpgsqlCommand(sql2, conn))
                    {
                        using (NpgsqlDataReader sdr = command2.ExecuteReader())
                        {
                            while (sdr.Read())
                            {
                                DengLu dengLu = new DengLu();
                                dengLu.XuHao = i.ToString();
                                dengLu.UserName = sdr["username"].ToString();
                                dengLu.PassWord = sdr["password"].ToString();
                                dengLu.BuMen = sdr["bumen"].ToString();
                                dengLu.DengLuShiJian = sdr["denglushijian"].ToString();
                                dengLu.DengLuDiZhi = sdr["dengludizhi"].ToString();
                                dengLu.DengLuMAC = sdr["denglumac"].ToString();
                                dengLu.DengLuMAC = sdr["denglumac"].ToString();
                                // The stored flag is shown as text: exactly "Y" maps to the
                                // enabled label, and any other value, including empty, maps to the
                                // disabled label.
                                if (sdr["qiyong"].ToString().Equals("Y"))
                                {
                                    dengLu.QiYong = "已启用";
                                }
                                else
                                {
                                    dengLu.QiYong = "已停用";
                                }
                                dengLu.ShengRi = sdr["shengri"].ToString();
                                dengLu.BeiZhu = sdr["beizhu"].ToString();
                                dengLus.Add(dengLu);
                                i++;
                            }
                            // Setting ItemsSource to null first makes the grid rebind, because
                            // assigning the same list reference again would not refresh the rows.
                            dataGrid.ItemsSource = null;
                            dataGrid.ItemsSource = dengLus;
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("异常");
                }
            }
        }

        private void Datepicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Copies the picked date into txtShengRi as yyyy/MM/dd, for example a pick on 5 March
            // 2001 gives "2001/03/05"; Convert.ToDateTime throws on text it cannot parse, and
            // nothing here catches it.
            if (!string.IsNullOrEmpty(datepicker.Text))
            {
                txtShengRi.Text = Convert.ToDateTime(datepicker.Text).ToString("yyyy/MM/dd");
            }
        }

        private void DataGrid_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Finds the row under the pointer so a right-click selects that row before the context
            // menu opens, instead of acting on an earlier selection.
            ItemsControl itemsControl = sender as ItemsControl;
            System.Windows.Point point = e.GetPosition(itemsControl);
            object item = MainClass.GetElementFromPoint(itemsControl, point);
            if (item != null)
            {
                DengLu getNumber = (DengLu)item;
                // XuHao always starts at 1, so any row built by readGuanliYuan passes this check;
                // int.Parse throws if the value is not numeric.
                int index = int.Parse(getNumber.XuHao);//下标
                if (index > 0)
                {
                    dataGrid.SelectedItem = item;
                    if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
                    {
                        // The menu is rebuilt on each right-click over a row and attached to the
                        // grid.
                        tianjiaMenu();
                    }
                }
            }
            else
            {
                // Right-clicking empty grid space clears the selection and removes the menu, so
                // the menu handlers cannot run without a selected row.
                dataGrid.UnselectAll();
                dataGrid.ContextMenu = null;
                return;
            }
        }

        //添加操作员
        public void addGuanliYuan(string username, string password, string bumen, string shengri, string beizhu)
        {
            // The password has "1" appended before hashing, and add, update and xiugaiMiMa all do
            // the same, so every stored password has one form: 32 lowercase hex characters.
            string mimaMd5 = MD5(password + "1", 32);
            using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
            {
                conn.Open();
                // Looks up the username first; any matching row shows a message and returns before
                // the insert, so a name already present is not added a second time.
                string sql2 = "SELECT * FROM " + MainClass.serverAdminUser + " where username=@username  ORDER BY id ASC;";
                try
                {
                    using (NpgsqlCommand command2 = new NpgsqlCommand(sql2, conn))
                    {
                        command2.Parameters.AddWithValue("@username", username);
                        using (NpgsqlDataReader sdr = command2.ExecuteReader())
                        {
                            while (sdr.Read())
                            {
                                MessageBox.Show("已存在相同的管理员名");
                                // Returning from inside the using blocks still disposes the
                                // reader, command and connection.
                                return;
                            }
                        }
                    }
                    // New accounts always start enabled ("Y"); the login time, address and MAC
                    // columns are left out of the insert.
                    using (NpgsqlCommand command = new NpgsqlCommand("insert into " + MainClass.serverAdminUser + " (username,password,bumen,qiyong,shengri,beizhu)" +
                        " values (@username,@password,@bumen,@qiyong,@shengri,@beizhu);", conn))
                    {
                        command.Parameters.AddWithValue("@username", username);
                        command.Parameters.AddWithValue("@password", mimaMd5);
                        command.Parameters.AddWithValue("@bumen", bumen);
                        command.Parameters.AddWithValue("@qiyong", "Y");
                        command.Parameters.AddWithValue("@shengri", shengri);
                        command.Parameters.AddWithValue("@beizhu", beizhu);
                        // The insert runs through ExecuteReader, and the log entry and form
                        // clearing happen only if that call does not throw; txtShengRi is not
                        // cleared.
                        using (NpgsqlDataReader sdr = command.ExecuteReader())
                        {
                            MainClass.gengxinrizhi("", "添加管理员" + username);
                            txtYHM.Text = "";
                            txtMM.Text = "";
                            txtBeiZhu.Text = "";
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("异常");
                }
            }
        }

        ///<summary>  
        /// 获取文本的MD5  
        ///</summary>  
        ///<param name="password">要加密的文本</param>  
        ///<param name="bit">16 或 32</param>  
        ///<returns></returns>  
        public string MD5(string password, int bit)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Hashes the gb2312 bytes of the text, so non-ASCII passwords give a different digest
            // than a UTF-8 encoding would.
            byte[] pwds = md5.ComputeHash(Encoding.GetEncoding("gb2312").GetBytes(password));
            //StringBuilder类在System.Text命名空间中
            StringBuilder sb = new StringBuilder();
            foreach (byte b in pwds)
            {
                // Each of the 16 digest bytes becomes two lowercase hex digits, for 32 characters
                // in all.
                sb.Append(b.ToString("x2"));
            }
            if (bit == 16)
            {
                // The 16-character form is the middle of the 32-character string: characters 8
                // through 23, meaning digest bytes 4 to 11.
                return sb.ToString().Substring(8, 16); //截取16位MD5
            }
            else if (bit == 32)
            {
                return sb.ToString();  //32位MD5
            }
            else
            {
                // Any bit value other than 16 or 32 gives an empty string rather than an error.
                return string.Empty;
            }
        }

        //更新管理员
        public void upGuanliYuan(string username, string password, string bumen, string shengri, string beizhu)
        {
            string mimaMd5 = MD5(password + "1", 32);
            using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
            {
                conn.Open();
                // The username is the match key, so this cannot rename an account; if the name in
                // txtYHM matches no row, zero rows change, yet the log entry and field clearing
                // still happen.
                string sql2 = "update " + MainClass.serverAdminUser + " set password=@password,bumen=@bumen,shengri=@shengri,beizhu=@beizhu " +
                    " where username=@username ;";
                try
                {
                    using (NpgsqlCommand command2 = new NpgsqlCommand(sql2, conn))
                    {
                        command2.Parameters.AddWithValue("@username", username);
                        // The password is always rewritten, because BtnTianJia_Click requires a
                        // non-empty password in edit mode too.
                        command2.Parameters.AddWithValue("@password", mimaMd5);
                        command2.Parameters.AddWithValue("@bumen", bumen);
                        command2.Parameters.AddWithValue("@shengri", shengri);
                        command2.Parameters.AddWithValue("@beizhu", beizhu);
                        using (NpgsqlDataReader sdr = command2.ExecuteReader())
                        {
                            MainClass.gengxinrizhi("", "修改管理员" + username);
                            txtYHM.Text = "";
                            txtMM.Text = "";
                            txtBeiZhu.Text = "";
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("异常");
                }
            }
        }

        //停用管理员
        public void tingyongGuanliYuan(string username, string isok)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
            {
                conn.Open();
                try
                {
                    using (NpgsqlCommand command2 = new NpgsqlCommand("update " + MainClass.serverAdminUser + " " +
                        "set qiyong=@qiyong where username=@username;", conn))
                    {
                        // The value is stored as given; the callers pass only "Y" or "N".
                        command2.Parameters.AddWithValue("@qiyong", isok);
                        command2.Parameters.AddWithValue("@username", username);
                        using (NpgsqlDataReader sdr = command2.ExecuteReader())
                        {
                            // Only "N" is logged as a disable; any other value is logged as an
                            // enable.
                            if (isok.Equals("N"))
                            {
                                MainClass.gengxinrizhi("", "停用管理员" + username);
                            }
                            else
                            {
                                MainClass.gengxinrizhi("", "启用管理员" + username);
                            }
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("异常");
                }
            }
        }

        //删除管理员
        public void shanchuGuanliYuan(string username)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
            {
                conn.Open();
                try
                {
                    // Deletes every row with this username; the log entry is written after the
                    // command succeeds, whether or not a row matched.
                    using (NpgsqlCommand command2 = new NpgsqlCommand("delete from " + MainClass.serverAdminUser + " " +
                        "where username=@username;", conn))
                    {
                        command2.Parameters.AddWithValue("@username", username);
                        using (NpgsqlDataReader sdr = command2.ExecuteReader())
                        {
                            MainClass.gengxinrizhi("", "删除管理员" + username);
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("异常");
                }
            }
        }

        //修改密码
        public void xiugaiMiMa(string username, string password)
        {
            // Uses the same salt and hash as add and update, so the stored value has the same form
            // whichever path wrote it.
            string mimaMd5 = MD5(password + "1", 32);
            using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
            {
                conn.Open();
                try
                {
                    using (NpgsqlCommand command2 = new NpgsqlCommand("update " + MainClass.serverAdminUser + " " +
                        "set password=@password where username=@username;", conn))
                    {
                        command2.Parameters.AddWithValue("@password", mimaMd5);
                        command2.Parameters.AddWithValue("@username", username);
                        using (NpgsqlDataReader sdr = command2.ExecuteReader())
                        {
                            MainClass.gengxinrizhi("", "修改管理员密码" + username);
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("异常");
                }
            }
        }

        //自定义右键菜单
        public void tianjiaMenu()
        {
            // All five handlers read dataGrid.SelectedItem, which the right-click handler set just
            // before this menu was attached.
            ContextMenu menu = new ContextMenu();
            //启用此账户
            MenuItem menuItem5 = new MenuItem();
            menuItem5.Header = "启用此账户";
            menuItem5.Click += btqiyong_Click;
            menu.Items.Add(menuItem5);
            //停用此账户
            MenuItem menuItem6 = new MenuItem();
            menuItem6.Header = "停用此账户";
            menuItem6.Click += bttingyong_Click;
            menu.Items.Add(menuItem6);
            //删除此账户
            MenuItem menuItem7 = new MenuItem();
            menuItem7.Header = "删除此账户";
            menuItem7.Click += btDel_Click;
            menu.Items.Add(menuItem7);
            //修改密码
            MenuItem menuItem8 = new MenuItem();
            menuItem8.Header = "修改登录密码";
            menuItem8.Click += bteditpassword_Click;
            menu.Items.Add(menuItem8);
            //修改信息
            MenuItem menuItem9 = new MenuItem();
            menuItem9.Header = "修改操作员信息";
            menuItem9.Click += btedit_Click;
            menu.Items.Add(menuItem9);
            //添加右键菜单
            dataGrid.ContextMenu = menu;
        }

        //右键修改
        private void btedit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                DengLu dengLu =(DengLu)dataGrid.SelectedItem;
                // The account named "admin" cannot be edited, deleted, enabled or disabled from
                // this window, but its password can still be changed.
                if (dengLu.UserName.Equals("admin"))
                {
                    MessageBox.Show("系统账户不允许此操作");
                    return;
                }
                txtYHM.Text = dengLu.UserName;
                txtMM.Text = "";
                // The password box is blanked rather than filled, because only the hash is stored;
                // the user must type a new password to save.
                txtShengRi.Text = dengLu.ShengRi;
                comBM.Text = dengLu.BuMen;
                txtBeiZhu.Text = dengLu.BeiZhu;
                // Changing the button text switches BtnTianJia_Click to the update path until that
                // path resets it.
                btnTianJia.Content = "修改";
            }

        }

        //右键修改密码
        private void bteditpassword_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                DengLu dengLu = (DengLu)dataGrid.SelectedItem;
                // InputBox returns an empty string on Cancel, so Cancel falls into the same no-op
                // branch as blank input.
                string ss = Microsoft.VisualBasic.Interaction.InputBox("请填写新密码", "温馨提示");
                if (!ss.Trim().Equals(""))
                {
                    // The untrimmed input is hashed, unlike the add and update paths, which trim
                    // the password first.
                    xiugaiMiMa(dengLu.UserName, ss);
                    readGuanliYuan();
                }
            }
        }

        //右键删除
        private void btDel_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                DengLu dengLu = (DengLu)dataGrid.SelectedItem;
                if (dengLu.UserName.Equals("admin"))
                {
                    MessageBox.Show("系统账户不允许此操作");
                    return;
                }
                // Asks for confirmation first; choosing Cancel leaves the account unchanged.
                if (MessageBox.Show("确定要删除 " + dengLu.UserName + " 账户吗？", "温馨提示", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    return;
                }
                shanchuGuanliYuan(dengLu.UserName);
                readGuanliYuan();
            }
        }

        //右键停用
        private void bttingyong_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                DengLu dengLu = (DengLu)dataGrid.SelectedItem;
                if (dengLu.UserName.Equals("admin"))
                {
                    MessageBox.Show("系统账户不允许此操作");
                    return;
                }
                // "N" marks the account as disabled, and the grid then shows it with the disabled
                // label.
                tingyongGuanliYuan(dengLu.UserName, "N");
                readGuanliYuan();
            }
        }

        //右键启用
        private void btqiyong_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                DengLu dengLu = (DengLu)dataGrid.SelectedItem;
                if (dengLu.UserName.Equals("admin"))
                {
                    MessageBox.Show("系统账户不允许此操作");
                    return;
                }
                tingyongGuanliYuan(dengLu.UserName, "Y");
                readGuanliYuan();
            }
        }

        //添加按钮
        private void BtnTianJia_Click(object sender, RoutedEventArgs e)
        {
            if (txtYHM.Text.Trim().Equals(""))
            {
                MessageBox.Show("管理员名不能为空");
                return;
            }
            if (txtMM.Text.Trim().Equals(""))
            {
                MessageBox.Show("管理员密码不能为空");
                return;
            }
            if (txtShengRi.Text.Trim().Equals(""))
            {
                MessageBox.Show("生日不能为空");
                return;
            }
            // The button's Content chooses the mode: "添加" adds a new account, and any other text,
            // as set by btedit_Click, updates the account named in txtYHM.
            if (btnTianJia.Content.Equals("添加"))
            {
                addGuanliYuan(txtYHM.Text.Trim(), txtMM.Text.Trim(), comBM.Text.Trim(), txtShengRi.Text.Trim(), txtBeiZhu.Text.Trim());
                readGuanliYuan();
            }
            else
            {
                upGuanliYuan(txtYHM.Text.Trim(), txtMM.Text.Trim(), comBM.Text.Trim(), txtShengRi.Text.Trim(), txtBeiZhu.Text.Trim());
                readGuanliYuan();
                // Returns the button to add mode after an update attempt, even if the update
                // failed and showed an error.
                btnTianJia.Content = "添加";
            }

        }

    }
}
