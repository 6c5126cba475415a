/*
 * Gets a Word-compatible Document from a running application and later releases the COM references
 * taken for it. GetSafeActiveDocument first reads ActiveDocument from the instance that
 * ActiveObject.Get returns for the ProgID. If that step throws, FindDocumentByRot walks the
 * running object table, looks for entries whose moniker names contain the ProgID's class ID, and
 * returns the active document of the first one that has documents open. Callers hand the document
 * back through CloseDocument, or wrap it in DocGuard. Either way the document and its Application
 * proxy are released without quitting the application.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Quicker.Public.Extensions;
using Microsoft.Office.Interop.Word;

namespace brataLia.Word
{
    public class AppConnector
    {
        /// <summary>
        /// Both ole32 entry points return an HRESULT, and FindDocumentByRot treats any value other
        /// than 0 as failure.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "CreateBindCtx")]
        static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);
        [DllImport("ole32.dll", EntryPoint = "GetRunningObjectTable")]
        static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable prot);
        /// <summary>
        /// 使用 GetActiveObject，并在源实例没有挂文档时回退到 ROT 枚举。
        /// KWPS.Application 多窗口时仍可能出现“第一个实例没有文档”的情况；
        /// 本方法会在 GetActiveObject 之外枚举运行中对象表（ROT），寻找真正挂着 Documents 的 WPS 实例。
        /// </summary>
        public static Document GetSafeActiveDocument(string ProgID = null)
        {
            // A null or empty ProgID is replaced by the WordApp setting, and both the ROT search
            // and the error text below use that resolved value.
            if (ProgID.IsNullOrEmpty())
            {
                ProgID = iNotesHelper.Properties.Settings.Default.WordApp;
            }
            // firstEx keeps the first failure so the exception thrown at the end carries it as
            // InnerException, even when the ROT search also fails.
            Exception firstEx = null;
            try
            {
                Application application = (Application)ActiveObject.Get(ProgID);
                // If reading ActiveDocument throws, for example when this instance has no document
                // open, control moves to the ROT fallback instead of returning.
                return application.ActiveDocument;
            }
            catch (Exception ex)
            {
                firstEx = ex;
            }

            // GetActiveObject 未拿到带文档的窗口时，枚举 ROT 里该 ProgID 的全部实例，选第一个有文档的
            try
            {
                Document viaRot = FindDocumentByRot(ProgID);
                if (viaRot != null)
                {
                    AppLog.Info($"已通过枚举 ROT 找到挂着文档的 {ProgID} 实例。");
                    return viaRot;
                }
            }
            catch (Exception rotEx)
            {
                // A ROT failure is only logged, and the method still reaches the throw below with
                // firstEx as the cause.
                AppLog.Exception(rotEx, "枚举ROT实例");
            }

            // The extra hint is appended only when the ProgID contains KWPS, compared without
            // regard to case.
            string multiInstanceHint =
                !string.IsNullOrEmpty(ProgID) &&
                ProgID.IndexOf("KWPS", StringComparison.OrdinalIgnoreCase) >= 0
                    ? "（WPS 多窗口时可能连到空实例；已尝试枚举全部实例仍未找到挂文档的那个，请确认目标文档已打开且不是只读预览）"
                    : "";
            throw new Exception("链接" + ProgID + "失败！" + multiInstanceHint, firstEx);
        }

        /// <summary>
        /// Returns null when GetDisplayName throws, so the enumeration skips that entry instead of
        /// aborting.
        /// </summary>
        private static string GetMonikerDisplayName(IMoniker moniker, IBindCtx ctx)
        {
            try
            {
                moniker.GetDisplayName(ctx, null, out string name);
                return name;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 在运行对象表里查找 moniker 显示名包含 progId 对应 CLSID 且 Documents.Count > 0 的 Application.ActiveDocument
        /// UI线程上调用，操作结束后应尽快释放文档引用
        /// </summary>
        private static Document FindDocumentByRot(string progId)
        {
            // All three COM objects start as null so the outer finally releases only those
            // actually obtained, whichever early return is taken.
            IBindCtx bindCtx = null;
            IRunningObjectTable rot = null;
            IEnumMoniker enumMoniker = null;
            try
            {
                if (CreateBindCtx(0, out bindCtx) != 0 || bindCtx == null)
                    return null;
                if (GetRunningObjectTable(0, out rot) != 0 || rot == null)
                    return null;

                rot.EnumRunning(out enumMoniker);
                if (enumMoniker == null)
                    return null;

                // The key is the ProgID's CLSID in braces format. If the ProgID is not registered,
                // GetTypeFromProgID returns null and the raw ProgID text is matched instead.
                string key = Type.GetTypeFromProgID(progId)?.GUID.ToString("B") ?? progId;
                enumMoniker.Reset();
                IMoniker[] monikers = new IMoniker[1];
                // Next fetches one moniker at a time into the one-element array and returns 0
                // while an entry was fetched, so the loop ends when the table is exhausted.
                while (enumMoniker.Next(1, monikers, IntPtr.Zero) == 0)
                {
                    var moniker = monikers[0];
                    if (moniker == null) continue;
                    try
                    {
                        string name = GetMonikerDisplayName(moniker, bindCtx);
                        if (name == null) continue;
                        // Matches by substring, case-insensitive, so any entry whose display name
                        // contains the class ID of progId is tried.
                        if (name.IndexOf(key, StringComparison.OrdinalIgnoreCase) < 0)
                            continue;

                        // Only matching entries are bound. The object is then read late-bound
                        // through dynamic, so any instance that exposes Documents and
                        // ActiveDocument can be probed.
                        rot.GetObject(moniker, out object obj);
                        if (obj == null) continue;

                        dynamic dyn = obj;
                        // handed is set only when the document is returned to the caller. On every
                        // other path (no documents, a result that is not a Document, an exception,
                        // or the continue above) this finally releases obj.
                        bool handed = false;
                        try
                        {
                            int n = (int)dyn.Documents.Count;
                            if (n <= 0) continue;

                            Document doc = dyn.ActiveDocument as Document;
                            if (doc != null)
                            {
                                handed = true;
                                return doc;
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error while reading one instance is logged, and the loop moves on
                            // to the next moniker.
                            AppLog.Exception(ex, "读取ROT实例文档数");
                        }
                        finally
                        {
                            if (!handed)
                            {
                                try { Marshal.ReleaseComObject(obj); }
                                catch { }
                            }
                        }
                    }
                    finally
                    {
                        // Every moniker is released after its iteration, including the one whose
                        // instance is returned.
                        try { Marshal.ReleaseComObject(moniker); } catch { }
                    }
                }
            }
            finally
            {
                // Each release swallows its own error, so one failure does not skip the releases
                // that follow.
                if (enumMoniker != null) { try { Marshal.ReleaseComObject(enumMoniker); } catch { } }
                if (rot != null) { try { Marshal.ReleaseComObject(rot); } catch { } }
                if (bindCtx != null) { try { Marshal.ReleaseComObject(bindCtx); } catch { } }
            }
            return null;
        }

        /// <summary>
        /// 释放从 GetSafeActiveDocument 获得的 Document，并尽量释放其所属的 Application 引用。
        /// 不要调用 Application.Quit，否则可能关掉用户真正打开的文档。
        /// </summary>
        public static void CloseDocument(Document doc)
        {
            // A null document is ignored, so DocGuard can wrap a null reference.
            if (doc == null) return;
            object appObj = null;
            try
            {
                // The Application is read while the document proxy is still usable, that is,
                // before the release below.
                appObj = doc.Application;
            }
            catch { }
            try
            {
                Marshal.ReleaseComObject(doc);
            }
            catch { }
            if (appObj != null)
            {
                try { Marshal.ReleaseComObject(appObj); }
                catch { }
            }
        }

        /// <summary>
        /// Lets a using block release a document: Dispose passes the stored reference to
        /// CloseDocument.
        /// </summary>
        public sealed class DocGuard : IDisposable
        {
            private readonly Document _doc;
            public DocGuard(Document doc) { _doc = doc; }
            public void Dispose() { AppConnector.CloseDocument(_doc); }
        }
    }
}
