using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace App
{
    static internal class Utility
    {
        /// <summary>
        /// The name without the characters that a file name cannot hold.
        /// </summary>
        static internal string CleanFileName(string name)
        {
            return string.Concat(name.Split(Path.GetInvalidFileNameChars()));
        }

        static internal bool IsEmpty<T>(IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        static internal string BuildFilePath(string fileName)
        {
            return Path.GetFullPath(fileName);
        }

        /// <summary>
        /// The wait between two queue scans, in milliseconds.
        /// </summary>
        static internal int GetScanDelay()
        {
            return AppConstants.TIME_INTERVAL_QUEUE_MANAGER_SCAN * 1000;
        }

        /// <summary>
        /// Converts source into target with the ffmpeg program in AppConstants.FfmpegPath; the
        /// target's extension gives its type. Throws when ffmpeg fails.
        /// </summary>
        static internal void ConvertMedia(string source, string target)
        {
            var start = new ProcessStartInfo(Path.Combine(AppConstants.FfmpegPath, "ffmpeg"), string.Format("-y -i \"{0}\" \"{1}\"", source, target));
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            using (var process = Process.Start(start))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("ffmpeg exited with code " + process.ExitCode);
                }
            }
        }
    }
}
