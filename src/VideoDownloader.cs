/*
 * Runs a polling loop that takes one queued item at a time, resolves a stream address for it and
 * writes the response body to a file, resuming from an existing file's length. DownloadAsync scans
 * the static config's queue under a static lock, marks the chosen item and stores it in
 * currentItem. It then calls ResolveStreamAsync, which uses the item's quality and format settings
 * to build a file name, filter the formats, choose one by resolution and store its address on the
 * item. Status strings written on the item decide whether a later scan picks it again. The static
 * predicates and keys feed LINQ Where, OrderBy and Aggregate, and NearestSelector carries the
 * requested and chosen resolutions between Aggregate and FirstOrDefault.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace App {
    sealed class VideoDownloader
    {
        /// <summary>
        /// The item being worked on. It is set inside the lock in DownloadAsync, then read and
        /// written outside it by ResolveStreamAsync, MatchesItemFormat and the transfer code, so
        /// one instance handles one item at a time.
        /// </summary>
        YouViewer.VideoInfoViewModel currentItem;

        /// <summary>
        /// Loaded once when the type initializes. Every pass of DownloadAsync scans this same
        /// object's queue.
        /// </summary>
        private static AppConfig config = AppConfig.Load();

        /// <summary>
        /// Static, so every instance's scan uses the same lock object. The picked item's status and
        /// busy flag are changed before the lock is released, so the next scan under the lock sees
        /// the new status.
        /// </summary>
        static readonly Object queueLock = LockFactory.Create();

        /// <summary>
        /// Fills in the item's source info, its file path (only when it has none), its format value
        /// and its download address. Exceptions are not caught here. First throws when no format
        /// passes IsSourceFormat, and Aggregate or Last throw on an empty candidate set. All of
        /// these reach the catch in DownloadAsync, which gives the item the retry status.
        /// </summary>
        private async Task ResolveStreamAsync()
        {
            // The page address joins AppConstants.youtubeUrl with the item's video id. formats is
            // only an IEnumerable, and each First, Where and OrderBy below enumerates it again.
            IEnumerable<StreamFormat> formats = StreamExtractor.GetFormats(TextJoiner.Call(AppConstants.youtubeUrl, VideoIdAccessor.Invoke(currentItem)), ConstantTable.GetInt(4964) != 0);
            StreamFormat source = formats.First(IsSourceFormat);
            SourceInfoSetter.Invoke(currentItem, FormatTitleAccessor.Invoke(source));
            // Stays null until a chain below assigns it, so each chain's first IsEmpty test sees
            // this null.
            IEnumerable<StreamFormat> candidates = null;
            String fileName = TextJoiner.Call(OutputFolderAccessor.Invoke(currentItem), StringTable.Get(5409));
            // A number prefix is used only when the item has one and the setting is on. That
            // setting is read from the object ConfigLoader.Call() returns, not from the static
            // config field. Otherwise only the cleaned title is appended.
            if (EmptyCheck.Call(NumberPrefixAccessor.Invoke(currentItem)) || !NumberFileNamesAccessor.Invoke(ConfigLoader.Call())) {
                fileName = TextJoiner.Call(fileName, Utility.CleanFileName(TitleAccessor.Invoke(currentItem)));
            } else {
                fileName = TextJoiner.Call(fileName, NumberPrefixAccessor.Invoke(currentItem), StringTable.Get(38057), Utility.CleanFileName(TitleAccessor.Invoke(currentItem)));
            }
            // The preset path, taken when the quality text contains StringTable.Get(4412). Any
            // other quality falls to the item-format path, whose extension comes from the item's
            // format tag.
            if (ContainsCheck.Invoke(QualityAccessor.Invoke(currentItem), StringTable.Get(4412))) {
                String quality = QualityAccessor.Invoke(currentItem);
                if (quality != null) {
                    // Each chain tries its predicates in a fixed priority order and keeps the
                    // first non-empty result. For example, if MatchesFormat01 matches nothing and
                    // MatchesFormat02 matches two formats, candidates holds those two and
                    // MatchesFormat03 to MatchesFormat08 are never tried.
                    if (EqualityCheck.Call(quality, StringTable.Get(38062))) {
                        if (Utility.IsEmpty(candidates)) {
                            // Where is deferred, so these predicates run each time candidates is
                            // enumerated: once inside IsEmpty and again in OrderBy and Aggregate
                            // below.
                            candidates = formats.Where(MatchesFormat01);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat02);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat03);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat04);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat05);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat06);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat07);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat08);
                        }
                    } else if (EqualityCheck.Call(quality, StringTable.Get(38075))) {
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat09);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat10);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat11);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat12);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat13);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat14);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat15);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat16);
                        }
                    } else if (EqualityCheck.Call(quality, StringTable.Get(38088))) {
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat17);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat18);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat19);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat20);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat21);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat22);
                        }
                    } else if (EqualityCheck.Call(quality, StringTable.Get(38101)) || EqualityCheck.Call(quality, StringTable.Get(4412))) {
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat23);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat24);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat25);
                        }
                        if (Utility.IsEmpty(candidates)) {
                            candidates = formats.Where(MatchesFormat26);
                        }
                    }
                }
                // Reached when no predicate in the chain matched, or when the quality equals none
                // of the four preset texts. The name gets StringTable.Get(4006), and
                // IsFallbackFormat keeps formats whose Extension matches that same text, so the
                // name's ending and the filter agree.
                if (Utility.IsEmpty(candidates)) {
                    fileName = TextJoiner.Call(fileName, StringTable.Get(4006));
                    candidates = formats.Where(IsFallbackFormat);
                } else {
                    // The format with the lowest QualityKey only supplies the extension for the
                    // file name; the fallback above has already added its own. The stream that is
                    // actually downloaded is chosen further down.
                    StreamFormat first = candidates.OrderBy(QualityKey).First();
                    fileName = TextJoiner.Call(fileName, first.Extension);
                }
            } else {
                // The name's ending is StringTable.Get(4015) joined with the item's format tag.
                // MatchesItemFormat compares Extension with exactly that joined text.
                fileName = TextJoiner.Call(fileName, StringTable.Get(4015), FormatTagAccessor.Invoke(currentItem));
                candidates = formats.Where(MatchesItemFormat);
            }
            // A path that is already set is kept. A retried item therefore writes to the same file
            // again, and DownloadAsync can resume from that file's length.
            if (EmptyCheck.Call(FilePathAccessor.Invoke(currentItem))) {
                FilePathSetter.Invoke(currentItem, Utility.BuildFilePath(fileName));
            }
            StreamFormat selected = null;
            // Highest resolution: OrderBy sorts in ascending order and Last takes the top. OrderBy
            // is stable, so among equal resolutions the last one in candidates order is chosen.
            if (TextMatcher.Invoke(QualityAccessor.Invoke(currentItem), StringTable.Get(4151))) {
                selected = candidates.OrderBy(BestQualityKey).Last();
            } else {
                // Nearest to a requested resolution. origin is the request and target receives the
                // resolution closest to it.
                NearestSelector selector = new NearestSelector();
                IEnumerable<Int32> qualities = candidates.OrderBy(QualityOrderKey).Select(QualityValueKey);
                String requested = QualityAccessor.Invoke(currentItem);
                // This ConstantTable value stays as origin only when the quality text contains the
                // preset marker. Otherwise it is replaced by a number parsed from the quality
                // text.
                selector.origin = ConstantTable.GetInt(4968);
                if (!ContainsCheck.Invoke(requested, StringTable.Get(4412))) {
                    // The number is cut from the quality text, starting at offset
                    // ConstantTable.GetInt(4972), with a length of the text's length minus
                    // ConstantTable.GetInt(4976).
                    selector.origin = NumberParser.Call(SubstringCutter.Invoke(requested, ConstantTable.GetInt(4972), TextLengthAccessor.Invoke(requested) - ConstantTable.GetInt(4976)));
                }
                // Aggregate with no seed starts from the first value and folds the rest through
                // PickCloser, so one value returns itself. For an empty sequence it throws
                // InvalidOperationException.
                selector.target = qualities.Aggregate(selector.PickCloser);
                // Takes the first format, in candidates order, whose resolution equals target.
                // Several formats can share a resolution, and the earliest of them wins.
                selected = candidates.FirstOrDefault(selector.IsTarget);
            }
            // selected is not checked for null before these accessors are called.
            FormatValueSetter.Invoke(currentItem, FormatValueAccessor.Invoke(selected));
            // When FormatFlagAccessor is true, the stored address comes from
            // StreamExtractor.Combine of the signature and the format URL. Otherwise the format
            // URL is stored as it is.
            if (FormatFlagAccessor.Invoke(selected)) {
                DownloadUrlSetter.Invoke(currentItem, StreamExtractor.Combine(SignatureAccessor.Invoke(selected), FormatUrlAccessor.Invoke(selected)));
            } else {
                DownloadUrlSetter.Invoke(currentItem, FormatUrlAccessor.Invoke(selected));
            }
        }

        /// <summary>
        /// Each pass waits, scans the queue for one eligible item, then resolves and downloads it
        /// outside the lock. The method ends when the cancellation check after a pass succeeds, or
        /// returns early when cancellation stops a transfer. Failures in resolving or transferring
        /// set the item's status to StringTable.Get(38112), which later scans accept until the
        /// retry limit is reached.
        /// </summary>
        internal async Task DownloadAsync()
        {
            while (true) {
                // The delay comes before the scan, so even the first pass waits.
                await DelayStarter.Call(Utility.GetScanDelay());
                // The default when no item is picked, so the download part of the pass is skipped.
                // Set again when an item is chosen.
                Boolean itemPicked = ConstantTable.GetInt(5004) != 0;
                // The lock covers only the scan and the marking. C# does not allow await inside a
                // lock, and the transfer below runs without it.
                lock (queueLock) {
                    // The token is read again from DownloadCancellation.Source at every check, so
                    // a source that is cancelled or replaced between checks is seen at the next
                    // one.
                    CancellationToken queueToken = TokenAccessor.Invoke(DownloadCancellation.Source);
                    if (!CancellationCheck.Call(ref queueToken)) {
                        // Rules for picking an item: status 7585 or 37800 is always eligible,
                        // status 38112 only while RetryCount is below GLOBAL_RETRY_LIMIT, and any
                        // other status is skipped. The first eligible item in queue order is
                        // taken. For example, with a limit of 3, a 38112 item with count 3 is
                        // skipped and one with count 2 is taken.
                        foreach (YouViewer.VideoInfoViewModel item in QueueAccessor.Invoke(config)) {
                            if (!TextMatcher.Invoke(StatusAccessor.Invoke(item), StringTable.Get(7585))) {
                                if (!TextMatcher.Invoke(StatusAccessor.Invoke(item), StringTable.Get(37800))) {
                                    if (!TextMatcher.Invoke(StatusAccessor.Invoke(item), StringTable.Get(38112)) || RetryCountAccessor.Invoke(item) >= AppConstants.GLOBAL_RETRY_LIMIT) {
                                        continue;
                                    }
                                }
                            }
                            currentItem = item;
                            // Only the retry status adds to the count, so items on their first or
                            // resumed attempt do not use up retries.
                            if (TextMatcher.Invoke(StatusAccessor.Invoke(item), StringTable.Get(38112))) {
                                RetryCountSetter.Invoke(item, RetryCountAccessor.Invoke(item) + ConstantTable.GetInt(5012));
                            }
                            BusyFlagSetter.Invoke(currentItem, ConstantTable.GetInt(5016) != 0);
                            StatusSetter.Invoke(currentItem, StringTable.Get(2207));
                            itemPicked = ConstantTable.GetInt(5020) != 0;
                            break;
                        }
                    }
                }
                // Cancellation is checked again, because it can be requested while the scan holds
                // the lock.
                if (itemPicked) {
                    CancellationToken startToken = TokenAccessor.Invoke(DownloadCancellation.Source);
                    if (!CancellationCheck.Call(ref startToken)) {
                        // Separates failure while resolving from failure while transferring. Both
                        // end in the retry status, but only after a successful resolve is the
                        // transfer attempted.
                        Boolean resolved = false;
                        try {
                            await ResolveStreamAsync();
                            resolved = true;
                        } catch (Exception) {
                            StatusSetter.Invoke(currentItem, StringTable.Get(38112));
                            BusyFlagSetter.Invoke(currentItem, ConstantTable.GetInt(5040) != 0);
                        }
                        if (resolved) {
                            // The transfer is skipped when the item already has the completed
                            // status set at the end of a full read, or the retry status.
                            if (!TextMatcher.Invoke(StatusAccessor.Invoke(currentItem), StringTable.Get(38125))) {
                                if (!TextMatcher.Invoke(StatusAccessor.Invoke(currentItem), StringTable.Get(38112))) {
                                    try {
                                        HttpWebRequest request = (HttpWebRequest)RequestFactory.Call(DownloadUrlAccessor.Invoke(currentItem));
                                        // Starts from ConstantTable.GetInt(5044). It becomes the
                                        // existing file's length when the file is present, and
                                        // that length is both the resume offset and the starting
                                        // byte count for progress.
                                        Int64 downloaded = ConstantTable.GetInt(5044);
                                        if (FileCheck.Call(FilePathAccessor.Invoke(currentItem))) {
                                            FileInfo existingFile = FileInfoFactory.Call(FilePathAccessor.Invoke(currentItem));
                                            downloaded = FileLengthAccessor.Invoke(existingFile);
                                            // The existing length goes to RangeSetter only when it
                                            // is above this threshold. The file stream below is
                                            // then moved to the same offset, so new bytes land
                                            // after the bytes already on disk.
                                            if (downloaded > ConstantTable.GetInt(5048)) {
                                                RangeSetter.Invoke(request, downloaded);
                                            }
                                        }
                                        // The three using blocks dispose the file, the response
                                        // stream and the response in reverse order. This also
                                        // happens on exceptions and on the early return after
                                        // cancellation.
                                        using (WebResponse response = ResponseGetter.Invoke(request)) {
                                            using (Stream responseStream = ResponseStreamGetter.Invoke(response)) {
                                                using (FileStream fileStream = FileStreamFactory.Call(FilePathAccessor.Invoke(currentItem), (FileMode)ConstantTable.GetInt(5052), (FileAccess)ConstantTable.GetInt(5056))) {
                                                    if (downloaded > ConstantTable.GetInt(5060)) {
                                                        StreamSeeker.Invoke(fileStream, downloaded, (SeekOrigin)ConstantTable.GetInt(5064));
                                                    }
                                                    Byte[] buffer = new Byte[ConstantTable.GetInt(5068)];
                                                    // TotalSize is taken from ContentLength only while
                                                    // it is not already set above the threshold. On a
                                                    // resumed request the total from the first attempt
                                                    // is kept, and progress stays a share of that total.
                                                    if (TotalSizeAccessor.Invoke(currentItem) <= ConstantTable.GetInt(5072)) {
                                                        TotalSizeSetter.Invoke(currentItem, ContentLengthAccessor.Invoke(response));
                                                    }
                                                    Int64 bytesSinceUpdate = ConstantTable.GetInt(5076);
                                                    DateTime lastUpdate = ClockReader.Call();
                                                    Int32 bytesRead;
                                                    CancellationToken readToken = TokenAccessor.Invoke(DownloadCancellation.Source);
                                                    // The loop stops on cancellation or when a read
                                                    // returns no more than ConstantTable.GetInt(5116)
                                                    // bytes. The token is read again at the end of each
                                                    // iteration, so cancellation is checked before every
                                                    // read.
                                                    while (!CancellationCheck.Call(ref readToken) && (bytesRead = ChunkReader.Invoke(responseStream, buffer, ConstantTable.GetInt(5112), buffer.Length)) > ConstantTable.GetInt(5116)) {
                                                        ChunkWriter.Invoke(fileStream, buffer, ConstantTable.GetInt(5080), bytesRead);
                                                        downloaded += bytesRead;
                                                        bytesSinceUpdate += bytesRead;
                                                        // Worked in double so that multiplying the byte
                                                        // count does not overflow Int64. The result is cast
                                                        // to Int32 after both ConstantTable factors are
                                                        // applied.
                                                        ProgressSetter.Invoke(currentItem, (Int32)(downloaded * ConstantTable.GetDouble(5084) / TotalSizeAccessor.Invoke(currentItem) * ConstantTable.GetDouble(5092)));
                                                        TimeSpan elapsed = TimeDifference.Call(ClockReader.Call(), lastUpdate);
                                                        Int32 seconds = (Int32)ElapsedSeconds.Call(ref elapsed);
                                                        // Speed is updated only when more than
                                                        // TIME_INTERVAL_QUEUE_MANAGER_SCAN seconds have
                                                        // passed. The counter and the clock then restart, so
                                                        // each speed value covers only its own window.
                                                        if (seconds > AppConstants.TIME_INTERVAL_QUEUE_MANAGER_SCAN) {
                                                            SpeedSetter.Invoke(currentItem, (Int32)(bytesSinceUpdate / ConstantTable.GetDouble(5100) / seconds));
                                                            bytesSinceUpdate = ConstantTable.GetInt(5108);
                                                            lastUpdate = ClockReader.Call();
                                                        }
                                                        readToken = TokenAccessor.Invoke(DownloadCancellation.Source);
                                                    }
                                                    // After cancellation the status is set back to 7585,
                                                    // which the scan accepts without a retry limit, so
                                                    // the partial file can be resumed later. The return
                                                    // ends DownloadAsync as a whole, not just this pass.
                                                    readToken = TokenAccessor.Invoke(DownloadCancellation.Source);
                                                    if (CancellationCheck.Call(ref readToken)) {
                                                        StatusSetter.Invoke(currentItem, StringTable.Get(7585));
                                                        BusyFlagSetter.Invoke(currentItem, ConstantTable.GetInt(5120) != 0);
                                                        return;
                                                    }
                                                    // Normal end of the read loop: the completed status,
                                                    // progress from ConstantTable.GetInt(5124) and the
                                                    // busy flag are written.
                                                    StatusSetter.Invoke(currentItem, StringTable.Get(38125));
                                                    ProgressSetter.Invoke(currentItem, ConstantTable.GetInt(5124));
                                                    BusyFlagSetter.Invoke(currentItem, ConstantTable.GetInt(5128) != 0);
                                                }
                                                // Runs after the FileStream's using block has closed
                                                // the file and before the response is disposed. It
                                                // applies only when both the format tag matches
                                                // StringTable.Get(4405) and the quality matches
                                                // StringTable.Get(4412).
                                                if (TextMatcher.Invoke(FormatTagAccessor.Invoke(currentItem), StringTable.Get(4405))) {
                                                    if (TextMatcher.Invoke(QualityAccessor.Invoke(currentItem), StringTable.Get(4412))) {
                                                        String sourcePath = FilePathAccessor.Invoke(currentItem);
                                                        // The target path is the source path cut at the last
                                                        // occurrence of the character from
                                                        // ConstantTable.GetInt(5136), with
                                                        // StringTable.Get(37397) added.
                                                        String targetPath = TextJoiner.Call(SubstringCutter.Invoke(sourcePath, ConstantTable.GetInt(5132), LastIndexFinder.Invoke(sourcePath, (Char)ConstantTable.GetInt(5136))), StringTable.Get(37397));
                                                        Utility.ConvertMedia(sourcePath, targetPath);
                                                        if (FileCheck.Call(sourcePath)) {
                                                            // An IOException while deleting the source is
                                                            // ignored, so the item keeps its completed status.
                                                            // Any other exception here reaches the outer catch,
                                                            // which replaces the completed status with the retry
                                                            // status.
                                                            try {
                                                                FileDeleter.Call(sourcePath);
                                                            }
                                                            catch (IOException) {
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception) {
                                        // Any failure from the request, the file or the conversion
                                        // gives the item the retry status. The next scan can pick
                                        // it again while its count is under the limit.
                                        StatusSetter.Invoke(currentItem, StringTable.Get(38112));
                                        BusyFlagSetter.Invoke(currentItem, ConstantTable.GetInt(5140) != 0);
                                    }
                                }
                            }
                        }
                    }
                }
                // Checked once at the end of every pass, whether or not an item was processed.
                CancellationToken loopToken = TokenAccessor.Invoke(DownloadCancellation.Source);
                if (CancellationCheck.Call(ref loopToken)) {
                    break;
                }
            }
        }

        /// <summary>
        /// The title's EmptyCheck result, taken as 1 or 0, is compared with
        /// ConstantTable.GetInt(912).
        /// </summary>
        private static Boolean IsSourceFormat(StreamFormat b)
        {
            return (EmptyCheck.Call(FormatTitleAccessor.Invoke(b)) ? 1 : 0) == ConstantTable.GetInt(912);
        }

        /// <summary>
        /// MatchesFormat01 to MatchesFormat26 each compare the format code with ConstantTable
        /// values. Most compare with a single value.
        /// </summary>
        private static Boolean MatchesFormat01(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(916);
        }

        private static Boolean MatchesFormat02(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(920);
        }

        private static Boolean MatchesFormat03(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(924);
        }

        private static Boolean MatchesFormat04(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(928);
        }

        private static Boolean MatchesFormat05(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(932);
        }

        private static Boolean MatchesFormat06(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(936);
        }

        /// <summary>
        /// When the code differs from the first three values, the result is whether it equals the
        /// fourth. When it equals one of the first three, the result is ConstantTable.GetInt(956)
        /// != 0.
        /// </summary>
        private static Boolean MatchesFormat07(StreamFormat b)
        {
            if (FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(940)) {
                if (FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(944)) {
                    if (FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(948)) {
                        return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(952);
                    }
                }
            }
            return ConstantTable.GetInt(956) != 0;
        }

        private static Boolean MatchesFormat08(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(960);
        }

        private static Boolean MatchesFormat09(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(964);
        }

        private static Boolean MatchesFormat10(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(968);
        }

        private static Boolean MatchesFormat11(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(972);
        }

        private static Boolean MatchesFormat12(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(976);
        }

        private static Boolean MatchesFormat13(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(980);
        }

        private static Boolean MatchesFormat14(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(984);
        }

        /// <summary>
        /// Same shape as MatchesFormat07. A code equal to one of the first three values returns
        /// ConstantTable.GetInt(1004) != 0, and any other code must equal the fourth value.
        /// </summary>
        private static Boolean MatchesFormat15(StreamFormat b)
        {
            if (FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(988)) {
                if (FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(992) && FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(996)) {
                    return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1000);
                }
            }
            return ConstantTable.GetInt(1004) != 0;
        }

        private static Boolean MatchesFormat16(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1008);
        }

        private static Boolean MatchesFormat17(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1012);
        }

        private static Boolean MatchesFormat18(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1016);
        }

        private static Boolean MatchesFormat19(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1020);
        }

        private static Boolean MatchesFormat20(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1024);
        }

        /// <summary>
        /// Same shape again, with ConstantTable.GetInt(1044) deciding the result for the first
        /// three values.
        /// </summary>
        private static Boolean MatchesFormat21(StreamFormat b)
        {
            if (FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(1028)) {
                if (FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(1032) && FormatCodeAccessor.Invoke(b) != ConstantTable.GetInt(1036)) {
                    return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1040);
                }
            }
            return ConstantTable.GetInt(1044) != 0;
        }

        private static Boolean MatchesFormat22(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1048);
        }

        private static Boolean MatchesFormat23(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1052);
        }

        private static Boolean MatchesFormat24(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1056);
        }

        private static Boolean MatchesFormat25(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1060);
        }

        private static Boolean MatchesFormat26(StreamFormat b)
        {
            return FormatCodeAccessor.Invoke(b) == ConstantTable.GetInt(1064);
        }

        private static Boolean IsFallbackFormat(StreamFormat b)
        {
            // Extension must be non-null before the text comparison. 3D formats are left out.
            if (b.Extension != null) {
                if (TextMatcher.Invoke(b.Extension, StringTable.Get(4006)) && !Is3DAccessor.Invoke(b)) {
                    // AdaptiveTypeAccessor's result is cast to Int32 and compared with
                    // ConstantTable.GetInt(1068). Any format that fails the earlier tests returns
                    // ConstantTable.GetInt(1072) != 0 instead.
                    return (Int32)AdaptiveTypeAccessor.Invoke(b) == ConstantTable.GetInt(1068);
                }
            }
            return ConstantTable.GetInt(1072) != 0;
        }

        /// <summary>
        /// Orders candidates when only the extension for the file name is needed. It uses the same
        /// resolution value as the other three keys.
        /// </summary>
        private static Int32 QualityKey(StreamFormat b)
        {
            return ResolutionAccessor.Invoke(b);
        }

        /// <summary>
        /// An instance method because it reads currentItem. Where runs it late, so it sees whatever
        /// item is current when candidates is enumerated, which is the same item throughout one
        /// ResolveStreamAsync call.
        /// </summary>
        private Boolean MatchesItemFormat(StreamFormat b)
        {
            if (b.Extension != null) {
                if (TextMatcher.Invoke(b.Extension, TextJoiner.Call(StringTable.Get(4015), FormatTagAccessor.Invoke(currentItem))) && !Is3DAccessor.Invoke(b)) {
                    return (Int32)AdaptiveTypeAccessor.Invoke(b) == ConstantTable.GetInt(1076);
                }
            }
            return ConstantTable.GetInt(1080) != 0;
        }

        /// <summary>
        /// BestQualityKey, QualityOrderKey and QualityValueKey all return the resolution, so
        /// sorting, folding and matching use one value.
        /// </summary>
        private static Int32 BestQualityKey(StreamFormat b)
        {
            return ResolutionAccessor.Invoke(b);
        }

        private static Int32 QualityOrderKey(StreamFormat b)
        {
            return ResolutionAccessor.Invoke(b);
        }

        private static Int32 QualityValueKey(StreamFormat b)
        {
            return ResolutionAccessor.Invoke(b);
        }

        /// <summary>
        /// Holds the requested resolution (origin) for the Aggregate fold and the value it settles
        /// on (target) for the FirstOrDefault lookup that follows.
        /// </summary>
        sealed class NearestSelector
        {
            public Int32 origin;
            public Int32 target;

            /// <summary>
            /// Keeps the value whose difference from origin gives the smaller AbsoluteValue result.
            /// For example, if AbsoluteValue returns 240 for b and 360 for c, b is kept. If it
            /// returns 240 for both, c is kept.
            /// </summary>
            public Int32 PickCloser(Int32 b, Int32 c)
            {
                // The difference is passed to AbsoluteValue on both sides. On equal results c,
                // the later argument, wins.
                if (AbsoluteValue.Call(b - origin) >= AbsoluteValue.Call(c - origin)) {
                    return c;
                }
                return b;
            }

            /// <summary>
            /// Compares with target only, so every format of the chosen resolution matches and
            /// FirstOrDefault's order picks among them.
            /// </summary>
            public Boolean IsTarget(StreamFormat b)
            {
                return ResolutionAccessor.Invoke(b) == target;
            }
        }
    }
}
