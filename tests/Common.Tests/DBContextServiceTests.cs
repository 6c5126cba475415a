/*
 * Checks that rows saved through the shared DBContextService.Instance can be read back through a
 * separate DBContextService. A static constructor first points HOME and the connection string at a
 * new temporary folder, so each run starts with no database file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Sqlite.Service.Shared;
using Common.Sqlite.Service.Shared.Enums;
using Common.Sqlite.Service.Shared.Models;
using Xunit;

namespace Common.Tests
{
    public class DBContextServiceTests
    {
        /// <summary>
        /// Runs once, before the first test of the class touches it. The GUID gives every run its
        /// own folder, so no file from an earlier run is found.
        /// </summary>
        static DBContextServiceTests()
        {
            // A new machine: an empty home whose Documents folder holds no database yet.
            var home = Path.Combine(Path.GetTempPath(), "common-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            DBContextService.ConnStr = Path.Combine(home, "Documents", "LogoMaker.db");
        }

        [Fact]
        public async Task SavedUserProductIsReadBackFromANewDatabase()
        {
            // Builds the schema in the new file before anything is inserted.
            await DBContextService.Instance.MigrateAsync();    // as the main window does when it loads
            var product = new UserProduct { FileName = "logo", AbsoluteDirectory = "/out/logo.png", Base64 = "iVBORw0KGgo=" };
            DBContextService.Instance.UserProduct.Add(product);
            DBContextService.Instance.SaveChanges();

            // A second context reads from the file, so the asserts do not just see the object that
            // Instance already holds.
            using (var context = new DBContextService())
            {
                // The lookup uses the ProductID that the saved object carries after SaveChanges.
                var read = context.UserProduct.Single(p => p.ProductID == product.ProductID);
                Assert.Equal("/out/logo.png", read.AbsoluteDirectory);
                Assert.Equal("iVBORw0KGgo=", read.Base64);
            }
        }

        [Fact]
        public void TemplateLayersShareTheTemplateIdAndComeBackInLayerOrder()
        {
            var sample = new Sample { CanvasWidth = 400, CanvasHeight = 300, BackgroundType = BackgroundType.Color, Background = "#FFFFFFFF" };
            DBContextService.Instance.Sample.Add(sample);
            // Layers point at their template through SampleDetailID, which is set to the
            // template's SampleID. Layer 1 is added before layer 0, so only the OrderBy below puts
            // the Image layer first.
            DBContextService.Instance.SampleDetail.Add(new SampleDetail { SampleDetailID = sample.SampleID, LayerIndex = 1, ContentType = ContentType.Text, Content = "hello", Opacity = 0.5 });
            DBContextService.Instance.SampleDetail.Add(new SampleDetail { SampleDetailID = sample.SampleID, LayerIndex = 0, ContentType = ContentType.Image, Base64 = "AA==" });
            DBContextService.Instance.SaveChanges();

            using (var context = new DBContextService())
            {
                var layers = context.SampleDetail.Where(x => x.SampleDetailID == sample.SampleID).OrderBy(x => x.LayerIndex).ToList();
                Assert.Equal(new[] { ContentType.Image, ContentType.Text }, layers.Select(x => x.ContentType));
                Assert.Equal(0.5, layers[1].Opacity);
                Assert.Equal(400, context.Sample.Single(x => x.SampleID == sample.SampleID).CanvasWidth);
            }
        }
    }
}
