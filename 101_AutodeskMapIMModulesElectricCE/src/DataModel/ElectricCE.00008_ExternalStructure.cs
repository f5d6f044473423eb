/*
 * Adds attribute relations from every electrical feature class to structure classes.
 * FID_EXTERNAL_STRUCTURE is linked to each structural node class, and FID_STRUCTURE to each
 * electrical structure class. The class lists come from ElectricHelper and StructuralNode. A
 * missing attribute is reported as an error message rather than thrown, and the loop goes on with
 * the next class.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20028 : DocumentStructureUpdateVersionBase
    {
        #region Implementation of IVersion
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 00, 028); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20028Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            ElectricHelper instance = ElectricHelper.GetInstance(TBConnection);
            IList<FeatureClass> structureNodeClasses = StructuralNode.GetStructuralNodeFeatureClasses(TBConnection);
            IList<FeatureClass> electricClasses = instance.GetElectricalFeatureClasses();
            IList<FeatureClass> electricStructureClasses = instance.GetStructuralFeatureClasses();

            foreach (FeatureClass electricClass in electricClasses)
            {
                if (!electricClass.Attributes.Contains(ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE))
                {
                    // This class gets no external-structure relations at all, but its
                    // FID_STRUCTURE check below still runs.
                    SendUpdateInfoMessage(UpdateMessageType.Error, Properties.Resources.exception_ElectricFeature0NoAttribute1, electricClass.Caption, ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE);
                }
                else
                {
                    foreach (FeatureClass structureNodeClass in structureNodeClasses)
                    {
                        // A node class lacking VER or HOR is reported, yet the relation is still
                        // added. Because the check sits inside the electrical loop, the same error
                        // repeats for each electrical class that has the attribute.
                        if (!structureNodeClass.Attributes.Contains(StructuralNode.ATTRIBUTE_VER) || !structureNodeClass.Attributes.Contains(StructuralNode.ATTRIBUTE_HOR))
                        {
                            SendUpdateInfoMessage(UpdateMessageType.Error, Properties.Resources.exception_StructureNode0NoAttributes12, structureNodeClass.Caption, StructuralNode.ATTRIBUTE_VER, StructuralNode.ATTRIBUTE_HOR);
                        }
                        AddAttributeRelation(electricClass.Name, ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE, structureNodeClass.Name, "FID", "L");
                    }
                }
                if (!electricClass.Attributes.Contains("FID_STRUCTURE"))
                {
                    SendUpdateInfoMessage(UpdateMessageType.Error, Properties.Resources.exception_ElectricFeature0NoAttribute1, electricClass.Caption, "FID_STRUCTURE");
                }
                else
                {
                    foreach (FeatureClass expectedFCStructure in electricStructureClasses)
                    {
                        // Each electrical class is related to every structural class by FID, so
                        // with 3 structural classes there are 3 relations per electrical class.
                        AddAttributeRelation(electricClass.Name, "FID_STRUCTURE", expectedFCStructure.Name, "FID", "N");
                    }
                }
            }
            return;
        }
        #endregion
    }
}
