/*
 * Holds a database version string and derives numeric version parts from it. The numbers come from
 * the first run of at least two dot-separated digit groups. ShortVersionString, VersionNumbers and
 * CompareVersionTo all re-parse the stored string through ExtractVersionNumbers on every call.
 * SupportsIndustryModels, the comparison and both derived properties are virtual, so subclasses
 * can change them.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.DAL.Common {
	public class CommonDatabaseVersion : IDatabaseVersion {

		private readonly string fullVersionString;

		public CommonDatabaseVersion(string fullVersionString) {
			if (string.IsNullOrEmpty(fullVersionString)) {
				throw new ArgumentNullException("fullVersionString");
			} else {
				this.fullVersionString = fullVersionString;
			}
		}

		public string FullVersionString {
			get {
				return fullVersionString;
			}
		}

		public virtual string ShortVersionString {
			get {
				// With no space, the whole string is returned unchanged. Otherwise the text before
				// the first space is the name. For example, "Db 12.1.0 x64" becomes "Db 12".
				int i = fullVersionString.IndexOf(' ');
				if (i < 0) {
					return fullVersionString;
				}

				string database = fullVersionString.Substring(0, i);
				int[] versionNrs = ExtractVersionNumbers(fullVersionString);
				if (versionNrs.Length > 0) {
					return String.Format(CultureInfo.InvariantCulture, "{0} {1}", database, versionNrs[0]);
				} else {
					return database;
				}
			}
		}


		public virtual int[] VersionNumbers {
			get { return ExtractVersionNumbers(fullVersionString); }
		}

		/// <summary>
		/// Only the common prefix is compared. With version [12,1,0], the call (12) returns 0,
		/// (12,2) returns -1 and (11,9,9,9) returns 1.
		/// </summary>
		public virtual int CompareVersionTo(params int[] versionNumbers) {
			if (versionNumbers == null) {
				throw new ArgumentNullException("versionNumbers");
			}

			int[] versionNrs = VersionNumbers;
			int length = Math.Min(versionNrs.Length, versionNumbers.Length);
			for (int i = 0; i < length; i++) {
				int r = versionNrs[i].CompareTo(versionNumbers[i]);
				if (r != 0) {
					return Math.Sign(r);
				}
			}
			return 0;
		}

		public virtual bool SupportsIndustryModels(out string errorMessage) {
			errorMessage = null;
			return true;
		}

		/// <summary>
		/// Scans for a digit, then reads digit groups joined by single dots. A lone number, such as
		/// the 7 in "Db 7 rev 12.1", is skipped and the scan resumes after it, so that example
		/// yields [12,1]. With no dotted group, the result is an empty array.
		/// </summary>
		protected int[] ExtractVersionNumbers(string fullVersion) {
			if (fullVersion == null) {
				throw new ArgumentNullException();
			} else {
				int len = fullVersion.Length;
				int i = 0;
				while (i < len) {
					if (Char.IsDigit(fullVersion[i++])) {
						List<string> strItems = new List<string>();
						while (true) {
							// read number
							int start = i - 1;
							while (i < len && Char.IsDigit(fullVersion[i])) i++;
							strItems.Add(fullVersion.Substring(start, i - start));
							// continue if next char is point and next->next char is digit
							if (i + 1 < len && fullVersion[i] == '.' && Char.IsDigit(fullVersion[i + 1])) {
								i += 2;
							} else {
								break;
							}
						}
						// parse the array
						if (strItems.Count > 1) {
							List<int> res = new List<int>();
							for (int j = 0; j < strItems.Count; j++) {
								int versionPart;
								// NumberStyles.None with TryParse silently drops a part too large
								// for Int32, so the result can be shorter than the number of
								// groups read.
								if (Int32.TryParse(strItems[j], NumberStyles.None, CultureInfo.InvariantCulture, out versionPart)) {
									res.Add(versionPart);
								}
							}
							return res.ToArray();
						}
					}
				}
				return new int[0];
			}
		}
	}
}
