/*
 * Models the CSL citation JSON that Zotero stores in Word field codes, and wraps one such field
 * for reading, rewriting and formatting. CurrentZoteroField either takes a field directly or finds
 * the one under the selection, and checks that its code starts with ADDIN ZOTERO_ITEM
 * CSL_CITATION. It exposes the JSON after that prefix as a typed CoreCitation or as a JObject, and
 * the setters write the prefix back followed by new JSON. AddCustomText builds author-year text
 * from GetCitationCreator and GetYear, stores it in properties.custom and in the field result, and
 * DeleteCustomText clears it.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Microsoft.Office.Interop.Word;
using Newtonsoft.Json.Linq;
using Quicker.Public.Extensions;
using Range = Microsoft.Office.Interop.Word.Range;

namespace brataLia.Word.ZoteroField
{
    public class Properties
    {
        /// <summary>
        /// JsonExtensionData collects JSON members that have no matching property, so they are
        /// written back when the object is serialized again; the same applies in the other model
        /// classes.
        /// </summary>
        [JsonExtensionData]
        private IDictionary<string, JToken> _other;
        public string custom {get; set;}
        public string formattedCitation {get; set;}
        public string plainCitation {get; set;}
        public int noteIndex {get; set;}
    }
    public class AuthorItem
    {
        public string family {get; set;}
        public string given { get; set; }
        public string literal {get; set;}
    }
    public class Issued
    {
        [JsonExtensionData]
        private IDictionary<string, JToken> _other;
        [JsonProperty(PropertyName = "date-parts")]
        public List<List<string>> DateParts {get; set;}
        /// <summary>
        /// Returns the first entry of the first date-parts array as written, so [["2019","5"]]
        /// gives "2019". Any missing or empty level, or an exception, gives "[no date]".
        /// </summary>
        public string GetYear()
        {
            try
            {
                if (DateParts == null || DateParts.Count == 0)
                {
                    return "[no date]";
                }
                var firstElement = DateParts[0];
                if (firstElement == null || firstElement.Count == 0)
                {
                    return "[no date]";
                }
                return string.IsNullOrEmpty(firstElement[0]) ? "[no date]" : firstElement[0];
            }
            catch
            {
                return "[no date]";
            }
        }
    }
    public class ItemData
    {
        [JsonExtensionData]
        private IDictionary<string, JToken> _other;
        public string id {get; set;}
        public string language {get; set;}
        public string title {get; set;}
        [JsonProperty(PropertyName = "editor")]
        List<AuthorItem> editor {get; set; }
        public List<AuthorItem> author { get; set; }
        public Issued issued { get; set; }

        /// <summary>
        /// Editors are used when there are no authors. When neither exists, a CJK ideograph in the
        /// title selects 匿名, otherwise anonymous. A literal name always wins over family and given.
        /// Example in the Latin form: families Smith and Lee give "Smith and Lee", and three
        /// authors give "Smith et al.".
        /// </summary>
        public string GetCitationCreator()
        {

            // 没有作者时（如编著）用编者
            var authorItems = (author == null || author.Count == 0) ? editor : author;
            if(authorItems == null || authorItems.Count == 0)
            {    
                if (Regex.IsMatch(title??"", @"[\u4e00-\u9fa5]"))
                {
                    return ("匿名");
                }
                return ("anonymous");
            }
            // The CJK test is made once for the whole list, so its result decides the form used
            // for every name. The Chinese form joins family and given with no space and uses 等 or
            // 与.
            var hasChinese = Regex.IsMatch(authorItems.ToJson(false, false, false), @"[\u4e00-\u9fa5]");
            var suffChinese = hasChinese ? "等" : " et al.";
            var jointChinese = hasChinese ? "与" : " and ";
            
            string cite = string.Empty;
            if (authorItems.Count > 2)
            {
                cite = hasChinese ? (string.IsNullOrEmpty(authorItems[0].literal) ? (authorItems[0].family + authorItems[0].given) : authorItems[0].literal) : (string.IsNullOrEmpty(authorItems[0].literal) ? authorItems[0].family : authorItems[0].literal);
                cite += suffChinese;
            }
            else if (authorItems.Count == 2)
            {
                cite = hasChinese ? (string.IsNullOrEmpty(authorItems[0].literal) ? (authorItems[0].family + authorItems[0].given) : authorItems[0].literal) : (string.IsNullOrEmpty(authorItems[0].literal) ? authorItems[0].family : authorItems[0].literal);
                cite += jointChinese;
                cite += hasChinese ? (string.IsNullOrEmpty(authorItems[1].literal) ? (authorItems[1].family + authorItems[1].given) : authorItems[1].literal) : (string.IsNullOrEmpty(authorItems[1].literal) ? authorItems[1].family : authorItems[1].literal);
            }
            else if (authorItems.Count == 1)
            {
                cite = hasChinese ? (string.IsNullOrEmpty(authorItems[0].literal) ? (authorItems[0].family + authorItems[0].given) : authorItems[0].literal) : (string.IsNullOrEmpty(authorItems[0].literal) ? authorItems[0].family : authorItems[0].literal);
            }
            // When the chosen name parts are empty, for example a null family with no literal, the
            // label falls back to anonymous in the detected language.
            if (string.IsNullOrEmpty(cite))
            {
                cite = hasChinese ? "匿名" : "anonymous";
            }
            return cite;
        }
    }
    public class CitationItem
    {
        [JsonExtensionData]
        private IDictionary<string, JToken> _other;
        public List<string> uris { get; set; }
        public ItemData itemData  { get; set; }
        [JsonProperty(PropertyName = "suppress-author")]
        public bool SuppressAuthor {get; set;}
    
    }
    public class CoreCitation
    {
        [JsonExtensionData]
        private IDictionary<string, JToken> _other;
        public string citationID { get; set; }
        public Properties properties { get; set; }
        public List<CitationItem> citationItems { get; set; }
    }
    
    public partial class CurrentZoteroField
    {
        private Microsoft.Office.Interop.Word.Field _field;

        /// <summary>
        /// Decides whether GetSafeZoteroField throws on a non-Zotero field or returns null and
        /// clears _isZoteroField.
        /// </summary>
        private bool _CheckZoteroField;

        private Microsoft.Office.Interop.Word.Field GetSafeZoteroField(Microsoft.Office.Interop.Word.Field field)
        {
            // A field qualifies only if it is an add-in field whose trimmed code starts with the
            // Zotero citation prefix.
            if (field.Type != WdFieldType.wdFieldAddin || field.Code.Text.IsNullOrWhiteSpace() || !field.Code.Text.Trim().StartsWith("ADDIN ZOTERO_ITEM CSL_CITATION"))
            {
                if (_CheckZoteroField==true)
                {
                    throw new Exception("并非为Zotero域！");
                }
                else 
                {
                    _isZoteroField =  false;
                    return null;
                }
            }
            return field;
        }
        private bool HasChinese(string text)
        {
            return Regex.IsMatch(text, @"[\u4e00-\u9fa5]");
        }
        /// <summary>
        /// Only fields in the first paragraph of the selection are searched; if none surrounds the
        /// selection, an exception is thrown.
        /// </summary>
        private Microsoft.Office.Interop.Word.Field GetCurrentZoteroField(Document doc)
        {
            foreach (Field item in doc.Application.Selection.Paragraphs[1].Range.Fields)
            {
                Range range = item.Result;
                // The result range is widened backwards by the code length plus 2 and forwards by
                // 2. Example: a result at 100–120 with a 50-character code becomes 48–122, so a
                // selection inside the code also matches.
                range.SetRange(range.Start - 2 - item.Code.Text.Length, range.End + 2);
                if (doc.Application.Selection.InRange(range))
                {
                    return item;
                }
            }
            throw new Exception("未选中Zotero域！");
        }
        //isZoteroField
        public bool IsZoteroField()
        {
            return _isZoteroField;
        }
        /// <summary>
        /// Starts as true and is set to false only by GetSafeZoteroField.
        /// </summary>
        private bool _isZoteroField = true;
        public CurrentZoteroField(Microsoft.Office.Interop.Word.Field field, bool checkZoteroField = true)
        {

            // _CheckZoteroField is still false at this point, so a non-Zotero field gives a null
            // _field and IsZoteroField() false rather than an exception, whatever checkZoteroField
            // is.
            if (checkZoteroField)
                _field = GetSafeZoteroField(field);
            else
                _field = field;
            _CheckZoteroField = checkZoteroField;

        }
        public CurrentZoteroField(Document doc, bool checkZoteroField = true)
        {
            _CheckZoteroField = checkZoteroField;
            // Here the flag is set first, so with checking on, a non-Zotero field under the
            // selection throws.
            _field = GetSafeZoteroField(GetCurrentZoteroField(doc));
        }
        public void ColorField()
        {
            Range range = _field.Result;
            Document doc = range.Document;
            // A result opening with (, [ or （ loses its first and last characters and the rest
            // goes to Setcolor as a whole. Otherwise each "(yyyy)" or "(yyyya)" group has its
            // inner text passed to SetYearColor, so "Smith (2020a)" passes "2020a".
            if (range.Text.StartsWith("(") || range.Text.StartsWith("[") || range.Text.StartsWith("（"))
            {
                range.SetRange(range.Start + 1, range.End - 1);
                Setcolor(range, "zoteroCitation");
            }
            else
            {
                range.Font = range.Paragraphs[1].Range.Font;
                var YearSurfixs = Regex.Matches(range.Text, @"\(\d{4}\w?\)");
                foreach (Match m in YearSurfixs)
                {
                    // m.Index is relative to the result text, so range.Start is added; the +1 and
                    // -1 leave out the parentheses.
                    Range rng = doc.Range(range.Start + m.Index + 1, range.Start + m.Index + m.Length - 1);
                    SetYearColor(rng, "innerzoteroCitation");
                }

                if (YearSurfixs.Count == 0) //没匹配到
                {
                    Setcolor(range, "zoteroCitation");
                }
            }
        }
        /// <summary>
        /// Each get parses the field code again, so changes to a returned object reach the field
        /// only when it is assigned back through the setter.
        /// </summary>
        public CoreCitation CoreCitation
        {
            get
            {
                try
                {
                    string jsonString = (_field.Code.Text ?? "").Trim();
                    // Strips the prefix and trims, so " ADDIN ZOTERO_ITEM CSL_CITATION {...}"
                    // becomes "{...}". A code with no JSON gives null, and a parse error is logged
                    // and gives null.
                    jsonString = jsonString.Replace("ADDIN ZOTERO_ITEM CSL_CITATION", "").Trim();
                    if (string.IsNullOrWhiteSpace(jsonString))
                    {
                        return null;
                    }
                    return JsonConvert.DeserializeObject<CoreCitation>(jsonString);
                }
                catch (Exception ex)
                {
                    AppLog.Exception(ex, "解析 Zotero 域 JSON");
                    return null;
                }
            }
            set
            {
                // Null members are left out, so citation texts set to null by AddCustomText or
                // DeleteCustomText disappear from the stored JSON.
                _field.Code.Text = " ADDIN ZOTERO_ITEM CSL_CITATION " +JsonConvert.SerializeObject(value, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
            }
        }
        public Microsoft.Office.Interop.Word.Field GetField()
        {
            return _field;
        }
        public JObject JObjectCoreCitation
        {
            get
            {
                try
                {
                    string jsonString = (_field.Code.Text ?? "").Trim();
                    jsonString = jsonString.Replace("ADDIN ZOTERO_ITEM CSL_CITATION", "").Trim();
                    if (string.IsNullOrWhiteSpace(jsonString))
                    {
                        return null;
                    }
                    return JObject.Parse(jsonString);
                }
                catch (Exception ex)
                {
                    AppLog.Exception(ex, "解析 Zotero 域 JObject");
                    return null;
                }
            }
            set
            {
                // A null value writes only the prefix, which both getters then read back as null.
                _field.Code.Text = " ADDIN ZOTERO_ITEM CSL_CITATION " + value?.ToString(Formatting.None);
            }
        }
        /// <summary>
        /// Adds one "Creator (Year)" entry per item that has itemData, using full-width brackets
        /// when IsFullWidth is set. The entries are joined and written both to properties.custom
        /// and to the visible field result.
        /// </summary>
        public void AddCustomText(bool isChinese = true,bool IsFullWidth = false)
        {
            var authorList = new List<string>();
            string jointedAuthors = "";
            if (this.CoreCitation == null)
            {
                return;
            }
            CoreCitation core = this.CoreCitation;
            if (core.citationItems == null)
            {
                return;
            }
            if (core.properties == null)
            {
                core.properties = new Properties();
            }
            // With CitationOrder set to 年份, items sort by year and then creator, otherwise by
            // creator and then year. The keys are strings, so years compare as text, and a missing
            // itemData or issued date sorts under the placeholder string given here.
            foreach (var item in (iNotesHelper.Properties.Settings.Default.CitationOrder == "年份" ?
                core.citationItems.OrderBy(x => x.itemData?.issued?.GetYear() ?? "3030").ThenBy(x => x.itemData?.GetCitationCreator() ?? "") :
                core.citationItems.OrderBy(x => x.itemData?.GetCitationCreator() ?? "").ThenBy(x => x.itemData?.issued?.GetYear() ?? "2030")).ToList())
            {
                if (item?.itemData != null)
                {
                    if (IsFullWidth)
                        authorList.Add(item.itemData.GetCitationCreator() + "（" + (item.itemData?.issued?.GetYear() ?? "n.d.") + "）");
                    else
                        authorList.Add(item.itemData.GetCitationCreator() + " (" + (item.itemData.issued?.GetYear() ?? "n.d.") + ")");
                }
            }
            // None gives a placeholder, and two are joined with 与 or " and ". Three or more use ";
            // ", then 和 or " and " before the last: A (2001), B (2002), C (2003) in English gives
            // "A (2001); B (2002) and C (2003)".
            if (authorList.Count() == 0)
            {
                jointedAuthors = "[Anonymous][Date]";
            }
            else if (authorList.Count() == 1)
            {
                jointedAuthors = authorList.First();
            }
            else if (authorList.Count() == 2)
            {
                jointedAuthors = isChinese ? (authorList.First() + "与" + authorList.Last()) : (authorList.First() + " and " + authorList.Last());
            }
            else
            {
                jointedAuthors = authorList.TakeWhile((v, i) => i < authorList.LongCount() - 1).JoinToString("; ");
                jointedAuthors = isChinese ? (jointedAuthors + "和" + authorList.Last()) : (jointedAuthors + " and " + authorList.Last());
            }
            core.properties.custom = jointedAuthors;
            core.properties.plainCitation = null;
            core.properties.formattedCitation = null;

            // The JSON is written first, and then the field result is replaced so the document
            // shows the custom text.
            this.CoreCitation = core;
            _field.Result.Text = jointedAuthors;
            
        }
        /// <summary>
        /// Sets custom and both citation texts to null; the setter drops these from the code, while
        /// the field's visible result is left unchanged.
        /// </summary>
        public void DeleteCustomText()
        {
            if (this.CoreCitation != null)
            {
                CoreCitation core = this.CoreCitation;
                if (core.properties == null)
                {
                    core.properties = new Properties();
                }
                core.properties.custom = null;
                core.properties.plainCitation = null;
                core.properties.formattedCitation = null;
                this.CoreCitation = core;
            }
        }

        /// <summary>
        /// Flattens the URIs of all items into one list, skipping items without uris. An empty or
        /// unparsable code gives an empty list.
        /// </summary>
        public List<string> GetURIs()
        {
            CoreCitation core = this.CoreCitation;
            if (core?.citationItems == null)
            {
                return new List<string>();
            }
            return core.citationItems
                .Where(i => i?.uris != null)
                .SelectMany(item => item.uris)  // 将每个元素的List拼接成一个扁平的IEnumerable<string>
                .ToList();
        }


    }
}
