using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version20004 : DocumentStructureUpdateVersionBase
    {
        #region implemented abstract members of UpdateVersionBase

        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 4); }
        }

        public override string Commentary
        {
            get { return Resources.Version20004Description; }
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

        /// <summary>
        /// Performs the update. 
        /// 
        /// Lets the user place the location label instead of reading its position from the old geometry statement.
        /// </summary>
        public override void UpdateStructure()
        {
            // Looks up the label definition by the fixed ID 831; if it is absent, the step does
            // nothing.
            LabelDef labelDef = this.TBConnection.LabelDefs[831];

            if (labelDef != null)
            {
                // Rebuilds the exact statement that older versions stored, so only an unchanged
                // definition is matched.
                string oldGeomSelectStatement = string.Format("SELECT {0}, {1} FROM {2} WHERE {3} = ?", "fid", "geom", "EL_LOCATION", "FID");

                // The match ignores case, but any other edit to the statement, such as extra
                // spacing, leaves the label untouched.
                if (labelDef.GeomSelectStatement != null && labelDef.GeomSelectStatement.Equals(oldGeomSelectStatement, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    // Clearing the statement and turning off auto-labeling means the user places
                    // the position by hand, as the flag below makes explicit.
                    labelDef.GeomSelectStatement = "";
                    labelDef.AutoLabel = false;
                    labelDef.UserSelectsPosition = true;
                    labelDef.Update();
                }
            }
        }
        #endregion
    }
}
