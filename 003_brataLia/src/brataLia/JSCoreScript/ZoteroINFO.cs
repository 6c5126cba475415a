/*
 * Produces a formatted citation for one or more Zotero items by generating a script that resolves
 * each URI to an item, loads the named citation style with that style's own locale, and renders a
 * single citation cluster as plain text.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using brataLia.Zotero;

namespace brataLia.JSCoreScript
{
    public static class ZoteroINFO
    {
        private static string ToUriArrayLiteral(string uris)
        {
            var token = JToken.Parse(uris ?? "[]");
            var list = token is JArray arr ? arr.Select(x => (string)x).ToArray() : new[] { (string)token };
            return JsonConvert.SerializeObject(list);
        }

        public static string GetCitationTextFromZotero(string URIs, string styleName)
        {
            // Both values are embedded as JSON literals; a null style name becomes an empty
            // string, and URIs follows the array-or-single-string rule of ToUriArrayLiteral, so
            // one URI or several yield one cluster.
            var styleNameLiteral = JsonConvert.SerializeObject(styleName ?? "");
            var urisLiteral = ToUriArrayLiteral(URIs);
            var code = $@"let URIs = {urisLiteral};
let styleName = {styleNameLiteral};
let items = []

for (let uri of URIs) {{
    items.push(await Zotero.URI.getURIItem(uri));
}}
function GetCitationText(styleName, items) {{
    var style = Zotero.Styles.get(styleName);
    var locale = style.locale;
    var csl = style.getCiteProc(locale);
    csl.updateItems(items.map((item) => item.id));
    var citation = {{
        citationItems: items.map((item) => ({{ id: item.id }})),
        properties: {{}}
    }};
    return csl.previewCitationCluster(citation, [], [], ""text"");
}}

return await GetCitationText(styleName, items)";
            return JSRunner.RunJsCode(code).ToString();
        }
    }
}
