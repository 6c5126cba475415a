namespace MileZa
{
    /// <summary>
    /// 系统设置表的一行：小数位数和单据编号格式（前缀、中缀、后缀）
    /// </summary>
    public class SystemSet
    {
        public string ShuLiangXiaoShuWeiShu { get; set; }
        public string JiaGeXiaoShuWeiShu { get; set; }
        public string ZhangDanBianHaoGeShi { get; set; }
        public string QianZhui { get; set; }
        public string ZhongZhui { get; set; }
        public string HouZhui { get; set; }
    }
}
