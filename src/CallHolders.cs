using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

// The calls that VideoDownloader.cs makes through holders, each a static class with the one method
// it calls, grouped by what they work on.
namespace App
{
    // Text.
    static internal class StaticHolder122
    {
        static internal String Call(String b, String c) { return String.Concat(b, c); }
    }

    static internal class StaticHolder045
    {
        static internal String Call(String b, String c, String d) { return String.Concat(b, c, d); }
    }

    static internal class TextJoiner
    {
        static internal String Call(String b, String c, String d, String e) { return String.Concat(b, c, d, e); }
    }

    static internal class StaticHolder106
    {
        static internal Boolean Call(String b) { return String.IsNullOrEmpty(b); }
    }

    static internal class Sentinel87
    {
        static internal Boolean Call(String b) { return String.IsNullOrEmpty(b); }
    }

    static internal class TextMatcher
    {
        static internal Boolean Invoke(String b, String c) { return b.Equals(c); }
    }

    static internal class Sentinel34
    {
        static internal Boolean Call(String b, String c) { return String.Equals(b, c); }
    }

    static internal class Sentinel129
    {
        static internal Boolean Invoke(String b, String c) { return b.Contains(c); }
    }

    static internal class SassafrasTwoRegistry
    {
        static internal String Invoke(String b, Int32 start, Int32 length) { return b.Substring(start, length); }
    }

    static internal class Sentinel113
    {
        static internal Int32 Invoke(String b) { return b.Length; }
    }

    static internal class ProtectedSingletonHolder10
    {
        static internal Int32 Invoke(String b, Char c) { return b.LastIndexOf(c); }
    }

    static internal class NumberParser
    {
        static internal Int32 Call(String b) { return Int32.Parse(b); }
    }

    static internal class StaticHolder135
    {
        static internal Int32 Call(Int32 b) { return Math.Abs(b); }
    }

