/*
 * Holds the TB_REGENERATE rows as Regenerate entries, created by a factory bound to the connection
 * and read from a DBTable made on first use of Table.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data
{
  public class Regenerates : MetaDataList<Regenerate>
  {
    internal const string TABLE_NAME = "TB_REGENERATE";
    private Table _table;
    private readonly TBConnection _tbConnection;

    public Regenerates([NotNull] TBConnection tbConnection)
      : base((Func<Regenerate>) (() => new Regenerate(tbConnection)))
    {
      if (tbConnection == null)
        throw new ArgumentNullException(nameof (tbConnection));
      this._tbConnection = tbConnection;
    }

    [NotNull]
    protected override Table Table
    {
      get
      {
        if (this._table == null)
          this._table = (Table) new DBTable((Connection) this._tbConnection, "TB_REGENERATE");
        return this._table;
      }
    }

    /// <summary>
    /// Returns the rules for a feature class through the F_CLASS_ID index, passing on whatever the
    /// lookup leaves in matches without substituting an empty collection.
    /// </summary>
    public ICollection<Regenerate> this[FeatureClass featureClass]
    {
      get
      {
        ICollection<Regenerate> matches;
        this.TryGetWithIndex("F_CLASS_ID", (object) featureClass.ID, out matches);
        return matches;
      }
    }
  }
}
