using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace App
{
	/// <summary>
	/// A System.Windows.Data.IMultiValueConverter that converts two double values to a Rect,
	/// so that the values are ordered by width followed by height.
	/// </summary>
	public sealed class RectangleConverter
		: IMultiValueConverter
	{
		/// <summary>
		/// Converts two double values to a Rect,
		/// so that the values are ordered by width followed by height.
		/// </summary>
		/// <param name="values">
		/// This implementation uses two values to calculate the resulting Rect.
		/// The first value is used as width and the second value is used
		/// as height of the resulting Rect.
		/// </param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>
		/// A new Rectangle with width and height taken from the input
		/// values and a position at 0,0.
		/// </returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Get Width and Height
			var width = (double)values[0];
			// Both values must be boxed doubles, with width first. Fewer than two values, or
			// values of another type, throw.
			var height = (double)values[1];

			// The rectangle always starts at 0,0. WPF's Rect rejects a negative width or height.
			return new Rect(0, 0, width, height);
		}

		/// <summary>
		/// One-way only: a Rect cannot be split back into its source values.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
