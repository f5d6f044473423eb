/*
 * Makes sure six attribute relations from model tables to TB_TEMPLATE.ID exist with relation type
 * "N", as the 2.0.1 structure update. For each one, CreateOrUpdateAttributeRelation looks up the
 * existing relation by child table, child column, parent table and parent column. It removes a
 * relation whose type differs and adds the relation when it is missing or was just removed. A
 * relation already of type "N" is kept, so a second run leaves the document unchanged.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version20001 : DocumentStructureUpdateVersionBase
    {
        #region implemented abstract members of UpdateVersionBase

        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 1); }
        }

        public override string Commentary
        {
            get { return Resources.Version20001Description; }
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
        /// Can safely be run multiple times.
        /// </summary>
        public override void UpdateStructure()
        {
            #region Update Structure and Schema

            // Pole and tower models each get two relations to TB_TEMPLATE, one from
            // FID_EXTENDED_TEMPLATE and one from FID_TEMPLATE. Duct and segment models get only
            // FID_TEMPLATE.
            CreateOrUpdateAttributeRelation(
                "EL_DUCT_MODEL",
                "FID_TEMPLATE",
                "TB_TEMPLATE",
                "ID",
                "N");

            CreateOrUpdateAttributeRelation(
                "EL_POLE_MODEL",
                "FID_EXTENDED_TEMPLATE",
                "TB_TEMPLATE",
                "ID",
                "N");

            CreateOrUpdateAttributeRelation(
                "EL_POLE_MODEL",
                "FID_TEMPLATE",
                "TB_TEMPLATE",
                "ID",
                "N");

            CreateOrUpdateAttributeRelation(
                "EL_SEGMENT_MODEL",
                "FID_TEMPLATE",
                "TB_TEMPLATE",
                "ID",
                "N");

            CreateOrUpdateAttributeRelation(
                "EL_TOWER_MODEL",
                "FID_EXTENDED_TEMPLATE",
                "TB_TEMPLATE",
                "ID",
                "N");

            CreateOrUpdateAttributeRelation(
                "EL_TOWER_MODEL",
                "FID_TEMPLATE",
                "TB_TEMPLATE",
                "ID",
                "N");

            #endregion
        }

        /// <summary>
        /// Example: an existing EL_POLE_MODEL.FID_TEMPLATE relation of type "D" is removed and then
        /// re-added as "N". One already typed "N" leads to no remove and no add.
        /// </summary>
        private void CreateOrUpdateAttributeRelation(
            string childTableName,
            string childColumnName,
            string parentTableName,
            string parentColumnName,
            string relationType)
        {
            Relation relation = this.TBConnection.Relations[childTableName, childColumnName, parentTableName, parentColumnName];
            if (relation != null)
            {
                // Does the type match?
                if (!string.Equals(relation.RelationType, relationType))
                {
                    // string.Equals compares ordinally and is case-sensitive, so a stored "n"
                    // counts as a mismatch and is replaced.
                    this.DeleteRelation(relation);
                    relation = null;
                }
            }

            // Relation is null if it was missing or deleted due to type mismatch.
            if (relation == null)
            {
                this.AddAttributeRelation(childTableName, childColumnName, parentTableName, parentColumnName, relationType);
            }
        }

        private void DeleteRelation(Relation relation)
        {
            // The null check makes the helper a no-op for a missing relation. Its only caller here
            // passes a relation that is not null.
            if (relation != null)
            {
                this.TBConnection.Relations.Remove(relation);
            }
        }
        #endregion
    }
}
