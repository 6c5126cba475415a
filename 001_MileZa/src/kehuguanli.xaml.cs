/*
 * Shows the rows of the table named by MainClass.softKeHu in a grid and lets the user add, edit,
 * delete, filter and pick one of them. Every read replaces the in-memory list keHus and rebinds
 * the grid. Adding and editing share one set of text boxes, and the caption of btnTJKH ("添加" or
 * "修改") decides which SQL runs. Editing takes two steps: btEdit_Click loads the selected row and
 * stores its key in id, then BtnTJKH_Click sends the update. Picking a row copies its name and
 * phone into MainClass static fields and sets DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MileZa
{
    /// <summary>
    /// kehuguanli.xaml 的交互逻辑
    /// </summary>
    public partial class KeHuGuanLi : Window
    {
        /// <summary>
        /// Key of the row loaded for editing; 0 means no row is loaded, and BtnTJKH_Click skips the
        /// update in that case.
        /// </summary>
        private int id;
        /// <summary>
        /// Full result of the last readKeHu call, in ascending id order; filtering always searches
        /// this list, never an earlier filter result.
        /// </summary>
        private List<KeHu> keHus = new List<KeHu>();
        /// <summary>
        /// Filter result that holds the same KeHu objects as keHus, so edit and delete still work
        /// on rows chosen from a filtered view.
        /// </summary>
        private List<KeHu> keHuCX = new List<KeHu>();
        private KeHu kh = new KeHu();
        public KeHuGuanLi()
        {
            InitializeComponent();
        }
        private void Datepicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Rewrites the picked date as yyyy/MM/dd, the same format the form uses when it resets
            // the birthday box to today.
            txtShengRi.Text = Convert.ToDateTime(datepicker.Text).ToString("yyyy/MM/dd");
        }

        private void DataGridKH_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A null result means the click did not land on an item, and the selection is then
            // cleared.
            var xian = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition(sender as ItemsControl));
            if (xian != null)
            {
                if (dataGridKH.SelectedIndex > -1 && dataGridKH.Items.Count > 0)
                {
                    // Name and phone go into MainClass fields so the caller can read them after
                    // the dialog closes.
                    KeHu yonghu2 = (KeHu)dataGridKH.SelectedItem;
                    MainClass.keHuMingCheng = yonghu2.KeHuMing;
                    MainClass.keHuDianHua = yonghu2.DianHua;
                    this.DialogResult = true;
                }
                else
                {
                    // With no selection both shared fields are set to empty strings, and the
                    // window stays open.
                    MainClass.keHuMingCheng = "";
                    MainClass.keHuDianHua = "";
                }
            }
            else
            {
                dataGridKH.UnselectAll();
            }
        }
        private void DataGridKH_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var xian = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition(sender as ItemsControl));
            if (xian != null)
            {
                // IndexOf returns -1 when the element is not an item, so i becomes 0 and the check
                // below fails; for an item at index 2, i is 3 and the row at index 2 is selected.
                int i = dataGridKH.Items.IndexOf(xian) + 1;
                if (i > 0)
                {
                    (dataGridKH.ItemContainerGenerator.ContainerFromIndex((i) - 1) as DataGridRow).IsSelected = true;
                    if (dataGridKH.SelectedIndex > -1 && dataGridKH.Items.Count > 0)
                    {
                        // The menu is built again on each right-click on a row, so its actions
                        // always apply to the row just selected.
                        tianjiaMenu();
                    }
                }
            }
            else
            {
                dataGridKH.UnselectAll();
                // Removing the menu keeps the context menu from opening over empty space with
                // nothing selected.
                dataGridKH.ContextMenu = null;
            }
        }
        /// <summary>
        /// Builds the row context menu with two items, one wired to btDel_Click and one to
        /// btEdit_Click.
        /// </summary>
        public void tianjiaMenu()
        {
            //菜单项目  
            ContextMenu cm = new ContextMenu();
            //'删除选中行信息 
            MenuItem m1 = new MenuItem();
            m1.Header = "删除选中信息";
            m1.Click += btDel_Click;
            cm.Items.Add(m1);

            //'修改选中行信息 
            MenuItem m2 = new MenuItem();
            m2.Header = "修改选中信息";
            m2.Click += btEdit_Click;
            cm.Items.Add(m2);
            dataGridKH.ContextMenu = cm;
        }
        private void btEdit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridKH.SelectedIndex > -1 && dataGridKH.Items.Count > 0)
            {
                KeHu yonghu2 = (KeHu)dataGridKH.SelectedItem;
                // ID is held as text, so it is parsed back to an int for the update's @id
                // parameter.
                id = Int32.Parse(yonghu2.ID);
                txtKeHuMing.Text = yonghu2.KeHuMing;
                txtDianHua.Text = yonghu2.DianHua;
                txtDiZhi.Text = yonghu2.DiZhi;
                txtShengRi.Text = yonghu2.ShengRi;
                txtBeiZhu.Text = yonghu2.BeiZhu;
                // Changing the caption switches the next BtnTJKH_Click from insert to update.
                btnTJKH.Content = "修改";
            }
        }
        private void btDel_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridKH.SelectedIndex > -1 && dataGridKH.Items.Count > 0)
            {
                KeHu yonghu2 = (KeHu)dataGridKH.SelectedItem;
                // Only Cancel stops the deletion; OK, or any other result, goes on to delete.
                if (System.Windows.Forms.MessageBox.Show("确定要删除 " + yonghu2.KeHuMing + " 客户信息吗？", "温馨提示", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                {
                }
                else
                {
                    shanchuKeHu(Int32.Parse(yonghu2.ID));
                    // The list is read again after deleting, so the grid shows the table's new
                    // state and any active filter is dropped.
                    readKeHu();
                    MainClass.gengxinrizhi("", "删除客户" + yonghu2.KeHuMing);
                }
            }
        }
        /// <summary>
        /// Reloads every row and rebinds the grid; numbers already shown stay in place until a read
        /// succeeds.
        /// </summary>
        public void readKeHu()
        {
            // The list is cleared first, so a read that fails part way leaves only the rows read
            // so far.
            keHus.Clear();
            // XuHao is a 1-based running number in id order, not the key; ids 3, 7 and 9 get
            // numbers 1, 2 and 3.
            int xuhao = 1;
            using (Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(MainClass.connString))
            {
                // The connection is opened outside the try, so a failure to connect is not caught
                // by the handler below.
                cn.Open();

                string cmdText = "SELECT * FROM " + MainClass.softKeHu + " ORDER BY id ASC;";

                try
                {
                    using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(cmdText, cn))
                    {
                        var oDataReader = cmd.ExecuteReader();
                        while (oDataReader.Read())
                        {
                            KeHu jchm = new KeHu();
                            jchm.XuHao = xuhao.ToString();
                            jchm.KeHuMing = oDataReader["kehuming"].ToString();
                            jchm.DianHua = oDataReader["dianhua"].ToString();
                            jchm.DiZhi = oDataReader["dizhi"].ToString();
                            jchm.ShengRi = oDataReader["shengri"].ToString();
                            jchm.BeiZhu = oDataReader["beizhu"].ToString();

                            jchm.ID = oDataReader["id"].ToString();
                            keHus.Add(jchm);
                            xuhao++;
                        }

                        // Setting ItemsSource to null first makes the grid reread the list,
                        // because the same List instance is assigned again and List raises no
                        // change events.
                        dataGridKH.ItemsSource = null;
                        dataGridKH.ItemsSource = keHus;
                    }
                }
                catch
                {
                    MessageBox.Show("异常");
                }
            }
        }
        /// <summary>
        /// Inserts one row from the given values, then clears the form and sets the birthday box to
        /// today; the caller reloads the grid.
        /// </summary>
        public void addkehu(string kehuming, string dianhua, string dizhi, string shengri, string beizhu)
        {
            using (Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(MainClass.connString))
            {
                cn.Open();


                // Values are passed as parameters; only the table name is joined into the SQL
                // text.
                string ssql = "insert into " + MainClass.softKeHu + " (kehuming,dianhua,dizhi,shengri,beizhu) values (@kehuming,@dianhua,@dizhi,@shengri,@beizhu);";
                try
                {
                    using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(ssql, cn))
                    {
                        cmd.Parameters.AddWithValue("@kehuming", kehuming);
                        cmd.Parameters.AddWithValue("@dianhua", dianhua);
                        cmd.Parameters.AddWithValue("@dizhi", dizhi);
                        cmd.Parameters.AddWithValue("@shengri", shengri);
                        cmd.Parameters.AddWithValue("@beizhu", beizhu);

                        var oDataReader = cmd.ExecuteReader();
                        MainClass.gengxinrizhi("", "添加客户" + kehuming);
                        txtKeHuMing.Text = "";
                        txtDianHua.Text = "";
                        txtDiZhi.Text = "";
                        txtBeiZhu.Text = "";
                        txtShengRi.Text = DateTime.Now.ToString("yyyy/MM/dd");
                    }
                }
                catch
                {
                    MessageBox.Show("异常");
                }
            }
        }
        /// <summary>
        /// Writes the given values over the row whose key is in the id field, so btEdit_Click must
        /// have run first.
        /// </summary>
        public void upkehu(string kehuming, string dianhua, string dizhi, string shengri, string beizhu)
        {
            using (Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(MainClass.connString))
            {
                cn.Open();


                string ssql = "update " + MainClass.softKeHu + " set kehuming=@kehuming,dianhua=@dianhua,dizhi=@dizhi,shengri=@shengri,beizhu=@beizhu where id=@id;";
                try
                {
                    using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(ssql, cn))
                    {
                        cmd.Parameters.AddWithValue("@kehuming", kehuming);
                        cmd.Parameters.AddWithValue("@dianhua", dianhua);
                        cmd.Parameters.AddWithValue("@dizhi", dizhi);
                        cmd.Parameters.AddWithValue("@shengri", shengri);
                        cmd.Parameters.AddWithValue("@beizhu", beizhu);
                        cmd.Parameters.AddWithValue("@id", id);

                        var oDataReader = cmd.ExecuteReader();
                        txtKeHuMing.Text = "";
                        txtDianHua.Text = "";
                        txtDiZhi.Text = "";
                        txtBeiZhu.Text = "";
                        txtShengRi.Text = DateTime.Now.ToString("yyyy/MM/dd");
                    }
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("异常");
                }
            }
        }
        /// <summary>
        /// Deletes the single row whose key equals idx.
        /// </summary>
        public void shanchuKeHu(int idx)
        {
            using (Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(MainClass.connString))
            {
                cn.Open();

                string ssql = "delete FROM " + MainClass.softKeHu + " where id=@id;";
                try
                {
                    using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(ssql, cn))
                    {
                        cmd.Parameters.AddWithValue("@id", idx);

                        var oDataReader = cmd.ExecuteReader();

                    }
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("异常");
                }
            }
        }

        private void BtnTJKH_Click(object sender, RoutedEventArgs e)
        {
            // A name of only spaces counts as empty, because the text is trimmed before the check.
            if (txtKeHuMing.Text.Trim().Equals(""))
            {
                System.Windows.Forms.MessageBox.Show("客户名不能为空");
                return;
            }
            // The caption set by btEdit_Click, or reset below, chooses between insert and update.
            if (btnTJKH.Content.Equals("添加"))
            {
                addkehu(txtKeHuMing.Text.Trim(), txtDianHua.Text.Trim(), txtDiZhi.Text.Trim(), txtShengRi.Text.Trim(), txtBeiZhu.Text.Trim());
                readKeHu();
            }
            else if (btnTJKH.Content.Equals("修改"))
            {
                // The update is skipped when id is 0, but the log call and the reset below run
                // either way.
                if (id != 0)
                {
                    upkehu(txtKeHuMing.Text.Trim(), txtDianHua.Text.Trim(), txtDiZhi.Text.Trim(), txtShengRi.Text.Trim(), txtBeiZhu.Text.Trim());
                }
                MainClass.gengxinrizhi("", "修改客户" + txtKeHuMing.Text.Trim());
                id = 0;
                // Resetting id and the caption returns the form to insert mode for the next click.
                btnTJKH.Content = "添加";
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // These captions must match the strings that BtnCXKH_Click compares against, in any
            // order.
            comboBoxKHCX.Items.Add("客户名");
            comboBoxKHCX.Items.Add("电话");
            comboBoxKHCX.Items.Add("地址");
            comboBoxKHCX.Items.Add("生日");
            comboBoxKHCX.Items.Add("备注");
            // Selecting the first entry makes sure the search field is never empty.
            comboBoxKHCX.SelectedIndex = 0;
            readKeHu();
        }

        /// <summary>
        /// Does the same as a double-click on a row, but works from the current selection alone.
        /// </summary>
        private void BtnXuanZe_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridKH.SelectedIndex > -1 && dataGridKH.Items.Count > 0)
            {
                KeHu yonghu2 = (KeHu)dataGridKH.SelectedItem;
                MainClass.keHuMingCheng = yonghu2.KeHuMing;
                MainClass.keHuDianHua = yonghu2.DianHua;
                this.DialogResult = true;
            }
            else
            {
                MainClass.keHuMingCheng = "";
                MainClass.keHuDianHua = "";
            }
        }

        private void BtnSXKH_Click(object sender, RoutedEventArgs e)
        {
            // Reloads from the database, which also drops any filter applied by BtnCXKH_Click.
            readKeHu();
        }

        private void BtnCXKH_Click(object sender, RoutedEventArgs e)
        {
            string t_chaxun = comboBoxKHCX.Text;
            string k_chaxun = txtKeHuChaXun.Text.Trim();
            // An empty query is refused and focus returns to the query box, so the grid keeps its
            // current rows.
            if (k_chaxun.Trim().Equals(""))
            {
                System.Windows.Forms.MessageBox.Show("请输入查询条件");
                txtKeHuChaXun.Focus();
                return;
            }
            keHuCX.Clear();
            // When checked, a row matches only if the chosen field equals the query; when
            // unchecked, the field only has to contain it. For example, query "138" matches phone
            // "13800001111" only when unchecked.
            if (chkKeHuJingQueChaXun.IsChecked == true)
            {
                for (int x = 0; x < keHus.Count; x++)
                {
                    if (t_chaxun.Equals("客户名"))
                    {
                        if (k_chaxun.Equals(keHus[x].KeHuMing))
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                    else if (t_chaxun.Equals("电话"))
                    {
                        if (k_chaxun.Equals(keHus[x].DianHua))
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                    else if (t_chaxun.Equals("地址"))
                    {
                        if (k_chaxun.Equals(keHus[x].DiZhi))
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                    else if (t_chaxun.Equals("生日"))
                    {
                        if (k_chaxun.Equals(keHus[x].ShengRi))
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                    else if (t_chaxun.Equals("备注"))
                    {
                        if (k_chaxun.Equals(keHus[x].BeiZhu))
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                }
            }
            else
            {
                for (int x = 0; x < keHus.Count; x++)
                {
                    if (t_chaxun.Equals("客户名"))
                    {
                        // IndexOf returns -1 when the query does not appear in the field, so any
                        // other value means a match.
                        if (keHus[x].KeHuMing.IndexOf(k_chaxun) != -1)
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                    else if (t_chaxun.Equals("电话"))
                    {
                        if (keHus[x].DianHua.IndexOf(k_chaxun) != -1)
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                    else if (t_chaxun.Equals("地址"))
                    {
                        if (keHus[x].DiZhi.IndexOf(k_chaxun) != -1)
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                    else if (t_chaxun.Equals("生日"))
                    {
                        if (keHus[x].ShengRi.IndexOf(k_chaxun) != -1)
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                    else if (t_chaxun.Equals("备注"))
                    {
                        if (keHus[x].BeiZhu.IndexOf(k_chaxun) != -1)
                        {
                            keHuCX.Add(keHus[x]);
                        }
                    }
                }
            }
            dataGridKH.ItemsSource = null;
            // Binding keHuCX leaves keHus untouched, so the next search or refresh still starts
            // from the full list.
            dataGridKH.ItemsSource = keHuCX;
        }
    }
    /// <summary>
    /// One grid row; every value is the text form of a database column, and ID is parsed back to
    /// int when a row is edited or deleted.
    /// </summary>
    class KeHu
    {
        public string ID { get; set; }
        /// <summary>
        /// Display number set by readKeHu and never written to the database.
        /// </summary>
        public string XuHao { get; set; }
        public string KeHuMing { get; set; }
        public string DianHua { get; set; }
        public string DiZhi { get; set; }
        public string ShengRi { get; set; }
        public string BeiZhu { get; set; }
    }
}
