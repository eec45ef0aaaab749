// Part of the Android stand-in: the device's one UI thread. Handler posts, RunOnUiThread and
// async continuations (through its SynchronizationContext) all run here, one at a time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.Host
{
    public sealed class UiLoop : SynchronizationContext
    {
        sealed class Item { public long Due; public long Seq; public Action Action; public object Token; }

        readonly object gate = new object();
        readonly List<Item> items = new List<Item>();
        readonly Thread thread;
        readonly Stopwatch clock = Stopwatch.StartNew();
        long seq;
        int operations;   // outstanding async void methods and network requests
        long lastCompleted = -1000;   // a finished request's continuation reaches the loop a moment later
        bool running;     // an item is being run now
        bool stopped;

        public Exception LastError { get; private set; }
        public Action<Exception> OnError;

        public UiLoop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;
        public long Now => clock.ElapsedMilliseconds;

        public void Post(Action action, long delayMillis = 0, object token = null)
        {
            lock (gate)
            {
                items.Add(new Item { Due = Now + Math.Max(0, delayMillis), Seq = seq++, Action = action, Token = token });
                Monitor.PulseAll(gate);
            }
        }

        public void RemoveCallbacks(object token)
        {
            lock (gate) items.RemoveAll(i => i.Token != null && ReferenceEquals(i.Token, token));
        }

        /// <summary>
        /// Unlike the base SynchronizationContext, which queues work to the thread pool, this posts
        /// it onto the one loop thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));
        /// <summary>
        /// The base class runs the delegate on the calling thread; here it runs on the loop thread
        /// and blocks the caller until it finishes, and runs inline only when already called from
        /// the loop.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Post(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }
        /// <summary>
        /// The base class returns a new context; this returns the same loop, so copies share its
        /// queue and its operation count.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;
        /// <summary>
        /// The base class does nothing here; this counts outstanding async work so that WaitIdle
        /// can see it.
        /// </summary>
        public override void OperationStarted() { lock (gate) operations++; }
        public override void OperationCompleted() { lock (gate) { operations--; lastCompleted = Now; Monitor.PulseAll(gate); } }

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public T Invoke<T>(Func<T> func)
        {
            T result = default;
            Exception error = null;
            Send(_ => { try { result = func(); } catch (Exception e) { error = e; } }, null);
            if (error != null) throw error;
            return result;
        }

        public void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        /// <summary>
        /// Waits until nothing is queued, nothing runs, no async operation is outstanding and no
        /// delayed post falls due within horizonMillis. False when timeoutMillis passes first.
        /// </summary>
        public bool WaitIdle(int timeoutMillis = 30000, int horizonMillis = 5000)
        {
            var limit = Now + timeoutMillis;
            lock (gate)
            {
                while (true)
                {
                    var now = Now;
                    bool busy = running || operations > 0 || now - lastCompleted < 50;
                    foreach (var i in items)
                        if (i.Due <= now + horizonMillis) { busy = true; break; }
                    if (!busy) return true;
                    if (now >= limit) return false;
                    Monitor.Wait(gate, 20);
                }
            }
        }

        public void Stop()
        {
            lock (gate) { stopped = true; items.Clear(); Monitor.PulseAll(gate); }
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Item next = null;
                lock (gate)
                {
                    while (next == null)
                    {
                        if (stopped) return;
                        var now = Now;
                        Item best = null;
                        foreach (var i in items)
                            if (best == null || i.Due < best.Due || (i.Due == best.Due && i.Seq < best.Seq)) best = i;
                        if (best != null && best.Due <= now) { items.Remove(best); next = best; running = true; }
                        else Monitor.Wait(gate, best == null ? 50 : (int)Math.Min(50, Math.Max(1, best.Due - now)));
                    }
                }
                try { next.Action(); }
                catch (Exception e)
                {
                    LastError = e;
                    OnError?.Invoke(e);
                }
                finally
                {
                    lock (gate) { running = false; Monitor.PulseAll(gate); }
                }
            }
        }
    }
}
