using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using MileZa;
using Xunit;

namespace MileZa.Tests
{
    public class AppTests
    {
        [Fact]
        public void App_StartupUriNamesAPageOfTheBuiltResources()
        {
            // The path starts from this source file, not the build output, so the test depends on
            // the repository layout two folders up.
            string app = Path.Combine(Path.GetDirectoryName(WenJian()), "..", "..", "001_MileZa", "src", "App.xaml");
            string qidong = XDocument.Load(app).Root.Attribute("StartupUri").Value;
            List<string> yemian = new List<string>();
            using (Stream s = typeof(MainClass).Assembly.GetManifestResourceStream("MileZa.g.resources"))
            using (ResourceReader rr = new ResourceReader(s))
            {
                IDictionaryEnumerator e = rr.GetEnumerator();
                while (e.MoveNext())
                    yemian.Add((string)e.Key);
            }
            // WPF stores compiled pages in g.resources under lower-case .baml keys, so the
            // StartupUri is lower-cased and its extension swapped before matching.
            Assert.Contains(Path.ChangeExtension(qidong.ToLowerInvariant(), ".baml"), yemian);
        }

        /// <summary>
        /// CallerFilePath fills in the compile-time path of this file.
        /// </summary>
        static string WenJian([CallerFilePath] string lujing = "") => lujing;
    }
}
