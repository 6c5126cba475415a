/*
 * Groups unrelated static helpers. They run a command line through a hidden cmd.exe, do chained
 * string replacement, place HTML on the clipboard in the Windows HTML clipboard format, clean up
 * whitespace in mixed Chinese and Latin text and test for CJK characters. A small wrapper class
 * pairs raw JSON data with an error string.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using HtmlAgilityPack;
using Microsoft.Office.Interop.Word;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace brataLia
{
    public static class Common
    {
        public static void RunCMD(string text)
        {
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = "cmd.exe";
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardInput = true;
                    process.StartInfo.RedirectStandardOutput = false;
                    process.StartInfo.RedirectStandardError = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.Start();
                    process.StandardInput.WriteLine(text);
                    process.StandardInput.Flush();
                    // Closing standard input gives cmd.exe end of input, so it exits after running
                    // the text instead of waiting for more.
                    process.StandardInput.Close();
                    // Waits up to five seconds. Output and error are not redirected, so nothing is
                    // read back and the caller gets no result.
                    if (!process.WaitForExit(5000))
                    {
                        // 兜底：卡住了也别拖住调用方
                        try { process.Kill(); } catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.Exception(ex, "RunCMD");
            }
        }

        /// <summary>
        /// Pairs are applied in order to the running result, so later pairs see earlier
        /// replacements. For example, "ab" with old {"a","b"} and new {"b","c"} becomes "bb" and
        /// then "cc". Empty old entries are skipped, and a null new entry removes the match.
        /// </summary>
        public static string MultiReplace(this string format, string[] oldText, string[] newText)
        {
            if (format == null)
            {
                return string.Empty;
            }
            if (oldText == null || newText == null)
            {
                return format;
            }
            if (oldText.Length != newText.Length)
            {
                throw new ArgumentException("新旧替换字符数不等！");
            }
            for (int i = 0; i < oldText.Length; i++)
            {
                if (!string.IsNullOrEmpty(oldText[i]))
                {
                    format = format.Replace(oldText[i], newText[i] ?? string.Empty);
                }
            }
            return format;
        }

        public static void SetHTMLClipboard(string html)
        {
            const string header = "Version:0.9\r\nStartHTML:{0:000000}\r\nEndHTML:{1:000000}\r\nStartFragment:{2:000000}\r\nEndFragment:{3:000000}\r\n";
            const string pre = "<HTML>\r\n<head>\r\n<title>HTML clipboard</title>\r\n</head>\r\n<body>\r\n<!--StartFragment-->";
            const string post = "<!--EndFragment-->\r\n</body>\r\n</html>";
            // The header is measured with zeros because its fixed six-digit fields keep the same
            // byte length once the real offsets are filled in. Offsets are UTF-8 byte counts: the
            // header is 89 bytes and pre is 84, so StartFragment is 173. An 8-byte fragment such
            // as <b>x</b> gives EndFragment 181 and, with the 36-byte post, EndHTML 217.
            int startHtml = System.Text.Encoding.UTF8.GetByteCount(string.Format(header, 0, 0, 0, 0));
            int startFragment = startHtml + System.Text.Encoding.UTF8.GetByteCount(pre);
            int endFragment = startFragment + System.Text.Encoding.UTF8.GetByteCount(html ?? string.Empty);
            int endHtml = endFragment + System.Text.Encoding.UTF8.GetByteCount(post);
            System.Windows.Clipboard.SetData(System.Windows.DataFormats.Html, string.Format(header, startHtml, endHtml, startFragment, endFragment) + pre + html + post);
        }

        public static string RemoveSpaceInText(string text)
        {
            // The first pass deletes whitespace between two Chinese characters or Chinese
            // punctuation marks, so "中 文" becomes "中文". The second pass collapses whitespace
            // between ASCII letters, digits and !,. into one space, so "a   b" becomes "a b".
            // Whitespace between a Chinese and a Latin character is kept, and a null text makes
            // Regex throw.
            return Regex.Replace(Regex.Replace(text, "(?<=[。；，：“”（）、？《》一-龥])\\s+(?=[。；，：“”（）、？《》一-龥])", ""), "(?<=[a-zA-Z0-9!,.])\\s+(?=[a-zA-Z0-9!,.])", " ").Trim();
        }

        public static bool IsChinese(string text)
        {
            // True when any character falls in the CJK Unified Ideographs range U+4E00 to U+9FA5;
            // Chinese punctuation alone does not count.
            return Regex.IsMatch(text, "[\\u4e00-\\u9fa5]");
        }

        /// <summary>
        /// Holds either JSON data or an error message. Assigning Data while ERROR is non-empty
        /// throws with that message. A deserializer that sets ERROR before Data therefore raises
        /// the error instead of producing an object.
        /// </summary>
        public class ZoteroJSResult
        {
            private JRaw data;

            public JRaw Data
            {
                get
                {
                    return data;
                }
                set
                {
                    if (!string.IsNullOrEmpty(ERROR))
                    {
                        throw new Exception(ERROR);
                    }
                    data = value;
                }
            }

            public string ERROR { get; set; } = "";

            /// <summary>
            /// Reparses Data's raw text into a fresh token; while Data is null, this and the other
            /// two accessors throw.
            /// </summary>
            public JToken GetJTokenData()
            {
                return JToken.Parse(Data.ToString());
            }

            public string GetJSONTextData()
            {
                return Data.ToString();
            }

            public T ToObject<T>()
            {
                return Data.ToObject<T>();
            }
        }
    }
}
