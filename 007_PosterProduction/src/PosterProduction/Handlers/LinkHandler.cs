using System.Diagnostics;

namespace PosterProduction.Handlers
{
    /// <summary>
    /// 打开链接
    /// </summary>
    public class LinkHandler
    {
        public void Link(string uri)
        {
            // UseShellExecute opens the uri with its default handler, such as the browser.
            Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
        }
    }
}
