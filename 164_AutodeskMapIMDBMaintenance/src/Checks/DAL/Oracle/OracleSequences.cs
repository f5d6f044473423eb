/*
 * Oracle version of the sequence check that reads sequence state from USER_SEQUENCES instead of
 * the structure support, so analysis reads no sequence values. For each sequence named like TB_%,
 * other than TB_UFID_S, it derives the table name and checks the table's integer primary key. The
 * database then computes the gap between the key maximum and LAST_NUMBER. Fix and IsSupported come
 * unchanged from CommonSequences, which advances each selected sequence by the stored amount.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle;

public class OracleSequences : CommonSequences
{
    #region Implementation of ISequences

    public override void Analyze(Sequences sequences, IStatusDisplay statusDisplay)
    {
        // Progress is a single step taken before the query, so the display does not advance per
        // sequence, but a cancel is still checked on each row.
        statusDisplay.Maximum = 1;
        statusDisplay.PerformStep();
        statusDisplay.Status = Properties.Resources.SequencesStatusAnalyzing;

        const string queryString = "select sequence_name, last_number from user_sequences where sequence_name like 'TB_%'";
        using (Command command = new Command(queryString, sequences.Connection))
        {
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (statusDisplay.CancelRequested)
                    {
                        return;
                    }

                    string seqName = reader.GetString(0);
                    long lastNumber = reader.GetInt64(1);

                    if (!seqName.Equals("TB_UFID_S"))
                    {
                        string tableName = null;

                        // As in CommonSequences, a _S or _S1 suffix is removed, so TB_ROADS_S
                        // gives TB_ROADS. Other names leave tableName null and are ignored.
                        if (seqName.EndsWith("_S", StringComparison.Ordinal))
                        {
                            tableName = seqName.Remove(seqName.Length - 2);
                        }
                        else if (seqName.EndsWith("_S1", StringComparison.Ordinal))
                        {
                            tableName = seqName.Remove(seqName.Length - 3);
                        }

                        if (!string.IsNullOrEmpty(tableName))
                        {
                            // The table is looked up by name through DBTable, not through the
                            // schema info used by CommonSequences.
                            DBTable table = new DBTable(sequences.Connection, tableName);

                            // Tables that do not exist or have no primary key are skipped
                            // silently. A key whose type is not Integer gives a warning naming the
                            // table, the key and the sequence.
                            if (table.Exists() && table.Attributes.PrimaryKey != null)
                            {
                                if (table.Attributes.PrimaryKey.Type != DataType.Integer)
                                {
                                    string message = string.Format(Properties.Resources.SequencesNotAValidPrimaryKeyType, table.Name, table.Attributes.PrimaryKey.Name, seqName);
                                    sequences.Messages.Add(new Message(message, Status.Warning));
                                }
                                else
                                {
                                    // The database computes the gap. For example, with max key 120
                                    // and LAST_NUMBER 100 the result is 20, and the issue is
                                    // raised when this is zero or above. The result stores the
                                    // gap plus one, the amount Fix must advance the sequence.
                                    string maxQueryString = $"select max({table.Attributes.PrimaryKey.Name}) - {lastNumber} from {table.Name}";
                                    using (Command command1 = new Command(maxQueryString, sequences.Connection))
                                    {
                                        try
                                        {
                                            var res = command1.ExecuteScalar();
                                            // An empty table yields a null maximum, returned as
                                            // DBNull, and gets no result.
                                            if (res != DBNull.Value)
                                            {
                                                long diff = Convert.ToInt64(res);
                                                if (diff >= 0)
                                                {
                                                    sequences.Results.Add(new Result(Sequences.Issue.ValueNotCorrect, seqName, diff + 1));
                                                }
                                            }
                                        }
                                        catch (DatabaseException e)
                                        {
                                            // A failing query is logged as an error for that
                                            // table, and the loop moves on to the next sequence.
                                            sequences.Messages.Add(new Error(e, table.Name));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion
}
