/*
 * Holds the TB_REGENERATE_LABEL rows as RegenerateLabel entries through MetaDataList, which
 * receives a factory that creates each entry bound to the connection. Its table is a DBTable
 * created on first use. Lookups go by position, by ID, or by feature class through the F_CLASS_ID
 * index.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data
{
  public class RegenerateLabelList : MetaDataList<RegenerateLabel>
  {
    internal const string TABLE_NAME = "TB_REGENERATE_LABEL";
    private Table _table;
    private readonly TBConnection _tbConnection;

    public RegenerateLabelList(TBConnection tbConnection)
      : base((Func<RegenerateLabel>) (() => new RegenerateLabel(tbConnection)))
    {
      this._tbConnection = tbConnection;
    }

    [NotNull]
    protected override Table Table
    {
      get
      {
        if (this._table == null)
          this._table = (Table) new DBTable((Connection) this._tbConnection, "TB_REGENERATE_LABEL");
        return this._table;
      }
    }

    public RegenerateLabel this[int index]
    {
      get
      {
        RegenerateLabel entry;
        this.TryGetItemByIndex(index, out entry);
        return entry;
      }
    }

    public RegenerateLabel this[long id]
    {
      get
      {
        RegenerateLabel entry;
        // Looks the entry up through the ID index, which the ID field declares as unique.
        this.TryGetWithIndex("ID", (object) id, out entry);
        return entry;
      }
    }

    public ICollection<RegenerateLabel> GetLabels(FeatureClass fc)
    {
      ICollection<RegenerateLabel> matches;
      this.TryGetWithIndex("F_CLASS_ID", (object) fc.ID, out matches);
      // If the lookup leaves matches null, a new empty list is returned instead, so callers can
      // iterate without checking for null.
      return matches ?? (ICollection<RegenerateLabel>) new List<RegenerateLabel>();
    }

    public RegenerateLabel Insert(long fClassID, long labelDefID, string selectStatement, string attributes, bool active)
    {
      // The entry is built with all of its values before Add is called, and the same instance is
      // returned to the caller.
      RegenerateLabel regenerateLabel = new RegenerateLabel(this._tbConnection, fClassID, labelDefID, selectStatement, attributes, active);
      this.Add(regenerateLabel);
      return regenerateLabel;
    }

    protected override void DeleteFromDatabase(RegenerateLabel entry)
    {
      base.DeleteFromDatabase(entry);
      this._tbConnection.RegenerateLabelList.Reset();
    }
  }
}
