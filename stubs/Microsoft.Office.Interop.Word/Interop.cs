// Stand-in for Word's interop types (Microsoft.Office.Interop.Word): only the members the callers use.
using System.Collections;

namespace Microsoft.Office.Interop.Word
{
    public enum WdFieldType { wdFieldEmpty = -1, wdFieldAuthor = 17, wdFieldQuote = 35, wdFieldAddin = 81 }
    public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1 }
    public enum WdColor { wdColorAutomatic = -16777216, wdColorBlack = 0, wdColorBlue = 16711680 }
    public enum WdFindWrap { wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2 }
    public enum WdUnits { wdCharacter = 1, wdWord = 2, wdSentence = 3, wdParagraph = 4 }
    public enum WdStyleType { wdStyleTypeParagraph = 1, wdStyleTypeCharacter = 2 }

    public interface Application
    {
        Document ActiveDocument { get; }
        Selection Selection { get; }
        Documents Documents { get; }
    }

    public interface Documents : IEnumerable
    {
        int Count { get; }
    }

    public interface Document
    {
        Application Application { get; }
        Fields Fields { get; }
        Hyperlinks Hyperlinks { get; }
        Styles Styles { get; }
        object CustomDocumentProperties { get; }
        object BuiltInDocumentProperties { get; }
        /// <summary>
        /// Start and End are plain optional objects here, while Word's interop declares them as
        /// optional ref parameters.
        /// </summary>
        Range Range(object Start = null, object End = null);
    }

    public interface Range
    {
        string Text { get; set; }
        int Start { get; set; }
        int End { get; set; }
        void SetRange(int Start, int End);
        Font Font { get; set; }
        Paragraphs Paragraphs { get; }
        Fields Fields { get; }
        Document Document { get; }
        object get_Style();
        void set_Style(ref object prop);
    }

    public interface Selection
    {
        Range Range { get; }
        Paragraphs Paragraphs { get; }
        Find Find { get; }
        int Start { get; set; }
        int End { get; set; }
        bool InRange(Range Range);
        int Expand(ref object Unit);
    }

    public interface Find
    {
        string Text { get; set; }
        bool Forward { get; set; }
        WdFindWrap Wrap { get; set; }
        bool Format { get; set; }
        bool MatchWholeWord { get; set; }
        bool MatchWildcards { get; set; }
        bool MatchSoundsLike { get; set; }
        bool MatchAllWordForms { get; set; }
        bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl);
    }

    public interface Fields : IEnumerable
    {
        int Count { get; }
        Field this[int Index] { get; }
        Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting);
    }

    public interface Field
    {
        WdFieldType Type { get; }
        Range Code { get; set; }
        Range Result { get; set; }
        void Unlink();
    }

    public interface Paragraphs : IEnumerable
    {
        int Count { get; }
        Paragraph this[int Index] { get; }
    }

    public interface Paragraph
    {
        Range Range { get; }
    }

    public interface Font
    {
        WdUnderline Underline { get; set; }
        WdColor Color { get; set; }
    }

    public interface Hyperlinks : IEnumerable
    {
        int Count { get; }
    }

    public interface Hyperlink
    {
        Range Range { get; }
    }

    public interface Styles : IEnumerable
    {
        int Count { get; }
        Style Add(string Name, ref object Type);
    }

    public interface Style
    {
        string NameLocal { get; }
        Font Font { get; set; }
    }
}
