using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Structure.Common
{
    /// <summary>
    /// Provides an abstract base class for IDataCheck implementations.
    /// By default, TBConnection is used during check statement evaluation.
    /// </summary>
    public abstract class CommonDataCheck : IDataCheck
    {
        /// <summary>
        /// Both fields are checked for null in the constructor and are never reassigned.
        /// </summary>
        private readonly TBConnection tbConnection;
        private readonly DataCheck dataCheck;

        /// <summary>
        /// Provides custom data check statement pre-processing, if data check statement is to be checked for syntax only.
        /// </summary>
        /// <param name="statement">The check statement from DataCheck.DataCheckSqlStatement.</param>
        /// <returns>The processed suitable for syntax check.</returns>
        public abstract string PrepareSyntaxCheck(string statement);

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDataCheck"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="dataCheck">The data check definition.</param>
        /// <exception cref="System.ArgumentNullException">dataCheck</exception>
        public CommonDataCheck(TBConnection connection, DataCheck dataCheck)
        {
            if(connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if(dataCheck == null)
            {
                throw new ArgumentNullException("dataCheck");
            }

            tbConnection = connection;
            this.dataCheck = dataCheck;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        protected TBConnection TBConnection
        {
            get { return tbConnection; }
        }

        /// <summary>
        /// Gets the db check.
        /// </summary>
        /// <value>The db check.</value>
        protected DataCheck DataCheck
        {
            get { return dataCheck; }
        }

        /// <summary>
        /// Evaluates the check statement and returns incosistent features Id's. The
        /// method implements parsing of repeat statement.
        /// </summary>
        /// <param name="statement">The sql statement from the check description</param>
        /// <param name="checkSyntax">Indicates whether the statement is used for syntax check only.</param>
        /// <returns>
        /// Collection of features Id's.
        /// </returns>
        public virtual ICollection<long> EvaluateDataCheckStatement(string statement, bool checkSyntax)
        {
            ICollection<long> invalidFIDs;

            // The passed statement is evaluated, which may differ from the stored DataCheck
            // definition.
            if (DataCheck.IsRepeatForStructure(statement, out var checkStmt, out var dataStmt))
            {
                // Both halves of a repeat statement go through syntax preparation, so neither runs
                // unchanged during a syntax check.
                if (checkSyntax)
                {
                    checkStmt = PrepareSyntaxCheck(checkStmt);
                    dataStmt = PrepareSyntaxCheck(dataStmt);
                }
                invalidFIDs = ExecuteRepeatStatement(checkStmt, dataStmt);
            }
            else
            {
                string checkStmtSingle = statement;
                if (checkSyntax)
                {
                    checkStmtSingle = PrepareSyntaxCheck(checkStmtSingle);
                }
                invalidFIDs = ExecuteSingleStatement(checkStmtSingle);
            }
            return invalidFIDs;
        }

        /// <summary>
        /// The first column of every result row must hold an integer feature ID. Duplicate IDs are
        /// kept.
        /// </summary>
        private ICollection<long> ExecuteSingleStatement(string checkStmt)
        {
            var invalidFIDs = new List<long>();
            using (var command = new Command(checkStmt, tbConnection))
            {
                using (var dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        invalidFIDs.Add(dataReader.GetInt64(0));
                    }
                }
            }
            return invalidFIDs;
        }

        /// <summary>
        /// Runs the data statement, then runs the check statement once for each data row. IDs from
        /// every run are added to one list.
        /// </summary>
        private ICollection<long> ExecuteRepeatStatement(string checkStmt, string dataStmt)
        {
            var invalidFIDs = new List<long>();
            using (var command = new Command(dataStmt, tbConnection))
            {
                using (var dataReader = command.ExecuteReader())
                {
                    int valCount = dataReader.FieldCount;
                    while (dataReader.Read())
                    {
                        // The check statement is upper-cased, and so are the substituted values.
                        // Placeholders are therefore matched as "$" plus the upper-cased column
                        // name.
                        string dataCheckStmt = checkStmt.ToUpper();
                        int[] order = new int[valCount];
                        for (int k = 0; k < valCount; k++)
                        {
                            order[k] = k;
                        }
                        Array.Sort(order, (a, b) => dataReader.GetName(b).Length.CompareTo(dataReader.GetName(a).Length));
                        foreach (int i in order)
                        {
                            // Longer column names are replaced first, so "$A" does not change
                            // part of "$AB".
                            dataCheckStmt = dataCheckStmt.Replace(
                                string.Format("${0}",
                                dataReader.GetName(i)),
                                dataReader.GetValue(i).ToString().ToUpper().Replace("'", "''")
                                );
                        }

                        using (var commandInp = new Command(dataCheckStmt, tbConnection))
                        {
                            using (var dataReaderInp = commandInp.ExecuteReader())
                            {
                                while (dataReaderInp.Read())
                                {
                                    invalidFIDs.Add(dataReaderInp.GetInt64(0));
                                }
                            }
                        }
                    }
                }
            }
            return invalidFIDs;
        }
    }
}
