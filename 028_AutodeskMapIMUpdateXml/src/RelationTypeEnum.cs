using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Enumeration of Relationship delete types (defines the behavior when the related record is deleted)
    /// </summary>
    public enum RelationTypeEnum
    {
        /// <summary>
        /// This relation type is used when a child has a nullable mandatory foreign key to a parent row. 
        /// When a deletion of a parent table row occurs, all the child table rows referencing the parent row are
        /// set to null. This is typically used for child table columns that are required to be not null, and therefore
        /// CANNOT be nullified.
        /// </summary>
        [LRKeyDescription("RelationType_N_SetChildToParentRelationToNULL")]
        N,

        /// <summary>
        /// This relation type is used when a child has a mandatory foreign key to a parent row. 
        /// When a deletion of a parent table row occurs, all the child table rows referencing the parent row are
        /// deleted.
        /// </summary>
        [LRKeyDescription("RelationType_D_DeleteChildWhenParentIsDeleted")]
        D,

        /// <summary>
        /// This relation type is used when a child has nullable mandatory foreign key to a parent row. 
        /// When a deletion of a parent table row occurs, the records referencing the parent row raise an 
        /// exception. This prevents the deletion of the parent row.
        /// </summary>
        [LRKeyDescription("RelationType_L_DonTAlterTheChildL")]
        L,

        /// <summary>
        /// This relation type is used when a child has mandatory foreign key to a parent row. 
        /// When a deletion of a parent table row occurs, the records referencing the parent row raise an 
        /// exception. This prevents the deletion of the parent row.
        /// </summary>
        [LRKeyDescription("RelationType_P_DonTDeleteTheChildWhenChildrenExistsP")]
        P,

        /// <summary>
        /// This relation type is used when a child table's relationship is defined by the 'HASCHIlD' delete behavior type 
        /// in the extended data model, and the 'NODESTROY' create behavior type is not defined. One or more child rows will be created
        /// when the parent table row is created.
        /// <para>When the related parent row is attempted to be deleted, the records referencing the parent row raise an exception, which
        /// prevents the deletion of the parent row.</para>
        /// </summary>
        [LRKeyDescription("RelationType_C_DonTDeleteTheChildWhenTheParentExists")]
        C
    }
}
