using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using brataLia;
using brataLia.Word.ZoteroField;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Word.InMemory;
using Newtonsoft.Json.Linq;
using Xunit;

namespace iNotesHelper.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Finds the library item with the given title and returns its item URI. The JSON string
        /// reply is parsed, and JValue.ToString gives the bare text without quotes. The title is
        /// pasted into the script inside single quotes.
        /// </summary>
        private static string Uri(ZoteroStandIn.ZoteroServer zotero, string title)
        {
            return JToken.Parse(zotero.Run($"return Zotero.URI.getItemURI(Object.values(__lib.items).find(i => i.getField('title') == '{title}'));")).ToString();
        }

        [Fact]
        public void QuickerCommandReachesZoteroAndUnknownIsDropped()
        {
            using (var zotero = Hosts.StartZotero())
            {
                // Opens item 4 directly with no options, which gives the null first entry in the
                // list asserted below.
                zotero.Run("Zotero.Reader.open(4);");
                // The unknown command must leave no trace: the list below holds just one entry
                // with options, coming from the two openPdfInZoteroNewWindow spellings.
                Hosts.Send("{\"CMD\":\"NoSuchCommand\"}", false);
                brataLia.QuickerWndMessage.MessageHelper.CommandHandler("{\"CMD\":\"OPENPDFINZOTERONEWWINDOW\"}");
                Hosts.Send("{\"CMD\":\"openPdfInZoteroNewWindow\"}");
                Assert.Equal("[null,{\"openInWindow\":true,\"allowDuplicate\":true,\"secondViewState\":null}]",
                    zotero.Run("return __lib.opened.map(o => o.options);"));
            }
        }

        [Fact]
        public void ZoteroRunsScriptsOnlyWithItsToken()
        {
            using (var zotero = Hosts.StartZotero())
            {
                // Kept so that the real token can be restored after the wrong ones are tried.
                string token = iNotesHelper.Properties.Settings.Default.ZoteroToken;
                // Tries both an empty token and a near miss that only adds a prefix to the real
                // one.
                foreach (string wrong in new[] { "", "not-" + token })
                {
                    iNotesHelper.Properties.Settings.Default.ZoteroToken = wrong;
                    Assert.Contains("Unauthorized", Assert.Throws<Exception>(() => brataLia.Zotero.JSRunner.RunJsCode("__lib.ran = true;")).Message);
                }
                // An empty reply shows __lib.ran was never set, so neither refused script ran at
                // all.
                Assert.Equal("", zotero.Run("return __lib.ran;"));

                iNotesHelper.Properties.Settings.Default.ZoteroToken = token;
                // Once the token is restored, scripts run and their value comes back: 1 + 1 gives
                // 2.
                Assert.Equal(2, (int)brataLia.Zotero.JSRunner.RunJsCode("return 1 + 1;"));
            }
        }

        [Fact]
        public void InsertedCitationIsReadBackFromTheField()
        {
            using (var zotero = Hosts.StartZotero())
            {
                WordApplication word = WordApplication.Start("As shown before.\r");
                word.Document.CustomProperties.Set("ZOTERO_PREF_1", Hosts.Prefs);
                // Start and End are both 15, the length of "As shown before". That puts the cursor
                // just before the full stop, which is where the expected text places "(Darwin,
                // 1882)".
                word.Selection.Start = word.Selection.End = "As shown before".Length;
                // FastInsert is turned off so the test goes through the other insert path.
                iNotesHelper.Properties.Settings.Default.FastInsert = false;

                Hosts.Send("{\"CMD\":\"INSERTCITATION\"}");

                Field field = word.Document.Fields[1];
                Assert.Equal("As shown before(Darwin, 1882).\r", word.Document.Text);
                Assert.Equal(WdFieldType.wdFieldAddin, field.Type);
                // The field's code must name the library item by its URI, not only carry the item
                // data.
                var citation = new CurrentZoteroField(field, true).CoreCitation;
                Assert.Equal(Uri(zotero, "On the Origin of Species"), citation.citationItems.Single().uris.Single());
                Assert.Equal("Darwin", citation.citationItems[0].itemData.GetCitationCreator());
                // Inserting a citation leaves the document's built-in Author property unset.
                Assert.Null(word.Document.BuiltInProperties["Author"]);
            }
        }

        [Fact]
        public void ReferenceListIsExtractedIntoZoteroAndLinkedPastABrokenField()
        {
            using (var zotero = Hosts.StartZotero())
            {
                string known = "{\"citationItems\":[{\"uris\":[],\"itemData\":{\"id\":1,\"title\":\"Deep learning\",\"DOI\":\"10.1038/nature14539\"}}]}";
                string unknown = "{\"citationItems\":[{\"uris\":[],\"itemData\":{\"id\":2,\"title\":\"A new paper\",\"DOI\":\"10.9/new\",\"author\":[{\"family\":\"Roe\",\"given\":\"Ann\"}],\"issued\":{\"date-parts\":[[2021]]}}}]}";
                string broken = "{\"citationItems\":[{\"uris\":[";
                string untitled = "{\"citationItems\":[{\"uris\":[],\"itemData\":{\"id\":3,\"DOI\":\"10.1000/origin.1882\"}}]}";
                WordApplication word = WordApplication.Start("x\r");
                // Each field is added at position 0, in front of the ones before it. The order in
                // the document is therefore the reverse of this array: known is 1, broken is 2,
                // unknown is 3, untitled is 4.
                foreach (string json in new[] { untitled, unknown, broken, known })
                {
                    object type = WdFieldType.wdFieldAddin, text = "ZOTERO_ITEM CSL_CITATION " + json, keep = false;
                    word.Document.Fields.Add(word.Document.Range(0, 0), ref type, ref text, ref keep);
                }

                Hosts.Send("{\"CMD\":\"REFERENCEEXTRACTOR\"}");

                // Fields 1, 3 and 4 map to the known, unknown and untitled items. The broken
                // field, number 2, is skipped here.
                var uris = new[] { 1, 3, 4 }.Select(i => new CurrentZoteroField(word.Document.Fields[i], true).GetURIs().Single()).ToList();
                Assert.Equal(Uri(zotero, "Deep learning"), uris[0]);
                Assert.Equal(Uri(zotero, "A new paper"), uris[1]);
                // The untitled field has only a DOI, yet it is matched to the existing library
                // item.
                Assert.Equal(Uri(zotero, "On the Origin of Species"), uris[2]);    // found by its DOI alone
                // The broken field's JSON is left as it was, and the fields after it are still
                // linked.
                Assert.EndsWith(broken, word.Document.Fields[2].Code.Text.Trim());
                // The unknown item was created in Zotero, and its first creator comes from the
                // field's author list.
                Assert.Equal("\"Roe\"", zotero.Run("return Zotero.URI.getURIItem(" + Newtonsoft.Json.JsonConvert.SerializeObject(uris[1]) + ").then(i => i._creators[0].lastName);"));
            }
        }

        [Fact]
        public void NoteLinkThroughTheLocalServerLeadsBackToZotero()
        {
            using (var zotero = Hosts.StartZotero())
            {
                // A free port lets the link server start without clashing with anything already
                // listening.
                int port = Hosts.FreePort();
                iNotesHelper.Properties.Settings.Default.StartServer = true;
                iNotesHelper.Properties.Settings.Default.Port = port;
                brataLia.Zotero.ZoteroLinkServer.Start(port);
                try
                {
                    // The window title given here is the one whose current annotation is asked
                    // for.
                    string url = brataLia.Zotero.AnnotationManager.GetCurrentAnnotation("Library - Zotero").URL;
                    string prefix = $"http://localhost:{port}/Zotero/select/library/";
                    Assert.StartsWith(prefix, url);
                    // Redirects are switched off so the test sees the server's own reply instead
                    // of following it.
                    using (var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler() { AllowAutoRedirect = false }))
                    {
                        var resp = http.GetAsync(url).Result;
                        Assert.Equal(System.Net.HttpStatusCode.Redirect, resp.StatusCode);
                        Assert.Equal("zotero://select/library/" + url.Substring(prefix.Length), resp.Headers.Location.OriginalString);
                    }
                }
                finally
                {
                    // The server is stopped and StartServer is reset so later tests do not inherit
                    // them.
                    brataLia.Zotero.ZoteroLinkServer.Stop();
                    iNotesHelper.Properties.Settings.Default.StartServer = false;
                }
            }
        }

        /// <summary>文档 "See (Darwin, 1882).\r"，光标在 Zotero 引用域里，引用库中的 Darwin 1882</summary>
        private static WordApplication DocCitingDarwin(ZoteroStandIn.ZoteroServer zotero)
        {
            WordApplication word = WordApplication.Start("See .\r");
            word.Document.CustomProperties.Set("ZOTERO_PREF_1", Hosts.Prefs);
            // The URI is serialized with quotes into uris, so the field points at the library's
            // own item; the year is given as a string.
            string json = "{\"citationItems\":[{\"uris\":[" + Newtonsoft.Json.JsonConvert.SerializeObject(Uri(zotero, "On the Origin of Species"))
                + "],\"itemData\":{\"id\":1,\"title\":\"On the Origin of Species\",\"author\":[{\"family\":\"Darwin\",\"given\":\"Charles\"}],\"issued\":{\"date-parts\":[[\"1882\"]]}}}],\"properties\":{}}";
            object type = WdFieldType.wdFieldAddin, text = "ZOTERO_ITEM CSL_CITATION " + json, keep = false;
            // Position 4 lies between "See " and ".", so the field result makes the text "See
            // (Darwin, 1882).\r".
            Field field = word.Document.Fields.Add(word.Document.Range(4, 4), ref type, ref text, ref keep);
            field.Result.Text = "(Darwin, 1882)";
            // One character inside the field result, so the commands find this field at the
            // cursor.
            word.Selection.Start = word.Selection.End = field.Result.Start + 1;
            return word;
        }

        [Fact]
        public void BibliographyAddedLocatedAndCodesRemoved()
        {
            using (var zotero = Hosts.StartZotero())
            {
                WordApplication word = DocCitingDarwin(zotero);

                Hosts.Send("{\"CMD\":\"ADDBIBLIOGRAPHY\"}");
                // The bibliography comes after an empty paragraph, built from the library item's
                // data.
                Assert.Equal("See (Darwin, 1882).\r\rDarwin, C. (1882). On the Origin of Species. Nature.", word.Document.Text);

                Hosts.Send("{\"CMD\":\"BIBLIOLOCATOR\"}");
                string selected = word.Selection.Range.Text;
                // U+0014 and U+0015 are Word's field separator and field end marks. The selection
                // must end at the bibliography field's result and must not reach back into the
                // citation.
                Assert.EndsWith("\u0014Darwin, C. (1882). On the Origin of Species. Nature.\u0015", selected);
                Assert.DoesNotContain("See", selected);

                Hosts.Send("{\"CMD\":\"REMOVECODES\"}");
                Assert.Equal(0, word.Document.Fields.Count);
                // All fields are gone, but the text they showed stays exactly as it was.
                Assert.Equal("See (Darwin, 1882).\r\rDarwin, C. (1882). On the Origin of Species. Nature.", word.Document.Text);
            }
        }

        [Fact]
        public void CitationTextToggledToCustomAndBack()
        {
            using (var zotero = Hosts.StartZotero())
            {
                WordApplication word = DocCitingDarwin(zotero);
                // isChineseDoc is set to false so the English form "Darwin (1882)" is expected.
                iNotesHelper.Properties.Settings.Default.isChineseDoc = false;

                Hosts.Send("{\"CMD\":\"CONVERTINCITATIONTEXT\"}");
                Assert.Equal("See Darwin (1882).\r", word.Document.Text);

                // Sending the same command a second time restores the original citation text.
                Hosts.Send("{\"CMD\":\"CONVERTINCITATIONTEXT\"}");
                Assert.Equal("See (Darwin, 1882).\r", word.Document.Text);
            }
        }

        [Fact]
        public void CitedItemsShownArchivedAndGivenImpactFactors()
        {
            using (var zotero = Hosts.StartZotero())
            {
                DocCitingDarwin(zotero);
                // The selection is emptied first, so a non-empty selection afterwards can only
                // come from VIEWITEM.
                zotero.Run("__lib.selectedIDs = [];");

                Hosts.Send("{\"CMD\":\"VIEWITEM\"}");
                Assert.Equal("[\"On the Origin of Species\"]", zotero.Run("return Zotero.getActiveZoteroPane().getSelectedItems().map(i => i.getField('title'));"));

                Hosts.Send("{\"CMD\":\"LITERATUREARCHIVING\"}");
                // Archiving puts the cited item into the collection with this name.
                Assert.Equal("[\"On the Origin of Species\"]", zotero.Run("return Object.values(__lib.collections).find(c => c.name == '【【【CURRENT】】】').getChildItems().map(i => i.getField('title'));"));

                // Hosts.Serve returns a base address. The table's Nature row supplies the impact
                // factor 50.5 for the cited item, which is still selected.
                iNotesHelper.Properties.Settings.Default.IFsUrl = Hosts.Serve(new Dictionary<string, byte[]> { ["/ifs.html"] = Encoding.UTF8.GetBytes(
                    "<table><tr><th>Journal</th><th>ISSN</th><th>IF</th></tr><tr><td>Nature</td><td>0028-0836</td><td>50.5</td></tr></table>") }) + "/ifs.html";
                Hosts.Send("{\"CMD\":\"UPDATEZOTEROIFS\"}");
                Assert.Equal("\"IF: 50.5\"", zotero.Run("return Zotero.getActiveZoteroPane().getSelectedItems()[0].getField('extra');"));
            }
        }

        [Fact]
        public void UpdateCheckFindsNewerVersionAndVerifiesTheDownload()
        {
            byte[] setup = Encoding.ASCII.GetBytes("setup");
            // The manifest names a much higher version, gives a relative setup URL and the hash of
            // the served file.
            string manifest = "{\"version\":\"9.9.9.9\",\"url\":\"setup.exe\",\"size\":5,\"sha256\":\"" + Sha256Hex(setup) + "\"}";
            string host = Hosts.Serve(new Dictionary<string, byte[]> { ["/app/update.json"] = Encoding.UTF8.GetBytes(manifest), ["/app/setup.exe"] = setup });
            iNotesHelper.Properties.Settings.Default.UpdateUrl = host + "/app/update.json";

            UpdateService.CheckResult r = UpdateService.Check();

            Assert.True(r.HasUpdate, r.Message);
            // The relative URL resolves against the manifest's folder, /app/.
            Assert.Equal(host + "/app/setup.exe", r.Info.Url);
            Assert.NotNull(UpdateService.DownloadSetup(r.Info, null, out string error));
            // Swapping in the hash of empty data makes the check fail: no file comes back, and the
            // error names SHA-256.
            r.Info.Sha256 = Sha256Hex(new byte[0]);
            Assert.Null(UpdateService.DownloadSetup(r.Info, null, out error));
            Assert.StartsWith("SHA-256", error);
        }

        private static string Sha256Hex(byte[] data)
        {
            // Gives uppercase hex, the same form as the manifest's sha256 value.
            return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(data));
        }

        [Fact]
        public void CitationJsonRoundTripKeepsLocatorsAffixesItemDataAndEditors()
        {
            string json = "{\"citationID\":\"a1\",\"properties\":{\"noteIndex\":0},\"citationItems\":[{\"id\":7,\"uris\":[\"u1\"],\"locator\":\"12\",\"label\":\"page\",\"prefix\":\"see \",\"suffix\":\" ff.\","
                + "\"itemData\":{\"id\":7,\"type\":\"book\",\"title\":\"T\",\"DOI\":\"10.1/x\",\"container-title\":\"C\",\"author\":[{\"family\":\"Smith\"}],\"editor\":[{\"family\":\"Ed\"}],\"issued\":{\"date-parts\":[[\"2020\"]]}}}],"
                + "\"schema\":\"https://github.com/citation-style-language/schema/raw/master/csl-citation.json\"}";
            WordApplication word = WordApplication.Start("x\r");
            object type = WdFieldType.wdFieldAddin, text = "ZOTERO_ITEM CSL_CITATION " + json, keep = false;
            var field = new CurrentZoteroField(word.Document.Fields.Add(word.Document.Range(0, 0), ref type, ref text, ref keep), true);

            CoreCitation citation = field.CoreCitation;
            Assert.Equal("Smith", citation.citationItems[0].itemData.GetCitationCreator());
            // Writes the parsed citation back into the field, so JObjectCoreCitation below shows
            // what was written.
            field.CoreCitation = citation;

            JObject written = field.JObjectCoreCitation;
            // The first item must come back equal to the input, with locator, label, prefix,
            // suffix and editors intact, once the comparison's two allowances are applied.
            Assert.True(JToken.DeepEquals(JObject.Parse(json)["citationItems"][0].DeepClone().Value<JObject>(), Without(written["citationItems"][0], "suppress-author")));
            Assert.Equal("https://github.com/citation-style-language/schema/raw/master/csl-citation.json", (string)written["schema"]);
        }

        /// <summary>
        /// Drops the named key and resets itemData's id to 7, so those two are left out of the
        /// comparison.
        /// </summary>
        private static JObject Without(JToken item, string name)
        {
            var o = (JObject)item.DeepClone();
            o.Remove(name);
            ((JObject)o["itemData"])["id"] = 7;
            return o;
        }
    }
}
