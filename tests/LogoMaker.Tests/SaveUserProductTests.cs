using System;
using System.IO;
using System.Linq;
using Common.Sqlite.Service.Shared;
using Common.Sqlite.Service.Shared.Models;
using LogoMaker.DESKTOP.ViewModels.PageViewModels;
using Xunit;

namespace LogoMaker.Tests
{
    public class SaveUserProductTests
    {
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
                var saved = context.UserProduct.ToList().Where(p => p.AbsoluteDirectory.ToLower() == "/out/logo.png").ToList();
                Assert.Single(saved);
                Assert.Equal("BBBB", saved[0].Base64);
            }
        }
    }
}
