using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using System;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// This class manages the document structure update to the 20027 document strucrure version.
    /// </summary>
    /// <remarks>
    /// Create a new Version Class every time a new document structure update occurs.
    /// </remarks>
    public class Version20027 : DocumentStructureUpdateVersionBase
    {
        #region Properties
        /// <summary>
        /// The version number of the updated document structure. <br></br>
        /// Formatted as MajorVersion.MinorVersion.Revision
        /// </summary>
        public override VersionNumber Version
        {
            // Version numbers must keep rising so this step runs after 2.0.25.
            get { return new VersionNumber(2, 0, 27); }
        }

        /// <summary>
        /// Details the changes in the document structure.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version20027Description;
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
            // 2.0.27.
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
            // remove FID_MODEL attribute in EL_CS_DUCT table if exist
            FeatureClass conduitFC = TBConnection.FeatureClasses["EL_CS_DUCT"];
            // The checks make the step a no-op when the duct class or its column is absent, so it
            // can be rerun.
            if (conduitFC != null && conduitFC.Attributes.Contains("FID_MODEL"))
            {
                // Skip lets the update carry on to the view rebuild even if dropping the column
                // fails (another version named it ContinueOnError).
                DropColumn(StructureUpdateExceptionHandling.Skip, conduitFC.Name, "FID_MODEL");
            }
            // The views are rebuilt after the drop so none of them still selects the removed
            // column.
            CreateOrReplaceViews.CreateOrUpdate(this);
            // Clears the cached feature class metadata so later steps do not see the dropped
            // attribute.
            TBConnection.FeatureClasses.Reset();
        }
    }
}
