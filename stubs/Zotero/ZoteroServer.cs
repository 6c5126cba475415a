// Stand-in for the Zotero desktop program: runs the scripts posted to its local HTTP port against an
// in-memory library (zotero-api.js), and carries out the word-processor integration commands on the
// running Word found by its ProgID, as Zotero's Word plug-in would. Like the debug-bridge plug-in it
// runs a script only for a request carrying "Authorization: Bearer <token>" with its own token.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Jint;
using Jint.Native;
using Word = Microsoft.Office.Interop.Word;

namespace ZoteroStandIn
{
    public sealed class ZoteroServer : IDisposable
    {
        private const string CitationPrefix = "ADDIN ZOTERO_ITEM CSL_CITATION";
        private const string BibliographyCode = "ADDIN ZOTERO_BIBL {\"uncited\":[],\"omitted\":[],\"custom\":[]} CSL_BIBLIOGRAPHY";
        private const string DefaultPrefs = "<data data-version=\"3\"><session id=\"standin\"/><style id=\"http://www.zotero.org/styles/apa\" hasBibliography=\"1\" bibliographyStyleHasBeenSet=\"0\"/><prefs><pref name=\"fieldType\" value=\"Field\"/></prefs></data>";

        private readonly HttpListener _http = new HttpListener();
        private readonly Engine _js = new Engine();
        private readonly object _gate = new object();
        private readonly string _token;

        /// <summary>Starts answering on http://127.0.0.1:port/; annotation images are written under cacheDir;
        /// token is the plug-in's preference debug-bridge.token (empty: not configured).</summary>
        public ZoteroServer(int port, string cacheDir, string token)
        {
            _token = token ?? "";
            using (var reader = new StreamReader(typeof(ZoteroServer).Assembly.GetManifestResourceStream("zotero-api.js")))
            {
                _js.SetValue("__integration", new Action<string, string>(Integration));
                _js.Execute(reader.ReadToEnd());
            }
            Directory.CreateDirectory(cacheDir);
            _js.SetValue("__cacheDir", cacheDir + Path.DirectorySeparatorChar);
            _js.Execute("__lib.cacheDir = __cacheDir;");
            foreach (JsValue key in _js.Evaluate("Object.values(__lib.items).filter(i => i.annotationType == 'image').map(i => i.key)").AsArray())
            {
                // a 1×1 PNG as the cached image of each image annotation
                File.WriteAllBytes(Path.Combine(cacheDir, key.AsString() + ".png"), Convert.FromBase64String(
                    "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            }
            _http.Prefixes.Add($"http://127.0.0.1:{port}/");
            _http.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>Runs a script body as Zotero's "Run JavaScript" does (async, may return); gives the result as JSON, "" for none.</summary>
        public string Run(string code)
        {
            lock (_gate)
            {
                JsValue result = _js.Evaluate("(async function(){\n" + code + "\n})().then(r => r === undefined ? '' : JSON.stringify(r))").UnwrapIfPromise();
                return result.AsString();
            }
        }

        private void Listen()
        {
            while (_http.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _http.GetContext(); }
                catch { return; }
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string answer;
                if (ctx.Request.HttpMethod == "POST" && ctx.Request.Url.AbsolutePath == "/debug-bridge/execute")
                {
                    if (_token.Length == 0) { answer = "token not configured"; ctx.Response.StatusCode = 500; }
                    else if (ctx.Request.Headers["Authorization"] != "Bearer " + _token) { answer = "Unauthorized"; ctx.Response.StatusCode = 401; }
                    else
                    {
                        try { answer = Run(body); ctx.Response.StatusCode = 200; }
                        catch (Exception ex) { answer = ex.Message; ctx.Response.StatusCode = 500; }
                    }
                }
                else
                {
                    answer = "No endpoint found";
                    ctx.Response.StatusCode = 404;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>Integration commands act on the active document of the running word processor.</summary>
        private void Integration(string agent, string command)
        {
            var app = AppDomain.CurrentDomain.GetData(agent == "WPS" ? "KWPS.Application" : "Word.Application") as Word.Application
                ?? throw new Exception("Word is not running");
            Word.Document doc = app.ActiveDocument;
            switch (command)
            {
                case "refresh":
                case "editCitation":
                    foreach (Word.Field f in doc.Fields)
                    {
                        string code = f.Code.Text.Trim();
                        if (code.StartsWith(CitationPrefix))
                            f.Result.Text = _js.Invoke("__citeField", code.Substring(CitationPrefix.Length).Trim()).AsString();
                    }
                    break;
                case "addBibliography":
                    var uris = new System.Collections.Generic.List<string>();
                    Word.Field bibliography = null;
                    foreach (Word.Field f in doc.Fields)
                    {
                        string code = f.Code.Text.Trim();
                        if (code.StartsWith("ADDIN ZOTERO_BIBL")) bibliography = f;
                        if (code.StartsWith(CitationPrefix))
                            uris.Add(_js.Evaluate("(c => JSON.stringify(JSON.parse(c).citationItems.flatMap(i => i.uris || [])))").AsFunctionInstance()
                                .Call(code.Substring(CitationPrefix.Length).Trim()).AsString());
                    }
                    string all = "[" + string.Join(",", uris.ConvertAll(u => u.Trim('[', ']')).FindAll(u => u.Length > 0)) + "]";
                    if (bibliography == null)
                    {
                        Word.Range end = doc.Range(doc.Range().End, doc.Range().End);
                        end.Text = "\r";
                        object type = Word.WdFieldType.wdFieldAddin, text = BibliographyCode.Substring(6), keep = false;
                        bibliography = doc.Fields.Add(doc.Range(doc.Range().End, doc.Range().End), ref type, ref text, ref keep);
                    }
                    bibliography.Result.Text = _js.Invoke("__bibliography", all).AsString();
                    break;
                case "removeCodes":
                    foreach (Word.Field f in doc.Fields)
                    {
                        if (f.Code.Text.Trim().StartsWith("ADDIN ZOTERO_")) f.Unlink();
                    }
                    break;
                case "setDocPrefs":
                    // the document preferences dialog, answered with the APA style
                    dynamic props = doc.CustomDocumentProperties;
                    props.Set("ZOTERO_PREF_1", DefaultPrefs);
                    break;
                default:
                    throw new Exception("unknown integration command " + command);
            }
        }

        public void Dispose()
        {
            _http.Close();
        }
    }
}
