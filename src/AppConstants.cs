using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace App
{
    static internal class AppConstants
    {
        static readonly AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();

        /// <summary>
        /// The product's number at the licence server.
        /// </summary>
        internal const int productID = 0;

        /// <summary>
        /// No free days: the start enforces the licence.
        /// </summary>
        internal const int daysFree = 0;

        /// <summary>
        /// The licence server's public key.
        /// </summary>
        internal const string pk = "LICENSING_PUBLIC_KEY_PLACEHOLDER";

        internal const int GLOBAL_RETRY_LIMIT = 3;

        /// <summary>
        /// Seconds between two scans of the download queue.
        /// </summary>
        internal const int TIME_INTERVAL_QUEUE_MANAGER_SCAN = 1;

        static internal readonly string Version = assembly.Version.ToString();

        static internal readonly string UserPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), assembly.Name);

        static internal readonly string LocalUserPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), assembly.Name);

        static internal readonly string CommonPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), assembly.Name);

        /// <summary>
        /// The folder that holds the ffmpeg program.
        /// </summary>
        static internal readonly string FfmpegPath = Path.Combine(LocalUserPath, "ffmpeg");

        static internal readonly string CommonKeyFilePath = Path.Combine(CommonPath, "license.key");

        /// <summary>
        /// The address a video id is appended to, from the setting of that name in App.config.
        /// </summary>
        static internal readonly string youtubeUrl = ConfigurationManager.AppSettings["youtubeUrl"];
    }
}
