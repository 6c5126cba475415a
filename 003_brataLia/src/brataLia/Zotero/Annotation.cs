namespace brataLia.Zotero
{
    /// <summary>
    /// Zotero 当前条目 / PDF / 批注的信息（由 AnnotationManager 的脚本返回）。
    /// </summary>
    public class Annotation
    {
        public string ItemType { get; set; }
        public string CitationText { get; set; }
        public string AnnotationText { get; set; }
        public string AnnotationComment { get; set; }
        public string URL { get; set; }
        public string ImagePath { get; set; }
        public string Title { get; set; }
        public string DOI { get; set; }
        public string ErrorMSG { get; set; }

        /// <summary>
        /// 用字段填模板：{CitationText} {AnnotationText} {AnnotationComment} {URL} {ImagePath} {Title} {DOI}。
        /// url 不为空时 {ImagePath} 填 url（复制到笔记目录后的图片相对路径）。
        /// </summary>
        public string GetFormattedText(string template, string url = null)
        {
            return template.MultiReplace(
                new[] { "{CitationText}", "{AnnotationText}", "{AnnotationComment}", "{URL}", "{ImagePath}", "{Title}", "{DOI}" },
                new[] { CitationText, AnnotationText, AnnotationComment, URL, url ?? ImagePath, Title, DOI });
        }
    }
}
