/*
 * Models one row of TB_JOB_DICTIONARY: a feature class ID, an optional perimeter feature class ID,
 * a buffer value and a one-character feature locking code. Each is read and written through the
 * MetaDataEntry field accessors under the column names declared below. Database nulls surface as
 * sentinels (-1 for IDs, NaN for the buffer, Unknown for the locking type), and the setters turn
 * those sentinels back into nulls. Feature class IDs are checked against the connection's
 * FeatureClasses before they are stored, so an unknown ID throws instead of being written.
 */
using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3;

/// <summary>
/// ID and F_CLASS_ID both carry unique indexes, so at most one entry can describe a given feature
/// class; the JobDictionary indexer looks entries up through the F_CLASS_ID index.
/// </summary>
[Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
[Field(ATTR_F_CLASS_ID, typeof(long), HasIndex = true, IndexIsUnique = true)]
[Field(ATTR_PERIMETER_F_CLASS_ID, typeof(long))]
[Field(ATTR_BUFFER, typeof(double))]
[Field(ATTR_FEATURE_LOCKING_TYPE, typeof (string))]
public class JobDictionaryEntry : MetaDataEntry
{
  #region Field constants

  internal const string ATTR_ID = "ID";
  internal const string ATTR_F_CLASS_ID = "F_CLASS_ID";
  internal const string ATTR_PERIMETER_F_CLASS_ID = "PERIMETER_F_CLASS_ID";
  internal const string ATTR_BUFFER = "BUFFER";
  internal const string ATTR_FEATURE_LOCKING_TYPE = "FEATURE_LOCKING_TYPE";

  #endregion

  private readonly TBConnection mConnection;
  private Row mRow;

  /// <summary>
  /// Backs the new entry with a fresh row of the connection's job dictionary table; a null or
  /// closed connection is rejected before anything is stored.
  /// </summary>
  internal JobDictionaryEntry([NotNull] TBConnection aConnection)
  {
    if (aConnection == null)
    {
      throw new ArgumentNullException("aConnection");
    }

    if (!aConnection.IsOpen)
    {
      throw new ArgumentException("aConnection has to be open.", "aConnection");
    }

    mConnection = aConnection;
    mRow = new Row(mConnection.Jobs.JobDictionaryTable);
  }

  /// <summary>
  /// Wraps an existing row, with the same connection checks plus a non-null row.
  /// </summary>
  internal JobDictionaryEntry([NotNull] TBConnection aConnection, [NotNull] Row aRow)
  {
    if (aConnection == null)
    {
      throw new ArgumentNullException("aConnection");
    }

    if (!aConnection.IsOpen)
    {
      throw new ArgumentException("aConnection has to be open.", "aConnection");
    }

    if (aRow == null)
    {
      throw new ArgumentNullException("aRow");
    }

    mConnection = aConnection;
    mRow = aRow;
  }

  #region Attributes

  public long ID
  {
    // Returns -1 when the ID column holds no value.
    get { return GetValueType<long>(ATTR_ID, -1); }
  }

  /// <summary>
  /// Gets or sets the feature class to be described.
  /// </summary>
  [CanBeNull]
  public FeatureClass FeatureClass
  {
    get
    {
      return mConnection.FeatureClasses[FeatureClassID];
    }
    set
    {
      // Unlike PerimeterFeatureClass, null is refused here: the described feature class is
      // mandatory.
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      FeatureClassID = value.ID;
    }
  }

  [AttributeValidationRule("TB_JOB_DICTIONARY", ATTR_F_CLASS_ID)]
  public long FeatureClassID
  {
    get { return GetValueType<long>(ATTR_F_CLASS_ID, -1); }
    set
    {
      // Validation by lookup: an ID the connection does not resolve yields null and the value is
      // refused.
      var featureClass = mConnection.FeatureClasses[value];
      if (featureClass == null)
      {
        throw new ArgumentException("value has to be a valid feature class id", "value");
      }

      this[ATTR_F_CLASS_ID] = value;
    }
  }

  /// <summary>
  /// Gets or sets the perimeter feature class.
  /// </summary>
  [CanBeNull]
  public FeatureClass PerimeterFeatureClass
  {
    get
    {
      return mConnection.FeatureClasses[PerimeterFeatureClassID];
    }
    set
    {
      // A null perimeter class becomes -1, which the ID setter below stores as a database null.
      if (value == null)
      {
        PerimeterFeatureClassID = -1;
      }
      else
      {
        PerimeterFeatureClassID = value.ID;
      }
    }
  }

  [AttributeValidationRule("TB_JOB_DICTIONARY", ATTR_PERIMETER_F_CLASS_ID)]
  public long PerimeterFeatureClassID
  {
    get { return GetValueType<long>(ATTR_PERIMETER_F_CLASS_ID, -1); }
    set
    {
      // Any negative value, not only -1, clears the column.
      if (value < 0)
      {
        this[ATTR_PERIMETER_F_CLASS_ID] = null;
      }
      else
      {
        var featureClass = mConnection.FeatureClasses[value];
        if (featureClass == null)
        {
          throw new ArgumentException("value has to be a valid feature class id", "value");
        }

        this[ATTR_PERIMETER_F_CLASS_ID] = value;
      }
    }
  }

  [AttributeValidationRule("TB_JOB_DICTIONARY", ATTR_BUFFER)]
  public double Buffer
  {
    get { return GetValueType<double>(ATTR_BUFFER, double.NaN); }
    set
    {
      // NaN is the "no buffer" sentinel, matching the getter's default, so NaN round-trips through
      // a database null.
      if (double.IsNaN(value))
      {
        this[ATTR_BUFFER] = null;
      }
      else
      {
        this[ATTR_BUFFER] = value;
      }
    }
  }
  
  [AttributeValidationRule("TB_JOB_DICTIONARY", ATTR_FEATURE_LOCKING_TYPE)]
  public FeatureLockingType FeatureLockingType
  {
    get
    {
      // The column holds a character code; null means no value has been set.
      var typeString = GetObject<string>(ATTR_FEATURE_LOCKING_TYPE);
      if (typeString == null)
      {
        return FeatureLockingType.Unknown;
      }

      if (String.IsNullOrEmpty(typeString))
      {
        // An empty string is handed to the conversion as null; otherwise only the first character
        // is used, so a longer string is decided by its first letter.
        return FeatureLockingTypeConversion.ToLockingType(null);
      }

      return FeatureLockingTypeConversion.ToLockingType(typeString[0]);
    }
  internal set {
      // Unknown is what the getter reports for a missing value, so it is refused here rather than
      // stored.
      if (value == FeatureLockingType.Unknown)
      {
        throw new ArgumentException("value");
      }

      this[ATTR_FEATURE_LOCKING_TYPE] = FeatureLockingTypeConversion.ToChar(value);
    }
  }

  #endregion
}
