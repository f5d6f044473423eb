using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data;

/// <summary>Represents the the version of a data model.</summary>
[DebuggerDisplay("ID = {ID}, Version = {VersionNumber}")]
[Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
[Field(ATTR_VERSION_NUMBER, typeof(string))]
[Field(ATTR_CAPTION, typeof(string))]
[Field(ATTR_VERSION_DATE, typeof(DateTime))]
[Field(ATTR_DATA_MODEL_CODE, typeof(string), HasIndex = true, IndexIsUnique = true)]
[Field(ATTR_MODULE_NAME, typeof(string))]
[Field(ATTR_MIN_VERSION, typeof(string))]
[Field(ATTR_MIN_VERSION_REASON, typeof(string))]
public class Version : MetaDataEntry
{
	/// <summary>
	/// The column name for the identifier
	/// </summary>
	public const string ATTR_ID = "ID";
	/// <summary>
	/// The column name for the version number
	/// </summary>
	public const string ATTR_VERSION_NUMBER = "VERSION_NUMBER";
	/// <summary>
	/// The column name for the version date
	/// </summary>
	public const string ATTR_VERSION_DATE = "VERSION_DATE";
	/// <summary>
	/// The column name for the data model code
	/// </summary>
	public const string ATTR_DATA_MODEL_CODE = "DATA_MODEL_CODE";
	/// <summary>
	/// The column name for the module name
	/// </summary>
	public const string ATTR_MODULE_NAME = "MODULE_NAME";
	/// <summary>
	/// The column name for the caption
	/// </summary>
	public const string ATTR_CAPTION = "CAPTION";
	/// <summary>
	/// The column name for the minimal required version of the underlying module in order to use that dataset
	/// </summary>
	public const string ATTR_MIN_VERSION = "MIN_VERSION";
	/// <summary>
	/// The column name for the reason why a minimal version is necessary
	/// </summary>
	public const string ATTR_MIN_VERSION_REASON = "MIN_VERSION_REASON";
	/// <summary>
	/// The maximum length for the <see cref="ModuleName"/>
	/// </summary>
	public const int ATTR_MODULE_NAME_MAX_LENGTH = 255;

	/// <summary>
	/// Creates a new instance with no values set
	/// </summary>
	public Version()
	{
		// empty
	}

	/// <summary>
	/// Creates a new instance with the given id
	/// </summary>
	public Version(long id)
	{
		// ID is read-only on the entry, so it can only be supplied through this path.
		SetReadOnlyValue(ATTR_ID, id);
	}

	/// <summary>
	/// Creates a new instance with the given properties
	/// </summary>
	public Version([NotNull]VersionNumber versionNumber, DateTime versionDate, [CanBeNull]DMCodeNumber dataModelCode)
		: this()
	{
		VersionNumber = versionNumber;
		VersionDate = versionDate;
		DataModelCode = dataModelCode;
	}

	/// <summary>
	/// Returns a value that indicates if this instance refers to the same object like
	/// the given instance.
	/// </summary>
	public bool Equals([CanBeNull]Version other)
	{
		if (other == null)
		{
			return false;
		}
		// An unsaved version without an id is equal only to itself; a saved and an unsaved one
		// never are.
		long? id1 = GetNullable<long>(ATTR_ID);
		long? id2 = other.GetNullable<long>(ATTR_ID);
		if (id1.HasValue && id2.HasValue)
		{
			return id1.Value == id2.Value;
		}
		return !id1.HasValue && !id2.HasValue && ReferenceEquals(this, other);
	}

	/// <inheritdoc />
	public override bool Equals([CanBeNull]object obj)
	{
		return Equals(obj as Version);
	}

	/// <inheritdoc />
	public override int GetHashCode()
	{
		// Unset ids all hash to long.MinValue; Equals then distinguishes them by instance.
		return ID.GetHashCode();
	}

	/// <summary>
	/// The unique identifier
	/// </summary>
	public long ID
	{
		get { return GetValueType<long>(ATTR_ID, long.MinValue); }
	}

	/// <summary>
	/// Gets or sets the version number.
	/// Throws ArgumentNullException if the property is set to null.
	/// </summary>
	[NotNull]
	public VersionNumber VersionNumber
	{
		get
		{
			string versionText = GetObject<string>(ATTR_VERSION_NUMBER);
			// Parses the stored text on every read; a missing value is passed to Parse as null.
			return VersionNumber.Parse(versionText);
		}
		set
		{
			if ((object)value == null)
			{
				throw new ArgumentNullException("value");
			}
			this[ATTR_VERSION_NUMBER] = value.ToString();
		}
	}

	/// <summary>
	/// The caption of the version
	/// </summary>
	[CanBeNull]
	[AttributeValidationRule("TB_VERSION", "CAPTION")]
	public string Caption
	{
		get { return GetObject<string>(ATTR_CAPTION); }
		set { this[ATTR_CAPTION] = value; }
	}

	/// <summary>
	/// The version date.
	/// </summary>
	[AttributeValidationRule("TB_VERSION", "VERSION_DATE")]
	public DateTime VersionDate
	{
		get { return GetValueType<DateTime>(ATTR_VERSION_DATE, DateTime.MinValue); }
		set { this[ATTR_VERSION_DATE] = value; }
	}

	/// <summary>
	/// Gets or sets the data model code.
	/// </summary>
	[CanBeNull]
	public DMCodeNumber DataModelCode
	{
		get
		{
			string dmc = GetObject<string>(ATTR_DATA_MODEL_CODE);
			if (string.IsNullOrEmpty(dmc))
			{
				return null;
			}
			return new DMCodeNumber(dmc);
		}
		set
		{
			// An empty string read back from the column becomes null in the getter.
			this[ATTR_DATA_MODEL_CODE] = value == (DMCodeNumber)null ? null : value.ToString();
		}
	}

	/// <summary>
	/// Gets or sets the module name which requires this data model version. Only one module 
	/// can require one data model version. ModuleName may be null, but if it is not null its length
	/// must not exceed <see cref="ATTR_MODULE_NAME_MAX_LENGTH"/>.
	/// </summary>
	[CanBeNull]
	[AttributeValidationRule("TB_VERSION", "MODULE_NAME")]
	public string ModuleName
	{
		get { return GetObject<string>(ATTR_MODULE_NAME); }
		set
		{
			// Null counts as length zero and is allowed.
			int length = value != null ? value.Length : 0;
			if (length > ATTR_MODULE_NAME_MAX_LENGTH)
			{
				throw new ArgumentOutOfRangeException("value", value,
					"The length of the module name is greater than " + ATTR_MODULE_NAME_MAX_LENGTH);
			}
			this[ATTR_MODULE_NAME] = value;
		}
	}

	/// <summary>
	/// Gets or sets the minimal required version. If it is null the version of the required module 
	/// must match exactly.
	/// </summary>
	[CanBeNull]
	public VersionNumber MinimalVersion
	{
		get
		{
			string s = GetObject<string>(ATTR_MIN_VERSION);
			// Only null maps to null here; an empty string is still parsed.
			return s != null ? VersionNumber.Parse(s) : null;
		}
		set
		{
			this[ATTR_MIN_VERSION] = value != (VersionNumber)null ? value.ToString() : null;
		}
	}

	/// <summary>
	/// Gets or sets the minimal version reason which describes the reason why this version 
	/// is not usable with older module versions.
	/// </summary>
	[CanBeNull]
	[AttributeValidationRule("TB_VERSION", "MIN_VERSION_REASON")]
	public string MinimalVersionReason
	{
		get { return GetObject<string>(ATTR_MIN_VERSION_REASON); }
		set { this[ATTR_MIN_VERSION_REASON] = value; }
	}
}
