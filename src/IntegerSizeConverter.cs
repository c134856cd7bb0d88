using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace App
{
	/// <summary>
	/// A System.Windows.Data.IValueConverter implementation to convert from
	/// an integer quality value to a translated display string
	/// </summary>
	[ValueConversion(typeof(int), typeof(string))]
	public sealed class IntegerSizeConverter
		: IValueConverter
	{
		/// <summary>
		/// The value must be a boxed int. The number is passed to Translate along with the format
		/// key, so the label depends on that key's translation.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
// ReSharper disable once SpecifyACultureInStringConversionExplicitly
			return ((int)value).Translate("quality-combo-best-{0}p");
		}

		/// <summary>
		/// Writing back is not supported. -1 is returned whatever the text holds.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return -1;
		}
	}
}
