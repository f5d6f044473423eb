namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// This class contains class names to identify behavioral aspects.
    /// </summary>
    internal class BehaviorClassName
    {
        /// <summary> 
        /// Defines the class name used to identify LifeCycleManagement behavior on a definition. 
        /// </summary> 
        public static readonly string LifeCycleManagement = "LifeCycle";

        /// <summary> 
        /// Defines the class name used to identify Revisions behavior on a definition. 
        /// </summary> 
        public static readonly string Revisions = "RevisionScheme";

        /// <summary> 
        /// Defines the class name used to identify UserDefinedProperties behavior on a definition. 
        /// </summary> 
        public static readonly string UserDefinedProperties = "UserDefinedProperty";

        /// <summary> 
        /// Defines the class name used to identify DataSheets behavior on a definition. 
        /// </summary> 
        public static readonly string DataSheets = "DataSheet";

        /// <summary> 
        /// Defines the class name used to identify Categories behavior on a definition. 
        /// </summary> 
        public static readonly string Categories = "Category";
    }
}
