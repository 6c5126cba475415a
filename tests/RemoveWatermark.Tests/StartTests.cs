using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RemoveWatermark.Util;
using Xunit;

namespace RemoveWatermark.Tests
{
    public class StartTests
    {
        /// <summary>
        /// CallerFilePath is fixed at compile time, so the path works from any working directory.
        /// </summary>
        private static string Here([CallerFilePath] string path = null) => Path.GetDirectoryName(path);

        [Fact]
        public void TheStartPageIsAmongTheBuiltPages()
        {
            var app = XDocument.Load(Path.Combine(Here(), "..", "..", "008_RemoveWatermark", "src", "App.xaml"));
            // WPF stores built pages as lowercase .baml entries, so "MainWindow.xaml" is looked up
            // as "mainwindow.baml".
            var page = app.Root.Attribute("StartupUri").Value.ToLowerInvariant().Replace(".xaml", ".baml");

            using var reader = new ResourceReader(typeof(Config).Assembly.GetManifestResourceStream("RemoveWatermark.g.resources"));

            Assert.Contains(page, reader.Cast<DictionaryEntry>().Select(e => (string)e.Key));
        }
    }
}
