namespace LogoMaker.DESKTOP.Enums
{
    /// <summary>
    /// 弹窗交互类型
    /// </summary>
    public enum InteractionTypes
    {
        /// <summary>
        /// 消息提示
        /// </summary>
        MessageTip,

        /// <summary>
        /// 保存输入
        /// </summary>
        SaveInteractive,
    }
}
