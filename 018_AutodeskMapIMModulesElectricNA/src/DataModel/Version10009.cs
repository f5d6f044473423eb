/*
 * Sets the parent feature class of each electric model table to its matching structure table as
 * the 1.0.9 structure update. UpdateStructure walks a fixed list of 27 structure/model pairs,
 * looking each table up by name, and hands each pair to CorrectParentFeatureClass. That helper
 * writes and saves the parent ID only when it differs, and posts one of two messages either way. A
 * rerun therefore changes nothing already correct but still reports every pair.
 */
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Adjust all structure classes which not have as parent class the path class
    /// </summary>
    public class Version10009 : DocumentStructureUpdateVersionBase
    {
        #region implemented abstract members of UpdateVersionBase

        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 9);
            }
        }

        public override string Commentary
        {
            get { return Resources.Version10009Description; }
        }

        /// <summary>
        /// Return true to update, false to not run.
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                // Always run.
                return true;
            }
        }

        public override void UpdateStructure()
        {
            // The two locals are reused for every pair. Both are overwritten before each call, so
            // nothing carries over from one pair to the next.
            FeatureClass aModel = null;
            FeatureClass aPath = null;

            // aPath holds the structure class, which becomes the parent, and aModel the model
            // class, which is the child. CorrectParentFeatureClass takes the child first and the
            // parent second.
            aPath = this.TBConnection.FeatureClasses["EL_ACCESS_POINT"];
            aModel = this.TBConnection.FeatureClasses["EL_ACCESS_POINT_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_CAPACITOR_BANK"];
            aModel = this.TBConnection.FeatureClasses["EL_CAPACITOR_BANK_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_CONNECTION_BOX"];
            aModel = this.TBConnection.FeatureClasses["EL_CONNECTION_BOX_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_CONNECTOR"];
            aModel = this.TBConnection.FeatureClasses["EL_CONNECTOR_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_ELBOW_BANK"];
            aModel = this.TBConnection.FeatureClasses["EL_ELBOW_BANK_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_ENCLOSURE"];
            aModel = this.TBConnection.FeatureClasses["EL_ENCLOSURE_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_FEEDER_PILLAR"];
            aModel = this.TBConnection.FeatureClasses["EL_FEEDER_PILLAR_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_FUSE_BANK"];
            aModel = this.TBConnection.FeatureClasses["EL_FUSE_BANK_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_HANDHOLE"];
            aModel = this.TBConnection.FeatureClasses["EL_HANDHOLE_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            // Model table names do not always repeat the structure name plus _MODEL.
            // EL_JUNCTION_CABINET pairs with EL_JUNCTION_CAB_MODEL. The sectionalizer bank and
            // transformer bank pairs below also use shortened model names: EL_SECT_BANK_MODEL and
            // EL_TS_BANK_MODEL.
            aPath = this.TBConnection.FeatureClasses["EL_JUNCTION_CABINET"];
            aModel = this.TBConnection.FeatureClasses["EL_JUNCTION_CAB_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_LINK_BOX"];
            aModel = this.TBConnection.FeatureClasses["EL_LINK_BOX_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_LV_BOARD"];
            aModel = this.TBConnection.FeatureClasses["EL_LV_BOARD_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_MANHOLE"];
            aModel = this.TBConnection.FeatureClasses["EL_MANHOLE_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_PAD"];
            aModel = this.TBConnection.FeatureClasses["EL_PAD_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_PEDESTAL"];
            aModel = this.TBConnection.FeatureClasses["EL_PEDESTAL_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            // EL_POLE and EL_TOWER also receive cross-section rules in the 1.0.1 update. Here only
            // their model tables are re-parented.
            aPath = this.TBConnection.FeatureClasses["EL_POLE"];
            aModel = this.TBConnection.FeatureClasses["EL_POLE_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_RECLOSER_BANK"];
            aModel = this.TBConnection.FeatureClasses["EL_RECLOSER_BANK_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_REGULATOR_BANK"];
            aModel = this.TBConnection.FeatureClasses["EL_REGULATOR_BANK_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_SECTIONALIZER_BANK"];
            aModel = this.TBConnection.FeatureClasses["EL_SECT_BANK_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_SUBSTATION"];
            aModel = this.TBConnection.FeatureClasses["EL_SUBSTATION_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_SWITCH_BANK"];
            aModel = this.TBConnection.FeatureClasses["EL_SWITCH_BANK_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_SWITCH_BOARD"];
            aModel = this.TBConnection.FeatureClasses["EL_SWITCH_BOARD_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_SWITCHGEAR"];
            aModel = this.TBConnection.FeatureClasses["EL_SWITCHGEAR_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_TOWER"];
            aModel = this.TBConnection.FeatureClasses["EL_TOWER_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_TRANSFORMER_BANK"];
            aModel = this.TBConnection.FeatureClasses["EL_TS_BANK_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_TS_STATION"];
            aModel = this.TBConnection.FeatureClasses["EL_TS_STATION_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

            aPath = this.TBConnection.FeatureClasses["EL_VAULT"];
            aModel = this.TBConnection.FeatureClasses["EL_VAULT_MODEL"];
            CorrectParentFeatureClass(aModel, aPath);

        }
        /// <summary>
        /// Compares the stored ParentFeatureClassID with the parent's ID. For example, a model
        /// class holding parent ID 12 whose structure class has ID 40 gets 40 written and saved.
        /// One already holding 40 is left untouched and only reported.
        /// </summary>
        private void CorrectParentFeatureClass(FeatureClass fc, FeatureClass parentFc)
        {
            // Both arguments are dereferenced here. If a lookup yielded null for either table
            // name, the update stops at this point and the remaining pairs are not processed.
            if (fc.ParentFeatureClassID != parentFc.ID)
            {
                fc.ParentFeatureClassID = parentFc.ID;
                // Update is reached only when the ID actually changed, so classes that are already
                // correct cause no write.
                fc.Update();
                // Messages identify the class by its Caption, not by its table name.
                this.SendUpdateInfoMessage(Resources.UpdateMessageParentFcAssigned, fc.Caption);
            }
            else
            {
                // An already-correct class still posts a message, so the log gets one entry for
                // each of the 27 pairs on every run.
                this.SendUpdateInfoMessage(Resources.UpdateMessageFeatureClassCorrect, fc.Caption);
            }
        }

        #endregion
    }
}
