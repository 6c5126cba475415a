/*
 * Manages the warehouse table in a WPF window that also works as a picker: readCangKu loads rows
 * into cangkuS and binds them to dataGrid, and the select button or a double-click on a row writes
 * its name to MainClass.cangKuMingCheng and closes the dialog with true. The caption of btnTianJia
 * acts as a mode flag set by the context-menu handlers. 添加 inserts a new name, 修改 renames the row
 * held in xiugaiTmp, and 更新 renames it and then rewrites the same name in softRuKuTable through
 * upRuKu. The 更新 mode is reached only after an OK/Cancel prompt and only by the user whose name
 * equals MainClass.softAdmin. Each database method opens its own PostgreSQL connection and
 * discards exceptions without telling the user.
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
    /// CangKuGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class CangKuGuanLi : Window
    {
        #region 自定义类型

        /// <summary>
        /// XuHao is the 1-based display position given by readCangKu, not the database id. The
        /// right-click handler checks that it is positive.
        /// </summary>
        public class Cangku
        {
            public string XuHao { get; set; }
            public string CangKuMingCheng { get; set; }
            public string ID { get; set; }
        }
        #endregion

        #region 公共变量

        /// <summary>
        /// List bound to dataGrid; readCangKu clears and refills it, and the other handlers call
        /// readCangKu after each change to show the result.
        /// </summary>
        private List<Cangku> cangkuS = new List<Cangku>();

        /// <summary>
        /// Old name of the warehouse chosen from the context menu; xiuGaiCK and upRuKu both match
        /// rows on it because by then the text box holds the new name.
        /// </summary>
        private string xiugaiTmp = string.Empty;

        #endregion

        public CangKuGuanLi()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            readCangKu();
        }

        /// <summary>
        /// 读取仓库列表
        /// </summary>
        public void readCangKu()
        {
            // Numbers rows from 1 in id order, e.g. ids 2 and 5 become XuHao 1 and 2.
            int xuhao = 1;
            cangkuS.Clear();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string strsql = "SELECT * FROM " + MainClass.softCangku + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            using (NpgsqlDataReader sdr = comm.ExecuteReader())
                            {
                                while (sdr.Read())
                                {
                                    Cangku cangkuTemp = new Cangku();
                                    cangkuTemp.XuHao = xuhao.ToString();
                                    cangkuTemp.ID = sdr["id"].ToString();
                                    cangkuTemp.CangKuMingCheng = sdr["cangkumingcheng"].ToString();

                                    cangkuS.Add(cangkuTemp);

                                    xuhao += 1;
                                }
                            }
                            // Null first so WPF rebinds and shows the refilled list; assigning the
                            // same List instance again would not refresh the grid.
                            dataGrid.ItemsSource = null;
                            dataGrid.ItemsSource = cangkuS;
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

        /// <summary>
        /// Looks the name up first and, if any row matches, shows a message and returns before the
        /// insert; the lookup reader is disposed before the insert reuses the connection. Unlike
        /// the other write methods it leaves cangkuS untouched.
        /// </summary>
        public void tianjiacangku(string cangkumingcheng)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string strsql = "SELECT * FROM " + MainClass.softCangku + " WHERE cangkumingcheng=@cangkumingcheng ORDER BY id ASC;";
                    using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                    {
                        comm.Parameters.AddWithValue("@cangkumingcheng", cangkumingcheng);
                        using (NpgsqlDataReader sdr = comm.ExecuteReader())
                        {
                            while (sdr.Read())
                            {
                                MessageBox.Show("已存在相同的仓库名称");
                                return;
                            }
                        }
                    }

                    #region 添加数据

                    strsql = "insert into " + MainClass.softCangku + " (cangkumingcheng) values (@cangkumingcheng);";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            comm.Parameters.AddWithValue("@cangkumingcheng", cangkumingcheng);
                            // The reader is only a way to execute the INSERT; it yields no rows.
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
        /// Dispatches on btnTianJia's caption, which the context-menu handlers change away from 添加
        /// and each edit branch here sets back.
        /// </summary>
        private void BtnTianJia_Click(object sender, RoutedEventArgs e)
        {
            if (btnTianJia.Content.Equals("添加"))
            {
                if (txtCangKu.Text.Trim().Equals(""))
                {
                    MessageBox.Show("请输入要添加的仓库名称");
                    txtCangKu.Focus();
                    return;
                }
                tianjiacangku(txtCangKu.Text.Trim());
                // The log text is taken before the next line clears the box; it is written whether
                // or not tianjiacangku found a duplicate, since that method returns nothing.
                MainClass.gengxinrizhi("", "添加仓库" + txtCangKu.Text.Trim());
                txtCangKu.Text = "";
                readCangKu();
            }
            else if (btnTianJia.Content.Equals("修改"))
            {
                // The caption returns to 添加 whatever xiuGaiCK returned, so a failed rename also
                // leaves edit mode.
                xiuGaiCK();
                readCangKu();
                btnTianJia.Content = "添加";
            }
            else if (btnTianJia.Content.Equals("更新"))
            {
                // Saved because xiuGaiCK clears the box on success and readCangKu does not refill
                // it; putting it back lets upRuKu read the new name. Example: renaming A to B
                // keeps xiugaiTmp as A, xiuGaiCK turns A into B in softCangku, then upRuKu turns
                // every A in softRuKuTable into B.
                string xinMingCheng = txtCangKu.Text;
                bool chengGong = xiuGaiCK();
                readCangKu();
                txtCangKu.Text = xinMingCheng;
                if (chengGong)
                {
                    // upRuKu runs only when xiuGaiCK returned true; xiugaiTmp still holds the old
                    // name at this point.
                    upRuKu();
                }
                btnTianJia.Content = "添加";
            }
        }

        /// <summary>
        /// Renames rows whose name equals xiugaiTmp to the trimmed text-box value. The log entry
        /// and the text-box clearing happen only after the update runs without throwing, and
        /// only then is true returned.
        /// </summary>
        public bool xiuGaiCK()
        {
            if (txtCangKu.Text.Trim().Equals(""))
            {
                MessageBox.Show("请输入要修改的仓库名称");
                txtCangKu.Focus();
                return false;
            }
            // An empty xiugaiTmp means no row was chosen, e.g. btEditup_Click cleared it for a
            // non-admin user, and the method returns false without a message.
            if (xiugaiTmp.Equals(""))
            {
                return false;
            }

            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string strsql = "UPDATE " + MainClass.softCangku + " SET cangkumingcheng=@cangkumingcheng  WHERE cangkumingcheng =@tmp;";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            comm.Parameters.AddWithValue("@cangkumingcheng", txtCangKu.Text.Trim());
                            comm.Parameters.AddWithValue("@tmp", xiugaiTmp);
                            // ExecuteReader runs the UPDATE; the code in this block runs only if
                            // it did not throw.
                            using (NpgsqlDataReader sdr = comm.ExecuteReader())
                            {                                
                                MainClass.gengxinrizhi("", "修改仓库" + txtCangKu.Text.Trim());
                                txtCangKu.Text = "";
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

            }
            // Reached when opening the connection throws, which the outer catch swallows.
            return false;
        }

        /// <summary>
        /// Rewrites the warehouse name in softRuKuTable from xiugaiTmp to the trimmed box text, so
        /// it needs both set as BtnTianJia_Click leaves them, and it clears the box afterwards.
        /// Errors are dropped silently and the caller gets no result.
        /// </summary>
        public void upRuKu()
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string strsql = "UPDATE " + MainClass.softRuKuTable + " SET cangkumingcheng=@cangkumingcheng  WHERE cangkumingcheng =@tmp;";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            comm.Parameters.AddWithValue("@cangkumingcheng", txtCangKu.Text.Trim());
                            comm.Parameters.AddWithValue("@tmp", xiugaiTmp);
                            using (NpgsqlDataReader sdr = comm.ExecuteReader())
                            {                                
                                txtCangKu.Text = "";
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

        /// <summary>
        /// A new menu is built on each call, so click handlers never accumulate on a reused menu;
        /// the items are edit, delete, then edit and update.
        /// </summary>
        public void tianjiaMenu()
        {
            ContextMenu m = new ContextMenu();
            MenuItem btEdit = new MenuItem();
            btEdit.Header = "修改选中仓库";
            btEdit.Click += new RoutedEventHandler(btEdit_Click);
            m.Items.Add(btEdit);

            MenuItem btDel = new MenuItem();
            btDel.Header = "删除选中仓库";
            btDel.Click += new RoutedEventHandler(btDel_Click);
            m.Items.Add(btDel);

            MenuItem btEditup = new MenuItem();
            btEditup.Header = "修改并更新仓库";
            btEditup.Click += new RoutedEventHandler(btEditup_Click);
            m.Items.Add(btEditup);

            dataGrid.ContextMenu = m;
        }

        /// <summary>
        /// Needs a selection, an OK on the WinForms prompt and a logged-in user name equal to
        /// MainClass.softAdmin before it loads the row and sets the 更新 caption.
        /// </summary>
        void btEditup_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if ((dataGrid.SelectedIndex > -1) && (dataGrid.Items.Count > 0))
            {
                if (System.Windows.Forms.MessageBox.Show("此操作会修改仓库名并且更新以前操作记录中对应仓库名", "温馨提示", System.Windows.Forms.MessageBoxButtons.OKCancel)
                    == System.Windows.Forms.DialogResult.Cancel)
                {
                    // Cancel returns here without touching xiugaiTmp or the caption.
                    return;
                }
                if (MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                {
                    Cangku cangku = (Cangku)(dataGrid.SelectedItem);
                    txtCangKu.Text = cangku.CangKuMingCheng;
                    xiugaiTmp = cangku.CangKuMingCheng;
                    btnTianJia.Content = "更新";
                }
                else
                {
                    // A non-admin gets no message. xiugaiTmp is cleared while the caption stays as
                    // it was, so if it still reads 修改 the next button click reaches xiuGaiCK,
                    // which returns false on the empty xiugaiTmp.
                    xiugaiTmp = "";
                }
            }
            else
            {
                xiugaiTmp = "";
            }
        }

        /// <summary>
        /// Deletes the selected warehouse by name with no prompt and no log entry, then reloads the
        /// grid.
        /// </summary>
        void btDel_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
            {
                Cangku cangku = (Cangku)(dataGrid.SelectedItem);

                shanchuCK(cangku.CangKuMingCheng);
                readCangKu();
            }
            else
            {
                xiugaiTmp = "";
            }
        }

        /// <summary>
        /// Removes every warehouse row with that name; rows in softRuKuTable that use the name are
        /// left as they are.
        /// </summary>
        public void shanchuCK(string del)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string strsql = "DELETE FROM " + MainClass.softCangku + " WHERE cangkumingcheng =@cangkumingcheng;";
                    try
                    {
                        using (NpgsqlCommand comm = new NpgsqlCommand(strsql, conn))
                        {
                            comm.Parameters.AddWithValue("@cangkumingcheng", del);
                            using (NpgsqlDataReader sdr = comm.ExecuteReader())
                            {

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

        /// <summary>
        /// Unlike btEditup_Click there is no prompt or admin check, and the later button click
        /// renames the row only in softCangku.
        /// </summary>
        void btEdit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count < 1)
            {
                return;
            }
            if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
            {
                Cangku cangku = (Cangku)(dataGrid.SelectedItem);
                txtCangKu.Text = cangku.CangKuMingCheng;
                xiugaiTmp = cangku.CangKuMingCheng;
                btnTianJia.Content = "修改";
            }
            else
            {
                xiugaiTmp = "";
            }
        }

        private void DataGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            //每行添加快捷菜单
            var row_cencel = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            // The clicked item itself is selected, whatever order the grid shows the rows in.
            if (row_cencel != null)
            {
                //转换键值
                int g = int.Parse(((Cangku)(row_cencel)).XuHao);

                // readCangKu numbers rows from 1, so every row it built passes; a non-numeric
                // XuHao would make int.Parse throw.
                if (g > 0)
                {
                    this.dataGrid.SelectedItem = row_cencel;
                    if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
                    {
                        tianjiaMenu();
                    }
                }
            }
            else
            {
                //去除传过来的datagrid行中的所有选择  
                dataGrid.UnselectAll();
                dataGrid.ContextMenu = null;
            }
        }

        /// <summary>
        /// Picker path: stores the selected name in MainClass.cangKuMingCheng and sets DialogResult
        /// to true, which closes the window and returns true from ShowDialog; WPF throws if
        /// DialogResult is set on a window not opened with ShowDialog.
        /// </summary>
        private void BtnXuanZe_Click(object sender, RoutedEventArgs e)
        {
            if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
            {
                Cangku cangkuTemp = (Cangku)(dataGrid.SelectedItem);

                txtCangKu.Text = cangkuTemp.CangKuMingCheng;
                MainClass.cangKuMingCheng = cangkuTemp.CangKuMingCheng;
                this.DialogResult = true;
            }
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object cencel = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            if (cencel != null)
            {
                // The hit test only checks that a row lies under the pointer; the name itself is
                // read from SelectedItem, not from the hit-test result.
                if ((dataGrid.SelectedIndex > -1) && (this.dataGrid.Items.Count > 0))
                {
                    Cangku cangkuTemp = (Cangku)(dataGrid.SelectedItem);

                    txtCangKu.Text = cangkuTemp.CangKuMingCheng;
                    MainClass.cangKuMingCheng = cangkuTemp.CangKuMingCheng;
                    this.DialogResult = true;
                }
            }
            else
            {
                // A double-click on empty grid area only clears the selection and leaves the
                // window open.
                dataGrid.UnselectAll();
            }
        }
    }
}
