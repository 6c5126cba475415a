/*
 * Reads Zotero's document preferences from the ZOTERO_PREF_1 and ZOTERO_PREF_2 custom properties
 * of a Word document, joins the two parts, and parses the result as XML. The constructor leaves
 * xml null when neither property exists, when the joined text is blank, or when parsing fails. In
 * that case every getter returns null or false instead of throwing. Each property runs its own
 * XPath query against the parsed document on every access.
 */
using System;
using System.Linq;
using System.Xml;
using Microsoft.Office.Interop.Word;
using iNotesHelper;
namespace brataLia.Word
{
    /// <summary>
    /// Zotero文档信息
    /// </summary>
    public class ZoteroDocInfo
    {

        private XmlDocument xml;
        public ZoteroDocInfo(Document doc)
        {
            // Only a null document throws; every other problem just leaves xml null.
            if (doc == null)
            {
                throw new Exception("doc没实例化！");
            }

            CustomerProps props = new CustomerProps(doc);

            bool hasPref1 = props.Exists("ZOTERO_PREF_1");
            bool hasPref2 = props.Exists("ZOTERO_PREF_2");

            if (!hasPref1 && !hasPref2)
            {
                AppLog.Info("文档内没有 ZOTERO_PREF_* 属性，按“未绑定 Zotero 样式”处理。");
                return;
            }

            string part1 = hasPref1 ? (props["ZOTERO_PREF_1"] ?? "") : "";
            string part2 = hasPref2 ? (props["ZOTERO_PREF_2"] ?? "") : "";
            // The parts are joined in order, 1 then 2, and a missing or null part contributes an
            // empty string.
            string prefRaw = part1 + part2;

            if (string.IsNullOrWhiteSpace(prefRaw))
            {
                AppLog.Info("ZOTERO_PREF 内容为空，按“未绑定 Zotero 样式”处理。");
                return;
            }


            xml = new XmlDocument();
            try
            {
                xml.LoadXml(prefRaw);
                // A missing style id is only logged, with at most the first 120 characters of the
                // raw text. xml stays loaded, so StyleID returns null while the other getters
                // still answer.
                if (xml.SelectSingleNode("//style[@id]/@id") == null)
                {
                    AppLog.Info(
                        "ZOTERO_PREF 已解析但缺少 style/@id：" +
                        prefRaw.Substring(0, Math.Min(120, prefRaw.Length)));
                }
            }
            catch (Exception ex)
            {
                // Reset to null so that after a parse failure the getters report no data.
                xml = null;
                AppLog.Exception(ex, "解析 ZOTERO_PREF");
            }

        }
        /// <summary> 获取样式ID，如 "http://www.zotero.org/styles/apa" </summary>
        public string StyleID => xml?.SelectSingleNode("//style[@id]/@id")?.Value;
        /// <summary> 获取fieldtype，为“Field”则是域，为“Bookmark”则是书签模式  </summary>
        public string FieldType => xml?.SelectSingleNode("//prefs/pref[@name='fieldType']/@value")?.Value;
        /// <summary> 获取是否开启期刊自动简写：0没开，1开启  </summary>
        public string AutomaticJournalAbbreviations => xml?.SelectSingleNode("//prefs/pref[@name='automaticJournalAbbreviations']/@value")?.Value;
        /// <summary> 是否含有文献列表 </summary>
        public bool HasBibliography
        {
            get
            {
                // Only the exact string "1" counts as true; a missing attribute, "0" or any other
                // value gives false.
                string value = xml?.SelectSingleNode("//style[@id]/@hasBibliography")?.Value;
                if (value == null) return false;
                return value == "1" ? true : false;
            }

        }
        /// <summary> 文献格式是否设置样式 </summary>
        public bool BiliographyStyleHasBeenSet
        {
            get
            {
                // Same rule as HasBibliography: only "1" is true.
                string value = xml?.SelectSingleNode("//style[@id]/@bibliographyStyleHasBeenSet")?.Value;
                if (value == null) return false;
                return value == "1" ? true : false;
            }
        }
    }
}
