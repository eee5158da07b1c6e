// Stand-in for MvvmCross.Base's main-thread dispatch, on the device's main loop (inline there, or with no loop running).
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public interface IMvxMainThreadAsyncDispatcher
    {
        Task ExecuteOnMainThreadAsync(Func<Task> action);
        Task ExecuteOnMainThreadAsync(Action action);
    }

    public class MvxMainThreadAsyncDispatcher : IMvxMainThreadAsyncDispatcher
    {
        // The registered dispatcher, else this one.
        public static IMvxMainThreadAsyncDispatcher Current =>
            Mvx.IoCProvider.TryResolve(out IMvxMainThreadAsyncDispatcher registered) ? registered : new MvxMainThreadAsyncDispatcher();

        public Task ExecuteOnMainThreadAsync(Action action) => ExecuteOnMainThreadAsync(() => { action(); return Task.CompletedTask; });

        /// <summary>
        /// Here an exception from action always reaches the returned task; MvvmCross's dispatcher
        /// takes a maskExceptions flag, true by default, that catches it instead.
        /// </summary>
        public Task ExecuteOnMainThreadAsync(Func<Task> action)
        {
            var main = StandIn.Device.Main;
            if (main.IsMainThread)
                return action();
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            main.Run(async () =>
            {
                try
                {
                    await action();
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task;
        }
    }
}
