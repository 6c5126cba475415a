using System.IO;

namespace PosterProduction.Properties
{
    /// <summary>
    /// 内置资源：模板库（Sample、SampleDetail）与常用文案（CommonCopywritings），为程序集中嵌入的 UTF-8 JSON
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each access reads the resource again and returns a new array.
        /// </summary>
        internal static byte[] Sample => Read("Sample.json");

        internal static byte[] SampleDetail => Read("SampleDetail.json");

        internal static byte[] CommonCopywritings => Read("CommonCopywritings.json");

        internal static string LayerItemDefaultText => "双击编辑文字";

        internal static string InteractiveDialog_ButtonContext_FileOpenFailed_Text => "文件打开失败";

        private static byte[] Read(string name)
        {
            // An unknown name gives a null stream, and CopyTo then throws.
            using var stream = typeof(Resources).Assembly.GetManifestResourceStream("PosterProduction.Properties.Data." + name);
            using var memoryStream = new MemoryStream();
            stream.CopyTo(memoryStream);
            return memoryStream.ToArray();
        }
    }
}
