using System.Windows.Controls;

namespace RemoveWatermark.Ctrl
{
    /// <summary>
    /// 标记水印区域用的画布
    /// </summary>
    public class InkCanvasExtended : InkCanvas
    {
    }
}
