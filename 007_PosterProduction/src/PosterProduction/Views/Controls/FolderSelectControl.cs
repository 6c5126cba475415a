
namespace PosterProduction.Views.Controls
{
    /// <summary>
    /// 保存目录选择按钮：使用 LogoMaker 的同名控件
    /// </summary>
    public class FolderSelectControl : LogoMaker.DESKTOP.Views.Controls.FolderSelectControl
    {
    }
}
