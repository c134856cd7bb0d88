/*
 * Each holder wraps exactly one framework call, property read or property write in a static
 * method. Callers reach strings, queue items, settings, formats, tasks, web requests, files and
 * the clock through them. No holder keeps state or adds a check of its own: each passes its
 * arguments straight on and returns what the wrapped member returns. So the handling of null and
 * failure is that member's own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

// The calls that VideoDownloader.cs makes through holders, each a static class with the methods
// it calls, grouped by what they work on.
namespace App
{
    // Text.
    static internal class TextJoiner
    {
        /// <summary>
        /// String.Concat treats a null argument as an empty string, so Call(null, "a") gives "a"
        /// rather than throwing.
        /// </summary>
        static internal String Call(String first, String second) { return String.Concat(first, second); }

        static internal String Call(String first, String second, String third) { return String.Concat(first, second, third); }

        static internal String Call(String first, String second, String third, String fourth) { return String.Concat(first, second, third, fourth); }
    }

    static internal class EmptyCheck
    {
        /// <summary>
        /// True for both null and "", so a caller cannot tell the two apart from this result.
        /// </summary>
        static internal Boolean Call(String text) { return String.IsNullOrEmpty(text); }
    }

    static internal class TextMatcher
    {
        /// <summary>
        /// This is an instance call, so it throws NullReferenceException when text is null, unlike
        /// EqualityCheck. The comparison is ordinal and case-sensitive.
        /// </summary>
        static internal Boolean Invoke(String text, String other) { return text.Equals(other); }
    }

    static internal class EqualityCheck
    {
        /// <summary>
        /// The static String.Equals takes null on either side: two nulls compare equal, and null
        /// against any text compares unequal.
        /// </summary>
        static internal Boolean Call(String text, String other) { return String.Equals(text, other); }
    }

    static internal class ContainsCheck
    {
        /// <summary>
        /// Throws when text or part is null. An empty part always gives true.
        /// </summary>
        static internal Boolean Invoke(String text, String part) { return text.Contains(part); }
    }

    static internal class SubstringCutter
    {
        /// <summary>
        /// Throws ArgumentOutOfRangeException when start plus length runs past the end. For example
        /// ("video", 2, 3) gives "deo".
        /// </summary>
        static internal String Invoke(String text, Int32 start, Int32 length) { return text.Substring(start, length); }
    }

    static internal class TextLengthAccessor
    {
        static internal Int32 Invoke(String text) { return text.Length; }
    }

    static internal class LastIndexFinder
    {
        /// <summary>
        /// Returns -1 when the character is absent. For example ("a.b.mp4", '.') gives 3, the last
        /// dot, so the text after it starts at 4.
        /// </summary>
        static internal Int32 Invoke(String text, Char character) { return text.LastIndexOf(character); }
    }

    static internal class NumberParser
    {
        /// <summary>
        /// Parses with the current culture. It throws FormatException on non-numeric text,
        /// OverflowException outside the Int32 range and ArgumentNullException on null.
        /// </summary>
        static internal Int32 Call(String text) { return Int32.Parse(text); }
    }

    static internal class AbsoluteValue
    {
        /// <summary>
        /// Math.Abs(Int32.MinValue) throws OverflowException, since +2147483648 does not fit in an
        /// Int32. Every other value gives its magnitude.
        /// </summary>
        static internal Int32 Call(Int32 value) { return Math.Abs(value); }
    }

    // Queue item and settings.
    static internal class VideoIdAccessor
    {
        /// <summary>
        /// This and the other queue-item holders throw NullReferenceException when the item is
        /// null.
        /// </summary>
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.VideoId; }
    }

    static internal class OutputFolderAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.OutputFolder; }
    }

    static internal class TitleAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.Title; }
    }

    static internal class SourceInfoSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String title) { item.Title = title; }
    }

    static internal class NumberPrefixAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.NumberPrefix; }
    }

    static internal class QualityAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.Quality; }
    }

    static internal class FormatTagAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.FormatTag; }
    }

    static internal class FilePathAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.FilePath; }
    }

    static internal class FilePathSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String path) { item.FilePath = path; }
    }

    static internal class StatusAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.Status; }
    }

    static internal class StatusSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String status) { item.Status = status; }
    }

    static internal class RetryCountAccessor
    {
        static internal Int32 Invoke(YouViewer.VideoInfoViewModel item) { return item.RetryCount; }
    }

    static internal class RetryCountSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Int32 count) { item.RetryCount = count; }
    }

    static internal class BusyFlagSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Boolean busy) { item.IsBusy = busy; }
    }

    static internal class DownloadUrlAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.DownloadUrl; }
    }

    static internal class DownloadUrlSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String url) { item.DownloadUrl = url; }
    }

    static internal class FormatValueSetter
    {
        /// <summary>
        /// Writes Format, the format as the site lists it. This is a different property from the
        /// wanted type that FormatTagAccessor reads.
        /// </summary>
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String value) { item.Format = value; }
    }

    static internal class TotalSizeAccessor
    {
        static internal Int64 Invoke(YouViewer.VideoInfoViewModel item) { return item.TotalSize; }
    }

    static internal class TotalSizeSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Int64 size) { item.TotalSize = size; }
    }

    static internal class ProgressSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Int32 progress) { item.Progress = progress; }
    }

    static internal class SpeedSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Int32 speed) { item.Speed = speed; }
    }

    static internal class ConfigLoader
    {
        /// <summary>
        /// The first call reads config.xml. Every later call returns that same object, so all
        /// callers share one queue and one set of settings.
        /// </summary>
        static internal AppConfig Call() { return AppConfig.Load(); }
    }

    static internal class NumberFileNamesAccessor
    {
        static internal Boolean Invoke(AppConfig config) { return config.NumberFileNames; }
    }

    static internal class QueueAccessor
    {
        /// <summary>
        /// Returns the live List rather than a copy. Adding to or removing from it while a caller
        /// enumerates makes that enumerator throw InvalidOperationException.
        /// </summary>
        static internal IEnumerable<YouViewer.VideoInfoViewModel> Invoke(AppConfig config) { return config.Queue; }
    }

    // Stream format.
    static internal class FormatCodeAccessor
    {
        static internal Int32 Invoke(StreamFormat format) { return format.FormatCode; }
    }

    static internal class ResolutionAccessor
    {
        static internal Int32 Invoke(StreamFormat format) { return format.Resolution; }
    }

    static internal class Is3DAccessor
    {
        static internal Boolean Invoke(StreamFormat format) { return format.Is3D; }
    }

    static internal class AdaptiveTypeAccessor
    {
        static internal AdaptiveType Invoke(StreamFormat format) { return format.AdaptiveType; }
    }

    static internal class FormatTitleAccessor
    {
        static internal String Invoke(StreamFormat format) { return format.Title; }
    }

    static internal class FormatValueAccessor
    {
        static internal String Invoke(StreamFormat format) { return format.Format; }
    }

    static internal class FormatFlagAccessor
    {
        /// <summary>
        /// StreamExtractor sets RequiresDecryption to true exactly when the listed signature is
        /// non-empty.
        /// </summary>
        static internal Boolean Invoke(StreamFormat format) { return format.RequiresDecryption; }
    }

    static internal class SignatureAccessor
    {
        static internal String Invoke(StreamFormat format) { return format.Signature; }
    }

    static internal class FormatUrlAccessor
    {
        static internal String Invoke(StreamFormat format) { return format.DownloadUrl; }
    }

    // System.
    static internal class DelayStarter
    {
        /// <summary>
        /// The task completes after the given time. -1 waits forever, and any lower value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        static internal Task Call(Int32 milliseconds) { return Task.Delay(milliseconds); }
    }

    static internal class TokenAccessor
    {
        static internal CancellationToken Invoke(CancellationTokenSource source) { return source.Token; }
    }

    static internal class CancellationCheck
    {
        /// <summary>
        /// The token is passed by ref, so the struct is not copied. The result is only a snapshot:
        /// cancellation can arrive right after the check.
        /// </summary>
        static internal Boolean Call(ref CancellationToken token) { return token.IsCancellationRequested; }
    }

    static internal class RequestFactory
    {
        /// <summary>
        /// Gives an HttpWebRequest for http and https URLs; RangeSetter needs that type. It throws
        /// UriFormatException for a malformed URL and NotSupportedException for an unknown scheme.
        /// </summary>
        static internal WebRequest Call(String url) { return WebRequest.Create(url); }
    }

    static internal class RangeSetter
    {
        /// <summary>
        /// Asks for the bytes from the given offset to the end, which lets a partial file be
        /// continued. For example, 1048576 asks for everything after the first MiB, and a negative
        /// value asks for the last that many bytes.
        /// </summary>
        static internal void Invoke(HttpWebRequest request, Int64 from) { request.AddRange(from); }
    }

    static internal class ResponseGetter
    {
        /// <summary>
        /// Throws WebException for error statuses such as 404 or 416, not only when the network
        /// fails.
        /// </summary>
        static internal WebResponse Invoke(WebRequest request) { return request.GetResponse(); }
    }

    static internal class ResponseStreamGetter
    {
        static internal Stream Invoke(WebResponse response) { return response.GetResponseStream(); }
    }

    static internal class ContentLengthAccessor
    {
        /// <summary>
        /// The result is -1 when the server sends no length. For a ranged request it is the length
        /// of the remaining part, not the whole file.
        /// </summary>
        static internal Int64 Invoke(WebResponse response) { return response.ContentLength; }
    }

    static internal class FileCheck
    {
        /// <summary>
        /// Returns false rather than throwing for a null, empty or invalid path, or one the caller
        /// may not read.
        /// </summary>
        static internal Boolean Call(String path) { return File.Exists(path); }
    }

    static internal class FileInfoFactory
    {
        static internal FileInfo Call(String path) { return new FileInfo(path); }
    }

    static internal class FileLengthAccessor
    {
        /// <summary>
        /// Throws FileNotFoundException when the file is missing. The length is cached from the
        /// first read, not refreshed on later reads.
        /// </summary>
        static internal Int64 Invoke(FileInfo file) { return file.Length; }
    }

    static internal class FileStreamFactory
    {
        /// <summary>
        /// The mode decides whether an existing file is kept, truncated or appended to.
        /// FileMode.Append works only with write access.
        /// </summary>
        static internal FileStream Call(String path, FileMode mode, FileAccess access) { return new FileStream(path, mode, access); }
    }

    static internal class StreamSeeker
    {
        /// <summary>
        /// Returns the new position. For example, (stream, 0, SeekOrigin.End) gives the file's
        /// length, the point where appended bytes go.
        /// </summary>
        static internal Int64 Invoke(Stream stream, Int64 offset, SeekOrigin origin) { return stream.Seek(offset, origin); }
    }

    static internal class ChunkReader
    {
        /// <summary>
        /// Returns how many bytes were actually read, which can be fewer than count. 0 means the
        /// end of the stream, so a copy must loop until it gets 0.
        /// </summary>
        static internal Int32 Invoke(Stream stream, Byte[] buffer, Int32 offset, Int32 count) { return stream.Read(buffer, offset, count); }
    }

    static internal class ChunkWriter
    {
        static internal void Invoke(Stream stream, Byte[] buffer, Int32 offset, Int32 count) { stream.Write(buffer, offset, count); }
    }

    static internal class ClockReader
    {
        /// <summary>
        /// This is local time, so a difference between two readings can jump when the clock or
        /// daylight saving changes.
        /// </summary>
        static internal DateTime Call() { return DateTime.Now; }
    }

    static internal class TimeDifference
    {
        /// <summary>
        /// Swapping the arguments gives a negative span.
        /// </summary>
        static internal TimeSpan Call(DateTime later, DateTime earlier) { return later - earlier; }
    }

    static internal class ElapsedSeconds
    {
        /// <summary>
        /// The result is fractional: 1500 ms gives 1.5. It is zero when both clock readings are
        /// equal.
        /// </summary>
        static internal Double Call(ref TimeSpan span) { return span.TotalSeconds; }
    }

    static internal class FileDeleter
    {
        /// <summary>
        /// Does nothing when the file is missing. It throws IOException when the file is open
        /// elsewhere and DirectoryNotFoundException when its folder is missing.
        /// </summary>
        static internal void Call(String path) { File.Delete(path); }
    }
}
