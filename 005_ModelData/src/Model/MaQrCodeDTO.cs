namespace ModelData.Model
{
    /// <summary>
    /// 请求生成小程序码参数实体类
    /// </summary>
    public class MaQrCodeDTO
    {
        /// <summary>
        /// 机器码
        /// </summary>
        public string machineCode { get; set; }

        /// <summary>
        /// 获取小程序二维码的参数
        /// </summary>
        public string scene { get; set; }

        /// <summary>
        /// 要打开的小程序页面的页面路径
        /// </summary>
        public string page { get; set; }
    }
}
