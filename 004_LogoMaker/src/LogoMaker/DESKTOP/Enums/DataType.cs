namespace LogoMaker.DESKTOP.Enums
{
    /// <summary>
    /// 图层类型
    /// </summary>
    public enum DataType
    {
        Text,
        Image,
        Vector,
    }
}
