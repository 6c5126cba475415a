using System;
using System.IO;
using System.Linq;
using Common.Sqlite.Service.Shared;
using Common.Sqlite.Service.Shared.Models;
using LogoMaker.DESKTOP.ViewModels.ControlViewModels;
using LogoMaker.DESKTOP.ViewModels.PageViewModels;
using Xunit;

namespace LogoMaker.Tests
{
    public class SaveUserProductTests
    {
        /// <summary>
        /// Both tests share this one database, so each must tolerate rows written by the other, in
        /// either order.
        /// </summary>
        static SaveUserProductTests()
        {
            // A new machine: an empty home whose Documents folder holds no database yet.
            var home = Path.Combine(Path.GetTempPath(), "logomaker-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            DBContextService.ConnStr = Path.Combine(home, "Documents", "LogoMaker.db");
        }

        [Fact]
        public void SavedDesignIsRecordedOnceAndUpdatedWhenSavedAgain()
        {
            ContentPageViewModel.SaveUserProduct(new UserProduct { FileName = "logo", AbsoluteDirectory = "/out/Logo.png", Base64 = "AAAA" });
            // Same file, path written in another case: the record is updated, not doubled.
            ContentPageViewModel.SaveUserProduct(new UserProduct { FileName = "logo", AbsoluteDirectory = "/OUT/logo.PNG", Base64 = "BBBB" });

            using (var context = new DBContextService())
            {
                // ToList runs first so the lower-casing happens in memory on every row instead of
                // being turned into part of the query.
                var saved = context.UserProduct.ToList().Where(p => p.AbsoluteDirectory.ToLower() == "/out/logo.png").ToList();
                Assert.Single(saved);
                Assert.Equal("BBBB", saved[0].Base64);
            }
        }

        [Fact]
        public void MyWorksListsTheSavedDesignsNewestFirst()
        {
            // The older design is stored first, so the list is in time order only if it is sorted.
            ContentPageViewModel.SaveUserProduct(new UserProduct { FileName = "older", CreateTime = new DateTime(2024, 1, 1), AbsoluteDirectory = "/out/older.png", Base64 = "AAAA" });
            ContentPageViewModel.SaveUserProduct(new UserProduct { FileName = "newer", CreateTime = new DateTime(2024, 2, 1), AbsoluteDirectory = "/out/newer.png", Base64 = "BBBB" });

            var users = new UsersControlViewModel();
            users.LoadedCommand.Execute(null);
            // The design saved by the other test may already be in the list, so it is filtered out
            // before checking the order.
            var works = users.UserProductObservableCollection.Where(p => p.FileName != "logo").ToList();
            Assert.Equal(new[] { "/out/newer.png", "/out/older.png" }, works.Select(p => p.AbsoluteDirectory));
            // Index 0 is the newer design, so this checks the image stayed with its own row after
            // sorting.
            Assert.Equal("BBBB", works[0].Base64);
        }
    }
}
