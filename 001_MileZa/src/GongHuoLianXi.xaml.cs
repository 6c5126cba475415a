/*
 * A WPF window that shows the rows of a PostgreSQL table (table name from
 * MainClass.softGongYingLianXi) in dataGridGHS and lets the user add, edit, delete, search and
 * pick one. readShangPinMing reloads the whole table into the gongHuoShang list, and each write
 * path then sets ItemsSource to null and back so the grid re-reads that list. The right-click
 * menu's edit item copies the selected row into the text boxes and into ghs and relabels btnTJGHS,
 * so the next click of that button updates instead of inserting. Rows carry no database id, so
 * edit and delete find it by matching all five text columns. Picking a row stores it in
 * MainClass.proudctGHS and closes the dialog with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Npgsql;

namespace MileZa
{
    /// <summary>
    /// GongHuoLianXi.xaml 的交互逻辑
    /// </summary>
    public partial class GongHuoLianXi : Window
    {
        /// <summary>
        /// The whole table as last loaded by readShangPinMing; the grid shows this list except
        /// while a search result is displayed.
        /// </summary>
        List<GongHuoShang> gongHuoShang = new List<GongHuoShang>();
        /// <summary>
        /// Search result built by BtnCXGHS_Click; it holds the same objects as gongHuoShang, not
        /// copies.
        /// </summary>
        List<GongHuoShang> gongHuoShangCX = new List<GongHuoShang>();
        /// <summary>
        /// The row chosen in btEdit_Click; xiuGaiChaXunGHS looks up its id with these pre-edit
        /// values, not with the edited text box values.
        /// </summary>
        GongHuoShang ghs = new GongHuoShang();

        public GongHuoLianXi()
        {
            InitializeComponent();
        }
        //供货联系人
        public void readShangPinMing()
        {
            // Cleared before connecting, so if the connection or query throws, both empty catch
            // blocks leave an empty list and the grid shows no rows rather than old ones.
            gongHuoShang.Clear();
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {

                    connection.Open();
                    string sql = "SELECT * FROM " + MainClass.softGongYingLianXi + " ORDER BY id ASC;";
                    // XuHao is a display position counted in id order, not the database id: rows
                    // with ids 4, 9 and 12 get XuHao "1", "2" and "3".
                    int xuhao = 1;
                    try
                    {
                        using (var command = new NpgsqlCommand(sql, connection))
                        {
                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    GongHuoShang gongHuoShang1 = new GongHuoShang();
                                    gongHuoShang1.XuHao = xuhao.ToString();
                                    // ToString on a database NULL (DBNull) gives an empty string,
                                    // so these properties are not null after loading; the search
                                    // code calls IndexOf and Equals on them directly.
                                    gongHuoShang1.GongYingShangMingCheng = reader["gongyingshangname"].ToString();
                                    gongHuoShang1.LianXiRen = reader["lianxiren"].ToString();
                                    gongHuoShang1.DianHua = reader["dianhua"].ToString();
                                    gongHuoShang1.DiZhi = reader["dizhi"].ToString();
                                    gongHuoShang1.BeiZhu = reader["beizhu"].ToString();
                                    gongHuoShang.Add(gongHuoShang1);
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

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // BtnCXGHS_Click compares the combo box text with these exact strings, one branch per
            // entry, so a changed entry here needs the same change there.
            comboBoxGHSCX.Items.Add("供应商名称");
            comboBoxGHSCX.Items.Add("联系人");
            comboBoxGHSCX.Items.Add("电话");
            comboBoxGHSCX.Items.Add("地址");
            comboBoxGHSCX.Items.Add("备注");
            comboBoxGHSCX.SelectedIndex = 0;
            readShangPinMing();
            dataGridGHS.ItemsSource = gongHuoShang;
        }
        //添加供货商
        private void BtnTJGHS_Click(object sender, RoutedEventArgs e)
        {
            // The button's Content is the mode flag: btEdit_Click sets it to the edit label, and
            // here it is set back to the add label after xiuGaiGHS whether or not the update went
            // through.
            if (btnTJGHS.Content.Equals("修改"))
            {
                xiuGaiGHS();
                readShangPinMing();
                // The same List instance is reassigned and List raises no change notifications, so
                // clearing ItemsSource first makes the grid rebuild its rows.
                dataGridGHS.ItemsSource = null;
                dataGridGHS.ItemsSource = gongHuoShang;
                btnTJGHS.Content = "添加";
            }
            else
            {
                tianJiaGHS();
                readShangPinMing();
                dataGridGHS.ItemsSource = null;
                dataGridGHS.ItemsSource = gongHuoShang;
            }

        }
        /// <summary>
        /// Returns the database id of the row held in ghs, as a string, or "0" when a required text
        /// box is empty, no row matches, or the database throws. The emptiness checks read the text
        /// boxes (the new values) while the lookup uses ghs (the old values); the remark box is
        /// optional.
        /// </summary>
        public string xiuGaiChaXunGHS()
        {
            string id="0";
            if (txtGongHuoShangMing.Text.Trim().Equals(""))
            {
                MessageBox.Show("供货商名称不能为空");
                return id;
            }
            if (txtGongHuoLianXiRen.Text.Trim().Equals(""))
            {
                MessageBox.Show("联系人不能为空");
                return id;
            }
            if (txtGongHuoDianHua.Text.Trim().Equals(""))
            {
                MessageBox.Show("电话不能为空");
                return id;
            }
            if (txtGongHuoDiZhi.Text.Trim().Equals(""))
            {
                MessageBox.Show("地址不能为空");
                return id;
            }
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();

                    // All five columns must match exactly; if several rows match, ORDER BY id ASC
                    // with the break below yields the lowest id.
                    using (var command = new NpgsqlCommand("SELECT * FROM " + MainClass.softGongYingLianXi + " WHERE gongyingshangname=@gongyingshangname and lianxiren=@lianxiren and dianhua=@dianhua and dizhi=@dizhi and beizhu=@beizhu  ORDER BY id ASC;", connection))
                    {
                        command.Parameters.AddWithValue("@gongyingshangname", ghs.GongYingShangMingCheng);
                        command.Parameters.AddWithValue("@lianxiren",ghs.LianXiRen);
                        command.Parameters.AddWithValue("@dianhua", ghs.DianHua);
                        command.Parameters.AddWithValue("@dizhi",ghs.DiZhi);
                        command.Parameters.AddWithValue("@beizhu",ghs.BeiZhu);
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                id = reader["id"].ToString();
                                break;
                            }
                        }
                    }
                    // id stays "0" when no row matched, for example when the row was changed or
                    // removed after readShangPinMing loaded it.
                    if (id.Equals("0"))
                    {
                        MessageBox.Show("此信息修改失败");
                        return id;
                    }
                    else
                    {
                        return id;
                    }
                }
            }
            catch
            {
                MessageBox.Show("数据库异常");
                return id;
            }
        }

        /// <summary>
        /// Requires four text boxes to be non-empty after trimming (the remark may be empty),
        /// refuses a row whose five trimmed values all equal an existing row, then inserts, writes
        /// a log entry and clears the boxes.
        /// </summary>
        public void tianJiaGHS()
        {
            if (txtGongHuoShangMing.Text.Trim().Equals(""))
            {
                MessageBox.Show("供货商名称不能为空");
                return;
            }
            if (txtGongHuoLianXiRen.Text.Trim().Equals(""))
            {
                MessageBox.Show("联系人不能为空");
                return;
            }
            if (txtGongHuoDianHua.Text.Trim().Equals(""))
            {
                MessageBox.Show("电话不能为空");
                return;
            }
            if (txtGongHuoDiZhi.Text.Trim().Equals(""))
            {
                MessageBox.Show("地址不能为空");
                return;
            }
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();
                    // Any matching row makes the method return before the insert; the same open
                    // connection is then reused for the insert.
                    using (var command = new NpgsqlCommand("SELECT * FROM " + MainClass.softGongYingLianXi + " WHERE gongyingshangname=@gongyingshangname and lianxiren=@lianxiren and dianhua=@dianhua and dizhi=@dizhi and beizhu=@beizhu  ORDER BY id ASC;", connection))
                    {
                        command.Parameters.AddWithValue("@gongyingshangname", txtGongHuoShangMing.Text.Trim());
                        command.Parameters.AddWithValue("@lianxiren", txtGongHuoLianXiRen.Text.Trim());
                        command.Parameters.AddWithValue("@dianhua", txtGongHuoDianHua.Text.Trim());
                        command.Parameters.AddWithValue("@dizhi", txtGongHuoDiZhi.Text.Trim());
                        command.Parameters.AddWithValue("@beizhu", txtGongHuoBeiZhu.Text.Trim());
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                               MessageBox.Show("数据库中已存在相同的信息，请勿重复添加");
                               return;
                            }
                        }
                    }

                    // id is not listed, so the database supplies it; readShangPinMing later reads
                    // it only for ordering.
                    string sql = "insert into " + MainClass.softGongYingLianXi + " (gongyingshangname,lianxiren,dianhua,dizhi,beizhu) values (@gongyingshangname,@lianxiren,@dianhua,@dizhi,@beizhu);";

                    try
                    {
                        using (var command = new NpgsqlCommand(sql, connection))
                        {
                            command.Parameters.AddWithValue("@gongyingshangname", txtGongHuoShangMing.Text.Trim());
                            command.Parameters.AddWithValue("@lianxiren", txtGongHuoLianXiRen.Text.Trim());
                            command.Parameters.AddWithValue("@dianhua", txtGongHuoDianHua.Text.Trim());
                            command.Parameters.AddWithValue("@dizhi", txtGongHuoDiZhi.Text.Trim());
                            command.Parameters.AddWithValue("@beizhu", txtGongHuoBeiZhu.Text.Trim());
                            // The insert runs through ExecuteReader; logging and clearing sit
                            // inside the using, so they happen only if the statement did not
                            // throw.
                            using (var reader = command.ExecuteReader())
                            {
                                // Logged before the boxes are cleared because the log text reads
                                // the name from txtGongHuoShangMing.
                                MainClass.gengxinrizhi("", "添加供货商"+txtGongHuoShangMing.Text.Trim());
                                txtGongHuoShangMing.Text = "";
                                txtGongHuoLianXiRen.Text = "";
                                txtGongHuoDianHua.Text ="";
                                txtGongHuoDiZhi.Text="";
                                txtGongHuoBeiZhu.Text="";
                            }

                        }
                    }
                    catch
                    {
                        MessageBox.Show("数据库异常");
                        return;
                    }

                }
            }
            catch
            {
                MessageBox.Show("数据库异常");
            }
        }

        //修改供货商
        public void xiuGaiGHS()
        {
            // xiuGaiChaXunGHS does both the validation and the id lookup; "0" means it has already
            // shown a message, so nothing is written.
            string id=string.Empty;
            id=xiuGaiChaXunGHS();
            if(id.Equals("0"))
            {
                return;
            }
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();

                    // Overwrites all five columns of the one row found by id with the trimmed text
                    // box values.
                    string sql = "UPDATE " + MainClass.softGongYingLianXi + " SET gongyingshangname=@gongyingshangname , lianxiren=@lianxiren , dianhua=@dianhua , dizhi=@dizhi , beizhu=@beizhu WHERE id =@id;";

                    try
                    {
                        using (var command = new NpgsqlCommand(sql, connection))
                        {
                            command.Parameters.AddWithValue("@gongyingshangname", txtGongHuoShangMing.Text.Trim());
                            command.Parameters.AddWithValue("@lianxiren", txtGongHuoLianXiRen.Text.Trim());
                            command.Parameters.AddWithValue("@dianhua", txtGongHuoDianHua.Text.Trim());
                            command.Parameters.AddWithValue("@dizhi", txtGongHuoDiZhi.Text.Trim());
                            command.Parameters.AddWithValue("@beizhu", txtGongHuoBeiZhu.Text.Trim());
                            // id came from reader["id"].ToString(), so int.Parse turns it back
                            // into the integer the parameter needs.
                            command.Parameters.AddWithValue("@id", int.Parse(id));
                            using (var reader = command.ExecuteReader())
                            {
                                // As in tianJiaGHS, the log is written before the boxes are
                                // cleared so it still has the new name.
                                MainClass.gengxinrizhi("", "修改供货商" + txtGongHuoShangMing.Text.Trim());
                                txtGongHuoShangMing.Text = "";
                                txtGongHuoLianXiRen.Text = "";
                                txtGongHuoDianHua.Text = "";
                                txtGongHuoDiZhi.Text = "";
                                txtGongHuoBeiZhu.Text = "";
                            }

                        }
                    }
                    catch
                    {
                        MessageBox.Show("数据库异常");
                        return;
                    }
                }
            }
            catch
            {
                MessageBox.Show("数据库异常");
            }
        }
        private void DataGridGHS_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // GetElementFromPoint resolves what lies under the pointer; a row item gets selected
            // and a context menu attached, while a click on empty space clears the selection and
            // removes the menu so no menu opens for a stale row.
            var row = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            if (row != null)
            {
                // IndexOf gives -1 for an item not in the grid, which makes hanghao 0 and skips
                // the block; for the third row IndexOf is 2, hanghao 3, and ContainerFromIndex(2)
                // selects it.
                int hanghao = dataGridGHS.Items.IndexOf(row) + 1;
                if (hanghao > 0)
                {
                    ((DataGridRow)this.dataGridGHS.ItemContainerGenerator.ContainerFromIndex(hanghao - 1)).IsSelected = true;
                    if (dataGridGHS.SelectedIndex > -1)
                    {
                        if (dataGridGHS.Items.Count > 0)
                        {
                            tianjiaMenu();
                        }
                    }
                }
            }
            else
            {
                this.dataGridGHS.UnselectAll();
                dataGridGHS.ContextMenu = null;
            }
        }
        public void tianjiaMenu()
        {



            // A fresh menu is built on each right-click, so the two Click handlers belong to that
            // menu alone and do not pile up on one instance.
            ContextMenu con = new ContextMenu();

            MenuItem m1 = new MenuItem();
            m1.Header = "删除选中信息";
            m1.Click += new RoutedEventHandler(btDel_Click);
            con.Items.Add(m1);

            MenuItem m2 = new MenuItem();
            m2.Header = "修改选中信息";
            m2.Click += new RoutedEventHandler(btEdit_Click);
            con.Items.Add(m2);



            dataGridGHS.ContextMenu = con;


        }

        private void btEdit_Click(object sender, RoutedEventArgs e)
        {
            // Copies the selected row into the text boxes and switches btnTJGHS to edit mode; ghs
            // keeps the unedited values needed to find the row's id later.
            if (dataGridGHS.SelectedIndex > -1)
            {
                if (dataGridGHS.Items.Count > 0)
                {
                    
                    GongHuoShang pn =(GongHuoShang) dataGridGHS.SelectedItem;
                    txtGongHuoShangMing.Text = pn.GongYingShangMingCheng;
                    txtGongHuoLianXiRen.Text = pn.LianXiRen;
                    txtGongHuoDianHua.Text = pn.DianHua;
                    txtGongHuoDiZhi.Text = pn.DiZhi;
                    txtGongHuoBeiZhu.Text = pn.BeiZhu;
                    btnTJGHS.Content = "修改";
                    ghs = pn;
                }
            }
        }

        private void btDel_Click(object sender, RoutedEventArgs e)
        {
            // Deleting needs the database id, which the row object lacks, so chaXunID finds it by
            // matching all five values; after the delete the full list is reloaded, replacing any
            // search result on screen.
            if (dataGridGHS.SelectedIndex > -1)
            {
                if (dataGridGHS.Items.Count > 0)
                {
                   
                    GongHuoShang pn = (GongHuoShang)dataGridGHS.SelectedItem;
                    string id = chaXunID(pn.GongYingShangMingCheng, pn.LianXiRen, pn.DianHua, pn.DiZhi, pn.BeiZhu);
                    if (!id.Equals("0"))
                    {
                        shanchuLXS(id);
                        readShangPinMing();
                        dataGridGHS.ItemsSource = null;
                        dataGridGHS.ItemsSource = gongHuoShang;
                    }
                    else
                    {
                        MessageBox.Show("删除失败");
                    }
                }
            }
        }
        /// <summary>
        /// Deletes by id; exceptions are caught and ignored, and btDel_Click reloads anyway, so a
        /// delete that failed just leaves the row visible.
        /// </summary>
        public void shanchuLXS(string id)
        {
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();
                    string sql = "DELETE FROM " + MainClass.softGongYingLianXi + " WHERE id=@id;";
                    try
                    {
                        using (var command = new NpgsqlCommand(sql, connection))
                        {
                            command.Parameters.AddWithValue("@id", int.Parse(id));
                            using (var reader = command.ExecuteReader())
                            {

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
        /// Same five-column lookup as xiuGaiChaXunGHS but with explicit values and no text box
        /// checks; returns the lowest matching id, or "0" when none matches or the database throws.
        /// </summary>
        public string chaXunID(string ghsmc, string lxr, string dh, string dz, string bz)
        {

            string id = "0";
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();

                    using (var command = new NpgsqlCommand("SELECT * FROM " + MainClass.softGongYingLianXi + " WHERE gongyingshangname=@gongyingshangname and lianxiren=@lianxiren and dianhua=@dianhua and dizhi=@dizhi and beizhu=@beizhu  ORDER BY id ASC;", connection))
                    {
                        command.Parameters.AddWithValue("@gongyingshangname", ghsmc);
                        command.Parameters.AddWithValue("@lianxiren", lxr);
                        command.Parameters.AddWithValue("@dianhua", dh);
                        command.Parameters.AddWithValue("@dizhi", dz);
                        command.Parameters.AddWithValue("@beizhu", bz);
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                id = reader["id"].ToString();
                                break;
                            }
                        }
                    }
                    if (id.Equals("0"))
                    {
                        return id;
                    }
                    else
                    {
                        return id;
                    }
                }
            }
            catch
            {
                MessageBox.Show("数据库异常");
                return id;
            }
        }
        private void DataGridGHS_CurrentCellChanged(object sender, EventArgs e)
        {

        }
        //刷新供货商
        private void BtnSXGHS_Click(object sender, RoutedEventArgs e)
        {
            // Reloads from the database, which also drops any search filter since the grid goes
            // back to gongHuoShang.
            readShangPinMing();
            dataGridGHS.ItemsSource = null;
            dataGridGHS.ItemsSource = gongHuoShang;
        }
        //查询
        private void BtnCXGHS_Click(object sender, RoutedEventArgs e)
        {
            // Filters the in-memory gongHuoShang from the last load, not the database, on the
            // field chosen in comboBoxGHSCX. Unchecked, IndexOf matches a substring, so "ab" finds
            // "cab"; checked, Equals needs the whole value to be equal.
            string chaxunneirong = string.Empty;
            bool jingque = false;
            if(chkGongHuoJingQueChaXun.IsChecked==true)
            {
                jingque=true;
            }
            else
            {
                jingque=false;
            }
            chaxunneirong = txtGongHuoChaXun.Text.ToString().Trim();
            if (chaxunneirong.Equals(""))
            {
                MessageBox.Show("查询内容不能为空");
                return;
            }
            // Only the result list is cleared; gongHuoShang is untouched, so a refresh restores
            // every row without re-querying.
            gongHuoShangCX.Clear();
            // A combo text matching none of the five entries runs no branch, leaving the result
            // empty and showing the no-match message.
            if (comboBoxGHSCX.Text.Equals("供应商名称"))
            {
                for (int i = 0; i < gongHuoShang.Count; i++)
                {
                    if(jingque==false)
                    {
                        if (gongHuoShang[i].GongYingShangMingCheng.IndexOf(chaxunneirong) != (-1))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                    else
                    {
                        if (gongHuoShang[i].GongYingShangMingCheng.Equals(chaxunneirong))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                   
                    }
                }
            }
            else if (comboBoxGHSCX.Text.Equals("联系人"))
            {
                for (int i = 0; i < gongHuoShang.Count; i++)
                {
                    if (jingque == false)
                    {
                        if (gongHuoShang[i].LianXiRen.IndexOf(chaxunneirong) != (-1))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                    else
                    {
                        if (gongHuoShang[i].LianXiRen.Equals(chaxunneirong))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                }
            }
            else if (comboBoxGHSCX.Text.Equals("电话"))
            {
                for (int i = 0; i < gongHuoShang.Count; i++)
                {
                    if (jingque == false)
                    {
                        if (gongHuoShang[i].DianHua.IndexOf(chaxunneirong) != (-1))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                    else
                    {
                        if (gongHuoShang[i].DianHua.Equals(chaxunneirong))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                }
            }
            else if (comboBoxGHSCX.Text.Equals("地址"))
            {
                for (int i = 0; i < gongHuoShang.Count; i++)
                {
                    if (jingque == false)
                    {
                        if (gongHuoShang[i].DiZhi.IndexOf(chaxunneirong) != (-1))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                    else
                    {
                        if (gongHuoShang[i].DiZhi.Equals(chaxunneirong))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                }
            }
            else if (comboBoxGHSCX.Text.Equals("备注"))
            {
                for (int i = 0; i < gongHuoShang.Count; i++)
                {
                    if (jingque == false)
                    {

                        if (gongHuoShang[i].BeiZhu.IndexOf(chaxunneirong) != (-1))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                    else
                    {
                        if (gongHuoShang[i].BeiZhu.Equals(chaxunneirong))
                        {
                            gongHuoShangCX.Add(gongHuoShang[i]);
                        }
                    }
                }
            }
            // On no match the grid is emptied rather than left on the old rows; the refresh button
            // or any add, edit or delete brings the full list back.
            if (gongHuoShangCX.Count > 0)
            {
                dataGridGHS.ItemsSource = null;
                dataGridGHS.ItemsSource = gongHuoShangCX;
            }
            else
            {
                dataGridGHS.ItemsSource = null;
                MessageBox.Show("没有符合条件的信息");
            }

        }

        private void BtnXuanZe_Click(object sender, RoutedEventArgs e)
        {
            // Hands the selected row to the caller through the static MainClass.proudctGHS and
            // closes the window by setting DialogResult, which WPF allows only for a window opened
            // with ShowDialog; with no selection the field is set to null and the window stays
            // open.
            if (dataGridGHS.SelectedIndex > -1 && dataGridGHS.Items.Count > 0)
            {
                MainClass.proudctGHS = (GongHuoShang)this.dataGridGHS.SelectedItem;
                this.DialogResult = true;
            }
            else
            {
                MainClass.proudctGHS = null;
            }
        }

        private void DataGridGHS_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Same as the select button but only when the double-click lands on a row; a
            // double-click on empty space clears the selection.
            var row = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));

            if (row != null)
            {
                if (dataGridGHS.SelectedIndex > -1 && dataGridGHS.Items.Count > 0)
                {
                    MainClass.proudctGHS = (GongHuoShang)this.dataGridGHS.SelectedItem;
                    this.DialogResult = true;
                }
                else
                {
                    MainClass.proudctGHS = null;
                }
            }
            else
            {
                this.dataGridGHS.UnselectAll();
            }
        }

    }
    /// <summary>
    /// One table row as the grid shows it; all values are strings and XuHao is only the display
    /// position.
    /// </summary>
    public class GongHuoShang
    {
        public string XuHao { get; set; }
        public string GongYingShangMingCheng { get; set; }
        public string LianXiRen { get; set; }
        public string DianHua { get; set; }
        public string DiZhi { get; set; }
        public string BeiZhu { get; set; }

    }
}
