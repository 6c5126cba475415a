using Microsoft.Office.Interop.Word;
using Range = Microsoft.Office.Interop.Word.Range;

namespace brataLia.Word.ZoteroField
{
    public partial class CurrentZoteroField
    {
        /// <summary>
        /// 给整条引用上色：套用名为 styleName 的字符样式，文档里没有就先建一个（蓝色），
        /// 以后在 Word 里改这个样式即可统一改色。
        /// </summary>
        private void Setcolor(Range range, string styleName)
        {
            Document doc = range.Document;
            bool exists = false;
            // Add runs only when no style with this local name exists yet.
            foreach (Style s in doc.Styles)
            {
                if (s.NameLocal == styleName) { exists = true; break; }
            }
            if (!exists)
            {
                object type = WdStyleType.wdStyleTypeCharacter;
                Style style = doc.Styles.Add(styleName, ref type);
                // Blue is set only when the style is created; an existing style keeps whatever
                // colour the user gave it.
                style.Font.Color = WdColor.wdColorBlue;
            }
            object name = styleName;
            range.set_Style(ref name);
        }

        /// <summary>只给叙述式引用里的年份上色（样式 innerzoteroCitation）</summary>
        private void SetYearColor(Range range, string styleName)
        {
            // Same as Setcolor; only the range and style name passed in differ.
            Setcolor(range, styleName);
        }
    }
}
