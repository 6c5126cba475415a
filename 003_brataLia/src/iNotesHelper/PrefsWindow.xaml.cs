/*
 * Code-behind for a preferences window. The constructor selects a starting tab, then fills the
 * update-info and Zotero-version fields; both steps catch and log their own failures, so opening
 * the window does not throw. The two pick buttons read the window under the mouse cursor and copy
 * its process or class name into a text box and into Settings.Default in memory. These in-memory
 * changes reach disk only when Settings.Default.Save runs, which happens on the save button and
 * before a manual update check. The remaining handlers open hyperlinks, shut the application down
 * after confirmation, and fill the image-folder text boxes from a folder dialog.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using iNotesHelper.Properties;
using brataLia;
using MessageBox = System.Windows.MessageBox;

namespace iNotesHelper
{
    /// <summary>
    /// PrefsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PrefsWindow : Window
    {
        public PrefsWindow(int idx)
        {
            InitializeComponent();
            // Selects the tab that opens first; callers pass the tab's position in myTabControl.
            myTabControl.SelectedIndex = idx;
            InitUpdateSection();
            InitZoteroVersion();
        }

        /// <summary>
        /// 自动探测 Zotero 版本号并填入文本框；探测不到或读取失败时给出提示，不阻断。
        /// </summary>
        private void InitZoteroVersion()
        {
            try
            {
                // Detect also reports through source where the version was found; a blank or
                // whitespace version counts as not detected.
                string v = ZoteroVersionProbe.Detect(out string source);
                if (string.IsNullOrWhiteSpace(v))
                {
                    ZoteroVersionText.Text = "未检测到";
                    ZoteroVersionHint.Text = "启动 Zotero 后重开本页";
                    AppLog.Info("Zotero 版本自动检测：未检测到");
                    return;
                }
                ZoteroVersionText.Text = v;
                ZoteroVersionHint.Text = "自动检测 · " + source;
                AppLog.Info($"Zotero 版本自动检测：{v}（来源：{source}）");
            }
            catch (Exception ex)
            {
                // Shows the same text as the not-detected case, but the hint points to the log for
                // the cause.
                ZoteroVersionText.Text = "未检测到";
                ZoteroVersionHint.Text = "读取失败，详见日志";
                AppLog.Exception(ex, "Zotero 版本自动检测");
            }
        }

        /// <summary>初始化「软件更新」分组（版本号 + 上次检查时间）</summary>
        private void InitUpdateSection()
        {
            try
            {
                VersionText.Text = $"当前版本：{UpdateService.CurrentVersion}";
                // LastUpdateCheck is stored as text and shown as is; an empty or whitespace value
                // means no check has been recorded.
                string last = Settings.Default.LastUpdateCheck;
                LastCheckText.Text = string.IsNullOrWhiteSpace(last)
                    ? "尚未检查过更新"
                    : "上次检查更新：" + last;
            }
            catch (Exception ex)
            {
                AppLog.Exception(ex, "初始化更新信息");
            }
        }

        /// <summary>「立即检查更新」：按钮暂时禁用，3 秒后恢复。</summary>
        private void CheckUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Settings.Default.Save();          // 先保存设置
                CheckUpdateButton.IsEnabled = false;
                CheckUpdateButton.Content = "检查中…";
                // The handler does not wait on the check; the delay below only times when the
                // button is reset.
                UpdateService.CheckAndPrompt(false);
                // 3 秒后恢复按钮状态并刷新「上次检查时间」
                Task.Delay(3000).ContinueWith(_ => Dispatcher.Invoke(() =>
                {
                    // ContinueWith runs on a thread-pool thread, so control updates go through
                    // Dispatcher.Invoke; the button comes back after 3 s whether or not the check
                    // has finished.
                    CheckUpdateButton.IsEnabled = true;
                    CheckUpdateButton.Content = "立即检查更新";
                    // Re-reads LastUpdateCheck so the label shows any time the check has recorded
                    // by then.
                    InitUpdateSection();
                }));
            }
            catch (Exception ex) { AppLog.Exception(ex, "手动检查更新"); }
        }

        private void ProcessNameButton_Click(object sender, RoutedEventArgs e)
        {
            // 取鼠标下的窗口而非前台窗口：点按钮时前台窗口必然是本窗口。
            int hwnd = Win.GetWinHwndByMouse();
            // Zero means no window was found under the cursor; the handler returns without a
            // warning in that case.
            if (hwnd == 0) return;
            Win.WindowInfo info = Win.GetWindowByHwnd(hwnd);
            if (info == null || string.IsNullOrEmpty(info.ProcessName))
            {
                QuickerMessage.ShowWarningMessage("未识别到目标窗口的进程名，请把鼠标移到目标软件窗口内重试。");
                return;
            }
            txb1.Text = info.ProcessName;
            // Kept in memory only until Save runs from the save button or the update-check button.
            Settings.Default.ProcessName = txb1.Text;
        }

        private void ClassNameButton_Click(object sender, RoutedEventArgs e)
        {
            int hwnd = Win.GetWinHwndByMouse();
            if (hwnd == 0) return;
            Win.WindowInfo info = Win.GetWindowByHwnd(hwnd);
            if (info == null || string.IsNullOrEmpty(info.ClassName))
            {
                QuickerMessage.ShowWarningMessage("未识别到目标窗口的类名，请把鼠标移到目标软件窗口内重试。");
                return;
            }
            txb2.Text = info.ClassName;
            // As with the process name, this is not written to disk until Save runs.
            Settings.Default.ClassName = txb2.Text;
        }

        /// <summary>
        /// Save Setting
        /// </summary>
        private void SaveSettingButton(object sender, RoutedEventArgs e)
        {
            // Persists every Settings.Default change made in this window, including the picked
            // process and class names, and then closes it.
            Settings.Default.Save();
            Close();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Ignores senders that are not hyperlinks and hyperlinks without a target URI.
            if (!(sender is System.Windows.Documents.Hyperlink hl) || hl.NavigateUri == null) return;
            // UseShellExecute opens the URI with the system's default handler; a failure is
            // logged, not shown to the user.
            try { Process.Start(new ProcessStartInfo(hl.NavigateUri.AbsoluteUri) { UseShellExecute = true }); }
            catch (Exception ex) { AppLog.Exception(ex, "打开链接"); }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Acts only for a button tagged Shutdown, and only after the user confirms with OK;
            // Cancel leaves the application running.
            if ((sender as System.Windows.Controls.Button)?.Tag as string == "Shutdown" && MessageBox.Show("请再次确认是否关闭后台服务!", "请再次确认", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                Application.Current.Shutdown();
        }

        private void UDFImagePathButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult dr = dlg.ShowDialog();
            // Cancel keeps the existing text; any other result replaces it with the trimmed chosen
            // path.
            if (dr == System.Windows.Forms.DialogResult.Cancel)
                return;
            UDFImagePath_TextBox.Text = dlg.SelectedPath.Trim();
        }

        private void RootImagePathButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult dr = dlg.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.Cancel)
                return;

            // Follows the same flow as the UDF picker, but fills the root image folder box.
            RootImagePath_TextBox.Text = dlg.SelectedPath.Trim();
        }
    }
}
