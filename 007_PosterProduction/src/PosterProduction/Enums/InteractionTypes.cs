namespace PosterProduction.Enums
{
    /// <summary>
    /// 交互对话框的布局：提示信息 / 保存
    /// </summary>
    public enum InteractionTypes
    {
        MessageTip,
        SaveInteractive
    }
}
