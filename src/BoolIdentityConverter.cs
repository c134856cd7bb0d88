using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace App
{
	/// <summary>
	/// Implements a type-safe inverse-boolean converter
	/// must be used as a converter and never as converter parameter
	/// </summary>
	[ValueConversion(typeof(bool), typeof(bool))]
	public sealed class BoolIdentityConverter
		: IValueConverter
	{
		/// <summary>
		/// Inverts a boolean value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only a bool target is accepted, so a binding to any other property type, such as
			// Visibility, throws instead of converting.
			if (targetType != typeof (bool))
			{
				throw new InvalidOperationException("The target must be a boolean");
			}

			// The value must be a boxed bool. A null or non-bool value throws when it is cast.
			return !(bool)value;
		}

		/// <summary>
		/// Converting back from a boolean is unsupported.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>Always raises NotSupportedException.  A converted value. If the method returns null, the valid null value is used.</returns>
		/// <exception cref="System.NotSupportedException">Thrown as it is not supported.</exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only, so bindings that write back through this converter fail.
			throw new NotSupportedException();
		}
	}
}
