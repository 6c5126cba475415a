/*
 * Plain data holder with no logic. Apart from XuanZe, a bool, every property is a read/write
 * string, so quantity-, price- and rate-like fields accept any text and nothing here converts or
 * validates them. The properties fall into three blank-line-separated groups: one per document,
 * one per item line, and a final group that includes KuCun, DaYinFou, ID, ShenHe and
 * XiangXiBeiZhu.
 */
using Npgsql;
using System.Windows;
using System.Windows.Controls;


namespace MileZa
{
    public class ProductAll
    {
        public string IsCheck { get; set; }
        /// <summary>
        /// The only bool property. It is kept alongside the string IsCheck, and nothing in this
        /// class links the two.
        /// </summary>
        public bool XuanZe { get; set; }
        public string DanJuBianHao { get; set; }
        public string GongYingShang { get; set; }
        public string LianXiRen { get; set; }
        public string RuKuShiJian { get; set; }
        public string JingShouRen { get; set; }
        public string BenCiYingFu { get; set; }
        public string FuKuanZhangHu { get; set; }
        public string ZhiFuFangShi { get; set; }
        public string DanJuBeiZhu { get; set; }
        
        /// <summary>
        /// Per-line group. It has ZheKouLv and QiTaFeiYong, which ProductAllChuKu lacks.
        /// </summary>
        public string XuHao { get; set; }
        public string BianHao { get; set; }
        public string ShangPinMingCheng { get; set; }
        public string GuiGe { get; set; }
        public string ShangPinLeiBie { get; set; }
        public string XingZhi { get; set; }
        public string DanWei { get; set; }
        public string TiaoXingMa { get; set; }
        public string ShuLiang { get; set; }
        public string DanJia { get; set; }
        public string ZheKouLv { get; set; }
        public string ShuiLv { get; set; }
        public string HanShuiJia { get; set; }
        public string ShuiE { get; set; }
        public string ZongJinE { get; set; }
        public string QiTaFeiYong { get; set; }
        public string ChuKuDanJia { get; set; }
        public string BeiZhu { get; set; }
        public string DanJuXuHao { get; set; }
        public string CangKuMingCheng { get; set; }

        public string KuCun { get; set; }
        public string DaYinFou { get; set; }
        public string ID { get; set; }
        public string ShenHe { get; set; }
        public string XiangXiBeiZhu { get; set; }
    }
}
