using System.Collections.Generic;
using System.Linq;
using brataLia.Word.ZoteroField;
using brataLia.Zotero;
using Microsoft.Office.Interop.Word;
using Newtonsoft.Json;
using Quicker.Public.Extensions;

namespace brataLia.Word
{
    /// <summary>引用里的一篇文献：显示文本如 "Darwin (1882)"，URIs 是 JSON 数组文本</summary>
    public class InTextURIs
    {
        public string InText { get; set; }
        public string Year { get; set; }
        public string URIs { get; set; }
    }

    /// <summary>
    /// 定位参考文献：取光标所在引用的文献，再向 Zotero 要该文献在文档样式下的参考文献条目文本。
    /// </summary>
    public class BibliographyLocation
    {
        private readonly Document _doc;

        public BibliographyLocation(Document doc)
        {
            _doc = doc;
        }

        /// <summary>光标所在 Zotero 引用里的各篇文献</summary>
        public List<InTextURIs> GetInTextURIsData()
        {
            CurrentZoteroField field = new CurrentZoteroField(_doc, true);
            // Null when the cursor is not in a Zotero citation. Items without itemData are
            // skipped. A missing year becomes "[No Date]" in both InText and Year.
            return field.CoreCitation?.citationItems?
                .Where(item => item?.itemData != null)
                .Select(item => new InTextURIs()
                {
                    InText = $"{item.itemData.GetCitationCreator()} ({item.itemData.issued?.GetYear() ?? "[No Date]"})",
                    Year = item.itemData.issued?.GetYear() ?? "[No Date]",
                    URIs = item.uris?.ToJson(false, false, false) ?? "[]"
                })
                .ToList();
        }

        /// <summary>该文献按文档样式生成的参考文献条目（纯文本）；库中没有时为空</summary>
        public string GetCitationBiblio(string urisJson)
        {
            string styleID = new ZoteroDocInfo(_doc).StyleID;
            // urisJson is pasted into the script as code, so it must be a JSON array. styleID is
            // serialized so it stays a quoted string. Only the first URI that resolves to an item
            // is used.
            var code = $@"let URIs = {urisJson ?? "[]"};
let styleName = {JsonConvert.SerializeObject(styleID ?? "")};
let items = [];
for (let uri of URIs) {{
    let item = await Zotero.URI.getURIItem(uri);
    if (item) {{ items.push(item); break; }}
}}
if (items.length == 0) return """";
let style = Zotero.Styles.get(styleName);
let csl = style.getCiteProc(style.locale, ""text"");
csl.updateItems(items.map((item) => item.id));
let bib = csl.makeBibliography();
return bib ? bib[1].join("""").trim() : """";";
            // Returns "" when none of the URIs resolves.
            return JSRunner.RunJsCode(code).ToString();
        }
    }
}
