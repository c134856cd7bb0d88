/*
 * Saves a one-item queue to the real settings file, cancels the shared DownloadCancellation
 * source, and then checks that DownloadAsync finishes and leaves the item unchanged. AppConfig
 * reads its file only once per process, so this holds only if nothing earlier in the run loaded
 * the settings.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Xunit;

namespace App.Tests
{
    public class VideoDownloaderTests
    {
        [Fact]
        public async Task DownloadAsyncEndsAfterOnePassWhenCancelledAndLeavesTheSavedQueue()
        {
            var saved = new AppConfig();
            saved.Queue.Add(new YouViewer.VideoInfoViewModel { VideoId = "abc", Status = "queued", RetryCount = 1 });
            Directory.CreateDirectory(AppConstants.UserPath);
            using (var stream = new FileStream(AppConfig.FilePath, FileMode.Create))
            {
                new XmlSerializer(typeof(AppConfig)).Serialize(stream, saved);
            }
            try
            {
                // The source is static and cannot be reset, so code that runs later in the same
                // process sees it already cancelled.
                DownloadCancellation.Source.Cancel();

                Task run = new VideoDownloader().DownloadAsync();
                // Racing against a 30-second delay turns a hang into a failed assertion instead of
                // a stuck test run.
                Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(30))));

                var item = Assert.Single(AppConfig.Load().Queue);
                Assert.Equal("abc", item.VideoId);
                Assert.Equal("queued", item.Status);
                Assert.Equal(1, item.RetryCount);
                Assert.False(item.IsBusy);
            }
            finally
            {
                File.Delete(AppConfig.FilePath);
            }
        }
    }
}
