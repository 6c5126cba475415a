/*
 * Routes command messages from Quicker to handlers that drive Word and Zotero. CommandHandler
 * upper-cases the command name and runs window, annotation and update commands directly. It hands
 * every Word-related command to CommandPump.TryEnqueue under that name. Each Word handler gets the
 * active document from AppConnector.GetSafeActiveDocument and gives it back through a DocGuard or
 * CloseDocument. Zotero data comes from JavaScript run inside Zotero by JSRunner.RunJsCode and is
 * read back as JSON, and citations are written as Word fields whose code carries an ADDIN
 * ZOTERO_ITEM CSL_CITATION payload. Several handlers recolor the touched Zotero fields when the
 * AutoColor setting is on.
 */
using static brataLia.Common;
using Microsoft.Office.Interop.Word;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quicker.Public;
using Quicker.Public.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using brataLia.JSCoreScript;
using brataLia.QuickerActions;
using brataLia.UI;
using brataLia.Word;
using brataLia.Word.ZoteroField;
using brataLia.Zotero;
using DialogResult = System.Windows.Forms.DialogResult;
using Range = Microsoft.Office.Interop.Word.Range;
namespace brataLia.QuickerWndMessage
{
    /// <summary>
    /// Has only static members and no fields, so every handler reads what it needs fresh from Word,
    /// Zotero or the application settings on each call.
    /// </summary>
    public class MessageHelper
    {
        /// <summary>
        /// Takes an untyped argument and casts it with as. Anything that is not a Message,
        /// including null, is ignored without logging.
        /// </summary>
        public static void CommandHandler(object mm)
        {

            var message = mm as Message;

            if (message == null) { return; }
            // A null CMD becomes an empty string, which matches no case and reaches the default
            // branch that logs it as unknown. Upper-casing makes matching case-insensitive, so
            // "refresh" and "REFRESH" both reach Refresh.
            string cmd = (message.CMD ?? string.Empty).ToUpperInvariant();


            try
            {
                // ===== Zotero 批注 / 类 App（不建议碰 COM） =====
                switch (cmd)
                {
                    // Commands in this first switch run right here on the calling thread and
                    // return. Any other name falls through to the second switch.
                    case "SENDANNOTATIONTOAPP":
                        Zotero.AnnotationManager.SendAnnotationToAPP(message.GetValue());
                        return;
                    case "TYPST":
                        Zotero.AnnotationManager.SendAnnotationToTYPST(message.GetValue());
                        return;

                    case "SETTING":
                        // The message value is passed as text, and OpenPrefsWindow turns it into a
                        // tab index.
                        OpenPrefsWindow(message.GetValue());
                        return;
                    // 引用频率
                    case "CITATIONFREQSTATISTIC":
                        OpenCitationFreqStatistic();
                        return;

                    // 退出 
                    case "SHUTDOWN":
                        Shutdown();
                        return;

                    // 检查更新
                    case "CHECKUPDATE":
                        UpdateService.CheckAndPrompt(false);
                        return;
                }

                // ===== 以下命令涉及 Word / COM => 全部串行排队执行 =====
                switch (cmd)
                {
                    // From here on, each command is queued under its own upper-cased name and the
                    // method returns right after TryEnqueue, without waiting for the work to
                    // finish.
                    case "BIBLIOLOCATOR":
                        Enqueue(cmd, BiblioLocator);
                        return;

                    case "INSERTCITATION":
                        Enqueue(cmd, InsertCitation);
                        return;

                    case "CONVERTINCITATIONTEXT":
                        // A lambda is needed because ConvertInCitationText has optional parameters
                        // and cannot be converted to Action directly. Its defaults, isChinese =
                        // true and IsFullWidth = false, apply.
                        Enqueue(cmd, () => ConvertInCitationText());
                        return;

                    case "EDITCITATION":
                        Enqueue(cmd, EditCitation);
                        return;

                    case "REFRESH":
                        Enqueue(cmd, Refresh);
                        return;

                    case "VIEWITEM":
                        Enqueue(cmd, ViewItem);
                        return;

                    case "ADDBIBLIOGRAPHY":
                        Enqueue(cmd, AddBibliography);
                        return;

                    case "SETDOCPREFS":
                        Enqueue(cmd, SetDocPrefs);
                        return;

                    case "REMOVECODES":
                        Enqueue(cmd, RemoveCodes);
                        return;
                    case "REFERENCEEXTRACTOR":
                        Enqueue(cmd, ReferenceExtractor);
                        return;
                    case "LITERATUREARCHIVING":
                        Enqueue(cmd, LiteratureArchiving);
                        return;
                    case "UPDATEZOTEROIFS":
                        // Method groups from other classes can be queued the same way, as long as
                        // they take no arguments and return nothing.
                        Enqueue(cmd, ZoteroIFsHelper.Start);
                        return;
                    case "OPENPDFINZOTERONEWWINDOW":
                        Enqueue(cmd, OpenItems.OpenPDFinZoteroNewWindow);
                        return;
                    case "TOTYPST":
                        Enqueue(cmd, GetTypstKeys);
                        return;
                    default:
                        // An unknown or empty command is only logged. No message is shown to the
                        // user.
                        AppLog.Info("收到未知命令：" + cmd);
                        return;
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown while dispatching are logged with the command name, and their
                // message is shown to the user. Nothing is rethrown.
                AppLog.Exception(e, "命令:" + cmd);
                QuickerMessage.ShowErrorMessage(e.Message);
            }
        }


        /// <summary>
        /// Any result that TryEnqueue reports is discarded, so the caller cannot tell whether the
        /// work was accepted.
        /// </summary>
        private static void Enqueue(string name, Action work)
        {
            CommandPump.TryEnqueue(name, work);
        }

        private static void GetTypstKeys()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            try
            {
                CurrentZoteroField zoteroField = new CurrentZoteroField(doc, true);
                var Coretation = zoteroField.CoreCitation;
                // Throws when the field cannot be parsed or has no citationItems, which is how a
                // cursor outside a Zotero field shows up.
                if (Coretation?.citationItems == null)
                {
                    throw new Exception("当前光标不在 Zotero 引用域内！");
                }
                // Items without uris are dropped. Each remaining item adds its own URI array, so
                // the JSON is an array of arrays, such as [["u1"],["u2","u3"]].
                var jsonURIs = Coretation.citationItems.Where(i => i?.uris != null).Select(item => item.uris).ToList().ToJson();

                // Falls back to an empty JSON array so that JSON.parse in the script always gets
                // valid input.
                if (string.IsNullOrEmpty(jsonURIs)) { jsonURIs = "[]"; }
                // The JSON text is serialized a second time, which embeds it in the script as a
                // quoted string literal that the script parses back. Each URI is resolved in
                // Zotero, unresolvable ones are skipped, and a Set removes duplicate keys while
                // keeping first-seen order.
                string keys = JSRunner.RunJsCode($@"let URIS ={JsonConvert.SerializeObject(jsonURIs)};
let URIS_arr=JSON.parse(URIS)
let CitationKeys=[];
for(let uri_arr of URIS_arr){{
    for(let uri of uri_arr){{
        let temp=await Zotero.URI.getURIItem(uri)
        if (temp) {{
            CitationKeys.push(""@""+ temp.getField(""citationKey""));
        }}        
    }}
}}

let uniquekeys=[...new Set(CitationKeys)];

return uniquekeys.join("" "");     ").ToString();
                AnnotationManager.ClipboardHelper.CopyToClipboard("", keys);
            }
            finally
            {
                AppConnector.CloseDocument(doc);
            }
        }
        /// <summary>
        /// Posts the shutdown to the WPF dispatcher with BeginInvoke, so this call returns at once
        /// and Application.Shutdown runs on the UI thread. When there is no current WPF
        /// Application, it does nothing.
        /// </summary>
        public static void Shutdown()
        {
            var app = System.Windows.Application.Current;
            if (app == null) return;

            app.Dispatcher.BeginInvoke(new Action(() =>
            {
                app.Shutdown();
            }));
        }

        /// <summary>
        /// A null or non-numeric idx falls back to tab 0. For example, "2" opens PrefsWindow(2) and
        /// "abc" opens PrefsWindow(0). The window is modeless and topmost.
        /// </summary>
        public static void OpenPrefsWindow(string idx)
        {
            if (!int.TryParse(idx, out int index))
            {
                index = 0;
            }
            new iNotesHelper.PrefsWindow(index) { Topmost = true }.Show();
        }

        /// <summary>
        /// 窗口类型只在这里出现，分派命令时不必装载 WPF。
        /// </summary>
        private static void OpenCitationFreqStatistic()
        {
            CitationFreqStatistic w = new CitationFreqStatistic();
            w.Show();
        }

        /// <summary>
        /// Moves the Word selection to the bibliography entry of a citation under the cursor. With
        /// one cited item, that item's bibliography text is used. With several, the user picks one
        /// in a dialog. The chosen text minus its first eight characters is searched in the
        /// document, and the selection is widened to the paragraph that holds the match.
        /// </summary>
        public static void BiblioLocator()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            try
            {
                BibliographyLocation bibliographyLocation = new BibliographyLocation(doc);
                List<InTextURIs> InTextItems = bibliographyLocation.GetInTextURIsData();
                // A null or empty list from GetInTextURIsData means the cursor is not in a Zotero
                // field.
                if (InTextItems == null || InTextItems.Count == 0)
                {
                    throw new Exception("当前光标不在 Zotero 引用域内！");
                }
                string text_for_search = "";
                if (InTextItems.Count == 1)
                {
                    var item = InTextItems.First();
                    text_for_search = TrimBiblioPrefix(bibliographyLocation.GetCitationBiblio(item.URIs));
                }
                else
                {
                    // Items are ordered by Year so that the selection dialog lists them in that
                    // order.
                    var sorted = InTextItems.OrderBy(item => item.Year).ToList();
                    // 2. 弹窗选择
                    string UR = CommandPump.UiInvoke(() =>
                    {
                        var dlg = new WordCoreCitationSelector();
                        dlg.Title = "iEfficientNotesHelper 定位到参考文献";
                        dlg.myListBox.ItemsSource = sorted;
                        bool? ok = dlg.ShowDialog();
                        if (ok != true) return null;
                        return dlg.URIs;   // 用户选中的 URIs 字符串
                    });
                    // A cancelled dialog ends the command quietly, without searching and without
                    // an error.
                    if (string.IsNullOrEmpty(UR)) { return; }

                    text_for_search = TrimBiblioPrefix(bibliographyLocation.GetCitationBiblio(UR));
                    if (text_for_search.IsNullOrEmpty())
                    {
                        throw new Exception("Zotero文献库中未找到该条目！");
                    }
                }

                // Word's Find text is limited to 255 characters, so longer text is cut to its
                // first 254.
                if (text_for_search?.Length > 255) { text_for_search = text_for_search.Substring(0, 254); }
                var find = doc.Application.Selection.Find;
                find.Text = text_for_search?.Trim();
                find.Forward = true;
                // wdFindContinue wraps around to the start of the document, so the entry is found
                // wherever the selection starts.
                find.Wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindContinue;
                find.Format = false;
                find.MatchWholeWord = false;
                find.MatchWildcards = false;
                find.MatchSoundsLike = false;
                find.MatchAllWordForms = false;

                // Type.Missing is passed for all fifteen optional Execute parameters, so the Find
                // settings assigned above stay in effect.
                object missingValue = Type.Missing;
                bool findFlag = find.Execute(ref missingValue, ref missingValue,
                     ref missingValue, ref missingValue,
                         ref missingValue, ref missingValue,
                         ref missingValue, ref missingValue,
                         ref missingValue, ref missingValue,
                         ref missingValue, ref missingValue,
                         ref missingValue, ref missingValue,
                         ref missingValue);

                Selection selection = doc.Application.Selection;

                // Expanding by wdParagraph selects the whole paragraph that contains the current
                // selection. With a match, that is the full bibliography entry.
                object U = WdUnits.wdParagraph;
                selection.Expand(ref U);

                // The not-found error is raised only after the selection has been expanded.
                if (!findFlag)
                {
                    throw new Exception("未找到该文献！");
                }
            }
            finally
            {
                AppConnector.CloseDocument(doc);
            }
        }

