/*
 * Works out, for the connected Oracle database, a function that returns how many bytes a string
 * will take: one for the database character set and one for the national character set. Each
 * getter runs its query against NLS_DATABASE_PARAMETERS on its first call, maps the returned set
 * name to a counter, and caches that counter in a field for later calls. UTF-8 and UTF-16 names
 * use the matching .NET encoding. Some Asian set names are parsed for a fixed width, and any other
 * name counts one byte per character.
 */
using System;
using System.Text;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema
{
	/// <summary>
	/// Class that allows you to check the validity of a supposed attribute value versus a specified
	/// ApplicationDataType.
	/// </summary>
	public class OracleAttributeValidator : DAL.Schema.Common.CommonAttributeValidator
	{
		#region Private Member Variables

		/// <summary>
		/// Each query reads one VALUE row holding the set name, which the getters then match as a
		/// string.
		/// </summary>
		private const string SelectDatabaseEncoding = "SELECT VALUE FROM NLS_DATABASE_PARAMETERS WHERE PARAMETER = 'NLS_CHARACTERSET'";
		private const string SelectUnicodeDatabaseEncoding = "SELECT VALUE FROM NLS_DATABASE_PARAMETERS WHERE PARAMETER = 'NLS_NCHAR_CHARACTERSET'";

		/// <summary>
		/// Null until the matching getter first runs; after that it holds the cached counter for
		/// the life of this instance.
		/// </summary>
		private ByteCountDelegate databaseByteCountDelegate;
		private ByteCountDelegate unicodeDatabaseByteCountDelegate;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an AttributeValidator which will use the passed connection to call DB methods.
		/// </summary>
		public OracleAttributeValidator([NotNull] Connection connection)
			: base(connection)
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Overridden.  Returns <code>38</code>.
		/// </summary>
		protected override int DefaultPrecision
		{
			get { return 38; }
		}

		/// <summary>
		/// Overridden.  Returns <code>0</code>
		/// </summary>
		protected override int DefaultScale
		{
			get { return 0; }
		}
		#endregion

		#region Methods

		[NotNull]
		protected override ByteCountDelegate GetDatabaseByteCountDelegate()
		{
			// The query runs only while the field is still null, so a connection's encoding is
			// read once per validator.
			if (databaseByteCountDelegate == null)
			{
				using (Command command = new Command(SelectDatabaseEncoding, Connection))
				{
					object result = command.ExecuteScalar();
					// Convert.ToString turns a null result into an empty string. That string
					// reaches the default branch, fails parsing and ends with the
					// one-byte-per-character counter.
					switch (Convert.ToString(result).ToUpperInvariant())
					{
						case "AL32UTF8":
							databaseByteCountDelegate = Encoding.UTF8.GetByteCount;
							break;

						case "UTFE":
							databaseByteCountDelegate = Encoding.UTF8.GetByteCount;
							break;

						case "UTF8":
							databaseByteCountDelegate = Encoding.UTF8.GetByteCount;
							break;

						default:
							// The helper assigns the field only when it returns true, so the
							// fallback below covers every failed parse.
							if (!TryParseEncodingString(Convert.ToString(result).ToUpperInvariant(), ref databaseByteCountDelegate))
							{
								databaseByteCountDelegate = static (string x) => x.Length;
							}
							break;
					}
				}
			}

			return databaseByteCountDelegate;
		}

		[NotNull]
		protected override ByteCountDelegate GetNationalDatabaseByteCountDelegate()
		{
			if (unicodeDatabaseByteCountDelegate == null)
			{
				using (Command command = new Command(SelectUnicodeDatabaseEncoding, Connection))
				{
					object result = command.ExecuteScalar();
					// Unlike the database set name, this name is matched exactly as returned,
					// without upper-casing.
					switch (Convert.ToString(result))
					{
						case "UTF8":
							unicodeDatabaseByteCountDelegate = Encoding.UTF8.GetByteCount;
							break;

						case "AL16UTF16":
							unicodeDatabaseByteCountDelegate = Encoding.Unicode.GetByteCount;
							break;

						default:
							unicodeDatabaseByteCountDelegate = static (string x) => x.Length;
							break;
					}
				}
			}

			return unicodeDatabaseByteCountDelegate;
		}

		/// <summary>
		/// Attempts to parse out the encoding format of the database character set.  Returns <code>false</code> if it is unable to do so.
		/// </summary>
		private static bool TryParseEncodingString([NotNull] string encodingString, [CanBeNullAttribute] ref ByteCountDelegate byteCountDelegate)
		{
			if (string.IsNullOrEmpty(encodingString))
			{
				return false;
			}

			int bits = 0;
			// The two digits after the three-letter prefix give the width in bits; for example, a
			// name starting "ZHT32" yields 32 and a counter of 4 bytes per character.
			if (encodingString.StartsWith("ZHT", StringComparison.Ordinal) || encodingString.StartsWith("ZHS", StringComparison.Ordinal))
			{
				// If the digits don't parse, bits stays 0 and the switch reports failure.
				int.TryParse(encodingString.Substring(3, 2), out bits);
			}
			else if (encodingString.StartsWith("JA16EUC", StringComparison.Ordinal))
			{
				// This is checked before the generic "JA" branch, which would otherwise read the
				// digits 16 and choose 2 bytes per character instead of 3.
				bits = 24; // special case
			}
			else if (encodingString.StartsWith("JA", StringComparison.Ordinal) || encodingString.StartsWith("KO", StringComparison.Ordinal))
			{
				int.TryParse(encodingString.Substring(2, 2), out bits);
			}

			// Only 16, 24 and 32 bits are accepted; any other width returns false and leaves the
			// ref argument untouched.
			switch (bits)
			{
				case 16:
					byteCountDelegate = static (string x) => 2 * x.Length;
					break;

				case 24:
					byteCountDelegate = static (string x) => 3 * x.Length;
					break;

				case 32:
					byteCountDelegate = static (string x) => 4 * x.Length;
					break;

				default:
					return false;
			}
			return true;
		}
		#endregion
	}
}
