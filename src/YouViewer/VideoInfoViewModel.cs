namespace YouViewer
{
    /// <summary>
    /// One video in the download queue, saved with the queue in the settings file.
    /// </summary>
    public sealed class VideoInfoViewModel
    {
        public string VideoId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The number put before the file name when file names are numbered.
        /// </summary>
        public string NumberPrefix { get; set; }

        public string OutputFolder { get; set; }

        /// <summary>
        /// The wanted quality, which picks the format.
        /// </summary>
        public string Quality { get; set; }

        /// <summary>
        /// The wanted file type, without its dot.
        /// </summary>
        public string FormatTag { get; set; }

        public string Status { get; set; }

        public int RetryCount { get; set; }

        public bool IsBusy { get; set; }

        public string FilePath { get; set; }

        /// <summary>
        /// The chosen format as the site lists it.
        /// </summary>
        public string Format { get; set; }

        public string DownloadUrl { get; set; }

        public long TotalSize { get; set; }

        public int Progress { get; set; }

        /// <summary>
        /// The download speed of the last report.
        /// </summary>
        public int Speed { get; set; }
    }
}
