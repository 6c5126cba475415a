namespace LogoMaker.DESKTOP.Handlers
{
    /// <summary>
    /// 产品处理器
    /// </summary>
    public class ProductHandler : BaseHandler
    {
    }
}
