/*
 * Reads the annotation, PDF page or library item currently selected in Zotero by passing a
 * generated script to JSRunner.RunJsCode, and turns the result into a note pasted into another
 * application. GetCurrentAnnotation builds the script from settings and the window title and
 * deserializes what comes back. SendAnnotationToAPP and SendAnnotationToTYPST both start from it,
 * copy any annotation image into the configured folder, put text on the clipboard, bring a target
 * window forward and optionally send Ctrl+V. GetHMLText picks the note template by item type and
 * note format, and ClipboardHelper writes CF_HTML plus plain text with retries.
 */
using iNotesHelper;
using iNotesHelper.Properties;
using Newtonsoft.Json;
using Quicker.Public.Extensions;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media.Media3D;


namespace brataLia.Zotero
{
    public static class AnnotationManager
    {
        /// <summary>
        /// The script looks at the Zotero window whose title is passed in and returns one Result
        /// object: an Items result for a single item selected in the library pane, a PDF result for
        /// the open reader page when no annotation is found, or the selected annotation itself.
        /// Every field starts as an empty string, and ErrorMSG is filled when no usable selection
        /// exists. An empty title never ends in " - Zotero", so unless a reader has an empty title
        /// it yields the error result.
        /// </summary>
        public static Annotation GetCurrentAnnotation(string ZoteroWinTitle = "")
        {
            var StartSever = Settings.Default.StartServer ? "true" : "false";
            // Serialized as a JSON string so quotes and backslashes in the title survive inside
            // the script; null becomes an empty title.
            var TitleLiteral = JsonConvert.SerializeObject(ZoteroWinTitle ?? "");
            // In the library pane (title ending in " - Zotero" and the pane's tab selected)
            // exactly one selected item is required, and its URL names a collection only when the
            // item belongs to exactly one collection. Otherwise the readers are scanned for one
            // whose title, cut to 255 characters, matches the window title. In the main window a
            // match takes the selected tab's reader, and in a separate window it takes the
            // matching reader itself. Citation text is the first creator plus ", " and the year;
            // for a Chinese first creator it joins family and given names of up to two creators,
            // or adds a suffix for three or more.
            var code = $@"let zoteroTitle = {TitleLiteral};             
let startSever = {StartSever};
let severurl = `http://localhost:${{{Settings.Default.Port}}}/Zotero/`;
let Result = {{
    'ItemType': """",
    'CitationText': """",
    'AnnotationText': """",
    'AnnotationComment': """",
    'URL': """",
    'ImagePath': """",
    'Title': """",
    'DOI': """",
    'ErrorMSG': """"
}};

var currentReader;
let Zotero_Tabs = Zotero.getMainWindow().Zotero_Tabs;
let isInMainWindow = zoteroTitle.endsWith("" - Zotero"");
function getInTextCitation(item, joinSeparator = ""与"", eta = ""等"") {{
    let Creators = item._creators;
    let isChinese = /[\u4e00-\u9fa5]+/.test(item.firstCreator);
    let result = """";
    if (isChinese) {{
        if (Creators.length == 1) {{
            result = Creators[0].lastName + Creators[0].firstName;
        }} else if (Creators.length == 2) {{
            result = Creators[0].lastName + Creators[0].firstName + joinSeparator + Creators[1].lastName + Creators[1].firstName;
        }} else {{
            result = Creators[0].lastName + Creators[0].firstName + eta;
        }}
    }} else {{
        result = item.firstCreator;
    }}
    return result + "", "" + Zotero.Date.strToDate(item.getField(""date"")).year;
}}

if (isInMainWindow && Zotero_Tabs.selectedID == ""zotero-pane"") {{
    // 在Zotero普通条目界面下
    let items = Zotero.getActiveZoteroPane().getSelectedItems();
    var collection = Zotero.getActiveZoteroPane().getSelectedCollection()
    if (items.length == 0) {{
        Result.ErrorMSG = ""未选中任何条目！"";
        return Result;
    }} else if (items.length > 1) {{
        Result.ErrorMSG = ""笔记模式，仅支持单篇文献！！"";
        return Result;
    }} else {{
        let citem = items[0];
        let collection;
        let Collections = await citem?.getCollections();
        if (Collections.length == 1) {{
            collection = Zotero.Collections.get(Collections[0]);
        }}
        Result.ItemType = ""Items"";
        Result.CitationText = getInTextCitation(citem);
        Result.DOI = citem.getField(""DOI"");
        Result.Title = citem.getField(""title"");
        let grp = citem.library.groupID ? `groups/${{citem.library.groupID}}/` : ""library/"";
        let URL = collection ? `zotero://select/${{grp}}collections/${{collection.key}}/items/${{citem.key}}` : `zotero://select/${{grp}}items/${{citem.key}}`;
        Result.URL = startSever ? URL.replace(""zotero://"", severurl) : URL;
        return Result;
    }}
}}

for (let mreader of Zotero.Reader._readers) {{

    if (isInMainWindow && ((mreader._title + "" - Zotero"").substring(0,255) == zoteroTitle) ) {{
        // 在Zotero internalReader界面下 
        currentReader = Zotero.Reader.getByTabID(Zotero_Tabs.selectedID);
        break;
    }}
    else {{
        if (!isInMainWindow && (mreader._title.substring(0,255) == zoteroTitle)) {{
            // 在Zotero New Window窗口中
            currentReader = mreader;
            break;
        }}
    }}
}}
if (!currentReader) {{
    Result.ErrorMSG = ""不在Zotero界面下，请在Zotero界面下操作！"";
    return Result;
}}
let pdfitem = Zotero.Items.get(currentReader.itemID);
if (!pdfitem) {{
    Result.ErrorMSG = ""未取到PDF条目，请在阅读器里重新打开文献后再试。"";
    return Result;
}}
let mItem = pdfitem.parentItem;
var annotation = null;
let pv = null;
try {{ pv = currentReader._internalReader._primaryView; }} catch (e) {{}}
// 2026-11-19 修复：Zotero.version[0] 只取一个字符，遇到 10.x 会得到 ""1""，
// 7/8 与 6 两个分支都不进，annotation 保持 null，随后读 annotationPosition 就抛 TypeError。
// 改为按第一个点号前的完整主版本号判断，>= 7 一律走新版。
let zoteroMajor = parseInt(String(Zotero.version || ""0"").split(""."")[0], 10) || 0;

// 没选中批注（或取不到批注条目）时，退回“整篇 PDF”信息，保持旧行为
function returnPdfInfo() {{
    if (!mItem) {{
        Result.ErrorMSG = ""该PDF没有父条目,建议添加父条目后再操作！"";
        return Result;
    }}
    Result.ItemType = ""PDF"";
    Result.CitationText = getInTextCitation(mItem);
    Result.DOI = mItem.getField(""DOI"");
    Result.Title = mItem.getField(""title"");
    let page = 0;
    try {{
        page = pv._iframeWindow.PDFViewerApplication.pdfViewer.currentPageNumber - 1;
    }} catch (e) {{
        try {{ page = currentReader._iframeWindow.PDFViewerApplication.pdfViewer.currentPageNumber - 1; }} catch (e2) {{}}
    }}
    let url = pdfitem.library.isGroup ? Zotero.URI.getItemURI(pdfitem).replace(""http://zotero.org"", ""zotero://open-pdf"") : `zotero://open-pdf/library/items/${{pdfitem.key}}`;
    Result.URL = url + ""?page="" + page;
    if (startSever) Result.URL = Result.URL.replace(""zotero://"", severurl);
    Result.ErrorMSG = """";
    return Result;
}}

// 兼容三种形态：已经是 Zotero 批注条目 / {{key}} / {{id 是 key 或数字}}
function resolveAnnotation(ref) {{
    if (!ref) return null;
    try {{
        if (typeof ref.isAnnotation === ""function"" && ref.isAnnotation()) return ref;
    }} catch (e) {{}}
    let key = ref.key || (typeof ref.id === ""string"" ? ref.id : """");
    key = String(key || """").replace(/^annotation-/, """");
    if (key) {{
        let it = Zotero.Items.getByLibraryAndKey(pdfitem.libraryID, key);
        if (it) return it;
    }}
    let num = (typeof ref.id === ""number"") ? ref.id : parseInt(String(ref.id || """"), 10);
    if (!isNaN(num)) {{
        let it = Zotero.Items.get(num);
        if (it) return it;
    }}
    return null;
}}

if (zoteroMajor >= 7) {{
    // 首选批注弹窗（用户实测可用：_annotationPopup.annotation.id 就是批注 key）
    try {{
        let annObj = pv && pv._annotationPopup;
        annotation = resolveAnnotation(annObj && annObj.annotation ? annObj.annotation : null);
    }} catch (e) {{}}
    // 弹窗不存在时（部分新版阅读器不再暴露该对象），退回阅读器记录的选中批注 key
    if (!annotation) {{
        let selectedKey = """";
        try {{
            let sel = pv && pv._selectedAnnotationIDs;
            if (sel && sel.length) selectedKey = String(sel[sel.length - 1] || """");
        }} catch (e) {{}}
        if (selectedKey) {{
            annotation = Zotero.Items.getByLibraryAndKey(pdfitem.libraryID, selectedKey.replace(/^annotation-/, """"));
        }}
    }}
    if (!annotation) return returnPdfInfo();
}} else if (zoteroMajor === 6) {{
    // zotero 6：从侧栏选中项取批注
    var div = currentReader._iframeWindow.document.querySelector('#annotations>div.annotation.selected');
    if (div && div.getAttribute(""data-sidebar-annotation-id"")) {{
        let annotationID = div.getAttribute(""data-sidebar-annotation-id"");
        annotation = resolveAnnotation({{ id: annotationID }});
    }}
    if (!annotation) return returnPdfInfo();
}} else {{
    // 未知版本：宁可退成 PDF 信息，也不要抛异常
    return returnPdfInfo();
}}

let PDFURL = pdfitem.library.isGroup ? Zotero.URI.getItemURI(pdfitem).replace(""http://zotero.org"", ""zotero://open-pdf"") : `zotero://open-pdf/library/items/${{pdfitem.key}}`;
let pidx = 0;
try {{
    if (annotation.annotationPosition) {{
        let pos = JSON.parse(annotation.annotationPosition);
        pidx = (pos && Number.isFinite(pos.pageIndex)) ? pos.pageIndex : 0;
    }}
}} catch (e) {{ pidx = 0; }}
let hasImage = annotation.annotationType == ""image"" || annotation.annotationType == ""ink"";
Result.ItemType = annotation.annotationType;
let parentOfAnnotation = annotation.parentItem ? annotation.parentItem.parentItem : null;
Result.CitationText = parentOfAnnotation ? getInTextCitation(parentOfAnnotation) : """";
Result.AnnotationText = annotation.annotationText ?? """";
Result.AnnotationComment = annotation.annotationComment ?? """";
Result.URL = `${{PDFURL}}?page=${{pidx}}&annotation=${{annotation.key}}`;
if (startSever) Result.URL = Result.URL.replace(""zotero://"", severurl);
Result.ImagePath = hasImage ? Zotero.Annotations.getCacheImagePath(annotation) : """";
Result.Title = mItem ? (mItem.getField(""title"") ?? """") : """";
Result.DOI = mItem ? (mItem.getField(""DOI"") ?? """") : """";
return Result;";
            // The script takes the Zotero version as the number before the first dot of
            // Zotero.version. From 7 up, the annotation comes from the reader's annotation popup,
            // resolved as an item, a key or a numeric id with any "annotation-" prefix dropped, or
            // else from the last selected-annotation key. Version 6 uses the selected sidebar
            // entry. Other versions, or no annotation, give the PDF result, whose page is the
            // viewer page minus one. An annotation URL carries the zero-based page index from its
            // position JSON (0 if absent) and its key, as in ?page=3&annotation=K. Only image and
            // ink set ImagePath.
            return JSRunner.RunJsCode(code).ToObject<Annotation>();
        }



        /// <summary>
        /// Sends the current selection to the note application named in settings. The note text
        /// comes from GetHMLText, and the first window matching the configured process and class
        /// name is brought forward. Any ErrorMSG from the script is raised as an exception before
        /// an image is copied or the clipboard touched, and a null result does nothing.
        /// </summary>
        public static void SendAnnotationToAPP(string winTitle)
        {
            // Without both names the target window cannot be looked up, so the settings dialog is
            // shown first; the method carries on after it closes with whatever the user entered.
            if (Settings.Default.ProcessName.IsNullOrEmpty() || Settings.Default.ClassName.IsNullOrEmpty())
            {
                var prefsWindow = new PrefsWindow(1);
                prefsWindow.ShowDialog();
            }

            var ann = GetCurrentAnnotation(winTitle);

            if (ann != null)
            {
                if (!string.IsNullOrWhiteSpace(ann.ErrorMSG))
                {
                    throw new Exception( ann.ErrorMSG);
                }
                // With RemoveSpace on, the annotation text passes through Common.RemoveSpaceInText
                // before it reaches any template.
                ann.AnnotationText = Settings.Default.RemoveSpace ? Common.RemoveSpaceInText(ann.AnnotationText) : ann.AnnotationText;
                

                string imgHtmlPath = null;
                // An image is handled only when the script returned a cache image path and an
                // image folder is configured; otherwise imgHtmlPath stays null and the templates
                // get no image path.
                bool hasImage = !ann.ImagePath.IsNullOrEmpty() && !Settings.Default.UDFImagePath.IsNullOrEmpty();
                if (hasImage)
                {
                    // The root is needed to turn the copied file's absolute path into a relative
                    // one below.
                    if (Settings.Default.RootImagePath.IsNullOrEmpty())
                    {
                        throw new Exception("设置窗口中图片根目录不能为空！！");
                    }
                    // The image keeps its file name and overwrites any earlier copy with that
                    // name; CreateDirectory does nothing when the folder exists, and any I/O
                    // failure is rethrown with a readable message and the original as inner
                    // exception.
                    string filename = Path.GetFileName(ann.ImagePath);
                    string image_path = Path.Combine(Settings.Default.UDFImagePath, filename);
                    try
                    {
                        Directory.CreateDirectory(Settings.Default.UDFImagePath);
                        File.Copy(ann.ImagePath, image_path, true);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("复制标注图片失败：" + ex.Message, ex);
                    }
                    // Every occurrence of the root path is removed, then one leading separator.
                    // With root D:\notes and folder D:\notes\img, a.png becomes img\a.png, the
                    // path the templates receive.
                    string img_html_path = image_path.Replace(Settings.Default.RootImagePath, "");
                    if (img_html_path.StartsWith("/") || img_html_path.StartsWith(@"\"))
                    {
                        img_html_path = img_html_path.Remove(0, 1);
                    }
                    imgHtmlPath = img_html_path;
                }

                // The HTML format always carries the note. The plain-text formats carry it too in
                // Markdown mode, for editors that paste plain text only; in HTML mode they are empty.
                string note = GetHMLText(ann, Settings.Default,imgHtmlPath);
                ClipboardHelper.CopyToClipboard(note, Settings.Default.NoteType == "HTML" ? "" : note);

                var handle = Win.GetFirstWindowByProcessNameAndClassName(Settings.Default.ProcessName, Settings.Default.ClassName);
                if (handle == 0)
                {
                    throw new Exception("未发现打开的vscode笔记，请打开该软件，或者切换到其他软件！");
                }
                Win.SetForegroundWindow(handle);
                if (Settings.Default.AutoPaste)
                {
                    // The pause gives the window time to take focus before SendKeys types Ctrl+V
                    // (^v) into it.
                    Thread.Sleep(300);
                    System.Windows.Forms.SendKeys.SendWait("^v");
                }

            }

        }

        /// <summary>
        /// Follows the same steps as SendAnnotationToAPP, but builds the text here and finds the
        /// window by a fixed process and class name instead of settings, without a settings dialog.
        /// Only highlight and underline annotations produce text; every other type, including items
        /// and whole PDFs, leaves text as an empty string.
        /// </summary>
        public static void SendAnnotationToTYPST(string winTitle)
        {
            var ann = GetCurrentAnnotation(winTitle);

            if (ann != null)
            {
                if (!string.IsNullOrWhiteSpace(ann.ErrorMSG))
                {
                    throw new Exception(ann.ErrorMSG);
                }
                ann.AnnotationText = Settings.Default.RemoveSpace ? Common.RemoveSpaceInText(ann.AnnotationText) : ann.AnnotationText;


                // The image is copied with the same rules as in SendAnnotationToAPP.
                if (!ann.ImagePath.IsNullOrEmpty() && !Settings.Default.UDFImagePath.IsNullOrEmpty())
                {
                    if (Settings.Default.RootImagePath.IsNullOrEmpty())
                    {
                        throw new Exception("设置窗口中图片根目录不能为空！！");
                    }
                    string filename = Path.GetFileName(ann.ImagePath);
                    string image_path = Path.Combine(Settings.Default.UDFImagePath, filename);
                    try
                    {
                        Directory.CreateDirectory(Settings.Default.UDFImagePath);
                        File.Copy(ann.ImagePath, image_path, true);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("复制标注图片失败：" + ex.Message, ex);
                    }
                    string img_html_path = image_path.Replace(Settings.Default.RootImagePath, "");
                    if (img_html_path.StartsWith("/") || img_html_path.StartsWith(@"\"))
                    {
                        img_html_path = img_html_path.Remove(0, 1);
                    }
                }
                string text = "";
                switch (ann?.ItemType)
                {
                    case "highlight":
                        // Produces the annotation text followed by a link to the annotation URL
                        // labelled with the citation, e.g. quote(📖#link("u","Smith, 2020")).
                        text = $"{ann.AnnotationText}(📖#link(\"{ann.URL}\",\"{ann.CitationText}\"))";
                        break;
                    case "underline":
                        text = $"{ann.AnnotationText}(📖#link(\"{ann.URL}\",\"{ann.CitationText}\"))";
                        break;
                    case "Items":
                        break;
                    case "image":
                        break;
                    case "PDF":
                        break;
                    case "ink":
                        break;
                    case "text":
                        break;
                    case "note":
                        break;

                }

                System.Windows.Clipboard.SetText(text);

                var handle = Win.GetFirstWindowByProcessNameAndClassName("Positron", "Chrome_WidgetWin_1");
                if (handle == 0)
                {
                    throw new Exception("未发现打开的vscode笔记，请打开该软件，或者切换到其他软件！");
                }
                Win.SetForegroundWindow(handle);
                if (Settings.Default.AutoPaste)
                {
                    Thread.Sleep(300);
                    System.Windows.Forms.SendKeys.SendWait("^v");
                }

            }

        }

        /// <summary>
        /// Chooses a template by ItemType and by NoteType: "HTML" selects the HTML set, and any
        /// other value selects the Markdown set. The chosen template is passed to
        /// Annotation.GetFormattedText. Highlight and underline share one template, and only image
        /// and ink receive url, the relative image path. A null annotation or an unlisted type
        /// returns an empty string.
        /// </summary>
        public static string GetHMLText(Annotation ann, Settings setting, string url = null)
        {
            bool isHtml = setting.NoteType == "HTML";
            string result = "";
            switch (ann?.ItemType)
            {
                case "Items":
                    result = isHtml ? ann.GetFormattedText(setting.HTMLItem) : ann.GetFormattedText(setting.MDItem);
                    break;
                case "PDF":
                    result = isHtml ? ann.GetFormattedText(setting.HTMLPDF) : ann.GetFormattedText(setting.MDPDF);
                    break;

                case "highlight":
                    result = isHtml ? ann.GetFormattedText(setting.HTMLHighLight) : ann.GetFormattedText(setting.MDHighLight);
                    break;
                case "underline":
                    result = isHtml ? ann.GetFormattedText(setting.HTMLHighLight) : ann.GetFormattedText(setting.MDHighLight);
                    break;
                case "image":
                    result = isHtml ? ann.GetFormattedText(setting.HTMLImage, url) : ann.GetFormattedText(setting.MDImage, url);
                    break;
                case "ink":
                    result = isHtml ? ann.GetFormattedText(setting.HTMLInk, url) : ann.GetFormattedText(setting.MDInk, url);
                    break;
                case "text":
                    result = isHtml ? ann.GetFormattedText(setting.HTMLText) : ann.GetFormattedText(setting.MDText);
                    break;
                case "note":
                    result = isHtml ? ann.GetFormattedText(setting.HTMLNote) : ann.GetFormattedText(setting.MDNote);
                    break;

            }
            return result;
        }
        /// <summary>
        /// On Windows and WPF: Clipboard.SetXXX works reliably when called on the UI thread (STA thread).
        /// https://stackoverflow.com/questions/68666/clipbrd-e-cant-open-error-when-setting-the-clipboard-from-net
        /// For legacy WinForm applications:
        /// https://stackoverflow.com/questions/14147819/how-to-write-to-the-clipboard-from-a-non-ui-thread-without-using-the-gui-event/39631664"/>
        /// Note that legacy .NET code like WinForms Clipboard.SetDataObject(new DataObject(DataFormats.Html, "foo")) can fail silently.
        /// Some applications (like Microsoft Word) actually check the actual return value when pasting a table, and it must not fail.
        /// </summary>

        public static class ClipboardHelper
        {

            /// <summary>
            /// CF_HTML header with four 9-character placeholders that are replaced by 9-digit
            /// numbers, so the header length, and every byte offset measured after it, stays the
            /// same. StartSelection and EndSelection reuse placeholders 3 and 4, so the selection
            /// equals the fragment. The header is plain ASCII, so its character count is also its
            /// byte count.
            /// </summary>
            const string Header = "Version:0.9\r\nStartHTML:<<<<<<<<1\r\nEndHTML:<<<<<<<<2\r\nStartFragment:<<<<<<<<3\r\nEndFragment:<<<<<<<<4\r\nStartSelection:<<<<<<<<3\r\nEndSelection:<<<<<<<<4";
            public const string StartFragment = "<!--StartFragment-->";
            public const string EndFragment = "<!--EndFragment-->";

            /// <summary>
            /// Packs one note into three clipboard formats: the HTML wrapped as CF_HTML, and
            /// plainText under both Text and UnicodeText. A null html is treated as empty, while
            /// plainText is stored as given.
            /// </summary>
            public static System.Windows.DataObject CreateDataObject(string html, string plainText)
            {
                html = (html ?? string.Empty);
                string htmlData = GetHtmlDataString(html);

                // Only on runtimes below version 4, and only when html holds a character needing
                // more than one UTF-8 byte (é is 1 char but 2 bytes), the UTF-8 bytes of the whole
                // CF_HTML string are reread in the system's default code page.
                if (System.Environment.Version.Major < 4)
                {
                    // WPF doesn't support UTF-8: https://stackoverflow.com/questions/20402779/copying-utf-8-html-to-clipboard
                    // .NET 4 is better: https://stackoverflow.com/a/76040267/5474451

                    // Workaround: bad clipboard encoding, but at least better than nothing... same limitation as original Clipboard.SetText, really!
                    if (html.Length != System.Text.Encoding.UTF8.GetByteCount(html))
                    {
                        htmlData = System.Text.Encoding.Default.GetString(System.Text.Encoding.UTF8.GetBytes(htmlData));
                    }
                }
                var dataObject = new System.Windows.DataObject();
                dataObject.SetData(System.Windows.DataFormats.Html, htmlData);
                dataObject.SetData(System.Windows.DataFormats.Text, plainText);
                dataObject.SetData(System.Windows.DataFormats.UnicodeText, plainText);
                return dataObject;
            }


            public static void CopyToClipboard(string html, string plainText)
            {
                // Clipboard.Set* has a bug: https://stackoverflow.com/questions/68666/clipbrd-e-cant-open-error-when-setting-the-clipboard-from-net
                // If somebody else steals the clipboard for a second, Clipboard.SetText can throw an exception, so try 5 times.
                // https://learn.microsoft.com/en-us/dotnet/desktop/winforms/advanced/how-to-place-data-on-the-system-clipboard
                SetClipboardWithRetry(CreateDataObject(html, plainText));
            }

            /// <summary>
            /// Makes up to five attempts and returns on the first success. After each failed
            /// attempt it waits 100, 200, 300, 400 and then 500 ms, 1.5 s in all, and finally
            /// throws with the last failure as inner exception. Passing true keeps the data on the
            /// clipboard after this process exits.
            /// </summary>
            private static void SetClipboardWithRetry(System.Windows.DataObject dataObject)
            {
                System.Exception last = null;
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        System.Windows.Clipboard.SetDataObject(dataObject, true);
                    }
                    catch (System.Exception ex)
                    {
                        // 剪贴板常被其它软件临时占用而写入失败，重试后会成功
                        last = ex;
                        System.Threading.Thread.Sleep(100 * (i + 1));
                        continue;
                    }
                    return;
                }
                throw new System.Exception("剪贴板被其他程序占用，写入失败（已重试 5 次），请重试一次。", last);
            }

            /// <summary>
            /// Builds the CF_HTML string: header, DOCTYPE line, then the HTML with fragment
            /// markers, and finally the header offsets as UTF-8 byte counts. Markers already in
            /// html are kept and only measured. Without markers and without &lt;html or &lt;body,
            /// the whole input is wrapped in html and body tags and becomes the fragment. Otherwise
            /// the body content, or the html content, becomes the fragment, with the surrounding
            /// markup copied before and after it.
            /// </summary>
            private static string GetHtmlDataString(string html)
            {
                // Minimal HTML: https://learn.microsoft.com/en-us/dotnet/desktop/winforms/advanced/how-to-write-html-format-data-to-the-clipboard

                // CF_HTML: https://learn.microsoft.com/en-us/windows/win32/dataxchg/html-clipboard-format
                // https://learn.microsoft.com/en-us/troubleshoot/developer/browsers/connectivity-navigation/fragment-html-clipboard
                // https://stackoverflow.com/questions/1522913/how-to-modify-the-text-displayed-in-the-clipboard-by-putting-html-code-in-the-cl

                // To get correct offsets, count bytes
                // https://stackoverflow.com/questions/15120479/manually-building-clipboard-cf-html-data

                // When receiving... it's just UTF-8 now.
                // https://stackoverflow.com/questions/68666/clipbrd-e-cant-open-error-when-setting-the-clipboard-from-net

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(Header);
                sb.AppendLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");

                int startFragmentIndex;
                int endFragmentIndex;

                // Fragments: both or none has to be present!
                // https://learn.microsoft.com/en-us/windows/win32/dataxchg/html-clipboard-format
                int extractedStartFragment = html.IndexOf(StartFragment, System.StringComparison.OrdinalIgnoreCase);
                int extractedFragmentEnd = html.LastIndexOf(EndFragment, System.StringComparison.OrdinalIgnoreCase);

                // Why does .NET require <html>, <head> and <body> tags and more, while the HTML CF doc complains when there's too much html? It says only BODY...
                int extractedHtmlStart = html.IndexOf("<html", System.StringComparison.OrdinalIgnoreCase);
                // Index just past the '>' ending the opening <html tag, so the whole tag,
                // attributes included, is copied before the fragment; -1 when there is no <html.
                int htmlStart = extractedHtmlStart > -1 ? html.IndexOf('>', extractedHtmlStart) + 1 : -1;
                int htmlEnd = html.LastIndexOf("</html", System.StringComparison.OrdinalIgnoreCase);

                if (extractedStartFragment < 0 && extractedFragmentEnd < 0)
                {
                    // No fragments anywhere!
                    int extractedBodyStart = html.IndexOf("<body", System.StringComparison.OrdinalIgnoreCase);
                    int bodyStart = extractedBodyStart > -1 ? html.IndexOf('>', extractedBodyStart) + 1 : -1;
                    if (htmlStart < 0 && bodyStart < 0)
                    {
                        // No HTML. No body.
                        sb.Append("<html><body>");  // Add <html> and <body> tags.
                        sb.Append(StartFragment);
                        // Offsets come from the builder's byte count, so for <b>x</b> the fragment
                        // starts right after the start marker and ends 8 bytes later, right before
                        // the end marker.
                        startFragmentIndex = GetByteCount(sb);
                        sb.Append(html);
                        endFragmentIndex = GetByteCount(sb);
                        sb.Append(EndFragment);
                        sb.Append("</body></html>");  // Close <html> and <body> tags.
                    }
                    else
                    {
                        // No fragments, but there is a body.
                        int extractedBodyEnd = html.LastIndexOf("</body", System.StringComparison.OrdinalIgnoreCase);
                        if (htmlStart < 0)
                        {
                            sb.Append("<html>");
                        }
                        else
                        {
                            sb.Append(html, 0, htmlStart);  // Header of HTML desc is done.
                        }
                        if (bodyStart > -1)
                        {
                            sb.Append(html, (htmlStart > -1 ? htmlStart : 0), bodyStart - (htmlStart > -1 ? htmlStart : 0));  // post header HTML before <body>
                        }
                        sb.Append(StartFragment);
                        startFragmentIndex = GetByteCount(sb);
                        // The fragment runs from the end of the <body tag (or the <html tag, or
                        // position 0) to the start of </body (or </html, or the end of the input).
                        int startDocIndex = (bodyStart > -1 ? bodyStart : (htmlStart > -1 ? htmlStart : 0));
                        int endDocIndex = (extractedBodyEnd > -1 ? extractedBodyEnd : (htmlEnd > -1 ? htmlEnd : html.Length));
                        sb.Append(html, startDocIndex, endDocIndex - startDocIndex);  // Otherwise, there are weird artifacts in pasted HTML!
                        endFragmentIndex = GetByteCount(sb);
                        sb.Append(EndFragment);

                        // Whatever follows, starting with </body itself, goes after the end
                        // marker.
                        if (endDocIndex < html.Length)
                        {
                            sb.Append(html, endDocIndex, html.Length - endDocIndex);  // post body.
                        }
                        if (htmlEnd < 0)
                        {
                            sb.Append("</html>");
                        }
                    }
                }
                else
                {
                    if (htmlStart < 0)
                    {
                        sb.Append("<html>");
                    }
                    int sbPre = GetByteCount(sb);
                    sb.Append(html);
                    // sbPre is a byte count used here as a character index into sb; the two agree
                    // because everything appended before html is ASCII. The start offset lies just
                    // past the start marker, whose character length equals its byte length, and
                    // the end offset is where the end marker begins.
                    startFragmentIndex = (sbPre + GetByteCount(sb, sbPre, sbPre + extractedStartFragment)) + StartFragment.Length;
                    endFragmentIndex = (sbPre + GetByteCount(sb, sbPre, sbPre + extractedFragmentEnd));
                    if (htmlEnd < 0)
                    {
                        sb.Append("</html>");
                    }
                }

                // Add track/selection encoding to CF_HTML.
                sb.Replace("<<<<<<<<1", Header.Length.ToString("D9"), 0, Header.Length);
                sb.Replace("<<<<<<<<2", GetByteCount(sb).ToString("D9"), 0, Header.Length);
                sb.Replace("<<<<<<<<3", startFragmentIndex.ToString("D9"), 0, Header.Length);
                sb.Replace("<<<<<<<<4", endFragmentIndex.ToString("D9"), 0, Header.Length);

                return sb.ToString();
            }

            /// <summary>
            /// Single-character buffer reused by GetByteCount so each character is measured without
            /// a new array.
            /// </summary>
            private static readonly char[] _byteCount = new char[1];


            /// <summary>
            /// Sums the UTF-8 byte length of each character from start up to end (exclusive), with
            /// end -1 meaning the builder's length; for "aé" that is 1 + 2 = 3.
            /// </summary>
            private static int GetByteCount(System.Text.StringBuilder sb, int start = 0, int end = -1)
            {
                int count = 0;
                end = (end > -1 ? end : sb.Length);
                for (int i = start; i < end; i++)
                {
                    _byteCount[0] = sb[i];
                    count += System.Text.Encoding.UTF8.GetByteCount(_byteCount);
                }
                return count;
            }


            // https://www.codeproject.com/Articles/11187/How-to-Set-HTML-to-the-Clipboard
            public static void CopyToClipboard2(string html)
            {
                string htmlCopy = "Version:0.9\r\nStartHTML:000000000\r\nEndHTML:000000000\r\nStartFragment:000000000\r\nEndFragment:000000000\r\n" +
                    "<HTML>\r\n" +
                    "<HEAD>\r\n" +
                        "<TITLE>HTML Clipboard</TITLE>\r\n" +
                    "</HEAD>\r\n" +
                    "<BODY>\r\n" +
                        "<!--StartFragment-->\r\n" +
                            html +
                        "<!--EndFragment-->\r\n" +
                    "</BODY>\r\n" +
                    "</HTML>";


                // Calculate indexes
                int start_html = htmlCopy.IndexOf("<HTML>");
                int end_html = htmlCopy.LastIndexOf("</HTML>");
                int start_frag = htmlCopy.IndexOf(StartFragment);
                int end_frag = htmlCopy.IndexOf(EndFragment);

                // Add HTML format headers. Fixed-width numbers => safe to not recalculate indexes
                var placeholder = new System.Text.RegularExpressions.Regex("000000000");
                htmlCopy = placeholder.Replace(htmlCopy, start_html.ToString().PadLeft(9, '0'), 1);
                htmlCopy = placeholder.Replace(htmlCopy, end_html.ToString().PadLeft(9, '0'), 1);
                htmlCopy = placeholder.Replace(htmlCopy, start_frag.ToString().PadLeft(9, '0'), 1);
                htmlCopy = placeholder.Replace(htmlCopy, end_frag.ToString().PadLeft(9, '0'), 1);

                // This is it!
                var dataObject = new System.Windows.DataObject();
                dataObject.SetData(System.Windows.DataFormats.Html, htmlCopy);
                SetClipboardWithRetry(dataObject);
            }
        }

    }
}
