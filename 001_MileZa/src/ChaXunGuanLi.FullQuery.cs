/*
 * Builds the productAlls list from rows of the table named by MainClass.softRuKuTable, using the
 * window's check boxes and an optional numeric range on a column chosen in a combo box. readRuKu
 * reads and checks the UI state, queries the table in id order and sends each row either to
 * readRuKuDanJu (rows whose danjuxuhao is "0") or straight to readRuKuFilter. readRuKuDanJu uses
 * benciyingfu to decide whether a row is added with its item fields blank, with all fields, or not
 * at all. readRuKuFilter applies the bounds and builds each entry through newRuKuProduct. A row
 * counter passed by ref through these calls is consumed only by rows that are actually added.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using NPOI;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.HPSF;
using NPOI.HSSF.Util;
using NPOI.XSSF.UserModel;
using Npgsql;
using MileZa;


namespace MileZa
{
    public partial class ChaXunGuanLi : Window
    {
        /// <summary>
        /// Clears productAlls before any check, so a bad bound, a failed query or a stop part way
        /// through leaves the list empty or partly filled, never holding the previous results.
        /// </summary>
        public void readRuKu()
        {
            productAlls.Clear();
            // IsChecked is a nullable bool, so comparing with true treats an indeterminate check
            // box the same as an unchecked one.
            bool zong = false; if (checkZong.IsChecked == true) { zong = true; } else { zong = false; }
            bool butui = false;if (checkbutui.IsChecked == true) { butui = true; }
            // This is used when the combo text matches none of the labels below. A range filter
            // then parses danjubianhao as a float, and a row whose bill number does not parse is
            // skipped.
            string tiaojuanxiang = "danjubianhao";
            // Equals compares exactly, case and spaces included, so combo text with extra spaces
            // falls through to the default column.
            if (comboBoxTiaoJianXiang.Text.Equals("本次应付")) {
                tiaojuanxiang = "benciyingfu";
            } else if (comboBoxTiaoJianXiang.Text.Equals("入库数量")) {
                tiaojuanxiang = "shuliang";
            } else if (comboBoxTiaoJianXiang.Text.Equals("单价")) {
                tiaojuanxiang = "danjia";
            } else if (comboBoxTiaoJianXiang.Text.Equals("折扣"))
            {
                tiaojuanxiang = "zhekoulv";
            } else if (comboBoxTiaoJianXiang.Text.Equals("税率"))
            {
                tiaojuanxiang = "shuilv";
            } else if (comboBoxTiaoJianXiang.Text.Equals("含税价"))
            {
                tiaojuanxiang = "hanshuijia";
            } else if (comboBoxTiaoJianXiang.Text.Equals("税额"))
            {
                tiaojuanxiang = "shuie";
            } else if (comboBoxTiaoJianXiang.Text.Equals("其他费用"))
            {
                tiaojuanxiang = "qitafeiyong";
            } else if (comboBoxTiaoJianXiang.Text.Equals("总金额"))
            {
                tiaojuanxiang = "zongjine";
            } else if (comboBoxTiaoJianXiang.Text.Equals("出库单价"))
            {
                tiaojuanxiang = "chukudanjia";
            } else if (comboBoxTiaoJianXiang.Text.Equals("库存"))
            {
                tiaojuanxiang = "kucun";
            }

           
            // Both bounds are validated before the database is touched; a bad value shows a
            // message, focuses the text box and returns with productAlls already cleared.
            bool dayu = false; float dayunum = 0;
            if (checkdayu.IsChecked == true)
            {
                dayu = true;
                // TryParse uses the current culture, so "12.5" gives 12.5 where the decimal
                // separator is a dot, while text such as "abc" rejects the input.
                if (!float.TryParse(txtdayu.Text.Trim(),out dayunum))
                {
                    MessageBox.Show("大于 格式不正确");
                    txtdayu.Focus();
                    return;
                }
                 
            }
            else {
                dayu = false; 
            }
            // When set, rows whose shenhe is "2" are dropped in both the zong and the non-zong
            // branches below.
            bool buju = false; 
            if (checkbuju.IsChecked == true) {
                buju = true; 
            } else {
                buju = false; 
            }
            bool xiaoyu = false; float xiaoyunum = 0;
            if (checkxiaoyu.IsChecked == true) {
                xiaoyu = true;
                if (!float.TryParse(txtxiaoyu.Text.Trim(),out xiaoyunum)) {
                    MessageBox.Show("小于 格式不正确");
                    txtxiaoyu.Focus();
                    return;
                }
                
            } else {
                xiaoyu = false;
            }

            // Numbering starts at 1 and is shared by ref, so if the first and third rows are added
            // and the second is skipped, they get 1 and 2 with no gap.
            int xuhao = 1;
            try
            {
                // Failures from opening the connection reach the outer catch; failures while
                // running or reading the query reach the inner one, which shows its own message
                // and returns.
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string sql = "SELECT * FROM "+MainClass.softRuKuTable+" ORDER BY id ASC;";
                    // Unless the window title is 出库查询 or the logged-in user is
                    // MainClass.softAdmin, only rows whose jingshouren equals the logged-in user
                    // name are read.
                    if (!this.Title.Equals("出库查询") && !MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                    {
                        sql = "SELECT * FROM "+MainClass.softRuKuTable+" where jingshouren=@jingshouren ORDER BY id ASC;";
                    }
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                        {
                            // This must repeat the condition used to pick the SQL text, so the
                            // parameter is added exactly when the text contains @jingshouren.
                            if (!this.Title.Equals("出库查询") && !MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                            {
                                cmd.Parameters.AddWithValue("@jingshouren", MainClass.dengLu.UserName);
                            }
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    bool goOn = true;
                                    // With zong set, only rows whose danjuxuhao is "0" are ever
                                    // considered; every other row is passed over without being
                                    // added.
                                    if (zong)
                                    {
                                        if (buju)
                                        {
                                            if (!dr["shenhe"].ToString().Equals("2") && dr["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                goOn = readRuKuDanJu(dr, butui, tiaojuanxiang, dayu, dayunum, xiaoyu, xiaoyunum, ref xuhao);
                                            }
                                        }
                                        else if (dr["danjuxuhao"].ToString().Equals("0"))
                                        {
                                            goOn = readRuKuDanJu(dr, butui, tiaojuanxiang, dayu, dayunum, xiaoyu, xiaoyunum, ref xuhao);
                                        }
                                    }
                                    else if (buju)
                                    {
                                        // Without zong, buju only filters on shenhe; rows that
                                        // pass are still routed by danjuxuhao, as in the branch
                                        // below.
                                        if (!dr["shenhe"].ToString().Equals("2"))
                                        {
                                            if (dr["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                goOn = readRuKuDanJu(dr, butui, tiaojuanxiang, dayu, dayunum, xiaoyu, xiaoyunum, ref xuhao);
                                            }
                                            else
                                            {
                                                goOn = readRuKuFilter(dr, tiaojuanxiang, dayu, dayunum, xiaoyu, xiaoyunum, ref xuhao, false, true);
                                            }
                                        }
                                    }
                                    else if (dr["danjuxuhao"].ToString().Equals("0"))
                                    {
                                        goOn = readRuKuDanJu(dr, butui, tiaojuanxiang, dayu, dayunum, xiaoyu, xiaoyunum, ref xuhao);
                                    }
                                    else
                                    {
                                        // Rows whose danjuxuhao is not "0" go straight to the
                                        // range filter with kongDanJu set, so benciyingfu,
                                        // fukuanzhanghu, zhifufangshi and danjubeizhu stay blank
                                        // and butui does not affect them.
                                        goOn = readRuKuFilter(dr, tiaojuanxiang, dayu, dayunum, xiaoyu, xiaoyunum, ref xuhao, false, true);
                                    }
                                    // A false result means benciyingfu failed to parse. Loading
                                    // stops there, and the rows added so far stay in productAlls.
                                    if (!goOn)
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("查询失败：" + ex.Message);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }

           
        }

        // Bill header row: full line when the amount payable is not positive, summary otherwise.
        private bool readRuKuDanJu(NpgsqlDataReader dr, bool butui, string tiaojuanxiang, bool dayu, float dayunum, bool xiaoyu, float xiaoyunum, ref int xuhao)
        {
            // Returns false only when benciyingfu fails to parse; every other path returns
            // readRuKuFilter's result, which is true.
            float income = 0;
            if (!float.TryParse(dr["benciyingfu"].ToString().Trim(), out income))
            {
                MessageBox.Show("本次应付 格式不正确");

                return false;
            }
            // Example: benciyingfu "-35.5" or "0" with butui unchecked is added with all fields;
            // with butui checked it is skipped but loading continues; "120" is added with item
            // fields blank.
            if (income <= 0)
            {
                if (!butui)
                {
                    return readRuKuFilter(dr, tiaojuanxiang, dayu, dayunum, xiaoyu, xiaoyunum, ref xuhao, false, false);
                }
                return true;
            }
            return readRuKuFilter(dr, tiaojuanxiang, dayu, dayunum, xiaoyu, xiaoyunum, ref xuhao, true, false);
        }

        /// <summary>
        /// Adds the row when the value in column tiaojuanxiang lies within the enabled bounds, both
        /// inclusive. With neither bound enabled, every row is added without reading that column.
        /// It always returns true, so a value that fails to parse skips only its own row.
        /// </summary>
        private bool readRuKuFilter(NpgsqlDataReader dr, string tiaojuanxiang, bool dayu, float dayunum, bool xiaoyu, float xiaoyunum, ref int xuhao, bool kongShangPin, bool kongDanJu)
        {
            if (dayu && xiaoyu)
            {
                float subincome = 0;
                // Parsing uses the current culture. A null or empty column value fails the parse,
                // and the row is skipped.
                if (!float.TryParse(dr[tiaojuanxiang].ToString(), out subincome))
                {
                    return true;
                }
                float shange = 0;
                if (!float.TryParse(dr[tiaojuanxiang].ToString(), out shange))
                {
                    return true;
                }
                // Example: with bounds 10 and 100, values "10" and "100" are added and "100.5" is
                // not; with bounds 100 and 10 no value can satisfy both, so nothing is added.
                if (subincome >= dayunum && shange <= xiaoyunum)
                {
                    productAlls.Add(newRuKuProduct(dr, xuhao, kongShangPin, kongDanJu));
                    xuhao++;
                }
            }
            else if (dayu)
            {
                float subincome = 0;
                if (!float.TryParse(dr[tiaojuanxiang].ToString(), out subincome))
                {
                    return true;
                }

                if (subincome >= dayunum)
                {
                    productAlls.Add(newRuKuProduct(dr, xuhao, kongShangPin, kongDanJu));
                    xuhao++;
                }
            }
            else if (xiaoyu)
            {
                float subincome = 0;
                if (!float.TryParse(dr[tiaojuanxiang].ToString(), out subincome))
                {
                    return true;
                }

                // Example: with an upper bound of 50, a value of "-5" is added, since no lower
                // limit applies.
                if (subincome <= xiaoyunum)
                {
                    productAlls.Add(newRuKuProduct(dr, xuhao, kongShangPin, kongDanJu));
                    xuhao++;
                }
            }
            else
            {
                // No parsing happens here, so rows whose tiaojuanxiang value is not numeric are
                // still added.
                productAlls.Add(newRuKuProduct(dr, xuhao, kongShangPin, kongDanJu));
                xuhao++;
            }
            return true;
        }

        /// <summary>
        /// Copies one reader row into a ProductAll as strings, and a DBNull column becomes an empty
        /// string through ToString. kongDanJu blanks the four bill fields, and kongShangPin blanks
        /// the item fields including KuCun. XuHao, id, danjubianhao, danjuxuhao, shenhe, the
        /// supplier, contact, warehouse and jingshouren columns are always copied.
        /// </summary>
        private ProductAll newRuKuProduct(NpgsqlDataReader dr, int xuhao, bool kongShangPin, bool kongDanJu)
        {
            ProductAll ps = new ProductAll();
            ps.XuHao = xuhao.ToString();
            ps.RuKuShiJian = dr["rukushijian"].ToString();
            ps.DanJuBianHao = dr["danjubianhao"].ToString();
            ps.DaYinFou = dr["dayinfou"].ToString();
            // Only "1" and "2" get their own labels; any other value, including an empty one from
            // a null column, gets the third label.
            if (dr["shenhe"].ToString().Equals("1"))
            {
                ps.ShenHe = "已审核";
            }
            else if (dr["shenhe"].ToString().Equals("2"))
            {
                ps.ShenHe = "拒绝审核";
            }
            else
            {
                ps.ShenHe = "未审核";
            }
            ps.GongYingShang = dr["gongyingshang"].ToString();
            ps.LianXiRen = dr["lianxiren"].ToString();
            ps.CangKuMingCheng = dr["cangkumingcheng"].ToString();
            ps.JingShouRen = dr["jingshouren"].ToString();
            ps.BenCiYingFu = kongDanJu ? "" : dr["benciyingfu"].ToString();
            ps.FuKuanZhangHu = kongDanJu ? "" : dr["fukuanzhanghu"].ToString();
            ps.ZhiFuFangShi = kongDanJu ? "" : dr["zhifufangshi"].ToString();
            ps.DanJuBeiZhu = kongDanJu ? "" : dr["danjubeizhu"].ToString();
            // Each new entry starts with IsCheck set to "N".
            ps.IsCheck = "N";
            ps.BianHao = kongShangPin ? "" : dr["bianhao"].ToString();
            ps.ShangPinMingCheng = kongShangPin ? "" : dr["shangpinmingcheng"].ToString();
            ps.GuiGe = kongShangPin ? "" : dr["guige"].ToString();
            ps.XingZhi = kongShangPin ? "" : dr["xingzhi"].ToString();
            ps.ShangPinLeiBie = kongShangPin ? "" : dr["shangpinleibie"].ToString();
            ps.TiaoXingMa = kongShangPin ? "" : dr["tiaoxingma"].ToString();
            ps.DanWei = kongShangPin ? "" : dr["danwei"].ToString();
            ps.ShuLiang = kongShangPin ? "" : dr["shuliang"].ToString();
            ps.DanJia = kongShangPin ? "" : dr["danjia"].ToString();
            ps.ZheKouLv = kongShangPin ? "" : dr["zhekoulv"].ToString();
            ps.ShuiLv = kongShangPin ? "" : dr["shuilv"].ToString();
            ps.HanShuiJia = kongShangPin ? "" : dr["hanshuijia"].ToString();
            ps.ShuiE = kongShangPin ? "" : dr["shuie"].ToString();
            ps.QiTaFeiYong = kongShangPin ? "" : dr["qitafeiyong"].ToString();
            ps.ZongJinE = kongShangPin ? "" : dr["zongjine"].ToString();
            ps.ChuKuDanJia = kongShangPin ? "" : dr["chukudanjia"].ToString();
            ps.BeiZhu = kongShangPin ? "" : dr["beizhu"].ToString();
            ps.DanJuXuHao = dr["danjuxuhao"].ToString();
            ps.KuCun = kongShangPin ? "" : dr["kucun"].ToString();
            ps.ID = dr["id"].ToString();
            ps.XiangXiBeiZhu = dr["xiangxibeizhu"].ToString();
            return ps;
        }
    }
}
