/*
 * Lets one thread cancel a running call and block until it ends. The worker takes Token and passes
 * its Task through RegisterTask. Cancel signals the token and then waits on that task. After a
 * cancel, RenewBlockingCancellationTokenSource must run before the next call, because Token keeps
 * reading the cancelled source until it is replaced.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EvdeLio
{
    /// <summary>
    /// 終了トークン: 実行中のライブラリ呼出しを取消し、その終了を待つ
    /// </summary>
    public class BlockingCancellationTokenSource : IDisposable
    {
        private CancellationTokenSource mSource = new CancellationTokenSource();
        /// <summary>RegisterTaskで登録された実行中タスク</summary>
        private Task mTask;

        public CancellationToken Token => mSource.Token;

        /// <summary>次の呼出し用に新しいトークンを用意する</summary>
        public void RenewBlockingCancellationTokenSource()
        {
            mSource = new CancellationTokenSource();
        }

        /// <summary>タスクを取消し対象として登録し、その結果を返す</summary>
        public Task<T> RegisterTask<T>(Task<T> task)
        {
            mTask = task;
            return task;
        }

        public Task<T> RegisterTask<T>(ref Task<T> task) => RegisterTask(task);

        /// <summary>トークンを取消し、登録されたタスクの終了まで待つ</summary>
        public void Cancel()
        {
            mSource.Cancel();
            Task task = mTask;
            try
            {
                // Waits on the last task registered. An AggregateException from its cancellation
                // or failure is dropped, so Cancel returns normally.
                task?.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        public void Dispose()
        {
            mSource.Dispose();
        }
    }
}
