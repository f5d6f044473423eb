using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Add missing relation from fiber to conductor.
    /// </summary>
    public class Version10012 : DocumentStructureUpdateVersionBase
    {
        #region Functions

        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 12);
            }
        }

        /// <summary>
        /// Description of update.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version10012Description;
            }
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
            // Links EL_FIBER.FID_CONDUCTOR to EL_CONDUCTOR.FID with relation type "D". This adds
            // the relation without checking whether it already exists.
            this.AddAttributeRelation(
                "EL_FIBER",
                "FID_CONDUCTOR",
                "EL_CONDUCTOR",
                "FID",
                "D");
        }
        #endregion
    }
}
