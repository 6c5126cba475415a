/*
 * Loads the outbound rows of one document into productAlls, builds the next document number from
 * the stored system settings, and writes settings, inbound stock and new outbound rows back to
 * PostgreSQL through Npgsql. readZhangDanBianHao first calls readsystemset, which returns null
 * when the clock is earlier than the stored middle segment. When the current period has moved past
 * that segment, it then calls gengxinSetQZH, so the stored segments are reset before the number is
 * returned. Each method opens its own connection from MainClass.connString, takes table names from
 * MainClass fields, and runs without a transaction shared with any other method. Most database
 * errors are swallowed and show up only as an empty list, an empty string, null or false;
 * gengxindayinfou is the one that reports them in a message box.
 */
using Npgsql;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MileZa
{
    /// <summary>
    /// ChuKuChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChuKuChaXunGuanLi : Window
    {
        /// <summary>
        /// Rebuilds productAlls from the rows whose danjubianhao equals danhao, in id order, and
        /// numbers the added items from 1 in XuHao. With checkZong ticked, only rows whose
        /// danjuxuhao is "0" are added; otherwise every returned row is added.
        /// </summary>
        public void readRuKuZhiDing(string danhao)
        {
            // Cleared before any query runs. A failed connection therefore leaves the list empty,
            // and a later early return leaves only the rows added so far, never rows from a
            // previous document.
            productAlls.Clear();
            bool isChecked = false;
            // IsChecked is a nullable bool, so an indeterminate (null) checkbox state counts as
            // unticked here.
            if (checkZong.IsChecked == true)
            {
                isChecked = true;
            }
            else
            {
                isChecked = false;
            }

            // Running display number. It advances only when a row is actually added, so the
            // numbers stay consecutive even when rows are skipped.
            int i = 1;
            try
            {
                // The using block closes the connection on every path, including the early returns
                // from inside the read loop.
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();
                    // The table name is concatenated from MainClass; only the values go through
                    // parameters.
                    string Sql = "SELECT * FROM " + MainClass.softChuKuTable + " where danjubianhao =@danjubianhao ORDER BY id ASC;";

                    //不是管理员,那么仅仅只能看自己入库的信息
                    if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                    {
                        // For any user other than softAdmin, the query also filters on
                        // jingshouren, so only rows handled by the logged-in user come back. The
                        // same test is repeated below to add the matching parameter, so the two
                        // tests must stay in step.
                        Sql = "SELECT * FROM " + MainClass.softChuKuTable + " where jingshouren=@jingshouren and danjubianhao =@danjubianhao ORDER BY id ASC;";
                    }
                    try
                    {
                        using (var command = new NpgsqlCommand(Sql, connection))
                        {

                            // A danhao that matches no row leaves productAlls empty without any
                            // message.
                            command.Parameters.AddWithValue("@danjubianhao", danhao);
                            if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                command.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }
                            // Rows are read forward only, and ORDER BY id keeps XuHao in id order.
                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Ticked mode: a row whose danjuxuhao is not "0" has no else
                                    // branch here, so it is skipped and does not use up a number.
                                    if (isChecked)
                                    {
                                        // A danjuxuhao of "0" marks the row handled as the
                                        // document-level row. Its benciheji decides whether the
                                        // item columns are copied too.
                                        if (reader["danjuxuhao"].ToString().Equals("0"))
                                        {
                                            float benci = 0;
                                            // benciheji is trimmed and parsed as a float. A value
                                            // that doesn't parse, including a NULL column (which
                                            // ToString renders as empty), shows a message and
                                            // returns. productAlls then keeps only the rows added
                                            // before this one.
                                            if (!float.TryParse(reader["benciheji"].ToString().Trim(), out benci))
                                            {
                                                MessageBox.Show("本次应付 格式不正确");
                                                return;
                                            }
                                            // A zero or negative benciheji copies the row in full,
                                            // item columns included; KuCun is not set in this
                                            // branch.
                                            if (benci <= 0)
                                            {
                                                ProductAllChuKu product = new ProductAllChuKu();
                                                product.XuHao = "" + i;
                                                // Each column is read through ToString, so a NULL
                                                // column becomes an empty string rather than null.
                                                product.ChuKuShiJian = reader["chukushijian"].ToString();
                                                product.DanJuBianHao = reader["danjubianhao"].ToString();
                                                product.DaYinFou = reader["dayinfou"].ToString();
                                                // shenhe "1" and "2" map to two fixed labels. Any
                                                // other value, including an empty one, gets the
                                                // third label.
                                                if (reader["shenhe"].ToString().Equals("1"))
                                                {
                                                    product.ShenHe = "已审核";
                                                }
                                                else if (reader["shenhe"].ToString().Equals("2"))
                                                {
                                                    product.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    product.ShenHe = "未审核";
                                                }

                                                product.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                product.KeHuDianHua = reader["kehudianhua"].ToString();
                                                product.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                product.JingShouRen = reader["jingshouren"].ToString();
                                                product.BenCiHeJi = reader["benciheji"].ToString();
                                                product.ZhiFuFangShi = reader["zhifufangshi"].ToString();
                                                product.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                                product.BianHao = reader["bianhao"].ToString();
                                                product.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                product.GuiGe = reader["guige"].ToString();
                                                product.XingZhi = reader["xingzhi"].ToString();
                                                product.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                product.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                product.DanWei = reader["danwei"].ToString();
                                                product.ShuLiang = reader["shuliang"].ToString();
                                                product.DanJia = reader["danjia"].ToString();
                                                product.ShuiLv = reader["shuilv"].ToString();
                                                product.HanShuiJia = reader["hanshuijia"].ToString();
                                                product.ShuiE = reader["shuie"].ToString();
                                                product.ZongJinE = reader["zongjine"].ToString();
                                                product.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                product.BeiZhu = reader["beizhu"].ToString();
                                                product.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                // ID holds the row's id column, while XuHao is only
                                                // its position in this list.
                                                product.ID = reader["id"].ToString();
                                                product.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                productAlls.Add(product);
                                                i++;
                                            }
                                            else
                                            {
                                                // A positive benciheji (for example "12.5", parsed
                                                // to 12.5) copies only the document-level columns.
                                                // Every item field and KuCun are set to empty
                                                // strings, so the entry shows as a document header
                                                // only.
                                                ProductAllChuKu product = new ProductAllChuKu();
                                                product.XuHao = "" + i;
                                                product.ChuKuShiJian = reader["chukushijian"].ToString();
                                                product.DanJuBianHao = reader["danjubianhao"].ToString();
                                                product.DaYinFou = reader["dayinfou"].ToString();
                                                if (reader["shenhe"].ToString().Equals("1"))
                                                {
                                                    product.ShenHe = "已审核";
                                                }
                                                else if (reader["shenhe"].ToString().Equals("2"))
                                                {
                                                    product.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    product.ShenHe = "未审核";
                                                }
                                                product.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                product.KeHuDianHua = reader["kehudianhua"].ToString();
                                                product.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                product.JingShouRen = reader["jingshouren"].ToString();
                                                product.BenCiHeJi = reader["benciheji"].ToString();
                                                product.ZhiFuFangShi = reader["zhifufangshi"].ToString();
                                                product.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                                product.BianHao = "";
                                                product.ShangPinMingCheng = "";
                                                product.GuiGe = "";
                                                product.XingZhi = "";
                                                product.ShangPinLeiBie = "";
                                                product.TiaoXingMa = "";
                                                product.DanWei = "";
                                                product.ShuLiang = "";
                                                product.DanJia = "";
                                                product.ShuiLv = "";
                                                product.HanShuiJia = "";
                                                product.ShuiE = "";
                                                product.ZongJinE = "";
                                                product.ChuKuDanJia = "";
                                                product.BeiZhu = "";
                                                product.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                product.ID = reader["id"].ToString();
                                                product.KuCun = "";
                                                product.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                productAlls.Add(product);
                                                i++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Unticked mode handles danjuxuhao "0" rows exactly as the
                                        // ticked mode does, and the final else adds every other
                                        // row in full, so all returned rows appear.
                                        if (reader["danjuxuhao"].ToString().Equals("0"))
                                        {
                                            float benci = 0;
                                            // Same parse rule as above: a benciheji that won't
                                            // parse stops the whole load here, even after item
                                            // rows have already been added.
                                            if (!float.TryParse(reader["benciheji"].ToString().Trim(), out benci))
                                            {
                                                MessageBox.Show("本次应付 格式不正确");
                                                return;
                                            }
                                            // Same split as the ticked mode: zero or negative
                                            // copies item columns, positive blanks them.
                                            if (benci <= 0)
                                            {
                                                ProductAllChuKu product = new ProductAllChuKu();
                                                product.XuHao = "" + i;
                                                product.ChuKuShiJian = reader["chukushijian"].ToString();
                                                product.DanJuBianHao = reader["danjubianhao"].ToString();
                                                product.DaYinFou = reader["dayinfou"].ToString();
                                                if (reader["shenhe"].ToString().Equals("1"))
                                                {
                                                    product.ShenHe = "已审核";
                                                }
                                                else if (reader["shenhe"].ToString().Equals("2"))
                                                {
                                                    product.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    product.ShenHe = "未审核";
                                                }

                                                product.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                product.KeHuDianHua = reader["kehudianhua"].ToString();
                                                product.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                product.JingShouRen = reader["jingshouren"].ToString();
                                                product.BenCiHeJi = reader["benciheji"].ToString();
                                                product.ZhiFuFangShi = reader["zhifufangshi"].ToString();
                                                product.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                                product.BianHao = reader["bianhao"].ToString();
                                                product.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                                product.GuiGe = reader["guige"].ToString();
                                                product.XingZhi = reader["xingzhi"].ToString();
                                                product.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                                product.TiaoXingMa = reader["tiaoxingma"].ToString();
                                                product.DanWei = reader["danwei"].ToString();
                                                product.ShuLiang = reader["shuliang"].ToString();
                                                product.DanJia = reader["danjia"].ToString();
                                                product.ShuiLv = reader["shuilv"].ToString();
                                                product.HanShuiJia = reader["hanshuijia"].ToString();
                                                product.ShuiE = reader["shuie"].ToString();
                                                product.ZongJinE = reader["zongjine"].ToString();
                                                product.ChuKuDanJia = reader["chukudanjia"].ToString();
                                                product.BeiZhu = reader["beizhu"].ToString();
                                                product.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                product.ID = reader["id"].ToString();
                                                product.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                productAlls.Add(product);
                                                i++;
                                            }
                                            else
                                            {
                                                // The header-only form again: item fields and KuCun
                                                // are blanked, and the document fields, DanJuXuHao,
                                                // ID and XiangXiBeiZhu are kept.
                                                ProductAllChuKu product = new ProductAllChuKu();
                                                product.XuHao = "" + i;
                                                product.ChuKuShiJian = reader["chukushijian"].ToString();
                                                product.DanJuBianHao = reader["danjubianhao"].ToString();
                                                product.DaYinFou = reader["dayinfou"].ToString();
                                                if (reader["shenhe"].ToString().Equals("1"))
                                                {
                                                    product.ShenHe = "已审核";
                                                }
                                                else if (reader["shenhe"].ToString().Equals("2"))
                                                {
                                                    product.ShenHe = "拒绝审核";
                                                }
                                                else
                                                {
                                                    product.ShenHe = "未审核";
                                                }
                                                product.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                                product.KeHuDianHua = reader["kehudianhua"].ToString();
                                                product.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                                product.JingShouRen = reader["jingshouren"].ToString();
                                                product.BenCiHeJi = reader["benciheji"].ToString();
                                                product.ZhiFuFangShi = reader["zhifufangshi"].ToString();
                                                product.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                                product.BianHao = "";
                                                product.ShangPinMingCheng = "";
                                                product.GuiGe = "";
                                                product.XingZhi = "";
                                                product.ShangPinLeiBie = "";
                                                product.TiaoXingMa = "";
                                                product.DanWei = "";
                                                product.ShuLiang = "";
                                                product.DanJia = "";
                                                product.ShuiLv = "";
                                                product.HanShuiJia = "";
                                                product.ShuiE = "";
                                                product.ZongJinE = "";
                                                product.ChuKuDanJia = "";
                                                product.BeiZhu = "";
                                                product.DanJuXuHao = reader["danjuxuhao"].ToString();
                                                product.ID = reader["id"].ToString();
                                                product.KuCun = "";
                                                product.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                                productAlls.Add(product);
                                                i++;
                                            }
                                        }
                                        else
                                        {
                                            // Rows with any danjuxuhao other than "0" are copied
                                            // in full, with KuCun left unset.
                                            ProductAllChuKu product = new ProductAllChuKu();
                                            product.XuHao = "" + i;
                                            product.ChuKuShiJian = reader["chukushijian"].ToString();
                                            product.DanJuBianHao = reader["danjubianhao"].ToString();
                                            product.DaYinFou = reader["dayinfou"].ToString();
                                            if (reader["shenhe"].ToString().Equals("1"))
                                            {
                                                product.ShenHe = "已审核";
                                            }
                                            else if (reader["shenhe"].ToString().Equals("2"))
                                            {
                                                product.ShenHe = "拒绝审核";
                                            }
                                            else
                                            {
                                                product.ShenHe = "未审核";
                                            }

                                            product.KeHuMingCheng = reader["kehumingcheng"].ToString();
                                            product.KeHuDianHua = reader["kehudianhua"].ToString();
                                            product.CangKuMingCheng = reader["cangkumingcheng"].ToString();
                                            product.JingShouRen = reader["jingshouren"].ToString();
                                            product.BenCiHeJi = reader["benciheji"].ToString();
                                            product.ZhiFuFangShi = reader["zhifufangshi"].ToString();
                                            product.DanJuBeiZhu = reader["danjubeizhu"].ToString();
                                            product.BianHao = reader["bianhao"].ToString();
                                            product.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                                            product.GuiGe = reader["guige"].ToString();
                                            product.XingZhi = reader["xingzhi"].ToString();
                                            product.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                                            product.TiaoXingMa = reader["tiaoxingma"].ToString();
                                            product.DanWei = reader["danwei"].ToString();
                                            product.ShuLiang = reader["shuliang"].ToString();
                                            product.DanJia = reader["danjia"].ToString();
                                            product.ShuiLv = reader["shuilv"].ToString();
                                            product.HanShuiJia = reader["hanshuijia"].ToString();
                                            product.ShuiE = reader["shuie"].ToString();
                                            product.ZongJinE = reader["zongjine"].ToString();
                                            product.ChuKuDanJia = reader["chukudanjia"].ToString();
                                            product.BeiZhu = reader["beizhu"].ToString();
                                            product.DanJuXuHao = reader["danjuxuhao"].ToString();
                                            product.ID = reader["id"].ToString();
                                            product.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
                                            productAlls.Add(product);
                                            i++;
                                        }
                                    }

                                }
                            }
                        }
                    }
                    catch
                    {
                        // A query or read failure returns silently; rows already added stay in
                        // productAlls, and no message is shown.
                        return;
                    }
                }
            }
            catch
            {
            }
        }
        //取出单据编号
        public string readZhangDanBianHao()
        {
            // Builds the number as qianzhui + zhongzhui + houzhui from the settings row. An empty
            // string is returned when the settings can't be read, when the format is none of the
            // six listed, or when the stored period is later than today.
            string danjubianhao = string.Empty;
            string qianzhui = string.Empty;
            string zhongzhui = string.Empty;
            string houzhui = string.Empty;
            // readsystemset returns null on a connection or parse error, or when the clock is
            // behind the stored period. With no settings row it returns an object whose fields are
            // null, and the ZhangDanBianHaoGeShi check below catches that case.
            SystemSet systemSet = readsystemset();
            if (systemSet == null || systemSet.ZhangDanBianHaoGeShi == null)
            {
                return danjubianhao;
            }
            // now is read once, so comparing and formatting inside a branch use the same instant.
            DateTime now = DateTime.Now;
            // Each branch pairs a stored format string with a date pattern: yyyyMMdd, yyyyMM or
            // yyyy. The first three branches keep the stored QianZhui; the last three use an empty
            // qianzhui.
            if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年月日+0000递增"))
            {
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                // ZhongZhui must hold only digits within int range. Otherwise Int32.Parse throws,
                // and because nothing in this method catches it, the exception passes to the
                // caller.
                int zhongzhui2 = Int32.Parse(zhongzhui);
                // Formatting today as yyyyMMdd gives an 8-digit number that orders like the date,
                // so a plain integer comparison tells whether the stored day is in the past.
                int jinri = Int32.Parse(string.Format("{0:yyyyMMdd}", now));
                // New day: zhongzhui becomes today and houzhui restarts at "0001", and both are
                // written back through gengxinSetQZH before the number is returned. For example, a
                // stored day one day behind today yields qianzhui + today's yyyyMMdd + "0001".
                if (jinri > zhongzhui2)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", now);
                    houzhui = "0001";
                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);

                }
                else
                if (jinri < zhongzhui2)
                {
                    // A stored period later than today shows a message and returns an empty number
                    // without writing anything. When the two are equal, neither segment changes
                    // here and the stored houzhui is used as it is.
                    MessageBox.Show("数据库内部错误");
                    return danjubianhao;
                }

            }
            else
            if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年月+0000递增"))
            {
                // Month-based variant: yyyyMM gives a 6-digit value compared the same way, so the
                // sequence restarts on the first call in a new month.
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhui2 = Int32.Parse(zhongzhui);
                int jinri = Int32.Parse(string.Format("{0:yyyyMM}", now));
                if (jinri > zhongzhui2)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", now);
                    houzhui = "0001";
                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);

                }
                else
                if (jinri < zhongzhui2)
                {
                    MessageBox.Show("数据库内部错误");
                    return danjubianhao;
                }
            }
            else
            if (systemSet.ZhangDanBianHaoGeShi.Equals("前缀+年+0000递增"))
            {
                // Year-based variant: yyyy gives a 4-digit value, so the sequence restarts on the
                // first call in a new year.
                qianzhui = systemSet.QianZhui;
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhui2 = Int32.Parse(zhongzhui);
                int jinri = Int32.Parse(string.Format("{0:yyyy}", now));
                if (jinri > zhongzhui2)
                {
                    zhongzhui = string.Format("{0:yyyy}", now);
                    houzhui = "0001";
                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);

                }
                else
                if (jinri < zhongzhui2)
                {
                    MessageBox.Show("数据库内部错误");
                    return danjubianhao;
                }
            }
            else
            if (systemSet.ZhangDanBianHaoGeShi.Equals("年月日+0000递增"))
            {
                // Formats without a prefix ignore the stored QianZhui. They also write an empty
                // qianzhui back to the settings when the period rolls over.
                qianzhui = "";
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhui2 = Int32.Parse(zhongzhui);
                int jinri = Int32.Parse(string.Format("{0:yyyyMMdd}", now));
                if (jinri > zhongzhui2)
                {
                    zhongzhui = string.Format("{0:yyyyMMdd}", now);
                    houzhui = "0001";
                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);

                }
                else
                if (jinri < zhongzhui2)
                {
                    MessageBox.Show("数据库内部错误");
                    return danjubianhao;
                }
            }
            else
            if (systemSet.ZhangDanBianHaoGeShi.Equals("年月+0000递增"))
            {
                // Same month rollover as the prefixed month format, but with an empty qianzhui.
                qianzhui = "";
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhui2 = Int32.Parse(zhongzhui);
                int jinri = Int32.Parse(string.Format("{0:yyyyMM}", now));
                if (jinri > zhongzhui2)
                {
                    zhongzhui = string.Format("{0:yyyyMM}", now);
                    houzhui = "0001";
                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);

                }
                else
                if (jinri < zhongzhui2)
                {
                    MessageBox.Show("数据库内部错误");
                    return danjubianhao;
                }
            }
            else
            if (systemSet.ZhangDanBianHaoGeShi.Equals("年+0000递增"))
            {
                // Same year rollover as the prefixed year format, but with an empty qianzhui.
                qianzhui = "";
                zhongzhui = systemSet.ZhongZhui;
                houzhui = systemSet.HouZhui;
                int zhongzhui2 = Int32.Parse(zhongzhui);
                int jinri = Int32.Parse(string.Format("{0:yyyy}", now));
                if (jinri > zhongzhui2)
                {
                    zhongzhui = string.Format("{0:yyyy}", now);
                    houzhui = "0001";
                    gengxinSetQZH(qianzhui, zhongzhui, houzhui);

                }
                else
                if (jinri < zhongzhui2)
                {
                    MessageBox.Show("数据库内部错误");
                    return danjubianhao;
                }
            }
            // When the period matches the stored one, the result is just the three stored segments
            // joined. A format string that is none of the six leaves all three empty, so the
            // result is an empty string.
            danjubianhao = qianzhui + zhongzhui + houzhui;
            return danjubianhao;
        }
        /// <summary>
        /// Overwrites the three number segments on the settings row with id 1. Any open or execute
        /// failure is swallowed, so the caller gets no sign that the stored segments kept their old
        /// values.
        /// </summary>
        public void gengxinSetQZH(string qianzhui, string zhongzhui, string houzhui)
        {
            try
            {//取得连接
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();
                    // Only the row with id 1 is updated. readsystemset reads the first row in id
                    // order, so both methods touch the same row only while 1 is the lowest id.
                    string Sql = "UPDATE "
                     + MainClass.softSystemSet
                      + " set qianzhui=@qianzhui,zhongzhui=@zhongzhui,houzhui=@houzhui where id=1;";//写SQL语句  

                    try
                    {
                        using (var command = new NpgsqlCommand(Sql, connection))//操作数据库
                        {
                            command.Parameters.AddWithValue("@qianzhui", qianzhui);
                            command.Parameters.AddWithValue("@zhongzhui", zhongzhui);
                            command.Parameters.AddWithValue("@houzhui", houzhui);
                            // ExecuteReader only runs the UPDATE; the empty reader is disposed
                            // unread, and the affected row count is not checked.
                            using (var reader = command.ExecuteReader())//读数据库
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
        /// Reads the first settings row into a new SystemSet and checks the clock against its
        /// ZhongZhui. Returns null on any connection, query or parse failure, and when today's
        /// period is earlier than the stored one. With no rows it returns the SystemSet with its
        /// fields still unset.
        /// </summary>
        public SystemSet readsystemset()
        {
            SystemSet systemSet = new SystemSet();
            DateTime now = DateTime.Now;
            try
            {//取得连接
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();
                    // The table name is concatenated; ORDER BY id makes the row with the lowest id
                    // the one that is used.
                    string Sql = "SELECT * FROM " + MainClass.softSystemSet + " ORDER BY id ASC;";//写SQL语句  

                    try
                    {
                        using (var command = new NpgsqlCommand(Sql, connection))//操作数据库
                        {
                            using (var reader = command.ExecuteReader())//读数据库
                            {
                                // Only the first row counts: the loop either returns null or
                                // breaks after it.
                                while (reader.Read())
                                {
                                    systemSet.ShuLiangXiaoShuWeiShu = reader["shuliangxiaoshuweishu"].ToString();
                                    systemSet.JiaGeXiaoShuWeiShu = reader["jiagexiaoshuweishu"].ToString();
                                    systemSet.ZhangDanBianHaoGeShi = reader["zhangdanbianhaogeshi"].ToString();
                                    systemSet.QianZhui = reader["qianzhui"].ToString();
                                    systemSet.ZhongZhui = reader["zhongzhui"].ToString();
                                    systemSet.HouZhui = reader["houzhui"].ToString();

                                    // A non-numeric or out-of-range ZhongZhui makes Int32.Parse
                                    // throw, and the catch below turns that into a null result.
                                    int zhongzhui = Int32.Parse(systemSet.ZhongZhui);
                                    string jinri = string.Empty;
                                    // The date pattern is chosen from the length of the stored
                                    // ZhongZhui, not from ZhangDanBianHaoGeShi: 8 digits compare
                                    // by day, 6 by month, fewer than 6 by year. A length of 7, or
                                    // more than 8, leaves jinri empty, so Int32.Parse then throws
                                    // and the method returns null.
                                    if (systemSet.ZhongZhui.Length == 8)
                                    {
                                        jinri = string.Format("{0:yyyyMMdd}", now);
                                    }
                                    else
                                  if (systemSet.ZhongZhui.Length == 6)
                                    {

                                        jinri = string.Format("{0:yyyyMM}", now);
                                    }
                                    else
                                  if (systemSet.ZhongZhui.Length < 6)
                                    {
                                        jinri = string.Format("{0:yyyy}", now);
                                    }
                                    // For example, an 8-digit stored day later than today's
                                    // yyyyMMdd means the clock is behind the stored period. A
                                    // message asks for the time to be fixed, and null is returned,
                                    // which stops readZhangDanBianHao.
                                    if (Int32.Parse(jinri) < zhongzhui)
                                    {
                                        MessageBox.Show("系统时间错误，请修正系统时间后，重启开启软件");
                                        return null;
                                    }
                                    else
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Command and reader failures, including the parse failures above, return
                        // null without a message; the clock check is the only path that tells the
                        // user.
                        return null;
                    }
                    return systemSet;
                }
            }
            catch
            {
                // A connection failure also yields null, which readZhangDanBianHao turns into an
                // empty document number.
                return null;
            }
        }
        /// <summary>
        /// Writes the remaining quantity into kucun and replaces xiangxibeizhu on inbound rows
        /// matching both document number and line number; dayinfou is not written. Every matching
        /// row is updated, and no match changes nothing without any error. Failures are reported
        /// to the user in a message box.
        /// </summary>
        public void gengxindayinfou(string danjubianhao, string danjuxuhao, string shengyushuliang, string xiangxibeizhu)
        {
            try
            {//取得连接
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    // The UPDATE targets the inbound table, not the outbound table that the other
                    // methods here use.
                    connection.Open();
                    string Sql = "UPDATE " +
                        MainClass.softRuKuTable +
                        " set kucun=@kucun,xiangxibeizhu=@xiangxibeizhu where danjubianhao=@danjubianhao and danjuxuhao=@danjuxuhao;";//写SQL语句  

                    try
                    {
                        using (var command = new NpgsqlCommand(Sql, connection))//操作数据库
                        {
                            command.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            command.Parameters.AddWithValue("@kucun", shengyushuliang);
                            command.Parameters.AddWithValue("@xiangxibeizhu", xiangxibeizhu);
                            command.Parameters.AddWithValue("@danjuxuhao", danjuxuhao);
                            // ExecuteReader only runs the UPDATE; the empty reader is disposed
                            // unread.
                            using (var reader = command.ExecuteReader())//读数据库
                            {

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // This inner catch covers command errors and returns, so the outer catch
                        // below reports only connection failures and no error is shown twice.
                        System.Windows.MessageBox.Show("库存更新失败：" + ex.Message);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("库存更新失败：" + ex.Message);
            }
        }
        /// <summary>
        /// Inserts one new row into the outbound table, built from product, and returns true once
        /// the insert has run. Any connection or insert failure returns false with no message.
        /// </summary>
        public bool ruKuTuiHuo(ProductAllChuKu product)
        {
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();
                    try
                    {
                        // The table name is concatenated. The 29 columns pair with the VALUES list
                        // by position, so both lists must stay in the same order, and each name
                        // needs a matching AddWithValue below.
                        using (var command =
                            new NpgsqlCommand("insert into " + MainClass.softChuKuTable
                                + " (danjubianhao,kehumingcheng,kehudianhua,chukushijian,jingshouren,benciheji,zhifufangshi,danjubeizhu,bianhao,shangpinmingcheng,guige,shangpinleibie,danwei,shuliang,danjia,shuilv,hanshuijia,shuie,zongjine,beizhu,danjuxuhao,cangkumingcheng,dayinfou,xingzhi,tiaoxingma,shenhe,xiangxibeizhu,laizidanju,laizidanjuxuhao) values (@danjubianhao,@kehumingcheng,@kehudianhua,@chukushijian,@jingshouren,@benciheji,@zhifufangshi,@danjubeizhu,@bianhao,@shangpinmingcheng,@guige,@shangpinleibie,@danwei,@shuliang,@danjia,@shuilv,@hanshuijia,@shuie,@zongjine,@beizhu,@danjuxuhao,@cangkumingcheng,@dayinfou,@xingzhi,@tiaoxingma,@shenhe,@xiangxibeizhu,@laizidanju,@laizidanjuxuhao);", connection)
                            )
                        {
                            command.Parameters.AddWithValue("@danjubianhao", product.DanJuBianHao);
                            command.Parameters.AddWithValue("@kehumingcheng", product.KeHuMingCheng);
                            command.Parameters.AddWithValue("@kehudianhua", product.KeHuDianHua);
                            command.Parameters.AddWithValue("@chukushijian", product.ChuKuShiJian);
                            command.Parameters.AddWithValue("@jingshouren", product.JingShouRen);
                            command.Parameters.AddWithValue("@benciheji", product.BenCiHeJi);
                            command.Parameters.AddWithValue("@zhifufangshi", product.ZhiFuFangShi);
                            command.Parameters.AddWithValue("@danjubeizhu", product.DanJuBeiZhu);
                            command.Parameters.AddWithValue("@bianhao", product.BianHao);
                            command.Parameters.AddWithValue("@shangpinmingcheng", product.ShangPinMingCheng);
                            command.Parameters.AddWithValue("@guige", product.GuiGe);
                            command.Parameters.AddWithValue("@shangpinleibie", product.ShangPinLeiBie);
                            command.Parameters.AddWithValue("@danwei", product.DanWei);
                            command.Parameters.AddWithValue("@shuliang", product.ShuLiang);
                            command.Parameters.AddWithValue("@danjia", product.DanJia);
                            command.Parameters.AddWithValue("@shuilv", product.ShuiLv);
                            command.Parameters.AddWithValue("@hanshuijia", product.HanShuiJia);
                            command.Parameters.AddWithValue("@shuie", product.ShuiE);
                            command.Parameters.AddWithValue("@zongjine", product.ZongJinE);
                            command.Parameters.AddWithValue("@beizhu", product.BeiZhu);
                            command.Parameters.AddWithValue("@danjuxuhao", product.DanJuXuHao);
                            command.Parameters.AddWithValue("@cangkumingcheng", product.CangKuMingCheng);
                            // The new row always starts with this fixed dayinfou value and an
                            // empty xiangxibeizhu, whatever product holds.
                            command.Parameters.AddWithValue("@dayinfou", "未打印");
                            command.Parameters.AddWithValue("@xingzhi", product.XingZhi);
                            command.Parameters.AddWithValue("@tiaoxingma", product.TiaoXingMa);
                            command.Parameters.AddWithValue("@xiangxibeizhu", "");
                            // laizidanju and laizidanjuxuhao are copied from product as they are.
                            command.Parameters.AddWithValue("@laizidanju", product.LaiZiDanJu);
                            command.Parameters.AddWithValue("@laizidanjuxuhao", product.LaiZiDanJuXuHao);
                            // shenhe is "1" only when the row's JingShouRen equals softAdmin, and
                            // "0" otherwise. This compares the product's handler, not the
                            // logged-in user. A null JingShouRen throws here, and the catch
                            // returns false.
                            if (!product.JingShouRen.Equals(MainClass.softAdmin))
                            {
                                command.Parameters.AddWithValue("@shenhe", "0");
                            }
                            else
                            {
                                command.Parameters.AddWithValue("@shenhe", "1");
                            }
                            // ExecuteReader only runs the INSERT; the empty reader is disposed
                            // unread.
                            using (var reader = command.ExecuteReader())
                            {

                            }
                        }
                    }
                    catch
                    {
                        // On an insert failure false is returned, and the using block still
                        // disposes the connection.
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
            // Reached only when neither try block threw; the affected row count is not checked.
            return true;
        }
    }
}
