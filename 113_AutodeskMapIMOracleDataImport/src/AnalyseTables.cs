using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// What the configuration window knows about the source database: which tables hold no
    /// records, whether a column holds any value, and the coordinate system of its geometries.
    /// </summary>
    internal class AnalyseTables
    {
        private readonly ConnectionTools _ConnectionTools;
        private readonly Configuration _Configuration;
        private readonly List<string> _TablesWithoutRecords = new List<string>();

        public AnalyseTables(ConnectionTools connectionTools, Configuration configuration)
        {
            _ConnectionTools = connectionTools;
            _Configuration = configuration;
        }

        /// <summary>
        /// The upper-cased names of the source tables without records; empty until <see cref="Init"/> ran.
        /// </summary>
        public List<string> TablesWithoutRecords
        {
            get { return _TablesWithoutRecords; }
        }

        /// <summary>
        /// The coordinate system of the first source geometry column that has one; null when none has.
        /// </summary>
        public ICsDescription DefaultCoordinateSystem { get; private set; }

        /// <summary>
        /// Counts the records of every source table, showing its progress in the window's status bar.
        /// </summary>
        public void Init()
        {
            _TablesWithoutRecords.Clear();
            DefaultCoordinateSystem = null;
            List<ITable> tables = new List<ITable>(_ConnectionTools.Connection.GetSchemaInfo().GetAllTables());
            int index = 0;
            foreach (ITable table in tables)
            {
                index++;
                if (table.IsView || table.Name.Contains("$"))
                    continue;
                string name = table.Name.ToUpper();
                _Configuration.UpdateStatusbar(name, index, tables.Count);
                if (_ConnectionTools.LngValue("select count(*) from " + table.Name, 0) == 0)
                    _TablesWithoutRecords.Add(name);
                if (DefaultCoordinateSystem == null)
                {
                    foreach (IAttribute attribute in table.Attributes)
                    {
                        if (attribute.TopobaseDataType == DataType.Geometry && attribute.CoordinateSystem != null)
                        {
                            DefaultCoordinateSystem = attribute.CoordinateSystem;
                            break;
                        }
                    }
                }
            }
            _Configuration.UpdateStatusbar("", 0, 0);
        }

        /// <summary>
        /// Whether any record of the table holds a value in the column.
        /// </summary>
        public bool IsColumnUsed(string tableName, string columnName)
        {
            return _ConnectionTools.LngValue("select count(*) from " + tableName + " where " + columnName + " is not null", 0) > 0;
        }
    }
}
