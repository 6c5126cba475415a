using Npgsql;
using System.IO;
using System.Windows;

namespace MileZa
{
    /// <summary>
    /// BenFenHuanYuan.xaml 的交互逻辑：用 PostgreSQL 自带的 pg_dump / pg_restore 备份和恢复当前账套数据库
    /// </summary>
    public partial class BenFenHuanYuan : Window
    {
        public BenFenHuanYuan()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            labZhangTao.Content = "当前账套: " + MainClass.softZhangTao + " (" + MainClass.serverDatabase + ")";
        }
        /// <summary>
        /// 数据库工具的公共参数：与程序连接同一台服务器，密码经 PGPASSWORD 交给工具进程
        /// </summary>
        public static string lianjiecanshu()
        {
            NpgsqlConnectionStringBuilder lianjie = new NpgsqlConnectionStringBuilder(MainClass.connString);
            // This sets the variable on the whole current process, and it stays set after the
            // call. Tool processes started afterwards inherit it, which keeps the password off the
            // command line.
            System.Environment.SetEnvironmentVariable("PGPASSWORD", lianjie.Password);
            // --no-password makes the tool fail instead of waiting for a password prompt that no
            // one could answer. Host and username are quoted because they are copied straight from
            // the connection string.
            return " --host \"" + lianjie.Host + "\" --port " + lianjie.Port + " --username \"" + lianjie.Username + "\" --no-password ";
        }
        /// <summary>
        /// 与 createdb 同在程序目录的 pgsql\bin 下
        /// </summary>
        static string gongju(string mingcheng)
        {
            // The whole path is quoted because the program directory may contain spaces.
            return "\"" + System.Windows.Forms.Application.StartupPath + "\\pgsql\\bin\\" + mingcheng + ".exe\"";
        }
        private void BtnBeiFen_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "备份文件|*.backup";
            // The proposed name is the database name plus a timestamp to the minute, so two
            // backups in the same minute propose the same name.
            dlg.FileName = MainClass.serverDatabase + System.DateTime.Now.ToString("yyyyMMddHHmm") + ".backup";
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            // Any old file of that name is deleted first. Otherwise the existence and size check
            // below could take the old file as proof of a new backup.
            if (File.Exists(dlg.FileName))
            {
                File.Delete(dlg.FileName);
            }
            // --format=c writes PostgreSQL's custom archive format, which is the form pg_restore
            // reads in the restore handler.
            MainClass.RunCmd(gongju("pg_dump") + lianjiecanshu() + "--format=c --file \"" + dlg.FileName + "\" \"" + MainClass.serverDatabase + "\"");
            // Success is judged only by a non-empty output file, because the tool's exit result is
            // not examined here.
            if (File.Exists(dlg.FileName) && new FileInfo(dlg.FileName).Length > 0)
            {
                MainClass.gengxinrizhi("", "备份账套" + MainClass.serverDatabase + "到" + dlg.FileName);
                MessageBox.Show("备份完成");
            }
            else
            {
                MessageBox.Show("备份失败");
            }
        }
        private void BtnHuanYuan_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "备份文件|*.backup";
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            if (MessageBox.Show("恢复将以备份内容覆盖当前账套 " + MainClass.softZhangTao + " 的数据，是否继续？", "恢复", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            // --clean --if-exists：先删除库中同名对象再按备份重建
            MainClass.RunCmd(gongju("pg_restore") + lianjiecanshu() + "--clean --if-exists --dbname \"" + MainClass.serverDatabase + "\" \"" + dlg.FileName + "\"");
            MainClass.gengxinrizhi("", "恢复账套" + MainClass.serverDatabase + "自" + dlg.FileName);
            MessageBox.Show("恢复完成");
        }
    }
}
