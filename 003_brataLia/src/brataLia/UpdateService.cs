/*
 * Checks a JSON manifest for a newer build, downloads and verifies the installer, and launches it
 * to upgrade the installation in place. Check fetches and parses the manifest and compares its
 * version with the file version of the running executable. DownloadSetup saves the installer under
 * the temp folder and checks its size and SHA-256, and ApplySetup starts it with silent-install
 * switches. CheckAndPrompt chains these steps on a thread-pool task, marshalling dialogs to the
 * WPF thread; ScheduleStartupCheck runs it once after a delay when allowed. HandleCommandLine runs
 * the same chain synchronously and ends the process with an exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json.Linq;

namespace brataLia
{
    /// <summary>
    /// iNotesHelper 的「通过 update.json 自动更新」引擎。
    ///
    ///   1. 读取 update.json，拿到最新版本号 + 安装包地址 + 大小 + SHA-256；
    ///   2. 版本比当前号高 → 询问 → 下载到 %TEMP% → 大小与 SHA-256 校验 → 启动安装包静默升级
    ///      `/silent /update /dir="当前安装目录"`。
    ///
    /// update.json 的地址优先读用户配置里的 Settings.UpdateUrl，为空时使用默认地址。
    /// </summary>
    public static class UpdateService
    {
        /// <summary>默认的 update.json 地址；用户配置 UpdateUrl 不为空时以配置为准。</summary>
        public const string DefaultManifestUrl = "https://updates.example/web/APP/INotesHelper/update.json";
        /// <summary>
        /// Serves as both timeouts for the manifest request and as the response timeout for the
        /// installer download.
        /// </summary>
        private const int ManifestTimeoutMs = 15000;
        // 下载的读写超时设得稍长，慢速网也能撑过去
        private const int DownloadTimeoutMs = 180000;
        /// <summary>
        /// Sent on both the manifest request and the installer request.
        /// </summary>
        private const string UserAgent = "iNotesHelper-Updater/1.0";
        // 启动后延迟秒数：让本进程先把启动时要装载的东西做完，再检查更新
        private const int StartupDelaySeconds = 20;
        // 自动检查的最小间隔（小时），避免频繁请求更新源
        private const double CheckIntervalHours = 12;

        /// <summary>
        /// 当前实际生效的 update.json 完整 URL。
        /// 优先用用户配置 Settings.UpdateUrl；配置为空才退回 DefaultManifestUrl。
        /// </summary>
        public static string ManifestUrl
        {
            // Read from the settings on every access, so a change to the in-memory setting is
            // picked up on the next read. A whitespace-only value counts as empty.
            get
            {
                string v = iNotesHelper.Properties.Settings.Default.UpdateUrl;
                if (!string.IsNullOrWhiteSpace(v))
                {
                    return v.Trim();
                }
                return DefaultManifestUrl;
            }
        }

        /// <summary>当前进程主模块的文件版本（即「当前版本」）；读不到时为 0.0.0.0。</summary>
        public static string CurrentVersion
        {
            // Reads the version resource of the executable that started the current process, not
            // of this assembly. A missing resource gives a null FileVersion and an access failure
            // throws; both end at 0.0.0.0.
            get
            {
                try
                {
                    return FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName).FileVersion ?? "0.0.0.0";
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        /// <summary>安装目录 = 当前进程主模块所在目录；读不到就退回应用程序域的基目录。</summary>
        public static string InstallDir
        {
            get
            {
                try
                {
                    // Uses the same executable as CurrentVersion. GetDirectoryName yields null for
                    // a root path, which falls through to the base directory.
                    string p = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                    if (!string.IsNullOrEmpty(p))
                    {
                        return p;
                    }
                }
                catch
                { }
                // Trimming makes this branch match the separator-free form of GetDirectoryName.
                // The value ends up inside a quoted /dir= argument, where Windows argument parsing
                // would read a trailing backslash before the closing quote as an escape.
                return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            }
        }

        public sealed class UpdateInfo
        {
            public long Size { get; set; }
            public bool Mandatory { get; set; }
            public Version Version { get; set; } = new Version(0, 0, 0, 0);
            public string Url { get; set; } = "";
            public string Sha256 { get; set; } = "";
            public string Notes { get; set; } = "";
        }

        /// <summary>
        /// The outcome of one Check. Info is set only when the manifest parsed fully, and HasUpdate
        /// means something only when Success is true.
        /// </summary>
        public sealed class CheckResult
        {
            public bool Success;            // 拉取 update.json 成功
            public bool HasUpdate;          // 远端版本高于当前版本
            public UpdateInfo Info;
            public string Message = "";
            public string ManifestUrl = ""; // 本次实际使用的 update.json 地址（供诊断）
        }

        /// <summary>同步拉取 update.json 并与当前版本比较。</summary>
        public static CheckResult Check()
        {
            // Any failure inside the try, from network errors to a malformed manifest, becomes
            // Success=false with its message, so callers inspect the result instead of catching.
            CheckResult r = new CheckResult() { ManifestUrl = ManifestUrl };
            try
            {
                String json = HttpGetString(ManifestUrl, ManifestTimeoutMs);
                JObject o = JObject.Parse(json);
                // A missing key casts to null and becomes empty, which is rejected next; the
                // manifest needs at least version and url.
                String v = (String)o["version"] ?? "";
                if (string.IsNullOrWhiteSpace(v))
                {
                    throw new Exception("update.json 缺少 version 字段");
                }
                UpdateInfo info = new UpdateInfo()
                {
                    Version = Version.Parse(v.Trim()),
                    Url = (String)o["url"] ?? "",
                    Sha256 = ((String)o["sha256"] ?? "").Trim(),
                    Size = ParseLong((String)o["size"] ?? o["size"]?.ToString() ?? "0"),
                    Notes = (String)o["notes"] ?? "",
                    Mandatory = (bool?)o["mandatory"] ?? false,
                };
                if (string.IsNullOrWhiteSpace(info.Url))
                {
                    throw new Exception("update.json 缺少 url 字段");
                }
                // 允许 url 写成相对路径，统一相对于 update.json 地址解析
                if (!info.Url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    info.Url = new Uri(new Uri(ManifestUrl), info.Url).ToString();
                }
                r.Info = info;
                r.Success = true;
                Version cur;
                try
                {
                    cur = Version.Parse(CurrentVersion);
                }
                catch
                {
                    cur = new Version(0, 0, 0, 0);
                }
                r.HasUpdate = info.Version > cur;
                r.Message = r.HasUpdate
                    ? $"发现新版本 {info.Version}（当前 {cur}）"
                    : $"已是最新版本（{cur}）";
            }
            catch (Exception ex)
            {
                r.Success = false;
                r.Message = "检查更新失败：" + ex.Message;
            }
            return r;
        }

        /// <summary>
        /// TryParse leaves v at 0 on failure, so a bad size reads as "not declared".
        /// </summary>
        private static long ParseLong(string s)
        {
            long v;
            long.TryParse(s, out v);
            return v;
        }

        /// <summary>
        /// GetResponse throws for error status codes, so a 404 surfaces as an exception that Check
        /// catches. The body is decompressed from gzip or deflate and then decoded as UTF-8,
        /// whatever charset the server names.
        /// </summary>
        private static string HttpGetString(string url, int timeoutMs)
        {
            EnableTls();
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "GET";
            req.UserAgent = UserAgent;
            req.Timeout = timeoutMs;
            req.ReadWriteTimeout = timeoutMs;
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            using (var resp = (HttpWebResponse)req.GetResponse())
            using (var stream = resp.GetResponseStream())
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static void EnableTls()
        {
            try
            {
                // Adds TLS 1.2 to the process-wide protocol set while keeping whatever is already
                // enabled, so it affects every later request in the process.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch
            { }
        }

        /// <summary>
        /// 把安装包完整下载到临时目录并做大小与 SHA-256 校验。
        /// progress(pct, msg)：pct 0-100。失败返回 null 并写 error。
        /// </summary>
        public static string DownloadSetup(UpdateInfo info, Action<int, string> progress, out string error)
        {
            error = "";
            // Each version gets its own file name under one temp subfolder; an earlier copy with
            // the same name is deleted before downloading.
            string tempDir = Path.Combine(Path.GetTempPath(), "iNotesHelper_update");
            string file = Path.Combine(tempDir, $"iNotesHelper_Setup_v{info.Version}.exe");
            try
            {
                Directory.CreateDirectory(tempDir);
                if (File.Exists(file))
                {
                    try { File.Delete(file); } catch { }
                }
                EnableTls();
                var req = (HttpWebRequest)WebRequest.Create(info.Url);
                req.Method = "GET";
                req.UserAgent = UserAgent;
                req.Timeout = ManifestTimeoutMs;
                // Timeout limits the wait for the response itself, while ReadWriteTimeout limits
                // each individual read of the body.
                req.ReadWriteTimeout = DownloadTimeoutMs;
                using (var resp = (HttpWebResponse)req.GetResponse())
                using (var inStream = resp.GetResponseStream())
                using (var outStream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // Uses Content-Length when the server sends it, otherwise the manifest size;
                    // with neither, total is 0 and progress is never reported.
                    long total = resp.ContentLength > 0 ? resp.ContentLength : info.Size;
                    long read = 0;
                    byte[] buf = new byte[1024 * 80];
                    int n;
                    int lastPct = -1;
                    while ((n = inStream.Read(buf, 0, buf.Length)) > 0)
                    {
                        outStream.Write(buf, 0, n);
                        read += n;
                        if (total > 0 && progress != null)
                        {
                            // Reports only when the whole percentage changes and is a multiple of
                            // 5, or is 100. With a 1,000,000-byte total and 81,920-byte reads, the
                            // 8% after the first read is skipped and the 40% after the fifth is
                            // reported. A multiple of 5 jumped over between two reads is never
                            // reported.
                            int pct = (int)(read * 100L / total);
                            if (pct != lastPct && (pct % 5 == 0 || pct == 100))
                            {
                                lastPct = pct;
                                progress(pct, $"下载中 {pct}%");
                            }
                        }
                    }
                }

                // 大小校验：远端声明了 size 才比较，避免只读了一半进入安装
                if (info.Size > 0)
                {
                    long len = new FileInfo(file).Length;
                    if (len != info.Size)
                    {
                        error = $"下载大小不符：期望 {info.Size} 字节，实际 {len} 字节";
                        TryDelete(file);
                        return null;
                    }
                }

                if (!string.IsNullOrWhiteSpace(info.Sha256))
                {
                    // Sha256 returns uppercase hex, so the comparison ignores case to accept a
                    // lowercase manifest value; a mismatch deletes the file and returns null.
                    string actual = Sha256(file);
                    if (!string.Equals(actual, info.Sha256, StringComparison.OrdinalIgnoreCase))
                    {
                        error = "SHA-256 校验失败：期望 " + info.Sha256 + "，实际 " + actual;
                        TryDelete(file);
                        return null;
                    }
                }
                else
                {
                    // Without a manifest hash, only the size check guards the file, and only when
                    // a size was declared.
                    AppLog.Info("更新包未提供 sha256，跳过校验（不建议长期这样发布）");
                }

                AppLog.Info($"更新包已下载并校验通过：{file}（{new FileInfo(file).Length} 字节）");
                return file;
            }
            catch (Exception ex)
            {
                // Any exception during the download or hashing removes the partial file; failure
                // reaches the caller only as a null return plus error.
                error = "下载更新包失败：" + ex.Message;
                TryDelete(file);
                return null;
            }
        }

        private static void TryDelete(string file)
        {
            try { if (File.Exists(file)) File.Delete(file); } catch { }
        }

        /// <summary>
        /// Hashes the whole file in one streamed pass and returns 64 uppercase hex characters, two
        /// per hash byte.
        /// </summary>
        public static string Sha256(string file)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] hash = sha.ComputeHash(fs);
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 用下载好的安装包静默升级到当前安装目录。
        /// </summary>
        public static bool ApplySetup(string setupPath, out string error)
        {
            // Returns true as soon as the installer process has started; it neither waits for the
            // installation nor learns its outcome.
            error = "";
            try
            {
                // /silent 静默安装；/update 表明升级场景；/dir= 指向当前安装目录。
                string args = "/silent /update /dir=\"" + InstallDir + "\"";
                // The install directory is quoted so that a path with spaces stays one argument;
                // the working directory is the installer's own folder.
                ProcessStartInfo psi = new ProcessStartInfo(setupPath, args)
                {
                    UseShellExecute = true,
                    WorkingDirectory = Path.GetDirectoryName(setupPath) ?? InstallDir,
                };
                Process.Start(psi);
                AppLog.Info("已启动更新安装器：" + setupPath + " " + args);
                return true;
            }
            catch (Exception ex)
            {
                error = "启动更新安装器失败：" + ex.Message;
                AppLog.Exception(ex, "启动更新安装器");
                return false;
            }
        }

        // ---------- 用户交互流程 ----------
        /// <summary>
        /// 异步检查更新；有更新时弹出确认，用户同意才下载并安装。
        /// silent=true：不弹任何提示，有新版直接下载并安装。
        ///
        /// 确认弹窗与提示都通过 ShowOnUi 转到 WPF UI 线程上执行。
        /// </summary>
        public static void CheckAndPrompt(bool silent)
        {
            // Task.Run keeps the network, download and hashing work off the caller's thread. The
            // caller returns at once and learns the outcome only through logs and messages.
            Task.Run(() =>
            {
                try
                {
                    CheckResult r = Check();
                    // 后面会弹确认框（也包括用户取消），仍视作「已检查」，避免立刻再弹一次
                    SaveLastCheck();
                    AppLog.Info("检查更新：" + r.Message + "（源：" + r.ManifestUrl + "）");
                    // Failures and up-to-date results are shown only in interactive mode; silent
                    // mode just logs them.
                    if (!r.Success)
                    {
                        if (!silent)
                        {
                            ShowOnUi(() => QuickerMessage.ShowWarningMessage(r.Message));
                        }
                        return;
                    }
                    if (!r.HasUpdate || r.Info == null)
                    {
                        if (!silent)
                        {
                            ShowOnUi(() => QuickerMessage.ShowMessage(r.Message));
                        }
                        return;
                    }

                    UpdateInfo info = r.Info;
                    // CurrentVersion is read again here, and the release notes are inserted only
                    // when the manifest has some.
                    string prompt = $"发现新版本 {info.Version}（当前 {CurrentVersion}）。\r\n\r\n" +
                                    (string.IsNullOrWhiteSpace(info.Notes) ? "" : (info.Notes + "\r\n\r\n")) +
                                    "现在下载并安装吗？安装时会短暂退出程序，装完自动重启。";
                    // Silent mode skips the dialog and counts as consent.
                    bool doUpdate = silent;
                    if (!silent)
                    {
                        // 确认弹窗：回 WPF UI 线程弹
                        doUpdate = ShowOnUi(() => MessageBox.Show(prompt, "iNotesHelper 更新",
                            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
                    }
                    if (!doUpdate)
                    {
                        AppLog.Info("用户暂不更新到 " + info.Version);
                        return;
                    }

                    string err;
                    // No progress callback is passed, so the download shows no progress. On
                    // failure the error is logged and, in interactive mode, shown.
                    string setup = DownloadSetup(info, null, out err);
                    if (setup == null)
                    {
                        AppLog.Info(err);
                        if (!silent)
                        {
                            ShowOnUi(() => QuickerMessage.ShowErrorMessage(err));
                        }
                        return;
                    }
                    // ApplySetup logs its own exception, so only the message is shown here.
                    if (!ApplySetup(setup, out err))
                    {
                        if (!silent)
                        {
                            ShowOnUi(() => QuickerMessage.ShowErrorMessage(err));
                        }
                        return;
                    }
                    // 短暂延迟让安装器先启动，再退出 WPF 应用以便覆盖文件
                    Task.Delay(3000).ContinueWith(_ => QuickerWndMessage.MessageHelper.Shutdown());
                }
                catch (Exception ex)
                {
                    // Catches anything not handled above, including exceptions thrown by the
                    // dialogs, so the background task does not end faulted.
                    AppLog.Exception(ex, "检查更新");
                    if (!silent)
                    {
                        ShowOnUi(() => QuickerMessage.ShowErrorMessage("检查更新出错：" + ex.Message));
                    }
                }
            });
        }

        /// <summary>
        /// 把一段 UI 动作转到 WPF UI 线程（Application.Current.Dispatcher）上执行；
        /// 没有 WPF 应用时直接执行。
        /// </summary>
        private static T ShowOnUi<T>(Func<T> fn)
        {
            // Dispatcher.Invoke blocks this background thread until the UI thread has run fn,
            // which lets a Yes/No answer be returned. Without a WPF application, fn runs on the
            // current thread.
            System.Windows.Application app = System.Windows.Application.Current;
            if (app == null || app.Dispatcher == null)
            {
                return fn();
            }
            return app.Dispatcher.Invoke(() => fn());
        }

        private static void ShowOnUi(Action fn)
        {
            // Wraps the action in a function returning null so it can reuse the generic overload.
            ShowOnUi(() => { fn(); return (object)null; });
        }

        /// <summary>
        /// 启动后延迟数秒再检查更新，让启动时的装载先完成。
        ///
        /// 设置里的 AutoUpdate 关闭时不检查；距上次检查未满 CheckIntervalHours 时也跳过。
        /// </summary>
        public static void ScheduleStartupCheck()
        {
            // The delay starts only after both gates pass. The check then runs with silent set to
            // false, so failures and up-to-date results are shown to the user too.
            try
            {
                if (!iNotesHelper.Properties.Settings.Default.AutoUpdate)
                {
                    AppLog.Info("自动更新：设置里已关闭，跳过启动检查");
                    return;
                }
                if (!ShouldCheckNow())
                {
                    AppLog.Info($"自动更新：距上次检查未满 {CheckIntervalHours} 小时，本次跳过（上次 {iNotesHelper.Properties.Settings.Default.LastUpdateCheck}）");
                    return;
                }
                AppLog.Info($"自动更新：将在启动 {StartupDelaySeconds} 秒后检查 {ManifestUrl}");
                // Task.Delay returns immediately. After 20 seconds the continuation runs on the
                // thread pool, and CheckAndPrompt starts its own task from there.
                Task.Delay(TimeSpan.FromSeconds(StartupDelaySeconds)).ContinueWith(_ =>
                {
                    CheckAndPrompt(false);
                });
            }
            catch (Exception ex)
            {
                AppLog.Exception(ex, "安排启动更新检查");
            }
        }

        /// <summary>
        /// 自动检查策略：是否已经跨过了 CheckIntervalHours。
        ///
        /// 上次检查的时间记录在用户配置（Settings 里的 LastUpdateCheck），
        /// 所以即使进程重启了也不会重复请求。
        /// 没找到记录和解析失败均把它当作需要检查。
        /// </summary>
        public static bool ShouldCheckNow()
        {
            // A record 11.5 hours old gives false; one 12 hours old or more gives true. A
            // timestamp in the future gives a negative age and keeps returning false until 12
            // hours after it.
            string last = iNotesHelper.Properties.Settings.Default.LastUpdateCheck;
            if (string.IsNullOrWhiteSpace(last))
            {
                return true;
            }
            DateTime t;
            // TryParse uses the current culture, and an unparsable value forces a check rather
            // than blocking it.
            if (!DateTime.TryParse(last, out t))
            {
                return true;
            }
            return (DateTime.Now - t).TotalHours >= CheckIntervalHours;
        }

        /// <summary>记录本次检查的时间，下次自动检查时可以判断是否够间隔。</summary>
        public static void SaveLastCheck()
        {
            try
            {
                // Stored as local-time text, on the same clock ShouldCheckNow compares against;
                // Save persists it so the interval holds across restarts.
                iNotesHelper.Properties.Settings.Default.LastUpdateCheck = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                iNotesHelper.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                AppLog.Exception(ex, "保存更新检查时间");
            }
        }

        // ---------- 命令行入口（供外部工具调用） ----------
        /// <summary>
        /// 由外部工具通过反射直接调用的更新入口，例如：
        ///
        ///     Assembly dll = Assembly.LoadFrom("INotesHelper.dll");
        ///     dll.GetType("brataLia.UpdateService").GetMethod("HandleCommandLine").Invoke(null, new object[] { new[] { "/checkupdate" } });
        ///
        /// 参数：
        ///     /checkupdate          只检查是否有新版，结果写到临时目录 iNotesHelper_update_check.txt，不安装。
        ///     /checkupdate /apply   检查 + 下载 + 校验 + 静默安装。
        ///
        /// 没有 /checkupdate 时返回 false；否则写完结果后以退出码结束本进程。
        /// </summary>
        public static bool HandleCommandLine(string[] args)
        {
            bool wantCheck = false;
            bool wantApply = false;
            // Flags are matched after trimming and lowercasing, with either a / or a -- prefix and
            // in any position. /apply on its own does nothing.
            foreach (string raw in args)
            {
                string a = (raw ?? "").Trim().ToLowerInvariant();
                if (a == "/checkupdate" || a == "--checkupdate")
                {
                    wantCheck = true;
                }
                if (a == "/apply" || a == "--apply")
                {
                    wantApply = true;
                }
            }
            // Without the check flag this returns false at once. Otherwise it does not return
            // normally, because Environment.Exit ends the process once the report is written.
            if (!wantCheck)
            {
                return false;
            }
            string report;
            int exitCode;
            try
            {
                CheckResult r = Check();
                SaveLastCheck();
                // The report is key=value lines; latest, url, size and sha256 are added only when
                // the manifest parsed.
                report = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}\r\nmanifest={r.ManifestUrl}\r\ncurrent={CurrentVersion}\r\nsuccess={r.Success}\r\nhasUpdate={r.HasUpdate}\r\nmessage={r.Message}\r\n" +
                         (r.Info == null ? "" : $"latest={r.Info.Version}\r\nurl={r.Info.Url}\r\nsize={r.Info.Size}\r\nsha256={r.Info.Sha256}\r\n");
                AppLog.Info("命令行检查更新：" + r.Message);
                // Exit codes: 4 for any failure (manifest, download, launch or exception), 0 when
                // already current or after launching the installer, and 3 when an update exists
                // but /apply was not given.
                if (!r.Success)
                {
                    exitCode = 4;
                }
                else if (!r.HasUpdate || r.Info == null)
                {
                    exitCode = 0;
                }
                else if (!wantApply)
                {
                    exitCode = 3; // 有新版，但没要求安装
                }
                else
                {
                    string error;
                    string setup = DownloadSetup(r.Info, null, out error);
                    if (setup == null)
                    {
                        report += "downloadError=" + error + "\r\n";
                        exitCode = 4;
                    }
                    else if (!ApplySetup(setup, out error))
                    {
                        report += "applyError=" + error + "\r\n";
                        exitCode = 4;
                    }
                    else
                    {
                        report += "applied=" + setup + "\r\n";
                        // Exit code 0 here means the installer was started, not that it finished.
                        exitCode = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // The report is replaced by this single exception line, dropping anything gathered
                // before.
                report = "exception=" + ex.Message + "\r\n";
                exitCode = 4;
                AppLog.Exception(ex, "命令行检查更新");
            }
            try
            {
                // A failed report write is ignored so the process still exits with its code; the
                // same temp file is overwritten on each run.
                File.WriteAllText(Path.Combine(Path.GetTempPath(), "iNotesHelper_update_check.txt"), report, Encoding.UTF8);
            }
            catch
            { }
            // 结果写好后以退出码结束本进程
            Environment.Exit(exitCode);
            return true;
        }
    }
}
