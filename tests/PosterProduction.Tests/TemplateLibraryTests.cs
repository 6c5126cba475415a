using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Sqlite.Service.Shared;
using Common.Sqlite.Service.Shared.Enums;
using Common.Sqlite.Service.Shared.Models;
using PosterProduction.Template;
using PosterProduction.ViewModels.ControlViewModels;
using PosterProduction.ViewModels.PageViewModels;
using Xunit;

namespace PosterProduction.Tests
{
    public class TemplateLibraryTests
    {
        [Fact]
        public void BuiltInTemplatesLoadFromTheShippedJson()
        {
            var data = TemplateData.CreateInstance();

            // Every gallery category shows a template, every template has layers, and the text tab has copywritings.
            foreach (PosterCategory category in Enum.GetValues(typeof(PosterCategory)))
                Assert.Contains(data.Samples, sample => sample.Category == category);
            // Every sample needs at least one detail whose SampleDetailID equals its SampleID.
            Assert.All(data.Samples, sample => Assert.Contains(data.SampleDetails, detail => detail.SampleDetailID == sample.SampleID));
            Assert.NotEmpty(data.CommonCopywritings);
        }

        [Fact]
        public void SavedPosterIsRecordedOnceAndReadBackAsReEditableUserTemplate()
        {
            // A new machine: an empty home, no database yet.
            var home = Path.Combine(Path.GetTempPath(), "poster-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            // This database sits in the home folder itself, and the fresh folder means it starts
            // empty, which the Single calls below rely on.
            DBContextService.ConnStr = Path.Combine(home, "PosterProduction.db");

            // The same poster saved twice to one file (the path in another letter case): the second save only replaces the image.
            var ids = new List<string>();
            // The two paths differ only in letter case.
            foreach (var (path, png) in new[] { (@"C:\Out\poster.png", "AAAA"), (@"c:\out\POSTER.png", "BBBB") })
            {
                // Each save gets a new ProductID, yet the record that survives must keep the first
                // one, ids[0].
                var productId = Guid.NewGuid().ToString("N");
                ids.Add(productId);
                ContentPageViewModel.SaveUserProduct(new UserProduct { ProductID = productId, FileName = "poster", CreateTime = DateTime.Now, AbsoluteDirectory = path, Base64 = png }, () => (
                    new Sample { SampleID = productId, CanvasWidth = 600, CanvasHeight = 900, Base64 = png, Background = "#FFFFFFFF", BackgroundType = BackgroundType.Color },
                    new List<SampleDetail>
                    {
                        new SampleDetail { SampleDetailID = productId, LayerIndex = 1, ContentType = ContentType.Text, X = 10, Y = 20, Width = 200, Height = 50, Opacity = 80, Content = "早安", FontSize = 48, FontName = "思源黑体 CN Bold", Foreground = "#FF000000" },
                        new SampleDetail { SampleDetailID = productId, LayerIndex = 0, ContentType = ContentType.Image, Width = 150, Height = 150, Opacity = 100, Base64 = png }
                    }));
            }

            // "My works" lists it once as a user template with the new image, and the editor finds its layers in order.
            var users = new UsersControlViewModel();
            users.LoadedCommand.Execute(null);
            // The database is new, so exactly one work means the second save did not add another.
            var work = Assert.Single(users.UserProductObservableCollection);
            Assert.True(work.IsUserCustom);
            Assert.Equal(ids[0], work.SampleID);
            using var fresh = new DBContextService();
            Assert.Equal("BBBB", fresh.UserProduct.Single().Base64);
            var template = fresh.Sample.Single(x => x.SampleID == work.SampleID);
            var details = fresh.SampleDetail.Where(x => x.SampleDetailID == template.SampleID).OrderBy(x => x.LayerIndex).ToList();
            Assert.Equal((600, 900), (template.CanvasWidth, template.CanvasHeight));
            Assert.Equal(new[] { ContentType.Image, ContentType.Text }, details.Select(x => x.ContentType));
            // Two layers in total: the second save's layers must not be added next to the first's.
            Assert.Equal(2, fresh.SampleDetail.Count());
        }
    }
}
