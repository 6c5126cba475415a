using Npgsql;
using System.Collections.Generic;
using System.Windows;

namespace MileZa
{
    /// <summary>
    /// ZhangTaoGuanLi.xaml 的交互逻辑：列出账套，添加新账套（登记账套、建库、建表）
    /// </summary>
    public partial class ZhangTaoGuanLi : Window
    {
        private List<ZhangTaoC> zhangTaoCs = new List<ZhangTaoC>();
        public ZhangTaoGuanLi()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            readZhangTao();
        }
        /// <summary>
        /// 读取账套列表（主账套数据库中的，即登录时可选的账套）
        /// </summary>
        public void readZhangTao()
        {
            int xuhao = 1;
            zhangTaoCs.Clear();
            try
            {
                using (NpgsqlConnection cn = new NpgsqlConnection(MainClass.lianjie(MainClass.zhuZhangTaoKu)))
                {
                    cn.Open();
                    using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM " + MainClass.softZhangTaoBiao + " ORDER BY id ASC;", cn))
                    {
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                ZhangTaoC zhangtao = new ZhangTaoC();
                                zhangtao.XuHao = xuhao.ToString();
                                zhangtao.ZhangTao = dr["zhangtao"].ToString();
                                zhangtao.ZhangTaoBianHao = dr["zhangtaobianhao"].ToString();
                                zhangtao.JieZhuanFou = dr["jiezhuanfou"].ToString().Equals("1") ? "已结转" : "";
                                zhangTaoCs.Add(zhangtao);
                                xuhao++;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = zhangTaoCs;
        }
        /// <summary>
        /// 添加账套：编号取名称的拼音首字母，登记并建库后建表
        /// </summary>
        private void BtnTianJia_Click(object sender, RoutedEventArgs e)
        {
            string zhangtao = txtZhangTao.Text.Trim();
            if (zhangtao.Equals(""))
            {
                MessageBox.Show("账套名称不能为空");
                return;
            }
            if (JieZhuanZhangMu.check(zhangtao))
            {
                MessageBox.Show("输入内容包含特殊字符\n输入类型:英文、中文、数字");
                return;
            }
            string bianhao = MainClass.GetSpellCode(zhangtao);
            if (zhangTaoCs.Exists(x => x.ZhangTao.Equals(zhangtao) || x.ZhangTaoBianHao.Equals(bianhao)))
            {
                MessageBox.Show("已存在相同的账套或账套编号，不能重复创建");
                return;
            }
            if (!JieZhuanZhangMu.tianjiazhangtao(zhangtao, bianhao))
            {
                return;
            }
            try
            {
                MainClass.jianLiZhangTao(bianhao);
            }
            catch
            {
                MessageBox.Show("新账套数据库建表失败");
            }
            txtZhangTao.Text = "";
            readZhangTao();
            MainClass.gengxinrizhi("", "添加账套" + zhangtao + " " + bianhao);
        }
        private class ZhangTaoC
        {
            public string XuHao { get; set; }//序号
            public string ZhangTao { get; set; }//账套
            public string ZhangTaoBianHao { get; set; }//账套编号
            public string JieZhuanFou { get; set; }//结转否，已结转时为"已结转"
        }
    }
}
