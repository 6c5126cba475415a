using System.Collections.Generic;
using System.Linq;
using gregn6Lib;
using MileZa;
using Npgsql;
using Xunit;

namespace MileZa.Tests
{
    public class PrintTests
    {
        [Fact]
        public void XiTongRiZhi_ListsTheRowsGengxinrizhiWrites_NewestFirst()
        {
            using (ShuJuKu db = ShuJuKu.ChuShiHua())
            {
                MainClass.gengxinrizhi("张三", "添加单位箱");
                MainClass.gengxinrizhi("李四", "删除单位箱");

                List<RiZhi> rizhis = RiZhi.readrizhi();

                // XuHao counts from 1 in display order, so the entry written last gets "1".
                Assert.Equal(new[] { "1", "2" }, rizhis.Select(r => r.XuHao));
                Assert.Equal(new[] { "李四", "张三" }, rizhis.Select(r => r.CaoZuoRen));
                Assert.Equal("删除单位箱", rizhis[0].CaoZuoZhiLing);
                Assert.NotEqual("", rizhis[0].CaoZuoRiQi);
            }
        }

        [Fact]
        public void DaYin_FillsTheDocumentLinesFromTheDatabase_AndMarksItOnlyWhenPrinted()
        {
            using (ShuJuKu db = ShuJuKu.ChuShiHua())
            {
                // The '0' row is outside the query below, so the report lines are 苹果 then 梨. RK2
                // belongs to another document and must stay unmarked.
                db.Exec("INSERT INTO ruku (danjubianhao,danjuxuhao,shangpinmingcheng,shuliang,shenhe) VALUES "
                    + "('RK1','0','','0','1'),('RK1','1','苹果','5','1'),('RK1','2','梨','7','1'),('RK2','1','桃','9','1')");
                // YouBianJu is empty, and the RightMargin assertion below expects 0 for it.
                MainClass.myprintC = new MyprintC { ZhiMing = "A4 29.7x21", ZhiChangDu = "29.7", ZhiKuanDu = "21", DaYinFangXiang = "横", ZuoBianJu = "1.5", YouBianJu = "" };
                GridppReport report = new GridppReport();
                int yidayin = 0;
                // The data callback opens a new connection on each call.
                void qushu()
                {
                    using (var conn = new NpgsqlConnection(MainClass.connString))
                    {
                        conn.Open();
                        using (var cmd = new NpgsqlCommand("SELECT * FROM ruku WHERE danjubianhao='RK1' AND danjuxuhao<>'0' ORDER BY id", conn))
                        using (var dr = cmd.ExecuteReader())
                            GridReportHelper.FillRecordToReport(report, dr);
                    }
                }
                Dictionary<string, string> canshu = DaYinBaoBiao.ruKuCanShu("2026/01/02 10:00", "RK1", "供应商甲", "", "一号库", "admin", "120", "现金", "", "");

                string yidayinHang = "SELECT count(*) FROM ruku WHERE dayinfou='已打印'";
                // With true, the after-print callback must not run and no row may be marked; the
                // call with false runs it exactly once.
                DaYinBaoBiao.dayin(report, typeof(ProductAll), canshu, true, qushu, () => { yidayin++; MainClass.gengxindayinfou("RK1"); });
                Assert.Equal(0, yidayin);
                Assert.Equal(0L, db.Scalar(yidayinHang));
                DaYinBaoBiao.dayin(report, typeof(ProductAll), canshu, false, qushu, () => { yidayin++; MainClass.gengxindayinfou("RK1"); });

                Assert.Equal(1, yidayin);
                // 3 counts every RK1 row, the '0' row included, and no RK2 row.
                Assert.Equal(3L, db.Scalar(yidayinHang));
                // The field index is looked up by name because the fields come from ProductAll,
                // not from this test.
                int ming = report.Recordset.Fields.Cast<IGRField>().ToList().FindIndex(f => f.Name == "ShangPinMingCheng");
                Assert.Equal(new object[] { "苹果", "梨" }, report.Recordset.Rows.Select(r => r[ming]));
                Assert.Equal("RK1", report.Parameters.Single(p => p.Name == "DanJuBianHao").AsString);
                Assert.Equal(GRPaperOrientation.grpoLandscape, report.Printer.PaperOrientation);
                // Landscape comes from "横", PaperLength from ZhiChangDu "29.7", and LeftMargin
                // from "1.5".
                Assert.Equal(29.7, report.Printer.PaperLength);
                Assert.Equal(1.5, report.Printer.LeftMargin);
                Assert.Equal(0, report.Printer.RightMargin);
            }
        }
    }
}