    // Queue item and settings.
    static internal class VideoIdAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.VideoId; }
    }

    static internal class OutputFolderAccessor
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.OutputFolder; }
    }

    static internal class JarrahRegistry
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.Title; }
    }

    static internal class SourceInfoSetter
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String title) { item.Title = title; }
    }

    static internal class ZinniaRegistry
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.NumberPrefix; }
    }

    static internal class GorseRegistry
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

    static internal class Sentinel94
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String path) { item.FilePath = path; }
    }

    static internal class SpruceRegistry
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.Status; }
    }

    static internal class StaticHolder083
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String status) { item.Status = status; }
    }

    static internal class StaticHolder033
    {
        static internal Int32 Invoke(YouViewer.VideoInfoViewModel item) { return item.RetryCount; }
    }

    static internal class PavilionRegistry
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Int32 count) { item.RetryCount = count; }
    }

    static internal class StaticHolder066
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Boolean busy) { item.IsBusy = busy; }
    }

    static internal class StaticHolder102
    {
        static internal String Invoke(YouViewer.VideoInfoViewModel item) { return item.DownloadUrl; }
    }

    static internal class StaticHolder004
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String url) { item.DownloadUrl = url; }
    }

    static internal class Sentinel38
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, String value) { item.Format = value; }
    }

    static internal class TotalSizeAccessor
    {
        static internal Int64 Invoke(YouViewer.VideoInfoViewModel item) { return item.TotalSize; }
    }

    static internal class StaticHolder109
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Int64 size) { item.TotalSize = size; }
    }

    static internal class MangroveRegistry
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Int32 progress) { item.Progress = progress; }
    }

    static internal class Sentinel97
    {
        static internal void Invoke(YouViewer.VideoInfoViewModel item, Int32 speed) { item.Speed = speed; }
    }

    static internal class WattleRegistry
    {
        static internal AppConfig Call() { return AppConfig.Load(); }
    }

    static internal class ProtectedSingletonHolder65
    {
        static internal Boolean Invoke(AppConfig config) { return config.NumberFileNames; }
    }

    static internal class QueueAccessor
    {
        static internal IEnumerable<YouViewer.VideoInfoViewModel> Invoke(AppConfig config) { return config.Queue; }
    }

    // Stream format.
    static internal class StaticHolder003
    {
        static internal Int32 Invoke(StreamFormat format) { return format.FormatCode; }
    }

    static internal class SingletonHolder33
    {
        static internal Int32 Invoke(StreamFormat format) { return format.Resolution; }
    }

    static internal class ProtectedSingletonHolder32
    {
        static internal Boolean Invoke(StreamFormat format) { return format.Is3D; }
    }

    static internal class StaticHolder103
    {
        static internal AdaptiveType Invoke(StreamFormat format) { return format.AdaptiveType; }
    }

    static internal class StaticHolder030
    {
        static internal String Invoke(StreamFormat format) { return format.Title; }
    }

    static internal class FormatValueAccessor
    {
        static internal String Invoke(StreamFormat format) { return format.Format; }
    }

    static internal class FormatFlagAccessor
    {
        static internal Boolean Invoke(StreamFormat format) { return format.RequiresDecryption; }
    }

    static internal class StaticHolder114
    {
        static internal String Invoke(StreamFormat format) { return format.Signature; }
    }

    static internal class StaticHolder129
    {
        static internal String Invoke(StreamFormat format) { return format.DownloadUrl; }
    }

    // System.
    static internal class Sentinel69
    {
        static internal Task Call(Int32 milliseconds) { return Task.Delay(milliseconds); }
    }

    static internal class IronwoodRegistry
    {
        static internal CancellationToken Invoke(CancellationTokenSource source) { return source.Token; }
    }

    static internal class CancellationCheck
    {
        static internal Boolean Call(ref CancellationToken token) { return token.IsCancellationRequested; }
    }

    static internal class InternalSingletonHolder25
    {
        static internal WebRequest Call(String url) { return WebRequest.Create(url); }
    }

    static internal class KioskRegistry
    {
        static internal void Invoke(HttpWebRequest request, Int64 from) { request.AddRange(from); }
    }

    static internal class MarbleRegistry
    {
        static internal WebResponse Invoke(WebRequest request) { return request.GetResponse(); }
    }

    static internal class BirchRegistry
    {
        static internal Stream Invoke(WebResponse response) { return response.GetResponseStream(); }
    }

    static internal class ContentLengthAccessor
    {
        static internal Int64 Invoke(WebResponse response) { return response.ContentLength; }
    }

    static internal class FileCheck
    {
        static internal Boolean Call(String path) { return File.Exists(path); }
    }

    static internal class OrangeRegistry
    {
        static internal FileInfo Call(String path) { return new FileInfo(path); }
    }

    static internal class FileLengthAccessor
    {
        static internal Int64 Invoke(FileInfo file) { return file.Length; }
    }

    static internal class GuavaRegistry
    {
        static internal FileStream Call(String path, FileMode mode, FileAccess access) { return new FileStream(path, mode, access); }
    }

    static internal class StaticHolder081
    {
        static internal Int64 Invoke(Stream stream, Int64 offset, SeekOrigin origin) { return stream.Seek(offset, origin); }
    }

    static internal class ChunkReader
    {
        static internal Int32 Invoke(Stream stream, Byte[] buffer, Int32 offset, Int32 count) { return stream.Read(buffer, offset, count); }
    }

    static internal class Sentinel62
    {
        static internal void Invoke(Stream stream, Byte[] buffer, Int32 offset, Int32 count) { stream.Write(buffer, offset, count); }
    }

    static internal class LotusRegistry
    {
        static internal DateTime Call() { return DateTime.Now; }
    }

    static internal class Sentinel132
    {
        static internal TimeSpan Call(DateTime b, DateTime c) { return b - c; }
    }

    static internal class ElapsedSeconds
    {
        static internal Double Call(ref TimeSpan span) { return span.TotalSeconds; }
    }

    static internal class StaticHolder042
    {
        static internal void Call(String path) { File.Delete(path); }
    }
}
