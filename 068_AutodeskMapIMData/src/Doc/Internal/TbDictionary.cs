/*
 * Wraps one row of the TB_DICTIONARY table as a typed object on top of MetaDataEntry's keyed value
 * store. The class-level Field attributes declare each column and its type, and every property
 * reads or writes its column through the matching ATTR_ name constant. Getters pass a fixed
 * default to GetValueType, and the two nullable ids report an unset value as null. The indexed
 * columns (id, name, parent, topic and model) are the ones TbDictionaryList looks entries up by.
 * Children goes back through that owning list, so it only works once the entry belongs to one.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Internal
{
  /// <summary>Table Database dictionary entry.</summary>
  [Field("F_CLASS_ID", typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
  [Field("F_CLASS_NAME", typeof(string), IsReadOnly = true, HasIndex = true, IndexIsUnique = true,
      IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
  [Field("CAPTION", typeof(string))]
  [Field("F_CLASS_TYPE", typeof(string))]
  [Field("READ_ONLY", typeof(bool))]
  [Field("ACTIVE", typeof(bool))]
  [Field("TABLE_DOES_NOT_EXIST", typeof(bool))]
  [Field("TOPIC_ID", typeof(long), HasIndex = true, IndexIsUnique = false)]
  [Field("PARENT_F_CLASS_ID", typeof(long), HasIndex = true, IndexIsUnique = false)]
  [Field("SPATIAL_RELATE", typeof(string))]
  [Field("MIN_X", typeof(double))]
  [Field("MIN_Y", typeof(double))]
  [Field("MIN_Z", typeof(double))]
  [Field("MAX_X", typeof(double))]
  [Field("MAX_Y", typeof(double))]
  [Field("MAX_Z", typeof(double))]
  [Field("TOLERANCE", typeof(double))]
  [Field("DIMENSION", typeof(int))]
  [Field("SRID", typeof(long))]
  [Field("USER_DEFINED_ORIENTATION", typeof(bool))]
  [Field("FEATURE_REPRESENTATION", typeof(string))]
  [Field("USER_DEFINED_ELEVATION", typeof(bool))]
  [Field("MODEL_F_CLASS_ID", typeof(long), HasIndex = true, IndexIsUnique = false)]
  internal class TbDictionary : MetaDataEntry
  {
    /// <summary>
    /// These strings must match the Field attribute names above exactly, since every property reads
    /// and writes its column by this key.
    /// </summary>
    internal const string ATTR_F_CLASS_ID = "F_CLASS_ID";
    internal const string ATTR_F_CLASS_NAME = "F_CLASS_NAME";
    internal const string ATTR_CAPTION = "CAPTION";
    internal const string ATTR_F_CLASS_TYPE = "F_CLASS_TYPE";
    internal const string ATTR_READ_ONLY = "READ_ONLY";
    internal const string ATTR_ACTIVE = "ACTIVE";
    internal const string ATTR_TABLE_DOES_NOT_EXIST = "TABLE_DOES_NOT_EXIST";
    internal const string ATTR_TOPIC_ID = "TOPIC_ID";
    internal const string ATTR_PARENT_F_CLASS_ID = "PARENT_F_CLASS_ID";
    internal const string ATTR_SPATIAL_RELATE = "SPATIAL_RELATE";
    internal const string ATTR_MIN_X = "MIN_X";
    internal const string ATTR_MIN_Y = "MIN_Y";
    internal const string ATTR_MIN_Z = "MIN_Z";
    internal const string ATTR_MAX_X = "MAX_X";
    internal const string ATTR_MAX_Y = "MAX_Y";
    internal const string ATTR_MAX_Z = "MAX_Z";
    internal const string ATTR_TOLERANCE = "TOLERANCE";
    internal const string ATTR_DIMENSION = "DIMENSION";
    internal const string ATTR_SRID = "SRID";
    internal const string ATTR_USER_DEFINED_ORIENTATION = "USER_DEFINED_ORIENTATION";
    internal const string ATTR_FEATURE_REPRESENTATION = "FEATURE_REPRESENTATION";
    internal const string ATTR_USER_DEFINED_ELEVATION = "USER_DEFINED_ELEVATION";
    internal const string ATTR_MODEL_F_CLASS_ID = "MODEL_F_CLASS_ID";

    /// <summary>
    /// Used by TbDictionaryList's item factory, which creates entries without passing a name.
    /// </summary>
    public TbDictionary()
    {
    }

    /// <summary>
    /// F_CLASS_NAME is declared read-only, so the name is written once here through
    /// SetReadOnlyValue rather than through the indexer. A null name is rejected before anything is
    /// stored.
    /// </summary>
    internal TbDictionary(string name)
    {
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }

      SetReadOnlyValue(ATTR_F_CLASS_NAME, name);
    }

    [AttributeValidationRule("TB_DICTIONARY", "ACTIVE")]
    internal bool Active
    {
      get => GetValueType(ATTR_ACTIVE, false);
      set => this[ATTR_ACTIVE] = value;
    }

    [NotNull, AttributeValidationRule("TB_DICTIONARY", "CAPTION")]
    internal string Caption
    {
      get => GetObject<string>(ATTR_CAPTION);
      // Assigning null stores the current Name instead, so setting Caption to null on an entry
      // named PIPE leaves the caption as PIPE.
      set => this[ATTR_CAPTION] = value == null ? Name : value;
    }

    internal ICollection<TbDictionary> Children
    {
      get
      {
        // Children needs the owning list to query the PARENT_F_CLASS_ID index, so an entry that is
        // not in a list throws here. The cast below also requires that list to be a
        // TbDictionaryList.
        if (Collection == null)
        {
          throw new InvalidOperationException();
        }

        var list = (TbDictionaryList) Collection;
        // Returns the entries whose PARENT_F_CLASS_ID equals this entry's ID, or an empty array
        // when none match.
        return list.FindChildEntries(this);
      }
    }

    [AttributeValidationRule("TB_DICTIONARY", "DIMENSION")]
    internal int Dimensions
    {
      // An unset dimension reads as 2.
      get => GetValueType(ATTR_DIMENSION, 2);
      set => this[ATTR_DIMENSION] = value;
    }

    /// <summary>
    /// ID has no setter, and an entry without F_CLASS_ID reports long.MinValue.
    /// </summary>
    internal long ID => GetValueType(ATTR_F_CLASS_ID, long.MinValue);

    [AttributeValidationRule("TB_DICTIONARY", "MIN_X")]
    internal double MinX
    {
      // Unset bounds read as NaN, so any comparison against an unset extent is false.
      get => GetValueType(ATTR_MIN_X, double.NaN);
      set => this[ATTR_MIN_X] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "MIN_Y")]
    internal double MinY
    {
      get => GetValueType(ATTR_MIN_Y, double.NaN);
      set => this[ATTR_MIN_Y] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "MIN_Z")]
    internal double MinZ
    {
      get => GetValueType(ATTR_MIN_Z, double.NaN);
      set => this[ATTR_MIN_Z] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "MAX_X")]
    internal double MaxX
    {
      get => GetValueType(ATTR_MAX_X, double.NaN);
      set => this[ATTR_MAX_X] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "MAX_Y")]
    internal double MaxY
    {
      get => GetValueType(ATTR_MAX_Y, double.NaN);
      set => this[ATTR_MAX_Y] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "MAX_Z")]
    internal double MaxZ
    {
      get => GetValueType(ATTR_MAX_Z, double.NaN);
      set => this[ATTR_MAX_Z] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "F_CLASS_NAME")]
    internal string Name => GetObject<string>(ATTR_F_CLASS_NAME);

    [AttributeValidationRule("TB_DICTIONARY", "PARENT_F_CLASS_ID")]
    internal long? ParentID
    {
      // Null means the entry has no parent; the list's child lookup matches other entries against
      // this value.
      get => GetNullable<long>(ATTR_PARENT_F_CLASS_ID);
      set => this[ATTR_PARENT_F_CLASS_ID] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "READ_ONLY")]
    internal bool ReadOnly
    {
      get => GetValueType(ATTR_READ_ONLY, false);
      set => this[ATTR_READ_ONLY] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "FEATURE_REPRESENTATION")]
    internal string Representation
    {
      get => GetObject<string>(ATTR_FEATURE_REPRESENTATION);
      set => this[ATTR_FEATURE_REPRESENTATION] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "SPATIAL_RELATE")]
    internal string SpatialMask
    {
      get => GetObject<string>(ATTR_SPATIAL_RELATE);
      set => this[ATTR_SPATIAL_RELATE] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "SRID")]
    internal long SRID
    {
      // The default is int.MinValue widened to long, that is -2147483648, not the long.MinValue
      // that ID and TopicID use.
      get => GetValueType<long>(ATTR_SRID, int.MinValue);
      set => this[ATTR_SRID] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "TABLE_DOES_NOT_EXIST")]
    internal bool TableDoesNotExist
    {
      get => GetValueType(ATTR_TABLE_DOES_NOT_EXIST, false);
      set => this[ATTR_TABLE_DOES_NOT_EXIST] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "TOLERANCE")]
    internal double Tolerance
    {
      get => GetValueType(ATTR_TOLERANCE, double.NaN);
      set => this[ATTR_TOLERANCE] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "TOPIC_ID")]
    internal long TopicID
    {
      // An unset topic reads as long.MinValue; TbDictionaryList.FindChildEntries(Topic) matches
      // entries on this column.
      get => GetValueType(ATTR_TOPIC_ID, long.MinValue);
      set => this[ATTR_TOPIC_ID] = value;
    }

    internal FeatureClassType Type
    {
      get
      {
        try
        {
          // The column stores the type as text, and it is converted to FeatureClassType on every
          // read.
          return FeatureClass.GetFeatureClassType(GetObject<string>(ATTR_F_CLASS_TYPE));
        }
        catch (UnknownFeatureClassTypeException)
        {
          // The failure is rethrown with the raw text and this entry's Name, so the exception
          // points to the dictionary row that holds the unknown type.
          throw new UnknownFeatureClassTypeException(GetObject<string>(ATTR_F_CLASS_TYPE), Name);
        }
      }

      // The setter applies the reverse conversion and stores the text form of the enum value.
      set => this[ATTR_F_CLASS_TYPE] = FeatureClass.GetFeatureClassType(value);
    }

    [AttributeValidationRule("TB_DICTIONARY", "USER_DEFINED_ORIENTATION")]
    internal bool UserDefinedOrientation
    {
      get => GetValueType(ATTR_USER_DEFINED_ORIENTATION, false);
      set => this[ATTR_USER_DEFINED_ORIENTATION] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "USER_DEFINED_ELEVATION")]
    internal bool UserDefinedElevation
    {
      get => GetValueType(ATTR_USER_DEFINED_ELEVATION, false);
      set => this[ATTR_USER_DEFINED_ELEVATION] = value;
    }

    [AttributeValidationRule("TB_DICTIONARY", "MODEL_F_CLASS_ID")]
    internal long? ModelID
    {
      // Null when no model is set; TbDictionaryList.FindEntriesWithModel searches this column for
      // a model entry's ID.
      get => GetNullable<long>(ATTR_MODEL_F_CLASS_ID);
      set => this[ATTR_MODEL_F_CLASS_ID] = value;
    }
  }
}
