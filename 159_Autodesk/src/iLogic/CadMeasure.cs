namespace iLogic
{
    /// <summary>
    /// The Measure object of a rule. Holds the lookup of a model entity named in a rule, which the
    /// work plane and sketch objects share.
    /// </summary>
    public class CadMeasure : Autodesk.iLogic.Interfaces.ICadMeasure
    {
        private readonly Inventor.Document _document;
        private readonly Inventor.InventorServerObject _server;

        public CadMeasure(Inventor.Document document, Inventor.InventorServerObject server)
        {
            _document = document;
            _server = server;
        }

        /// <summary>
        /// A work plane, axis or point of the definition by its name (the origin features also by
        /// their canonical names), else, in a part, the face, edge or vertex given that name; null
        /// when nothing matches.
        /// </summary>
        public static object GetEntityByNameInCompDef(CadComponentDefinition compDef, string entityName)
        {
            object entity = CadWorkFeatureUtil.TryToGetWorkFeature(compDef, entityName);
            if (entity == null && compDef.PartDefinition != null)
                entity = new EntityNameStorage.EntityNameUtil((Inventor.Document)compDef.PartDefinition.Document).FindEntity(entityName);
            return entity;
        }
    }
}
