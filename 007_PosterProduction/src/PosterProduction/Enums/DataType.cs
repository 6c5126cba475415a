namespace PosterProduction.Enums
{
    /// <summary>
    /// 图层数据类型
    /// </summary>
    public enum DataType
    {
        Image,
        Vector
    }
}
