/*
 * Re-applies a single underline and blue font colour to every hyperlink in the active document of
 * the running instance for the given ProgID, then releases the document and application proxies.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Runtime.InteropServices;

namespace brataLia.Word
{
    public class WPS
    {
        /// <summary>
        /// WPS链接颜色,链接和下划线可能会丢失
        /// </summary>
        /// <param name="ProgID"></param>
        public static void ReColorHyperlink(string ProgID = "Word.Application")
        {
            var application = (Application)ActiveObject.Get(ProgID);

            Document document = application.ActiveDocument;

            // Each hyperlink's whole Range is formatted, so all of its displayed text changes.
            foreach (Hyperlink hyperlink in document.Hyperlinks)
            {
                hyperlink.Range.Font.Underline = WdUnderline.wdUnderlineSingle;
                hyperlink.Range.Font.Color = WdColor.wdColorBlue;
            }
            Marshal.ReleaseComObject(document);
            Marshal.ReleaseComObject(application);
        }
    }
}
