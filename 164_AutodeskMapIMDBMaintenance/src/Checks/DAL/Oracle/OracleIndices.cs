/*
 * Oracle index check that finds primary keys not named after their table and renames them. Analyze
 * runs two queries over tables listed as F_CLASS_NAME in TB_DICTIONARY: one for primary key
 * constraints whose name differs from the table name plus _P, and one for the indexes behind those
 * constraints. Each hit becomes a result holding the table name and the current name. Fix turns
 * selected results into ALTER statements that rename to TABLE_P.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle;

public class OracleIndices : CommonIndices
{
    #region Implementation of IIndices

    public override bool IsSupported(TBConnection connection)
    {
        return true;
    }

    public override void Analyze(Indices indices, IStatusDisplay statusDisplay)
    {
        // Progress has two steps, one per query, and a cancel is checked only before each query,
        // not between rows.
        statusDisplay.Maximum = 2;

        if (statusDisplay.CancelRequested)
        {
            return;
        }

        statusDisplay.Status = string.Format(Properties.Resources.IndicesStatusAnalyzingConstraints);
        statusDisplay.PerformStep();

        // The {0} placeholder is filled with _P. For table ROADS, a constraint named ROADS_P
        // matches the LIKE pattern and is not reported, while PK_ROADS is.
        string queryString = string.Format("select c.CONSTRAINT_NAME, t.F_CLASS_NAME from USER_CONSTRAINTS c, TB_DICTIONARY t where c.CONSTRAINT_NAME not like c.TABLE_NAME||'{0}' and c.TABLE_NAME = t.F_CLASS_NAME and c.CONSTRAINT_TYPE = 'P'", "_P");
        using (Command command = new Command(queryString, indices.Connection))
        {
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string constraintName = reader.GetString(0);
                    string tableName = reader.GetString(1);

                    indices.Results.Add(new Result(Indices.Issue.InvalidPrimaryKeyConstraintName,
                                                  tableName,
                                                  constraintName));
                }
            }
        }

        if (statusDisplay.CancelRequested)
        {
            return;
        }

        statusDisplay.Status = string.Format(Properties.Resources.IndicesStatusAnalyzingIndices);
        statusDisplay.PerformStep();
        // Reads INDEX_NAME from the same primary key constraints, so a correctly named constraint
        // can still be reported when its index has another name.
        queryString = string.Format("select c.INDEX_NAME, t.F_CLASS_NAME from USER_CONSTRAINTS c, TB_DICTIONARY t where c.INDEX_NAME not like c.TABLE_NAME||'{0}' and c.TABLE_NAME = t.F_CLASS_NAME and c.CONSTRAINT_TYPE = 'P'", "_P");
        using (Command command = new Command(queryString, indices.Connection))
        {
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string indexName = reader.GetString(0);
                    string tableName = reader.GetString(1);

                    indices.Results.Add(new Result(Indices.Issue.InvalidPrimaryKeyIndexName,
                                                  tableName,
                                                  indexName));
                }

            }
        }
    }

    public override void Fix(Indices indices, IStatusDisplay statusDisplay)
    {
        indices.FixedIssues = 0;
        // Every result is one progress step, selected or not, and a cancel leaves FixedIssues at
        // the count reached so far.
        statusDisplay.Maximum = indices.Results.Count;

        // Only results whose first value is a table name string are handled. Issue values other
        // than the two renames fall through the switch with no action and no message.
        foreach (Result result in indices.Results)
        {
            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();

            if (result.IsSelected)
            {
                if (result.Values[0] is string tableName)
                {
                    switch ((Indices.Issue)result.Issue)
                    {
                        case Indices.Issue.InvalidPrimaryKeyConstraintName:
                            {
                                statusDisplay.Status = string.Format(Properties.Resources.IndicesStatusRenamingConstraint, tableName);
                                var oldConstraintName = result.Values[1] as string;
                                // For table ROADS with constraint PK_ROADS this runs ALTER TABLE
                                // ROADS RENAME CONSTRAINT PK_ROADS TO ROADS_P, with both names
                                // placed straight into the statement text.
                                var fixQueryString = $"ALTER TABLE {tableName} RENAME CONSTRAINT {oldConstraintName} TO {tableName}_P";
                                using (Command fixCommand = new Command(fixQueryString, indices.Connection))
                                {
                                    // A zero from ExecuteNonQuery is taken as a failed rename and
                                    // gives a warning; any other return counts one fixed issue.
                                    if (fixCommand.ExecuteNonQuery() != 0)
                                    {
                                        indices.FixedIssues++;
                                    }
                                    else
                                    {
                                        indices.Messages.Add(new Message(String.Format(Properties.Resources.IndicesRenamingConstraintFailed, tableName), Status.Warning));
                                    }
                                }
                            }

                            break;
                        case Indices.Issue.InvalidPrimaryKeyIndexName:
                            {
                                statusDisplay.Status = string.Format(Properties.Resources.IndicesStatusRenamingIndex, tableName);
                                var oldIndexName = result.Values[1] as string;
                                // Same pattern for the index: ALTER INDEX PK_ROADS RENAME TO
                                // ROADS_P, counted or warned on the same ExecuteNonQuery test.
                                var fixQueryString = $"ALTER INDEX {oldIndexName} RENAME TO {tableName}_P";
                                using (Command fixCommand = new Command(fixQueryString, indices.Connection))
                                {
                                    if (fixCommand.ExecuteNonQuery() != 0)
                                    {
                                        indices.FixedIssues++;
                                    }
                                    else
                                    {
                                        indices.Messages.Add(new Message(String.Format(Properties.Resources.IndicesRenamingIndexFailed, tableName), Status.Warning));
                                    }
                                }
                            }

                            break;
                    }
                }
            }
        }
    }




    #endregion
}
