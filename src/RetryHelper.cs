using System;
using System.Threading.Tasks;
using Volo.Abp;

namespace IxvoLio.Abp.Common
{
    /// <summary>
    /// Runs an async operation, and when it throws, waits a random 5 to 15 seconds and calls itself
    /// again with one attempt fewer. When the attempts run out, it rethrows the last exception.
    /// </summary>
    public static class RetryHelper
    {
        /// <summary>
        /// 随机重试请求
        /// </summary>
        /// <param name="task"></param>
        /// <param name="retryCount"></param>
        /// <returns></returns>
        public static async Task TryAsync(Func<Task> task, int retryCount = 3)
        {
            try
            {
                await task().ConfigureAwait(false);
            }
            catch (Exception)
            {
                retryCount--;
                // retryCount is the total number of attempts. The default 3 runs the task up to
                // three times, and a value of 1 or less runs it once.
                if (retryCount <= 0) throw;
                await Task.Delay(RandomHelper.GetRandom(5000, 15000)).ConfigureAwait(false);
                await TryAsync(task, retryCount).ConfigureAwait(false);
            }
        }
    }
}
