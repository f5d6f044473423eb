/*
 * Counts the rows produced by joining a source table to a target table through an intermediate
 * link table, limited to a given set of source FIDs. The params overload merges its single FID
 * with the extra FIDs and passes them to the enumerable overload. That overload checks the table
 * and field names, then builds aliased query tables. It adds up the results of one COUNT query for
 * each chunk of the IN condition, so large FID sets still give a single total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    public static class ExtensionMethods
    {
        public static int GetRelatedTableCount(
            this TBConnection connection,                
            [NotNull] string tableA,
            //                                              tableA -> intermediate table                         
            [NotNull] string intermediateToAField,
            [NotNull] string intermediateTableName,
            [NotNull] string intermediateToBField,
            //                                              intermediate table -> tableB 
            [NotNull] string tableB,
            long fidA,
            params long[] additionalFIDsA)
        {
            // The single FID is appended after the extra ones. Order does not matter, because the
            // sequence is only used in an IN condition. For example, fidA 5 with additional {7, 9}
            // gives {7, 9, 5}.
            return GetRelatedTableCount(connection, tableA, intermediateToAField, intermediateTableName,
                intermediateToBField, tableB, additionalFIDsA.Concat(new[] {fidA}));
        }

        public static int GetRelatedTableCount(
            this TBConnection connection,
            [NotNull] string tableA,
            //                                              tableA -> intermediate table                         
            [NotNull] string intermediateToAField,
            [NotNull] string intermediateTableName,
            [NotNull] string intermediateToBField,
            //                                              intermediate table -> tableB 
            [NotNull] string tableB, 
            IEnumerable<long> fidsA)
        {
            // Both null and empty names are rejected, and both cases raise ArgumentNullException
            // with the parameter's name.
            if (String.IsNullOrEmpty(tableA))
                throw new ArgumentNullException("tableA");
            if (string.IsNullOrEmpty(intermediateToAField))
                throw new ArgumentNullException("intermediateToAField");
            if (string.IsNullOrEmpty(intermediateTableName))
                throw new ArgumentNullException("intermediateTableName");
            if (string.IsNullOrEmpty(intermediateToBField))
                throw new ArgumentNullException("intermediateToBField");
            if (String.IsNullOrEmpty(tableB))
                throw new ArgumentNullException("tableB");

            var query = new Query();

            // The aliases A, B and AB keep the three table references apart in the joined query.
            // Both outer tables are joined on their FID column, while the two link columns of the
            // intermediate table are named by the caller.
            QTable tableA_QTable = new QTable(tableA, "A");
            QField tableA_QField = new QField(tableA_QTable, "FID");
            QTable tableB_QTable = new QTable(tableB, "B");
            QField tableB_QField = new QField(tableB_QTable, "FID");
            QTable intermediateTable_QTable = new QTable(intermediateTableName, "AB");
            QField intermediateTableA_QField = new QField(intermediateTable_QTable, intermediateToAField);
            QField intermediateTableB_QField = new QField(intermediateTable_QTable, intermediateToBField);
            // Holds the running total over all chunks. Each chunk's count is added here, so the
            // caller sees one sum no matter how many separate IN batches were executed.
            int result = 0;
            // The IN condition will be split in multiple conditions if the number of FIDs is too high (when it will 
            // be close to the maximum number of parameters)
            foreach (Condition whereConditionFceA in Condition.In(tableA_QField, fidsA).Split(connection))
            {
                // We cannot use distinct, since a structure that is related multiple times to the same feature
                // (i.e. two fuses on the same fuse unit) must be counted as many times.
                result +=
                    query.Select(Expression.Count).From(tableA_QTable).InnerJoin(intermediateTable_QTable,
                            Condition.Equals(tableA_QField, intermediateTableA_QField)).InnerJoin(tableB_QTable,
                            Condition.Equals(intermediateTableB_QField, tableB_QField)).Where(whereConditionFceA)
                        .Execute(
                            connection).First().GetInt32(0, 0);
            }
            return result;
        }
    }
}
