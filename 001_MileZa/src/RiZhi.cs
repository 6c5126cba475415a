/*
 * Declares seven string properties, from XuHao to ID, on the partial RiZhi class, with no logic of
 * their own.
 */
namespace MileZa
{
    partial class RiZhi
    {
        public string XuHao { get; set; }
        public string CaoZuoRen { get; set; }
        public string CaoZuoRiQi { get; set; }
        public string IP { get; set; }
        public string MAC { get; set; }
        public string CaoZuoZhiLing { get; set; }

        public string ID { get; set; }
    }
}
