using System.Collections.Generic;
using System.Linq;
using System.Windows;
using brataLia.Word;
using brataLia.Word.ZoteroField;
using Microsoft.Office.Interop.Word;

namespace brataLia.UI
{
    /// <summary>
    /// 引用频率：当前文档里每篇文献被 Zotero 引用域引用的次数，按次数从多到少。
    /// </summary>
    public partial class CitationFreqStatistic : Window
    {
        public class CitationFreq
        {
            public string InText { get; set; }
            public int Count { get; set; }
        }

        public CitationFreqStatistic()
        {
            InitializeComponent();
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {
                myListView.ItemsSource = Count(doc);
            }
        }

        /// <summary>同一篇文献按第一个 URI 归并</summary>
        public static List<CitationFreq> Count(Document doc)
        {
            var items = new List<CitationItem>();
            foreach (Field field in doc.Fields)
            {
                CurrentZoteroField zf = new CurrentZoteroField(field, true);
                if (zf.IsZoteroField() && zf.CoreCitation?.citationItems != null)
                {
                    items.AddRange(zf.CoreCitation.citationItems.Where(i => i?.uris != null && i.uris.Count > 0));
                }
            }
            return items.GroupBy(i => i.uris[0])
                .Select(g => new CitationFreq()
                {
                    InText = $"{g.First().itemData?.GetCitationCreator()} ({g.First().itemData?.issued?.GetYear()})",
                    Count = g.Count()
                })
                .OrderByDescending(x => x.Count)
                .ToList();
        }
    }
}
