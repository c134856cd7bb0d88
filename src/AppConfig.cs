using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace App
{
    /// <summary>
    /// The settings and the download queue, kept as XML in a file under AppConstants.UserPath.
    /// </summary>
    public sealed class AppConfig
    {
        static internal readonly string FilePath = Path.Combine(AppConstants.UserPath, "config.xml");

        static readonly Lazy<AppConfig> loaded = new Lazy<AppConfig>(Read);

        public List<YouViewer.VideoInfoViewModel> Queue { get; set; } = new List<YouViewer.VideoInfoViewModel>();

        /// <summary>
        /// True when the item's number is put before each file name.
        /// </summary>
        public bool NumberFileNames { get; set; }

        /// <summary>
        /// The settings, read from the file at the first call and then shared; an empty queue when
        /// there is no file.
        /// </summary>
        static internal AppConfig Load()
        {
            return loaded.Value;
        }

        static AppConfig Read()
        {
            if (!File.Exists(FilePath))
            {
                return new AppConfig();
            }
            using (var stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
            {
                return (AppConfig)new XmlSerializer(typeof(AppConfig)).Deserialize(stream);
            }
        }
    }
}
