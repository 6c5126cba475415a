/*
 * Receives WM_COPYDATA messages sent to this window and decodes each payload as UTF-16 JSON into a
 * Message. The decoded Message is queued on the UI dispatcher for MessageHelper.CommandHandler.
 * The hook is attached in SourceInitialized, because the native handle exists only from that
 * point; all other messages pass through untouched. Payloads that are empty, larger than 1 MiB,
 * blank or unparseable are dropped and logged where noted.
 */
using System;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using iNotesHelper.Properties;
using Newtonsoft.Json;
using brataLia;
using brataLia.QuickerWndMessage;
using QuickerWndMessage = brataLia.QuickerWndMessage;
using Quicker.Public;

namespace iNotesHelper
{
    /// <summary>
    /// WndProcWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WndProcWindow : Window
    {
        /// <summary>
        /// Sequential layout mirrors the native COPYDATASTRUCT field order, so PtrToStructure reads
        /// the block at lParam correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;        // 可以是一个指针
            public int cbData;                // 指定lpData内存区域的字节数
            public IntPtr lpData;             // 指向要发送的数据的指针
        }

        private const int WM_COPYDATA = 0x4A;
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, IntPtr lParam);
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// 挂接窗口消息钩子
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            (PresentationSource.FromVisual(this) as HwndSource)?.AddHook(WndProc);
        }
        public WndProcWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Message Handler
        /// 处理来自Quicker的WmCopyData进程间数据复制消息
        /// 所有异常都吞掉，避免一次解析失败影响窗口的消息循环。
        /// </summary>
        protected IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // handled stays false here, so WPF keeps processing every other message normally.
            if (msg != WM_COPYDATA)
                return IntPtr.Zero;

            // Set before validation, so WM_COPYDATA is reported as handled even when its payload
            // is rejected below.
            handled = true;
            try
            {
                if (lParam == IntPtr.Zero)
                    return IntPtr.Zero;

                COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                if (cds.lpData == IntPtr.Zero || cds.cbData <= 0)
                    return IntPtr.Zero;
                // Caps the payload at 1 MiB (1,048,576 bytes) before it is copied into a string.
                if (cds.cbData > 1024 * 1024)
                {
                    AppLog.Info($"收到异常长度的消息，已忽略：{cds.cbData} 字节");
                    return IntPtr.Zero;
                }

                // cbData counts bytes and the text is UTF-16, so the character count is bytes / 2;
                // for example, 10 bytes give 5 characters, and an odd trailing byte is dropped.
                string s = Marshal.PtrToStringUni(cds.lpData, cds.cbData / 2);
                if (string.IsNullOrWhiteSpace(s))
                    return IntPtr.Zero;

                // Parsing happens here while lpData is still valid, because the sender's memory is
                // only guaranteed for the duration of this message. Only the parsed object is
                // queued, and BeginInvoke lets the sender's SendMessage return without waiting for
                // the command to run.
                QuickerWndMessage.Message msgObj = JsonConvert.DeserializeObject<QuickerWndMessage.Message>(s);
                if (msgObj == null)
                {
                    AppLog.Info("收到无法解析的消息：" + s);
                    return IntPtr.Zero;
                }

                // 回到UI线程处理
                Dispatcher.BeginInvoke(new Action<object>(MessageHelper.CommandHandler), DispatcherPriority.Normal, msgObj);
            }
            catch (Exception ex)
            {
                AppLog.Exception(ex, "处理WM_COPYDATA");
            }
            // Returns zero for every WM_COPYDATA, whether it was accepted, rejected or failed.
            return IntPtr.Zero;
        }
    }
}
