// Stand-in for the video site's format extractor, outside code that cannot be had here. It does
// the work in a plain form: GetFormats fetches the page at the URL it is given and reads the
// formats that page lists, one a line as a URL-encoded query (itag, url, s, title, type, res, 3d,
// adaptive); Combine joins a format's URL with its signature. It holds no cipher for signatures.
// VideoDownloader.cs names no namespace for these types, so they stand in the global one.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Web;

public enum AdaptiveType
{
    None,
    Audio,
    Video
}

/// <summary>
/// One format of a video as the page lists it.
/// </summary>
public class StreamFormat
{
    public int FormatCode { get; set; }

    public int Resolution { get; set; }

    public bool Is3D { get; set; }

    public AdaptiveType AdaptiveType { get; set; }

    public string Title { get; set; }

    /// <summary>
    /// The listed type, such as "video/mp4".
    /// </summary>
    public string Format { get; set; }

    /// <summary>
    /// The file extension with its dot, taken from the type.
    /// </summary>
    public string Extension { get; set; }

    public string DownloadUrl { get; set; }

    public string Signature { get; set; }

    /// <summary>
    /// True when the URL works only with the signature joined to it.
    /// </summary>
    public bool RequiresDecryption { get; set; }
}

public static class StreamExtractor
{
    /// <summary>
    /// Fetches url and returns the formats it lists. Signatures are handed on as listed, for
    /// Combine, whatever decryptSignature says: the stand-in has no cipher to apply.
    /// </summary>
    public static IEnumerable<StreamFormat> GetFormats(string url, bool decryptSignature)
    {
        string page;
        using (WebClient client = new WebClient())
        {
            page = client.DownloadString(url);
        }
        List<StreamFormat> formats = new List<StreamFormat>();
        foreach (string line in page.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            NameValueCollection fields = HttpUtility.ParseQueryString(line);
            string type = fields["type"] ?? string.Empty;
            string subtype = type.Substring(type.IndexOf('/') + 1).Split(';')[0].Trim();
            formats.Add(new StreamFormat
            {
                FormatCode = int.Parse(fields["itag"]),
                Resolution = fields["res"] == null ? 0 : int.Parse(fields["res"]),
                Is3D = fields["3d"] == "1",
                AdaptiveType = fields["adaptive"] == null ? AdaptiveType.None : (AdaptiveType)Enum.Parse(typeof(AdaptiveType), fields["adaptive"], true),
                Title = fields["title"],
                Format = type,
                Extension = subtype.Length == 0 ? null : "." + subtype.Replace("x-", string.Empty),
                DownloadUrl = fields["url"],
                Signature = fields["s"],
                RequiresDecryption = !string.IsNullOrEmpty(fields["s"])
            });
        }
        return formats;
    }

    /// <summary>
    /// Joins the signature to the URL as its "signature" parameter.
    /// </summary>
    public static string Combine(string signature, string url)
    {
        return url + (url.Contains("?") ? "&" : "?") + "signature=" + Uri.EscapeDataString(signature);
    }
}
