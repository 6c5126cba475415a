namespace MileZa.Properties
{
    /// <summary>
    /// 程序资源
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 主窗口标题
        /// </summary>
        internal static string title
        {
            get { return "进销存管理系统"; }
        }
    }
}
