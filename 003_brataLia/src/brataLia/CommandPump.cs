/*
 * Runs queued actions one at a time on a single background STA thread, so callers return
 * immediately. TryEnqueue either adds to a bounded blocking queue or refuses with a logged message
 * box. Loop drains the queue and counts successes and failures, and Stop closes the queue so the
 * loop ends once it is empty. Items added before Start simply wait until the thread exists.
 * UiInvoke is a separate helper that marshals a call onto the WPF dispatcher thread.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows;

namespace brataLia
{
    /// <summary>
    /// Quicker 按钮命令的「排队 + 后台线程」执行器。
    ///
    /// 把用户动作排队到**专用 STA 后台线程**逐条顺序执行，调用方不会被阻塞；
    /// 单条命令抛出的异常会被记录并隔离，不会波及后续命令。
    /// 出错时的反馈通过 QuickerMessage 弹出。
    /// </summary>
    public static class CommandPump
    {
        /// <summary>队列上限。用户极限连击时，超过这里的只跳过，绝不阻塞调用方。</summary>
        private const int MaxPending = 20;

        sealed class WorkItem
        {
            /// <summary>待执行的用户动作。</summary>
            public Action Work;
            /// <summary>日志标签，方便定位。</summary>
            public string Name = string.Empty;
        }

        /// <summary>
        /// Capacity MaxPending bounds the queue; TryAdd without a timeout returns false at once
        /// when the queue is full instead of waiting.
        /// </summary>
        static readonly BlockingCollection<WorkItem> Queue = new BlockingCollection<WorkItem>(new ConcurrentQueue<WorkItem>(), MaxPending);
        static readonly object Gate = new object();
        static Thread _worker;
        /// <summary>
        /// Changed only through Interlocked and read through Volatile, because enqueuing threads
        /// and the worker update these counters concurrently.
        /// </summary>
        static int _pending;
        static int _executed;
        static int _failed;

        /// <summary>当前排队等执行的条数。</summary>
        public static int Pending { get { return Volatile.Read(ref _pending); } }

        /// <summary>已成功执行的累计条数。</summary>
        public static int Executed { get { return Volatile.Read(ref _executed); } }

        /// <summary>执行过程中抛过异常的累计条数。异常被隔离，不会波及后续命令。</summary>
        public static int Failed { get { return Volatile.Read(ref _failed); } }

        /// <summary>
        /// 启动「命令执行」后台线程。全局只保留一条，幂等。
        /// </summary>
        public static void Start()
        {
            lock (Gate)
            {
                // The Gate lock together with this null check makes repeated calls start only one
                // thread.
                if (_worker != null)
                {
                    return;
                }
                _worker = new Thread(Loop)
                {
                    IsBackground = true,
                    Name = "brataLia.CommandPump",
                };
                // The apartment state must be set before Start; STA lets queued work use WPF
                // objects and the clipboard, which require it.
                _worker.SetApartmentState(ApartmentState.STA);
                _worker.Start();
            }
        }

        /// <summary>
        /// 停止接收新命令；后台线程执行完已排队的命令后退出。
        /// </summary>
        public static void Stop()
        {
            // CompleteAdding lets the worker finish the items already queued and then leave its
            // foreach. The static queue stays completed afterwards, so TryEnqueue refuses every
            // later command.
            lock (Gate)
            {
                try
                {
                    if (!Queue.IsAddingCompleted)
                    {
                        Queue.CompleteAdding();
                    }
                }
                catch (ObjectDisposedException)
                { }
                _worker = null;
            }
        }

        /// <summary>
        /// 把一条用户动作排队到命令执行线程。队列已满或已进入退出流程时跳过并反馈，
        /// 绝不阻塞调用方。
        /// </summary>
        public static bool TryEnqueue(string name, Action work)
        {
            if (work == null)
            {
                return false;
            }
            // Checked first, so that after Stop the user gets the shutting-down message rather
            // than the queue-full one.
            if (Queue.IsAddingCompleted)
            {
                NotifyBusy(name, "程序正在退出，该命令未执行。");
                return false;
            }
            WorkItem item = new WorkItem()
            {
                Name = name,
                Work = work,
            };
            if (!Queue.TryAdd(item))
            {
                NotifyBusy(name, string.Format("前序命令仍在执行（队列已满 {0} 条），本条命令未执行，请稍后重试。", MaxPending));
                return false;
            }
            // Counted only after a successful add. The worker decrements it when it takes the
            // item, before running it, so Pending excludes the command currently executing.
            Interlocked.Increment(ref _pending);
            return true;
        }

        /// <summary>
        /// 跳过时给一条明确反馈：写自定义日志，并通过消息框告诉用户。
        /// 绝不在这里抛异常 —— 跳过命令属于预期行为，反馈失败也不能波及调用方。
        /// </summary>
        static void NotifyBusy(string name, string message)
        {
            try
            {
                AppLog.Info("命令被拒绝：[" + name + "] " + message);
                QuickerMessage.ShowErrorMessage(message);
            }
            catch
            { }
        }

        /// <summary>
        /// 后台线程主循环。单条命令抛异常只影响它自己。
        /// </summary>
        static void Loop()
        {
            // GetConsumingEnumerable blocks while the queue is empty and finishes only after
            // CompleteAdding and the last item; that is what lets the thread end.
            foreach (WorkItem item in Queue.GetConsumingEnumerable())
            {
                Interlocked.Decrement(ref _pending);
                try
                {
                    if (item.Work != null)
                    {
                        item.Work();
                    }
                    // Reached only when Work returned normally; an item with a null Work also
                    // counts as executed.
                    Interlocked.Increment(ref _executed);
                }
                catch (Exception ex)
                {
                    Interlocked.Increment(ref _failed);
                    AppLog.Exception(ex, "命令执行:" + item.Name);
                    try
                    {
                        // Runs on this worker thread; the nested catch keeps a failing message box
                        // from ending the loop.
                        QuickerMessage.ShowErrorMessage(ex.Message);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// 把一个 WPF 调用转到 WPF UI 线程（Application.Current.Dispatcher）上执行；
        /// 没有 WPF 应用或当前已在 UI 线程上时直接执行。
        /// </summary>
        public static T UiInvoke<T>(Func<T> func)
        {
            Application app = Application.Current;
            // When the caller is already on the dispatcher thread, or there is no WPF application,
            // func runs inline. Otherwise Invoke blocks the caller until the UI thread has run
            // func, then returns its value.
            if (app == null || app.Dispatcher.Thread == Thread.CurrentThread)
            {
                return func();
            }
            return app.Dispatcher.Invoke(() => func());
        }
    }
}
