/*
 * Loads base features and their tracing links for a logical topology from the database, in batches
 * of at most 200 feature ids. The constructor turns cost-function and stop-condition SQL fragments
 * (or each base class's length attribute) into two query templates. One runs over the connectivity
 * class and returns both endpoint features of every connection with a summed cost and a stop flag;
 * the other runs over TB_UFID for features without connections.
 * ReadAndAddBaseFeaturesWithTracingLinks fills the where clause with the requested fids, either
 * through a cached, prepared, zero-padded parameter command or through a literal IN list on SQL
 * Server. It then builds tracing links by flow direction, attaches them to each requested feature,
 * falls back to the unconnected query and records any still missing fid with a null feature.
 * Cached commands are used under a lock on the command array and released by Dispose.
 */
namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Doc.Topologies;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Exception.DbException;
    using Autodesk.Map.IM.Tools;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Provides mean for reading trace features and traceable links from 
    /// database.
    /// </summary>
    /// <remarks>
    /// It contains some specified method for fast trace loading and supports
    /// any database.
    /// </remarks>
    public class DbReader : IDbReader, System.IDisposable
    {
        /// <summary>
        /// Upper bound on fids per read: GetCommand and BuildInList throw ArgumentException above
        /// it, and BestReadingSize reports it.
        /// </summary>
        private const int maxReadingSize = 200;
        /// <summary>
        /// Growth ratio between successive prepared-command parameter counts; see the size loop at
        /// the end of the constructor.
        /// </summary>
        private const double preparedStatementFactor = 1.3217;
        private readonly Autodesk.Map.IM.Data.Provider.Connection connection;
        private readonly Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology;
        /// <summary>
        /// Connectivity query template; after construction its only format slot is the {0} after
        /// alias c, which receives the where clause.
        /// </summary>
        private readonly string sql;
        /// <summary>
        /// Unconnected-feature query template over TB_UFID, likewise with one {0} slot after alias
        /// u for the where clause.
        /// </summary>
        private readonly string sqlUnconnected;
        /// <summary>
        /// Ascending parameter counts of the prepared commands, from 1 up to 200; only set when
        /// useDataParameters is true.
        /// </summary>
        private readonly int[] commandSizes;
        private readonly bool useDataParameters;

        /// <summary>
        /// Lazily prepared commands, one per entry of commandSizes at the same index. The array
        /// also serves as the lock object around their use, and Dispose sets it to null.
        /// </summary>
        private Autodesk.Map.IM.Data.Provider.Command[] commands;

        /// <summary>
        /// Initializes a new instance of <see cref="DbReader"/>.
        /// </summary>
        /// <param name="connection">
        /// A connection which contains the 
        /// <paramref name="topology"/>.
        /// </param>
        /// <param name="topology">
        /// A logical topology which provides the model for tracing.
        /// </param>
        /// <param name="costFunctions">
        /// A collection of strings representing cost functions from a topology.
        /// </param>
        /// <param name="stopConditions">
        /// A collection of strings representing stop conditions from a topology.
        /// </param>
        /// <remarks>
        /// The <paramref name="costFunctions"/> and <paramref name="stopConditions"/>
        /// contain SQL fragments in which <c>&amp;fid</c> and <c>&amp;f_class_id</c>
        /// are replaced by the fid and the class id of the base feature.
        /// <para>
        /// The results of the cost functions are summed, treating null as 0.
        /// A base feature is a stop feature when any stop condition returns a
        /// value that is not null. Without cost functions, the length attribute
        /// of each base class is used as the cost.
        /// </para>
        /// </remarks>
        public DbReader(
            Autodesk.Map.IM.Data.Provider.Connection connection, 
            Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology,
            ICollection<string> costFunctions, 
            ICollection<string> stopConditions)
        {
            this.connection = connection;
            this.topology = topology;

            // Because some database do not support prepared statements 
            // this flag will determine whether or not we should use DataParameters
            // for preparing sql.
            if(StringComparer.OrdinalIgnoreCase.Equals("SQL Server", connection.Identifier.DatabaseType))
            {
                this.useDataParameters = false;
            }
            else
            {
                this.useDataParameters = true;
            }

            List<string> cfSql;

            // Without cost functions, each base class that has a LENGTH attribute (2D classes) or
            // LENGTH3D attribute (others) adds a subquery template keyed only by {0}. If no class
            // has one, the list stays empty and every cost becomes the constant 1.
            if ((costFunctions == null) || (costFunctions.Count == 0))
            {
                cfSql = new List<string>();
                // The provider's SQL builder writes the attribute and table names into each
                // subquery in the form the database expects.
                var builder = Data.DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);

                foreach (Autodesk.Map.IM.Data.FeatureClass fc in topology.BaseClasses)
                {
                    ITable table = this.connection.GetSchemaInfo().GetTable(fc.Name);
                    IAttribute atr = null;

                    // feature classes without a length attribute contribute no cost function
                    table.TryGetAttribute(((Autodesk.Map.IM.Data.Table)fc).Dimensions == 2 ? "LENGTH" : "LENGTH3D", out atr);
                    if (atr != null)
                    {
                        StringBuilder temp = new StringBuilder();
                        temp.Append("select ");
                        builder.AppendAttributeName(temp, atr);
                        temp.Append(" from ");
                        builder.AppendTableName(temp, table);
                        temp.Append(" where FID = {0} ");
                        cfSql.Add(temp.ToString());
                    }
                }
            }
            else
            {
                cfSql = new List<string>();
                foreach (string costFunction in costFunctions)
                {
                    // Whitespace is collapsed before the placeholders are replaced. &fid becomes
                    // {0} and &f_class_id becomes {1}; AppendFunctions later fills them with the
                    // fid and class id columns of the from or to endpoint.
                    string tempSql = ReplaceWhitespace(costFunction);
                    // we use the {0} index here to produce a sql statement which uses the fid
                    // and another sql which uses the fid and the class id.
                    tempSql = tempSql.Replace("&fid", "{0}");
                    tempSql = tempSql.Replace("&f_class_id", "{1}");
                    cfSql.Add(tempSql);
                }
            }

            List<string> scSql = new List<string>();
            if ((stopConditions != null) && (stopConditions.Count > 0))
            {
                foreach (string stopCondition in stopConditions)
                {
                    // we use the {0} index here to produce a sql statement which uses the fid
                    // and another sql which uses the class id
                    string tempSql = ReplaceWhitespace(stopCondition);
                    tempSql = tempSql.Replace("&fid", "{0}");
                    tempSql = tempSql.Replace("&f_class_id", "{1}");
                    scSql.Add(tempSql);
                }
            }

            // sql 1
            StringBuilder sqlBuilder = new StringBuilder();
            // Outer column order is fixed: 0 FID, 1 FID_FROM, 2 F_CLASS_ID_FROM, 3 COST_FROM, 4
            // STOP_FROM, 5 FID_TO, 6 F_CLASS_ID_TO, 7 COST_TO, 8 STOP_TO, 9 FLOW. The reader reads
            // by these ordinals, so any reordering here must be matched there.
            sqlBuilder.Append("select FID, FID_FROM, F_CLASS_ID_FROM, ");
            if (cfSql.Count == 0)
            {
                // With no cost subqueries each feature costs 1; likewise, with no stop conditions
                // STOP is the constant 0.
                sqlBuilder.Append("1 as COST_FROM, ");
            }
            else
            {
                AppendCostFunctionSum(sqlBuilder, cfSql.Count, "CF");
                sqlBuilder.Append(" as COST_FROM, ");
            }

            if (scSql.Count == 0)
            {
                sqlBuilder.Append("0 as STOP_FROM, ");
            }
            else
            {
                AppendStopConditionOr(sqlBuilder, scSql.Count, "SF");
                sqlBuilder.Append(" as STOP_FROM, ");
            }

            sqlBuilder.Append("FID_TO, F_CLASS_ID_TO, ");
            if (cfSql.Count == 0)
            {
                sqlBuilder.Append("1 as COST_TO, ");
            }
            else
            {
                AppendCostFunctionSum(sqlBuilder, cfSql.Count, "CT");
                sqlBuilder.Append(" as COST_TO, ");
            }

            if (scSql.Count == 0)
            {
                sqlBuilder.Append("0 as STOP_TO, ");
            }
            else
            {
                AppendStopConditionOr(sqlBuilder, scSql.Count, "ST");
                sqlBuilder.Append(" as STOP_TO, ");
            }

            sqlBuilder.Append(" FLOW from (");

            // sql 2
            sqlBuilder.Append("select FID, FID_FROM, F_CLASS_ID_FROM, ");
            // The inner select computes each subquery as its own column: CF/SF for the from side
            // and CT/ST for the to side, numbered from 0. The outer select combines them by these
            // aliases; each entry ends with ", " so the next column name follows directly.
            AppendFunctions(sqlBuilder, cfSql, "c.FID_FROM", "c.F_CLASS_ID_FROM", "CF");
            AppendFunctions(sqlBuilder, scSql, "c.FID_FROM", "c.F_CLASS_ID_FROM", "SF");

            sqlBuilder.Append("FID_TO, F_CLASS_ID_TO, ");
            AppendFunctions(sqlBuilder, cfSql, "c.FID_TO", "c.F_CLASS_ID_TO", "CT");
            AppendFunctions(sqlBuilder, scSql, "c.FID_TO", "c.F_CLASS_ID_TO", "ST");

            sqlBuilder.Append(" FLOW from ");
            sqlBuilder.Append(topology.ConnectivityClass.Name);
            // Alias c is what the inner subqueries and the where clause refer to, and alias i
            // names the derived table.
            sqlBuilder.Append(" c{0}) i");
            this.sql = sqlBuilder.ToString();

            // sql unconnected
            StringBuilder sqlUnconnectedBuilder = new StringBuilder();
            // Same two-level structure for unconnected features, read by ordinal as 0 FID, 1
            // F_CLASS_ID, 2 COST, 3 STOP.
            sqlUnconnectedBuilder.Append("select FID, F_CLASS_ID, ");
            if (cfSql.Count == 0)
            {
                sqlUnconnectedBuilder.Append("1 as COST, ");
            }
            else
            {
                AppendCostFunctionSum(sqlUnconnectedBuilder, cfSql.Count, "C");
                sqlUnconnectedBuilder.Append(" as COST, ");
            }

            if (scSql.Count == 0)
            {
                sqlUnconnectedBuilder.Append("0 as STOP ");
            }
            else
            {
                AppendStopConditionOr(sqlUnconnectedBuilder, scSql.Count, "S");
                sqlUnconnectedBuilder.Append(" as STOP ");
            }

            sqlUnconnectedBuilder.Append("from (");
            sqlUnconnectedBuilder.Append("select FID, F_CLASS_ID, ");
            AppendFunctions(sqlUnconnectedBuilder, cfSql, "u.FID", "u.F_CLASS_ID", "C");
            AppendFunctions(sqlUnconnectedBuilder, scSql, "u.FID", "u.F_CLASS_ID", "S");

            // delete comma at end
            sqlUnconnectedBuilder.Length -= 2;
            // Cutting the trailing ", " also works when both lists are empty, since it then strips
            // the one after F_CLASS_ID, so the column list always ends cleanly before this from
            // clause.
            sqlUnconnectedBuilder.Append(" from TB_UFID u{0}) i");
            this.sqlUnconnected = sqlUnconnectedBuilder.ToString();

            if (this.useDataParameters)
            {
                // Sizes grow geometrically and are truncated and deduplicated: 1, 2, 3, 4, 5, 7,
                // 9, 12, 16, 21, 28, 37, 49, 65, 86, 114, 151, 200. The loop ends after the first
                // value at or above 200, so the last size covers any allowed request and a few
                // prepared commands serve every batch size.
                List<int> sizes = new List<int>();
                sizes.Add(1);
                for (double fCount = 1; fCount < maxReadingSize; )
                {
                    fCount *= preparedStatementFactor;

                    int iCount = (int)fCount;
                    if (iCount != sizes[sizes.Count - 1])
                    {
                        sizes.Add(iCount);
                    }
                }

                this.commandSizes = sizes.ToArray();
                // Entries start null and are built and prepared on first use in GetCommand.
                this.commands = new Command[sizes.Count];
            }
        }

        /// <summary>
        /// Builds a sum of aliases baseName0 to baseName(count-1) in which null counts as 0. For
        /// count 2 and "CF" it writes "case when CF0 is null then 0 else CF0 end + case when CF1 is
        /// null then 0 else CF1 end". The length cut removes the trailing " + ", so count must be
        /// at least 1, which the constructor ensures.
        /// </summary>
        private static void AppendCostFunctionSum(StringBuilder sql, int count, string baseName)
        {
            for (int i = 0; i < count; i++)
            {
                string counter = i.ToString(CultureInfo.InvariantCulture);

                sql.Append("case when ");
                sql.Append(baseName);
                sql.Append(counter);
                sql.Append(" is null then 0 else ");
                sql.Append(baseName);
                sql.Append(counter);
                sql.Append(" end + ");

            }

            sql.Length -= 3;
        }

        /// <summary>
        /// Yields 0 only when every alias is null, otherwise 1. For count 2 and "SF" it writes
        /// "case when SF0 is null and SF1 is null then 0 else 1 end"; the 4-character cut drops the
        /// last "and " and keeps the space before "then".
        /// </summary>
        private static void AppendStopConditionOr(StringBuilder sql, int count, string baseName)
        {
            sql.Append("case when ");
            for (int i = 0; i < count; i++)
            {
                string counter = i.ToString(CultureInfo.InvariantCulture);

                sql.Append(baseName);
                sql.Append(counter);
                sql.Append(" is null and ");
            }

            sql.Length -= 4;
            sql.Append("then 0 else 1 end");
        }

        /// <summary>
        /// Formats each template with first for {0} and second for {1}, wraps it in parentheses
        /// unless it already starts with '(' and ends with ')', and aliases it as baseName plus its
        /// index. Example: "select X from T where FID = {0} " with "c.FID_FROM" and "CF" at index 0
        /// gives "(select X from T where FID = c.FID_FROM ) as CF0, ".
        /// </summary>
        private static void AppendFunctions(StringBuilder sql, List<string> templates, string first, string second, string baseName)
        {
            for (int i = 0; i < templates.Count; i++)
            {
                string counter = i.ToString(CultureInfo.InvariantCulture);

                string temp = string.Format(templates[i], first, second);
                bool complex = (temp.Length == 0) || (temp[0] != '(') || (temp[temp.Length - 1] != ')');

                if (complex)
                {
                    sql.Append('(');
                    sql.Append(temp);
                    sql.Append(')');
                }
                else
                {
                    sql.Append(temp);
                }

                sql.Append(" as ");
                sql.Append(baseName);
                sql.Append(counter);
                sql.Append(", ");
            }
        }

        /// <inheritdoc/>
        public int BestReadingSize
        {
            // Equals the largest batch that GetCommand and BuildInList accept.
            get
            {
                return DbReader.maxReadingSize;
            }
        }

        /// <inheritdoc/>
        public Data.Doc.Topologies.LogicalTopology Topology
        {
            get
            {
                return this.topology;
            }
        }

        /// <inheritdoc/>
        public void ReadAndAddBaseFeaturesWithTracingLinks(
            ICollection<long> fids, 
            TopologyData data)
        {
            // Deduplicates the requested fids. The set also tracks which features are still to be
            // found, and entries are removed as rows supply them.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> setBaseFeatureFidsNeeded = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(
                Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance,
                fids);

            if (setBaseFeatureFidsNeeded.Count == 0)
            {
                // nothing to do
                return;
            }

            System.IDisposable disposable;
            Command mainCommand;

            // A prepared command stays cached, so instead of disposing it the using block only
            // releases the lock on the commands array. Parameter values are set on that shared
            // command, so two callers must not use it at once.
            if (this.useDataParameters)
            {
                disposable = new CustomDisposable(delegate()
                {
                    Monitor.Exit(this.commands);
                });

                // The lock is taken before the using block guards it, so if GetCommand fails the
                // catch must release the lock itself before rethrowing.
                Monitor.Enter(this.commands);

                try
                {
                    mainCommand = this.GetCommand(setBaseFeatureFidsNeeded);
                }
                catch
                {
                    Monitor.Exit(this.commands);
                    throw;
                }
            }
            else
            {
                // Without parameters the fids are inlined as a literal IN list into a one-off
                // command, which the using block disposes.
                string queryInListFids = this.BuildInList(setBaseFeatureFidsNeeded);
                mainCommand = new Autodesk.Map.IM.Data.Provider.Command(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.sql,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            " where c.FID_FROM in {0} or c.FID_TO in {0}",
                            queryInListFids)),
                        this.connection);

                disposable = mainCommand;
            }

            using (disposable)
            {
                List<BaseFeatureData> baseFeatureDatas = new List<BaseFeatureData>();

                // Collects links under both endpoint fids, so each base feature receives every
                // link that starts or ends at it.
                MultiHashMap<long, ITracingLink, List<ITracingLink>> multiMapTracingLinks =
                    new MultiHashMap<long, ITracingLink, List<ITracingLink>>(
                    Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance,
                    Autodesk.Map.IM.Collections.Generic.ContainerManipulators.CollectingListManipulator<ITracingLink>.Instance);

                try
                {
                    using (DataReader reader = mainCommand.ExecuteReader())
                    {
                        // Each row is one connectivity record. A requested fid is taken from the
                        // first row that shows it at either end; later rows only contribute links.
                        while (reader.Read())
                        {
                            long fidFrom = reader.GetInt64(1);
                            // Remove returns true only on the first sighting and only for
                            // requested fids, so features at the far end that were not requested
                            // get no base feature here.
                            if (setBaseFeatureFidsNeeded.Remove(fidFrom))
                            {
                                long fcIdFrom = reader.GetInt64(2);
                                double costFrom = reader.GetDouble(3);
                                int stopFrom = reader.GetInt32(4);

                                baseFeatureDatas.Add(new BaseFeatureData(fidFrom, fcIdFrom, costFrom, stopFrom));
                            }

                            long fidTo = reader.GetInt64(5);
                            if (setBaseFeatureFidsNeeded.Remove(fidTo))
                            {
                                long fcId = reader.GetInt64(6);
                                double cost = reader.GetDouble(7);
                                int stop = reader.GetInt32(8);

                                baseFeatureDatas.Add(new BaseFeatureData(fidTo, fcId, cost, stop));
                            }

                            TracingLink tl, arl;
                            long linkIndex = reader.GetInt64(0);
                            // The non-short-circuit | makes both lookups run, so both tl and arl
                            // are assigned. Links are created only when neither direction is
                            // cached, and the reverse link uses the negated record FID as its
                            // index.
                            if (!(data.TryGetCachedTracingLink(linkIndex, out tl) | data.TryGetCachedTracingLink(-linkIndex, out arl)))
                            {
                                LogicalTopology.Flow flow = (LogicalTopology.Flow)reader.GetInt32(9);

                                // Only the direction bits of FLOW decide. Forward creates from→to,
                                // Backward creates only the reversed link, Both creates both, and
                                // any other value creates none.
                                switch (flow & LogicalTopology.Flow.Both)
                                {
                                    case LogicalTopology.Flow.Forward:
                                        tl = new TracingLink(linkIndex, fidFrom, fidTo, data);
                                        data.Add(tl);
                                        break;
                                    case LogicalTopology.Flow.Backward:
                                        arl = new TracingLink(-linkIndex, fidTo, fidFrom, data);
                                        data.Add(arl);
                                        break;
                                    case LogicalTopology.Flow.Both:
                                        tl = new TracingLink(linkIndex, fidFrom, fidTo, data);
                                        data.Add(tl);

                                        arl = new TracingLink(-linkIndex, fidTo, fidFrom, data);
                                        data.Add(arl);
                                        break;
                                }
                            }

                            // Whether cached or new, each link is stored under both of its
                            // endpoint fids.
                            if (tl != null)
                            {
                                multiMapTracingLinks.PutValue(tl.FidFrom, tl);
                                multiMapTracingLinks.PutValue(tl.FidTo, tl);
                            }

                            if (arl != null)
                            {
                                multiMapTracingLinks.PutValue(arl.FidFrom, arl);
                                multiMapTracingLinks.PutValue(arl.FidTo, arl);
                            }
                        }
                    }
                }
                catch (DatabaseException ex)
                {
                    // Database errors while reading, including those caused by the cost or stop
                    // fragments embedded in the query, surface as InvalidTraceConditionException.
                    throw new Autodesk.Map.IM.Tracing.InvalidTraceConditionException(ex);
                }

                // create base features
                ITracingLink[] arrTracingLinks = new ITracingLink[0];
                // One shared empty array stands in for every feature that collected no links.
                ICollection<ITracingLink> collTracingLinks = null;
                // Features are built only after all rows are read, because only then is each link
                // list complete; this still runs while the command lock is held.
                foreach (BaseFeatureData baseFeatureData in baseFeatureDatas)
                {
                    if (!multiMapTracingLinks.TryGetValue(baseFeatureData.Fid, out collTracingLinks))
                    {
                        collTracingLinks = arrTracingLinks;
                    }

                    BaseFeature f = new BaseFeature(
                        baseFeatureData.Fid,
                        baseFeatureData.FcId,
                        baseFeatureData.Cost,
                        baseFeatureData.IsStopFeature,
                        collTracingLinks,
                        data);
                    data.Add(baseFeatureData.Fid, f);
                }
            }

            // Requested fids that appear in no connectivity record are looked up as unconnected
            // features, which get no links.
            if (setBaseFeatureFidsNeeded.Count > 0)
            {
                ITracingLink[] arrTracingLinks = new ITracingLink[0];

                // The IN list is built from the original fids, not the remaining set. Features
                // created above therefore appear again in the result but are skipped by the Remove
                // check below.
                string queryInListFids = this.BuildInList(fids);
                using (Autodesk.Map.IM.Data.Provider.Command cmd = new Autodesk.Map.IM.Data.Provider.Command(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.sqlUnconnected,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            " where u.FID in {0}",
                            queryInListFids)),
                        this.connection))
                {

                    try
                    {
                        using (DataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                long fidFrom = reader.GetInt64(0);

                                if (setBaseFeatureFidsNeeded.Remove(fidFrom))
                                {
                                    long fcId = reader.GetInt64(1);
                                    double cost = reader.GetDouble(2);
                                    // STOP comes from the case expression as 0 or 1; nonzero marks
                                    // a stop feature.
                                    bool isStopper = (reader.GetInt32(3) != 0);

                                    BaseFeature f = new BaseFeature(
                                        fidFrom,
                                        fcId,
                                        cost,
                                        isStopper,
                                        arrTracingLinks,
                                        data);
                                    data.Add(fidFrom, f);
                                }
                            }
                        }
                    }
                    catch (DatabaseException ex)
                    {
                        throw new Autodesk.Map.IM.Tracing.InvalidTraceConditionException(ex);
                    }
                }

                // Anything still missing is added with a null feature, so every requested fid ends
                // up added to data, either with a feature or with null.
                foreach (long fidFrom in setBaseFeatureFidsNeeded)
                {
                    data.Add(fidFrom, (BaseFeature)null);
                }
            }
        }

        /// <summary>
        /// Collapses each run of spaces, tabs, CR and LF outside single-quoted literals into one
        /// space and drops leading and trailing whitespace; quoted text is copied unchanged.
        /// Example: "  a \n\t b 'x  y' " becomes "a b 'x  y'". A null fragment gives an empty
        /// string.
        /// </summary>
        private static string ReplaceWhitespace(string sqlFragment)
        {
            StringBuilder builder = new StringBuilder();

            bool seekingWhite = true;
            bool inString = false;

            if (sqlFragment != null)
            {
                foreach (char c in sqlFragment)
                {
                    if (!inString)
                    {
                        if ((c == ' ') || (c == '\n') || (c == '\r') || (c == '\t'))
                        {
                            if (seekingWhite)
                            {
                                continue;
                            }

                            seekingWhite = true;
                            builder.Append(' ');
                            continue;
                        }
                    }

                    seekingWhite = false;
                    if (c == '\'')
                    {
                        // A doubled quote inside a literal toggles the state twice and so leaves
                        // it unchanged.
                        inString = !inString;
                    }

                    builder.Append(c);
                }

                // After collapsing, at most one trailing space can remain.
                if ((builder.Length > 0) && (builder[builder.Length - 1] == ' '))
                {
                    builder.Length--;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the prepared command for the smallest size at or above fids.Count; for example,
        /// 10 fids use the 12-parameter command. On first use it builds "(:fid1,:fid2,...,:fid12)"
        /// into both IN lists, prepares the command and caches it. Callers must hold the lock on
        /// commands.
        /// </summary>
        private Command GetCommand(ICollection<long> fids)
        {
            if (fids.Count > DbReader.maxReadingSize)
            {
                throw new ArgumentException();
            }

            int index = 0;
            // The loop ends because the last size is at least 200 and larger requests were
            // rejected above.
            while (this.commandSizes[index] < fids.Count)
            {
                ++index;
            }

            Command command = this.commands[index];

            if (command == null)
            {
                // regenerate selects
                StringBuilder fidsBuilder = new StringBuilder();
                List<DataParameter> parameters = new List<DataParameter>();

                fidsBuilder.Append('(');
                for (int i = 0; i < this.commandSizes[index]; i++)
                {
                    fidsBuilder.Append(':');
                    string name = string.Format(CultureInfo.InvariantCulture, "fid{0}", i + 1);
                    fidsBuilder.Append(name);
                    fidsBuilder.Append(',');

                    DataParameter param = new DataParameter(
                        name,
                        DbDataType.Int64,
                        ParameterDirection.Input);
                    parameters.Add(param);
                }

                // Replaces the final comma with the closing parenthesis.
                fidsBuilder[fidsBuilder.Length - 1] = ')';

                command = new Autodesk.Map.IM.Data.Provider.Command(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.sql,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            " where c.FID_FROM in {0} or c.FID_TO in {0}",
                            fidsBuilder.ToString())),
                        this.connection);

                command.Parameters.AddRange(parameters);

                try
                {
                    command.Prepare();
                }
                catch (DatabaseException ex)
                {
                    throw new Autodesk.Map.IM.Tracing.InvalidTraceConditionException(ex);
                }

                this.commands[index] = command;
            }

            // set params values
            index = 0;
            // Values are assigned in collection order; unused trailing parameters get 0 so the
            // fixed-length IN list stays fully bound.
            foreach (long fid in fids)
            {
                command.Parameters[index++].Value = fid;
            }

            while (index < command.Parameters.Count)
            {
                command.Parameters[index++].Value = 0L;
            }

            return command;
        }

        /// <summary>
        /// Writes the fids as a literal list, for example {5, 9} gives "(5,9)"; more than 200 fids
        /// throw ArgumentException.
        /// </summary>
        private string BuildInList(ICollection<long> fids)
        {
            if (fids.Count > DbReader.maxReadingSize)
            {
                throw new ArgumentException();
            }

            StringBuilder builder = new StringBuilder();

            builder.Append('(');
            foreach (long fid in fids)
            {
                builder.Append(fid.ToString(CultureInfo.InvariantCulture));
                builder.Append(',');
            }

            builder[builder.Length - 1] = ')';

            return builder.ToString();
        }

        /// <summary>
        /// Holds one requested feature's row values until all rows are read and its link list is
        /// complete.
        /// </summary>
        private class BaseFeatureData
        {
            public readonly long Fid;
            public readonly long FcId;
            public readonly double Cost;
            public readonly bool IsStopFeature;

            public BaseFeatureData(long fid, long fcId, double cost, int isStopFeature)
            {
                this.Fid = fid;
                this.FcId = fcId;
                this.Cost = cost;
                // Any nonzero flag from the STOP column marks a stop feature.
                if (isStopFeature != 0)
                {
                    this.IsStopFeature = true;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes any database command previously generated
        /// by this <see cref="DbReader"/>.
        /// </summary>
        public void Dispose()
        {
            // Releases the cached prepared commands via the overridable overload.
            this.Dispose(true);
        }

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            // The field is cleared before disposing, so a second call does nothing. On SQL Server
            // no array was created and nothing is disposed.
            if (disposing)
            {
                Command[] comms = this.commands;
                if (comms != null)
                {
                    this.commands = null;
                    for (int i = 0; i < comms.Length; i++)
                    {
                        Command comm = comms[i];
                        if (comm != null)
                        {
                            comm.Dispose();
                        }
                    }
                }
            }
        }

        #endregion
    }
}
