using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Lrs
{
  /// <summary>
  /// Lrs FeatureClass List.
  /// </summary>
  /// <seealso cref="Autodesk.Map.IM.Data.MetaData.MetaDataList{LrsFeatureClass}" />
  public class LrsFeatureClassList : MetaDataList<LrsFeatureClass>
  {
    /// <summary>
    /// The table name
    /// </summary>
    public const string TABLE_NAME = "TB_LRS_FC";

    /// <summary>
    /// The owning LRS. Its ID filters the loaded rows and its connection opens the table.
    /// </summary>
    [NotNull] private readonly Lrs lrs;

    /// <summary>
    /// The table
    /// </summary>
    private DBTable table;

    /// <summary>
    /// Initializes a new instance of the <see cref="LrsFeatureClassList"/> class.
    /// </summary>
    /// <param name="lrs">The lrs.</param>
    /// <exception cref="System.ArgumentNullException"> if <paramref name="lrs"/> is <c>null</c>.</exception>
    public LrsFeatureClassList([NotNull] Lrs lrs)
        : base(() =>
               {
                 // The factory binds every entry the base list creates to this LRS, through the
                 // captured constructor argument.
                 return new LrsFeatureClass(lrs);
               })
    {
      // The null check runs before the LRS is stored or its connection is used to open the table
      // below.
      if (lrs == null)
      {
        throw new ArgumentNullException("lrs");
      }

      this.lrs = lrs;
      // The table is opened here, and the Table getter opens it again if the field is ever null.
      table = new DBTable(this.lrs.Connection, TABLE_NAME);
    }

    /// <summary>
    /// Gets the <see cref="LrsFeatureClass"/> with the specified index.
    /// </summary>
    /// <value><see cref="LrsFeatureClass"/> stored at the specified <paramref name="index" /> in the List.</value>
    /// <param name="index">The index.</param>
    [NotNull]
    public LrsFeatureClass this[int index]
    {
      [DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }

    /// <summary>
    /// Gets the <see cref="LrsFeatureClass"/> with the specified feature class.
    /// </summary>
    /// <value><see cref="LrsFeatureClass"/> stored at the specified <paramref name="featureClass" /> in the List or
    /// <c>null</c> if the LRS Feature Class's <see cref="LrsFeatureClass.FeatureClassId"/> is not contained in 
    /// the List.</value>
    /// <param name="featureClass">The LRS feature class.</param>
    [CanBeNull]
    public LrsFeatureClass this[FeatureClass featureClass] =>
        this.FirstOrDefault(lrsFc => lrsFc.FeatureClassId == featureClass.ID);

    /// <summary>
    /// Gets the <see cref="Table"/> target entry of the IDataPresenter.
    /// </summary>
    /// <value>The <see cref="Table"/> target entry of the IDataPresenter.</value>
    [NotNull]
    protected override Table Table
    {
      get
      {
        // This fallback keeps the getter non-null, as its NotNull annotation promises.
        if (table == null)
        {
          table = new DBTable(lrs.Connection, TABLE_NAME);
          return table;
        }

        return table;
      }
    }

    /// <summary>
    /// Gets a condition to filter all entries of the table.
    /// </summary>
    /// <param name="qtable">Query table.</param>
    /// <param name="joinTables">Join tables.</param>
    /// <returns>
    /// Condition to filter.
    /// </returns>
    protected override Condition GetFilterCondition([NotNull] QTable qtable, QTable[] joinTables)
    {
      if (qtable == null)
      {
        throw new ArgumentNullException("qtable");
      }

      // Only rows whose ID_LRS equals this LRS's ID are loaded, so the list never holds feature
      // classes of another LRS.
      var field = new QField(qtable, "ID_LRS");
      // The overloaded == on QField builds a query Condition here; it is not a boolean comparison.
      return field == lrs.ID;
    }

    /// <summary>
    /// Removes all LRS Feature Class objects with the specified <paramref name="featureClassId">id</paramref>
    /// from the List.
    /// </summary>
    /// <param name="featureClassId">The id that specifies all LRS Feature Classes to remove.</param>
    public void Remove(long featureClassId)
    {
      // Every entry with this id is removed, one at a time, until none is left in the list.
      int index = IndexOf(featureClassId);
      while (index >= 0)
      {
        RemoveAt(index);
        index = IndexOf(featureClassId);
      }
    }

    /// <summary>
    /// Determines whether the list contains a Feature Class with the specified <paramref name="featureClassId">id</paramref>.
    /// </summary>
    /// <param name="featureClassId">The Feature Class id to locate in the List.</param>
    /// <returns>True if a Feature Class with the specified <paramref name="featureClassId">id</paramref> is found, False otherwise.</returns>
    public bool Contains(long featureClassId)
    {
      return IndexOf(featureClassId) >= 0;
    }

    /// <summary>
    /// Determines whether the list contains the specified <paramref name="featureClass"/>.
    /// </summary>
    /// <param name="featureClass">The Feature Class to locate in the List.</param>
    /// <returns>True if the <paramref name="featureClass"/> is found, False otherwise.</returns>
    public bool Contains(FeatureClass featureClass)
    {
      return Contains(featureClass.ID);
    }

    /// <summary>
    /// Searches for a Feature Class with the specified id
    /// and returns the <see cref="LrsFeatureClass"/> at the first position found.
    /// </summary>
    /// <param name="featureClassId">The Feature Class id to locate in the List.</param>
    /// <returns>The index of the first Feature Class in the List that
    ///  matches the conditions defined by <paramref name="featureClassId" />, if found; otherwise, -1.</returns>
    public int IndexOf(long featureClassId)
    {
      // This is a linear scan that stops at the first match. It returns -1 for an empty list.
      for (int i = 0; i < Count; i++)
      {
        if (this[i].FeatureClassId == featureClassId)
        {
          return i;
        }
      }

      return -1;
    }

    /// <summary>
    /// Returns true only when one entry matches both the feature class id and the role. Otherwise
    /// the out value is null.
    /// </summary>
    public bool TryGet(long featureClassID, Role role, out LrsFeatureClass lrsFeatureClass)
    {
      // The F_CLASS_ID lookup can yield several entries for one feature class, so the role picks
      // among them.
      if (TryGetWithIndex("F_CLASS_ID", featureClassID, out ICollection<LrsFeatureClass> lrsFeatureClasses))
      {
        lrsFeatureClass = lrsFeatureClasses.FirstOrDefault(x => x.LrsRole == role);
      }
      else
      {
        lrsFeatureClass = null;
      }

      return lrsFeatureClass != null;
    }
  }
}
