// Stands in for Android's main (UI) thread: Android.OS.Looper runs one queue of actions on one thread.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        static Thread thread;

        Looper() { }

        public static Looper MainLooper { get; } = new Looper();

        /// <summary>True on the thread running Loop().</summary>
        public static bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>Queues the action on the main thread.</summary>
        public static void Post(Action action) => Queue.Add(action);

        /// <summary>Runs the action on the main thread and waits; rethrows what it threw.</summary>
        public static void Invoke(Action action)
        {
            if (IsMainThread)
            {
                action();
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>Runs the queue on the calling thread forever; an escaping exception is printed and the loop goes on.</summary>
        public static void Loop()
        {
            thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            foreach (var action in Queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { Console.Error.WriteLine("crash: " + e); }
            }
        }

        /// <summary>Starts a background thread running Loop(), unless a main thread runs already.</summary>
        public static void StartMainThread()
        {
            lock (Queue)
            {
                if (thread != null) return;
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }
        }

        sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
