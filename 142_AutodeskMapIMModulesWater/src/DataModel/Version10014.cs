/*
 * Schema update for version 1.0.14 that rewrites the captions of two topics and seven
 * control-network feature classes with localized text from the module's DBResources resource set.
 * Any topic or class that is not found is skipped. Each changed object is saved by its own Update
 * call right after its caption is set.
 */
using System;
using System.Text;
using System.Resources;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10014 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Created on first use by GetString and reused for every later lookup on the same
        /// instance.
        /// </summary>
        private ResourceManager _resourcesManager = null; // to load topic and feature class captions

        /// <inheritdoc />
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 14); }
        }

        /// <inheritdoc />
        public override string Commentary
        {
            get { return Resources.Version10014Description; }
        }

        /// <inheritdoc />
        public override bool UpdateCondition
        {
            get { return true; }
        }

        private string GetString(string englishName)
        {
            if (_resourcesManager == null)
                _resourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.Water.DataModel.DBResources", this.GetType().Assembly);
            // Looks up the key under Resources.Culture, so the captions follow the culture set on
            // the module's Resources class. Keys are prefixed "topic" for topics and "fc" for
            // feature classes.
            return _resourcesManager.GetString(englishName, Resources.Culture);
        }

        /// <inheritdoc />
        public override void UpdateStructure()
        {
            // The null checks let the step continue when a topic or class is absent. The lookup
            // key is the stored name, which for these two topics differs from the resource key.
            Topic t = TBConnection.Topics["CABLE - CONTROL"];
            if ((t != null))
            {
                t.Caption = GetString("topicCONTROL_CABLE");
                ((MetaDataEntry)t).Update();
            }
            t = TBConnection.Topics["TOPOLOGY"];
            if ((t != null))
            {
                t.Caption = GetString("topicUTILITY");
                ((MetaDataEntry)t).Update();
            }
            // Feature classes are saved through their own Update, while topics are cast to
            // MetaDataEntry before Update is called.
            FeatureClass fc = TBConnection.FeatureClasses["WA_C_CABLE"];
            if ((fc != null))
            {
                fc.Caption = GetString("fcWA_C_CABLE");
                fc.Update();
            }
            fc = TBConnection.FeatureClasses["WA_C_CABLE_POINT"];
            if ((fc != null))
            {
                fc.Caption = GetString("fcWA_C_CABLE_POINT");
                fc.Update();
            }
            fc = TBConnection.FeatureClasses["WA_C_CONTROL_CABINET"];
            if ((fc != null))
            {
                fc.Caption = GetString("fcWA_C_CONTROL_CABINET");
                fc.Update();
            }
            fc = TBConnection.FeatureClasses["WA_C_LINE"];
            if ((fc != null))
            {
                fc.Caption = GetString("fcWA_C_LINE");
                fc.Update();
            }
            fc = TBConnection.FeatureClasses["WA_C_POINT"];
            if ((fc != null))
            {
                fc.Caption = GetString("fcWA_C_POINT");
                fc.Update();
            }            
            fc = TBConnection.FeatureClasses["WA_C_CABLE_MODEL"];
            if ((fc != null))
            {
                fc.Caption = GetString("fcWA_C_CABLE_MODEL");
                fc.Update();
            }
            fc = TBConnection.FeatureClasses["WA_C_CONTROL_CAB_MODEL"];
            if ((fc != null))
            {
                fc.Caption = GetString("fcWA_C_CONTROL_CAB_MODEL");
                fc.Update();
            }
        }

        /// <summary>Execute a SQL command.</summary>
        /// <param name="sql">SQL text.</param>
        private void ExecuteSql(string sql)
        {
            // The using block disposes the command once ExecuteNonQuery returns or throws.
            using (Command cmd = new Command(sql, TBConnection))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
