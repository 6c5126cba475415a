namespace brataLia.QuickerWndMessage
{
    /// <summary>
    /// Quicker 动作经 WM_COPYDATA 发来的 JSON 消息，如 {"CMD":"SETTING","Value":"1"}。
    /// Value 是命令的参数（Zotero 窗口标题、设置页序号等），没有参数时可省略。
    /// </summary>
    public class Message
    {
        public string CMD { get; set; }
        public string Value { get; set; }

        public string GetValue()
        {
            return Value;
        }
    }
}
