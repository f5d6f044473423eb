using System.Collections.Generic;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// An export class exporting all <see cref="Data.Label"/> and <see cref="Data.LabelDef"/> instances of the given
    /// <see cref="TBConnection"/> instance.
    /// </summary>
    public class XmlLabelExport : XmlAbstractMultiExport<XmlTableExport, TableNode>
    {
        /// <summary>
        /// The name of the tb_label table.
        /// </summary>
        public const string TAB_TB_LABEL = "TB_LABEL";
        /// <inheritdoc cref="Data.Label.Id"/>
        public const string ATT_TB_LABEL_ID = "ID";
        /// <inheritdoc cref="Data.Label.LabelFeatureClassID"/>
        public const string ATT_TB_LABEL_TBL_F_CLASS_ID = "TBL_F_CLASS_ID";
        /// <inheritdoc cref="Data.Label.ParentFeatureClassID"/>
        public const string ATT_TB_LABEL_PARENT_F_CLASS_ID = "PARENT_F_CLASS_ID";

        /// <summary>
        /// The name of the tb_label_def table.
        /// </summary>
        public const string TAB_TB_LABEL_DEF = "TB_LABEL_DEF";
        /// <inheritdoc cref="Data.LabelDef.ID"/>
        public const string ATT_TB_LABEL_DEF_ID = "ID";
        /// <inheritdoc cref="Data.LabelDef.ParentTableID"/>
        public const string ATT_TB_LABEL_DEF_LABEL_ID = "LABEL_ID";
        /// <inheritdoc cref="Data.LabelDef.Name"/>
        public const string ATT_TB_LABEL_DEF_NAME = "NAME";
        /// <inheritdoc cref="Data.LabelDef.StatementString"/>
        public const string ATT_TB_LABEL_DEF_SELECT_STATEMENT = "SELECT_STATEMENT";
        /// <inheritdoc cref="Data.LabelDef.StatementStringGeomColumn"/>
        public const string ATT_TB_LABEL_DEF_SELECT_STATEMENT_GEOMETRY = "SELECT_STATEMENT_GEOMETRY";

        /// <summary>
        /// Default constructor for <see cref="XmlLabelExport"/>.
        /// </summary>
        /// <param name="tbConnection">The TBConnection object for exporting.</param>
        /// <param name="featureClassAndLabelClassIds">a collection containing IDs of featureClass and labelClass.
        /// if featureClassAndLabelClassIds is null, export all MetaData of label.
        /// if featureClass is empty export nothing.
        /// featureClass is a <see cref="Data.Label.LabelFeatureClassID"/> or <see cref="Data.Label.ParentFeatureClassID"/> instance
        /// of a <see cref="Data.Label"/> instance.</param>
        public XmlLabelExport([NotNull] TBConnection tbConnection,
            [CanBeNull] ICollection<long> featureClassAndLabelClassIds)
            : base(tbConnection)
        {
            // Feature class IDs used to pick labels; a label matches when either its label class
            // or its parent class is in this set.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> labelFeatureClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            // A null collection selects labels of every feature class on the connection.
            if (featureClassAndLabelClassIds == null)
            {
                foreach (FeatureClass featureClass in TBConnection.FeatureClasses)
                {
                    labelFeatureClassIds.Put(featureClass.ID);
                }
            }
            else if (featureClassAndLabelClassIds.Count > 0)
            {
                foreach (long featureClassId in featureClassAndLabelClassIds)
                {
                    labelFeatureClassIds.Put(featureClassId);
                }
            }
            else //Empty collection and no embedded exporters have been added
            {
                // An empty collection adds no exporters at all, so this export writes nothing.
                return;
            }

            Autodesk.Map.IM.Collections.Generic.HashSet<long> labelIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            Autodesk.Map.IM.Collections.Generic.HashSet<long> labelDefIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            Autodesk.Map.IM.Collections.Generic.HashSet<long> tableIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            //Get all labelid, label_def_id
            Labels labels = TBConnection.Labels;
            LabelDefs labelDefs = TBConnection.LabelDefs;
            foreach (Label label in labels)
            {
                long labelFeatureClassId= label.LabelFeatureClassID;
                long parentFeatureClassId = label.ParentFeatureClassID;
                // A label is selected when either its own label class or the class it labels is
                // requested.
                if (labelFeatureClassIds.Contains(labelFeatureClassId) || labelFeatureClassIds.Contains(parentFeatureClassId)) 
                {
                    long labelId = label.ID;
                    ICollection<LabelDef> tmpLabelDefs = labelDefs.GetAll(labelId);
                    // Labels without any label definition are left out entirely, together with
                    // their feature classes.
                    if (tmpLabelDefs != null && tmpLabelDefs.Count != 0)
                    {
                        labelIds.Put(labelId);
                        foreach (LabelDef labelDef in tmpLabelDefs)
                        {
                            labelDefIds.Put(labelDef.ID);
                        }
                        // Both the label class and the labeled class go into the dictionary export
                        // so the exported label rows can be resolved on import.
                        tableIds.Put(labelFeatureClassId);
                        tableIds.Put(parentFeatureClassId);
                    }
                }
            }
            // The dictionary export is added before the label tables, so the feature class
            // metadata comes first in the exported output.
            XmlDictionaryExport dictionaryExport = new XmlDictionaryExport(TBConnection,tableIds);
            AddExport(dictionaryExport);

            //get MetaData of label       
            DBTable labelTable = new DBTable(TBConnection, TAB_TB_LABEL);
            // A selected label set that ends up empty is passed as an empty collection, so no
            // label rows are exported rather than all of them.
            XmlTableExport labelExport = new XmlTableExport(TBConnection, labelTable, labelIds);
            AddExport(labelExport);

            //get Label_Def MetaData
            DBTable labelDefTable = new DBTable(TBConnection, TAB_TB_LABEL_DEF);
            XmlTableExport labelDefExport = new XmlTableExport(TBConnection, labelDefTable, labelDefIds);
            AddExport(labelDefExport);
        }
    }
}
