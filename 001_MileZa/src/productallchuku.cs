/*
 * Plain data holder with the same shape as ProductAll, with no logic and every property a string
 * except the bool XuanZe. The document group has KeHuMingCheng, KeHuDianHua, ChuKuShiJian and
 * BenCiHeJi in place of GongYingShang, LianXiRen, RuKuShiJian, BenCiYingFu and FuKuanZhangHu. The
 * line group drops ZheKouLv and QiTaFeiYong.
 */
using Npgsql;
using System.Windows;
using System.Windows.Controls;


namespace MileZa
{
    public class ProductAllChuKu
    {
        public string IsCheck { get; set; }
        public bool XuanZe { get; set; }
        public string DanJuBianHao { get; set; }
        public string KeHuMingCheng { get; set; }
        public string KeHuDianHua { get; set; }
        public string ChuKuShiJian { get; set; }
        public string JingShouRen { get; set; }
        public string BenCiHeJi { get; set; }
        public string ZhiFuFangShi { get; set; }
        public string DanJuBeiZhu { get; set; }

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
        public string ShuiLv { get; set; }
        public string HanShuiJia { get; set; }
        public string ShuiE { get; set; }
        public string ZongJinE { get; set; }
        public string ChuKuDanJia { get; set; }
        public string BeiZhu { get; set; }
        public string DanJuXuHao { get; set; }
        public string CangKuMingCheng { get; set; }

        public string KuCun { get; set; }
        public string DaYinFou { get; set; }
        /// <summary>
        /// These two properties, LaiZiDanJu and LaiZiDanJuXuHao, have no counterpart in ProductAll.
        /// Like the rest, they are unchecked strings.
        /// </summary>
        public string LaiZiDanJu { get; set; }
        public string LaiZiDanJuXuHao { get; set; }
        public string ID { get; set; }
        public string ShenHe { get; set; }
        public string XiangXiBeiZhu { get; set; }
    }
}
