using System;
using System.Collections.Generic;
using System.Windows;
using Npgsql;

namespace MileZa
{
    /// <summary>
    /// 登录窗口：选择账套，验证用户，进入主窗口
    /// </summary>
    public partial class DengLuChuangKou : Window
    {
        // 服务器设置（主账套数据库的连接字符串）
        string fuWuQi = MainClass.connString;

        public DengLuChuangKou()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                List<ZhangTaoXinXi> zhangtaos = MainClass.readZhangTaoLieBiao();
                cboxZhangTao.ItemsSource = zhangtaos;
                // With no account sets nothing is selected, and BtnDengLu then stops at 请选择账套.
                cboxZhangTao.SelectedIndex = zhangtaos.Count > 0 ? 0 : -1;
                txtYongHuMing.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show("无法连接数据库服务器，请检查 config.ini 中 [数据库] 服务器 的设置\n" + ex.Message);
            }
        }

        private void BtnDengLu_Click(object sender, RoutedEventArgs e)
        {
            ZhangTaoXinXi zhangtao = cboxZhangTao.SelectedItem as ZhangTaoXinXi;
            if (zhangtao == null)
            {
                MessageBox.Show("请选择账套");
                return;
            }
            if (txtYongHuMing.Text.Trim().Equals(""))
            {
                MessageBox.Show("用户名不能为空");
                return;
            }
            // 连接所选账套的数据库
            NpgsqlConnectionStringBuilder sb = new NpgsqlConnectionStringBuilder(fuWuQi);
            // Built from fuWuQi, which was captured when the window was created, rather than from
            // MainClass.connString. An earlier attempt may already have pointed connString at
            // another account set's database.
            sb.Database = zhangtao.ZhangTaoBianHao;
            // Switched before verification because yanZhengDengLu reads connString. After a failed
            // attempt it still points at the chosen database.
            MainClass.connString = sb.ConnectionString;
            DengLu yonghu;
            try
            {
                yonghu = MainClass.yanZhengDengLu(txtYongHuMing.Text.Trim(), txtMiMa.Password.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show("无法连接账套数据库\n" + ex.Message);
                return;
            }
            if (yonghu == null)
            {
                MessageBox.Show("用户名或密码错误，或该用户已停用");
                txtMiMa.Clear();
                return;
            }
            MainClass.dengLu = yonghu;
            MainClass.softZhangTao = zhangtao.ZhangTao;
            MainClass.serverDatabase = zhangtao.ZhangTaoBianHao;
            MainClass.jieZhuanFou = zhangtao.JieZhuanFou;
            // The main window is shown before Close so that, under WPF's default shutdown mode,
            // closing the last open window does not end the application.
            new MainForm().Show();
            Close();
        }

        private void BtnTuiChu_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }

    /// <summary>
    /// 账套列表的一行
    /// </summary>
    class ZhangTaoXinXi
    {
        public string ZhangTao { get; set; }
        public string ZhangTaoBianHao { get; set; }
        public bool JieZhuanFou { get; set; }
    }
}
