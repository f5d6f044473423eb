using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Xml.Properties;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	public partial class ConnectionToUpdateVersionNode
	{
		[NotNull] private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType));

		public ConnectionToUpdateVersionNode([NotNull] Connection connection)
		{
			// Starts with a pattern that skips every table, so nothing is loaded until a filter is
			// set.
			tableFilterPattern = TableFilterPatternSkipAll;
			// Check input
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}
			this.connection = connection;
		}

		[NotNull]
		public Connection Connection
		{
			get
			{
				return connection;
			}
		}

		[NotNull]
		protected virtual ConnectionUtils ConnectionUtils
		{
			get
			{
				if (connectionUtils == null)
				{
					// Created on first use and then reused, so its settings apply to every later
					// load.
					connectionUtils = new ConnectionUtils(Connection, logger.Value)
					{
						ReadIndexes = true,
						ReadSequences = true
					};
				}
				return connectionUtils;
			}
		}

		/// <summary>
		/// Gets/Sets a regex pattern for filtering out tables. They will only be read in if they match the pattern.
		/// </summary>
		[BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]
		[NotNull]
		public string TableFilterPattern
		{
			get
			{
				return tableFilterPattern;
			}
			[DelegationMethod]
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Try to create a new regex from this string to make sure it will work
				// ReSharper disable once ObjectCreationAsStatement
				new Regex(value);
				tableFilterPattern = value;
			}
		}

		[NotNull]
		public virtual UpdateVersionNode GetUpdateVersionNode([CanBeNull] IStatusDisplay status = null)
		{
			// Build status display
			status = status ?? new DummyStatusDisplay();
			// Relative weights of the three tasks: tables, sequences, key update. With table data
			// 450:1:83, so tables take about 84 percent of the bar; without, 71:1:12.
			StatusDisplaySequence seq = new StatusDisplaySequence(status, new[] { LoadTableData ? 450d : 71, 1, LoadTableData ? 83d : 12 })
			{
				Minimum = 0,
				Maximum = 100
			};
			// Build the version node
			UpdateVersionNode retVal = new UpdateVersionNode();
			retVal.Description.Text = String.Format(CultureInfo.CurrentCulture, Resources.DefaultVersionDescriptionOfReverseEngineeredSchema, Connection.Identifier.SafeConnectionString);
			// Load tables
			seq.NextTask();
			seq.Status = Resources.ProgressTextLoadingTables;
			retVal.Tables = LoadAllTables(new HashSet<string>(), seq);

			// Load sequences
			seq.NextTask();
			seq.Status = Resources.ProgressTextLoadingSequences;
			retVal.Sequences = ConnectionUtils.LoadSequences(seq);

			seq.NextTask();
			seq.Status = Resources.ProgressTextUpdatingResources;
			retVal.AutomaticUpdateEnabled = true;
			UpdateResourceElementKeys(retVal, seq);
			// Forces the bar to full, since the key update reports no steps of its own.
			seq.Value = seq.Maximum;
			return retVal;
		}

		protected void UpdateResourceElementKeys([NotNull] XmlUpdateNode rootNode, [CanBeNull] IStatusDisplay status = null)
		{
			RecursiveHelper.EnumerateOverItem<ResourceElement>(rootNode, UpdateKeyOfResourceElement);
		}

		private static void UpdateKeyOfResourceElement([NotNull] ResourceElement resourceElement, [CanBeNull] params object[] args)
		{
			resourceElement.UpdateKey();
		}

		/// <param name="tableNamesToExclude">The names of the tables to exclude, can't be null.</param>
		[NotNull]
		protected ObservableCollection<TableNode> LoadAllTables([NotNull] HashSet<string> tableNamesToExclude, [CanBeNull] IStatusDisplay status = null)
		{
			if (tableNamesToExclude == null)
			{
				throw new ArgumentNullException("tableNamesToExclude");
			}
			// Only real base tables are read; views, synonyms, virtual, temporary and system
			// tables are left out.
			List<ITable> tableList = Connection.GetSchemaInfo().GetAllTables().Where(table => !table.IsSynonym && !table.IsView && !table.IsVirtual && !table.IsTemporary && !table.IsSystemTable).ToList();
			status = status ?? new DummyStatusDisplay();
			status.Value = 0;
			// One step per table, skipped or not, so the bar reaches its maximum at the end of the
			// loop.
			status.Maximum = tableList.Count;
			// Matching ignores case, and IsMatch finds the pattern anywhere in the name unless the
			// pattern is anchored.
			Regex tableRegEx = new Regex(TableFilterPattern, RegexOptions.IgnoreCase);
			ObservableCollection<TableNode> tables = new ObservableCollection<TableNode>();
			// Load all tables
			foreach (ITable table in tableList)
			{
				// Check if we should exclude this table from the further check because it has been already loaded or should be skipped for some reason
				if (tableNamesToExclude.Contains(table.Name))
				{
					status.PerformStep();
					// Get next table
					continue;
				}
				// Only load this table if it matches the pattern given by user
				if (tableRegEx.IsMatch(table.Name))
				{
					DBTable dbTable = new DBTable(Connection, table.Name);
					TableNode tableNode = ConnectionUtils.LoadTable(dbTable, false, false, null, LoadTableData);
					tables.Add(tableNode);
				}
				status.PerformStep();
			}
			return tables;
		}
	}
}
