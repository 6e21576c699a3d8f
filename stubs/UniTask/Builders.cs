// Stand-in for the UniTask library (Cysharp.Threading.Tasks): method builders that wrap AsyncTaskMethodBuilder.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    public struct UniTaskMethodBuilder
    {
        AsyncTaskMethodBuilder _b;

        public static UniTaskMethodBuilder Create() => default;
        public UniTask Task => new UniTask(_b.Task);
        public void Start<TSM>(ref TSM sm) where TSM : IAsyncStateMachine => _b.Start(ref sm);
        public void SetStateMachine(IAsyncStateMachine sm) => _b.SetStateMachine(sm);
        public void SetResult() => _b.SetResult();
        public void SetException(Exception e) => _b.SetException(e);
        public void AwaitOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : INotifyCompletion where TSM : IAsyncStateMachine => _b.AwaitOnCompleted(ref a, ref sm);
        public void AwaitUnsafeOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : ICriticalNotifyCompletion where TSM : IAsyncStateMachine => _b.AwaitUnsafeOnCompleted(ref a, ref sm);
    }

    /// <summary>
    /// Unlike UniTask, whose async UniTaskVoid methods pass an exception straight to
    /// UniTaskScheduler's unobserved-exception handler, this builder only stores the exception in
    /// the wrapped Task, so it is logged only when Forget is called.
    /// </summary>
    public struct UniTaskVoidMethodBuilder
    {
        AsyncTaskMethodBuilder _b;

        public static UniTaskVoidMethodBuilder Create() => default;
        public UniTaskVoid Task => new UniTaskVoid(_b.Task);
        public void Start<TSM>(ref TSM sm) where TSM : IAsyncStateMachine => _b.Start(ref sm);
        public void SetStateMachine(IAsyncStateMachine sm) => _b.SetStateMachine(sm);
        public void SetResult() => _b.SetResult();
        public void SetException(Exception e) => _b.SetException(e);
        public void AwaitOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : INotifyCompletion where TSM : IAsyncStateMachine => _b.AwaitOnCompleted(ref a, ref sm);
        public void AwaitUnsafeOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : ICriticalNotifyCompletion where TSM : IAsyncStateMachine => _b.AwaitUnsafeOnCompleted(ref a, ref sm);
    }
}
