using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Npgsql;

namespace MileZa
{
    /// <summary>
    /// 全局状态：登录信息、当前账套连接、表名、窗口之间传递的值，以及公用方法
    /// </summary>
    static class MainClass
    {
        #region 打印状态
        /// <summary>
        /// 更新打印次数
        /// </summary>
        /// <param name="danjubianhao"></param>
        public static void gengxindayinfou(string danjubianhao)
        {
            // Marks every row sharing this danjubianhao as 已打印, not just one line. Errors are
            // swallowed without notice.
            try
            {
                // Each call opens a new connection from connString, so it has to be set first,
                // which login does; if the connection fails, the outer catch absorbs the error.
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql;
                    // Only the table name is built into the text, from a static field; the slip
                    // number and the printed value go in as bound parameters.
                    sql = sql = "UPDATE " + MainClass.softRuKuTable + " set dayinfou=@dayinfou where danjubianhao=@danjubianhao;";
                    try
                    {
                        using (var cmd = new NpgsqlCommand(sql, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            cmd.Parameters.AddWithValue("@dayinfou", "已打印");
                            // Running the command performs the UPDATE, and the reader that comes
                            // back has no rows; returning from inside the using blocks disposes
                            // the reader, the command and the connection in that order.
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                return;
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

        //更新打印状态 账单号
        public static void gengxindayinfouChuKu(string danjubianhao)
        {
            // Works like gengxindayinfou but on softChuKuTable. Any failure in opening the
            // connection or running the update is discarded, and the caller gets no result in
            // either case.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();//打开连接
                    //Sqlcommand执行参数化请求
                    string sql1;
                    // This marks every row with this slip number, header and items alike, as
                    // printed.
                    sql1 = sql1 = "UPDATE " + MainClass.softChuKuTable + " set dayinfou=@dayinfou where danjubianhao=@danjubianhao;";

                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql1, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            cmd.Parameters.AddWithValue("@dayinfou", "已打印");
                            // The UPDATE runs as soon as the command executes. The reader is only
                            // opened and closed again.
                            using (NpgsqlDataReader reader = cmd.ExecuteReader())
                            {
                                return;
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
        #endregion

        #region 连接与登录
        // 当前账套数据库的连接字符串，登录时设置
        public static string connString = "";
        // 当前账套数据库名（账套编号）
        public static string serverDatabase = "";
        // 当前账套名称
        public static string softZhangTao = "";
        // 当前登录用户
        public static DengLu dengLu;
        // 管理员用户名
        public static string softAdmin = "admin";
        // 当前账套已结转时为true，禁止修改
        public static bool jieZhuanFou = false;
        // 主账套数据库名：登录时从这里读账套列表
        public static string zhuZhangTaoKu = "";
        #endregion

        #region 表名
        /// <summary>
        /// These names are joined straight into SQL text across the class, so each must be a valid
        /// unquoted PostgreSQL identifier, and changing one here changes the table that every query
        /// below uses.
        /// </summary>
        public static string softRuKuTable = "ruku";
        public static string softChuKuTable = "chuku";
        public static string softSystemSet = "systemset";
        public static string softaddProduct = "addproduct";
        public static string softShangPinMingTree = "shangpinmingtree";
        public static string softBuMen = "bumen";
        public static string softCangku = "cangku";
        public static string softdanwei = "danwei";
        public static string softGongYingLianXi = "gongyinglianxi";
        public static string softKeHu = "kehu";
        public static string softPaper = "paper";
        public static string softQiYeXinXi = "qiyexinxi";
        public static string softZhangHuXinXI = "zhanghuxinxi";
        /// <summary>
        /// This list table exists both in each account-set database and in the main database.
        /// shanchuzhidingbiao keeps it and serverAdminUser, and fuzhibiao overwrites it during
        /// copying.
        /// </summary>
        public static string softZhangTaoBiao = "zhangtao";
        public static string softRiZhi = "rizhi";
        public static string softZhiFuFangShi = "zhifufangshi";
        public static string serverAdminUser = "adminuser";
        #endregion

        #region 设置与企业信息
        public static string shuLiangWeiShu = "2";
        public static string jiaGeWeiShu = "2";
        public static string qiYeMingCheng = "";
        public static string dianHua = "";
        public static string diZhi = "";
        public static string ruDanJuShuoMing = "";
        public static string chuDanJuShuoMing = "";
        /// <summary>
        /// Created once when the class initialises, so every window shares this single instance.
        /// </summary>
        public static MyprintC myprintC = new MyprintC();
        #endregion

        #region 窗口之间传递的值
        /// <summary>
        /// One window writes these and another reads them. Nothing in this class clears them, so a
        /// reader gets whatever the last writer stored, including values from an earlier operation.
        /// </summary>
        public static string cangKuMingCheng = "";
        public static string keHuMingCheng = "";
        public static string keHuDianHua = "";
        public static string zhiFuFangShi = "";
        public static string ziJinZhangHao = "";
        public static string ziJinBeiZhu = "";
        public static string value = "";
        public static string readMingXiHao = "";
        public static ProductAll proudctChuKu;
        public static GongHuoShang proudctGHS;
        public static string proudctXuHao = "";
        public static string proudctShangPinMing = "";
        public static string proudctBianHao = "";
        public static string proudctXingZhi = "";
        public static string proudctShangPinLeiBie = "";
        public static string proudctGuiGe = "";
        public static string proudctDanWei = "";
        public static string proudctTiaoXingMa = "";
        public static string proudctChuKuJia = "";
        public static string proudctBeiZhu = "";
        /// <summary>
        /// These lists are created once and never reset here, so a caller that fills them must
        /// clear them first or entries pile up across uses.
        /// </summary>
        public static List<string> proudctShangPinMingM = new List<string>();
        public static List<string> proudctBianHaoM = new List<string>();
        public static List<string> proudctXingZhiM = new List<string>();
        public static List<string> proudctShangPinLeiBieM = new List<string>();
        public static List<string> proudctGuiGeM = new List<string>();
        public static List<string> proudctDanWeiM = new List<string>();
        public static List<string> proudctTiaoXingMaM = new List<string>();
        public static List<string> proudctChuKuJiaM = new List<string>();
        public static List<string> proudctBeiZhuM = new List<string>();
        #endregion

        #region INI读写
        /// <summary>
        /// 读INI文件中指定节的键值，文件、节或键不存在时返回默认值
        /// </summary>
        public static string ReadIniData(string section, string key, string noText, string iniFilePath)
        {
            // A missing file returns the default and does not create the file.
            if (!File.Exists(iniFilePath))
            {
                return noText;
            }
            string jie = "";
            // Lines are decoded as GB2312. On .NET Core and later, that code page exists only
            // after CodePagesEncodingProvider has been registered; otherwise GetEncoding throws.
            foreach (string hang in File.ReadAllLines(iniFilePath, Encoding.GetEncoding("gb2312")))
            {
                // Trimming each line lets indented entries and padded section headers match.
                string s = hang.Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    // The section name inside the brackets is trimmed, so "[ db ]" is read as
                    // section "db". Keys that appear before any header belong to the section named
                    // by the empty string.
                    jie = s.Substring(1, s.Length - 2).Trim();
                }
                else if (jie == section && s.IndexOf('=') > 0 && s.Substring(0, s.IndexOf('=')).Trim() == key)
                {
                    // The first match wins, and matching uses case-sensitive string equality. The
                    // value is everything after the first '=', trimmed, so the line "host = a=b"
                    // under the matching section returns "a=b". Lines with no '=', or with '=' as
                    // the first character, never match.
                    return s.Substring(s.IndexOf('=') + 1).Trim();
                }
            }
            return noText;
        }
        /// <summary>
        /// 写INI文件中指定节的键值，文件、节或键不存在时新建
        /// </summary>
        public static bool WriteIniData(string section, string key, string value, string iniFilePath)
        {
            // The whole file is read into a list, changed in memory and written back in full, so
            // each call rewrites every line with GB2312.
            Encoding gb = Encoding.GetEncoding("gb2312");
            List<string> hangs = File.Exists(iniFilePath) ? File.ReadAllLines(iniFilePath, gb).ToList() : new List<string>();
            string jie = "";
            // Holds the index of the first header of the target section, or -1 while none has been
            // seen.
            int jieWei = -1;
            for (int i = 0; i < hangs.Count; i++)
            {
                string s = hangs[i].Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    // Reaching the next header after the target section ends the search, because
                    // the key is not in that section. Only the first occurrence of a repeated
                    // section is searched.
                    if (jie == section)
                    {
                        break;
                    }
                    jie = s.Substring(1, s.Length - 2).Trim();
                    if (jie == section)
                    {
                        jieWei = i;
                    }
                }
                else if (jie == section && s.IndexOf('=') > 0 && s.Substring(0, s.IndexOf('=')).Trim() == key)
                {
                    // The matched line is replaced as key=value with no spaces, so any spacing or
                    // trailing text on the old line is lost.
                    hangs[i] = key + "=" + value;
                    File.WriteAllLines(iniFilePath, hangs, gb);
                    return true;
                }
            }
            // When the section is absent, its header is appended at the end of the file, and the
            // key then goes directly below it.
            if (jieWei < 0)
            {
                hangs.Add("[" + section + "]");
                jieWei = hangs.Count - 1;
            }
            // 新键写在该节最后一行之后
            int wei = jieWei + 1;
            // The scan stops at the next header, so blank and comment lines at the end of the
            // section stay above the new key. For example, with lines "[a]", "x=1", "", "[b]" and
            // section a, key y is inserted at index 3, after the blank line and before "[b]".
            while (wei < hangs.Count && !hangs[wei].Trim().StartsWith("["))
            {
                wei++;
            }
            hangs.Insert(wei, key + "=" + value);
            File.WriteAllLines(iniFilePath, hangs, gb);
            // Every path that completes returns true. File errors are not caught, so they reach
            // the caller as exceptions.
            return true;
        }
        #endregion

        #region 界面公用方法
        /// <summary>
        /// 取列表控件中指定点所在行的数据项，不在任何行上时返回null
        /// </summary>
        public static object GetElementFromPoint(ItemsControl itemsControl, Point point)
        {
            // The hit test returns the deepest element under the point, with the point given in
            // the control's own coordinates.
            DependencyObject element = itemsControl.InputHitTest(point) as DependencyObject;
            // Walks upward from that element until it finds an item container, stopping at the
            // control itself so that headers and empty space return null.
            while (element != null && element != itemsControl)
            {
                object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
                // ItemFromContainer returns UnsetValue for anything that is not a container.
                // NewItemPlaceholder is the blank new-row entry of an editable view and is not
                // treated as a real item.
                if (item != DependencyProperty.UnsetValue && item != CollectionView.NewItemPlaceholder)
                {
                    return item;
                }
                // VisualTreeHelper.GetParent accepts only visual objects, so content elements such
                // as a Run inside a TextBlock are walked through their logical parent instead.
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return null;
        }
        /// <summary>
        /// 沿可视树向上查找指定类型的元素
        /// </summary>
        public static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Forwards unchanged to ChaXunGuanLi and returns whatever that returns.
            return ChaXunGuanLi.VisualUpwardSearch<T>(source);
        }
        /// <summary>
        /// 汉字转拼音首字母
        /// </summary>
        public static string GetSpellCode(string CnStr)
        {
            // Forwards unchanged to JieZhuanZhangMu.GetSpellCode.
            return JieZhuanZhangMu.GetSpellCode(CnStr);
        }
        #endregion

        #region 公用方法
        /// <summary>
        /// 时间文本是否在开始和结束时间之间（含两端），无法解析时返回false（解析同单据日期输入框的校验）
        /// </summary>
        public static bool DateTimeBiJiao(string shijian, DateTime kaishi, DateTime jieshu)
        {
            DateTime dt;
            // Parsing uses the current culture. A null shijian throws at Trim before parsing. Text
            // that holds only a date parses as midnight of that day, so it passes a jieshu set to
            // that same midnight.
            if (!DateTime.TryParse(shijian.Trim(), out dt))
            {
                return false;
            }
            // Both bounds are inclusive.
            return dt >= kaishi && dt <= jieshu;
        }
        ///<summary>  
        /// 获取文本的MD5（GB2312编码）
        ///</summary>  
        ///<param name="password">要加密的文本</param>  
        ///<param name="bit">16 或 32</param>  
        public static string MD5(string password, int bit)
        {
            // The text is encoded as GB2312 before hashing, so the same password encoded another
            // way gives a different hash. MD5.HashData requires .NET 5 or later.
            byte[] pwds = System.Security.Cryptography.MD5.HashData(Encoding.GetEncoding("gb2312").GetBytes(password));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in pwds)
            {
                sb.Append(b.ToString("x2"));
            }
            // The 16 hash bytes give 32 lowercase hex characters. When bit is 16, characters 8 to
            // 23 are returned, which is the hex of bytes 4 to 11; any other bit value returns all
            // 32.
            return bit == 16 ? sb.ToString().Substring(8, 16) : sb.ToString();
        }
        /// <summary>
        /// 执行命令行并等待结束，返回退出码
        /// </summary>
        public static int RunCmd(string cmdline)
        {
            // The whole command line goes inside one pair of double quotes after /c, and cmd.exe
            // exits when that command finishes.
            ProcessStartInfo psi = new ProcessStartInfo("cmd.exe", "/c \"" + cmdline + "\"");
            // CreateNoWindow takes effect only when UseShellExecute is false.
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            using (Process p = Process.Start(psi))
            {
                // Blocks the calling thread until the process exits; called from the UI thread, it
                // freezes the window for that time. Output is not redirected.
                p.WaitForExit();
                return p.ExitCode;
            }
        }
        /// <summary>
        /// 本机IPv4地址
        /// </summary>
        public static string getIP()
        {
            try
            {
                // Returns the first IPv4 address in the order DNS gives. On a machine with several
                // adapters, that order decides which one is used. No IPv4 address, or any
                // exception, gives "".
                foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
            }
            catch { }
            return "";
        }
        /// <summary>
        /// 本机网卡MAC地址
        /// </summary>
        public static string getMAC()
        {
            // Takes the first interface that is not loopback and has a non-empty hardware address,
            // whether or not it is up. The result is two uppercase hex digits per byte, joined by
            // hyphens. Exceptions are not caught here.
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && ni.GetPhysicalAddress().GetAddressBytes().Length > 0)
                {
                    return string.Join("-", ni.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                }
            }
            return "";
        }
        /// <summary>
        /// 写一条操作日志，操作人为空时取当前登录用户
        /// </summary>
        public static void gengxinrizhi(string caozuoren, string caozuozhiling)
        {
            // A null caozuoren throws here, outside the try, and the exception reaches the caller.
            if (caozuoren.Equals("") && dengLu != null)
            {
                caozuoren = dengLu.UserName;
            }
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(connString))
                {
                    conn.Open();
                    using (NpgsqlCommand cmd = new NpgsqlCommand("insert into " + softRiZhi + " (caozuoren,caozuoriqi,ip,mac,caozuozhiling) values (@caozuoren,@caozuoriqi,@ip,@mac,@caozuozhiling);", conn))
                    {
                        cmd.Parameters.AddWithValue("@caozuoren", caozuoren);
                        // The time is stored as local-time text in the same format yanZhengDengLu
                        // uses for the login time.
                        cmd.Parameters.AddWithValue("@caozuoriqi", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                        cmd.Parameters.AddWithValue("@ip", getIP());
                        cmd.Parameters.AddWithValue("@mac", getMAC());
                        cmd.Parameters.AddWithValue("@caozuozhiling", caozuozhiling);
                        // The log row goes to the current account-set database. Any failure inside
                        // the try, such as a lost connection or a missing table, is discarded so
                        // that logging does not interrupt the operation being logged.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch { }
        }
        #endregion

        #region 系统设置
        /// <summary>
        /// 读入库单据编号设置（systemset id=1）
        /// </summary>
        public static SystemSet readsystemset()
        {
            return readsystemset(1);
        }
        /// <summary>
        /// 读出库单据编号设置（systemset id=2）
        /// </summary>
        public static SystemSet readsystemsetchuku()
        {
            return readsystemset(2);
        }
        /// <summary>
        /// 读指定设置行；读取失败、中缀无法解析或中缀晚于系统时间时返回null
        /// </summary>
        static SystemSet readsystemset(int id)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(connString))
                {
                    conn.Open();
                    // Reads the single settings row with the given id. If no row exists, null is
                    // returned.
                    using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM " + softSystemSet + " where id=@id;", conn))
                    {
                        cmd.Parameters.AddWithValue("@id", id);
                        using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                        {
                            if (!rdr.Read())
                            {
                                return null;
                            }
                            SystemSet ss = new SystemSet();
                            // Columns are converted with ToString, so a NULL column becomes "".
                            ss.ShuLiangXiaoShuWeiShu = rdr["shuliangxiaoshuweishu"].ToString();
                            ss.JiaGeXiaoShuWeiShu = rdr["jiagexiaoshuweishu"].ToString();
                            ss.ZhangDanBianHaoGeShi = rdr["zhangdanbianhaogeshi"].ToString();
                            ss.QianZhui = rdr["qianzhui"].ToString();
                            ss.ZhongZhui = rdr["zhongzhui"].ToString();
                            ss.HouZhui = rdr["houzhui"].ToString();
                            // 按中缀长度取系统时间：8位年月日，6位年月，其余为年
                            string geshi = ss.ZhongZhui.Length == 8 ? "{0:yyyyMMdd}" : ss.ZhongZhui.Length == 6 ? "{0:yyyyMM}" : "{0:yyyy}";
                            // The current time is formatted to the same number of digits as
                            // ZhongZhui, and the two are compared as integers; a stored value
                            // above the current one means the system clock is behind it. A
                            // ZhongZhui that is empty or not numeric makes int.Parse throw, which
                            // is caught below and returns null with no message.
                            if (int.Parse(string.Format(geshi, DateTime.Now)) < int.Parse(ss.ZhongZhui))
                            {
                                // This is the only failure that shows a message. Callers get null
                                // here and in the silent failure cases alike.
                                tishi("系统时间错误，请修正系统时间后，重启开启软件");
                                return null;
                            }
                            return ss;
                        }
                    }
                }
            }
            catch
            {
                // Connection, query and parse errors all end here and return null without any
                // notice.
                return null;
            }
        }
        static void tishi(string xinxi)
        {
            MessageBox.Show(xinxi);
        }
        #endregion

        #region 登录
        /// <summary>
        /// 读主账套数据库（connString所指）中的账套列表；服务器上还没有账套时（首次启动）建立该数据库、表、固定数据和默认账套
        /// </summary>
        public static List<ZhangTaoXinXi> readZhangTaoLieBiao()
        {
            // The database named in connString is taken as the main database and stored in
            // zhuZhangTaoKu, which dengJiZhuZhangTao later connects to.
            string zhuku = new NpgsqlConnectionStringBuilder(connString).Database;
            zhuZhangTaoKu = zhuku;
            // This open only checks whether the database exists. Errors other than an unknown
            // database name are not caught and reach the caller.
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(connString))
                {
                    conn.Open();
                }
            }
            catch (PostgresException ex) when (ex.SqlState == PostgresErrorCodes.InvalidCatalogName)
            {
                // Connects to the postgres maintenance database on the same server with the same
                // credentials, so the login role needs permission to create databases.
                using (NpgsqlConnection conn = new NpgsqlConnection(lianjie("postgres")))
                {
                    conn.Open();
                    // The name is written as a quoted identifier with embedded double quotes
                    // doubled, so it keeps its exact case and characters.
                    using (NpgsqlCommand cmd = new NpgsqlCommand("CREATE DATABASE \"" + zhuku.Replace("\"", "\"\"") + "\";", conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            List<ZhangTaoXinXi> zhangtaos = new List<ZhangTaoXinXi>();
            using (NpgsqlConnection conn = new NpgsqlConnection(connString))
            {
                conn.Open();
                // to_regclass yields NULL when the name does not resolve to a table, so a true
                // result means the list table is missing and schema.sql is run on the main
                // database.
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT to_regclass(@biao) IS NULL;", conn))
                {
                    cmd.Parameters.AddWithValue("@biao", softZhangTaoBiao);
                    if ((bool)cmd.ExecuteScalar())
                    {
                        chuShiHuaZhiDing(zhuku);
                    }
                }
                // Adds a default set only while the list table is empty. Its zhangtaobianhao is
                // the main database's own name, so on first start the main database also serves as
                // that set.
                using (NpgsqlCommand cmd = new NpgsqlCommand("insert into " + softZhangTaoBiao + " (zhangtao,zhangtaobianhao,jiezhuanfou) SELECT @zhangtao,@zhangtaobianhao,'0' WHERE NOT EXISTS (SELECT 1 FROM " + softZhangTaoBiao + ");", conn))
                {
                    cmd.Parameters.AddWithValue("@zhangtao", "默认账套");
                    cmd.Parameters.AddWithValue("@zhangtaobianhao", zhuku);
                    cmd.ExecuteNonQuery();
                }
                // Rows come back ordered by id. Only the text "1" counts as carried over; any
                // other jiezhuanfou value reads as false.
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM " + softZhangTaoBiao + " ORDER BY id ASC;", conn))
                using (NpgsqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        ZhangTaoXinXi zt = new ZhangTaoXinXi();
                        zt.ZhangTao = dr["zhangtao"].ToString();
                        zt.ZhangTaoBianHao = dr["zhangtaobianhao"].ToString();
                        zt.JieZhuanFou = dr["jiezhuanfou"].ToString().Equals("1");
                        zhangtaos.Add(zt);
                    }
                }
            }
            return zhangtaos;
        }
        /// <summary>
        /// 在当前账套中验证用户名和密码（MD5(密码+"1")，只限启用的用户）；成功时记下登录时间、地址和MAC并返回该用户，失败返回null；两者都写日志
        /// </summary>
        public static DengLu yanZhengDengLu(string username, string password)
        {
            DengLu yonghu = null;
            using (NpgsqlConnection conn = new NpgsqlConnection(connString))
            {
                conn.Open();
                // Only enabled users match. The stored password must be the 32-character MD5 of
                // the password followed by "1", encoded as GB2312, because that is the value being
                // compared.
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM " + serverAdminUser + " where username=@username and password=@password and qiyong='Y';", conn))
                {
                    cmd.Parameters.AddWithValue("@username", username);
                    cmd.Parameters.AddWithValue("@password", MD5(password + "1", 32));
                    using (NpgsqlDataReader dr = cmd.ExecuteReader())
                    {
                        // If several rows match, only the first is read.
                        if (dr.Read())
                        {
                            yonghu = new DengLu();
                            yonghu.UserName = dr["username"].ToString();
                            yonghu.BuMen = dr["bumen"].ToString();
                            yonghu.QiYong = dr["qiyong"].ToString();
                            yonghu.ShengRi = dr["shengri"].ToString();
                            yonghu.BeiZhu = dr["beizhu"].ToString();
                        }
                    }
                }
                // A failed attempt is logged under the username as typed, in the current
                // account-set database.
                if (yonghu == null)
                {
                    gengxinrizhi(username, "登录验证失败");
                    return null;
                }
                yonghu.DengLuShiJian = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                yonghu.DengLuDiZhi = getIP();
                yonghu.DengLuMAC = getMAC();
                // Updates every row with this username, not only the enabled row that matched.
                using (NpgsqlCommand cmd = new NpgsqlCommand("update " + serverAdminUser + " set denglushijian=@denglushijian,dengludizhi=@dengludizhi,denglumac=@denglumac where username=@username;", conn))
                {
                    cmd.Parameters.AddWithValue("@denglushijian", yonghu.DengLuShiJian);
                    cmd.Parameters.AddWithValue("@dengludizhi", yonghu.DengLuDiZhi);
                    cmd.Parameters.AddWithValue("@denglumac", yonghu.DengLuMAC);
                    cmd.Parameters.AddWithValue("@username", username);
                    cmd.ExecuteNonQuery();
                }
            }
            // The success log is written after the login connection is closed, because
            // gengxinrizhi opens its own connection. Connection or query errors earlier in this
            // method are not caught.
            gengxinrizhi(username, "登录");
            return yonghu;
        }
        #endregion

        #region 账套数据库
        /// <summary>
        /// 指定账套数据库的连接字符串（服务器同当前连接）
        /// </summary>
        public static string lianjie(string database)
        {
            // Keeps every other setting from connString, such as host and credentials, and changes
            // only the database name.
            NpgsqlConnectionStringBuilder sb = new NpgsqlConnectionStringBuilder(connString);
            sb.Database = database;
            return sb.ConnectionString;
        }
        /// <summary>
        /// 删除指定账套的业务表（操作员和账套表保留），之后由chuShiHuaZhiDing重建
        /// </summary>
        public static void shanchuzhidingbiao(string database)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(lianjie(database)))
            {
                conn.Open();
                List<string> biaos = new List<string>();
                // Lists tables in the public schema only, leaving out the operator table and the
                // account-set list table.
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT tablename FROM pg_tables WHERE schemaname='public' and tablename<>@admin and tablename<>@zhangtao;", conn))
                {
                    cmd.Parameters.AddWithValue("@admin", serverAdminUser);
                    cmd.Parameters.AddWithValue("@zhangtao", softZhangTaoBiao);
                    using (NpgsqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Names are collected first because Npgsql allows only one command in
                            // progress per connection, so the drops cannot run while this reader
                            // is open.
                            biaos.Add(dr.GetString(0));
                        }
                    }
                }
                foreach (string biao in biaos)
                {
                    // Each name is quoted exactly as pg_tables returns it. The drops run one by
                    // one without a transaction, so an error partway through leaves the earlier
                    // tables dropped.
                    using (NpgsqlCommand cmd = new NpgsqlCommand("DROP TABLE IF EXISTS \"" + biao + "\";", conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
        /// <summary>
        /// 在指定账套数据库中建立缺少的表并写入固定数据（schema.sql）
        /// </summary>
        public static void chuShiHuaZhiDing(string database)
        {
            string sql;
            // The resource must be embedded under the exact name schema.sql; if it is not found,
            // the stream is null and the StreamReader constructor throws.
            using (Stream s = typeof(MainClass).Assembly.GetManifestResourceStream("schema.sql"))
            using (StreamReader sr = new StreamReader(s, Encoding.UTF8))
            {
                sql = sr.ReadToEnd();
            }
            using (NpgsqlConnection conn = new NpgsqlConnection(lianjie(database)))
            {
                conn.Open();
                // The whole script runs as a single command, so it can contain several statements.
                // Whether running it again on a populated database is harmless depends on what the
                // script contains.
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 结转：把基础资料和有库存的入库单据带到新账套，并把原账套标为已结转
        /// </summary>
        public static void jiezhuan(string yuanDatabase, string xinDatabase)
        {
            // The target database must already exist, since lianjie only changes the name in the
            // connection string and nothing here creates it.
            chuShiHuaZhiDing(xinDatabase);
            using (NpgsqlConnection yuan = new NpgsqlConnection(lianjie(yuanDatabase)))
            using (NpgsqlConnection xin = new NpgsqlConnection(lianjie(xinDatabase)))
            {
                yuan.Open();
                xin.Open();
                // The old set is marked as carried over in its own list before copying. The list
                // table is copied next, so the new database also holds the old set with the mark.
                using (NpgsqlCommand cmd = new NpgsqlCommand("update " + softZhangTaoBiao + " set jiezhuanfou='1' where zhangtaobianhao=@zhangtaobianhao;", yuan))
                {
                    cmd.Parameters.AddWithValue("@zhangtaobianhao", yuanDatabase);
                    cmd.ExecuteNonQuery();
                }
                // 基础资料整表复制（保留id，类别树按id关联上级）
                foreach (string biao in new string[] { serverAdminUser, softZhangTaoBiao, softSystemSet, softQiYeXinXi, softPaper, softaddProduct, softShangPinMingTree,
                    softBuMen, softCangku, softdanwei, softGongYingLianXi, softKeHu, softZhangHuXinXI, softZhiFuFangShi })
                {
                    fuzhibiao(yuan, xin, biao, "SELECT * FROM " + biao + ";");
                }
                // 期初库存：有剩余库存的入库明细及其单据头
                fuzhibiao(yuan, xin, softRuKuTable, "SELECT * FROM " + softRuKuTable + " WHERE danjubianhao in (SELECT danjubianhao FROM " + softRuKuTable +
                    " WHERE danjuxuhao<>'0' and (CASE WHEN kucun ~ '^-?[0-9]+(\\.[0-9]+)?$' THEN kucun::numeric ELSE 0 END)>0) ORDER BY id;");
            }
            // 新账套登记在当前账套的列表中，结转标记在原账套的列表中：都记入主账套数据库
            dengJiZhuZhangTao(serverDatabase);
            dengJiZhuZhangTao(yuanDatabase);
        }
        /// <summary>
        /// 账套管理中添加的账套：建表，同结转一样带上当前账套的账套列表，建好后才记入主账套数据库
        /// </summary>
        public static void jianLiZhangTao(string xinDatabase)
        {
            // As with jiezhuan, the target database must already exist.
            chuShiHuaZhiDing(xinDatabase);
            using (NpgsqlConnection yuan = new NpgsqlConnection(lianjie(serverDatabase)))
            using (NpgsqlConnection xin = new NpgsqlConnection(lianjie(xinDatabase)))
            {
                yuan.Open();
                xin.Open();
                // The new database's list is replaced by the current set's list. The new set
                // therefore reaches the main database in the next step only if its row is already
                // in the current set's table.
                fuzhibiao(yuan, xin, softZhangTaoBiao, "SELECT * FROM " + softZhangTaoBiao + ";");
            }
            dengJiZhuZhangTao(serverDatabase);
        }
        /// <summary>
        /// 把指定账套数据库的账套列表记入主账套数据库（登录读的列表）：补上没有的账套，带上已结转标记
        /// </summary>
        public static void dengJiZhuZhangTao(string database)
        {
            // Reads all rows and closes the source connection before writing, then opens a
            // separate connection to the main database.
            List<string[]> zhangtaos = new List<string[]>();
            using (NpgsqlConnection conn = new NpgsqlConnection(lianjie(database)))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT zhangtao,zhangtaobianhao,jiezhuanfou FROM " + softZhangTaoBiao + " ORDER BY id ASC;", conn))
                using (NpgsqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        zhangtaos.Add(new string[] { dr[0].ToString(), dr[1].ToString(), dr[2].ToString() });
                    }
                }
            }
            using (NpgsqlConnection zhu = new NpgsqlConnection(lianjie(zhuZhangTaoKu)))
            {
                zhu.Open();
                foreach (string[] zt in zhangtaos)
                {
                    // Both statements share the parameters. The insert adds the set with flag '0'
                    // only when its zhangtaobianhao is absent, and the update then sets '1' only
                    // when the source row has '1'. For example, a source row with '1' that the
                    // main database lacks is inserted as '0' and updated to '1'. A flag is never
                    // changed back to '0', and the name of an existing entry is not updated, so
                    // repeated calls add nothing new.
                    using (NpgsqlCommand cmd = new NpgsqlCommand("insert into " + softZhangTaoBiao + " (zhangtao,zhangtaobianhao,jiezhuanfou) SELECT @zhangtao,@zhangtaobianhao,'0' WHERE NOT EXISTS (SELECT 1 FROM " + softZhangTaoBiao +
                        " WHERE zhangtaobianhao=@zhangtaobianhao); update " + softZhangTaoBiao + " set jiezhuanfou='1' where zhangtaobianhao=@zhangtaobianhao and @jiezhuanfou='1';", zhu))
                    {
                        cmd.Parameters.AddWithValue("@zhangtao", zt[0]);
                        cmd.Parameters.AddWithValue("@zhangtaobianhao", zt[1]);
                        cmd.Parameters.AddWithValue("@jiezhuanfou", zt[2]);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
        /// <summary>
        /// 把查询结果逐行写入新库的同名表（先清空），并校正id序列；任一库中没有该表时跳过
        /// </summary>
        static void fuzhibiao(NpgsqlConnection yuan, NpgsqlConnection xin, string biao, string sql)
        {
            // 旧账套中没有的表不复制
            foreach (NpgsqlConnection conn in new NpgsqlConnection[] { yuan, xin })
            {
                // The table must exist in both databases. If it is missing from either, the method
                // returns before touching anything.
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT to_regclass(@biao) IS NULL;", conn))
                {
                    cmd.Parameters.AddWithValue("@biao", biao);
                    if ((bool)cmd.ExecuteScalar())
                    {
                        return;
                    }
                }
            }
            // The target table is emptied first, and without a transaction, so an error during the
            // copy leaves it partly filled.
            using (NpgsqlCommand qingkong = new NpgsqlCommand("DELETE FROM " + biao + ";", xin))
            {
                qingkong.ExecuteNonQuery();
            }
            // All selected rows are held in memory before any insert, so memory use grows with the
            // size of the source table.
            List<object[]> hangs = new List<object[]>();
            string[] lies;
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, yuan))
            using (NpgsqlDataReader dr = cmd.ExecuteReader())
            {
                // Column names come from the result set, so the query must return names that exist
                // in the target table; SELECT * gives the source table's layout.
                lies = Enumerable.Range(0, dr.FieldCount).Select(dr.GetName).ToArray();
                while (dr.Read())
                {
                    object[] hang = new object[dr.FieldCount];
                    dr.GetValues(hang);
                    hangs.Add(hang);
                }
            }
            // For the columns id and name, this builds "insert into t (id,name) values
            // (@p0,@p1);", with parameter positions matching the column order.
            string insert = "insert into " + biao + " (" + string.Join(",", lies) + ") values (" + string.Join(",", lies.Select((l, i) => "@p" + i)) + ");";
            foreach (object[] hang in hangs)
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand(insert, xin))
                {
                    for (int i = 0; i < hang.Length; i++)
                    {
                        // Values are bound as read, so a NULL from the source arrives as DBNull
                        // and is stored as NULL, and each parameter type is inferred from the .NET
                        // value.
                        cmd.Parameters.AddWithValue("@p" + i, hang[i]);
                    }
                    // One insert runs per row, each as its own round trip to the server.
                    cmd.ExecuteNonQuery();
                }
            }
            // Because the rows are inserted with their original ids, the id sequence is reset to
            // max(id)+1 with is_called set to false, so the next generated id is exactly that
            // value. If max id is 57, the next insert gets 58; an empty table restarts at 1.
            using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT setval(pg_get_serial_sequence(@biao,'id'), (SELECT coalesce(max(id),0)+1 FROM " + biao + "), false);", xin))
            {
                cmd.Parameters.AddWithValue("@biao", biao);
                cmd.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
