/*
 * Provides an administrator-only window that deletes and re-creates the fixed data of one account
 * set or of all account sets. Window_Loaded closes the window unless the logged-in user is admin.
 * Both buttons follow the same order: a non-empty password, a successful yanzhengdengLu check and
 * an OK confirmation. They then call MainClass.shanchuzhidingbiao followed by
 * MainClass.chuShiHuaZhiDing for each target database, then shut the application down. The
 * all-sets button first fills the shared zhangtao list from the account-set table.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Npgsql;

namespace MileZa
{
    /// <summary>
    /// chushihua.xaml 的交互逻辑
    /// </summary>
    public partial class ChuShiHua : Window
    {
        public ChuShiHua()
        {
            this.InitializeComponent();

            // 在此点下面插入创建对象所需的代码。
        }
        #region 加载窗口
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The comparison is case-sensitive, so only the exact user name "admin" keeps the
            // window open.
            if (!MainClass.dengLu.UserName.Equals("admin"))
            {
                Close();
            }
        }
        #endregion
        #region 验证admin登录
        public bool yanzhengdengLu(string userName, string pass)
        {
            // The stored hash is matched against the trimmed text of txtpassword with "1"
            // appended, run through MainClass.MD5 with 32 as its second argument.
            string password = MainClass.MD5(txtpassword.Password.Trim() + "1", 32);
            // 建立连接
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    // 打开PostgreSQL数据库
                    conn.Open();

                    // Only the table name is concatenated in; the user name and the password hash
                    // are passed as parameters.
                    string strsql = "SELECT * FROM " + MainClass.serverAdminUser + " where username = @username and password = @password;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(strsql, conn))
                        {
                            cmd.Parameters.AddWithValue("@username", userName);
                            cmd.Parameters.AddWithValue("@password", password);
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                // The first matching row returns true at once, so one match is
                                // enough.
                                while (dr.Read())
                                {
                                    return true;
                                }
                            }                    
                            // 更新数据库日志
                            MainClass.gengxinrizhi(userName, "管理员密码验证失败");
                            return false;
                        }
                    }
                    catch
                    {
                        // Any exception is reported to the caller as false, which the buttons show
                        // as a wrong password.
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
       
        #endregion
        #region 初始化当前账套数据库
        private void BtnCSH_Click(object sender, RoutedEventArgs e)
        {
            #region 验证admin密码
            if (txtpassword.Password.Trim().Equals(""))
            {
                MessageBox.Show("管理员密码不能为空");
                return;
            }
            if (!yanzhengdengLu("admin", txtpassword.Password.Trim()))
            {
                MessageBox.Show("管理员密码验证失败，请输入正确的密码");
                return;
            }
            if (MessageBox.Show("确定要初始化数据库吗？", "温馨提示", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
            {
                return;
            }
            #endregion
            // 使用SQL语句删除当前数据库相关数据
            MainClass.shanchuzhidingbiao(MainClass.serverDatabase);
            // 创建固定数据,此处必采取此方法
            MainClass.chuShiHuaZhiDing(MainClass.serverDatabase);
            MessageBox.Show("初始化完毕，重新打开程序");
            // 程序退出，自动切换到创建的账套
            App.Current.Shutdown(); 
        }
        #endregion
        #region 初始化全部账套数据库
        #region 账套类
        class Zt
        {
            public string ZhangTao { get; set; }
            public string ZhangTaoBianHao { get; set; }
        }
        #endregion
        // 账套信息
        List<Zt> zhangtao = new List<Zt>();
        #region 加载账套方法
        /// <summary>
        /// Rebuilds zhangtao from scratch; an exception is swallowed, leaving the list empty or
        /// partly filled.
        /// </summary>
        public void readZhangTao()
        {
            zhangtao.Clear();

            // 建立连接
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    // 打开PostgreSQL数据库
                    conn.Open();
                    // 查询
                    using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM " + MainClass.softZhangTaoBiao + " ;", conn))
                    {
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                Zt zhangtaoM = new Zt();
                                zhangtaoM.ZhangTao = dr["zhangtao"].ToString();
                                zhangtaoM.ZhangTaoBianHao = dr["zhangtaobianhao"].ToString();
                                zhangtao.Add(zhangtaoM);
                            }
                        }
                    }
                }
            }
            catch { }
        }
        #endregion
        /// <summary>
        /// The account-set list is loaded before the password check, so the database is queried
        /// even when validation then fails.
        /// </summary>
        private void BtnCSHQB_Click(object sender, RoutedEventArgs e)
        {
            // 加载账套
            readZhangTao();
            #region 验证admin密码
            if (txtpassword.Password.Trim().Equals(""))
            {
                MessageBox.Show("管理员密码不能为空");
                return;
            }
            if (!yanzhengdengLu("admin", txtpassword.Password.Trim()))
            {
                MessageBox.Show("管理员密码验证失败，请输入正确的密码");
                return;
            }
            if (MessageBox.Show("确定要初始化全部账套数据库吗？", "温馨提示", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
            {
                return;
            }
            #endregion
            // Each account set is processed in list order with the same delete-then-recreate pair;
            // an empty list skips the loop but still shows the completion message and shuts down.
            for (int i = 0; i < zhangtao.Count; i++)
            {
                // 使用SQL语句删除当前数据库相关数据
                MainClass.shanchuzhidingbiao(zhangtao[i].ZhangTaoBianHao);
                // 创建固定数据,此处必采取此方法
                MainClass.chuShiHuaZhiDing(zhangtao[i].ZhangTaoBianHao);
            }
            MessageBox.Show("全部账套数据库初始化完毕，重新打开程序");
            // 程序退出，自动切换到创建的账套
            App.Current.Shutdown();
        }
        #endregion
    }
}
