using System;
using System.Text;

namespace de.BrileTia.Core.Data {
	/// <summary>
	/// Funktionen für Excel
	/// </summary>
	public static class Excel {
		/// <summary>
		/// Spaltenbezeichnung in Excel aus einem nullbasierten Index
		/// </summary>
		/// <param name="index">Nullbasierter Index</param>
		/// <returns>Spaltenbezeichnung</returns>
		public static string ExcelColoumnFromArrayIndex(int index) {
			// Shifts to one-based. An index of -1 becomes 0 and is rejected below.
			return ExcelColoumnFromExcelIndex((uint)(index + 1));
		}

		/// <summary>
		/// Spaltenbezeichnung in Excel aus einem einsbasierten Index
		/// </summary>
		/// <param name="index">Einsbasierter Index</param>
		/// <returns>Spaltenbezeichnung</returns>
		public static string ExcelColoumnFromExcelIndex(uint index) {
			if (index == 0) {
				throw new ArgumentOutOfRangeException("index", "Value must start at 1");
			}

			StringBuilder res = new StringBuilder(16);
			while (index > 0) {
				// Bijective base 26: subtracting 1 before the modulo means 'Z' follows 'Y' with no
				// zero digit. For example, 28 gives residual 1 ('B'), then index 1 gives residual
				// 0 ('A'), producing "AB"; 26 gives "Z".
				uint residual = (index - 1) % 26;
				index = (index - residual) / 26;

				// 65 is 'A'. Digits come out least significant first, so each one is inserted at
				// the front.
				res.Insert(0, (char)(residual + 65));
			}

			return res.ToString();
		}

		public static int ExcelColoumnToArrayIndex(string str) {
			return (int)ExcelColoumnToExcelIndex(str) - 1;
		}

		public static uint ExcelColoumnToExcelIndex(string str) {
			uint sum = 0;

			for (int i = 0; i < str.Length; i++) {
				char ch = str[i];

				// Lowercase letters are accepted; invariant casing keeps the result independent of
				// the current culture.
				ch = Char.ToUpperInvariant(ch);

				if ('A' > ch || ch > 'Z') {
					throw new ArgumentException(string.Format("'{0}' at {1} is not a valid char!", ch, i));
				}

				uint value = ((uint)ch - 65) + 1;
				// Horner's scheme mirrors the encoder: "AB" gives 0*26+1 = 1, then 1*26+2 = 28. An
				// empty string returns 0, so the array index becomes -1.
				sum = sum * 26 + value;
			}

			return sum;
		}
	}
}
