/*
 * Loads the rows of the table named by MainClass.softChuKuTable into productAlls, filtered by the
 * window's check boxes and by an optional numeric range on the column picked in
 * comboBoxTiaoJianXiang. readRuKu first reads the UI state, then opens a PostgreSQL connection and
 * reads the rows in id order. For each row it picks a display kind, either directly or through
 * getLeiXing, then applies the range through checkTiaoJian, and hands each passing row to
 * createChuKu with a running sequence number. A row that fails to parse ends the read early,
 * leaving productAlls with only the rows added so far. Connection and read errors are shown in a
 * message box rather than thrown.
 */
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Npgsql;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MileZa
{
    /// <summary>
    /// ChuKuChaXunGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ChuKuChaXunGuanLi : Window
    {
        /// <summary>
        /// 读取记录
        /// </summary>
        public void readRuKu()
        {
            // The list is cleared before any input is checked, so an invalid bound leaves the grid
            // empty instead of showing the previous result.
            productAlls.Clear();
            bool check_zong = false;
            if (checkZong.IsChecked == true)
            {
                check_zong = true;                
            }
            else
            {
                check_zong = false;
            }

            bool check_butui = false;

            if (checkbutui.IsChecked == true)
            {
                check_butui = true;
            }
            else
            {
                check_butui = false;
            }


            // The combo text is mapped to a column name for the range filter; any text not listed
            // below keeps the default "shuliang".
            string str_json_text = "shuliang";

            if (comboBoxTiaoJianXiang.Text.Equals("出库数量"))
            {
                str_json_text = "shuliang";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("单价"))
            {
                str_json_text = "danjia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税率"))
            {
                str_json_text = "shuilv";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("含税价"))
            {
                str_json_text = "hanshuijia";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("税额"))
            {
                str_json_text = "shuie";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("总金额"))
            {
                str_json_text = "zongjine";
            }
            else if (comboBoxTiaoJianXiang.Text.Equals("本次合计"))
            {
                str_json_text = "benciheji";
            }

            bool check_dayu = false;
            float value_dayu = 0;
            // When the box is checked and the text does not parse as a float, the method returns
            // before touching the database, and productAlls stays empty.
            if (checkdayu.IsChecked == true)
            {
                check_dayu = true;
                string str1 = txtdayu.Text.Trim();
                if (!float.TryParse(str1, out value_dayu))
                {
                    MessageBox.Show("大于 格式不正确");
                    txtdayu.Focus();
                    return;
                }
            }
            else
            {
                check_dayu = false;                
            }

            bool check_buju = false;

            // check_buju only takes effect in the row loop, where rows whose shenhe is "2" are
            // skipped.
            if (checkbuju.IsChecked == true)
            {
                check_buju = true;
            }
            else
            {
                check_buju = false;
            }

            // Like the lower bound, an unparseable upper bound aborts the read before any query
            // runs.
            bool check_xiaoyu = false;
            float value_xiaoyu = 0;
            if (checkxiaoyu.IsChecked == true)
            {
                check_xiaoyu = true;
                string str1 = txtxiaoyu.Text.Trim();
                if (!float.TryParse(str1, out value_xiaoyu))
                {
                    MessageBox.Show("小于 格式不正确");
                    txtxiaoyu.Focus();
                    return;
                }
            }
            else
            {
                check_xiaoyu = false;
            }

            // The sequence number starts at 1 and increases only for rows actually added, so XuHao
            // has no gaps over the displayed rows, whatever the ids are.
            int indexRuKu = 1;

            //连接PostgreSQL数据库
            try
            {
                using (var connection = new NpgsqlConnection(MainClass.connString))
                {
                    connection.Open();

                    // All rows are read by default; when the window title differs from the fixed
                    // query title and the user is not softAdmin, only rows whose jingshouren
                    // equals the logged-in user name are read.
                    string SelTable = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";
                    if (!Title.Equals("出库查询"))
                    {
                        if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                        {
                            SelTable = "SELECT * FROM " + MainClass.softChuKuTable + " where jingshouren=@jingshouren ORDER BY id ASC;";
                        }
                    }

                    try
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(SelTable, connection))
                        {
                            // These conditions must match the ones that chose the SQL above,
                            // because the @jingshouren parameter is added only when the filtered
                            // statement is used.
                            if (!Title.Equals("出库查询"))
                            {
                                if (!MainClass.dengLu.UserName.Equals(MainClass.softAdmin))
                                {
                                    command.Parameters.AddWithValue(@"@jingshouren", MainClass.dengLu.UserName);
                                }
                            }
                            
                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    //0：不加入 1：明细 2：汇总 3：明细（不含本次合计与单据备注）
                                    int leiXing = 0;

                                    // With check_zong set, only rows whose danjuxuhao is "0" are
                                    // considered, and check_buju also drops rejected rows (shenhe
                                    // "2"). Without check_zong, rows whose danjuxuhao is not "0"
                                    // get kind 3 directly. Example: check_zong off, check_buju on,
                                    // shenhe "1", danjuxuhao "2" gives kind 3.
                                    if (check_zong)
                                    {
                                        if (check_buju)
                                        {
                                            if ((!reader["shenhe"].ToString().Equals("2")) && (reader["danjuxuhao"].ToString().Equals("0")))
                                            {
                                                if (!getLeiXing(reader, check_butui, out leiXing))
                                                {
                                                    // A benciheji value that does not parse ends the
                                                    // whole read after the message from getLeiXing; rows
                                                    // already added stay in productAlls.
                                                    return;
                                                }
                                            }
                                        }
                                        else if (reader["danjuxuhao"].ToString().Equals("0"))
                                        {
                                            if (!getLeiXing(reader, check_butui, out leiXing))
                                            {
                                                return;
                                            }
                                        }
                                    }
                                    else if (check_buju)
                                    {
                                        //如果是未审核单据去掉，则读取数据时，已拒绝审核的单据不加入缓存中
                                        if (!reader["shenhe"].ToString().Equals("2"))
                                        {
                                            if (reader["danjuxuhao"].ToString().Equals("0"))
                                            {
                                                if (!getLeiXing(reader, check_butui, out leiXing))
                                                {
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                leiXing = 3;
                                            }
                                        }
                                    }
                                    else if (reader["danjuxuhao"].ToString().Equals("0"))
                                    {
                                        if (!getLeiXing(reader, check_butui, out leiXing))
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        leiXing = 3;
                                    }

                                    // Kind 0 rows skip the range check, so an unparseable filter
                                    // column on a skipped row cannot stop the read.
                                    if (leiXing != 0)
                                    {
                                        bool fuHe = false;
                                        // checkTiaoJian shows no message on failure, so a
                                        // non-numeric value in the chosen column silently ends the
                                        // read here.
                                        if (!checkTiaoJian(reader, str_json_text, check_dayu, value_dayu, check_xiaoyu, value_xiaoyu, out fuHe))
                                        {
                                            return;
                                        }

                                        if (fuHe)
                                        {
                                            // The index is passed before it is incremented, so the
                                            // first added row gets XuHao "1".
                                            productAlls.Add(createChuKu(reader, indexRuKu, leiXing));
                                            indexRuKu++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("读取数据失败：" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("数据库连接失败：" + ex.Message);
            }           
        }

        /// <summary>
        /// 根据本次合计判断显示方式，本次合计格式不正确时返回 false
        /// </summary>
        private bool getLeiXing(NpgsqlDataReader reader, bool check_butui, out int leiXing)
        {
            // Kind 0 means the caller skips the row; it is also the result when a non-positive
            // total meets check_butui.
            leiXing = 0;

            string str_yingfu = reader["benciheji"].ToString().Trim();

            float value_yingfu = 0;

            // An empty or non-numeric benciheji fails here; the caller then stops reading all
            // remaining rows.
            if (!float.TryParse(str_yingfu, out value_yingfu))
            {
                MessageBox.Show("本次应付 格式不正确");
                return false;
            }

            // A total of zero or less gives kind 1, unless check_butui is set, which leaves kind
            // 0. A positive total always gives kind 2. Example: "-5.5" with check_butui on gives
            // 0, and "120" gives 2 either way.
            if (value_yingfu <= 0)
            {
                if (!check_butui)
                {
                    leiXing = 1;
                }
            }
            else
            {
                //汇总模式
                leiXing = 2;
            }

            return true;
        }

        /// <summary>
        /// 按大于、小于条件筛选，条件项不是数字时返回 false
        /// </summary>
        private bool checkTiaoJian(NpgsqlDataReader reader, string str_json_text, bool check_dayu, float value_dayu, bool check_xiaoyu, float value_xiaoyu, out bool fuHe)
        {
            // fuHe starts true, so with neither bound checked every row passes and the column is
            // never read.
            fuHe = true;

            if ((check_dayu) || (check_xiaoyu))
            {
                string str_value = reader[str_json_text].ToString();

                float value = 0;
                // The column is parsed only when a bound is active; a failed parse returns false
                // and leaves fuHe true, but the caller stops before using it.
                if (!float.TryParse(str_value, out value))
                {
                    return false;
                }

                // Both bounds are inclusive. Example: lower 10 and upper 20 accept 10 and 20 but
                // reject 20.5. If the lower bound is above the upper bound, no row passes.
                if ((check_dayu) && !(value >= value_dayu))
                {
                    fuHe = false;
                }

                if ((check_xiaoyu) && !(value <= value_xiaoyu))
                {
                    fuHe = false;
                }
            }

            return true;
        }

        /// <summary>
        /// 由当前记录生成一行出库数据
        /// </summary>
        private ProductAllChuKu createChuKu(NpgsqlDataReader reader, int indexRuKu, int leiXing)
        {
            ProductAllChuKu productAllRuKu = new ProductAllChuKu();
            // The sequence number is stored as a string, built by concatenating with an empty
            // string.
            productAllRuKu.XuHao = indexRuKu + "";
            productAllRuKu.ChuKuShiJian = reader["chukushijian"].ToString();
            productAllRuKu.DanJuBianHao = reader["danjubianhao"].ToString();
            productAllRuKu.DaYinFou = reader["dayinfou"].ToString();
            // shenhe "1" and "2" get their own labels; any other value, including an empty one,
            // gets the third label.
            if (reader["shenhe"].ToString().Equals("1"))
            {
                productAllRuKu.ShenHe = "已审核";
            }
            else
            {
                if (reader["shenhe"].ToString().Equals("2"))
                {
                    productAllRuKu.ShenHe = "拒绝审核";
                }
                else
                {
                    productAllRuKu.ShenHe = "未审核";
                }
            }

            productAllRuKu.KeHuMingCheng = reader["kehumingcheng"].ToString();
            productAllRuKu.KeHuDianHua = reader["kehudianhua"].ToString();
            productAllRuKu.CangKuMingCheng = reader["cangkumingcheng"].ToString();
            productAllRuKu.JingShouRen = reader["jingshouren"].ToString();
            // Kind 3 rows blank the total and the document remark; kinds 1 and 2 copy both from
            // the row.
            if (leiXing == 3)
            {
                productAllRuKu.BenCiHeJi = "";
                productAllRuKu.DanJuBeiZhu = "";
            }
            else
            {
                productAllRuKu.BenCiHeJi = reader["benciheji"].ToString();
                productAllRuKu.DanJuBeiZhu = reader["danjubeizhu"].ToString();
            }
            productAllRuKu.ZhiFuFangShi = reader["zhifufangshi"].ToString();

            // Every row built here starts with IsCheck set to "N".
            productAllRuKu.IsCheck = "N";
            // Kind 2 rows blank every item-level field, leaving only document-level fields such as
            // customer, warehouse, handler and total; kinds 1 and 3 copy the item fields from the
            // row.
            if (leiXing == 2)
            {
                productAllRuKu.BianHao = "";
                productAllRuKu.ShangPinMingCheng = "";
                productAllRuKu.GuiGe = "";
                productAllRuKu.XingZhi = "";
                productAllRuKu.ShangPinLeiBie = "";
                productAllRuKu.TiaoXingMa = "";
                productAllRuKu.DanWei = "";
                productAllRuKu.ShuLiang = "";
                productAllRuKu.DanJia = "";
                productAllRuKu.ShuiLv = "";
                productAllRuKu.HanShuiJia = "";
                productAllRuKu.ShuiE = "";
                productAllRuKu.ZongJinE = "";
                productAllRuKu.ChuKuDanJia = "";
                productAllRuKu.BeiZhu = "";
            }
            else
            {
                productAllRuKu.BianHao = reader["bianhao"].ToString();
                productAllRuKu.ShangPinMingCheng = reader["shangpinmingcheng"].ToString();
                productAllRuKu.GuiGe = reader["guige"].ToString();
                productAllRuKu.XingZhi = reader["xingzhi"].ToString();
                productAllRuKu.ShangPinLeiBie = reader["shangpinleibie"].ToString();
                productAllRuKu.TiaoXingMa = reader["tiaoxingma"].ToString();
                productAllRuKu.DanWei = reader["danwei"].ToString();
                productAllRuKu.ShuLiang = reader["shuliang"].ToString();
                productAllRuKu.DanJia = reader["danjia"].ToString();
                productAllRuKu.ShuiLv = reader["shuilv"].ToString();
                productAllRuKu.HanShuiJia = reader["hanshuijia"].ToString();
                productAllRuKu.ShuiE = reader["shuie"].ToString();
                productAllRuKu.ZongJinE = reader["zongjine"].ToString();
                productAllRuKu.ChuKuDanJia = reader["chukudanjia"].ToString();
                productAllRuKu.BeiZhu = reader["beizhu"].ToString();
            }
            productAllRuKu.DanJuXuHao = reader["danjuxuhao"].ToString();
            productAllRuKu.ID = reader["id"].ToString();
            // KuCun is assigned only for kind 2 rows; for other kinds this method leaves it
            // unassigned.
            if (leiXing == 2)
            {
                productAllRuKu.KuCun = "";
            }
            // These source-document fields are copied for every kind.
            productAllRuKu.XiangXiBeiZhu = reader["xiangxibeizhu"].ToString();
            productAllRuKu.LaiZiDanJu = reader["laizidanju"].ToString();
            productAllRuKu.LaiZiDanJuXuHao = reader["laizidanjuxuhao"].ToString();
            return productAllRuKu;
        }
    }
}
