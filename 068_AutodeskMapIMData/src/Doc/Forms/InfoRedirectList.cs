/*
 * Loads and keeps the info redirect rows of one feature class table. The filter limits queries on
 * TB_GN_INFO_REDIRECT to that table name, and the factory gives each new entry the same name, so
 * loaded and newly created entries agree.
 */
using System;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// The rows of TB_GN_INFO_REDIRECT for one feature class table (the forms designer's info
    /// redirect window lists, adds and removes them).
    /// </summary>
    public class InfoRedirectList : MetaDataList<InfoRedirect>
    {
        public const string TABLE_NAME = "TB_GN_INFO_REDIRECT";

        private readonly TBConnection connection;
        private readonly string featureClassTableName;
        private DBTable table;

        public InfoRedirectList(TBConnection connection, string featureClassTableName)
            : base(() => new InfoRedirect(featureClassTableName))
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (featureClassTableName == null)
                throw new ArgumentNullException("featureClassTableName");

            this.connection = connection;
            this.featureClassTableName = featureClassTableName;
        }

        protected override DAL.Queries.Condition GetFilterCondition(DAL.Queries.QTable table, DAL.Queries.QTable[] joinTables)
        {
            var field = new DAL.Queries.QField(table, InfoRedirect.ATTR_F_TABLE_NAME);
            // The cast to object selects the QField comparison that builds a Condition, which
            // matches the method's return type.
            return field == (object)featureClassTableName;
        }

        protected override Table Table
        {
            get { return table ?? (table = new DBTable(connection, TABLE_NAME)); }
        }
    }
}
