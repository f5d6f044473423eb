namespace iLogic
{
    /// <summary>
    /// The Measure object of a rule. Holds the lookup of a model entity named in a rule, which the
    /// work plane and sketch objects share.
    /// </summary>
    public class CadMeasure
    {
        /// <summary>
        /// A work plane, axis or point of the definition by its name (the origin features also by
        /// their canonical names); null when nothing matches.
        /// </summary>
        public static object GetEntityByNameInCompDef(CadComponentDefinition compDef, string entityName)
        {
            object entity = CadWorkFeatureUtil.TryToGetWorkFeature(compDef, entityName);
            return entity;
        }
    }
}
