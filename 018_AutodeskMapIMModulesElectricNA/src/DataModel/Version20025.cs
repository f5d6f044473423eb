using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// This class manages the document structure update to the 20025 document strucrure version.
    /// </summary>
    /// <remarks>
    /// Create a new Version Class every time a new document structure update occurs.
    /// </remarks>
    public class Version20025 : DocumentStructureUpdateVersionBase
    {
        #region Properties
        /// <summary>
        /// The version number of the updated document structure. <br></br>
        /// Formatted as MajorVersion.MinorVersion.Revision
        /// </summary>
        public override VersionNumber Version
        {
            // Version numbers must keep rising so this step runs after 2.0.22.
            get { return new VersionNumber(2, 0, 25); }
        }

        /// <summary>
        /// Details the changes in the document structure.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version20025Description;
            }
        }

        /// <summary>
        /// This method allows a version update to be ignored if a certain condition is not met.
        /// </summary>
        /// <remarks>
        /// Updating the document structure may not apply to some projects. If you wish to ignore
        /// an update which meets a certain condition, you can set the return value of this property 
        /// to false. Otherwise, simply return true.
        /// </remarks>
        public override bool UpdateCondition
        {
            // Returning true means this step runs on every document that has not yet reached
            // 2.0.25.
            get { return true; }
        }

        #endregion

        /// <summary>
        /// The method in which the desired changes to the overall structure of a document are made.
        /// This includes (but is not limited to) creating feature classes, setting up connectivity 
        /// rules, and creating attributes.
        /// </summary>
        /// <remarks>
        /// Document structure includes every aspect of a document other than the actual data 
        /// stored in the features and attributes prior to any updates.
        /// </remarks>
        public override void UpdateStructure()
        {
            // The data model factory is fetched for the "ElectricNA" module; the cast assumes the
            // connection is a concrete Connection.
            ElectricNADataModelFactory dmf = ModulesDataModelFactory.GetInstance<ElectricNADataModelFactory>((Connection)TBConnection, "ElectricNA");
            // When no factory is registered for the module, the step changes nothing, but it still
            // counts as applied.
            if (dmf != null)
            {
                IVersion20025 v20025Structure = dmf.GetVersion20025();
                // The real structure changes for 2.0.25 live in the data model object, and this
                // step passes itself in so those changes go through the same update context.
                v20025Structure.UpdateStructure(this);
            }
        }
    }
}
