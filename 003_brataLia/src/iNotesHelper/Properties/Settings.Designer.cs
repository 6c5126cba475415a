namespace iNotesHelper.Properties
{
    /// <summary>
    /// 用户设置（保存在用户配置文件里，Save() 写盘）。
    /// 模板里的占位符见 Annotation.GetFormattedText。
    /// </summary>
    public sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("Word.Application")]
        public string WordApp
        {
            get { return (string)this["WordApp"]; }
            set { this["WordApp"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("年份")]
        public string CitationOrder
        {
            get { return (string)this["CitationOrder"]; }
            set { this["CitationOrder"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("定位条目")]
        public string OpenItemType
        {
            get { return (string)this["OpenItemType"]; }
            set { this["OpenItemType"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("HTML")]
        public string NoteType
        {
            get { return (string)this["NoteType"]; }
            set { this["NoteType"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string ProcessName
        {
            get { return (string)this["ProcessName"]; }
            set { this["ProcessName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string ClassName
        {
            get { return (string)this["ClassName"]; }
            set { this["ClassName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string UDFImagePath
        {
            get { return (string)this["UDFImagePath"]; }
            set { this["UDFImagePath"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string RootImagePath
        {
            get { return (string)this["RootImagePath"]; }
            set { this["RootImagePath"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string LastUpdateCheck
        {
            get { return (string)this["LastUpdateCheck"]; }
            set { this["LastUpdateCheck"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string UpdateUrl
        {
            get { return (string)this["UpdateUrl"]; }
            set { this["UpdateUrl"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool AutoColor
        {
            get { return (bool)this["AutoColor"]; }
            set { this["AutoColor"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool FastInsert
        {
            get { return (bool)this["FastInsert"]; }
            set { this["FastInsert"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool isChineseDoc
        {
            get { return (bool)this["isChineseDoc"]; }
            set { this["isChineseDoc"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool StartServer
        {
            get { return (bool)this["StartServer"]; }
            set { this["StartServer"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool RemoveSpace
        {
            get { return (bool)this["RemoveSpace"]; }
            set { this["RemoveSpace"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool AutoPaste
        {
            get { return (bool)this["AutoPaste"]; }
            set { this["AutoPaste"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool AutoUpdate
        {
            get { return (bool)this["AutoUpdate"]; }
            set { this["AutoUpdate"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("23120")]
        public int Port
        {
            get { return (int)this["Port"]; }
            set { this["Port"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("23119")]
        public int ZoteroPort
        {
            get { return (int)this["ZoteroPort"]; }
            set { this["ZoteroPort"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string ZoteroToken
        {
            get { return (string)this["ZoteroToken"]; }
            set { this["ZoteroToken"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string IFsUrl
        {
            get { return (string)this["IFsUrl"]; }
            set { this["IFsUrl"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("<p><a href=\"{URL}\">{CitationText}</a> {Title}</p>")]
        public string HTMLItem
        {
            get { return (string)this["HTMLItem"]; }
            set { this["HTMLItem"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("<p><a href=\"{URL}\">{CitationText}</a> {Title}</p>")]
        public string HTMLPDF
        {
            get { return (string)this["HTMLPDF"]; }
            set { this["HTMLPDF"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("<p>{AnnotationText} (<a href=\"{URL}\">{CitationText}</a>)</p><p>{AnnotationComment}</p>")]
        public string HTMLHighLight
        {
            get { return (string)this["HTMLHighLight"]; }
            set { this["HTMLHighLight"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("<p><img src=\"{ImagePath}\"/> (<a href=\"{URL}\">{CitationText}</a>)</p><p>{AnnotationComment}</p>")]
        public string HTMLImage
        {
            get { return (string)this["HTMLImage"]; }
            set { this["HTMLImage"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("<p><img src=\"{ImagePath}\"/> (<a href=\"{URL}\">{CitationText}</a>)</p><p>{AnnotationComment}</p>")]
        public string HTMLInk
        {
            get { return (string)this["HTMLInk"]; }
            set { this["HTMLInk"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("<p>{AnnotationComment} (<a href=\"{URL}\">{CitationText}</a>)</p>")]
        public string HTMLText
        {
            get { return (string)this["HTMLText"]; }
            set { this["HTMLText"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("<p>{AnnotationComment} (<a href=\"{URL}\">{CitationText}</a>)</p>")]
        public string HTMLNote
        {
            get { return (string)this["HTMLNote"]; }
            set { this["HTMLNote"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("[{CitationText}]({URL}) {Title}")]
        public string MDItem
        {
            get { return (string)this["MDItem"]; }
            set { this["MDItem"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("[{CitationText}]({URL}) {Title}")]
        public string MDPDF
        {
            get { return (string)this["MDPDF"]; }
            set { this["MDPDF"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("{AnnotationText} ([{CitationText}]({URL}))\n{AnnotationComment}")]
        public string MDHighLight
        {
            get { return (string)this["MDHighLight"]; }
            set { this["MDHighLight"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("![]({ImagePath}) ([{CitationText}]({URL}))\n{AnnotationComment}")]
        public string MDImage
        {
            get { return (string)this["MDImage"]; }
            set { this["MDImage"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("![]({ImagePath}) ([{CitationText}]({URL}))\n{AnnotationComment}")]
        public string MDInk
        {
            get { return (string)this["MDInk"]; }
            set { this["MDInk"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("{AnnotationComment} ([{CitationText}]({URL}))")]
        public string MDText
        {
            get { return (string)this["MDText"]; }
            set { this["MDText"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("{AnnotationComment} ([{CitationText}]({URL}))")]
        public string MDNote
        {
            get { return (string)this["MDNote"]; }
            set { this["MDNote"] = value; }
        }
    }
}
