/*
 * Inserts or deletes rows for one table name through a single API, choosing at construction
 * between a feature class and a plain database table. The feature class is used when the
 * connection has one by that name. Begin and Done bracket the work by switching off map
 * auto-regeneration and then restoring it. In between, each row is made with NewRow, filled
 * through Attributes and Geometry, and stored with InsertRow.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Excel
{
    class DataSource
    {
        private DBTable mTable;
        private Row mDataRow;
        private FeatureClass mFeatureClass;
        private Feature mFeature;
        private bool mIsFeature;
        private Document mDocument;
        private String mTableName;

        public DataSource(Document document, string tableName)
        {
            mTableName = tableName;
            mDocument = document;
            if (mDocument.Connection.FeatureClasses.Contains(tableName))
            {
                mIsFeature = true;
                mFeatureClass = mDocument.Connection.FeatureClasses[tableName];
            }
            else
            {
                mIsFeature = false;
                mTable = new DBTable(document.Connection, tableName);
            }
        }

        /// <summary>
        /// Setting saved by Begin and restored by Done, so Done is only meaningful after Begin.
        /// </summary>
        bool mOldAutoRegenerate;
        public void Begin()
        {
            mOldAutoRegenerate = mDocument.Map.AutoRegenerate;
            mDocument.Map.AutoRegenerate = false;
        }

        public void Done()
        {
            mDocument.Map.AutoRegenerate = mOldAutoRegenerate;
            // After restoring the setting, the map regenerates from its modification log when it
            // reports RegenerateFeatures as valid.
            if (mDocument.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.RegenerateFeatures))
            {
                mDocument.Map.RegenenerateFromModificationLog();
            }
        }

        /// <summary>
        /// Feature classes delete every feature ID returned for an empty filter; plain tables run
        /// an unfiltered SQL delete on the table name.
        /// </summary>
        public void DeleteAll()
        {
            if (mIsFeature)
            {
                var ids = mFeatureClass.GetFeatureIDs("");
                mFeatureClass.DeleteFeatures(ids);
            }
            else
            {
                using (var command = new Command("delete from " + mTableName, mDocument.Connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public void NewRow()
        {
            if (mIsFeature)
            {
                mFeature = mFeatureClass.CreateFeature();
            }
            else
            {
                mDataRow = mTable.CreateRow();
            }
        }

        /// <summary>
        /// Refers to the row made by the latest NewRow; before any NewRow the underlying field is
        /// null.
        /// </summary>
        public Attributes Attributes
        {
            get
            {
                if (mIsFeature)
                {
                    return mFeature.Attributes;
                }
                else
                {
                    return mDataRow.Attributes;
                }
            }
        }

        public Geometry Geometry
        {
            set
            {
                if (mIsFeature)
                {
                    mFeature.Geometry = value;
                }
                else
                {
                    mDataRow.Geometry = value;
                }
            }
        }

        public void InsertRow()
        {
            if (mIsFeature)
            {
                // Passed by ref, so the insert can replace the stored feature or row object.
                mFeatureClass.InsertFeature(ref mFeature);
            }
                else
            {
                mTable.InsertRow(ref mDataRow);
            }
        }
    }
}