        /// <summary>
        /// Drops the first count characters, eight by default. Null or empty input gives an empty
        /// string, and text no longer than count comes back whole. For example, a 20-character
        /// string yields its last 12 characters, and a 6-character one is returned unchanged.
        /// </summary>
        private static string TrimBiblioPrefix(string text, int count = 8)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            if (text.Length <= count)
                return text;

            return text.Substring(count);
        }

        /// <summary>
        /// 插入引用 
        /// </summary>

        public static void InsertCitation()
        {
            // The FastInsert setting picks InsertCitation2, which can merge into a field at the
            // cursor, over InsertCitation1, which always adds a new field.
            if (iNotesHelper.Properties.Settings.Default.FastInsert)
            {
                InsertCitation2();
            }
            else
            {
                InsertCitation1();
            }
        }
        /// <summary>
        /// Inserts a new citation at the selection for the items selected in Zotero's main pane, or
        /// for the parent item of the PDF in the active reader tab. When the document has no style,
        /// it runs SetDocPrefs once and calls itself with retried = true. A second missing style
        /// then throws instead of looping.
        /// </summary>
        public static void InsertCitation1(bool retried = false)
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            // The DocGuard is disposed when the block exits, including when an exception is
            // thrown, so the document handle is always handed back.
            using (new AppConnector.DocGuard(doc))
            {
                ZoteroDocInfo info = new ZoteroDocInfo(doc);
                if (info.StyleID.IsNullOrEmpty())
                {
                    if (retried) throw new Exception("文档尚未关联有效的 Zotero 引用格式，请先在 Zotero 中设置该文档的文献样式。");
                    SetDocPrefs();
                    InsertCitation1(true);
                    return;
                }
                // StyleID is serialized with JsonConvert below, so it enters the script as a
                // quoted string literal.
                string StyleID = info.StyleID;


                // The script returns {data: {inText, CSL_CITATION}, error}. inText is the style's
                // rendered citation from citeproc's previewCitationCluster in text format.
                // CSL_CITATION holds a random citationID, noteIndex 0, and per item its id, its
                // URI and only the listed CSL fields. An empty selection, or a PDF without a
                // parent item, sets error and leaves data null.
                JToken result = JSRunner.RunJsCode($@"            function GetFieldItemData(mItem) {{
                let keys = ['id', 'type', 'collection-title', 'container-title', 'DOI', 'ISSN', 'issue', 'journalAbbreviation',
                    'language', 'license', 'note', 'page', 'source', 'title', 'title-short', 'volume',
                    'author', 'issued']
                let jsonItem = Zotero.Utilities.itemToCSLJSON(mItem)
                jsonItem.id = mItem.id
                return Object.fromEntries(keys.map(key => [key, jsonItem[key]]))
            }}
            function GetCitationItem(mItem) {{
                return {{
                    id: mItem.id,
                    uris: [Zotero.URI.getItemURI(mItem)],
                    itemData: GetFieldItemData(mItem)
                }}
            }}
            function GetCSL_CITATION(items) {{
                let citationItems = items.map(item => GetCitationItem(item));
                return {{
                    ""citationID"": Zotero.randomString(8),
                    ""properties"": {{
                        ""noteIndex"": 0
                    }},
                    ""citationItems"": citationItems,
                    ""schema"": ""https://github.com/citation-style-language/schema/raw/master/csl-citation.json""
                }}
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
            let styleName = {JsonConvert.SerializeObject(StyleID)};

            let Zotero_Tabs = Zotero.getMainWindow().Zotero_Tabs;
            let result = {{
                ""data"": null,
                ""error"": """"
            }};
            var items;
            if (Zotero_Tabs._selectedID == 'zotero-pane') {{
                items = Zotero.getActiveZoteroPane().getSelectedItems();
                if (items.length == 0) {{
                    result.error = ""当前未选中任何条目！"";
                    return result;
                }}
            }} else {{
                let pdfitem = Zotero.Reader.getByTabID(Zotero_Tabs._selectedID)._item;
                if (!pdfitem.parentItem) {{
                    result.error = ""当前文档没有父条目，建议完善后再使用"";
                    return result;
                }}
                items = [pdfitem.parentItem];
            }}

            result.data = {{
                inText: GetCitationText(styleName, items),
                CSL_CITATION: GetCSL_CITATION(items)
            }}
            return (result)");

                // A non-empty error from the script becomes an exception carrying the script's
                // message.
                if (!((string)result["error"]).IsNullOrEmpty()) { throw new Exception((string)result["error"]); }

                //* result = { data: {inText="",CSL_CITATION={ }},error="" }
                JToken data = result["data"];
                // When data is missing, the method returns without touching the document.
                if (data == null) { return; }
                Microsoft.Office.Interop.Word.Fields fields = doc.Fields;
                Range range = doc.Application.Selection.Range;
                object type = WdFieldType.wdFieldQuote; // QUOTE "文本" 只显示文本；17 是 AUTHOR 域，会把文本写进文档作者属性
                // The text is wrapped in quotes and spaces, so the QUOTE field displays it as its
                // result. For example, inText (Smith, 2020) shows as (Smith, 2020).
                object inText = " \"" + (string)data["inText"] + "\" ";
                object displayResult = true;
                Field thisfield = fields.Add(range, ref type, ref inText, ref displayResult);

                // Replacing the field code after Add keeps the displayed QUOTE result while the
                // code now carries the CSL citation JSON on a single line, because of
                // Formatting.None.
                thisfield.Code.Text = "ADDIN ZOTERO_ITEM CSL_CITATION " + data["CSL_CITATION"]?.ToString(Formatting.None);

                // The new field is wrapped so that ColorField can recolor it when AutoColor is on.
                var currentZoteroField = new CurrentZoteroField(thisfield, false);

                if (iNotesHelper.Properties.Settings.Default.AutoColor)
                {
                    currentZoteroField.ColorField();
                }
            }
        }
        /// <summary>
        ///     光标是否在Zotero引用域内
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static bool IsInZoteroField(Document doc)
        {

            // 循环遍历文档中的所有域
            foreach (Field field in doc.Application.Selection.Paragraphs[1].Range.Fields)
            {
                // 扩大限制，避免不同域交叉重叠判断
                Range fieldrange = field.Result;
                // The result range is widened to the left by the code length plus 2 and to the
                // right by 2, so a cursor on the field code or its braces also counts. For
                // example, a result at 100–120 with a 30-character code gives 68–122.
                fieldrange.SetRange(fieldrange.Start - 2 - field.Code.Text.Length, fieldrange.End + 2);

                if (doc.Application.Selection.InRange(fieldrange))
                {
                    // 判断光标是否位于该域中
                    return true; // 光标位于文本域中
                }
            }
            return false; // 光标不位于任何文本域中


        }
        /// <summary>
        /// Works like InsertCitation1 when the selection is outside a field. Inside a field, it
        /// merges instead: the field's existing URIs go into the script and are resolved and
        /// appended after the newly selected items. The combined citation then replaces that
        /// field's result text and code in place.
        /// </summary>
        public static void InsertCitation2(bool retried = false)
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {

                ZoteroDocInfo info = new ZoteroDocInfo(doc);
                if (info.StyleID.IsNullOrEmpty())
                {
                    if (retried) throw new Exception("文档尚未关联有效的 Zotero 引用格式，请先在 Zotero 中设置该文档的文献样式。");
                    SetDocPrefs();
                    InsertCitation2(true);
                    return;
                }

                CurrentZoteroField ThisField;
                string script;
                if (IsInZoteroField(doc))
                {
                    ThisField = new CurrentZoteroField(doc, true);
                    // The existing URIs become JSON array text, which the merge script embeds
                    // directly as a JavaScript array literal.
                    string oldURIs = JArray.FromObject(ThisField.GetURIs()).ToString();
                    // This script matches the plain insert script except for the oldURIs loop at
                    // its end. Resolvable old items are pushed after the new ones, so the new
                    // selection comes first in the citation, and unresolvable URIs are skipped.
                    script = @"    function GetFieldItemData(mItem) {
   	let keys = ['id', 'type', 'collection-title', 'container-title', 'DOI', 'ISSN', 'issue', 'journalAbbreviation',
      		'language', 'license', 'note', 'page', 'source', 'title', 'title-short', 'volume',
      		'author', 'issued']
   	let jsonItem = Zotero.Utilities.itemToCSLJSON(mItem)
   	jsonItem.id = mItem.id
   	return Object.fromEntries(keys.map(key => [key, jsonItem[key]]))
}
function GetCitationItem(mItem) {
   	return {
      		id: mItem.id,
      		uris: [Zotero.URI.getItemURI(mItem)],
      		itemData: GetFieldItemData(mItem)
   	}
}
function GetCSL_CITATION(items) {
   	let citationItems = items.map(item => GetCitationItem(item));
   	return {
      		""citationID"": Zotero.randomString(8),
      		""properties"": {
      			""noteIndex"": 0
      		},
      		""citationItems"": citationItems,
      		""schema"": ""https://github.com/citation-style-language/schema/raw/master/csl-citation.json""
   	}
}
function GetCitationText(styleName, items) {
   	var style = Zotero.Styles.get(styleName);
   	var locale = style.locale;
   	var csl = style.getCiteProc(locale);
   	csl.updateItems(items.map((item) => item.id));
   	var citation = {
      		citationItems: items.map((item) => ({ id: item.id })),
      		properties: {}
   	};
   	return csl.previewCitationCluster(citation, [], [], ""text"");
}
let styleName = " + JsonConvert.SerializeObject(info.StyleID) + @";


const Zotero_Tabs = Zotero.getMainWindow().Zotero_Tabs;
let result = {
   	""data"": null,
   	""error"": """"
};
var items;
if (Zotero_Tabs._selectedID == 'zotero-pane') {
   	items = Zotero.getActiveZoteroPane().getSelectedItems();
   	if (items.length == 0) {
      		result.error = ""当前未选中任何条目！"";
      		return result;
   	}
} else {
   	let pdfitem = Zotero.Reader.getByTabID(Zotero_Tabs._selectedID)._item;
   	if (!pdfitem.parentItem) {
      		result.error = ""当前文档没有父条目，建议完善后再使用"";
      		return result;
   	}
   	items = [pdfitem.parentItem];
}

var oldURIs=" + oldURIs + @";

for (let uri of oldURIs) {
   	let nitem=await Zotero.URI.getURIItem(uri)	
   	if (nitem)	items.push(nitem);
}

result.data = {
   	inText: GetCitationText(styleName, items),
   	CSL_CITATION: GetCSL_CITATION(items)
}
return (result)";
                }
                else
                {
                    script = @"            function GetFieldItemData(mItem) {
                let keys = ['id', 'type', 'collection-title', 'container-title', 'DOI', 'ISSN', 'issue', 'journalAbbreviation',
                    'language', 'license', 'note', 'page', 'source', 'title', 'title-short', 'volume',
                    'author', 'issued']
                let jsonItem = Zotero.Utilities.itemToCSLJSON(mItem)
                jsonItem.id = mItem.id
                return Object.fromEntries(keys.map(key => [key, jsonItem[key]]))
            }
            function GetCitationItem(mItem) {
                return {
                    id: mItem.id,
                    uris: [Zotero.URI.getItemURI(mItem)],
                    itemData: GetFieldItemData(mItem)
                }
            }
            function GetCSL_CITATION(items) {
                let citationItems = items.map(item => GetCitationItem(item));
                return {
                    ""citationID"": Zotero.randomString(8),
                    ""properties"": {
                        ""noteIndex"": 0
                    },
                    ""citationItems"": citationItems,
                    ""schema"": ""https://github.com/citation-style-language/schema/raw/master/csl-citation.json""
                }
            }
            function GetCitationText(styleName, items) {
                var style = Zotero.Styles.get(styleName);
                var locale = style.locale;
                var csl = style.getCiteProc(locale);
                csl.updateItems(items.map((item) => item.id));
                var citation = {
                    citationItems: items.map((item) => ({ id: item.id })),
                    properties: {}
                };
                return csl.previewCitationCluster(citation, [], [], ""text"");
            }
            let styleName = " + JsonConvert.SerializeObject(info.StyleID) + @";

            let Zotero_Tabs = Zotero.getMainWindow().Zotero_Tabs;
            let result = {
                ""data"": null,
                ""error"": """"
            };
            var items;
            if (Zotero_Tabs._selectedID == 'zotero-pane') {
                items = Zotero.getActiveZoteroPane().getSelectedItems();
                if (items.length == 0) {
                    result.error = ""当前未选中任何条目！"";
                    return result;
                }
            } else {
                let pdfitem = Zotero.Reader.getByTabID(Zotero_Tabs._selectedID)._item;
                if (!pdfitem.parentItem) {
                    result.error = ""当前文档没有父条目，建议完善后再使用"";
                    return result;
                }
                items = [pdfitem.parentItem];
            }

            result.data = {
                inText: GetCitationText(styleName, items),
                CSL_CITATION: GetCSL_CITATION(items)
            }
            return (result)";
                }

                // The script is picked above by whether the selection was inside a field at that
                // moment.
                JToken result = JSRunner.RunJsCode(script);

                // A non-empty error from the script becomes an exception before anything in the
                // document changes.
                if (!((string)result["error"]).IsNullOrEmpty()) { throw new Exception((string)result["error"]); }

                //* result = { data: {inText="",CSL_CITATION={ }},error="" }
                JToken data = result["data"];
                if (data == null) { return; }

                // The field check runs again after the script to choose between adding a new field
                // and rewriting the one at the cursor.
                if (!IsInZoteroField(doc))
                {
                    Microsoft.Office.Interop.Word.Fields fields = doc.Fields;
                    Range range = doc.Application.Selection.Range;
                    object type = WdFieldType.wdFieldQuote; // QUOTE "文本" 只显示文本；17 是 AUTHOR 域，会把文本写进文档作者属性
                    object inText = " \"" + (string)data["inText"] + "\" ";
                    object displayResult = true;
                    Field thisfield = fields.Add(range, ref type, ref inText, ref displayResult);

                    thisfield.Code.Text = "ADDIN ZOTERO_ITEM CSL_CITATION " + data["CSL_CITATION"]?.ToString(Formatting.None);

                    ThisField = new CurrentZoteroField(thisfield, false);
                }
                else
                {
                    // The field at the cursor is looked up again here, and both its visible result
                    // and its code are overwritten. A null inText leaves an empty result.
                    ThisField = new CurrentZoteroField(doc, true);
                    Field thisfield = ThisField.GetField();
                    thisfield.Result.Text = (string)data["inText"] ?? "";
                    thisfield.Code.Text = "ADDIN ZOTERO_ITEM CSL_CITATION " + data["CSL_CITATION"]?.ToString(Formatting.None);
                }
                // ThisField refers to the new field or the rewritten one, depending on the branch
                // taken above.
                if (iNotesHelper.Properties.Settings.Default.AutoColor)
                {
                    ThisField.ColorField();
                }
            }
        }
        /// <summary>
        /// Toggles custom text on the Zotero field at the cursor. When properties.custom already
        /// has content, the custom text is deleted and the result is regenerated from Zotero for
        /// the field's URIs in the document style. Otherwise, custom text is added using the
        /// isChineseDoc setting and IsFullWidth.
        /// </summary>
        public static void ConvertInCitationText(bool isChinese = true, bool IsFullWidth = false)
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {
                CurrentZoteroField ThisField = new CurrentZoteroField(doc, true);

                CoreCitation temp = ThisField.CoreCitation;
                if (temp == null)
                { throw new Exception("当前引用域无法解析，可能是 Zotero 域已损坏！"); }
                // A missing properties object is created so that the custom check below has
                // something to read.
                if (temp.properties == null) { temp.properties = new Properties(); }

                if (!temp.properties.custom.IsNullOrEmpty())
                {
                    ThisField.DeleteCustomText();
                    ZoteroDocInfo info = new ZoteroDocInfo(doc);
                    // CoreCitation is read again after DeleteCustomText. The URIs of all items are
                    // flattened into one JSON array before the style text is requested.
                    var jsonuri = ThisField.CoreCitation?.citationItems?.SelectMany(item => item.uris)?.ToJson();
                    // With no URIs or no style, the method returns before the result text is
                    // rewritten and before recoloring.
                    if (jsonuri == null || info == null || info?.StyleID == null) { return; }

                    string text = ZoteroINFO.GetCitationTextFromZotero(jsonuri, info.StyleID);
                    ThisField.GetField().Result.Text = text;
                }
                else
                {
                    ThisField.AddCustomText(iNotesHelper.Properties.Settings.Default.isChineseDoc, IsFullWidth);
                }
                if (iNotesHelper.Properties.Settings.Default.AutoColor)
                {
                    ThisField.ColorField();
                }

            }
        }

        /// <summary>
        /// Opens Zotero's edit-citation dialog for the field at the cursor and blocks until the
        /// user is done. It waits for a MozillaDialogClass window within the 8000 limit given to
        /// WaitForWindowByClassName, and if one appears, waits for it to close. Only then does it
        /// recolor.
        /// </summary>
        public static void EditCitation()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {
                CurrentZoteroField ThisField = new CurrentZoteroField(doc, true);

                // Any other field type, or no field at all, stops the command before Zotero is
                // asked to do anything.
                if (!ThisField.IsZoteroField())
                {
                    throw new Exception("非Zotero域！");
                }

                Zotero.Commander.Run(doc, ZoteroCommand.editCitation, true);
                int hwnd = Win.WaitForWindowByClassName("MozillaDialogClass", 8000);
                // A zero handle means no dialog was found, and the method goes straight on to
                // recoloring.
                if (hwnd != 0)
                {
                    Win.WaitForWindowClose(hwnd);
                }

                if (iNotesHelper.Properties.Settings.Default.AutoColor)
                {
                    ThisField.ColorField();
                }
            }
        }
        /// <summary>
        /// Opens the Zotero item or its PDF for a citation at the cursor, depending on the
        /// OpenItemType setting. That setting must equal one of the two values compared below, or
        /// an exception is thrown. One item opens directly, several bring up a selector dialog, and
        /// no usable items do nothing.
        /// </summary>
        public static void ViewItem()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {
                CurrentZoteroField ThisField = new CurrentZoteroField(doc, true);
                // Items without itemData are dropped. Each remaining item becomes an InTextURIs
                // whose label is the creator plus the year, or [No Date] when there is no year.
                var ZoteroDBs = ThisField.CoreCitation?.citationItems?
                .Where(item => item?.itemData != null)
                .Select(item =>
                {
                    string Year = item.itemData?.issued?.GetYear() ?? "[No Date]";
                    string Text = $"{item.itemData?.GetCitationCreator() ?? ""} ({Year})"; // 如 Darwin (1882)

                    // Null uris become the text "[]", so every entry passes a JSON array string on
                    // to OpenItems.
                    string uris = item.uris?.ToJson(false, false, false) ?? "[]";

                    return new InTextURIs()
                    {
                        InText = Text,
                        Year = Year,
                        URIs = uris
                    };
                })
                .OrderBy(x => x.InText)
                .ThenBy(x => x.Year)
                .ToList();


                // A null list fails both the Count == 1 and Count > 1 tests, so no citation means
                // no action.
                if (ZoteroDBs?.Count == 1)
                {
                    JToken result;
                    if (iNotesHelper.Properties.Settings.Default.OpenItemType == "定位条目")
                    {
                        result = OpenItems.ItemByURI(ZoteroDBs[0].URIs);
                    }
                    else if (iNotesHelper.Properties.Settings.Default.OpenItemType == "定位PDF")
                    {
                        result = OpenItems.PDFByURI(ZoteroDBs[0].URIs);
                    }
                    else
                    {
                        throw new Exception("程序发生异常，获得未知参数！");
                    }
                    // The script result is mapped to ZoteroJSResult, and a non-empty ERROR is
                    // rethrown as an exception.
                    ZoteroJSResult temp = result.ToObject<ZoteroJSResult>();
                    if (!String.IsNullOrEmpty(temp?.ERROR)) { throw new Exception(temp?.ERROR); }
                }
                else if (ZoteroDBs?.Count > 1)
                {

                    List<InTextURIs> sorted = ZoteroDBs;
                    // 然后把 selectedUris 交给 Zotero 定位函数
                    string selectedUris = CommandPump.UiInvoke(() =>
                    {
                        var dlg = new WordCoreCitationSelector
                        {
                            myListBox = { ItemsSource = sorted },
                            Title = "iEfficientNotesHelper 一键回看"
                        };

                        // ShowDialog returns bool?, so comparing it to true treats both false and
                        // null as a cancel.
                        bool ok = dlg.ShowDialog() == true;
                        if (!ok) return null;
                        return dlg.URIs; // 用户选中的 URIs 字符串
                    });
                    // A cancelled dialog ends the command without opening anything.
                    if (selectedUris != null)
                    {
                        JToken result;

                        if (iNotesHelper.Properties.Settings.Default.OpenItemType == "定位条目")
                        {
                            result = OpenItems.ItemByURI(selectedUris);
                        }
                        else if (iNotesHelper.Properties.Settings.Default.OpenItemType == "定位PDF")
                        {
                            result = OpenItems.PDFByURI(selectedUris);
                        }
                        else
                        {
                            throw new Exception("程序发生异常，获得未知参数！");
                        }
                        ZoteroJSResult build2 = result.ToObject<Common.ZoteroJSResult>();
                        if (!String.IsNullOrEmpty(build2?.ERROR)) { throw new Exception(build2?.ERROR); }
                    }
                }
            }

        }
        /// <summary>
        /// Runs Zotero's add-bibliography command. With AutoColor on, it then pauses 1000 ms and
        /// recolors every Zotero field in the document.
        /// </summary>
        public static void AddBibliography()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {
                Zotero.Commander.Run(doc, ZoteroCommand.addBibliography);
                if (iNotesHelper.Properties.Settings.Default.AutoColor)
                {
                    Thread.Sleep(1000);
                    // Word's Fields collection is 1-based, and Count is read again on each pass.
                    // Fields that fail IsZoteroField are left untouched.
                    for (int i = 1; i <= doc.Fields.Count; i++)
                    {
                        CurrentZoteroField temp = new CurrentZoteroField(doc.Fields[i], true);
                        if (temp.IsZoteroField())
                        {
                            temp.ColorField();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs Zotero's document-preferences command and waits for the dialog with the title and
        /// class given below. When the dialog is found, it is brought to the front and this method
        /// blocks until it closes, then pauses 500 ms. InsertCitation1 and InsertCitation2 call
        /// this method from inside their own guarded block when the document has no style.
        /// </summary>
        public static void SetDocPrefs()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {
                Zotero.Commander.Run(doc, ZoteroCommand.setDocPrefs, true);
                var win = Win.WaitForWindowByTitleAndClass("Zotero - Document Preferences", "MozillaDialogClass", 8000);
                // A null result means no matching window appeared, and the method skips straight
                // to the pause.
                if (win != null)
                {
                    win.ActivateWindow();
                    Win.WaitForWindowClose(win.Hwnd);
                }
                Thread.Sleep(500);
            }
        }


        /// <summary>
        /// Only runs Zotero's remove-codes command on the active document. There is no recoloring
        /// step.
        /// </summary>
        public static void RemoveCodes()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {

                Zotero.Commander.Run(doc, ZoteroCommand.removeCodes);
            }
        }


        /// <summary>
        /// Runs Zotero's refresh command, then recolors Zotero fields after a 1000 ms pause when
        /// AutoColor is on, the same way AddBibliography does.
        /// </summary>
        public static void Refresh()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {
                Zotero.Commander.Run(doc, ZoteroCommand.refresh);
                if (iNotesHelper.Properties.Settings.Default.AutoColor)
                {
                    Thread.Sleep(1000);
                    for (int i = 1; i <= doc.Fields.Count; i++)
                    {
                        CurrentZoteroField temp = new CurrentZoteroField(doc.Fields[i], true);
                        if (temp.IsZoteroField())
                        {
                            temp.ColorField();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Imports the items cited in the document into Zotero and links the fields to them. It
        /// gathers itemData from every Zotero field, asks a script to find or import each item, and
        /// then appends the returned Zotero URI to each matching citation item before writing the
        /// citation JSON back to its field.
        /// </summary>
        public static void ReferenceExtractor()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {

                List<JToken> References = new List<JToken>();
                foreach (Field field in doc.Fields)
                {
                    CurrentZoteroField field2 = new CurrentZoteroField(field, checkZoteroField: true);
                    if (field2.IsZoteroField())
                    {
                        // SelectTokens takes the itemData of every citation item in this field. A
                        // field without a parsed citation adds nothing.
                        References.AddRange(field2?.JObjectCoreCitation?.SelectTokens("citationItems[*].itemData") ?? Enumerable.Empty<JToken>());
                    }
                }

                // Keeps the first itemData per id. For example, ids 5, 5 and 7 leave two entries,
                // 5 and 7. Items without an id all share one null-key group, so only the first of
                // them is kept.
                References = References
                    .GroupBy(item => item["id"]?.ToString())
                    .Select(d => d.FirstOrDefault())
                    .ToList();
                // The JSON array is embedded directly as a JavaScript array literal.
                string jsonArray = References.ToJson(false, false, false);
                // For each item, the script searches the user library with joinMode any, so either
                // an exact DOI match or a title containing the given title is enough, and it takes
                // the first hit. Items with neither a DOI nor a title are not searched. All
                // unfound items are imported with the translator id given here into the selected
                // collection. URIs come back keyed by raw DOI and by upper-cased title.
                JToken JSResult = JSRunner.RunJsCode($@"var items ={jsonArray};
var userID = Zotero.Libraries.userLibrary.libraryTypeID;
async function translate(text, translator) {{
    let Collection = Zotero.getActiveZoteroPane().getSelectedCollection();
    let libraryID = Collection?.libraryID;
    const translation = new Zotero.Translate.Import()
    translation.setString(text);
    translation.setTranslator(translator)
    let newItems = await translation.translate({{
        libraryID: libraryID,
        collections: Collection ? [Collection.id] : undefined
    }});
    return newItems;
}}
let updateTitleItems = {{}};
let updateDOIItems = {{}};
let unFoundItems = [];

for (let item of items) {{
    let title = item.title;
    let DOI = item.DOI;
    //zotero中能检索到的，直接获取关联信息，用于后续关联
    let s = new Zotero.Search();
    s.libraryID = Zotero.Libraries.userLibraryID;
    s.addCondition('noChildren', 'true');
    s.addCondition('recursive', 'true');
    s.addCondition('joinMode', 'any');
    if (DOI) s.addCondition('DOI', 'is', DOI.trim());
    if (title) s.addCondition('title', 'contains', title.trim());

    //没有DOI也没有标题的条目检索不到，直接添加
    var ids = (DOI || title) ? await s.search() : [];
    if (ids.length > 0) {{
        let item = Zotero.Items.get(ids[0]);

        if (title) updateTitleItems[title.toUpperCase()] = Zotero.URI.getItemURI(item);
        if (DOI) updateDOIItems[DOI] = Zotero.URI.getItemURI(item);
    }} else {{
        unFoundItems.push(item);
    }}
}}
//搜索不到的，添加到Zotero库中，并获取关联信息，用于后续关联
var NewAddingItem = await translate(JSON.stringify(unFoundItems), ""bc03b4fe-436d-4a1f-ba59-de4d2d7a63f7"");
for (let item of NewAddingItem) {{
    let key = item.key;
    let title = item.getField(""title"");
    let DOI = item.getField(""DOI"");
    updateTitleItems[title.toUpperCase()] = Zotero.URI.getItemURI(item);
    if (DOI) updateDOIItems[DOI] = Zotero.URI.getItemURI(item);
}}
return {{
    ""title"": updateTitleItems,
    ""DOI"": updateDOIItems
}};");

                // When the script returns nothing, both dictionaries stay null, and the null
                // checks below then skip every lookup.
                Dictionary<string, string> titlesFromZotero = JSResult?["title"]?.ToObject<Dictionary<string, string>>();
                Dictionary<string, string> DOIsFromZotero = JSResult?["DOI"]?.ToObject<Dictionary<string, string>>();
                foreach (Field field in doc.Fields)
                {
                    CurrentZoteroField field2 = new CurrentZoteroField(field, checkZoteroField: true);
                    if (field2.IsZoteroField())
                    {
                        if (field2?.JObjectCoreCitation is JObject coreCitation &&
                            coreCitation.SelectToken("citationItems") is JArray citationItems)
                        {
                            foreach (JToken citationItem in citationItems)
                            {
                                string DOI = citationItem["itemData"]?["DOI"]?.ToString();
                                // The title is upper-cased so it matches the keys the script built
                                // with toUpperCase.
                                string title = citationItem["itemData"]?["title"]?.ToString()?.ToUpper();

                                string uri = null;

                                // A DOI match is tried first, and the upper-cased title is tried
                                // only when the DOI is empty or not found.
                                if (!string.IsNullOrEmpty(DOI) && DOIsFromZotero != null && DOIsFromZotero.TryGetValue(DOI, out var doiUri))
                                {
                                    // 优先：DOI 命中
                                    uri = doiUri;
                                }
                                else if (!string.IsNullOrEmpty(title) && titlesFromZotero != null && titlesFromZotero.TryGetValue(title, out var titleUri))
                                {
                                    // 次选：标题兜底
                                    uri = titleUri;
                                }

                                if (!string.IsNullOrEmpty(uri))
                                {
                                    var urisJArray = citationItem["uris"] as JArray;
                                    if (urisJArray != null)
                                    {
                                        // A URI already present in uris is not added again, so
                                        // running the command twice does not duplicate links.
                                        bool has = urisJArray.Any(v => (string)v == uri);
                                        if (!has) urisJArray.Add(uri);
                                    }
                                }
                            }
                            // The edited JObject is handed back through the JObjectCoreCitation
                            // setter for every parsed field, even when no URI was added.
                            field2.JObjectCoreCitation = coreCitation;
                        }
                    }
                }
                QuickerMessage.ShowMessage("已导入Zotero文件库，并进行了关联！");
            }
        }
        /// <summary>
        /// Syncs a Zotero collection, named inside the script, with the items cited in the
        /// document. The script uses that collection when exactly one undeleted one exists and
        /// creates a new one otherwise. It removes child items whose URI is not cited, strikes
        /// items already present off the list, and adds the remaining ones by ID.
        /// </summary>
        public static void LiteratureArchiving()
        {
            Document doc = AppConnector.GetSafeActiveDocument();
            using (new AppConnector.DocGuard(doc))
            {
                List<string> uris = new List<string>();
                foreach (Field field in doc.Fields)
                {
                    CurrentZoteroField field2 = new CurrentZoteroField(field, checkZoteroField: true);
                    if (field2.IsZoteroField())
                    {
                        try
                        {
                            // A field whose citation or citationItems is null makes AddRange
                            // throw, and the empty catch then skips that field.
                            uris.AddRange(field2?.CoreCitation?.citationItems?.SelectMany(item => item.uris).ToList());
                        }
                        catch { }

                    }
                }
                // Duplicate URIs cited by several fields are collapsed, so each item is handled
                // once by the script.
                uris = uris.Distinct().ToList();
                string jsonArray = uris.ToJson(false, false, false);
                // removeItemOnce shrinks URIs as items already in the collection are seen, so only
                // URIs not yet in the collection are turned into IDs and added at the end.
                JSRunner.RunJsCode($@"let URIs ={jsonArray};
var collIDs = await Zotero.Collections.getAllIDs(Zotero.Libraries.userLibraryID);
const CurrentIDs = collIDs.filter(x => Zotero.Collections.get(x).name == ""【【【CURRENT】】】"" && !Zotero.Collections.get(x).deleted);
var collection;
if (CurrentIDs.length == 1) {{
    collection = Zotero.Collections.get(CurrentIDs[0]);
}} else {{
    collection = new Zotero.Collection();
    collection.name = ""【【【CURRENT】】】""
    await collection.saveTx();
}}
function removeItemOnce(arr, value) {{
    var index = arr.indexOf(value);
    if (index > -1) {{
        arr.splice(index, 1);
    }}
    return arr;
}}
await Zotero.DB.executeTransaction(async function () {{
    for (let item of collection.getChildItems()) {{
        let itemuri = Zotero.URI.getItemURI(item);
        let hasit = URIs.includes(itemuri);
        if (!hasit) {{
            item.removeFromCollection(collection.id);
            item.saveTx();
        }} else {{
            removeItemOnce(URIs, itemuri);
        }}
    }}
}})
let newIDs = URIs.map(uri => Zotero.URI.getURIItemID(uri));
await Zotero.DB.executeTransaction(async function () {{
    await collection.addItems(newIDs);
    await collection.saveTx();
}}) ");
            }

        }
    }
}
