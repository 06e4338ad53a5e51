using System;
using System.Threading.Tasks;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// Turns a callback-style operation (one resolve and one reject callback) into a task.
    /// </summary>
    /// <typeparam name="TErr">The error the reject callback carries.</typeparam>
    public static class Taskify<TErr>
    {
        /// <summary>
        /// Starts <paramref name="start"/>; the task ends with the first callback called: the
        /// resolve value, or a <see cref="TaskifyException{TErr}"/> holding the error. An exception
        /// thrown by <paramref name="start"/> faults the task.
        /// </summary>
        public static Task<T> ToTask<T>(Action<Action<T>, Action<TErr>> start)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            try
            {
                start(v => tcs.TrySetResult(v), e => tcs.TrySetException(new TaskifyException<TErr>(e)));
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }
            return tcs.Task;
        }
    }

    /// <summary>The failure of a <see cref="Taskify{TErr}"/> task.</summary>
    public class TaskifyException<TErr> : Exception
    {
        public TErr Error { get; }

        public TaskifyException(TErr error) : base("Operation rejected: " + error)
        {
            Error = error;
        }
    }
}
