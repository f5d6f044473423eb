using System;
using System.Globalization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Data.DAL;

using System.Diagnostics;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Represents a version number.
	/// </summary>
	[DebuggerDisplay("{Major}.{Minor}.{SubVersion}")]
	public class VersionNumber : IComparable<VersionNumber>, IEquatable<VersionNumber>
	{

		/// <summary>
		/// Creates a new instance of <see cref="VersionNumber"/> from its String representation.
		/// </summary>
		[DelegationMethod]
		public VersionNumber([NotNull]string versionNumber)
		{
			// The string form is parsed first, so a malformed input throws
			// VersionNumberMalformedException before any field is assigned.
			VersionNumber version = Parse(versionNumber);

			major = version.Major;
			minor = version.Minor;
			subVersion = version.SubVersion;
		}

		/// <summary>
		/// Creates a new instance of <see cref="VersionNumber"/> from a sub-version written as an unsigned literal (the gas module's steps).
		/// </summary>
		public VersionNumber(int major, int minor, uint subVersion) : this(major, minor, checked((int)subVersion)) { }

		/// <summary>
		/// Creates a new instance of <see cref="VersionNumber"/>.
		/// </summary>
		public VersionNumber(int major, int minor, int subVersion)
		{
			// Negative parts are rejected here, so every instance holds non-negative parts and the
			// field default of -1 is never seen.
			if (major < 0)
				throw new ArgumentOutOfRangeException("major");
			if (minor < 0)
				throw new ArgumentOutOfRangeException("minor");
			if (subVersion < 0)
				throw new ArgumentOutOfRangeException("subVersion");
			this.major = major;
			this.minor = minor;
			this.subVersion = subVersion;
		}

		/// <summary>
		/// The mayor version number.
		/// </summary>
		public int Major
		{
			get
			{
				return major;
			}
		}

		/// <summary>
		/// The minor version number.
		/// </summary>
		public int Minor
		{
			get
			{
				return minor;
			}
		}

		/// <summary>
		/// The subsystem version number.
		/// </summary>
		public int SubVersion
		{
			get
			{
				return subVersion;
			}
		}

		/// <inheritdoc />
		[NotNull]
		public override string ToString()
		{
			// Invariant culture keeps the output in the dotted form that Parse accepts, e.g.
			// 4.2.0, regardless of the current culture.
			return Major.ToString("0", CultureInfo.InvariantCulture) + "." + Minor.ToString("0", CultureInfo.InvariantCulture) + "." + SubVersion.ToString("0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns whether this version is equal to the specified object.
		/// </summary>
		public override bool Equals([CanBeNull]object obj)
		{
			VersionNumber rightSide = obj as VersionNumber;
			return rightSide != null && Equals(rightSide);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			unchecked
			{
				// Major is rotated left by 8 bits and SubVersion right by 8 bits before the XOR
				// with Minor, so the three parts land in different bits. For 1.2.3 the hash is
				// 0x100 ^ 2 ^ 0x03000000 = 0x03000102.
				int hashCode = (major << 8) | (major >>> 24);
				hashCode ^= minor;
				hashCode ^= (subVersion << 24) | (subVersion >>> 8);
				return hashCode;
			}
		}

		/// <summary>
		/// The Zero-Version (0.0.0) which is the lowest possible version.
		/// </summary>
		public static readonly VersionNumber Zero = new VersionNumber(0, 0, 0);

		/// <summary>
		/// Returns a release string for this version for a system user.
		/// </summary>
		/// <remarks>
		/// <para>Use  <see cref="SysConnection.GetCurrentDataModelVersion"/> to get release number of the current data model version, and <see cref="LatestVersionReleaseString"/> to get release number of the latest data model version.</para>
		/// </remarks>
		/// <exception cref="InvalidOperationException">No IDataModelService service is available.</exception>
		[NotNull]
		[Obsolete("Use SysConnection.GetCurrentDataModelVersion (use the out parameter) or, when appropriate, LatestVersionReleaseString instead.", false)]
		public string GetReleaseNameForSystemUser()
		{
			// Service plug-ins are loaded before the registry lookup, otherwise the data model
			// service may not yet be registered.
			PlugInSupport.EnsurePlugInsLoaded(PlugInType.Services);

			DAL.IDataModelService service = (IDataModelService)ServiceRegistry.GlobalServices.GetService(typeof(DAL.IDataModelService));
			if (service == null)
			{
				throw new InvalidOperationException("The internal data model can't be loaded. " + "No version number is available since no IDataModelService service is available.");
			}

			return service.GetReleaseStringForSystemUserVersion(this);
		}

		/// <summary>
		/// Returns a release string for this version for a Topobase Client user.
		/// </summary>
		/// <remarks>
		/// <para>Use  <see cref="TBConnection.GetCurrentDataModelVersion"/> to get release number of the current data model version, and <see cref="LatestVersionReleaseString"/> to get release number of the latest data model version.</para>
		/// </remarks>
		/// <exception cref="InvalidOperationException">No IDataModelService service is available.</exception>
		[NotNull]
		[Obsolete("Use TBConnection.GetCurrentDataModelVersion (use the out parameter) or, when appropriate, LatestVersionReleaseString instead.", false)]
		public string GetReleaseNameForDocumentUser()
		{
			PlugInSupport.EnsurePlugInsLoaded(PlugInType.Services);

			DAL.IDataModelService service = (IDataModelService)ServiceRegistry.GlobalServices.GetService(typeof(DAL.IDataModelService));
			if (service == null)
			{
				throw new InvalidOperationException("The internal data model can't be loaded. " + "No version number is available since no IDataModelService service is available.");
			}

			return service.GetReleaseStringForDocumentUserVersion(this);
		}

		/// <summary>
		/// Returns whether left side's value is equal to right side's value.
		/// </summary>
		public static bool operator ==([CanBeNull]VersionNumber left, [CanBeNull]VersionNumber right)
		{
			// Two nulls compare equal, and a null never equals a non-null version.
			return (left is null ? right is null : left.Equals(right));
		}

		/// <summary>
		/// Returns whether left side's value is unequal to right side's value.
		/// </summary>
		public static bool operator !=([CanBeNull]VersionNumber left, [CanBeNull]VersionNumber right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Returns whether left side's value is smaller than right side's value.
		/// </summary>
		public static bool operator <([CanBeNull]VersionNumber left, [CanBeNull]VersionNumber right)
		{
			// When left is null, this returns true if right is null or any version, so null counts
			// as lower than every version and also as lower than null.
			return (left is null ? (right is null || right.CompareTo(left) > 0) : left.CompareTo(right) < 0);
		}

		/// <summary>
		/// Returns whether left side's value is smaller than or equal to right side's value.
		/// </summary>
		public static bool operator <=([CanBeNull]VersionNumber left, [CanBeNull]VersionNumber right)
		{
			// A null left side is treated as lower than or equal to anything. A non-null left
			// against a null right returns false, because CompareTo ranks null lowest.
			return (left is null ? true : left.CompareTo(right) <= 0);
		}

		/// <summary>
		/// Returns whether left side's value is greater than right side's value.
		/// </summary>
		public static bool operator >([CanBeNull]VersionNumber left, [CanBeNull]VersionNumber right)
		{
			// A null left side is never greater. A non-null left is greater than a null right.
			return (left is null ? false : left.CompareTo(right) > 0);
		}

		/// <summary>
		/// Returns whether left side's value is greater than or equal to right side's value.
		/// </summary>
		public static bool operator >=([CanBeNull]VersionNumber left, [CanBeNull]VersionNumber right)
		{
			// A null left side is greater than or equal only to another null.
			return (left is null ? right is null : left.CompareTo(right) >= 0);
		}

		/// <summary>
		/// Casts a System version value.
		/// </summary>
		public static explicit operator VersionNumber([NotNull]System.Version version)
		{
			if (version == null)
			{
				throw new ArgumentNullException("version");
			}
			// Build maps to SubVersion and Revision is dropped. A System.Version built with only
			// two parts has Build -1, so the constructor throws ArgumentOutOfRangeException.
			return new VersionNumber(version.Major, version.Minor, version.Build);
		}

		/// <summary>
		/// Casts a System version value.
		/// </summary>
		public static explicit operator System.Version([NotNull]VersionNumber version)
		{
			if (version == null)
			{
				throw new ArgumentNullException("version");
			}
			// Only three parts are produced, so the resulting System.Version has Revision -1.
			return new System.Version(version.Major, version.Minor, version.SubVersion);
		}

		/// <inheritdoc />
		public int CompareTo([CanBeNull]VersionNumber other)
		{
			// A null is ranked below every version, which matches how the comparison operators
			// treat null.
			if (other == null)
			{
				return 1;
			}
			else if (Major < other.Major)
			{
				return -1;
			}
			else if (Major > other.Major)
			{
				return 1;
			}
			else if (Minor < other.Minor)
			{
				return -1;
			}
			else if (Minor > other.Minor)
			{
				return 1;
			}
			else if (SubVersion < other.SubVersion)
			{
				return -1;
			}
			else if (SubVersion > other.SubVersion)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}

		/// <inheritdoc />
		public bool Equals([CanBeNull]VersionNumber other)
		{
			return (other != null && Major == other.Major && Minor == other.Minor && SubVersion == other.SubVersion);
		}
		#region Internal fields

		readonly int major = -1;
		readonly int minor = -1;
		readonly int subVersion = -1;

		/// <summary>
		/// Dot, comma and space are all accepted as separators, so "2,4,2" and "2 4 2" parse like
		/// "2.4.2".
		/// </summary>
		private static readonly char[] splitChars = { '.', ',', ' ' };
		#endregion
		#region Static methods

		/// <summary>
		/// Tries to parse a version number.
		/// </summary>
		public static bool TryParse([NotNull]string versionNumber, [CanBeNull]out VersionNumber result)
		{
			if (versionNumber == null)
			{
				throw new ArgumentNullException("versionNumber");
			}
			// Consecutive or trailing separators produce empty segments. These fail int.TryParse,
			// so input such as "2..4" is rejected.
			String[] sVer = versionNumber.Split(splitChars);

			if (sVer.Length != 3)
			{
				result = null;
				return false;
			}
			int[] number = new int[sVer.Length];

			int dec;
			for (int i = 0; i < sVer.Length; i++)
			{
				// Disable handling of NumberStyles and floating point
				bool parsed = int.TryParse(sVer[i], NumberStyles.None, CultureInfo.InvariantCulture, out dec);
				// With NumberStyles.None, signs, whitespace and decimal points are rejected, and
				// values above int.MaxValue fail to parse. The dec &lt; 0 test therefore cannot be
				// hit, but it keeps negatives out of the constructor.
				if (!parsed || dec < 0)
				{
					result = null;
					return false;
				}
				number[i] = dec;
			}
			result = new VersionNumber(number[0], number[1], number[2]);
			return true;
		}

		/// <summary>
		/// Parses a version number.
		/// </summary>
		/// <exception cref="VersionNumberMalformedException">If <paramref name="versionNumber"/> is not a version number.</exception>
		[NotNull]
		[DelegationMethod]
		public static VersionNumber Parse([NotNull]string versionNumber)
		{
			VersionNumber result;
			if (TryParse(versionNumber, out result))
				return result;
			else
				throw new VersionNumberMalformedException(versionNumber);
		}

		/// <summary>
		/// Can be used to compare two version strings.
		/// </summary>
		/// <param name="version1">The first version as a string. This version should got a version number in the format Major.Minor.SubVersion, e. g. 2.4.2</param>
		/// <param name="version2">The second version as a string</param>
		/// <returns>1 if version1 is higher as version2, -1 if version2 is higher as version1, 0 if the versions are equal</returns>
		/// <exception cref="VersionNumberMalformedException">If one of the parameters is not a version number.</exception>
		[DelegationMethod]
		public static int CompareVersions([NotNull]string version1, [NotNull]string version2)
		{
			VersionNumber v1 = Parse(version1);
			VersionNumber v2 = Parse(version2);
			// Math.Sign limits the result to -1, 0 or 1, as the documented contract states.
			return Math.Sign(v1.CompareTo(v2));
		}

		/// <summary>
		/// Returns whether different data model versions are compatible to each other.
		/// </summary>
		/// <remarks>
		/// <para>An older data model version can be used if it has the same major version number
		/// as the latest data model version.</para></remarks>
		/// <returns>
		/// True, if the data model version of the current Topobase system is compatible to the Topobase client's data
		/// model and therefore can be used. False otherwise.
		/// </returns>
		/// <param name="latestDataModelVersion">The latest data model version. Passing <see cref="SysConnection.LatestDataModelVersion"/> is recommended.</param>
		/// <param name="currentDataModelVersion">Data model version of the current installation.</param>
		/// <exception cref="VersionNumberMalformedException">If one of the parameters is not a version number.</exception>
		[DelegationMethod]
		public static bool CompatibleWith([NotNull]string latestDataModelVersion, [NotNull]string currentDataModelVersion)
		{
			return CompatibleWith(VersionNumber.Parse(latestDataModelVersion), VersionNumber.Parse(currentDataModelVersion));
		}

		/// <summary>
		/// Returns whether different data model versions are compatible to each other.
		/// </summary>
		/// <remarks>
		/// <para>An older data model version can be used if it has the same major version number
		/// as the latest data model version.</para></remarks>
		/// <returns>
		/// True, if the data model version of the current Topobase system is compatible to the Topobase client's data
		/// model and therefore can be used. False otherwise.
		/// </returns>
		/// <param name="latestDataModelVersion">The latest data model version. Passing <see cref="SysConnection.LatestDataModelVersion"/> is recommended.</param>
		/// <param name="currentDataModelVersion">Data model version of the current installation.</param>
		public static bool CompatibleWith([NotNull]VersionNumber latestDataModelVersion, [NotNull]VersionNumber currentDataModelVersion)
		{
			if (latestDataModelVersion == null)
				throw new ArgumentNullException("latestDataModelVersion");
			if (currentDataModelVersion == null)
				throw new ArgumentNullException("currentDataModelVersion");

			// A different major version is always incompatible, even if the current version is
			// higher.
			if (latestDataModelVersion.Major != currentDataModelVersion.Major)
				return false;

			// Within the same major version, the current installation must be at or above the
			// latest version. For example, latest 4.2.0 with current 4.1.5 returns false.
			return latestDataModelVersion <= currentDataModelVersion;
		}
		#endregion
	}
}
