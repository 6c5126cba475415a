namespace PosterProduction.Handlers
{
    /// <summary>
    /// 其他产品列表（仅在容器中注册，界面中未使用）
    /// </summary>
    public class ProductHandler : BaseHandler
    {
    }
}
