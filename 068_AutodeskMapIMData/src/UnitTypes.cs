using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Logging;
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// UnitTypes is a collection class for UnitType. 
    /// </summary>
    /// <example>
    /// Adding a unittype to a Unit Dictionary.
    /// 
    /// <code>
    /// TBConnection connection = new TBConnection(filepath, parameters);
    /// UnitType unittype = new UnitType(connection);
    /// unittype.Name = "Testunittype";
    /// unittype.Caption = "My caption";
    /// unittype.ExpTemperature = 0;
    /// unittype.ExpTime = 0;
    /// unittype.ExpLength = 1;
    /// unittype.ExpMass = 0;
    /// unittype.ExpElectricCurrent = 1;
    /// unittype.ExpLuminousIntensity = 0;
    /// connection.UnitTypes.Add(unittype);
    /// </code>
    /// 
    /// Retrieving a unittype and its units from a Unit Dictionary.
    /// <code>
    /// TBConnection connection = new TBConnection(filepath, parameters);
    /// UnitType testUnittype = connection.UnitTypes["Testunittype"];
    /// foreach (UnitType unittype in connection.UnitTypes)
    /// {
    ///     foreach (Unit unit in connection.Units.GetUnits(unittype))
    ///     {
    ///         Console.WriteLine(unit);
    ///     }
    /// }
    /// </code>
    /// </example>
    public class UnitTypes : MetaDataList<UnitType>
    {
        /// <summary>
        /// The database table name used in the database for UnitTypes.
        /// </summary>
        public const string TABLE_NAME = "TB_UNIT_TYPE";

        /// <summary>
        /// The attribute name for the ID field.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// The attribute name for the Name field.
        /// </summary>
        public const string ATTR_NAME = "NAME";

        /// <summary>
        /// The attribute name for the Caption field.
        /// </summary>
        public const string ATTR_CAPTION = "CAPTION";

        /// <summary>
        /// The attribute name for the ExpLength field.
        /// </summary>
        public const string ATTR_EXP_LENGTH = "EXP_LENGTH";

        /// <summary>
        /// The attribute name for the ExpMass field.
        /// </summary>
        public const string ATTR_EXP_MASS = "EXP_MASS";

        /// <summary>
        /// The attribute name for the ExpTime field.
        /// </summary>
        public const string ATTR_EXP_TIME = "EXP_TIME";

        /// <summary>
        /// The attribute name for the ExpElectricCurrent field.
        /// </summary>
        public const string ATTR_EXP_ELECTRICCURRENT = "EXP_ELECTRICCURRENT";

        /// <summary>
        /// The attribute name for the ExpTemperature field.
        /// </summary>
        public const string ATTR_EXP_TEMPERATURE = "EXP_TEMPERATURE";

        /// <summary>
        /// The attribute name for the ExpLuminousIntensity field.
        /// </summary>
        public const string ATTR_EXP_LUMINOUSINTENSITY = "EXP_LUMINOUSINTENSITY";

        /// <summary>
        /// The attribute name for the ExpSubstanceAmount field.
        /// </summary>
        public const string ATTR_EXP_SUBSTANCEAMOUNT = "EXP_SUBSTANCEAMOUNT";

        /// <summary>
        /// The attribute name for the MajorUnitID filed.
        /// </summary>
        public const string ATTR_ID_MAJOR_UNIT = "ID_MAJOR_UNIT";

        /// <summary>
        /// The attribute name for the MinorUnitID filed.
        /// </summary>
        public const string ATTR_ID_MINOR_UNIT = "ID_MINOR_UNIT";

        /// <summary>
        /// The table name to use for storing the UnitTypes.
        /// </summary>
        private DBTable table;

        /// <summary>
        /// The connection to the parent database.
        /// </summary>
        private readonly TBConnection connection;

        /// <summary>
        /// The factory lambda captures the connection, so every UnitType this list creates belongs
        /// to the same database.
        /// </summary>
        public UnitTypes([NotNull] TBConnection connection)
            : base(() => new UnitType(connection))
        {
            // The null check runs after the base constructor has already stored the lambda. The
            // lambda is only called later, so a null connection is still rejected before the list
            // can be used.
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            this.connection = connection;
        }

        public TBConnection Connection
        {
            get
            {
                return connection;
            }
        }

        protected override Table Table
        {
            get
            {
                // The table object is created on first access and reused after that.
                if (this.table == null)
                {
                    this.table = new DBTable(Connection, TABLE_NAME);
                }
                return this.table;
            }
        }

        /// <summary>
        /// Gets a UnitType by index.
        /// </summary>
        public UnitType this[int index]
        {
            [DelegationMethod]
            get
            {
                // Index lookup is handled entirely by the base list.
                return base.GetItemByIndex(index);
            }
        }

        /// <summary>
        /// Gets a UnitType with given UnitType ID.
        /// </summary>
        /// <param name="id">The ID of the UnitType to get.</param>
        public UnitType this[Int64 id]
        {
            get
            {
                UnitType unitType;
                // A missing ID returns null instead of throwing, so callers must check the result.
                if (this.TryGetWithIndex(ATTR_ID, id, out unitType))
                {
                    return unitType;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a UnitType with given UnitType name.
        /// </summary>
        /// <param name="name">The name of the UnitType to get.</param>
        public UnitType this[String name]
        {
            get
            {
                UnitType unitType;
                // A missing name returns null. The name index on UnitType declares no normalizer,
                // so the match follows whatever the index does by default.
                if (this.TryGetWithIndex(ATTR_NAME, name, out unitType))
                {
                    return unitType;
                }
                return null;
            }
        }

    }
}
