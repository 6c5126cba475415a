using System;
using System.Collections.Generic;
using System.Reflection;
using gregn6Lib;

namespace MileZa
{
    /// <summary>
    /// 用报表引擎打印单据：纸张、边距、方向取自 MainClass.myprintC，明细字段按明细类的属性名定义
    /// （GridReportHelper 按同名属性填数），表头放入报表参数；取数由引擎的 FetchRecord 事件触发，
    /// 打印完成（PrintEnd）后才回调标记已打印，预览不标记。
    /// </summary>
    public class DaYinBaoBiao
    {
        /// <summary>
        /// Rebuilds the shared Report from scratch on every call, then runs one preview or print.
        /// qushu and yidayin are attached only for that run.
        /// </summary>
        public static void dayin(GridppReport Report, Type mingxi, Dictionary<string, string> canshu, bool yulan, Action qushu, Action yidayin)
        {
            MyprintC p = MainClass.myprintC;
            // Clearing first matters because fields and parameters are added below. Without it, a
            // second call on the same Report would start from whatever the previous slip left.
            Report.Clear();
            Report.Printer.PaperName = p.ZhiMing;
            // Sizes go through zhuanshu, so a blank or non-numeric setting becomes 0.
            Report.Printer.PaperLength = zhuanshu(p.ZhiChangDu);
            Report.Printer.PaperWidth = zhuanshu(p.ZhiKuanDu);
            // Only the exact text 横 selects landscape. Any other value, including null, prints
            // portrait.
            Report.Printer.PaperOrientation = "横".Equals(p.DaYinFangXiang) ? GRPaperOrientation.grpoLandscape : GRPaperOrientation.grpoPortrait;
            Report.Printer.LeftMargin = zhuanshu(p.ZuoBianJu);
            Report.Printer.RightMargin = zhuanshu(p.YouBianJu);
            Report.Printer.TopMargin = zhuanshu(p.ShangBianJu);
            Report.Printer.BottomMargin = zhuanshu(p.XiaBianJu);
            // config.ini is looked up in the current working directory. A missing file or an empty
            // key leaves PrinterName untouched.
            string dayinji = MainClass.ReadIniData("信息", "打印机", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            if (!dayinji.Equals(""))
            {
                Report.Printer.PrinterName = dayinji;
            }
            // Each public property name of mingxi becomes a record field, so the template's field
            // names must match those property names.
            foreach (PropertyInfo shuxing in mingxi.GetProperties())
            {
                Report.Recordset.AddField(shuxing.Name);
            }
            foreach (KeyValuePair<string, string> kv in canshu)
            {
                Report.AddParameter(kv.Key).AsString = kv.Value;
            }
            Report.FetchRecord += qushu;
            Report.PrintEnd += yidayin;
            try
            {
                if (yulan)
                {
                    Report.PrintPreview(true);
                }
                else
                {
                    Report.Print(true);
                }
            }
            finally
            {
                // Detached in finally, even when printing throws, so the next call on the same
                // Report does not run the old handlers a second time.
                Report.FetchRecord -= qushu;
                Report.PrintEnd -= yidayin;
            }
        }
        /// <summary>
        /// 入库单表头：记入 MainClass.myprintC，连同企业信息作为报表参数
        /// </summary>
        public static Dictionary<string, string> ruKuCanShu(string rukushijian, string danjubianhao, string gongyingshang, string lianxiren, string cangku, string jingshouren, string benciyingfu, string zhifufangshi, string fukuanzhanghu, string beizhu)
        {
            // Only the inbound header is also kept in the shared myprintC, where later readers see
            // the last inbound slip. chuKuCanShu writes nothing there.
            MyprintC p = MainClass.myprintC;
            p.RuKuShiJian = rukushijian;
            p.DanJuBianHao = danjubianhao;
            p.GongYingShang = gongyingshang;
            p.LianXiRen = lianxiren;
            p.RuKuCangKu = cangku;
            p.JingShouRen = jingshouren;
            p.BenCiYingFu = benciyingfu;
            p.ZhiFuFangShi = zhifufangshi;
            p.FuKuanZhangHu = fukuanzhanghu;
            p.ZhangDanBeiZhu = beizhu;
            Dictionary<string, string> canshu = qiYeCanShu(MainClass.ruDanJuShuoMing);
            canshu["RuKuShiJian"] = p.RuKuShiJian;
            canshu["DanJuBianHao"] = p.DanJuBianHao;
            canshu["GongYingShang"] = p.GongYingShang;
            canshu["LianXiRen"] = p.LianXiRen;
            canshu["RuKuCangKu"] = p.RuKuCangKu;
            canshu["JingShouRen"] = p.JingShouRen;
            canshu["BenCiYingFu"] = p.BenCiYingFu;
            canshu["ZhiFuFangShi"] = p.ZhiFuFangShi;
            canshu["FuKuanZhangHu"] = p.FuKuanZhangHu;
            canshu["ZhangDanBeiZhu"] = p.ZhangDanBeiZhu;
            return canshu;
        }
        /// <summary>
        /// 出库单表头，连同企业信息作为报表参数
        /// </summary>
        public static Dictionary<string, string> chuKuCanShu(string chukushijian, string danjubianhao, string kehumingcheng, string kehudianhua, string cangku, string jingshouren, string benciheji, string zhifufangshi, string beizhu)
        {
            Dictionary<string, string> canshu = qiYeCanShu(MainClass.chuDanJuShuoMing);
            canshu["ChuKuShiJian"] = chukushijian;
            canshu["DanJuBianHao"] = danjubianhao;
            canshu["KeHuMingCheng"] = kehumingcheng;
            canshu["KeHuDianHua"] = kehudianhua;
            canshu["ChuKuCangKu"] = cangku;
            canshu["JingShouRen"] = jingshouren;
            canshu["BenCiHeJi"] = benciheji;
            canshu["ZhiFuFangShi"] = zhifufangshi;
            canshu["ZhangDanBeiZhu"] = beizhu;
            return canshu;
        }
        static Dictionary<string, string> qiYeCanShu(string danjushuoming)
        {
            Dictionary<string, string> canshu = new Dictionary<string, string>();
            canshu["QiYeMingCheng"] = MainClass.qiYeMingCheng;
            canshu["DianHua"] = MainClass.dianHua;
            canshu["DiZhi"] = MainClass.diZhi;
            canshu["DanJuShuoMing"] = danjushuoming;
            return canshu;
        }
        /// <summary>
        /// 设置中的尺寸为文本，空或非数字按 0
        /// </summary>
        static double zhuanshu(string wenben)
        {
            double shu;
            // Parsing follows the current culture, so the decimal separator must match it. For
            // example, "210" gives 210, and "" or "abc" gives 0.
            return double.TryParse(wenben, out shu) ? shu : 0;
        }
    }
}
