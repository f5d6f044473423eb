namespace Autodesk.Connectivity.WebServices
{
    public interface ICustomEntityService
    {
        /// <summary>
        /// A new entity is created under an existing definition, referenced by its long id.
        /// </summary>
        CustEnt AddCustomEntity( long custEntDefId , string name);

        /// <summary>
        /// A definition carries a singular and a plural display name, an icon image as ByteArray
        /// and an access-control list of ACE entries.
        /// </summary>
        CustEntDef AddCustomEntityDefinition( string name , string dispName , string dispNamePlural , ByteArray image , ACE[] acl);

        bool[] CheckRolePermissions( string[] svcMethods );

        void DeleteCustomEntities( long[] customEntityIds );

        /// <summary>
        /// Takes the same id array as DeleteCustomEntities; only the Unconditional suffix tells the
        /// two calls apart.
        /// </summary>
        void DeleteCustomEntitiesUnconditional(long[] customEntityIds);
        
        void DeleteCustomEntityDefinition(long customEntityDefId );

        CustEnt[] FindCustomEntitiesByNumbers(string[] custEntNums );

        /// <summary>
        /// The bookmark is passed by ref, so the caller sends the current value in and gets back
        /// whatever the service writes. Search status comes back as an out value.
        /// </summary>
        CustEnt[] FindCustomEntitiesBySearchConditions( SrchCond[] searchConditions ,  SrchSort[] sortConditions ,  ref string bookmark ,  out SrchStatus searchstatus);

        ACE[] GetACEsByCustomEntityDefinitionId( long custEntDefId );

        CustEntDef[] GetAllCustomEntityDefinitions();

        CustEnt[] GetCustomEntitiesByIds( long[] custEntIds );

        ByteArray[] GetCustomEntityDefinitionIcons( long[] custEntDefIds );

        CustEnt UpdateCustomEntity( long customEntityId , string newName );

        CustEnt[] UpdateCustomEntityCategories(long[] customEntityIds , long[] categoryIds );

        CustEntDef UpdateCustomEntityDefinition(long custEntDefId , string dispName , string dispNamePlural , ByteArray image , ACE[] acl);

        /// <summary>
        /// Moves entities to new lifecycle definitions with target states.
        /// UpdateCustomEntityLifeCycleStates changes only the state, and both calls record a
        /// comment.
        /// </summary>
        CustEnt[] UpdateCustomEntityLifeCycleDefinitions( long[] customEntityIds , long[] toLCDefIds , long[] toStateIds , string comment);

        CustEnt[] UpdateCustomEntityLifeCycleStates( long[] customEntityIds , long[] toStateIds , string comment);

        void UpdateCustomEntityProperties( long[] customEntityIds , PropInstParamArray[] propValues);

        /// <summary>
        /// Property definitions are attached and detached in one call, through separate added and
        /// removed id arrays.
        /// </summary>
        CustEnt[] UpdateCustomEntityPropertyDefinitions( long[] customEntityIds , long[] addedPropDefIds , long[] removedPropDefIds);
    }
}
