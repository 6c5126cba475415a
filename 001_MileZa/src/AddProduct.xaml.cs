/*
 * Provides a product editor dialog that either inserts a new product row or updates an existing
 * one in a PostgreSQL table through Npgsql. The constructor value picks the mode. In edit mode the
 * form is filled from the static MainClass.proudct* fields, which also serve as the key that
 * identifies the row to update. Save checks every field, then uses the button caption to choose
 * tianJiashangpin or upshangpin, and sets DialogResult from the outcome. Category and unit are
 * picked through child dialogs whose choice comes back through the shared MainClass.value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Npgsql;
namespace MileZa
{
    /// <summary>
    /// AddProduct.xaml 的交互逻辑
    /// </summary>
    public partial class AddProduct : Window
    {
        /// <summary>
        /// Mode selector passed to the constructor: 1 or more means edit (for example 3), and
        /// anything lower, including 0 or a negative number, means add.
        /// </summary>
        private int mValue;
        public AddProduct(int value)
        {
            // Stored before InitializeComponent, so it is already set when Window_Loaded reads it.
            this.mValue = value;
            this.InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Adds the three fixed nature options each time the window loads; the later Text
            // assignments select among them.
            this.cboxxingzhi.Items.Add("商品");
            this.cboxxingzhi.Items.Add("服务及费用");
            this.cboxxingzhi.Items.Add("其他");
            // Edit mode fills each box from the MainClass.proudct* snapshot. txtshangpin is set
            // before txtbianma because setting the name fires Txtshangpin_TextChanged, which
            // regenerates the code. Assigning txtbianma afterwards puts back the stored code in
            // place of the generated one, so this order must be kept.
            if (this.mValue >= 1)
            {
                base.Title = "修改商品";
                this.btnbaocun.Content = "修改";     
                this.txtshangpin.Text = MainClass.proudctShangPinMing;
                this.txtbianma.Text = MainClass.proudctBianHao;
                this.cboxxingzhi.Text = MainClass.proudctXingZhi;
                this.txtleibie.Text = MainClass.proudctShangPinLeiBie;
                this.txtguige.Text = MainClass.proudctGuiGe;
                this.txtdanwei.Text = MainClass.proudctDanWei;
                this.txttiaoxingma.Text = MainClass.proudctTiaoXingMa;
                this.txtyushoujia.Text = MainClass.proudctChuKuJia;
                this.txtbeizhu.Text = MainClass.proudctBeiZhu;
            }
            else
            {
                // Add-mode defaults: the nature is preset to the first option, and barcode and
                // presale price start as "0". Those required fields therefore pass validation
                // unless the user clears them.
                this.cboxxingzhi.Text = "商品";
                this.txttiaoxingma.Text = "0";               
                this.txtyushoujia.Text = "0";               
            }
        }
        private void Btnleibie_Click(object sender, RoutedEventArgs e)
        {
            AddProductLB addProductLB = new AddProductLB();
            bool? dialogResult = addProductLB.ShowDialog();
            // ShowDialog returns a nullable bool. Only an explicit true copies MainClass.value
            // into the box, so cancelling or closing the picker leaves the current text unchanged.
            if (dialogResult == true)
            {
                this.txtleibie.Text = MainClass.value;
            }
        }
        private void Btndanwei_Click(object sender, RoutedEventArgs e)
        {
            DanWeiGuanLi danWeiGuanLi = new DanWeiGuanLi();
            // Same pattern as the category picker: the unit box takes the shared MainClass.value
            // only when the dialog returns true.
            bool? dialogResult = danWeiGuanLi.ShowDialog();
            if (dialogResult == true)
            {
                this.txtdanwei.Text = MainClass.value;
            }            
        }
        private void Txtshangpin_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every change to the name, including the programmatic one in Window_Loaded, replaces
            // the code box with MainClass.GetSpellCode of the trimmed name. A hand-typed code is
            // therefore overwritten whenever the name is edited afterwards.
            this.txtbianma.Text = MainClass.GetSpellCode(this.txtshangpin.Text.Trim());
        }
        private void Btnbaocun_Click(object sender, RoutedEventArgs e)
        {
            // Fields are checked in screen order. The first one that is empty after trimming shows
            // its message, takes focus and stops the save, so at most one message appears per
            // click.
            if (this.txtshangpin.Text.Trim().Equals(""))
            {
                MessageBox.Show("商品名不能为空");
                this.txtshangpin.Focus();
                return;
            }
            if (this.txtbianma.Text.Trim().Equals(""))
            {
                MessageBox.Show("商品编码不能为空");
                this.txtbianma.Focus();
                return;
            }
            if (this.cboxxingzhi.Text.Trim().Equals(""))
            {
                MessageBox.Show("商品性质不能为空");
                this.cboxxingzhi.Focus();
                return;
            }
            if (this.txtleibie.Text.Trim().Equals(""))
            {
                MessageBox.Show("商品类别不能为空");
                this.txtleibie.Focus();
                return;
            }
            if (this.txtguige.Text.Trim().Equals(""))
            {
                MessageBox.Show("商品规格不能为空");
                this.txtguige.Focus();
                return;
            }
            if (this.txtdanwei.Text.Trim().Equals(""))
            {
                MessageBox.Show("商品单位不能为空");
                this.txtdanwei.Focus();
                return;
            }
            if (this.txttiaoxingma.Text.Trim().Equals(""))
            {
                MessageBox.Show("商品条形码不能为空");
                this.txttiaoxingma.Focus();
                return;
            }
            if (this.txtyushoujia.Text.Trim().Equals(""))
            {
                MessageBox.Show("商品预售价格不能为空");
                this.txtyushoujia.Focus();
                return;
            }
            // The caption set in Window_Loaded decides the operation. A caption other than 保存 or
            // 修改 makes the click do nothing after validation.
            if (this.btnbaocun.Content.Equals("保存"))
            {
                // All values are trimmed before storing, so leading or trailing spaces never reach
                // the database.
                Proudct insname = new Proudct();
                insname.ShangPinMing = this.txtshangpin.Text.Trim();
                insname.BianHao = this.txtbianma.Text.Trim();
                insname.XingZhi = this.cboxxingzhi.Text.Trim();
                insname.ShangPinLeiBie = this.txtleibie.Text.Trim();
                insname.GuiGe = this.txtguige.Text.Trim();
                insname.DanWei = this.txtdanwei.Text.Trim();
                insname.TiaoXingMa = this.txttiaoxingma.Text.Trim();
                insname.ChuKuJia = this.txtyushoujia.Text.Trim();
                insname.BeiZhu = this.txtbeizhu.Text.Trim();
                // Setting DialogResult on a window opened with ShowDialog closes it and hands the
                // value to the caller: true when the insert succeeds, false on any database
                // failure.
                if (this.tianJiashangpin(insname))
                {
                    MainClass.gengxinrizhi("", "添加商品" + this.txtshangpin.Text.Trim());
                    base.DialogResult = true;
                }
                else
                {
                    base.DialogResult = false;
                }
            }
            else
            {
                if (this.btnbaocun.Content.Equals("修改"))
                {
                    // Passes the new trimmed values. The old values that locate the row are read
                    // inside upshangpin from MainClass, so those fields must still hold what the
                    // form was loaded with.
                    if (this.upshangpin(this.txtshangpin.Text.Trim(), this.txtbianma.Text.Trim(), this.cboxxingzhi.Text.Trim(), this.txtleibie.Text.Trim(), this.txtguige.Text.Trim(), this.txtdanwei.Text.Trim(), this.txttiaoxingma.Text.Trim(), this.txtyushoujia.Text.Trim(), this.txtbeizhu.Text.Trim()))
                    {
                        MainClass.gengxinrizhi("", "修改商品" + this.txtshangpin.Text.Trim());
                        base.DialogResult = true;
                    }
                    else
                    {
                        base.DialogResult = false;
                    }
                }
            }
        }
        /// <summary>
        /// Inserts one product row. The table name is concatenated from MainClass.softaddProduct,
        /// while every column value is a named parameter. The outer catch covers failures while
        /// opening the connection and the inner one covers failures of the statement. Either case
        /// yields false, and the exception itself is discarded.
        /// </summary>
        public bool tianJiashangpin(Proudct insname)
        {
            bool result;
            try
            {
                using (NpgsqlConnection npgsqlConnection = new NpgsqlConnection(MainClass.connString))
                {
                    npgsqlConnection.Open();
                    try
                    {
                        using (NpgsqlCommand npgsqlCommand = new NpgsqlCommand("insert into " + MainClass.softaddProduct + " (shangpinming,bianhao,xingzhi,shangpinleibie,guige,danwei,tiaoxingma,chukujia,beizhu) values (@shangpinming,@bianhao,@xingzhi,@shangpinleibie,@guige,@danwei,@tiaoxingma,@chukujia,@beizhu);", npgsqlConnection))
                        {
                            npgsqlCommand.Parameters.AddWithValue("@shangpinming", insname.ShangPinMing);
                            npgsqlCommand.Parameters.AddWithValue("@bianhao", insname.BianHao);
                            npgsqlCommand.Parameters.AddWithValue("@xingzhi", insname.XingZhi);
                            npgsqlCommand.Parameters.AddWithValue("@shangpinleibie", insname.ShangPinLeiBie);
                            npgsqlCommand.Parameters.AddWithValue("@guige", insname.GuiGe);
                            npgsqlCommand.Parameters.AddWithValue("@danwei", insname.DanWei);
                            npgsqlCommand.Parameters.AddWithValue("@tiaoxingma", insname.TiaoXingMa);
                            npgsqlCommand.Parameters.AddWithValue("@chukujia", insname.ChuKuJia);
                            npgsqlCommand.Parameters.AddWithValue("@beizhu", insname.BeiZhu);
                            // The reader is opened and disposed without being read; executing it
                            // is what runs the insert.
                            using (NpgsqlDataReader npgsqlDataReader = npgsqlCommand.ExecuteReader())
                            {
                            }
                        }
                        result = true;
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Updates the row whose nine columns all equal the MainClass.proudct* snapshot, writing
        /// the nine values passed in. Parameters with the suffix 1 carry the old values, so they
        /// stay distinct from the new values bound to the same column names. Exceptions are handled
        /// as in tianJiashangpin.
        /// </summary>
        public bool upshangpin(string shangpinming, string bianhao, string xingzhi, string shangpinleibie, string guige, string danwei, string tiaoxingma, string chukujia, string beizhu)
        {
            bool result;
            try
            {
                using (NpgsqlConnection npgsqlConnection = new NpgsqlConnection(MainClass.connString))
                {
                    npgsqlConnection.Open();
                    try
                    {
                        using (NpgsqlCommand npgsqlCommand = new NpgsqlCommand("update " + MainClass.softaddProduct + " set shangpinming=@shangpinming,bianhao=@bianhao,xingzhi=@xingzhi,shangpinleibie=@shangpinleibie,guige=@guige,danwei=@danwei,tiaoxingma=@tiaoxingma,chukujia=@chukujia,beizhu=@beizhu " + "where shangpinming=@shangpinming1 and bianhao=@bianhao1 and xingzhi=@xingzhi1 and shangpinleibie=@shangpinleibie1 and guige=@guige1 and danwei=@danwei1 and tiaoxingma=@tiaoxingma1 and chukujia=@chukujia1 and beizhu=@beizhu1;", npgsqlConnection))
                        {
                            npgsqlCommand.Parameters.AddWithValue("@shangpinming", shangpinming);
                            npgsqlCommand.Parameters.AddWithValue("@bianhao", bianhao);
                            npgsqlCommand.Parameters.AddWithValue("@xingzhi", xingzhi);
                            npgsqlCommand.Parameters.AddWithValue("@shangpinleibie", shangpinleibie);
                            npgsqlCommand.Parameters.AddWithValue("@guige", guige);
                            npgsqlCommand.Parameters.AddWithValue("@danwei", danwei);
                            npgsqlCommand.Parameters.AddWithValue("@tiaoxingma", tiaoxingma);
                            npgsqlCommand.Parameters.AddWithValue("@chukujia", chukujia);
                            npgsqlCommand.Parameters.AddWithValue("@beizhu", beizhu);
                            npgsqlCommand.Parameters.AddWithValue("@shangpinming1", MainClass.proudctShangPinMing);
                            npgsqlCommand.Parameters.AddWithValue("@bianhao1", MainClass.proudctBianHao);
                            npgsqlCommand.Parameters.AddWithValue("@xingzhi1", MainClass.proudctXingZhi);
                            npgsqlCommand.Parameters.AddWithValue("@shangpinleibie1", MainClass.proudctShangPinLeiBie);
                            npgsqlCommand.Parameters.AddWithValue("@guige1", MainClass.proudctGuiGe);
                            npgsqlCommand.Parameters.AddWithValue("@danwei1", MainClass.proudctDanWei);
                            npgsqlCommand.Parameters.AddWithValue("@tiaoxingma1", MainClass.proudctTiaoXingMa);                            
                            npgsqlCommand.Parameters.AddWithValue("@chukujia1", MainClass.proudctChuKuJia);                           
                            npgsqlCommand.Parameters.AddWithValue("@beizhu1", MainClass.proudctBeiZhu);
                            // Success means only that the statement ran without an exception. The
                            // number of matched rows is not read, so an update that matches zero
                            // rows also returns true.
                            using (NpgsqlDataReader npgsqlDataReader = npgsqlCommand.ExecuteReader())
                            {
                            }
                        }
                        result = true;
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        }
    }
