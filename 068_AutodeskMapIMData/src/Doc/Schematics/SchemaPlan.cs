/*
 * Holds one row of the TB_SCHEMA_PLAN table as a metadata entry. The Field attributes declare its
 * four columns: ID, TOPOLOGY_ID, LOCATION_DEF_ID and SCHEMA_TYPE. Each property reads or writes
 * its column through the base class's keyed storage. SchemaPlanList creates these entries and owns
 * the table they map to. ID has no setter and is declared read-only, so only the other three
 * columns are filled from code.
 */
using System.Diagnostics;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Schematics
{
    #region SchemaPlan

    /// <summary>
    /// ID carries a unique index, which SchemaPlanList's long indexer uses to find a plan by its
    /// ID.
    /// </summary>
    [DebuggerDisplay("ID = {ID}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_TOPOLOGY_ID, typeof(long))]
    [Field(ATTR_LOCATION_DEF_ID, typeof(long))]
    [Field(ATTR_SCHEMA_TYPE, typeof(int))]
    public class SchemaPlan : MetaDataEntry
    {
        #region Constructor

        public SchemaPlan()
        {
        }

        /// <summary>
        /// Assigns through the property setters, so each value is stored under its column name
        /// exactly as a later property set would store it.
        /// </summary>
        public SchemaPlan(int type, long topologyID, long locationDefID)
        {
            SchemaType = type;
            TopologyID = topologyID;
            LocationDefID = locationDefID;
        }
        #endregion

        #region Constant Properties

        public const string ATTR_ID = "ID";

        public const string ATTR_TOPOLOGY_ID = "TOPOLOGY_ID";

        public const string ATTR_LOCATION_DEF_ID = "LOCATION_DEF_ID";

        public const string ATTR_SCHEMA_TYPE = "SCHEMA_TYPE";
        #endregion
        #region Properties

        public long ID
        {
            get
            {
                // Returns -1 when the ID field holds no value, for example on an entry built with
                // either constructor, since neither sets it.
                return GetValueType(ATTR_ID, -1L);
            }
        }

        #region TopologyID

        [AttributeValidationRule(SchemaPlanList.TABLE_NAME, SchemaPlan.ATTR_TOPOLOGY_ID)]
        public long TopologyID
        {
            get
            {
                // -1 stands for an unset topology reference; LocationDefID follows the same
                // pattern with -1, and SchemaType with 0.
                return GetValueType(ATTR_TOPOLOGY_ID, -1L);
            }
            set
            {
                this[ATTR_TOPOLOGY_ID] = value;
            }
        }
        #endregion

        #region LocationDefID

        [AttributeValidationRule(SchemaPlanList.TABLE_NAME, SchemaPlan.ATTR_LOCATION_DEF_ID)]
        public long LocationDefID
        {
            get
            {
                return GetValueType(ATTR_LOCATION_DEF_ID, -1L);
            }
            set
            {
                this[ATTR_LOCATION_DEF_ID] = value;
            }
        }
        #endregion

        #region SchemaType

        [AttributeValidationRule(SchemaPlanList.TABLE_NAME, SchemaPlan.ATTR_SCHEMA_TYPE)]
        public int SchemaType
        {
            get
            {
                // 0 is returned when no schema type is stored, so a default-constructed plan
                // reports type 0.
                return GetValueType<int>(ATTR_SCHEMA_TYPE, 0);
            }
            set
            {
                this[ATTR_SCHEMA_TYPE] = value;
            }
        }
        #endregion
        #endregion
        #region Methods from MetaDataEntry

        public override string ToString()
        {
            return "TBD";
        }
        #endregion
    }
    #endregion
}
