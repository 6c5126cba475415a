namespace LogoMaker.DESKTOP.Handlers
{
    /// <summary>
    /// 链接处理器
    /// </summary>
    public class LinkHandler : BaseHandler
    {
    }
}
