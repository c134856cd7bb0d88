using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace App
{
	/// <summary>
	/// A System.Windows.Data.IValueConverter implementation to convert from
	/// byte counts as long integer to human readable file sizes
	/// </summary>
	[ValueConversion(typeof(long), typeof(string))]
	public sealed class ByteSizeConverter
		: IValueConverter
	{
		// Accepted suffixes are from "newer" binary prefixes
		// see https://en.wikipedia.org/wiki/Byte#Multiple-byte_units
		private static readonly string[] suffixes =
			{
				"filesize-suffix-b", "filesize-suffix-kb", "filesize-suffix-mb", "filesize-suffix-gb",
				"filesize-suffix-tb", "filesize-suffix-pb", "filesize-suffix-eb", "filesize-suffix-zb",
				"filesize-suffix-yb"
			};

		/// <summary>
		/// Unboxing needs a boxed long exactly, so a boxed int or a null value throws here.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ToHumanReadableFileSize((long)value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way converter: -1 is returned instead of parsing the text, and -1 is the value
			// this class displays as "filesize-nan".
			return -1;
		}

		/// <summary>
		/// Converts a byte count to a human readable form
		/// </summary>
		/// <param name="b">A byte count</param>
		/// <returns>A human readable string</returns>
		private static string ToHumanReadableFileSize(long b)
		{
			// Any negative other than -1 is shown as its magnitude wrapped in the
			// "filesize-negative" text, formatted by a recursive call.
			if (b < -1)
			{
				// ReSharper disable once SpecifyACultureInStringConversionExplicitly
				return "filesize-negative".Translate(ToHumanReadableFileSize(-b));
			}
			// -1 is kept as a marker for an unknown size, so it gets its own text instead of a
			// number.
			if (b == -1)
			{
				return "filesize-nan".Translate();
			}

			// The suffix is taken from the byte prefix, it is no longer optional
			// we always produce short byte counts
			// see https://en.wikipedia.org/wiki/Byte#Multiple-byte_units
			var log = b == 0 ? 0 : (int)Math.Log(b, 1024);
			// The base-1024 exponent picks the suffix and the divisor. For example, 1536 gives log
			// 1, and 1536 / 1024 = 1.5 with suffix "filesize-suffix-kb". Zero is special-cased
			// because the logarithm of 0 is undefined.
			var num = (decimal)b / (1L << (log * 10));

			// If we're out of bounds, bail out with an explanation
			if (log > suffixes.Length)
			{
				return "size-too-large-to-display-fmt".Translate(num, suffixes[log].Translate());
			}

			// ReSharper disable once SpecifyACultureInStringConversionExplicitly
			return "filesize-conversion-fmt".Translate(num, suffixes[log].Translate());
		}
	}
}
