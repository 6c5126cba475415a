using Microsoft.Office.Interop.Word;

namespace brataLia.Word
{
    /// <summary>
    /// 文档自定义属性（Document.CustomDocumentProperties，后期绑定）。
    /// </summary>
    public class CustomerProps
    {
        private readonly dynamic _props;

        public CustomerProps(Document doc)
        {
            _props = doc.CustomDocumentProperties;
        }

        /// <summary>
        /// Linear scan by exact, case-sensitive name. Exists and the indexer rely on null meaning
        /// no match.
        /// </summary>
        private dynamic Find(string name)
        {
            foreach (dynamic p in _props)
            {
                if ((string)p.Name == name)
                {
                    return p;
                }
            }
            return null;
        }

        public bool Exists(string name)
        {
            return Find(name) != null;
        }

        /// <summary>属性值的文本，不存在时为 null</summary>
        public string this[string name]
        {
            get
            {
                dynamic p = Find(name);
                // Any property type, such as a number or date, comes back as its ToString text.
                return p == null ? null : (string)p.Value?.ToString();
            }
        }
    }
}
