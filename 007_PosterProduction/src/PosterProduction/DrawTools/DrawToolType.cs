namespace PosterProduction.DrawTools
{
    /// <summary>
    /// 画图工具类型
    /// </summary>
    public enum DrawToolType
    {
        Text,
        Image
    }
}
