using System;
using System.Diagnostics;
using System.IO;

namespace brataLia
{
    /// <summary>
    /// 探测本机 Zotero 版本：先看运行中的 zotero 进程，再看默认安装目录里的 zotero.exe。
    /// </summary>
    public static class ZoteroVersionProbe
    {
        public static string Detect(out string source)
        {
            // Each process is disposed whether or not it yields a version.
            foreach (Process p in Process.GetProcessesByName("zotero"))
            {
                try
                {
                    // MainModule can throw for a process this one may not inspect; such a process
                    // is skipped.
                    string v = p.MainModule?.FileVersionInfo.ProductVersion;
                    if (!string.IsNullOrWhiteSpace(v))
                    {
                        source = "运行中的进程";
                        return v;
                    }
                }
                catch { }
                finally { p.Dispose(); }
            }
            // Only the Program Files folder matching this process's bitness is checked.
            string exe = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Zotero", "zotero.exe");
            if (File.Exists(exe))
            {
                source = "安装目录";
                return FileVersionInfo.GetVersionInfo(exe).ProductVersion;
            }
            // Neither found: both the version and source are null.
            source = null;
            return null;
        }
    }
}
