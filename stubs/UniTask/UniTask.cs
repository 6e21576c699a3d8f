// Stand-in for the UniTask library (Cysharp.Threading.Tasks): async return types over a Task, waits in game time.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming { Update }

    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        internal readonly Task task;

        public UniTask(Task task) { this.task = task; }

        public Awaiter GetAwaiter() => new Awaiter(task ?? Task.CompletedTask);

        /// <summary>
        /// Like UniTask, the continuation does not go through a SynchronizationContext: it runs at
        /// once where the wait completes, on the engine loop.
        /// </summary>
        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Task _task;
            public Awaiter(Task task) { _task = task; }
            public bool IsCompleted => _task.IsCompleted;
            public void GetResult() => _task.GetAwaiter().GetResult();
            public void OnCompleted(Action continuation) =>
                _task.ContinueWith(_ => continuation(), CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }

        public static UniTask Delay(int millisecondsDelay, CancellationToken cancellationToken = default) =>
            UniTaskLoop.Add(Time.time + millisecondsDelay / 1000f, cancellationToken);

        public static UniTask Delay(TimeSpan delayTimeSpan, CancellationToken cancellationToken = default) =>
            UniTaskLoop.Add(Time.time + (float)delayTimeSpan.TotalSeconds, cancellationToken);

        public static UniTask Yield(CancellationToken cancellationToken) => UniTaskLoop.Add(float.MinValue, cancellationToken);

        public static UniTask Yield(PlayerLoopTiming timing) => Yield(CancellationToken.None);
    }

    [AsyncMethodBuilder(typeof(UniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        internal readonly Task task;

        public UniTaskVoid(Task task) { this.task = task; }
    }

    public static class UniTaskExtensions
    {
        /// <summary>Lets the task run to its end, logging a fault (not a cancellation).</summary>
        public static void Forget(this UniTask task)
        {
            task.task?.ContinueWith(t => Debug.LogException(t.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        public static void Forget(this UniTaskVoid task) => new UniTask(task.task).Forget();

        public static UniTask AsUniTask(this Task task) => new UniTask(task);
    }

    /// <summary>Pending Delay and Yield waits, completed by the engine loop once a frame.</summary>
    internal static class UniTaskLoop
    {
        class Wait
        {
            public float due;
            public CancellationToken token;
            public TaskCompletionSource tcs = new TaskCompletionSource();
        }

        static readonly List<Wait> _waits = new List<Wait>();

        internal static UniTask Add(float due, CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return new UniTask(Task.FromCanceled(token));
            var w = new Wait { due = due, token = token };
            _waits.Add(w);
            return new UniTask(w.tcs.Task);
        }

        internal static void Clear() => _waits.Clear();

        internal static void Step()
        {
            // Completing a wait runs its continuation inline, which may add new waits.
            foreach (var w in _waits.ToArray())
            {
                if (w.token.IsCancellationRequested)
                {
                    _waits.Remove(w);
                    w.tcs.TrySetCanceled(w.token);
                }
                // A small tolerance for float sums of frame times (60 x 1/60 s is one second).
                else if (Time.time >= w.due - 1e-4f)
                {
                    _waits.Remove(w);
                    w.tcs.TrySetResult();
                }
            }
        }
    }
}
