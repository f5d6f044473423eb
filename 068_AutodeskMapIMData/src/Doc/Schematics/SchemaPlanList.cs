/*
 * Keeps the TB_SCHEMA_PLAN rows of one connection as SchemaPlan entries, which can be looked up by
 * position or by unique ID. Removing a plan cascades through the AfterRemove handler wired in the
 * constructor. That handler removes the plan's LocationDef and every SchemaSetting whose
 * SchemaPlanID matches the plan's ID, taking both from the same connection.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Queries;

namespace Autodesk.Map.IM.Data.Doc.Schematics
{
    #region SchemaPlanList

    public class SchemaPlanList : MetaDataList<SchemaPlan>
    {
        #region Constructor

        /// <summary>
        /// The base class receives a factory delegate that makes empty SchemaPlan entries. The
        /// DBTable built here is what the Table override hands back.
        /// </summary>
        public SchemaPlanList(TBConnection connection)
            : base(delegate() { return new SchemaPlan(); })
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
            this.table = new DBTable(connection, SchemaPlanList.TABLE_NAME);

            this.AfterRemove += OnAfterRemove;
        }
        #endregion

        #region Constant Properties

        public const string TABLE_NAME = "TB_SCHEMA_PLAN";
        #endregion

        #region Properties

        private TBConnection connection;

        public TBConnection Connection
        {
            get
            {
                return connection;
            }
        }

        public SchemaPlan this[int index]
        {
            [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        public SchemaPlan this[long ID]
        {
            get
            {
                SchemaPlan schemaPlan;
                // Looks up through the unique ID index and returns null instead of throwing when
                // no plan has that ID.
                return TryGetWithIndex("ID", ID, out schemaPlan) ? schemaPlan : null;
            }
        }

        #endregion
        #region Event handles

        /// <summary>
        /// Runs after a plan has been removed from the list and removes the data that points at it.
        /// </summary>
        private void OnAfterRemove(object sender, MetaDataList<SchemaPlan>.MetaTableEventArgs e)
        {
            SchemaPlan schemaPlan = e.Entry;
            // The plan's LocationDefID is the key into LocationDefs; a null result is simply
            // skipped.
            LocationDef locationDef = Connection.LocationDefs[schemaPlan.LocationDefID];
            if (locationDef != null)
            {
                locationDef.Remove();
            }
            IList<SchemaSetting> schemaSettings = Connection.SchemaSettings;
            // Walks backwards so that, if Remove takes a setting out of this same list, the
            // indices still to be visited do not shift. For example, with 3 settings, removing
            // index 2 leaves indices 1 and 0 unchanged.
            for (int i = schemaSettings.Count - 1; i >= 0; i--)
            {
                if (schemaSettings[i] != null)
                {
                    // SchemaPlanID is nullable, and under lifted comparison a null never equals
                    // the plan's ID, so settings without a plan are kept.
                    long? schemaPlanId = schemaSettings[i].SchemaPlanID;
                    long id = schemaPlan.ID;
                    if (schemaPlanId == id)
                    {
                        schemaSettings[i].Remove();
                    }
                }
            }
        }
        #endregion
        #region Methods from MetaDataList<SchemaPlan>

        protected override Table Table
        {
            get
            {
                return table;
            }
        }
        #endregion

        #region Private Members

        private DBTable table;
        #endregion
    }
    #endregion
}
