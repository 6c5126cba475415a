using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using HtmlAgilityPack;
using iNotesHelper.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quicker.Public.Extensions;

namespace brataLia.Zotero
{
    /// <summary>
    /// 更新 Zotero 里选中条目的期刊影响因子：从设置 IFsUrl 指向的网页表格（每行：期刊名 | ISSN | 影响因子）取数据，
    /// 按 ISSN 或期刊名匹配，写进条目「其他」(extra) 字段开头的 "IF: x" 一行（已有的旧值被替换）。
    /// </summary>
    public static class ZoteroIFsHelper
    {
        public static void Start()
        {
            string url = Settings.Default.IFsUrl;
            if (url.IsNullOrWhiteSpace())
            {
                throw new Exception("请先在设置窗口中填写影响因子数据地址！");
            }
            // Keys are upper-cased ISSN and journal names. The script upper-cases item fields the
            // same way before it looks them up.
            Dictionary<string, string> ifs = LoadIFs(url.Trim());
            // Only regular items are processed, and ISSN is tried before journal title. Every
            // existing "IF: " line is dropped and the new one goes first, so rerunning replaces
            // the value instead of stacking lines. Each item is saved separately.
            JToken result = JSRunner.RunJsCode($@"let IFs = {JsonConvert.SerializeObject(ifs)};
let items = Zotero.getActiveZoteroPane().getSelectedItems().filter(item => item.isRegularItem());
let count = 0;
for (let item of items) {{
    let issn = (item.getField(""ISSN"") || """").trim().toUpperCase();
    let journal = (item.getField(""publicationTitle"") || """").trim().toUpperCase();
    let value = IFs[issn] || IFs[journal];
    if (!value) continue;
    let extra = (item.getField(""extra"") || """").split(""\n"").filter(line => line && !line.startsWith(""IF: ""));
    extra.unshift(""IF: "" + value);
    item.setField(""extra"", extra.join(""\n""));
    await item.saveTx();
    count++;
}}
return {{ ""count"": count, ""total"": items.length }};");
            // total counts selected regular items, so selecting only notes or attachments also
            // lands here. Items matched by neither key only lower count.
            if ((int)result["total"] == 0)
            {
                throw new Exception("当前未选中任何条目！");
            }
            QuickerMessage.ShowMessage($"已更新 {result["count"]}/{result["total"]} 篇文献的影响因子。");
        }

        /// <summary>表格行 → 键（大写的 ISSN 与期刊名）到影响因子</summary>
        private static Dictionary<string, string> LoadIFs(string url)
        {
            string html;
            using (var client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) })
            {
                // Blocks the calling thread for up to the 30 s timeout.
                html = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            var ifs = new Dictionary<string, string>();
            // SelectNodes returns null when the page has no rows. Rows without td cells, such as
            // th headers, and rows with fewer than three cells are skipped.
            foreach (HtmlNode row in doc.DocumentNode.SelectNodes("//tr") ?? Enumerable.Empty<HtmlNode>())
            {
                var cells = row.SelectNodes("td");
                if (cells == null || cells.Count < 3) continue;
                string value = HtmlEntity.DeEntitize(cells[2].InnerText).Trim();
                // ISSN and journal name both map to the same value. A later row with the same key
                // overwrites an earlier one, and empty keys are not stored.
                foreach (int i in new[] { 0, 1 })
                {
                    string key = HtmlEntity.DeEntitize(cells[i].InnerText).Trim().ToUpperInvariant();
                    if (key.Length > 0) ifs[key] = value;
                }
            }
            if (ifs.Count == 0)
            {
                throw new Exception("影响因子数据为空：" + url);
            }
            return ifs;
        }
    }
}
