using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Xml.Properties;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// This class scans an AIMDatabase for tables, primary keys and sequences. It creates an UpdateVersionNode tree
    /// and sets some values automatically as per default.
    /// </summary>
    /// <remarks>
    /// If the resulting tree is not consistent according to the rules in the XmlUpdateNode class, the following steps
    /// may be complaint:
    /// - Attended scan by an AIM engineer to set or check (likely) wrong values.
    /// - Manual corrections of the resulting tree.
    /// </remarks>
    public partial class ConnectionToUpdateVersionNode
    {
        /// <summary>
        /// Gets or sets whether the data rows of the tables are read as well.
        /// </summary>
        public bool LoadTableData { get; set; }

        private static readonly Lazy <ILog> logger =
            new Lazy <ILog> (() => LogManager.GetLogger (MethodBase.GetCurrentMethod().DeclaringType));

        private readonly Connection connection;

        private ConnectionUtils connectionUtils;

        private string tableFilterPattern;

        /// <summary>A <see cref="TableFilterPattern"/> that no table name matches, so no extra table is collected.</summary>
        public const string TableFilterPatternSkipAll = "^$";

        /// <summary>
        /// Constructs a new instance for the specified connection.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connection"/> is a null reference.
        /// </exception>
        public ConnectionToUpdateVersionNode ([NotNull] Connection connection)
        {
            // We do not want to load Autodesk's system artifacts.
            tableFilterPattern = TableFilterPatternSkipAll;

            if (connection == null)
                throw new ArgumentNullException ("connection");

            this.connection = connection;
        }

        /// <summary>
        /// Gets the connection which has been specified for the current instance.
        /// </summary>
        [NotNull]
        public Connection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets the connection object initialized with <see cref="Connection"/>. If the connection object does not exist
        /// yet, it will be created by this property. Thus it is always safe to call methods of the object, because it
        /// is always present.
        /// </summary>
        [NotNull]
        protected virtual ConnectionUtils ConnectionUtils
        {
            get
            {
                // Indexes and sequences are switched on here because GetUpdateVersionNode calls
                // LoadSequences.
                if (connectionUtils == null)
                    connectionUtils = new ConnectionUtils (Connection, logger.Value) {ReadIndexes = true, ReadSequences = true};

                return connectionUtils;
            }
        }

        /// <summary>
        /// Gets or sets the regular expression string that limits the table names which IUM will collect.
        /// </summary>
        [NotNull, BlameCallerForException (typeof (ArgumentException), MatchInheriting = false)]
        public string TableFilterPattern
        {
            get { return tableFilterPattern; }

            [DelegationMethod]
            set
            {
                if (value == null)
                    throw new ArgumentNullException ("value");
                // The pattern is compiled only to check it; an invalid pattern throws here and the
                // old value stays in place.
                new Regex (value);
                tableFilterPattern = value;
            }
        }

        /// <summary>
        /// Gathers the content of the linked <see cref="Connection"/> and puts them into a new tree of
        /// <see cref="UpdateVersionNode"/> elements. Some values are initialized with a loose default context already.
        /// </summary>
        /// <param name="status">A progress interface to report the amount of tasks done.</param>
        /// <returns>A full <see cref="UpdateVersionNode"/> tree initialized with the content of the
        /// <see cref="Connection"/>.</returns>
        [NotNull]
        public virtual UpdateVersionNode GetUpdateVersionNode ([CanBeNull] IStatusDisplay status = null)
        {
            status = status ?? new DummyStatusDisplay();
            // The weights divide the 0 to 100 range across three tasks: tables, sequences and
            // resource keys. With LoadTableData, tables take 450 of 534 parts, about 84 percent;
            // without it, 71 of 84, also about 84 percent.
            var progressController = new StatusDisplaySequence (status, new int[] {LoadTableData ? 450 : 71, 1, LoadTableData ? 83 : 12})
            {
                Minimum = 0,
                Maximum = 100,
            };

            var result = new UpdateVersionNode();
            result.Description.Text = string.Format (CultureInfo.CurrentCulture, Resources.DefaultVersionDescriptionOfReverseEngineeredSchema, Connection.Identifier.SafeConnectionString);

            progressController.NextTask();
            progressController.Status = Resources.ProgressTextLoadingTables;
            // An empty exclusion set means every table that passes the filter is loaded.
            result.Tables = LoadAllTables (new HashSet <string> (), progressController);
            progressController.NextTask();
            progressController.Status = Resources.ProgressTextLoadingSequences;
            result.Sequences = ConnectionUtils.LoadSequences (progressController);
            progressController.NextTask();
            progressController.Status = Resources.ProgressTextUpdatingResources;
            result.AutomaticUpdateEnabled = true;

            // Keys are updated only after tables and sequences are attached, so every resource
            // element in the finished tree is reached.
            UpdateResourceElementKeys (result, progressController);

            progressController.Value = progressController.Maximum;

            return result;
        }

        /// <summary>
        /// Updates the key values of the complete tree to make them unique.
        /// </summary>
        protected void UpdateResourceElementKeys ([NotNull] XmlUpdateNode rootNode, [CanBeNull] IStatusDisplay status = null)
        {
            // The status argument is not used, so this step reports no progress of its own.
            RecursiveHelper.EnumerateOverItem <ResourceElement> (rootNode, UpdateKeyOfResourceElement);
        }

        private static void UpdateKeyOfResourceElement ([NotNull] ResourceElement resourceElement, [CanBeNull] params object[] args)
        {
            resourceElement.UpdateKey();
        }

        /// <summary>
        /// Fetches all tables which match the <see cref="TableFilterPattern"/> but are not mentioned in
        /// <paramref name="tableNamesToExclude"/>.
        /// </summary>
        /// <remarks>
        /// The tables are converted into <see cref="TableNode"/> objects. Every set attribute, constraint, foreign
        /// key and index is initialized with a loose default context and all fields are set.
        /// </remarks>
        /// <param name="status">The status the process will indicate.</param>
        [NotNull]
        protected ObservableCollection <TableNode> LoadAllTables ([NotNull] HashSet <string> tableNamesToExclude, [CanBeNull] IStatusDisplay status = null)
        {
            if (tableNamesToExclude == null)
                throw new ArgumentNullException ("tableNamesToExclude");

            // Only real tables are considered; synonyms, views, virtual, temporary and system
            // tables are never scanned.
            var genuineTables = Connection.GetSchemaInfo().GetAllTables().Where(table => !table.IsSynonym && !table.IsView && !table.IsVirtual && !table.IsTemporary && !table.IsSystemTable).ToList();

            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            // The maximum counts every genuine table, including excluded and filtered ones, so
            // each one performs a step to keep the bar reaching its end.
            status.Maximum = genuineTables.Count;

            // Matching ignores case, and IsMatch is not anchored, so a pattern matches any part of
            // a table name unless it uses ^ and $.
            var tableFilter = new Regex (TableFilterPattern, RegexOptions.IgnoreCase);
            var result = new ObservableCollection<TableNode> ();
            foreach (var genuineTable in genuineTables)
            {
                // Exclusion uses the set's own comparer, which is ordinal for a plain HashSet,
                // unlike the case-insensitive filter.
                if (tableNamesToExclude.Contains (genuineTable.Name))
                {
                    status.PerformStep();
                    continue;
                }

                if (tableFilter.IsMatch(genuineTable.Name))
                {
                    var dbTable = new DBTable (Connection, genuineTable.Name);
                    var table = ConnectionUtils.LoadTable(dbTable, false, false, null, LoadTableData);

                    result.Add (table);
                }

                status.PerformStep();
            }

            return result;
        }
    }
}
