/*
 * Plain data holder for one product row, with no logic. All twelve properties are read/write
 * strings, including ID and IsCheck, so nothing here parses, checks or defaults a value, and each
 * starts as null.
 */
using Npgsql;
using System.Windows;
using System.Windows.Controls;


namespace MileZa
{
    public class Proudct
    {
        public string ID { get; set; }
        public string IsCheck { get; set; }
        public string XuHao { get; set; }
        public string BianHao { get; set; }
        public string ShangPinMing { get; set; }
        public string GuiGe { get; set; }
        public string ShangPinLeiBie { get; set; }
        public string DanWei { get; set; }
        public string BeiZhu { get; set; }
        public string ChuKuJia { get; set; }
        public string XingZhi { get; set; }
        public string TiaoXingMa { get; set; }
    }
}
