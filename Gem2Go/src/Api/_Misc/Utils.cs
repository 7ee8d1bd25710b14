using System;
using System.Threading.Tasks;

namespace Gem2Go.Api.TalberexMobileApi._Misc
{
    public static class Utils
    {
        /// <summary>
        /// Lets a task run on without waiting for it; an exception it ends with goes to
        /// onException instead of being lost.
        /// </summary>
        public static async void SafeFireAndForget(this Task task, Action<Exception> onException)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                onException?.Invoke(ex);
            }
        }
    }
}
