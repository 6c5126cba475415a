namespace RemoveWatermark
{
    /// <summary>
    /// 输出位置
    /// </summary>
    public enum SavePathType
    {
        Source,
        Custom
    }

    /// <summary>
    /// 画笔工具
    /// </summary>
    public enum DrawType
    {
        move,
        free,
        eraser,
        框选
    }

    /// <summary>
    /// 处理结果（Doing 为处理中）
    /// </summary>
    public enum DUIType
    {
        Doing,
        Succeed,
        Error,
        Suc,
        Err
    }

    /// <summary>
    /// 购买会员步骤
    /// </summary>
    public enum VipStep
    {
        SelectPackage,
        Payment
    }
}

namespace Watermark.ViewModels
{
    /// <summary>
    /// 登录方式
    /// </summary>
    public enum LoginStep
    {
        Wechat,
        Tel,
        Bind
    }
}
