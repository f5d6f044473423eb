using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// This class manages the document structure update to the 20013 document strucrure version.
    /// </summary>
    /// <remarks>
    /// Create a new Version Class every time a new document structure update occurs.
    /// </remarks>
    public class Version20013 : DocumentStructureUpdateVersionBase
    {
        #region Properties

        /// <summary>
        /// The version number of the updated document structure. <br></br>
        /// Formatted as MajorVersion.MinorVersion.Revision
        /// </summary>
        public override VersionNumber Version
        {
            // Each step's number must be unique and higher than the one before it, because steps
            // are applied in ascending order and compared against the version stored in the
            // document.
            get { return new VersionNumber(2, 0, 13); }
        }

        /// <summary>
        /// Details the changes in the document structure.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version20013Description;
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
            // 2.0.13.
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
            // Rebuilds the workflow definitions from the module's current set, so the document
            // picks up any workflow added or changed since the previous structure version.
            CreateOrReplaceWorkflows.CreateOrUpdate(this);
        }
    }
}
