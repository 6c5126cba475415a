namespace PosterProduction.Enums
{
    /// <summary>
    /// 鼠标相对图形的位置（调整大小的八个控制点及中心）
    /// </summary>
    public enum MousePosition
    {
        /// <summary>
        /// None is the zero value, so an unset field reads as no position.
        /// </summary>
        None,
        Center,
        Left,
        Top,
        Right,
        Bottom,
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom
    }
}
