using System;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
  /// <summary>
  ///   Represents the TB_JOB_DICTIONARY-table.
  /// </summary>
  public class JobDictionary : MetaDataList<JobDictionaryEntry>
  {
    private Table _table;

    private readonly TBConnection _tbConnection;

    internal JobDictionary(TBConnection tbConnection)
      : base(() => new JobDictionaryEntry(tbConnection))
    {
      _tbConnection = tbConnection;
    }

    /// <summary>
    /// Returns the <see cref="JobDictionaryEntry"/> for a specified <paramref name="aFeatureClass"/>.
    /// </summary>
    public JobDictionaryEntry this[FeatureClass aFeatureClass]
    {
      get {
        if (aFeatureClass == null)
        {
          throw new ArgumentNullException("aFeatureClass");
        }

        JobDictionaryEntry entry;
        // Looks the entry up by the unique F_CLASS_ID index; yields null when the feature class
        // has no job settings.
        TryGetWithIndex("F_CLASS_ID", aFeatureClass.ID, out entry);
        return entry;
      }
    }

    #region Overrides

    /// <summary>
    ///   Gets the table of this model container.
    /// </summary>
    [NotNull]
    protected override Table Table
    {
      get
      {
        // The table object is created lazily on first access and reused afterwards.
        if (_table == null)
        {
          _table = new DBTable(_tbConnection, "TB_JOB_DICTIONARY");
        }

        return _table;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Flush all modifications to the database.
    /// </summary>
    [Obsolete("Use JobDictionary.Update(JobDictionaryEntry)")]
    public bool UpdateEntry(JobDictionaryEntry aEntry)
    {
      // Unmodified entries are not written, so callers can tell from the result whether anything
      // was flushed.
      if (!aEntry.IsModified)
        return false;
      Update(aEntry);
      return true;
    }
    #endregion
  }
}
