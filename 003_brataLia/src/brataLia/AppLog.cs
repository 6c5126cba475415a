/*
 * Appends timestamped lines to a per-day UTF-8 file in a logs folder under the user's local
 * application data. Plain messages arrive through Info and exception chains through Exception.
 * Both format their text and hand it to Write, which creates the folder, takes a shared lock,
 * rolls the day's file aside once it reaches 5 MB and then appends. Each step swallows its own
 * failures, so a logging call does not throw back into the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace brataLia
{
    /// <summary>
    /// 自定义组件的诊断日志。
    ///
    /// 这个类专门负责收集两类信息：
    ///  1. 我方主动打的 Info 日志（操作跟踪）
    ///  2. 捕获到的异常的完整上下文（类型 / 消息 / 内部异常 / 堆栈 / 错误码）
    ///
    /// 日志写失败绝不能反过来影响业务，所以整体 try/catch。
    /// </summary>
    public static class AppLog
    {
        // 单个日志文件超过 5 MB 就滚动归档，避免排错信息本身变成磁盘垃圾
        private const long MaxBytes = 5 * 1024 * 1024;

        /// <summary>
        /// Serializes the size check, the rename and the append within this process, so two writers
        /// cannot both roll the same file or interleave their entries.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Recomputed on every write; Write creates the folder if it is missing.
        /// </summary>
        private static string LogDir
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "iNotesHelper", "logs");
            }
        }

        public static void Info(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            Write(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] [info] {1}", DateTime.Now, message));
        }

        public static void Exception(Exception ex, string tag)
        {
            if (ex == null)
            {
                return;
            }
            try
            {
                StringBuilder sb = new StringBuilder();
                // The first line already carries the outer exception's type and message, which is
                // why Describe prints a header only for the inner levels.
                sb.AppendLine(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] [error] [{1}] {2}: {3}", DateTime.Now, tag, ex.GetType().FullName, ex.Message));
                sb.AppendLine(Describe(ex));
                sb.AppendLine(new string('-', 60));
                Write(sb.ToString());
            }
            catch
            { }
        }

        /// <summary>
        /// 抛出方的 Message 通常只有一行结论，
        /// 真正决定怎么修的细节往往在 InnerException 里 —— 整条链（最多 5 层）一次性记下来。
        /// </summary>
        private static string Describe(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            int depth = 0;
            Exception current = ex;
            // Walks at most five levels, the outer exception plus four inner ones; a deeper chain
            // is cut off without any marker.
            while (current != null && depth < 5)
            {
                if (depth > 0)
                {
                    sb.AppendLine(string.Format(">>> inner[{0}] {1}: {2}", depth, current.GetType().FullName, current.Message));
                }
                sb.AppendLine(current.StackTrace ?? "(无堆栈)");
                // ExternalException is the base of COMException and Win32Exception, so both get a
                // line with their error code as eight hex digits.
                ExternalException external = current as ExternalException;
                if (external != null)
                {
                    // COM 等外部异常的错误码里沉淀了最关键的错误类别信息
                    sb.AppendLine(string.Format(">>> HResult=0x{0:X8}", external.ErrorCode));
                }
                current = current.InnerException;
                depth++;
            }
            return sb.ToString();
        }

        private static void Write(string text)
        {
            try
            {
                string dir = LogDir;
                Directory.CreateDirectory(dir);
                // One file per local day, named yyyyMMdd.log, so a new day starts a fresh file
                // without any rollover.
                string file = Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log");
                lock (_lock)
                {
                    RollIfTooLarge(file);
                    File.AppendAllText(file, text + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Keeps a single archive per day file. Once the file reaches 5 MB, any earlier .1 copy is
        /// deleted and the current file is renamed to it, so the next append starts a new file. On
        /// a second roll the older archive is overwritten, so a day keeps roughly 10 MB at most.
        /// </summary>
        private static void RollIfTooLarge(string file)
        {
            try
            {
                if (!File.Exists(file))
                {
                    return;
                }
                FileInfo fi = new FileInfo(file);
                if (fi.Length < MaxBytes)
                {
                    return;
                }
                string archive = file + ".1";
                if (File.Exists(archive))
                {
                    File.Delete(archive);
                }
                File.Move(file, archive);
            }
            catch
            { }
        }
    }
}
