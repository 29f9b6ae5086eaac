using System;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// A static factory for creating Format Strings. This class is not expected to be
	/// instantiated by any consumers of SFP IVI.
	/// </summary>
	public static class FormatStringFactory
	{
		/// <summary>
		/// Create a Double format string to a certain number of digits after the decimal point.
		/// </summary>
		/// <param name="digitsAfterDecimal">the number of digits after the decimal value</param>
		/// <returns>Double format string</returns>
		public static string CreateDoubleFormatString(uint digitsAfterDecimal)
		{
			return CreateDoubleFormatString(digitsAfterDecimal, 0);
		}

		/// <summary>
		/// Create a Double format string to a certain number of digits after the decimal point.
		/// </summary>
		/// <param name="digits">number of digits</param>
		/// <param name="digitsBeforeDecimal">number of digits before the decimal</param>
		/// <returns>Double format string</returns>
		public static string CreateDoubleFormatString(uint digits, uint digitsBeforeDecimal)
		{
			uint digitsAfterDecimal;
			// Unsigned subtraction: if digitsBeforeDecimal is greater than digits, the result
			// wraps around to a very large value and the string constructor below throws.
			digitsAfterDecimal = digits - digitsBeforeDecimal;

			// With no fixed digits before the point, "#0" shows at least one digit. For example,
			// (3, 0) gives "#0.000" and (5, 2) gives "00.000".
			string beforeDecimal = "#0"; 
			if (digitsBeforeDecimal > 0)
			{ 
				beforeDecimal = new string('0', (int)digitsBeforeDecimal); 
			}
			
			string afterDecimal = new string('0', (int)digitsAfterDecimal); 
			return beforeDecimal + '.' + afterDecimal;
		}

		/// <summary>
		/// Create an Integer format string
		/// </summary>
		/// <returns>Integer format string</returns>
		public static string CreateIntegerFormatString()
		{
			// "D" formats whole numbers only, with no decimal places.
			return "D";
		}
	}
}
