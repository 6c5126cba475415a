/*
 * Manages the department table in a WPF window: readBuMen loads every row into buMens and binds it
 * to dataGrid, while tianjiaBuMen, xiugaiBuMen and shanchuBuMen add, rename and delete rows, each
 * opening its own PostgreSQL connection. The caption of btnTJBM doubles as a mode flag. It reads
 * 添加部门 by default, the context-menu handlers switch it to one of two edit captions, and
 * Button_Click picks add or edit by comparing that caption and sets it back after an edit. The
 * edit handlers also store the selected row's original name in xiugaiTmp, which xiugaiBuMen uses
 * to find the row to change. Database exceptions are caught and discarded without any message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Npgsql;

namespace MileZa
{
    /// <summary>
    /// BuMenGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class BuMenGuanLi : Window
    {
        #region 自定义类型
        /// <summary>
        /// Row model for dataGrid; XuHao is the 1-based position assigned during readBuMen, while
        /// ID holds the database id as text.
        /// </summary>
        private class BuMen
        {
            public string XuHao { get; set; }
            public string BuMenMingCheng { get; set; }
            public string BeiZhu { get; set; }
            public string ID { get; set; }
        }
        #endregion

        /// <summary>
        /// Backing list bound to dataGrid. It is cleared at the start of readBuMen and of each add,
        /// rename and delete method, but only readBuMen refills it, so callers run readBuMen after
        /// every change.
        /// </summary>
        private List<BuMen> buMens = new List<BuMen>();

        /// <summary>
        /// Original name of the department picked from the context menu for editing; xiugaiBuMen
        /// matches on it in the WHERE clause because by then the text box holds the new name.
        /// </summary>
        private string xiugaiTmp = string.Empty;


        public BuMenGuanLi()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Reloads all departments in id order and numbers them from 1, e.g. rows with ids 4, 7, 9
        /// get XuHao 1, 2, 3, so XuHao follows display order and not the id.
        /// </summary>
        public void readBuMen()
        {
            buMens.Clear();
            int xuhao = 1;
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string strsql = "SELECT * FROM " + MainClass.softBuMen + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            using (NpgsqlDataReader sdr = comm.ExecuteReader())
                            {
                                while (sdr.Read())
                                {
                                    BuMen bumen = new BuMen();
                                    bumen.XuHao = xuhao.ToString();
                                    bumen.BuMenMingCheng = sdr["bumenmingcheng"].ToString();
                                    bumen.BeiZhu = sdr["beizhu"].ToString();
                                    bumen.ID = sdr["id"].ToString();

                                    buMens.Add(bumen);
                                    xuhao += 1;
                                }
                            }
                            // Setting ItemsSource to null first forces the grid to re-read the
                            // list; assigning the same List instance again would not refresh it,
                            // because List<T> raises no change notifications.
                            dataGrid.ItemsSource = null;
                            dataGrid.ItemsSource = buMens;
                        }

                    }
                    catch
                    {
                        // Returns without rebinding the grid, and nothing is reported to the user.
                        return;
                    }
                }

            }
            catch
            {

            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            readBuMen();
        }

        /// <summary>
        /// The caption of btnTJBM selects the action: 添加部门 adds a new row, while 修改部门名称 and 修改并更新,
        /// set by the two context-menu edit handlers, rename the row named in xiugaiTmp and then
        /// restore the add caption.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (btnTJBM.Content.Equals("添加部门"))
            {
                if (!txtBMMC.Text.Trim().Equals(""))
                {
                    // tianjiaBuMen does its own duplicate check and shows its own message; the log
                    // entry below is written either way because the method returns nothing.
                    tianjiaBuMen(txtBMMC.Text.Trim(), txtBZ.Text.Trim());
                    readBuMen();
                    // The log text is built from the box before the next line clears it, so
                    // swapping these steps would log an empty name; txtBZ is left as typed in add
                    // mode.
                    MainClass.gengxinrizhi("", "添加部门" + txtBMMC.Text.Trim());
                    txtBMMC.Text = "";
                }
                else
                {
                    MessageBox.Show("部门名称不能为空");
                    txtBMMC.Focus();
                }
            }
            else if (btnTJBM.Content.Equals("修改部门名称"))
            {
                // In edit mode an empty name does nothing: no message is shown and the caption
                // stays as it is.
                if (!txtBMMC.Text.Trim().Equals(""))
                {
                    // Both edit captions run the same xiugaiBuMen call; only the log wording
                    // differs.
                    xiugaiBuMen(txtBMMC.Text.Trim(), txtBZ.Text.Trim());
                    readBuMen();
                    MainClass.gengxinrizhi("", "修改部门" + txtBMMC.Text.Trim());
                    txtBMMC.Text = "";
                    txtBZ.Text = "";
                    btnTJBM.Content = "添加部门";
                }
            }
            else if (btnTJBM.Content.Equals("修改并更新"))
            {
                if (!txtBMMC.Text.Trim().Equals(""))
                {
                    xiugaiBuMen(txtBMMC.Text.Trim(), txtBZ.Text.Trim());
                    readBuMen();
                    MainClass.gengxinrizhi("", "修改部门并更新" + txtBMMC.Text.Trim());
                    txtBMMC.Text = "";
                    txtBZ.Text = "";
                    btnTJBM.Content = "添加部门";
                }
            }
        }

        /// <summary>
        /// Looks the name up first and returns with a message if any row matches, so the insert
        /// runs only for a new name. Both commands share one connection, and the lookup reader is
        /// disposed before the insert starts.
        /// </summary>
        public void tianjiaBuMen(string bumenmingcheng, string beizhu)
        {
            buMens.Clear();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string strsql = "SELECT * FROM " + MainClass.softBuMen + " WHERE bumenmingcheng=@bumenmingcheng ORDER BY id ASC;";
                    using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                    {
                        comm.Parameters.AddWithValue("@bumenmingcheng", bumenmingcheng);
                        using (NpgsqlDataReader sdr = comm.ExecuteReader())
                        {
                            while (sdr.Read())
                            {
                                MessageBox.Show("已存在相同的部门");
                                return;
                            }
                        }
                    }

                    #region 添加数据

                    strsql = "insert into " + MainClass.softBuMen + " (bumenmingcheng,beizhu) values (@bumenmingcheng,@beizhu);";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            comm.Parameters.AddWithValue("@bumenmingcheng", bumenmingcheng);
                            comm.Parameters.AddWithValue("@beizhu", beizhu);
                            // ExecuteReader with an empty using body just executes the INSERT; it
                            // yields no rows.
                            using (NpgsqlDataReader sdr = comm.ExecuteReader())
                            {

                            }
                        }
                    }
                    catch
                    {
                        return;
                    }
                    #endregion
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Sets the name and note on every row whose current name equals xiugaiTmp; no duplicate
        /// check runs before the update, unlike in tianjiaBuMen.
        /// </summary>
        public void xiugaiBuMen(string bumenmingcheng, string beizhu)
        {
            buMens.Clear();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    #region 修改数据

                    string strsql = "update " + MainClass.softBuMen + " set bumenmingcheng=@bumenmingcheng,beizhu=@beizhu where bumenmingcheng=@tmp;";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            comm.Parameters.AddWithValue("@bumenmingcheng", bumenmingcheng);
                            comm.Parameters.AddWithValue("@beizhu", beizhu);
                            comm.Parameters.AddWithValue("@tmp", xiugaiTmp);
                            using (NpgsqlDataReader sdr = comm.ExecuteReader())
                            {

                            }
                        }
                    }
                    catch
                    {
                        return;
                    }
                    #endregion
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Deletes by name rather than id, so every row sharing that name is removed in one
        /// statement.
        /// </summary>
        public void shanchuBuMen(string bumenmingcheng)
        {
            buMens.Clear();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    #region 删除数据

                    string strsql = "delete from " + MainClass.softBuMen + " where bumenmingcheng=@bumenmingcheng;";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            comm.Parameters.AddWithValue("@bumenmingcheng", bumenmingcheng);
                            using (NpgsqlDataReader sdr = comm.ExecuteReader())
                            {

                            }
                        }
                    }
                    catch
                    {
                        return;
                    }
                    #endregion
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Releasing the right button over a row selects it and attaches a fresh context menu;
        /// releasing it over empty grid area clears the selection and removes the menu, so no menu
        /// opens there.
        /// </summary>
        private void DataGrid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var row_cencel = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            // The item under the pointer is selected directly, so this holds in any sort order.
            if (row_cencel != null)
            {
                //转换键值
                int g = int.Parse(((BuMen)(row_cencel)).XuHao);
                // readBuMen numbers rows from 1, so this holds for every row it built; int.Parse
                // would throw on a non-numeric XuHao.
                if (g > 0)
                {
                    dataGrid.SelectedItem = row_cencel;
                    if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
                    {
                        tianjiaMenu();
                    }
                }
            }
            else
            {
                dataGrid.UnselectAll();
                dataGrid.ContextMenu = null;
            }
        }

        /// <summary>
        /// Builds a new ContextMenu on every call, so click handlers are attached only to the menu
        /// currently on the grid and never pile up on one shared menu.
        /// </summary>
        public void tianjiaMenu()
        {
            ContextMenu m = new ContextMenu();
            MenuItem btEdit = new MenuItem();
            btEdit.Header = "修改部门名称";
            btEdit.Click += new RoutedEventHandler(btEdit_Click);
            m.Items.Add(btEdit);

            MenuItem btEditup = new MenuItem();
            btEditup.Header = "修改部门名称 修改数据库";
            btEditup.Click += new RoutedEventHandler(btEditUp_Click);
            m.Items.Add(btEditup);

            MenuItem btdel = new MenuItem();
            btdel.Header = "删除部门名称";
            btdel.Click += new RoutedEventHandler(btDel_Click);
            m.Items.Add(btdel);

            dataGrid.ContextMenu = m;
        }

        /// <summary>
        /// Deletes the selected department by name without confirmation, then reloads the grid;
        /// with no selection it only clears xiugaiTmp.
        /// </summary>
        void btDel_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
            {
                BuMen bumen = (BuMen)(dataGrid.SelectedItem);

                shanchuBuMen(bumen.BuMenMingCheng);
                readBuMen();
            }
            else
            {
                xiugaiTmp = "";
            }
        }

        /// <summary>
        /// Loads the selected row into the text boxes, remembers its old name in xiugaiTmp and
        /// switches the button to the 修改并更新 caption; the update itself runs when the button is
        /// clicked.
        /// </summary>
        void btEditUp_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
            {
                BuMen bumen = (BuMen)(dataGrid.SelectedItem);
                txtBMMC.Text = bumen.BuMenMingCheng;
                txtBZ.Text = bumen.BeiZhu;
                btnTJBM.Content = "修改并更新";
                xiugaiTmp = bumen.BuMenMingCheng;
            }
            else
            {
                xiugaiTmp = "";
            }
        }

        /// <summary>
        /// Same as btEditUp_Click but switches to the 修改部门名称 caption; Button_Click treats both
        /// captions alike apart from the log text.
        /// </summary>
        void btEdit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
            {
                BuMen bumen = (BuMen)(dataGrid.SelectedItem);
                txtBMMC.Text = bumen.BuMenMingCheng;
                txtBZ.Text = bumen.BeiZhu;
                btnTJBM.Content = "修改部门名称";
                xiugaiTmp = bumen.BuMenMingCheng;
            }
            else
            {
                xiugaiTmp = "";
            }
        }
    }
}
