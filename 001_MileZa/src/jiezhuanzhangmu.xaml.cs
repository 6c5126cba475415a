/*
 * Lists the rows (账套) of the table named by MainClass.softZhangTaoBiao and lets the user carry one
 * of them forward into a new one. Window_Loaded fills zhangTaoCs through readZhangTao and binds it
 * to the grid. A right click on a row selects it and attaches a one-item context menu, whose click
 * handler asks for a new name. The name is screened by check and turned into a code by
 * GetSpellCode. tianjiazhangtao then stores the name and code and creates a database named after
 * the code, and only after that is MainClass.jiezhuan called with the old and new codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace MileZa
{
    /// <summary>
    /// JieZhuanZhangMu.xaml 的交互逻辑
    /// </summary>
    public partial class JieZhuanZhangMu : Window
    {
        public JieZhuanZhangMu()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Hit-tests the grid at the mouse position. A hit on a row selects it and builds the
        /// context menu, while a miss clears both the selection and the menu, so right-clicking
        /// empty space shows nothing.
        /// </summary>
        private void DataGrid_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var xian = MainClass.GetElementFromPoint((ItemsControl)sender, e.GetPosition(sender as ItemsControl));
            if (xian != null)
            {
                // XuHao is the 1-based display number set by readZhangTao, so any loaded row
                // passes the i > 0 test; Int32.Parse throws if the text is not numeric.
                int i = Int32.Parse((xian as ZhangTaoC).XuHao);
                if (i > 0)
                {
                    dataGrid.SelectedItem = xian;
                    if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
                    {
                        tianjiaMenu();
                    }
                }
            }
            else
            {
                dataGrid.UnselectAll();
                dataGrid.ContextMenu = null;
            }
        }
        /// <summary>
        /// A new menu and menu item are built on every right click and replace
        /// dataGrid.ContextMenu, so each item carries exactly one Click handler.
        /// </summary>
        public void tianjiaMenu()
        {
            //菜单项目  
            ContextMenu cm = new ContextMenu();
            //'结转选中账套 
            MenuItem m2 = new MenuItem();
            m2.Header = "结转选中账套";
            m2.Click += btEdit_Click;
            cm.Items.Add(m2);
            dataGrid.ContextMenu = cm;
        }
        /// <summary>
        /// Carries the selected row forward: rows already marked as carried forward are refused,
        /// then the user types a new name, which must be non-blank and free of the characters check
        /// rejects.
        /// </summary>
        private void btEdit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
            {
                ZhangTaoC drv = (ZhangTaoC)dataGrid.SelectedItem;

                if (drv.JieZhuanFou.Equals("已结转"))
                {
                    MessageBox.Show("此账套已结转,不能进行结转操作");
                    return;
                }
                //将结转 XXXXX 账套
                string xinzhangtao = Microsoft.VisualBasic.Interaction.InputBox("将结转 " + drv.ZhangTao, "请输入新的账套名字", "", -1, -1);
                // InputBox returns an empty string when cancelled, so cancelling and blank input
                // both end here without action.
                if (!xinzhangtao.Trim().Equals(""))
                {
                    if (check(xinzhangtao))
                    {
                        System.Windows.Forms.MessageBox.Show("输入内容包含特殊字符\n输入类型:英文、中文、数字");
                        return;
                    }
                    // The trimmed name is both the stored name and the source of the code; for
                    // example "Ab1" gives "ab1", because each of its one-byte characters is just
                    // lowercased.
                    string bianhao = GetSpellCode(xinzhangtao.Trim());
                    if (tianjiazhangtao(xinzhangtao.Trim(), bianhao))
                    {
                        // The old and new codes reach MainClass.jiezhuan only after
                        // tianjiazhangtao has stored the record and created its database.
                        MainClass.jiezhuan(drv.ZhangTaoBianHao, bianhao);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only after the name and code are inserted and createdb.exe has made a
        /// database named after the code. Any duplicate, nonzero exit code or exception yields
        /// false.
        /// </summary>
        public static bool tianjiazhangtao(string zhangtaomingcheng, string zhangtaobianhao)
        {
            try
            {
                using (Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    cn.Open();

                    // The table name is concatenated into the text, while the values are bound as
                    // parameters; a match on either the name or the code counts as a duplicate.
                    string cmdText = "SELECT * FROM " + MainClass.softZhangTaoBiao + " WHERE zhangtao=@zhangtao or zhangtaobianhao=@zhangtaobianhao ORDER BY id ASC;";

                    using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(cmdText, cn))
                    {
                        cmd.Parameters.AddWithValue("@zhangtao", zhangtaomingcheng); //给定的参数名，此名应已在给定的command对象上定义过
                        cmd.Parameters.AddWithValue("@zhangtaobianhao", zhangtaobianhao); //给定的参数名，此名应已在给定的command对象上定义过

                        using (var oDataReader = cmd.ExecuteReader())
                        {
                            // The loop body runs at most once: the first matching row ends the
                            // method with false.
                            while (oDataReader.Read())
                            {
                                //判断是否已存在
                                System.Windows.MessageBox.Show("已存在相同的账套或账套编号，不能重复创建");
                                return false;
                            }
                        }
                    }

                    string ssql = "insert into " + MainClass.softZhangTaoBiao + " (zhangtao,zhangtaobianhao) values (@zhangtao,@zhangtaobianhao);";
                    try
                    {
                        using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(ssql, cn))
                        {
                            cmd.Parameters.AddWithValue("@zhangtao", zhangtaomingcheng); //给定的参数名，此名应已在给定的command对象上定义过
                            cmd.Parameters.AddWithValue("@zhangtaobianhao", zhangtaobianhao); //给定的参数名，此名应已在给定的command对象上定义过

                            // Opening the reader executes the INSERT, and the database is then
                            // created while that reader is still open.
                            using (var oDataReader = cmd.ExecuteReader())
                            {
                                //注，postgres是数据库用户，此处owner就写成postgres
                                if (MainClass.RunCmd(System.Windows.Forms.Application.StartupPath + "\\pgsql\\bin\\createdb.exe --owner \"postgres\" --username \"postgres\" --no-password \"" + zhangtaobianhao + "\"") != 0)
                                {
                                    // RunCmd's result is treated as an exit code, where zero means
                                    // the database was created.
                                    System.Windows.MessageBox.Show("新的账套数据库创建失败");
                                    return false;
                                }

                                System.Threading.Thread.Sleep(100);
                                System.Windows.MessageBox.Show("新的账套数据库已创建完毕，点击 确定 导入相关数据");
                            }
                        }
                        return true;
                    }
                    catch
                    {
                        // The inner catch covers the insert and database step, and the outer one
                        // covers the connection and the duplicate check. Both report failure only
                        // as false, with no message.
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true when str contains any listed character, including full-width parentheses;
        /// an empty string returns false. Letters, digits, spaces, underscores, commas, dots and
        /// slashes all pass.
        /// </summary>
        public static bool check(string str)
        {
            char[] cc = str.ToCharArray();
            char[] cc2 = new char[] { '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '（', '）', '<', '>', '?', ':', '"', '{', '}', '~', '-', '[', ']', '|' };
            for (int c = 0; c < cc2.Length; c++)
            {
                for (int a = 0; a < cc.Length; a++)
                {
                    if (cc[a] == cc2[c])
                    {
                        return true;
                    }
                }
            }

            return false;

        }
        /// <summary>
        /// 汉字转化为拼音
        /// </summary>
        /// <param name="CnStr">汉字</param>
        /// <returns>全拼</returns>
        public static string GetSpellCode(string CnStr)
        {
            // Builds the result one character at a time, giving one letter per input character. A
            // two-byte character becomes a single initial, a one-byte character is lowercased as
            // is, and an empty input yields an empty string.
            string strTemp = "";
            int iLen = CnStr.Length;
            int i = 0;
            for (i = 0; i <= iLen - 1; i++)
            {
                strTemp += GetCharSpellCode(CnStr.Substring(i, 1));
            }
            return strTemp;
        }
        /// <summary>
        /// 得到一个汉字的拼音第一个字母，如果是一个英文字母则直接返回小写字母
        /// </summary>
        /// <param name="CnChar">单个汉字</param>
        /// <returns>单个小写字母</returns>
        private static string GetCharSpellCode(string CnChar)
        {
            long iCnChar;
            // In gb2312, ASCII characters take one byte and Chinese characters two, and that
            // length decides the branch below.
            byte[] ZW = System.Text.Encoding.GetEncoding("gb2312").GetBytes(CnChar);

            //如果是字母，则直接返回
            if (ZW.Length == 1)
            {
                return CnChar.ToLower();
            }
            else
            {
                // get the array of byte from the single char
                int i1 = ZW[0];
                int i2 = ZW[1];
                // Combines the two bytes high byte first. For example, bytes 176 and 161 give
                // 176*256+161 = 45217, which falls in the first range and returns "a".
                iCnChar = i1 * 256 + i2;
            }
            //因为汉字的拼音是按照字母顺序排序的，而且占用的两个字符的编码一直是连续的
            //所以就可以按照编码的范围值确定某个汉字的拼音首写字母
            if (iCnChar >= 45217 && iCnChar <= 45252)
            {
                return "a";
            }
            if (iCnChar >= 45253 && iCnChar <= 45760)
            {
                return "b";
            }
            if (iCnChar >= 45761 && iCnChar <= 46317)
            {
                return "c";
            }
            if (iCnChar >= 46318 && iCnChar <= 46825)
            {
                return "d";
            }
            if (iCnChar >= 46826 && iCnChar <= 47009)
            {
                return "e";
            }
            if (iCnChar >= 47010 && iCnChar <= 47296)
            {
                return "f";
            }
            if (iCnChar >= 47297 && iCnChar <= 47613)
            {
                return "g";
            }
            if (iCnChar >= 47614 && iCnChar <= 48118)
            {
                return "h";
            }
            if (iCnChar >= 48119 && iCnChar <= 49061)
            {
                return "j";
            }
            if (iCnChar >= 49062 && iCnChar <= 49323)
            {
                return "k";
            }
            if (iCnChar >= 49324 && iCnChar <= 49895)
            {
                return "l";
            }
            if (iCnChar >= 49896 && iCnChar <= 50370)
            {
                return "m";
            }
            if (iCnChar >= 50371 && iCnChar <= 50613)
            {
                return "n";
            }
            if (iCnChar >= 50614 && iCnChar <= 50621)
            {
                return "o";
            }
            if (iCnChar >= 50622 && iCnChar <= 50905)
            {
                return "p";
            }
            if (iCnChar >= 50906 && iCnChar <= 51386)
            {
                return "q";
            }
            if (iCnChar >= 51387 && iCnChar <= 51445)
            {
                return "r";
            }
            if (iCnChar >= 51446 && iCnChar <= 52217)
            {
                return "s";
            }
            if (iCnChar >= 52218 && iCnChar <= 52697)
            {
                return "t";
            }
            if (iCnChar >= 52698 && iCnChar <= 52979)
            {
                return "w";
            }
            if (iCnChar >= 52980 && iCnChar <= 53640)
            {
                return "x";
            }
            if (iCnChar >= 53689 && iCnChar <= 54480)
            {
                return "y";
            }
            // Every value from 54481 up returns "z", and so does any unmatched value above.
            if (iCnChar >= 54481)
            {
                return "z";
            }
            return "z";//not found
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list is loaded once, when the window opens.
            readZhangTao();
        }
        /// <summary>
        /// Rebuilds zhangTaoCs from the table in id order, numbering the rows from 1 in XuHao. A
        /// jiezhuanfou value of "1" becomes the marker that btEdit_Click refuses, and anything else
        /// becomes an empty string. Exceptions from opening or reading are swallowed.
        /// </summary>
        public void readZhangTao()
        {
            int xuhao = 1;
            zhangTaoCs.Clear();
            try
            {
                using (Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(MainClass.connString))
                {
                    cn.Open();

                    string cmdText = "SELECT * FROM " + MainClass.softZhangTaoBiao + " ORDER BY id ASC;";

                    try
                    {
                        using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(cmdText, cn))
                        {
                            var oDataReader = cmd.ExecuteReader();
                            while (oDataReader.Read())
                            {
                                ZhangTaoC jchm = new ZhangTaoC();
                                jchm.XuHao = xuhao.ToString();
                                jchm.ZhangTao = oDataReader["zhangtao"].ToString();
                                jchm.ZhangTaoBianHao = oDataReader["zhangtaobianhao"].ToString();
                                if (oDataReader["jiezhuanfou"].ToString().Equals("1"))
                                {
                                    jchm.JieZhuanFou = "已结转";
                                }
                                else
                                {
                                    jchm.JieZhuanFou = "";
                                }
                                zhangTaoCs.Add(jchm);
                                xuhao++;
                            }

                            // Setting ItemsSource to null first makes the grid re-read the same
                            // List instance, which raises no change notifications of its own.
                            dataGrid.ItemsSource = null;
                            dataGrid.ItemsSource = zhangTaoCs;
                        }
                    }
                    catch { }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Shared by readZhangTao, which clears and refills it, and by the grid, which displays it.
        /// </summary>
        private List<ZhangTaoC> zhangTaoCs = new List<ZhangTaoC>();
        /// <summary>
        /// Row model bound to the grid. Every value is kept as a string, so XuHao is parsed back to
        /// a number on right click.
        /// </summary>
        private class ZhangTaoC
        {
            public string XuHao { get; set; }//序号
            public string ZhangTao { get; set; }//账套
            public string ZhangTaoBianHao { get; set; }//账套编号
            public string JieZhuanFou { get; set; }//结转否，已结转时为"已结转"
            public string ID { get; set; }
        }
    }
}
