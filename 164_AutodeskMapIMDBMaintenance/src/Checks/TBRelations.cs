/*
 * Validates each active table relation. It checks in order that the parent table exists, the
 * parent column exists, the child table exists and the child column exists, and that no other
 * relation repeats the same column pair. Only the first failing check is reported per relation.
 * Table lookups and seen column keys are cached in case-insensitive collections shared across the
 * whole Analyze run. Fix removes each selected relation from Connection.Relations, whatever its
 * issue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
  /// <summary>
  /// The 'Table Relations Check'.
  /// </summary>
  public class TBRelations : DatabaseCheck, IFixable
  {
    /// <summary>
    /// Enum with all supported issues.
    /// </summary>
    public enum Issue
    {
      /// <summary> Parent table/view not found</summary>
      [LRKeyDescription("TBRelationsParentTableOrViewNotFound")]
      ParentTableOrViewNotFound,
      /// <summary> Parent column not found</summary>
      [LRKeyDescription("TBRelationsParentColumnNotFound")]
      ParentColumnNotFound,
      /// <summary> Child table/view not found</summary>
      [LRKeyDescription("TBRelationsChildTableOrViewNotFound")]
      ChildTableOrViewNotFound,
      /// <summary> Child column not found</summary>
      [LRKeyDescription("TBRelationsChildColumnNotFound")]
      ChildColumnNotFound,
      /// <summary> Duplicate entry</summary>
      [LRKeyDescription("TBRelationsEntryAlreadyExists")]
      EntryAlreadyExists
    }

    /// <summary>
    /// The 'Table Relations Check'.
    /// </summary>
    public TBRelations()
    {
      // Each Result stores the relation ID, an info text and the Relation object, in that order.
      // Fix reads indexes 0 and 2.
      ResultsTitle = new [] { Resources.ResultColumnRelationID, Resources.ResultColumnInfo };
    }

    /// <summary>
    /// Number of fixed issues.
    /// </summary>
    public int? FixedIssues { get; set; }

    /// <summary>
    /// The 'Table Relations Check' title.
    /// </summary>
    public override string Title
    {
      get
      {
        return Resources.TBRelationTitle;
      }
    }

    /// <summary>
    /// The 'Table Relations Check' description.
    /// </summary>
    public override string Description
    {
      get
      {
        return Resources.TBRelationDescription;
      }
    }

    /// <summary>
    /// Starts the 'Table Relations Check'.
    /// </summary>
    /// <param name="statusDisplay">Implementation of the the IStatusDisplay interface.</param>
    public override void Analyze(IStatusDisplay statusDisplay)
    {
      if (statusDisplay.CancelRequested)
      {
        return;
      }
      
      // A list snapshot gives a fixed count for the progress maximum.
      List <Relation> relations = Connection.Relations.ToList ();

      statusDisplay.Maximum = relations.Count;

      // Serves two purposes. It tracks "table.column" keys whose column was already checked, and
      // "parent-child" keys used to spot duplicate relations. Put is used as
      // add-and-report-if-new.
      Autodesk.Map.IM.Collections.Generic.HashSet<string> columns = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
      // Caches one DBTable per name, storing null for names not valid on the database, so each
      // table is checked only once. Names that differ only by case share an entry.
      HashMap<string, Table> tables = new HashMap<string, Table>(StringComparer.InvariantCultureIgnoreCase);

      statusDisplay.Status = Resources.AnalyzingTableRelations;

      foreach (Relation relation in relations)
      {
        statusDisplay.PerformStep();

        if (statusDisplay.CancelRequested)
        {
          return;
        }

        if (relation.Active)
        {
          Table parent = null;
          Table child = null;

          // An empty parent name leaves parent null, which is reported as
          // ParentTableOrViewNotFound.
          if (!string.IsNullOrEmpty(relation.ParentTableName))
          {
            if (!tables.TryGetValue(relation.ParentTableName, out parent))
            {
              parent = new DBTable(Connection, relation.ParentTableName);
              if (!parent.IsValidOnDb())
              {
                parent = null;
              }
              tables.Add(relation.ParentTableName, parent);
            }
            if (statusDisplay.CancelRequested)
            {
              return;
            }
          }
          // Same caching as for the parent. A name cached as invalid comes back as null.
          if (!string.IsNullOrEmpty(relation.ChildTableName) && !tables.TryGetValue(relation.ChildTableName, out child))
          {
            child = new DBTable(Connection, relation.ChildTableName);
            if (!child.IsValidOnDb())
            {
              child = null;
            }
            tables.Add(relation.ChildTableName, child);
          }

          if (parent == null)
          {
            Results.Add(new Result(Issue.ParentTableOrViewNotFound, relation.ID, relation.ParentTableName, relation));
          }
          else
          {
            if (statusDisplay.CancelRequested)
            {
              return;
            }

            // Attributes is searched only the first time a key such as "TB_A.ID" is put, so later
            // relations using that key skip the column lookup.
            if (columns.Put (relation.ParentTableName + '.' + relation.ParentColumnName) && !parent.Attributes.Contains(relation.ParentColumnName))
            {
              Results.Add(new Result(Issue.ParentColumnNotFound, relation.ID, relation.ParentTableName + '.' + relation.ParentColumnName, relation));
            }
            else if (child == null)
            {
              Results.Add(new Result(Issue.ChildTableOrViewNotFound, relation.ID, relation.ChildTableName, relation));
            }
            else
            {
              if (statusDisplay.CancelRequested)
              {
                return;
              }

              // Only reached when the parent table, parent column and child table all passed.
              if (columns.Put (relation.ChildTableName + '.' + relation.ChildColumnName) && !child.Attributes.Contains(relation.ChildColumnName))
              {
                Results.Add(new Result(Issue.ChildColumnNotFound, relation.ID, relation.ChildTableName + '.' + relation.ChildColumnName, relation));
              }
              else if (!columns.Put(relation.ParentTableName + '.' + relation.ParentColumnName + '-' + relation.ChildTableName + '.' + relation.ChildColumnName))
              {
                Results.Add(new Result(Issue.EntryAlreadyExists, relation.ID, relation.ParentTableName + '.' + relation.ParentColumnName +
                                                    " <-> " + relation.ChildTableName + '.' + relation.ChildColumnName, relation));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Starts the 'Table Relations Check' fix.
    /// </summary>
    /// <param name="statusDisplay">Implementation of the the IStatusDisplay interface.</param>
    public void Fix(IStatusDisplay statusDisplay)
    {
      // FixedIssues counts only relations that were actually removed.
      FixedIssues = 0;
      statusDisplay.Maximum = Results.Count;
      
      foreach (Result row in Results)
      {
        if (statusDisplay.CancelRequested)
        {
          return;
        }

        statusDisplay.PerformStep();

        if (row.IsSelected)
        {
          // Index 0 holds relation.ID, as stored by Analyze. It is read before the try so the
          // error message can name it.
          long relationID = (long)row.Values[0];

          try
          {
            // Index 2 holds the Relation object itself.
            Relation relation = row.Values[2] as Relation;

            if (relation == null)
            {
              Messages.Add(new Message(string.Format(Resources.Relation0NotFound, relationID), Status.Warning));
              continue;
            }

            // Every issue type is fixed the same way, by deleting the relation. If Remove returns
            // false, only an informational message is logged.
            if (Connection.Relations.Remove(relation))
            {
              Messages.Add(new Message(string.Format(Resources.RemovedRelation0Between12And34, relation.ID, relation.ParentTableName, relation.ParentColumnName, relation.ChildTableName, relation.ChildColumnName), Status.Information));
              ++FixedIssues;
            }
            else
            {
              Messages.Add(new Message(string.Format(Resources.FailedToRemovedTheRelation0, relationID), Status.Information));
            }
          }
          catch (DatabaseException ex)
          {
            // The DatabaseException is logged with the relation ID, and the loop continues with
            // the next row.
            Messages.Add(new Error(ex, relationID));
          }
        }
      }
    }
  }
}
