using System.Threading;

namespace App
{
    static internal class DownloadCancellation
    {
        /// <summary>
        /// Cancelling it stops the download in progress and ends the queue loop.
        /// </summary>
        static internal readonly CancellationTokenSource Source = new CancellationTokenSource();
    }
}
