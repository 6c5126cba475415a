/*
 * Print settings window. Each margin box, the orientation radio buttons and the paper combo box
 * save their value under section "信息" of config.ini in the current working directory, through
 * MainClass.WriteIniData. Paper sizes come from the PostgreSQL table named by MainClass.softPaper:
 * readpaper fills myPapers and shuaxin copies the names into comZZXZ. Window_Loaded reads the
 * saved settings back into the controls and then runs that readpaper → shuaxin pair. Adding a
 * custom size inserts a row, then clears and reloads the list the same way. The chosen printer
 * goes to the GridppReport instance and to the same ini file.
 */
using gregn6Lib;
using Npgsql;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;


namespace MileZa
{
    /// <summary>
    /// PrintSet.xaml 的交互逻辑
    /// </summary>
    public partial class PrintSet : Window
    {

        /// <summary>
        /// Report engine instance. In this window only its Printer.PrinterName is set, by
        /// BtnPrintP_Click.
        /// </summary>
        GridppReport Report = new GridppReport();
        /// <summary>
        /// Cache of paper rows in id order. readpaper only appends, so a caller must Clear it
        /// before reloading, as BtnTJZZ_Click does, or the combo box gets every entry twice.
        /// </summary>
        List<MyPaper> myPapers = new List<MyPaper>();
        public PrintSet()
        {
            InitializeComponent();
        }
        #region 按钮事件


