namespace MileZa
{
    /// <summary>
    /// 付款账户列表的一行
    /// </summary>
    class ZhangHuXinXi
    {
        public string XuHao { get; set; }
        public string ZhangHao { get; set; }
        public string BeiZhu { get; set; }
    }
}
