using System;
using System.Threading.Tasks;

namespace App
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            LicenseGuard.EnsureAppDirectories();
            LicenseGuard.LoadLicense();
            if (!LicenseGuard.LicenseState.IsActivated)
            {
                LicenseGuard.EnforceLicense();
            }
            // The queue runs on the thread pool until DownloadCancellation.Source is cancelled.
            Task.Run(new VideoDownloader().DownloadAsync).Wait();
        }
    }
}
