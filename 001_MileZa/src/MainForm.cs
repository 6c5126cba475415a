using Npgsql;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace MileZa
{
    /// <summary>
    /// 主窗口的交互逻辑
    /// </summary>
    public partial class MainForm : System.Windows.Window
    {
        #region --仓库出库--{出库日期,客户名称,客户电话,出库单号,出库仓库,出库经手人,本次合计金额,支付方式,运单号},[品牌,名称,规格,型号,包装类别,条形码,备注,单位,序列号,商品简码,商品简称,产地,箱条码,生产日期],[序号,编号,商品名称,规格,商品类别,单位,数量,单价,税率,含税价,税额,总金额,出库单价,备注,条形码,库存,来自单据,来自单据序号]---- 
        #region --暂时用做datagrid的单价和折扣修改--
        /// <summary>
        /// Runs on every keystroke in the unit-price cell editor. It checks the text against the
        /// price pattern, stores a string rounded to MainClass.jiaGeWeiShu decimals in the selected
        /// row's DanJia, and then recalculates that row with code 2.
        /// </summary>
        private void DanJiaChuKuChanged(object sender, TextChangedEventArgs e)
        {
            string textboxText = ((System.Windows.Controls.TextBox)sender).Text.Trim();
            // An empty box returns at once, so clearing the editor leaves the row's previous
            // DanJia in place.
            if (textboxText.Equals(""))
            {
                return;
            }
            // The empty catch swallows every exception, including those thrown when no row is
            // selected (SelectedIndex -1) and those from upJiSuanChuKu. If one is thrown part way,
            // the fields already written keep their new values.
            try
            {
                // The pattern is rebuilt on each call, so a change to MainClass.jiaGeWeiShu
                // applies at once. With "2" it accepts "12", "12.", "12.3" and "1,234.56". It
                // rejects "-1", "12.345" and "1,23".
                Regex reg1 = new Regex(@"^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");
                if (reg1.IsMatch(textboxText))
                {
                    // Exactly "0" is stored as "0" without the fixed decimals, while "0.0" or "00"
                    // go through the formatting branch below.
                    if (textboxText.Equals("0"))
                    {
                        this.productAllChuKu[this.dataGridChuKu.SelectedIndex].DanJia = "0";
                        editQian = "0";
                    }
                    else
                    {
                        // A trailing "." means the user is part way through typing the decimal
                        // part, so the text is handled in a different way.
                        if (!textboxText.Substring(textboxText.Length - 1, 1).Equals("."))
                        {
                            // With two decimals, "12.3" is stored as "12.30". The box itself keeps
                            // "12.3", so the caret and further typing are not disturbed.
                            string strDouble = float.Parse(textboxText).ToString("F" + MainClass.jiaGeWeiShu);
                            this.productAllChuKu[this.dataGridChuKu.SelectedIndex].DanJia = strDouble;
                            editQian = strDouble;
                        }
                        else
                        {
                            // "12." is parsed as "12" and stored as "12.00". The box is then
                            // rewritten and the decimal digits selected (start 3, length 2), so
                            // the next digits overwrite the zeros. Setting Text raises this
                            // handler again with "12.00", which takes the branch above.
                            string strDouble = float.Parse(textboxText.Substring(0, textboxText.Length - 1)).ToString("F" + MainClass.jiaGeWeiShu);
                            this.productAllChuKu[this.dataGridChuKu.SelectedIndex].DanJia = strDouble;
                            // With jiaGeWeiShu "0" the "F0" string has no ".", so the box keeps
                            // "12." and editQian is not updated.
                            int index = strDouble.IndexOf(".", 0);
                            if (index != -1)
                            {
                                ((System.Windows.Controls.TextBox)sender).Text = strDouble;
                                ((System.Windows.Controls.TextBox)sender).Select(index + 1, int.Parse(MainClass.jiaGeWeiShu));
                                editQian = strDouble;
                            }
                        }
                    }
                    // The recalculation parses the row's ShuiLv, ZheKouLv, ShuLiang and
                    // QiTaFeiYong as floats. A value that does not parse ends in the catch below
                    // after DanJia has already been written.
                    upJiSuanChuKu(2, this.dataGridChuKu.SelectedIndex, this.productAllChuKu[this.dataGridChuKu.SelectedIndex].DanJia);
                }
                else
                {
                    // On a mismatch the previous valid value is put back. Assigning Text raises
                    // this handler again with editQian, which passes the pattern, and the whole
                    // restored text is selected so the next keystroke replaces it.
                    System.Windows.MessageBox.Show("输入格式不符合价格类格式"
                    + "\n大于等于0的整数或小数" + "\n小数位数:" + MainClass.jiaGeWeiShu + "位");
                    ((System.Windows.Controls.TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((System.Windows.Controls.TextBox)sender).Select(0, editQian.Length);
                    }

                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// datagrid的折扣率
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZheKouChuKuChanged(object sender, TextChangedEventArgs e)
        {
            // Discount is a whole percentage from 0 to 100. It is stored in ZheKouLv and then
            // recalculated with code 3.
            string textBoxText = ((System.Windows.Controls.TextBox)sender).Text.Trim();
            // There is no return here, so the empty text then fails the pattern below. The message
            // box shows and the box is reset to editQian, which is now "100".
            if (textBoxText.Equals(""))
            {
                this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ZheKouLv = "100";
                editQian = "100";
                ((System.Windows.Controls.TextBox)sender).Select(0, 3);
            }

            try
            {
                // Only one to three digits are allowed, with no sign or decimal point, so "150"
                // gets through to the clamp while "9.5" and "-5" do not.
                Regex reg1 = new Regex(@"^\d{1,3}$");
                if (reg1.IsMatch(textBoxText))
                {
                    // Values above 100 are clamped. For example "150" becomes "100", which
                    // upJiSuanChuKu turns into a factor of 1.0, meaning no discount.
                    if (int.Parse(textBoxText) > 100)
                    {
                        this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ZheKouLv = "100";
                        editQian = "100";
                        ((System.Windows.Controls.TextBox)sender).Text = "100";
                        ((System.Windows.Controls.TextBox)sender).Select(0, textBoxText.Length);
                    }
                    else
                    {
                        this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ZheKouLv = textBoxText;
                        editQian = textBoxText;
                    }
                    // The row keeps DanJia and ShuiLv; case 3 recomputes HanShuiJia, ShuiE and
                    // ZongJinE from the new discount.
                    upJiSuanChuKu(3, this.dataGridChuKu.SelectedIndex, this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ZheKouLv);
                }
                else
                {
                    // For a rejected value the previous one is restored, and the caret goes to the
                    // end instead of the text being selected.
                    System.Windows.MessageBox.Show("折扣率格式:0-100的整数");
                    ((System.Windows.Controls.TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((System.Windows.Controls.TextBox)sender).SelectionStart = editQian.Length;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// datagrid的税率
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShuiLvChuKuChanged(object sender, TextChangedEventArgs e)
        {
            // Tax rate is a whole percentage. It is stored in ShuiLv and recalculated with code 4,
            // and an empty box returns without change.
            string textBoxText = ((System.Windows.Controls.TextBox)sender).Text.Trim();
            if (textBoxText.Equals(""))
            {
                return;
            }
            try
            {
                Regex reg1 = new Regex(@"^\d{1,3}$");
                if (reg1.IsMatch(textBoxText))
                {
                    // Anything from 100 up is stored as "100", so "250" becomes a tax factor of
                    // 1.0 in upJiSuanChuKu.
                    if (int.Parse(textBoxText) >= 100)
                    {
                        this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ShuiLv = "100";
                        editQian = "100";
                        ((System.Windows.Controls.TextBox)sender).Text = "100";
                        ((System.Windows.Controls.TextBox)sender).Select(0, textBoxText.Length);
                        
                    }
                    else
                    {
                        this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ShuiLv = textBoxText;
                        editQian = textBoxText;
                    }
                    // For example "13" becomes a factor of 0.13 in case 4, which changes
                    // HanShuiJia, ShuiE and ZongJinE.
                    upJiSuanChuKu(4, this.dataGridChuKu.SelectedIndex, this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ShuiLv);
                }
                else
                {
                    // Same restore-on-bad-input path as the discount handler, with the caret at
                    // the end of the restored text.
                    System.Windows.MessageBox.Show("税率格式:0-100的整数");
                    ((System.Windows.Controls.TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((System.Windows.Controls.TextBox)sender).SelectionStart = editQian.Length;
                    }

                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// datagrid的含税价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HanShuiJiaChuKuChanged(object sender, TextChangedEventArgs e)
        {
            // Tax-included unit price uses the same price pattern and rounding as
            // DanJiaChuKuChanged. The difference is that code 5 derives DanJia back from it.
            string textBoxText = ((System.Windows.Controls.TextBox)sender).Text.Trim();
            if (textBoxText.Equals(""))
            {
                return;
            }
            try
            {
                // The allowed decimal count comes from MainClass.jiaGeWeiShu, the same as for the
                // unit price.
                Regex reg1 = new Regex(@"^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");
                if (reg1.IsMatch(textBoxText))
                {
                    if (textBoxText.Equals("0"))
                    {
                        this.productAllChuKu[this.dataGridChuKu.SelectedIndex].HanShuiJia = "0";
                        editQian = "0";
                    }
                    else
                    {
                        // A trailing "." triggers the same rewrite-and-select step as in
                        // DanJiaChuKuChanged, and the rewrite raises this handler once more.
                        if (!textBoxText.Substring(textBoxText.Length - 1, 1).Equals("."))
                        {
                            string strDouble = float.Parse(textBoxText).ToString("F" + MainClass.jiaGeWeiShu);
                            this.productAllChuKu[this.dataGridChuKu.SelectedIndex].HanShuiJia = strDouble;
                            editQian = strDouble;
                        }
                        else
                        {
                            string strDouble = float.Parse(textBoxText.Substring(0, textBoxText.Length - 1)).ToString("F" + MainClass.jiaGeWeiShu);
                            this.productAllChuKu[this.dataGridChuKu.SelectedIndex].HanShuiJia = strDouble;
                            int index = strDouble.IndexOf(".", 0);
                            if (index != -1)
                            {
                                ((System.Windows.Controls.TextBox)sender).Text = strDouble;
                                ((System.Windows.Controls.TextBox)sender).Select(index + 1, int.Parse(MainClass.jiaGeWeiShu));
                                editQian = strDouble;
                            }
                        }
                    }
                    // Case 5 overwrites the row's DanJia with HanShuiJia / (1 + tax rate), so
                    // editing this cell changes the unit price shown after rebinding.
                    upJiSuanChuKu(5, this.dataGridChuKu.SelectedIndex, this.productAllChuKu[this.dataGridChuKu.SelectedIndex].HanShuiJia);
                }
                else
                {
                    System.Windows.MessageBox.Show("输入格式不符合价格类格式"
                    + "\n大于等于0的整数或小数" + "\n小数位数:" + MainClass.jiaGeWeiShu + "位");
                    ((System.Windows.Controls.TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((System.Windows.Controls.TextBox)sender).Select(0, editQian.Length);
                    }

                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// datagrid的其他费用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QitaChuKuChanged(object sender, TextChangedEventArgs e)
        {
            // Other cost follows the same price rules. Code 6 only changes the line total, adding
            // this amount on top of the goods and tax amounts.
            string textBoxText = ((System.Windows.Controls.TextBox)sender).Text.Trim();
            if (textBoxText.Equals(""))
            {
                return;
            }
            try
            {
                // Same pattern as the other price fields, for example "5", "5." or "5.25" with two
                // decimals.
                Regex reg1 = new Regex(@"^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");
                if (reg1.IsMatch(textBoxText))
                {
                    if (textBoxText.Equals("0"))
                    {
                        this.productAllChuKu[this.dataGridChuKu.SelectedIndex].QiTaFeiYong = "0";
                        editQian = "0";
                    }
                    else
                    {
                        if (!textBoxText.Substring(textBoxText.Length - 1, 1).Equals("."))
                        {
                            string strDouble = float.Parse(textBoxText).ToString("F" + MainClass.jiaGeWeiShu);
                            this.productAllChuKu[this.dataGridChuKu.SelectedIndex].QiTaFeiYong = strDouble;
                            editQian = strDouble;
                        }
                        else
                        {
                            string strDouble = float.Parse(textBoxText.Substring(0, textBoxText.Length - 1)).ToString("F" + MainClass.jiaGeWeiShu);
                            this.productAllChuKu[this.dataGridChuKu.SelectedIndex].QiTaFeiYong = strDouble;
                            int index = strDouble.IndexOf(".", 0);
                            if (index != -1)
                            {
                                ((System.Windows.Controls.TextBox)sender).Text = strDouble;
                                ((System.Windows.Controls.TextBox)sender).Select(index + 1, int.Parse(MainClass.jiaGeWeiShu));
                                editQian = strDouble;
                            }
                        }
                    }
                    // Case 6 leaves DanJia, HanShuiJia and ShuiE as they are and recomputes only
                    // ZongJinE.
                    upJiSuanChuKu(6, this.dataGridChuKu.SelectedIndex, this.productAllChuKu[this.dataGridChuKu.SelectedIndex].QiTaFeiYong);
                }
                else
                {
                    System.Windows.MessageBox.Show("输入格式不符合价格类格式"
                    + "\n大于等于0的整数或小数" + "\n小数位数:" + MainClass.jiaGeWeiShu + "位");
                    ((System.Windows.Controls.TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((System.Windows.Controls.TextBox)sender).Select(0, editQian.Length);
                    }

                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// datagrid的总金额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZongJinEChuKuChanged(object sender, TextChangedEventArgs e)
        {
            // Line total is checked and rounded like the other price fields but, unlike them, is
            // not followed by a recalculation.
            string textBoxText = ((System.Windows.Controls.TextBox)sender).Text.Trim();
            if (textBoxText.Equals(""))
            {
                return;
            }
            try
            {
                Regex reg1 = new Regex(@"^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\.[0-9]{0," + MainClass.jiaGeWeiShu + "})?$");
                // The typed total is not checked against price, quantity or tax. Any later edit
                // that calls upJiSuanChuKu overwrites ZongJinE with a computed value.
                if (reg1.IsMatch(textBoxText))
                {
                    if (textBoxText.Equals("0"))
                    {
                        this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ZongJinE = "0";
                        editQian = "0";
                    }
                    else
                    {
                        if (!textBoxText.Substring(textBoxText.Length - 1, 1).Equals("."))
                        {
                            // The value stored here only feeds the sum that
                            // DataGridChuKu_CellEditEnding writes to txtCKHJJE.
                            string strDouble = float.Parse(textBoxText).ToString("F" + MainClass.jiaGeWeiShu);
                            this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ZongJinE = strDouble;
                            editQian = strDouble;
                        }
                        else
                        {
                            string strDouble = float.Parse(textBoxText.Substring(0, textBoxText.Length - 1)).ToString("F" + MainClass.jiaGeWeiShu);
                            this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ZongJinE = strDouble;
                            int index = strDouble.IndexOf(".", 0);
                            if (index != -1)
                            {
                                ((System.Windows.Controls.TextBox)sender).Text = strDouble;
                                ((System.Windows.Controls.TextBox)sender).Select(index + 1, int.Parse(MainClass.jiaGeWeiShu));
                                editQian = strDouble;
                            }
                        }
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("输入格式不符合价格类格式"
                    + "\n大于等于0的整数或小数" + "\n小数位数:" + MainClass.jiaGeWeiShu + "位");
                    ((System.Windows.Controls.TextBox)sender).Text = editQian;
                    if (!editQian.Equals(""))
                    {
                        ((System.Windows.Controls.TextBox)sender).Select(0, editQian.Length);
                    }

                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// datagrid的备注
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeiZhuChuKuChanged(object sender, TextChangedEventArgs e)
        {
            // The empty check returns early, so clearing the remark box leaves the row's earlier
            // BeiZhu text instead of blanking it.
            string textBoxText = ((System.Windows.Controls.TextBox)sender).Text.Trim();
            if (textBoxText.Equals(""))
            {
                return;
            }
            try
            {
                // The remark is stored trimmed, with no length or format check.
                this.productAllChuKu[this.dataGridChuKu.SelectedIndex].BeiZhu = textBoxText;
            }
            catch
            {

            }
        }

        /// <summary>
        /// 计算函数
        /// </summary>
        /// <param name="jutixiang">具体项</param>
        /// <param name="i">行序号</param>
        /// <param name="zhi">字符串值</param>
        public void upJiSuanChuKu(int jutixiang, int i, string zhi)
        {
            // Recalculates row i after one field has changed, with zhi as the new value of that
            // field. The codes are 1 quantity, 2 unit price, 3 discount, 4 tax rate, 5
            // tax-included price and 6 other cost; any other code changes nothing. Rates are
            // percentages scaled by 0.01, and results are written back as "N" format strings.
            switch (jutixiang)
            {
                #region --折扣--
                case 3:
                    /*
                    折扣变化->含税价->税额->总金额->...循环次序
                    */
                    {
                        // With jiaGeWeiShu "2" this is "{0:N2}", which gives two decimals and may
                        // add group separators for large amounts.
                        string strDouble = "{0:N" + MainClass.jiaGeWeiShu + "}";
                        float danJia = float.Parse(this.productAllChuKu[i].DanJia);
                        // For example, a discount of "80" becomes a factor of 0.8.
                        float zheKou = float.Parse(zhi) * 0.01f;
                        float shuiLv = float.Parse(this.productAllChuKu[i].ShuiLv) * 0.01f;
                        float shuL = float.Parse(this.productAllChuKu[i].ShuLiang);
                        // The tax-included price is not discounted: DanJia 10 with a 13% tax rate
                        // gives 11.30 whatever the discount.
                        this.productAllChuKu[i].HanShuiJia = string.Format(strDouble, danJia * (shuiLv + 1));
                        // The tax amount is discounted. With discount 0.8, tax 0.13, price 10 and
                        // quantity 3 it is 3.12.
                        float shuiE = zheKou * shuiLv * danJia * shuL;
                        this.productAllChuKu[i].ShuiE = string.Format(strDouble, shuiE);
                        float qiTa = float.Parse(this.productAllChuKu[i].QiTaFeiYong);
                        // The total adds the discounted goods amount, the stored (rounded) ShuiE
                        // string and other cost. In the example, 0.8*10*3 + 3.12 + 0 gives 27.12.
                        float zongJinE = zheKou * float.Parse(this.productAllChuKu[i].DanJia) * shuL + float.Parse(this.productAllChuKu[i].ShuiE) + qiTa;
                        this.productAllChuKu[i].ZongJinE = string.Format(strDouble, zongJinE);
                        break;
                    }
                #endregion
                #region --其他费用--
                case 6:
                    {
                        /**
                        折扣固定->其他费用变化->总金额
                        */
                        var qiTa = float.Parse(zhi);
                        string strDouble = "{0:N" + MainClass.jiaGeWeiShu + "}";
                        float shuL = float.Parse(this.productAllChuKu[i].ShuLiang);

                        // For example, discount 100, price 10, quantity 3, ShuiE 3.90 and other
                        // cost 5 give 30 + 3.90 + 5 = 38.90.
                        float zongJinE = float.Parse(this.productAllChuKu[i].ZheKouLv) * 0.01f * float.Parse(this.productAllChuKu[i].DanJia) * shuL + float.Parse(this.productAllChuKu[i].ShuiE) + qiTa;
                        this.productAllChuKu[i].ZongJinE = string.Format(strDouble, zongJinE);
                        break;
                    }
                #endregion
                #region --单价--
                case 2:
                    {
                        /*
                        折扣固定->单价变化->税额->含税价->总金额->...循环次序
                        */
                        string strDouble = "{0:N" + MainClass.jiaGeWeiShu + "}";
                        // The new unit price comes from zhi, while the total below reads DanJia
                        // from the row. These are the same value because DanJiaChuKuChanged stores
                        // DanJia before calling this.
                        float danJia = float.Parse(zhi);
                        float zheKou = float.Parse(this.productAllChuKu[i].ZheKouLv) * 0.01f;
                        float shuiLv = float.Parse(this.productAllChuKu[i].ShuiLv) * 0.01f;
                        float shuL = float.Parse(this.productAllChuKu[i].ShuLiang);
                        this.productAllChuKu[i].HanShuiJia = string.Format(strDouble, danJia * (shuiLv + 1));
                        // For example, with price 10, tax 13%, discount 100 and quantity 3,
                        // HanShuiJia becomes 11.30 and ShuiE becomes 3.90.
                        float shuiE = zheKou * shuiLv * danJia * shuL;
                        this.productAllChuKu[i].ShuiE = string.Format(strDouble, shuiE);
                        var qiTa = float.Parse(this.productAllChuKu[i].QiTaFeiYong);
                        // Continuing the example with other cost 5, the total is 1*10*3 + 3.90 + 5
                        // = 38.90.
                        float zongJinE = zheKou * float.Parse(this.productAllChuKu[i].DanJia) * shuL + float.Parse(this.productAllChuKu[i].ShuiE) + qiTa;
                        this.productAllChuKu[i].ZongJinE = string.Format(strDouble, zongJinE);
                        break;
                    }
                #endregion
                #region --数量--
                case 1:
                    {
                        string strDouble = "{0:N" + MainClass.jiaGeWeiShu + "}";
                        // Quantity comes only from zhi and is not written to ShuLiang here, so the
                        // caller must store it in the row as well.
                        float shuL = float.Parse(zhi);
                        float zheKou = float.Parse(this.productAllChuKu[i].ZheKouLv) * 0.01f;
                        float shuiLv = float.Parse(this.productAllChuKu[i].ShuiLv) * 0.01f;
                        float danJia = float.Parse(this.productAllChuKu[i].DanJia);
                        this.productAllChuKu[i].HanShuiJia = string.Format(strDouble, (1 + shuiLv) * danJia);
                        // This uses the same formulas as case 2, with quantity as the changed
                        // input.
                        float shuiE = zheKou * shuiLv * danJia * shuL;
                        this.productAllChuKu[i].ShuiE = string.Format(strDouble, shuiE);
                        var qiTa = float.Parse(this.productAllChuKu[i].QiTaFeiYong);
                        float zongJinE = zheKou * float.Parse(this.productAllChuKu[i].DanJia) * shuL + float.Parse(this.productAllChuKu[i].ShuiE) + qiTa;
                        this.productAllChuKu[i].ZongJinE = string.Format(strDouble, zongJinE);
                        break;
                    }
                #endregion
                #region --税率--
                case 4:
                    {
                        /*
                        折扣固定->税率变化->含税价->税额->总金额->...循环次序
                        */
                        string strDouble = "{0:N" + MainClass.jiaGeWeiShu + "}";
                        float danJia = float.Parse(this.productAllChuKu[i].DanJia);
                        float zheKou = float.Parse(this.productAllChuKu[i].ZheKouLv) * 0.01f;
                        // The new tax rate comes from zhi. The handler has already stored it in
                        // ShuiLv, and this case reads it only from the argument.
                        float shuiLv = float.Parse(zhi) * 0.01f;
                        float shuL = float.Parse(this.productAllChuKu[i].ShuLiang);
                        // For example, changing the tax rate to 6% with price 10 gives HanShuiJia
                        // 10.60, and ShuiE and ZongJinE follow with the new rate.
                        this.productAllChuKu[i].HanShuiJia = string.Format(strDouble, danJia * (shuiLv + 1));
                        float shuiE = zheKou * shuiLv * danJia * shuL;
                        this.productAllChuKu[i].ShuiE = string.Format(strDouble, shuiE);
                        var qiTa = float.Parse(this.productAllChuKu[i].QiTaFeiYong);
                        float zongJinE = zheKou * float.Parse(this.productAllChuKu[i].DanJia) * shuL + float.Parse(this.productAllChuKu[i].ShuiE) + qiTa;
                        this.productAllChuKu[i].ZongJinE = string.Format(strDouble, zongJinE);
                        break;
                    }
                #endregion
                #region --含税价--
                case 5:
                    {
                        /*
                        折扣固定->含税价变化->单价->税额->总金额->...循环次序
                        */
                        string strDouble = "{0:N" + MainClass.jiaGeWeiShu + "}";
                        // This works backward from the tax-included price to the unit price before
                        // the amounts are calculated.
                        float hanShuiJia = float.Parse(zhi);
                        float zheKou = float.Parse(this.productAllChuKu[i].ZheKouLv) * 0.01f;
                        float shuiLv = float.Parse(this.productAllChuKu[i].ShuiLv) * 0.01f;
                        // For example, HanShuiJia 113 at a 13% tax rate gives DanJia 100.00, which
                        // then overwrites the row's DanJia.
                        float danJia = hanShuiJia / (1 + shuiLv);
                        this.productAllChuKu[i].DanJia = string.Format(strDouble, danJia);
                        float shuL = float.Parse(this.productAllChuKu[i].ShuLiang);
                        // With discount 90 and quantity 2, ShuiE is 100*0.9*0.13*2 = 23.40.
                        float shuiE = danJia * zheKou * shuiLv * shuL;
                        this.productAllChuKu[i].ShuiE = string.Format(strDouble, shuiE);
                        var qiTa = float.Parse(this.productAllChuKu[i].QiTaFeiYong);
                        // The total reads back the DanJia just written, so it uses the rounded
                        // price. Here it is 0.9*100*2 + 23.40 + 0 = 203.40.
                        float zongJinE = zheKou * float.Parse(this.productAllChuKu[i].DanJia) * shuL + float.Parse(this.productAllChuKu[i].ShuiE) + qiTa;
                        this.productAllChuKu[i].ZongJinE = string.Format(strDouble, zongJinE);
                        break;
                    }
                    #endregion
            }
        }
        /// <summary>
        /// 开始编辑的时候将原始值赋值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridChuKu_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Before any keystroke, editQian is set to the text the cell shows. That is the value
            // the handlers restore if the first thing typed is rejected.
            editQian = (e.Column.GetCellContent(e.Row) as System.Windows.Controls.TextBlock).Text;
        }
        /// <summary>
        /// 节点更改结束事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridChuKu_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            //--刷新dataGridChuKu--
            dataGridChuKu.ItemsSource = null;
            // Setting ItemsSource to null and then back makes the grid read every row again, so
            // fields changed by upJiSuanChuKu (HanShuiJia, ShuiE, ZongJinE, DanJia) show up.
            dataGridChuKu.ItemsSource = productAllChuKu;

            //--计算总金额--
            double zongJinE = 0;
            // The document total is the sum of every row's ZongJinE string parsed as float. An
            // empty list gives 0, which shows as "0.00" with two decimals.
            for (int i = 0; i < this.productAllChuKu.Count; i++)
            {
                zongJinE += float.Parse(this.productAllChuKu[i].ZongJinE);
            }
            string strDouble = "{0:N" + MainClass.jiaGeWeiShu + "}";
            // This uses the N format, so large totals may show group separators, unlike the F
            // format used after a row is deleted.
            this.txtCKHJJE.Text = string.Format(strDouble, zongJinE);
        }
        #endregion
        /// <summary>
        /// 按钮选择客户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnKHDH_Click(object sender, RoutedEventArgs e)
        {
            // The customer dialog returns its choice through static MainClass fields instead of
            // properties on the dialog.
            KeHuGuanLi newKeHu = new KeHuGuanLi();
            bool? results = newKeHu.ShowDialog();
            if (results == true)
            {
                // The values are copied only when the dialog returns true, so cancelling keeps the
                // customer fields that were there before.
                this.txtCKKHM.Text = MainClass.keHuMingCheng;
                this.txtCKDH.Text = MainClass.keHuDianHua;
                // The static fields are cleared after use, so an earlier choice cannot leak into a
                // later dialog.
                MainClass.keHuMingCheng = "";
                MainClass.keHuDianHua = "";
            }
        }
        /// <summary>
        /// 按钮出库付款方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCKZFFS_Click(object sender, RoutedEventArgs e)
        {
            // Payment method is passed back through MainClass.zhiFuFangShi in the same way as the
            // customer dialog.
            ZhiFuFangShi zhiFu = new ZhiFuFangShi();
            bool? results = zhiFu.ShowDialog();
            if (results == true)
            {
                this.txtCKZFFS.Text = MainClass.zhiFuFangShi;
                MainClass.zhiFuFangShi = "";
            }
            else
            {
                // Unlike the customer dialog, cancelling here clears the payment field, and the
                // static value is reset in both branches.
                this.txtCKZFFS.Text = "";
                MainClass.zhiFuFangShi = "";
            }
        }
        /// <summary>
        /// 日期事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Datepicker_CalendarOpened(object sender, RoutedEventArgs e)
        {
            // Each time the calendar opens, the text is replaced with the current date and time,
            // which overwrites any date picked before.
            datepicker.Text = DateTime.Now.ToString();
        }
        /// <summary>
        /// 日期事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatepickerCK_CalendarOpened(object sender, RoutedEventArgs e)
        {
            // Same as for datepicker, but for the outbound date picker.
            datepickerCK.Text = DateTime.Now.ToString();
        }
        /// <summary>
        /// 检查账单编号是否已存在
        /// </summary>
        public bool readZhangDanHaoChuKu(string zhangdanbianhao)
        {
            // Returns true only when a row in the outbound table has danjubianhao equal to the
            // argument. Any exception, including a null argument or a failed connection, returns
            // false, the same as "not found".
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // The table name comes from MainClass.softChuKuTable, and every row is read
                    // and compared in memory, so the work grows with the size of the table.
                    string sqlstr = "SELECT * FROM " + MainClass.softChuKuTable + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sqlstr, conn))
                        {
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                // The scan stops at the first match. Because each line of a
                                // document is its own row, one number can appear many times.
                                while (dr.Read())
                                {
                                    //存储的编号如果存在就返回真
                                    if (zhangdanbianhao.Equals(dr["danjubianhao"].ToString()))
                                    {
                                        return true;
                                    }

                                }
                            }
                        }
                        return false;
                    }
                    catch
                    {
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
        /// 出库．新建按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ckxzckd_Click(object sender, RoutedEventArgs e)
        {
            // When MainClass.jieZhuanFou is set, the message "此账套已结转" is shown and nothing is
            // reset.
            if (MainClass.jieZhuanFou)
            {
                System.Windows.MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            // Switches to the third tab (index 2), which holds dataGridChuKu, so the reset is
            // visible.
            if (tabControl.SelectedIndex != 2)
            {
                tabControl.SelectedIndex = 2;
            }
            // Confirmation is asked only when the grid has rows, and Cancel leaves the current
            // document untouched.
            if (dataGridChuKu.Items.Count > 0)
            {
                var result = System.Windows.Forms.MessageBox.Show("确定不保留明细记录？", "温馨提示", System.Windows.Forms.MessageBoxButtons.OKCancel);
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
            }
            // Both the line items and the chuKuCangKu collection are cleared, so earlier warehouse
            // entries do not carry over into the new document.
            productAllChuKu.Clear();
            chuKuCangKu.Clear();
            dataGridChuKu.ItemsSource = null;

            this.txtCKKHM.Text = "";
            this.txtCKDH.Text = "";
            // The header date is set to the current time as "yyyy/MM/dd HH:mm", and the handler
            // field is set to the logged-in user's name.
            this.txtCKRiQi.Text = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            this.txtCKJSR.Text = MainClass.dengLu.UserName;
            this.txtCKCK.Text = "";
            this.txtCKHJJE.Text = "";
            this.txtCKZFFS.Text = "";
            this.txtCKBZ.Text = "";
            // Called after the header fields are cleared, so a value it writes into them is not
            // wiped by the lines above.
            readZhangDanBianHaoChuKu();
            // The document group, the grid and the row buttons are enabled here, so a document can
            // be edited only after this reset.
            this.groupBoxChuKuDan.IsEnabled = true;
            this.dataGridChuKu.IsEnabled = true;
            this.btnCAddMingXi.IsEnabled = true;
            this.btnCShanChuMingXi.IsEnabled = true;
            this.btnCQingKongMingXi.IsEnabled = true;
            this.btnCChaXunKuCun.IsEnabled = true;
            this.btnCChaXunShangPinXiangQing.IsEnabled = true;

            // Both labels are hidden because a new document has not been printed or reviewed yet.
            this.rukudayinfouCK.Visibility = Visibility.Hidden;
            this.labshenheCK.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 删除明细记录按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCShanChuMingXi_Click(object sender, RoutedEventArgs e)
        {
            // Both guards show the same message; the second covers a grid that has rows but no
            // selection.
            if (this.dataGridChuKu.Items.Count == 0)
            {
                System.Windows.MessageBox.Show("当前没有选中记录，无法进行删除操作");
                return;
            }
            if (this.dataGridChuKu.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("当前没有选中记录，无法进行删除操作");
                return;
            }
            // After a row is removed, the rest are renumbered from 1. For example, deleting row 2
            // of 3 makes the old row 3 XuHao "2".
            productAllChuKu.RemoveAt(this.dataGridChuKu.SelectedIndex);
            for (int i = 0; i < productAllChuKu.Count; i++)
            {
                productAllChuKu[i].XuHao = (i + 1).ToString();
            }
            // The grid is rebound so it shows the renumbered rows.
            this.dataGridChuKu.ItemsSource = null;
            this.dataGridChuKu.ItemsSource = productAllChuKu;
            float zongJinE = 0;
            for (int i = 0; i < productAllChuKu.Count; i++)
            {
                zongJinE += float.Parse(this.productAllChuKu[i].ZongJinE);
            }
            // Here the total uses the F format, which has no group separators, while
            // DataGridChuKu_CellEditEnding uses N for the same box.
            this.txtCKHJJE.Text = zongJinE.ToString("F" + MainClass.jiaGeWeiShu);
        }


        /// <summary>
        /// 清空明细记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCQingKongMingXi_Click(object sender, RoutedEventArgs e)
        {
            // Clears all rows with no confirmation, and also empties the warehouse list and its
            // text box, though not the other header fields.
            productAllChuKu.Clear();
            this.dataGridChuKu.ItemsSource = null;
            this.txtCKHJJE.Text = "";
            chuKuCangKu.Clear();
            this.txtCKCK.Text = "";
        }
        /// <summary>
        /// 查询库存数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCChaXunKuCun_Click(object sender, RoutedEventArgs e)
        {
            // A query needs a selected row. Both guards stop before chaxunkucun is called.
            if (this.dataGridChuKu.Items.Count == 0)
            {
                System.Windows.MessageBox.Show("当前没有选中记录，无法进行查询操作");
                return;
            }
            if (this.dataGridChuKu.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("当前没有选中记录，无法进行查询操作");
                return;
            }
            // Stock is looked up by product name and specification of the selected row, and the
            // count is shown in a message box.
            string shangpinmingcheng = this.productAllChuKu[this.dataGridChuKu.SelectedIndex].ShangPinMingCheng;
            string guige = this.productAllChuKu[this.dataGridChuKu.SelectedIndex].GuiGe;
            float zongkucun = chaxunkucun(shangpinmingcheng,guige);
            System.Windows.MessageBox.Show("商品名:" + shangpinmingcheng + "\n规格:" + guige + "\n总库存数:" + zongkucun.ToString());

        }
        /// <summary>
        /// 出库．新建
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ckspck_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as Ckxzckd_Click.
            if (MainClass.jieZhuanFou)
            {
                System.Windows.MessageBox.Show("此账套已结转，不允许此操作");
                return;
            }
            if (tabControl.SelectedIndex != 2)
            {
                tabControl.SelectedIndex = 2;
            }
            if (dataGridChuKu.Items.Count > 0)
            {
                var result = System.Windows.Forms.MessageBox.Show("确定不保留明细记录？", "温馨提示", System.Windows.Forms.MessageBoxButtons.OKCancel);
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
            }
            // The clearing, header reset and enabling steps repeat those in Ckxzckd_Click one for
            // one, so a change to one handler should be made in the other too.
            productAllChuKu.Clear();
            chuKuCangKu.Clear();
            dataGridChuKu.ItemsSource = null;

            this.txtCKKHM.Text = "";
            this.txtCKDH.Text = "";
            this.txtCKRiQi.Text = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            this.txtCKJSR.Text = MainClass.dengLu.UserName;
            this.txtCKCK.Text = "";
            this.txtCKHJJE.Text = "";
            this.txtCKZFFS.Text = "";
            this.txtCKBZ.Text = "";
            // As in Ckxzckd_Click, the new document number is read after the header fields are
            // cleared.
            readZhangDanBianHaoChuKu();
            this.groupBoxChuKuDan.IsEnabled = true;
            this.dataGridChuKu.IsEnabled = true;
            this.btnCAddMingXi.IsEnabled = true;
            this.btnCShanChuMingXi.IsEnabled = true;
            this.btnCQingKongMingXi.IsEnabled = true;
            this.btnCChaXunKuCun.IsEnabled = true;
            this.btnCChaXunShangPinXiangQing.IsEnabled = true;

            this.rukudayinfouCK.Visibility = Visibility.Hidden;
            this.labshenheCK.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 存储出库单
        /// </summary>
        /// <param name="product">出库单行</param>
        public bool upChuKuDan(ProductAllChuKu product)
        {
            try
            {
                // Writes one document line per call, so saving a document with n lines takes n
                // calls with the same header values.
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    //插入新数据
                    string sqlstr = "insert into " + MainClass.softChuKuTable + " (danjubianhao,kehumingcheng,kehudianhua,chukushijian,jingshouren,benciheji,zhifufangshi,danjubeizhu,bianhao,shangpinmingcheng,guige,shangpinleibie,danwei,shuliang,danjia,shuilv,hanshuijia,shuie,zongjine,chukudanjia,beizhu,danjuxuhao,cangkumingcheng,dayinfou,xingzhi,tiaoxingma,shenhe,xiangxibeizhu,laizidanju,laizidanjuxuhao) values (@danjubianhao,@kehumingcheng,@kehudianhua,@chukushijian,@jingshouren,@benciheji,@zhifufangshi,@danjubeizhu,@bianhao,@shangpinmingcheng,@guige,@shangpinleibie,@danwei,@shuliang,@danjia,@shuilv,@hanshuijia,@shuie,@zongjine,@chukudanjia,@beizhu,@danjuxuhao,@cangkumingcheng,@dayinfou,@xingzhi,@tiaoxingma,@shenhe,@xiangxibeizhu,@laizidanju,@laizidanjuxuhao);";
                    using (NpgsqlCommand cmd = new NpgsqlCommand(sqlstr, conn))
                    {
                        cmd.Parameters.AddWithValue("@danjubianhao", product.DanJuBianHao);//DanJuBianHao
                        cmd.Parameters.AddWithValue("@kehumingcheng", product.KeHuMingCheng);//KeHuMingCheng
                        cmd.Parameters.AddWithValue("@kehudianhua", product.KeHuDianHua);//KeHuDianHua
                        cmd.Parameters.AddWithValue("@chukushijian", product.ChuKuShiJian);//ChuKuShiJian
                        cmd.Parameters.AddWithValue("@jingshouren", product.JingShouRen);//JingShouRen
                        cmd.Parameters.AddWithValue("@benciheji", product.BenCiHeJi);//BenCiHeJi
                        cmd.Parameters.AddWithValue("@zhifufangshi", product.ZhiFuFangShi);//ZhiFuFangShi
                        cmd.Parameters.AddWithValue("@danjubeizhu", product.DanJuBeiZhu);//DanJuBeiZhu
                        cmd.Parameters.AddWithValue("@bianhao", product.BianHao);//BianHao
                        cmd.Parameters.AddWithValue("@shangpinmingcheng", product.ShangPinMingCheng);//ShangPinMingCheng
                        cmd.Parameters.AddWithValue("@guige", product.GuiGe);//GuiGe
                        cmd.Parameters.AddWithValue("@shangpinleibie", product.ShangPinLeiBie);//ShangPinLeiBie
                        cmd.Parameters.AddWithValue("@danwei", product.DanWei);//DanWei
                        cmd.Parameters.AddWithValue("@shuliang", product.ShuLiang);//ShuLiang
                        cmd.Parameters.AddWithValue("@danjia", product.DanJia);//DanJia
                        cmd.Parameters.AddWithValue("@shuilv", product.ShuiLv);//ShuiLv
                        cmd.Parameters.AddWithValue("@hanshuijia", product.HanShuiJia);//HanShuiJia
                        cmd.Parameters.AddWithValue("@shuie", product.ShuiE);//ShuiE
                        cmd.Parameters.AddWithValue("@zongjine", product.ZongJinE);//ZongJinE
                        cmd.Parameters.AddWithValue("@chukudanjia", product.ChuKuDanJia);//ChuKuDanJia
                        cmd.Parameters.AddWithValue("@beizhu", product.BeiZhu);//BeiZhu
                        cmd.Parameters.AddWithValue("@danjuxuhao", product.DanJuXuHao);//DanJuXuHao
                        cmd.Parameters.AddWithValue("@cangkumingcheng", product.CangKuMingCheng);//CangKuMingCheng
                        // Every new row starts as "未打印" with an empty xiangxibeizhu, whatever the
                        // product object holds.
                        cmd.Parameters.AddWithValue("@dayinfou", "未打印");//DaYinFou
                        cmd.Parameters.AddWithValue("@xingzhi", product.XingZhi);//XingZhi
                        cmd.Parameters.AddWithValue("@tiaoxingma", product.TiaoXingMa);//TiaoXingMa
                        cmd.Parameters.AddWithValue("@xiangxibeizhu", "");
                        cmd.Parameters.AddWithValue("@laizidanju", product.LaiZiDanJu);
                        cmd.Parameters.AddWithValue("@laizidanjuxuhao", product.LaiZiDanJuXuHao);
                        // The review flag is "1" only when the handler equals MainClass.softAdmin,
                        // otherwise "0". A null JingShouRen throws here and goes to the catch.
                        if (!product.JingShouRen.Equals(MainClass.softAdmin))
                        {
                            cmd.Parameters.AddWithValue("@shenhe", "0");
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@shenhe", "1");
                        }
                        // ExecuteReader runs the INSERT. The empty using block just disposes the
                        // reader, since an insert returns no rows.
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {

                        }
                    }
                    // True means the insert ran. Any exception, including a failed connection,
                    // shows the error text and returns false.
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 更新库存
        /// 函数说明 根据出库单，找到其对应入库单，用出库单去更新入库单
        /// </summary>
        /// <param name="danjubianhao">出库单编号</param>
        /// <param name="danjuxuhao">出库单行编号</param>
        /// <param name="shengyushuliang">从当前单据获得的剩余数量</param>
        public bool gengxinkucun(string danjubianhao,string danjuxuhao,string shengyushuliang,string xiangxibeizhu)
        {
            // This returns whether the update ran; an error is reported to the user in a message box.
            try
            {
                // Finds inbound-table rows by document number and line number together and sets
                // their stock count and detail note.
                using (NpgsqlConnection conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    // The table name comes from MainClass.softRuKuTable. Both key columns must
                    // match, so only the one inbound line is changed.
                    string sqlstr = "UPDATE " + MainClass.softRuKuTable + " set kucun=@kucun,xiangxibeizhu=@xiangxibeizhu where danjubianhao=@danjubianhao and danjuxuhao=@danjuxuhao;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(sqlstr, conn))
                        {
                            cmd.Parameters.AddWithValue("@danjubianhao", danjubianhao);
                            cmd.Parameters.AddWithValue("@kucun", shengyushuliang);
                            cmd.Parameters.AddWithValue("@xiangxibeizhu", xiangxibeizhu);
                            cmd.Parameters.AddWithValue("@danjuxuhao", danjuxuhao);
                            // The UPDATE runs through ExecuteReader, and the reader is disposed at
                            // once because it returns no rows.
                            using (NpgsqlDataReader dr = cmd.ExecuteReader())
                            {
                                ;
                            }
                        }
                        // This returns true even when no row matched, because an UPDATE that
                        // changes zero rows does not throw.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // The inner catch covers errors from the command itself, such as a missing
                        // column or a wrong value type.
                        System.Windows.MessageBox.Show("库存更新失败：" + ex.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers failures to build or open the connection, with the same
                // message prefix as the inner one.
                System.Windows.MessageBox.Show("库存更新失败：" + ex.Message);
                return false;
            }
        }
        #endregion
    }
}
