using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using gregn6Lib;
using MileZa;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MileZa.Tests
{
    public class MainClassTests
    {
        [Fact]
        public void ChuShiHuaZhiDing_GivesTheTablesAndFixedRowsTheWindowsRead()
        {
            using (ShuJuKu db = ShuJuKu.ChuShiHua())
            {
                // ChuShiHua has already run this once, so this second call checks that running it
                // again is harmless.
                MainClass.chuShiHuaZhiDing(db.Name);    // a second run adds no duplicate rows
                // Every listed table must start empty.
                foreach (string biao in new[] { MainClass.softRuKuTable, MainClass.softChuKuTable, MainClass.softaddProduct, MainClass.softShangPinMingTree,
                    MainClass.softBuMen, MainClass.softCangku, MainClass.softdanwei, MainClass.softGongYingLianXi, MainClass.softKeHu, MainClass.softZhangHuXinXI,
                    MainClass.softZhangTaoBiao, MainClass.softRiZhi })
                    Assert.Equal(0L, db.Scalar("SELECT count(*) FROM " + biao));
                Assert.Equal(1L, db.Scalar("SELECT count(*) FROM qiyexinxi WHERE id=1"));
                Assert.Equal("21", db.Scalar("SELECT kuan FROM paper WHERE paperming='A4 29.7x21'"));
                Assert.Equal(1L, db.Scalar("SELECT count(*) FROM adminuser WHERE username='admin' AND qiyong='Y'"));
                Assert.Equal("RK", MainClass.readsystemset().QianZhui);
                Assert.Equal("CK", MainClass.readsystemsetchuku().QianZhui);
            }
        }

        [Fact]
        public void Readsystemset_RefusesAStoredPeriodLaterThanTheClock()
        {
            using (ShuJuKu db = ShuJuKu.ChuShiHua())
            {
                db.Exec("UPDATE systemset SET zhongzhui='" + DateTime.Now.ToString("yyyyMMdd") + "' WHERE id=1");
                Assert.NotNull(MainClass.readsystemset());
                db.Exec("UPDATE systemset SET zhongzhui='" + DateTime.Now.AddMonths(1).ToString("yyyyMM") + "' WHERE id=1");
                Assert.Null(MainClass.readsystemset());
            }
        }

        [Fact]
        public void Jiezhuan_CarriesMasterDataAndOpenStockAndMarksTheOldSet()
        {
            // Each ShuJuKu makes itself the current set when built, so yuan, built last, is the
            // one MainClass uses.
            using (ShuJuKu zhu = ShuJuKu.ChuShiHua())
            using (ShuJuKu xin = new ShuJuKu())
            using (ShuJuKu yuan = ShuJuKu.ChuShiHua())
            {
                MainClass.zhuZhangTaoKu = zhu.Name;    // the login reads the list from here
                // The test adds both sets only to yuan's list. The assertion on zhu below expects
                // both to appear in the main list too, the old one marked 1 and the new one 0.
                yuan.Exec("INSERT INTO zhangtao (zhangtao,zhangtaobianhao) VALUES ('旧账套','" + yuan.Name + "'),('新账套','" + xin.Name + "')");
                yuan.Exec("INSERT INTO cangku (cangkumingcheng) VALUES ('一号库')");
                yuan.Exec("INSERT INTO shangpinmingtree (shangpinming,dengji) VALUES ('食品','0')");
                // The row with danjuxuhao '0' carries no stock. RK1 has 5 left on one line, so all
                // 3 of its rows must come across. RK2's only line is at 0, so none of its rows
                // should.
                yuan.Exec("INSERT INTO ruku (danjubianhao,danjuxuhao,kucun,shenhe) VALUES ('RK1','0','','1'),('RK1','1','5','1'),('RK1','2','0','1'),"
                    + "('RK2','0','','1'),('RK2','1','0','1')");

                MainClass.jiezhuan(yuan.Name, xin.Name);

                Assert.Equal("1", yuan.Scalar("SELECT jiezhuanfou FROM zhangtao WHERE zhangtaobianhao='" + yuan.Name + "'"));
                Assert.Equal("一号库", xin.Scalar("SELECT cangkumingcheng FROM cangku"));
                Assert.Equal(2L, xin.Scalar("SELECT count(*) FROM zhangtao"));
                Assert.Equal("1,0", zhu.Scalar("SELECT string_agg(jiezhuanfou, ',' ORDER BY id) FROM zhangtao"));
                Assert.Equal(1L, xin.Scalar("SELECT count(*) FROM adminuser WHERE username='admin'"));
                Assert.Equal(3L, xin.Scalar("SELECT count(*) FROM ruku WHERE danjubianhao='RK1'"));
                Assert.Equal(0L, xin.Scalar("SELECT count(*) FROM ruku WHERE danjubianhao='RK2'"));
                xin.Exec("INSERT INTO cangku (cangkumingcheng) VALUES ('二号库')");    // ids go on after the copied rows
            }
        }

        [Fact]
        public void JianLiZhangTao_ASetAddedInZhangTaoGuanLi_IsLockedInTheLoginListOnceCarriedForward()
        {
            // zhu is built last so that it is the current set; b and c stay empty databases until
            // jianLiZhangTao and jiezhuan fill them.
            using (ShuJuKu b = new ShuJuKu())
            using (ShuJuKu c = new ShuJuKu())
            using (ShuJuKu zhu = ShuJuKu.ChuShiHua())    // logged in to the main set
            {
                // This first read comes before B and C exist, so the final read must reflect rows
                // added after it.
                MainClass.readZhangTaoLieBiao();
                // 账套管理: tianjiazhangtao registers the set in the current set's list and creates its database
                zhu.Exec("INSERT INTO zhangtao (zhangtao,zhangtaobianhao) VALUES ('账套B','" + b.Name + "')");
                MainClass.jianLiZhangTao(b.Name);
                // 选项控制: 结转选中账套 B into C
                zhu.Exec("INSERT INTO zhangtao (zhangtao,zhangtaobianhao) VALUES ('账套C','" + c.Name + "')");
                MainClass.jiezhuan(b.Name, c.Name);

                // If B is missing from the list, Find returns null and the test fails with a
                // NullReferenceException rather than a false.
                Assert.True(MainClass.readZhangTaoLieBiao().Find(z => z.ZhangTaoBianHao == b.Name).JieZhuanFou);
            }
        }

        [Fact]
        public void YanZhengDengLu_AcceptsOnlyTheRightPasswordOfAnEnabledUser()
        {
            using (ShuJuKu db = ShuJuKu.ChuShiHua())
            {
                Assert.Null(MainClass.yanZhengDengLu("admin", "wrong"));
                Assert.Equal("admin", MainClass.yanZhengDengLu("admin", "admin").UserName);
                Assert.NotEqual("", db.Scalar("SELECT denglushijian FROM adminuser WHERE username='admin'"));
                // Expects exactly two log rows by admin after the two attempts above.
                Assert.Equal(2L, db.Scalar("SELECT count(*) FROM rizhi WHERE caozuoren='admin'"));
                db.Exec("UPDATE adminuser SET qiyong='N' WHERE username='admin'");
                // Once the user is disabled, even the right password is refused.
                Assert.Null(MainClass.yanZhengDengLu("admin", "admin"));
            }
        }

        [Fact]
        public void Ini_WriteThenRead()
        {
            // On .NET, non-Unicode code pages can be resolved only after this provider is
            // registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                MainClass.WriteIniData("信息", "纸张方向", "横", path);
                MainClass.WriteIniData("数据库", "服务器", "Host=a", path);
                MainClass.WriteIniData("信息", "纸张类型", "A4 29.7x21", path);
                // Rewriting a key that already exists: the last value must win, and the other keys
                // in both sections must be kept.
                MainClass.WriteIniData("信息", "纸张方向", "竖", path);
                Assert.Equal("竖", MainClass.ReadIniData("信息", "纸张方向", "", path));
                Assert.Equal("A4 29.7x21", MainClass.ReadIniData("信息", "纸张类型", "", path));
                Assert.Equal("Host=a", MainClass.ReadIniData("数据库", "服务器", "", path));
                // A key that was never written yields the default passed in.
                Assert.Equal("0", MainClass.ReadIniData("信息", "左边距", "0", path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ExcelHelper_WritesASheetThatReadsBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            DataTable dt = new DataTable();
            dt.Columns.Add("单据编号");
            dt.Columns.Add("数量");
            dt.Rows.Add("RK1", "5");
            try
            {
                // The using ends before the read, so ExcelHelper is disposed before the file is
                // opened again.
                using (ExcelHelper eh = new ExcelHelper(path))
                    eh.DataTableToExcel(dt, "MySheet", true);
                // read back with NPOI itself: ExcelToDataTable's error path shows a WPF message box
                using (FileStream fs = File.OpenRead(path))
                {
                    // An .xls file is the binary format, so it is read with HSSF. Because true was
                    // passed, row 0 holds the column names and the data starts at row 1.
                    NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(fs).GetSheet("MySheet");
                    Assert.Equal("数量", sheet.GetRow(0).GetCell(1).StringCellValue);
                    Assert.Equal("RK1", sheet.GetRow(1).GetCell(0).StringCellValue);
                    Assert.Equal("5", sheet.GetRow(1).GetCell(1).StringCellValue);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GridReportHelper_FillsTheRecordset()
        {
            GridppReport report = new GridppReport();
            // Fields are added in this order and named like the ProductAll properties; the row
            // compared below follows the field order.
            report.Recordset.AddField("DanJuBianHao");
            report.Recordset.AddField("ShuLiang");
            List<ProductAll> list = new List<ProductAll>
            {
                new ProductAll { DanJuBianHao = "RK1", ShuLiang = "5" },
                new ProductAll { DanJuBianHao = "RK2", ShuLiang = "7" },
            };

            GridReportHelper.FillRecordToReport(report, list);

            Assert.Equal(2, report.Recordset.Rows.Count);
            Assert.Equal(new object[] { "RK2", "7" }, report.Recordset.Rows[1]);
        }
    }
}
