/*
 * Plain data holder with ten auto-implemented string properties and no validation, so every value
 * is stored and returned exactly as assigned.
 */
namespace MileZa
{
    class DengLu
    {
        public string XuHao { set; get; }
        public string UserName { set; get; }
        public string PassWord { set; get; }
        public string BuMen { set; get; }
        public string DengLuShiJian { set; get; }
        public string DengLuDiZhi { set; get; }
        public string DengLuMAC { set; get; }
        public string QiYong { set; get; }
        public string ShengRi { set; get; }
        public string BeiZhu { set; get; }
    }
}
