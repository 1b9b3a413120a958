/*
 * Holds a text parameter and converts it to and from bytes with one encoding chosen once in the
 * static constructor. SetValue decodes at most Size bytes from the buffer and strips trailing NUL
 * padding, while ToBigEndianBytes encodes the current or a given string and gives null for null or
 * empty text.
 */
using System;
using System.Text;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
	public class AsciiParam : Param
	{
		public static Encoding AsciiEncoding;

		static AsciiParam()
		{
			AsciiEncoding = null;
			// Falls back from code page 28591 (ISO-8859-1) to 65001 (UTF-8) and finally to
			// Encoding.ASCII when a code page cannot be obtained.
			try
			{
				AsciiEncoding = Encoding.GetEncoding(28591);
			}
			catch
			{
				try
				{
					AsciiEncoding = Encoding.GetEncoding(65001);
				}
				catch
				{
					AsciiEncoding = Encoding.ASCII;
				}
			}
		}

		private string value = null;

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public AsciiParam(string name, string label, ushort size, StoreType storeage)
			: base(name, label, size, storeage)
		{
		}

		public override byte[] ToBigEndianBytes()
		{
			if (string.IsNullOrEmpty(value))
				return null;
			else
				return AsciiEncoding.GetBytes(value);
		}

		public override byte[] ToBigEndianBytes(object valObj)
		{
			// A non-string argument becomes null through as, so it also yields null.
			string val = valObj as string;

			if (string.IsNullOrEmpty(val))
				return null;
			else
				return AsciiEncoding.GetBytes(val);
		}

		public override int SetValue(byte[] bigEndianBytes, int startIndex)
		{
			if (bigEndianBytes == null || bigEndianBytes.Length == 0)
				return 0;

			if (startIndex >= bigEndianBytes.Length)
				return 0;

			// Returns -1 and leaves the value unchanged when Equals reports that the bytes at
			// startIndex match.
			if (Equals(bigEndianBytes, startIndex))
				return -1;

			// For example, with 10 bytes, startIndex 2 and Size 4, 8 bytes remain and the count is
			// capped to 4.
			int realLength = bigEndianBytes.Length - startIndex;
			if (realLength > Size)
				realLength = Size;

			this.value = AsciiEncoding.GetString(bigEndianBytes, startIndex, realLength).TrimEnd(new char[] { '\0' });
			return 1;
		}

		public override string ToString()
		{
			return value;
		}

		public override string ToString(string format)
		{
			return value;
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			return value;
		}
	}
}
