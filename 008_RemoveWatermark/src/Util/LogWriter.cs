using System;
using System.IO;

namespace RemoveWatermark.Util
{
    /// <summary>
    /// 异常日志，写入程序目录下 log.txt
    /// </summary>
    public static class LogWriter
    {
        private static readonly object locker = new object();

        public static void Log(Exception ex, string where)
        {
            // The lock keeps concurrent calls in this process from interleaving entries in
            // log.txt.
            lock (locker)
            {
                File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "log.txt"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {where}{Environment.NewLine}{ex}{Environment.NewLine}");
            }
        }
    }
}
