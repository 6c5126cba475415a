using Npgsql;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MileZa
{
    /// <summary>
    /// ZhiFuFangShi.xaml 的交互逻辑：支付方式的列表、添加、修改、删除和选择
    /// </summary>
    public partial class ZhiFuFangShi : Window
    {
        List<ZhiFuFangShiC> zhiFuFangShiCs = new List<ZhiFuFangShiC>();
        public ZhiFuFangShi()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            readzhifufangshi();
            dataGrid.ItemsSource = zhiFuFangShiCs;
        }
        /// <summary>
        /// 读取全部支付方式
        /// </summary>
        public void readzhifufangshi()
        {
            int xuhao = 1;
            zhiFuFangShiCs.Clear();
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string selectstr = "SELECT * FROM " + MainClass.softZhiFuFangShi + " ORDER BY id ASC;";
                    using (NpgsqlCommand cmd = new NpgsqlCommand(selectstr, conn))
                    {
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                ZhiFuFangShiC zhifu = new ZhiFuFangShiC();
                                zhifu.ID = dr["id"].ToString();
                                zhifu.XuHao = xuhao.ToString();
                                zhifu.ZhiFuFangShiMing = dr["zhifufangshi"].ToString();
                                zhiFuFangShiCs.Add(zhifu);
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
            readzhifufangshi();
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = zhiFuFangShiCs;
        }
        /// <summary>
        /// 添加支付方式
        /// </summary>
        private void BtnTianJia_Click(object sender, RoutedEventArgs e)
        {
            string tianjiazhifu = txttianjia.Text.Trim();
            if (tianjiazhifu.Equals(""))
            {
                MessageBox.Show("支付方式不能为空");
                return;
            }
            if (zhiFuFangShiCs.Exists(x => x.ZhiFuFangShiMing.Equals(tianjiazhifu)))
            {
                MessageBox.Show("已存在相同支付方式请勿重复添加");
                return;
            }
            AddProductLB.zhixing("insert into " + MainClass.softZhiFuFangShi + " (zhifufangshi) values (@zhifufangshi);", "@zhifufangshi", tianjiazhifu);
            txttianjia.Text = "";
            shuaxin();
            dataGrid.SelectedIndex = zhiFuFangShiCs.FindIndex(x => x.ZhiFuFangShiMing.Equals(tianjiazhifu));
            MainClass.gengxinrizhi("", "添加支付方式" + tianjiazhifu);
        }
        private void btEdit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex < 0)
            {
                return;
            }
            ZhiFuFangShiC zhifu = (ZhiFuFangShiC)dataGrid.SelectedItem;
            string newzhifu = Microsoft.VisualBasic.Interaction.InputBox("欲修改的支付方式为: " + zhifu.ZhiFuFangShiMing, "请输入新的支付方式", "", -1, -1).Trim();
            if (newzhifu.Equals(""))
            {
                return;
            }
            if (zhiFuFangShiCs.Exists(x => x.ZhiFuFangShiMing.Equals(newzhifu)))
            {
                MessageBox.Show("此支付方式已存在，无法修改");
                return;
            }
            AddProductLB.zhixing("UPDATE " + MainClass.softZhiFuFangShi + " SET zhifufangshi=@zhifufangshi WHERE id=@id;", "@zhifufangshi", newzhifu, "@id", Int32.Parse(zhifu.ID));
            shuaxin();
            MainClass.gengxinrizhi("", "修改支付方式" + zhifu.ZhiFuFangShiMing + "为" + newzhifu);
        }
        private void btDel_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex < 0)
            {
                return;
            }
            ZhiFuFangShiC zhifu = (ZhiFuFangShiC)dataGrid.SelectedItem;
            AddProductLB.zhixing("DELETE FROM " + MainClass.softZhiFuFangShi + " WHERE id=@id;", "@id", Int32.Parse(zhifu.ID));
            shuaxin();
            MainClass.gengxinrizhi("", "删除支付方式" + zhifu.ZhiFuFangShiMing);
        }
        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            AddProductLB.youjiancaidan(dataGrid, e, "支付方式", btEdit_Click, btDel_Click);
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
        /// 选中的支付方式通过 MainClass.zhiFuFangShi 交回调用者
        /// </summary>
        public void xuanze()
        {
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                MainClass.zhiFuFangShi = ((ZhiFuFangShiC)dataGrid.SelectedItem).ZhiFuFangShiMing;
                this.DialogResult = true;
            }
        }
        public class ZhiFuFangShiC
        {
            public string ID { get; set; }
            public string XuHao { get; set; }
            public string ZhiFuFangShiMing { get; set; }
        }
    }
}
