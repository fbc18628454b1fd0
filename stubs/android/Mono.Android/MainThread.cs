// Stand-in for the phone's main (UI) thread: work posted to it runs in order on the one thread
// that calls RunUntilIdle; async void work reports to it, so the launcher can tell when the app is idle.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.App
{
    public sealed class MainThread : SynchronizationContext
    {
        public static readonly MainThread Instance = new MainThread();

        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int pendingOperations;
        Thread thread;

        /// <summary>Called after each piece of work, so the platform can bring pages on screen.</summary>
        public event Action WorkDone;

        public bool IsCurrent => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(_ => { try { d(state); } finally { done.Set(); } }, null);
                done.Wait();
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref pendingOperations);

        public override void OperationCompleted() => Interlocked.Decrement(ref pendingOperations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs posted work on the calling thread until nothing is queued and no async work is
        /// pending for a moment, or until the timeout. An exception from the app escapes, as a
        /// crash does on a phone.
        /// </summary>
        public void RunUntilIdle(TimeSpan timeout)
        {
            thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            var deadline = DateTime.UtcNow + timeout;
            int quietRounds = 0;
            while (DateTime.UtcNow < deadline)
            {
                if (queue.TryTake(out var work, 10))
                {
                    quietRounds = 0;
                    work.callback(work.state);
                    WorkDone?.Invoke();
                }
                else if (Volatile.Read(ref pendingOperations) == 0 && ++quietRounds >= 3)
                {
                    return;
                }
            }
        }
    }
}
