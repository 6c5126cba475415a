// Stand-in for Microsoft Word itself: one document held in memory (text, fields with codes and results,
// ranges, selection, styles, document properties) behind the interop types above. Start() registers it
// as the running "Word.Application", which is where the program's connector looks on a machine without COM.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word.InMemory
{
    public class WordApplication : Application, Documents
    {
        public WordDocument Document { get; private set; }
        public Document ActiveDocument => Document ?? throw new InvalidOperationException("没有打开的文档");
        public Selection Selection => Document.Sel;
        public Documents Documents => this;
        public int Count => Document == null ? 0 : 1;
        IEnumerator IEnumerable.GetEnumerator() => (Document == null ? new object[0] : new object[] { Document }).GetEnumerator();

        /// <summary>Opens a document with the given text ('\r' ends a paragraph) and registers the application as running under progId.</summary>
        public static WordApplication Start(string text, string progId = "Word.Application")
        {
            var app = new WordApplication();
            app.Document = new WordDocument(app, text);
            AppDomain.CurrentDomain.SetData(progId, app);
            return app;
        }
    }

    public class WordDocument : Document
    {
        internal const char FieldBegin = '\u0013', FieldSeparator = '\u0014', FieldEnd = '\u0015';
        internal readonly List<WordField> FieldList = new List<WordField>();
        internal readonly WordSelection Sel;
        private readonly WordApplication _app;

        /// <summary>The whole story, with field codes between the field marks as Word keeps them.</summary>
        public string Story { get; private set; }
        public DocumentProperties CustomProperties { get; } = new DocumentProperties();
        public DocumentProperties BuiltInProperties { get; } = new DocumentProperties();
        /// <summary>Character styles applied: start, end, style name.</summary>
        public List<Tuple<int, int, string>> StyleRuns { get; } = new List<Tuple<int, int, string>>();
        private readonly WordStyles _styles = new WordStyles();

        internal WordDocument(WordApplication app, string text)
        {
            _app = app;
            Story = text ?? "";
            Sel = new WordSelection(this);
        }

        public Application Application => _app;
        public Fields Fields => new WordFields(this, 0, int.MaxValue);
        public Hyperlinks Hyperlinks => new WordHyperlinks();
        public Styles Styles => _styles;
        public object CustomDocumentProperties => CustomProperties;
        public object BuiltInDocumentProperties => BuiltInProperties;
        public Range Range(object Start = null, object End = null) =>
            new WordRange(this, Start == null ? 0 : Convert.ToInt32(Start), End == null ? Story.Length : Convert.ToInt32(End));

        /// <summary>Visible text: field codes and marks left out.</summary>
        public string Text
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                bool inCode = false;
                foreach (char c in Story)
                {
                    if (c == FieldBegin) inCode = true;
                    else if (c == FieldSeparator) inCode = false;
                    else if (c != FieldEnd && !inCode) sb.Append(c);
                }
                return sb.ToString();
            }
        }

        /// <summary>Replaces story[start, end) and moves the fields and the selection behind it.</summary>
        internal void Replace(int start, int end, string text)
        {
            text = text ?? "";
            Story = Story.Substring(0, start) + text + Story.Substring(end);
            int delta = text.Length - (end - start);
            foreach (WordField f in FieldList)
            {
                if (f.Begin >= end) f.Begin += delta;
            }
            if (Sel.Start >= end) Sel.Start += delta;
            if (Sel.End >= end) Sel.End += delta;
        }

        internal IEnumerable<Tuple<int, int>> ParagraphSpans()
        {
            int s = 0;
            for (int i = 0; i < Story.Length; i++)
            {
                if (Story[i] == '\r') { yield return Tuple.Create(s, i + 1); s = i + 1; }
            }
            if (s < Story.Length || s == 0) yield return Tuple.Create(s, Story.Length);
        }

        internal WordField AddField(int start, int end, string code)
        {
            Replace(start, end, "");
            Replace(start, start, FieldBegin + code + FieldSeparator + FieldEnd);
            var f = new WordField(this) { Begin = start };
            FieldList.Add(f);
            FieldList.Sort((a, b) => a.Begin.CompareTo(b.Begin));
            f.Evaluate();
            return f;
        }
    }

    public class WordField : Field
    {
        private readonly WordDocument _doc;
        internal int Begin;
        internal WordField(WordDocument doc) { _doc = doc; }

        private int Separator => _doc.Story.IndexOf(WordDocument.FieldSeparator, Begin);
        private int EndMark => _doc.Story.IndexOf(WordDocument.FieldEnd, Separator);

        public WdFieldType Type
        {
            get
            {
                string word = Code.Text.Trim().Split(' ')[0].ToUpperInvariant();
                return word == "ADDIN" ? WdFieldType.wdFieldAddin : word == "QUOTE" ? WdFieldType.wdFieldQuote
                    : word == "AUTHOR" ? WdFieldType.wdFieldAuthor : WdFieldType.wdFieldEmpty;
            }
        }
        /// <summary>
        /// Both setters throw here, while Word lets a field's code and result be set.
        /// </summary>
        public Range Code { get => new WordRange(_doc, Begin + 1, Separator); set => throw new NotSupportedException(); }
        public Range Result { get => new WordRange(_doc, Separator + 1, EndMark); set => throw new NotSupportedException(); }

        /// <summary>Updates the result as Word does for QUOTE "text" and AUTHOR "text" (the latter also sets the document's Author).</summary>
        internal void Evaluate()
        {
            // Word updates many more field types; here only QUOTE and AUTHOR ever get a result.
            string code = Code.Text.Trim();
            int q = code.IndexOf('"');
            string arg = q < 0 ? "" : code.Substring(q + 1, Math.Max(0, code.LastIndexOf('"') - q - 1));
            if (Type == WdFieldType.wdFieldAuthor && q >= 0) _doc.BuiltInProperties.Set("Author", arg);
            if (Type == WdFieldType.wdFieldAuthor || Type == WdFieldType.wdFieldQuote) Result.Text = arg;
        }

        public void Unlink()
        {
            string result = Result.Text;
            int begin = Begin, end = EndMark + 1;
            _doc.FieldList.Remove(this);
            _doc.Replace(begin, end, result);
        }
    }

    public class WordFields : Fields
    {
        private readonly WordDocument _doc;
        private readonly int _start, _end;
        internal WordFields(WordDocument doc, int start, int end) { _doc = doc; _start = start; _end = end; }
        private List<WordField> List => _doc.FieldList.Where(f => f.Begin >= _start && f.Begin < _end).ToList();
        public int Count => List.Count;
        public Field this[int Index] => List[Index - 1];
        public IEnumerator GetEnumerator() => List.GetEnumerator();

        /// <summary>
        /// Only ADDIN, QUOTE and AUTHOR get a keyword; any other type leaves just the text as the
        /// code. PreserveFormatting is ignored here, unlike in Word.
        /// </summary>
        public Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting)
        {
            var type = (WdFieldType)Convert.ToInt32(Type);
            string keyword = type == WdFieldType.wdFieldAddin ? "ADDIN" : type == WdFieldType.wdFieldQuote ? "QUOTE"
                : type == WdFieldType.wdFieldAuthor ? "AUTHOR" : "";
            string code = (keyword + " " + (Text as string ?? "")).Trim();
            return _doc.AddField(Range.Start, Range.End, " " + code + " ");
        }
    }

    public class WordRange : Range
    {
        private readonly WordDocument _doc;
        internal WordRange(WordDocument doc, int start, int end) { _doc = doc; Start = start; End = end; }
        public int Start { get; set; }
        public int End { get; set; }
        public string Text
        {
            get => _doc.Story.Substring(Start, End - Start);
            set { _doc.Replace(Start, End, value); End = Start + (value ?? "").Length; }
        }
        public void SetRange(int Start, int End) { this.Start = Math.Max(0, Start); this.End = Math.Min(_doc.Story.Length, End); }
        /// <summary>
        /// Each range object gets a fresh font, so settings made on it never reach the document,
        /// unlike in Word.
        /// </summary>
        public Font Font { get; set; } = new WordFont();
        public Paragraphs Paragraphs => new WordParagraphs(_doc, Start, End);
        public Fields Fields => new WordFields(_doc, Start, End);
        public Document Document => _doc;
        public object get_Style() => _doc.StyleRuns.LastOrDefault(r => r.Item1 <= Start && r.Item2 >= End)?.Item3;
        public void set_Style(ref object prop) => _doc.StyleRuns.Add(Tuple.Create(Start, End, prop as string));
    }

    public class WordSelection : Selection
    {
        private readonly WordDocument _doc;
        internal WordSelection(WordDocument doc) { _doc = doc; Find = new WordFind(doc, this); }
        public int Start { get; set; }
        public int End { get; set; }
        public Range Range => new WordRange(_doc, Start, End);
        public Paragraphs Paragraphs => new WordParagraphs(_doc, Start, End);
        public Find Find { get; }
        public bool InRange(Range Range) => Start >= Range.Start && End <= Range.End;

        public int Expand(ref object Unit)
        {
            // Only paragraphs are accepted here; Word also expands by word, sentence and other
            // units.
            if ((WdUnits)Convert.ToInt32(Unit) != WdUnits.wdParagraph) throw new NotSupportedException("只支持按段落扩展");
            var p = (WordParagraphs)Paragraphs;
            int before = End - Start;
            Start = p[1].Range.Start;
            End = p[p.Count].Range.End;
            return End - Start - before;
        }
    }

    public class WordFind : Find
    {
        private readonly WordDocument _doc;
        private readonly WordSelection _sel;
        internal WordFind(WordDocument doc, WordSelection sel) { _doc = doc; _sel = sel; }
        public string Text { get; set; }
        public bool Forward { get; set; } = true;
        public WdFindWrap Wrap { get; set; }
        public bool Format { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool MatchWildcards { get; set; }
        public bool MatchSoundsLike { get; set; }
        public bool MatchAllWordForms { get; set; }

        /// <summary>Plain forward search from the selection's end, wrapping to the start when Wrap is wdFindContinue; a hit becomes the selection.</summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl)
        {
            // Every argument, FindText and MatchCase included, is ignored here. Only the Text and
            // Wrap properties count, and matching is always case-insensitive and never backward,
            // while Word honours each argument.
            if (string.IsNullOrEmpty(Text)) return false;
            int i = _doc.Story.IndexOf(Text, _sel.End, StringComparison.OrdinalIgnoreCase);
            if (i < 0 && this.Wrap == WdFindWrap.wdFindContinue) i = _doc.Story.IndexOf(Text, 0, StringComparison.OrdinalIgnoreCase);
            if (i < 0) return false;
            _sel.Start = i;
            _sel.End = i + Text.Length;
            return true;
        }
    }

    public class WordParagraphs : Paragraphs
    {
        private readonly List<Paragraph> _list;
        internal WordParagraphs(WordDocument doc, int start, int end)
        {
            _list = doc.ParagraphSpans().Where(p => p.Item2 > start && p.Item1 <= end || p.Item1 == start)
                .Select(p => (Paragraph)new WordParagraph(new WordRange(doc, p.Item1, p.Item2))).ToList();
        }
        public int Count => _list.Count;
        public Paragraph this[int Index] => _list[Index - 1];
        public IEnumerator GetEnumerator() => _list.GetEnumerator();
    }

    public class WordParagraph : Paragraph
    {
        internal WordParagraph(Range range) { Range = range; }
        public Range Range { get; }
    }

    public class WordFont : Font
    {
        public WdUnderline Underline { get; set; }
        public WdColor Color { get; set; } = WdColor.wdColorAutomatic;
    }

    public class WordHyperlinks : Hyperlinks
    {
        /// <summary>
        /// Always empty here, whatever the text holds; Word lists the document's hyperlinks.
        /// </summary>
        public int Count => 0;
        public IEnumerator GetEnumerator() => new Hyperlink[0].GetEnumerator();
    }

    public class WordStyle : Style
    {
        public string NameLocal { get; set; }
        public Font Font { get; set; } = new WordFont();
    }

    public class WordStyles : Styles
    {
        private readonly List<WordStyle> _list = new List<WordStyle>();
        public int Count => _list.Count;
        public IEnumerator GetEnumerator() => _list.GetEnumerator();
        public Style Add(string Name, ref object Type)
        {
            var s = new WordStyle() { NameLocal = Name };
            _list.Add(s);
            return s;
        }
    }

    /// <summary>Document properties as Office hands them out: enumerable items with Name and Value.</summary>
    public class DocumentProperties : IEnumerable
    {
        public class DocumentProperty
        {
            public string Name { get; set; }
            public object Value { get; set; }
        }

        private readonly List<DocumentProperty> _list = new List<DocumentProperty>();
        public int Count => _list.Count;
        public IEnumerator GetEnumerator() => _list.ToList().GetEnumerator();

        public object this[string name] => _list.FirstOrDefault(p => p.Name == name)?.Value;

        public void Set(string name, object value)
        {
            var p = _list.FirstOrDefault(x => x.Name == name);
            if (p == null) _list.Add(new DocumentProperty() { Name = name, Value = value });
            else p.Value = value;
        }
    }
}
