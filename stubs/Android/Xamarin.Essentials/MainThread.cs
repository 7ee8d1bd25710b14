// Stands in for Xamarin.Essentials.MainThread: posts to the SynchronizationContext captured at Platform.Init, inline when there is none.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        static SynchronizationContext context;
        static int mainThreadId = -1;

        internal static void Attach(SynchronizationContext ctx)
        {
            context = ctx;
            mainThreadId = ctx != null ? Environment.CurrentManagedThreadId : -1;
        }

        /// <summary>
        /// With no context attached, every thread counts as main and actions run inline on the
        /// caller, unlike Xamarin.Essentials.
        /// </summary>
        public static bool IsMainThread => context == null || Environment.CurrentManagedThreadId == mainThreadId || SynchronizationContext.Current == context;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                context.Post(_ => action(), null);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            if (IsMainThread)
            {
                action();
                return Task.CompletedTask;
            }
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            context.Post(_ =>
            {
                try
                {
                    action();
                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            }, null);
            return tcs.Task;
        }
    }
}
