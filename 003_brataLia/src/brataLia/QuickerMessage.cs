/*
 * Shows info, error and warning notices by launching an external starter executable, falling back
 * to a WPF MessageBox when that file is absent or cannot be started. The three public methods
 * differ only in the verb they pass to Send. Send drops empty text and suppresses a repeat of the
 * same verb and text within ThrottleSeconds. It then flattens the text for the command line and
 * picks a path. Throttle state is shared across threads under one lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace brataLia
{
    /// <summary>
    /// 「提示 / 错误 / 警告」消息框。
    ///
    /// 优先通过 Quicker 自带的 QuickerStarter 发送 quicker:showmessage 系列命令，
    /// 由 Quicker 自己弹出消息框；QuickerStarter 缺失或启动失败时退回 WPF 消息框。
    /// </summary>
    public static class QuickerMessage
    {
        // Quicker 自带的消息框启动器
        private const string QuickerStarter = @"C:\Program Files\Quicker\QuickerStarter.exe";

        // 在一定窗口期内重复的同一条消息只弹一次：
        // 后台监听反复失败这类重复消息，否则等于无限轰炸用户
        private const int ThrottleSeconds = 3;

        /// <summary>
        /// Maps verb plus text to the time that message was last let through.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _last = new Dictionary<string, DateTime>();
        private static readonly object _gate = new object();

        /// <summary>弹出「提示」消息框。</summary>
        public static void ShowMessage(string msg)
        {
            Send("showmessage", msg);
        }

        /// <summary>弹出「错误」消息框。</summary>
        public static void ShowErrorMessage(string msg)
        {
            Send("showmessage:error", msg);
        }

        /// <summary>弹出「警告」消息框。</summary>
        public static void ShowWarningMessage(string msg)
        {
            Send("showmessage:warning", msg);
        }

        private static void Send(string verb, string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }

            // 同一条消息在短时间内不重复弹（见 ThrottleSeconds 注释）
            string key = verb + "\x01" + msg;
            // The key joins verb and text with a control character, so the same text under
            // different verbs is throttled separately. Only calls that get through refresh the
            // timestamp: an error shown at 0 s and repeated at 2 s is dropped, while a repeat at 3
            // s is shown again.
            lock (_gate)
            {
                DateTime now = DateTime.Now;
                DateTime last;
                if (_last.TryGetValue(key, out last))
                {
                    if ((now - last).TotalSeconds < ThrottleSeconds)
                    {
                        return;
                    }
                }
                _last[key] = now;
                // Once more than 200 keys exist the whole map is cleared, which also forgets
                // recent messages, so one of them can be shown again inside its window.
                if (_last.Count > 200)
                {
                    _last.Clear();
                }
            }

            // QuickerStarter 的命令行序列化：去掉双引号和换行，避免被拆成多条参数
            string text = msg.Replace("\"", "'").Replace("\r", " ").Replace("\n", " ");
            try
            {
                if (File.Exists(QuickerStarter))
                {
                    using (Process p = new Process())
                    {
                        p.StartInfo.FileName = QuickerStarter;
                        // The flattened text sits inside one pair of double quotes at the end of
                        // the single argument; a message a"b is passed as a'b between those
                        // quotes.
                        p.StartInfo.Arguments = "quicker:" + verb + ":\"" + text + "\"";
                        p.Start();
                        // The starter is not waited on; disposing the Process object leaves the
                        // launched program running.
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.Exception(ex, "弹出Quicker提示");
            }

            // Reached when the starter file is missing or starting it threw; the already flattened
            // text is what gets shown.
            ShowFallback(verb, text);
        }

        /// <summary>
        /// 兜底：QuickerStarter 缺失或启动失败时退回 WPF 消息框。
        /// </summary>
        private static void ShowFallback(string verb, string text)
        {
            try
            {
                // The suffix decides the icon; plain showmessage has neither suffix and gets the
                // information icon.
                if (verb.EndsWith(":error", StringComparison.Ordinal))
                {
                    System.Windows.MessageBox.Show(text, "iNotesHelper", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                else if (verb.EndsWith(":warning", StringComparison.Ordinal))
                {
                    System.Windows.MessageBox.Show(text, "iNotesHelper", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
                else
                {
                    System.Windows.MessageBox.Show(text, "iNotesHelper", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
            }
            catch
            {
                // Last resort when even the message box fails, so the notice at least reaches the
                // log.
                AppLog.Info("[提示未送达] " + text);
            }
        }
    }
}
