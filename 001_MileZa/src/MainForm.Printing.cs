using System.Windows;

namespace MileZa
{
    public partial class MainForm
    {
        #region 打印
        //入库单 打印预览
        private void Rbdyyl_Click(object sender, RoutedEventArgs e)
        {
            dayinRuKu(true);
        }
        //入库单 打印
        private void Rbdy_Click(object sender, RoutedEventArgs e)
        {
            dayinRuKu(false);
        }
        //出库单 打印预览
        private void Ckdyyl_Click(object sender, RoutedEventArgs e)
        {
            dayinChuKu(true);
        }
        //出库单 打印
        private void Ckdy_Click(object sender, RoutedEventArgs e)
        {
            dayinChuKu(false);
        }
        /// <summary>
        /// 打印当前入库单：须已保存并已审核；明细按库中重新读取，打印完成后标记已打印
        /// </summary>
        public void dayinRuKu(bool yulan)
        {
            if (tabControl.SelectedIndex != 1)
            {
                tabControl.SelectedIndex = 1;
            }
            string danjubianhao = txtDanJuBianHao.Text;
            if (!readZhangDanHao(danjubianhao))
            {
                MessageBox.Show("单据未保存，不能打印");
                return;
            }
            if (!zhangDanHaoShenHe(danjubianhao))
            {
                MessageBox.Show("单据未审核，不能打印");
                return;
            }
            chaxunZhangDanHao(danjubianhao);
            DaYinBaoBiao.dayin(Report, typeof(ProductAll), DaYinBaoBiao.ruKuCanShu(txtRuKuRiQi.Text, danjubianhao, txtRKGYS.Text, txtRKLXR.Text, txtRKCK.Text, txtRKJSR.Text, txtRKYF.Text, txtRKZFFS.Text, txtRKFKZH.Text, txtRKBZ.Text),
                yulan, ReportList_FetchRecord, delegate { MainClass.gengxindayinfou(danjubianhao); chaxunZhangDanHao(danjubianhao); });
        }
        /// <summary>
        /// 打印当前出库单：须已保存；明细按库中重新读取，打印完成后标记已打印
        /// </summary>
        public void dayinChuKu(bool yulan)
        {
            if (tabControl.SelectedIndex != 2)
            {
                tabControl.SelectedIndex = 2;
            }
            string danjubianhao = txtDanJuBianHaoChuKu.Text;
            if (!readZhangDanHaoChuKu(danjubianhao))
            {
                MessageBox.Show("单据未保存，不能打印");
                return;
            }
            chaxunZhangDanHaoChuKu(danjubianhao);
            DaYinBaoBiao.dayin(Report, typeof(ProductAllChuKu), DaYinBaoBiao.chuKuCanShu(txtCKRiQi.Text, danjubianhao, txtCKKHM.Text, txtCKDH.Text, txtCKCK.Text, txtCKJSR.Text, txtCKHJJE.Text, txtCKZFFS.Text, txtCKBZ.Text),
                yulan, ReportList_FetchRecordChuKu, delegate { MainClass.gengxindayinfouChuKu(danjubianhao); chaxunZhangDanHaoChuKu(danjubianhao); });
        }
        #endregion
    }
}
