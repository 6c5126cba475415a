/*
 * Drives the Zotero window by building JavaScript text and passing it to JSRunner.RunJsCode. One
 * call selects the library item a URI resolves to. Another opens that item's best attachment in
 * the reader, or selects the item when it has none. The third reopens the current reader tab in a
 * separate window. URI input always goes through ToUriArrayLiteral, so each script receives a JSON
 * array literal.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using brataLia.Zotero;

namespace brataLia.JSCoreScript
{
    public static class OpenItems
    {
        /// <summary>
        /// Input must be JSON text: an array gives one entry per element, any other token becomes a
        /// one-element list, and null is read as "[]". For example ["a","b"] stays ["a","b"], while
        /// "a" with its quotes becomes ["a"]; bare unquoted text makes JToken.Parse throw.
        /// </summary>
        private static string ToUriArrayLiteral(string uris)
        {
            var token = JToken.Parse(uris ?? "[]");
            var list = token is JArray arr ? arr.Select(x => (string)x).ToArray() : new[] { (string)token };
            return JsonConvert.SerializeObject(list);
        }

        public static JToken ItemByURI(string URI)
        {
            var uriLiteral = ToUriArrayLiteral(URI);
            var code = $@"    let uris={uriLiteral};
    let result={{
        ""ERROR"":"""",
        ""Data"":""""
    }}
    uris=uris.filter(x=>Zotero.URI.getURIItemID(x));
    if(uris.length>=1){{
        let id = Zotero.URI.getURIItemID(uris[0]);
        Zotero.getActiveZoteroPane().selectItem(id);
        return result;
    }}
    result.ERROR=""Zotero文献库中未找到该条目！"";
    return result;";
            return JSRunner.RunJsCode(code);
        }

        public static JToken PDFByURI(string URI)
        {
            var uriLiteral = ToUriArrayLiteral(URI);
            var code = $@"     let uris={uriLiteral};
    let result = {{
        ""ERROR"": """",
        ""Data"": """"
    }}
    uris = uris.filter(x => Zotero.URI.getURIItemID(x));
    if (uris.length >= 1) {{
        let item = await Zotero.URI.getURIItem(uris[0]);
        let pdfItem = await item.getBestAttachment();
        if (!pdfItem) {{
            Zotero.getActiveZoteroPane().selectItem(item.id);
            result.ERROR = ""该条目没有PDF文档，转为打开条目！"";
        }} else {{
            Zotero.Reader.open(pdfItem.id);
        }}
        return result;
    }}
    result.ERROR = ""Zotero文献库中未找到该条目！"";
    return result;		  ";
            return JSRunner.RunJsCode(code);
        }
        
        public static void OpenPDFinZoteroNewWindow()
        {
            var code = $@"let Zotero_Tabs = Zotero.getMainWindow().Zotero_Tabs;
if(Zotero_Tabs._selectedID!=""zotero-pane""){{
    let currentReader = Zotero.Reader.getByTabID(Zotero_Tabs.selectedID);
    let cItemID = currentReader._item;
    let {{ secondViewState }} = Zotero_Tabs._getTab(Zotero_Tabs._selectedID).tab.data;
    Zotero.Reader.open(cItemID.id, null, {{ openInWindow: true, ""allowDuplicate"": true, secondViewState }});
}} else {{
    Zotero.getMainWindow().alert(""仅标准PDF Reader窗口下有效！"");
}}";
            JSRunner.RunJsCode(code);
        }


    }
}