        /// <summary>
        /// Saves the top margin on every text change, but only when the trimmed text matches the
        /// number pattern. Empty or non-matching text is ignored, so the last valid value stays in
        /// the ini file. For example "-12.5" and "12." are saved, while "1.2345" (four decimals)
        /// and ".5" (no leading digit) are not.
        /// </summary>
        private void Txtshang_TextChanged(object sender, TextChangedEventArgs e)
        {
            string aa = ((TextBox)sender).Text.Trim();


            // Trim makes whitespace-only input count as empty.
            if (aa.Equals(""))
            {

                return;
            }
            try
            {
                Regex regex = new Regex(@"^(\-)?\d+(\.\d{0,3})?$");
                if (regex.IsMatch(aa))
                {
                    MainClass.WriteIniData("信息", "上边距", txtshang.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                }

            }
            catch
            {

            }
        }
        /// <summary>
        /// Same rule as Txtshang_TextChanged, writing key "下边距".
        /// </summary>
        private void Txtxia_TextChanged(object sender, TextChangedEventArgs e)
        {
            string aa = ((TextBox)sender).Text.Trim();

            if (aa.Equals(""))
            {

                return;
            }
            try
            {
                Regex regex = new Regex(@"^(\-)?\d+(\.\d{0,3})?$");
                if (regex.IsMatch(aa))
                {
                    MainClass.WriteIniData("信息", "下边距", txtxia.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Same rule as Txtshang_TextChanged, writing key "左边距".
        /// </summary>
        private void Txtzuo_TextChanged(object sender, TextChangedEventArgs e)
        {
            string aa = ((TextBox)sender).Text.Trim();

            if (aa.Equals(""))
            {

                return;
            }
            try
            {
                Regex regex = new Regex(@"^(\-)?\d+(\.\d{0,3})?$");
                if (regex.IsMatch(aa))
                {
                    MainClass.WriteIniData("信息", "左边距", txtzuo.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Same rule as Txtshang_TextChanged, writing key "右边距".
        /// </summary>
        private void Txtyou_TextChanged(object sender, TextChangedEventArgs e)
        {
            string aa = ((TextBox)sender).Text.Trim();

            if (aa.Equals(""))
            {

                return;
            }
            try
            {
                Regex regex = new Regex(@"^(\-)?\d+(\.\d{0,3})?$");
                if (regex.IsMatch(aa))
                {
                    MainClass.WriteIniData("信息", "右边距", txtyou.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                }
            }
            catch
            {

            }
        }
        #endregion
        #region 自定义方法
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Opens its own connection and reads every row of the paper table in ascending id. For
        /// each row it builds a MyPaper from the paperming, chang and kuan columns. Any exception
        /// is swallowed, which leaves myPapers with whatever rows were added before the failure.
        /// </summary>
        public void readpaper()
        {
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // The table name is joined into the SQL text because PostgreSQL identifiers
                    // cannot be bound as parameters.
                    using (var cmd = new NpgsqlCommand("SELECT * FROM " + MainClass.softPaper + "  ORDER BY id ASC;", conn))
                    using (NpgsqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            MyPaper myPaper = new MyPaper();
                            myPaper.PaperMing = dr["paperming"].ToString();
                            myPaper.Chang = dr["chang"].ToString();
                            myPaper.Kuan = dr["kuan"].ToString();
                            myPapers.Add(myPaper);
                        }
                    }
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// Returns the first row, in id order, whose paperming equals the argument. It returns null
        /// when no row matches or when any exception occurs.
        /// </summary>
        public MyPaper readpaperming(string paperming)
        {
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    using (var cmd = new NpgsqlCommand("SELECT * FROM " + MainClass.softPaper + " where paperming=@paperming  ORDER BY id ASC;", conn))
                    {
                        cmd.Parameters.AddWithValue("@paperming", paperming);
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                MyPaper myPaper = new MyPaper();
                                myPaper.PaperMing = dr["paperming"].ToString();
                                myPaper.Chang = dr["chang"].ToString();
                                myPaper.Kuan = dr["kuan"].ToString();
                                // Returning inside the loop stops at the first match; the using
                                // blocks still dispose the reader, command and connection.
                                return myPaper;
                            }
                        }
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Rebuilds the combo box items from myPapers in list order. Clearing Items first keeps
        /// repeated calls from adding entries twice. The selection is lost in the process, so
        /// callers choose an item again afterwards.
        /// </summary>
        public void shuaxin()
        {
            comZZXZ.Items.Clear();
            for (int i = 0; i < myPapers.Count; i++)
            {
                comZZXZ.Items.Add(myPapers[i].PaperMing);
            }
        }
        /// <summary>
        /// Forces the height box back to "10" when it is empty, whitespace or not a number with at
        /// most three decimals, e.g. "abc" becomes "10". Setting Text inside this handler raises
        /// TextChanged again, and "10" passes the check, so it does not loop.
        /// </summary>
        private void TxtChang_TextChanged(object sender, TextChangedEventArgs e)
        {
            string aa = ((TextBox)sender).Text.Trim();


            if (aa.Equals(""))
            {
                ((TextBox)sender).Text = "10";
                return;
            }
            try
            {
                Regex regex = new Regex(@"^(\-)?\d+(\.\d{0,3})?$");
                if (!regex.IsMatch(aa))
                {
                    ((TextBox)sender).Text = "10";
                }
            }
            catch
            {
                ((TextBox)sender).Text = "10";
            }
        }
        /// <summary>
        /// Same rule as TxtChang_TextChanged, applied to the width box.
        /// </summary>
        private void TxtKuan_TextChanged(object sender, TextChangedEventArgs e)
        {
            string aa = ((TextBox)sender).Text.Trim();


            if (aa.Equals(""))
            {
                ((TextBox)sender).Text = "10";
                return;
            }
            try
            {
                Regex regex = new Regex(@"^(\-)?\d+(\.\d{0,3})?$");
                if (!regex.IsMatch(aa))
                {
                    ((TextBox)sender).Text = "10";
                }
            }
            catch
            {
                ((TextBox)sender).Text = "10";
            }
        }


        /// <summary>
        /// Saves the selected paper name. Right after shuaxin clears the items, SelectedItem is
        /// null, ToString throws, and the catch skips the write.
        /// </summary>
        private void ComZZXZ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                MainClass.WriteIniData("信息", "纸张类型", comZZXZ.SelectedItem.ToString(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            catch
            {

            }

        }

        /// <summary>
        /// Checks that both boxes are filled, then adds the paper, clears and reloads the list, and
        /// selects an entry again. The log entry is written even when tianjiapaper found a
        /// duplicate or failed.
        /// </summary>
        private void BtnTJZZ_Click(object sender, RoutedEventArgs e)
        {
            if (txtChang.Text.Trim().Equals(""))
            {
                MessageBox.Show("纸张高度不能为空");
                return;
            }
            if (txtKuan.Text.Trim().Equals(""))
            {
                MessageBox.Show("纸张宽度不能为空");
                return;
            }
            // Needed because readpaper appends to the list rather than replacing it.
            myPapers.Clear();
            tianjiapaper(txtChang.Text.Trim(), txtKuan.Text.Trim());
            readpaper();
            shuaxin();

            // Selects the name last saved in the ini file, not the newly added paper; if none is
            // saved, the first entry is chosen.
            string paperming = MainClass.ReadIniData("信息", "纸张类型", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            if (paperming.Equals(""))
            {
                comZZXZ.SelectedIndex = 0;
            }
            else
            {
                comZZXZ.Text = paperming;
            }
            MainClass.gengxinrizhi("", "添加纸张自定义 " + txtChang.Text.Trim() + "x" + txtKuan.Text.Trim());
        }
        /// <summary>
        /// Shows a message and returns when a row with the same chang and kuan already exists.
        /// Otherwise it inserts a row named "自定义 " + chang + "x" + kuan; for example chang "100"
        /// and kuan "50" give "自定义 100x50". An error in either step is swallowed without a message.
        /// </summary>
        public void tianjiapaper(string chang, string kuan)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    using (var cmd = new NpgsqlCommand("SELECT * FROM " + MainClass.softPaper + " WHERE chang=@chang and kuan=@kuan  ORDER BY id ASC;", conn))
                    {
                        cmd.Parameters.AddWithValue("@chang", chang);
                        cmd.Parameters.AddWithValue("@kuan", kuan);
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {


                                MessageBox.Show("已存在相同的纸张类型");

                                return;
                            }
                        }
                    }
                    string str = "insert into " + MainClass.softPaper + " (paperming,chang,kuan) values (@paperming,@chang,@kuan);";
                    try
                    {
                        using (var cmd22 = new NpgsqlCommand(str, conn))
                        {
                            cmd22.Parameters.AddWithValue("@paperming", "自定义 " + chang + "x" + kuan);
                            cmd22.Parameters.AddWithValue("@chang", chang);
                            cmd22.Parameters.AddWithValue("@kuan", kuan);
                            // Runs the insert. The reader returns no rows and is disposed at once.
                            using (NpgsqlDataReader dr22 = cmd22.ExecuteReader())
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
        /// Stores "竖" as the orientation; Window_Loaded maps that value back to this button.
        /// </summary>
        private void Radshu_Checked(object sender, RoutedEventArgs e)
        {
            MainClass.WriteIniData("信息", "纸张方向", "竖", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
        }

        /// <summary>
        /// Stores "横"; on load, any saved value other than "竖" checks this button.
        /// </summary>
        private void Radheng_Checked(object sender, RoutedEventArgs e)
        {
            MainClass.WriteIniData("信息", "纸张方向", "横", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
        }
        #endregion

        /// <summary>
        /// Each margin defaults to "0" when its key is missing. The paper list is loaded before the
        /// saved paper name is applied, so that the name can match an item.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string zuo = MainClass.ReadIniData("信息", "左边距", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            txtzuo.Text = zuo;
            string you = MainClass.ReadIniData("信息", "右边距", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            txtyou.Text = you;
            string shang = MainClass.ReadIniData("信息", "上边距", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            txtshang.Text = shang;
            string xia = MainClass.ReadIniData("信息", "下边距", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            txtxia.Text = xia;

            readpaper();
            shuaxin();
            string paperming = MainClass.ReadIniData("信息", "纸张类型", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            if (paperming.Equals(""))
            {
                comZZXZ.SelectedIndex = 0;
            }
            else
            {
                comZZXZ.Text = paperming;
            }


            string zhi = MainClass.ReadIniData("信息", "纸张方向", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            // With no saved orientation, the "竖" button is the default.
            if (zhi.Equals(""))
            {
                radshu.IsChecked = true;
            }
            else
            {
                if (zhi.Equals("竖"))
                {
                    radshu.IsChecked = true;
                    radheng.IsChecked = false;
                }
                else
                {
                    radshu.IsChecked = false;
                    radheng.IsChecked = true;
                }
            }
        }


        /// <summary>
        /// 选择打印机，交给报表引擎并记入 config.ini，之后的打印都用它
        /// </summary>
        private void BtnPrintP_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog pd = new PrintDialog();
            // ShowDialog returns a nullable bool; Cancel or closing the dialog leaves the printer
            // and the ini file unchanged.
            if (pd.ShowDialog() != true)
            {
                return;
            }
            Report.Printer.PrinterName = pd.PrintQueue.FullName;
            MainClass.WriteIniData("信息", "打印机", Report.Printer.PrinterName, System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            MainClass.gengxinrizhi("", "设置打印机 " + Report.Printer.PrinterName);
        }

        private void ReportList_FetchRecord()
        {
        }

        /// <summary>
        /// One row of the paper table. Every value is kept as the string from ToString, so a
        /// database NULL becomes an empty string.
        /// </summary>
        public class MyPaper
        {
            public string PaperMing { get; set; }
            public string Chang { get; set; }
            public string Kuan { get; set; }
        }
    }
}
