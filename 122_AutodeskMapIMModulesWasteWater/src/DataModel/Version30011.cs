using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;
namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Version 3.0.11 documentupdate.
    /// </summary>
    [StructureUpdateDocument(StructureUpdateDocumentType.None)]
    public class Version30011 : DocumentStructureUpdateVersionBase
    {
        #region public update methods
        /// <summary>
        /// Gets version number.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 11); }
        }

        /// <summary>
        /// Gets commentary for update structure.
        /// </summary>
        public override string Commentary
        {
            get { return Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Version30011Description; }
        }

        /// <summary>
        /// Gets condition for update structure.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        /// <summary>
        /// Update the structure to create the inspection group sequence if it is missing. 
        /// </summary>
        public override void UpdateStructure()
        {
            // The sequence check and creation run against the job connection when jobs are
            // enabled, so the sequence lands where job edits are stored rather than on the base
            // connection.
            Autodesk.Map.IM.Data.Provider.Connection c = TBConnection;

            if (TBConnection.IsJobEnabled)
            {
                c = TBConnection.Jobs.JobConnection;
            }
            Autodesk.Map.IM.Data.DAL.Structure.IStructureSupport structureSupport = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(c).CreateStructureSupport(c);
            // Creating only when missing lets this step run again without failing on an existing
            // sequence.
            if (!structureSupport.ExistsSequence("WW_INSPECTION_GROUP_S"))
            {
               // The sequence starts at the next free INSPECTION_GROUP value of WW_INSPECTION, so
               // new groups do not collide with numbers already in use.
               long nextID = c.GetNextID("WW_INSPECTION","INSPECTION_GROUP");
               structureSupport.CreateSequence("WW_INSPECTION_GROUP_S", nextID);
            }
        }
        #endregion
    }
}
