/*
 * Checks that each table's key sequence is ahead of the largest key already stored, and on Fix
 * moves lagging sequences forward. Analyze lists sequence names through the structure support and
 * maps each name to a table. It keeps only tables with a single Int32 or Int64 key of scale zero,
 * compares the sequence's next value with the column maximum, and records the shortfall plus one.
 * Fix reads each selected sequence again and resets it forward by that stored amount, then resets
 * the connection's FID sequence.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

public class CommonSequences : ISequences
{
    #region Implementation of ISequences

    public virtual bool IsSupported(TBConnection connection)
    {
        return true;
    }

    public virtual void Analyze(Sequences sequences, IStatusDisplay statusDisplay)
    {
        ISchemaInfo schemaInfo = sequences.Connection.GetSchemaInfo();
        IStructureSupport structureSupport = Factory.GetInstance(sequences.Connection).CreateStructureSupport(sequences.Connection);

        ICollection<string> allSequences = structureSupport.GetSequenceNames();

        statusDisplay.Maximum = allSequences.Count;
        statusDisplay.Status = Properties.Resources.SequencesStatusAnalyzing;

        foreach (string seqName in allSequences)
        {
            statusDisplay.PerformStep();

            // TB_UFID_S is never compared with a table, even though its name ends in _S.
            if (seqName.Equals("TB_UFID_S"))
            {
                continue;
            }
            // A name ending in _S or _S1 loses that suffix to give the table name, so ROADS_S and
            // ROADS_S1 both give ROADS. Any other name leaves tableName null and is skipped below.
            string tableName = null;

            // See which table this sequence belongs to
            if (seqName.EndsWith("_S", StringComparison.Ordinal))
            {
                tableName = seqName.Remove(seqName.Length - 2); // remove '_S'
            }
            else if (seqName.EndsWith("_S1", StringComparison.Ordinal))
            {
                tableName = seqName.Remove(seqName.Length - 3); // remove '_S1'
            }

            // Continue if the sequence is not a standard sequence
            if (string.IsNullOrEmpty(tableName) || !schemaInfo.TryGetTable(tableName, out ITable table))
            {
                continue;
            }

            // See if primary key exists and is an integer
            if (table.PrimaryKey == null || table.PrimaryKey.Count != 1 || (table.PrimaryKey[0].DbDataType != DbDataType.Int32 && table.PrimaryKey[0].DbDataType != DbDataType.Int64))
            {
                continue;
            }

            // distinguish increment factors
            long nextSeqValue, diffValue;
            if (table.PrimaryKey[0].Scale == 0)
            {
                nextSeqValue = structureSupport.GetSequenceValueAndIncrement(seqName);
                structureSupport.ResetSequence(seqName, nextSeqValue);

                diffValue = 0;
                // The query returns the column maximum as one record; an empty table gives a null
                // maximum, which counts as 0.
                foreach (Record record in new Query().Select(new QField(table.PrimaryKey[0]).Max).From(new QTable(table)).Execute(sequences.Connection))
                {
                    diffValue = record.GetInt64(0) ?? 0;
                }

                // A shortfall is recorded when the next value does not exceed the maximum. For
                // example, next value 100 and maximum 120 give 21, which Fix adds to the value it
                // reads, giving 121.
                if (nextSeqValue <= diffValue)
                {
                    long diff = diffValue - nextSeqValue + 1;
                    sequences.Results.Add(new Result(Sequences.Issue.ValueNotCorrect, seqName, diff));
                }
            }
        }
    }

    public virtual void Fix(Sequences sequences, IStatusDisplay statusDisplay)
    {
        sequences.FixedIssues = 0;
        statusDisplay.Maximum = sequences.Results.Count;

        IStructureSupport structureSupport = Factory.GetInstance(sequences.Connection).CreateStructureSupport(sequences.Connection);
        foreach (Result result in sequences.Results)
        {
            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();

            if (result.IsSelected)
            {
                string sequenceName = result.Values[0] as string;
                // Values[1] is unboxed as long, which matches the long stored by Analyze. A value
                // of 1 gets no reset, so the single GetSequenceValueAndIncrement call is the only
                // change made.
                long value = (long)result.Values[1];

                if (sequenceName != null)
                {
                    statusDisplay.Status = string.Format(Properties.Resources.SequencesStatusFixing, sequenceName);

                    long sequenceValue = structureSupport.GetSequenceValueAndIncrement(sequenceName);

                    if (value != 1)
                    {
                        structureSupport.ResetSequence(sequenceName, sequenceValue + value);
                    }

                    sequences.FixedIssues = sequences.FixedIssues + 1;

                    sequences.Messages.Add(new Message(string.Format(Properties.Resources.SequencesValueFixed, sequenceName), Status.Information));
                }
            }
        }

        // Runs after the loop whether or not any result was selected, but a cancel returns before
        // reaching it.
        sequences.Connection.ResetFIDSequence();
    }

    #endregion
}
