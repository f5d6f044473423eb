// The strongly typed resources of the group administration (its My.Resources.Resources), read from Resources.resx.
namespace Autodesk.Map.IM.GroupAdmin.My.Resources
{
    /// <summary>
    /// Static access point for the group administration's localized strings: each property below
    /// asks one shared ResourceManager for the string stored under a key equal to the property's
    /// own name, in the culture held in Culture. No property keeps state of its own, so every
    /// caller sees the same manager and the same culture setting.
    /// </summary>
    internal sealed class Resources
    {
        /// <summary>
        /// Created on the first read of ResourceManager and kept afterwards, so the embedded
        /// resources are located once and the manager's own cache of resource sets serves every
        /// later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null until Culture is assigned; while null, every GetString call below falls back to the
        /// current thread's CurrentUICulture, so the language follows the UI culture without any
        /// setting here.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The string properties below go through this getter rather than the field, so none of
        /// them can reach the manager before it has been created.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // ReferenceEquals sidesteps any overloaded equality and tests only for the first
                // call. The field is assigned nowhere but the next line, so in normal use this
                // branch runs once.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name has to match the manifest name of the embedded resources, and
                    // it is this string, not the class's namespace ending in My.Resources, that
                    // decides the match. If the resx is renamed or moved, the neutral lookup fails
                    // with a MissingManifestResourceException. Passing this assembly lets the
                    // manager find satellite assemblies named after it.
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Map.IM.GroupAdmin.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Static and shared, so setting it changes the language of every later lookup through
        /// these properties on all threads. It leaves CurrentUICulture and any other resource class
        /// untouched.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            // Assigning null restores the fallback to the thread's CurrentUICulture. The value is
            // not checked against the deployed satellites, because a culture without resources
            // simply falls back to its parent.
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Read-only and parameterless like every string property here, its value depends only on
        /// the key, the Culture field and the resources deployed with the assembly.
        /// </summary>
        internal static string AttributeAlreadyExist
        {
            // Worked example of a lookup: with Culture set to de-CH, the manager tries the de-CH
            // satellite, then de, then the neutral resources in this assembly, and returns the
            // first entry named AttributeAlreadyExist. If no level has that name, the getter
            // returns null rather than throwing, so display or formatting code should expect null.
            get { return ResourceManager.GetString("AttributeAlreadyExist", resourceCulture); }
        }

        internal static string Author
        {
            // Each getter reads the store again on every access and nothing is cached in this
            // class, so changing Culture between two reads of the same property can give two
            // different strings.
            get { return ResourceManager.GetString("Author", resourceCulture); }
        }

        internal static string CheckChildren
        {
            // Keys match case-sensitively by default, so CheckChildren here and sCheckChildren
            // further down are separate resx entries that can hold different text.
            get { return ResourceManager.GetString("CheckChildren", resourceCulture); }
        }

        internal static string Company
        {
            get { return ResourceManager.GetString("Company", resourceCulture); }
        }

        internal static string CreateNewUsergroup
        {
            get { return ResourceManager.GetString("CreateNewUsergroup", resourceCulture); }
        }

        internal static string DeleteUsergroup
        {
            get { return ResourceManager.GetString("DeleteUsergroup", resourceCulture); }
        }

        internal static string FeatureClassNotExists
        {
            get { return ResourceManager.GetString("FeatureClassNotExists", resourceCulture); }
        }

        internal static string FeatureSearchSQLExecutionFailed
        {
            // Pairs such as FeatureSearchSQLExecutionFailed and
            // FeatureSearchSQLExecutionSuccessful are independent entries; nothing here ties them
            // together or checks that both exist.
            get { return ResourceManager.GetString("FeatureSearchSQLExecutionFailed", resourceCulture); }
        }

        internal static string FeatureSearchSQLExecutionSuccessful
        {
            get { return ResourceManager.GetString("FeatureSearchSQLExecutionSuccessful", resourceCulture); }
        }

        internal static string FlatSearch
        {
            get { return ResourceManager.GetString("FlatSearch", resourceCulture); }
        }

        internal static string FlatSearchTitle
        {
            get { return ResourceManager.GetString("FlatSearchTitle", resourceCulture); }
        }

        internal static string GroupAdminCanNotBeDeleted
        {
            get { return ResourceManager.GetString("GroupAdminCanNotBeDeleted", resourceCulture); }
        }

        internal static string InfoForCurrentItem
        {
            get { return ResourceManager.GetString("InfoForCurrentItem", resourceCulture); }
        }

        internal static string Information
        {
            get { return ResourceManager.GetString("Information", resourceCulture); }
        }

        internal static string InputTypeComboBox
        {
            get { return ResourceManager.GetString("InputTypeComboBox", resourceCulture); }
        }

        internal static string InputTypeTextBox
        {
            get { return ResourceManager.GetString("InputTypeTextBox", resourceCulture); }
        }

        internal static string InputTypeTextBoxWithAC
        {
            get { return ResourceManager.GetString("InputTypeTextBoxWithAC", resourceCulture); }
        }

        internal static string InternalName
        {
            get { return ResourceManager.GetString("InternalName", resourceCulture); }
        }

        internal static string Loading
        {
            get { return ResourceManager.GetString("Loading", resourceCulture); }
        }

        internal static string MenuItemPlugInControl
        {
            get { return ResourceManager.GetString("MenuItemPlugInControl", resourceCulture); }
        }

        internal static string MenuItemUserGroups
        {
            get { return ResourceManager.GetString("MenuItemUserGroups", resourceCulture); }
        }

        internal static string MissingValue
        {
            get { return ResourceManager.GetString("MissingValue", resourceCulture); }
        }

        internal static string NameAllreadyExists
        {
            // The key repeats the property name exactly, spelling included. Renaming the property
            // without renaming the resx entry, or the other way round, makes this getter return
            // null.
            get { return ResourceManager.GetString("NameAllreadyExists", resourceCulture); }
        }

        internal static string NameCanNotBeEmpty
        {
            get { return ResourceManager.GetString("NameCanNotBeEmpty", resourceCulture); }
        }

        internal static string NameOfTheNewUsergroup
        {
            get { return ResourceManager.GetString("NameOfTheNewUsergroup", resourceCulture); }
        }

        internal static string NoAttributeFound
        {
            get { return ResourceManager.GetString("NoAttributeFound", resourceCulture); }
        }

        internal static string NoFeatureClassDefined
        {
            get { return ResourceManager.GetString("NoFeatureClassDefined", resourceCulture); }
        }

        internal static string NoFeatureClassFound
        {
            get { return ResourceManager.GetString("NoFeatureClassFound", resourceCulture); }
        }

        internal static string NoGeomAttributeFoundInFeatureClass
        {
            get { return ResourceManager.GetString("NoGeomAttributeFoundInFeatureClass", resourceCulture); }
        }

        internal static string NoLikeKeywordFound
        {
            get { return ResourceManager.GetString("NoLikeKeywordFound", resourceCulture); }
        }

        internal static string NoLikeKeywordFoundTextBox
        {
            get { return ResourceManager.GetString("NoLikeKeywordFoundTextBox", resourceCulture); }
        }

        internal static string OnlyUsergroupsWithoutUsersCanBeDeleted
        {
            get { return ResourceManager.GetString("OnlyUsergroupsWithoutUsersCanBeDeleted", resourceCulture); }
        }

        internal static string P
        {
            get { return ResourceManager.GetString("P", resourceCulture); }
        }

        internal static string PlugInControl
        {
            get { return ResourceManager.GetString("PlugInControl", resourceCulture); }
        }

        internal static string PlugInSearch
        {
            get { return ResourceManager.GetString("PlugInSearch", resourceCulture); }
        }

        internal static string PlugInsForWorkspace
        {
            get { return ResourceManager.GetString("PlugInsForWorkspace", resourceCulture); }
        }

        internal static string Plugin
        {
            get { return ResourceManager.GetString("Plugin", resourceCulture); }
        }

        internal static string PreviewSqlNotPossible
        {
            get { return ResourceManager.GetString("PreviewSqlNotPossible", resourceCulture); }
        }

        internal static string SQLStatementSuccessfullyExecuted
        {
            // A satellite that lacks only some keys still works, because each missing key falls
            // back on its own to the parent culture or the neutral entry; one screen can therefore
            // mix languages.
            get { return ResourceManager.GetString("SQLStatementSuccessfullyExecuted", resourceCulture); }
        }

        internal static string SelectAFeatureClass
        {
            get { return ResourceManager.GetString("SelectAFeatureClass", resourceCulture); }
        }

        internal static string SelectAnAttribute
        {
            get { return ResourceManager.GetString("SelectAnAttribute", resourceCulture); }
        }

        internal static string SelectAttribute
        {
            get { return ResourceManager.GetString("SelectAttribute", resourceCulture); }
        }

        internal static string SelectFeatureClass
        {
            get { return ResourceManager.GetString("SelectFeatureClass", resourceCulture); }
        }

        internal static string SequentialSearch
        {
            get { return ResourceManager.GetString("SequentialSearch", resourceCulture); }
        }

        internal static string SpecifyValueForPlaceholder
        {
            get { return ResourceManager.GetString("SpecifyValueForPlaceholder", resourceCulture); }
        }

        internal static string Title
        {
            get { return ResourceManager.GetString("Title", resourceCulture); }
        }

        internal static string TitleNotDefined
        {
            get { return ResourceManager.GetString("TitleNotDefined", resourceCulture); }
        }

        internal static string UnCheckChildren
        {
            get { return ResourceManager.GetString("UnCheckChildren", resourceCulture); }
        }

        internal static string UsergroupAlreadyExists
        {
            get { return ResourceManager.GetString("UsergroupAlreadyExists", resourceCulture); }
        }

        internal static string Usergroups
        {
            get { return ResourceManager.GetString("Usergroups", resourceCulture); }
        }

        internal static string ValidateSqlNotPossible
        {
            get { return ResourceManager.GetString("ValidateSqlNotPossible", resourceCulture); }
        }

        internal static string ValidationTitle
        {
            get { return ResourceManager.GetString("ValidationTitle", resourceCulture); }
        }

        internal static string WorkspacesFor
        {
            get { return ResourceManager.GetString("WorkspacesFor", resourceCulture); }
        }

        internal static string help_CreatePositionFinderDialog
        {
            // The lowercase prefix is part of the key, because the lookup string is the property
            // name as it stands, prefix included.
            get { return ResourceManager.GetString("help_CreatePositionFinderDialog", resourceCulture); }
        }

        internal static string help_DocPagePositionFinder
        {
            get { return ResourceManager.GetString("help_DocPagePositionFinder", resourceCulture); }
        }

        internal static string UserInterface
        {
            // From here on the properties no longer follow alphabetical order; order has no effect
            // on lookup, which goes by key alone.
            get { return ResourceManager.GetString("UserInterface", resourceCulture); }
        }

        internal static string MenuItemUserInterfaceDocument
        {
            get { return ResourceManager.GetString("MenuItemUserInterfaceDocument", resourceCulture); }
        }

        internal static string MenuItemUserInterfaceApplication
        {
            get { return ResourceManager.GetString("MenuItemUserInterfaceApplication", resourceCulture); }
        }

        internal static string help_DocPageUserInterface
        {
            get { return ResourceManager.GetString("help_DocPageUserInterface", resourceCulture); }
        }

        internal static string help_PageUserInterface
        {
            get { return ResourceManager.GetString("help_PageUserInterface", resourceCulture); }
        }

        internal static string help_PageUserGroups
        {
            get { return ResourceManager.GetString("help_PageUserGroups", resourceCulture); }
        }

        internal static string help_RenamePositionFinderDialog
        {
            get { return ResourceManager.GetString("help_RenamePositionFinderDialog", resourceCulture); }
        }

        internal static string help_SearchSelection
        {
            get { return ResourceManager.GetString("help_SearchSelection", resourceCulture); }
        }

        internal static string msgReportsForUsergroup1
        {
            get { return ResourceManager.GetString("msgReportsForUsergroup1", resourceCulture); }
        }

        internal static string sCheckChildren
        {
            get { return ResourceManager.GetString("sCheckChildren", resourceCulture); }
        }

        internal static string sReports
        {
            get { return ResourceManager.GetString("sReports", resourceCulture); }
        }

        internal static string sUnCheckChildren
        {
            get { return ResourceManager.GetString("sUnCheckChildren", resourceCulture); }
        }

        internal static string DeleteUser
        {
            // Adding a string means adding both a resx entry and a getter whose literal equals
            // that entry's name; a getter alone compiles but returns null.
            get { return ResourceManager.GetString("DeleteUser", resourceCulture); }
        }

        internal static string DeleteUserXY
        {
            get { return ResourceManager.GetString("DeleteUserXY", resourceCulture); }
        }

        internal static string ErrorMessageUserName
        {
            get { return ResourceManager.GetString("ErrorMessageUserName", resourceCulture); }
        }

        internal static string IllegalCharacterInUsername
        {
            get { return ResourceManager.GetString("IllegalCharacterInUsername", resourceCulture); }
        }

        internal static string MenuItemUsers
        {
            get { return ResourceManager.GetString("MenuItemUsers", resourceCulture); }
        }

        internal static string MinimumOneAdminUserhastobeavailable
        {
            get { return ResourceManager.GetString("MinimumOneAdminUserhastobeavailable", resourceCulture); }
        }

        internal static string NewUserAlreadyExists
        {
            get { return ResourceManager.GetString("NewUserAlreadyExists", resourceCulture); }
        }

        internal static string PleaseEnterNewPassword
        {
            get { return ResourceManager.GetString("PleaseEnterNewPassword", resourceCulture); }
        }

        internal static string ResetPassword
        {
            get { return ResourceManager.GetString("ResetPassword", resourceCulture); }
        }

        internal static string UserCanNotBeMoved
        {
            get { return ResourceManager.GetString("UserCanNotBeMoved", resourceCulture); }
        }

        internal static string UserTOPOBASEcannotbedropped
        {
            get { return ResourceManager.GetString("UserTOPOBASEcannotbedropped", resourceCulture); }
        }

        internal static string Users
        {
            get { return ResourceManager.GetString("Users", resourceCulture); }
        }

        internal static string YouCanNotDropYourself
        {
            get { return ResourceManager.GetString("YouCanNotDropYourself", resourceCulture); }
        }

        internal static string CreateNewFeatureSearchDefinition
        {
            // The getters never format what they return: any placeholders stored in a string reach
            // the caller unchanged, and filling them is the caller's job.
            get { return ResourceManager.GetString("CreateNewFeatureSearchDefinition", resourceCulture); }
        }

        internal static string DeleteFeatureSearch
        {
            get { return ResourceManager.GetString("DeleteFeatureSearch", resourceCulture); }
        }

        internal static string DeleteFeatureSearchTitle
        {
            get { return ResourceManager.GetString("DeleteFeatureSearchTitle", resourceCulture); }
        }

        internal static string ErrorMessageFeatureSearchDefinitionName
        {
            get { return ResourceManager.GetString("ErrorMessageFeatureSearchDefinitionName", resourceCulture); }
        }

        internal static string FeatureSearch
        {
            get { return ResourceManager.GetString("FeatureSearch", resourceCulture); }
        }

        internal static string InputValidationError
        {
            get { return ResourceManager.GetString("InputValidationError", resourceCulture); }
        }

        internal static string InvalidFormat
        {
            get { return ResourceManager.GetString("InvalidFormat", resourceCulture); }
        }

        internal static string MenuItemFeatureSearch
        {
            get { return ResourceManager.GetString("MenuItemFeatureSearch", resourceCulture); }
        }

        internal static string Rename
        {
            get { return ResourceManager.GetString("Rename", resourceCulture); }
        }

        internal static string Settings
        {
            get { return ResourceManager.GetString("Settings", resourceCulture); }
        }

        internal static string Statement
        {
            get { return ResourceManager.GetString("Statement", resourceCulture); }
        }

        internal static string Warning
        {
            // As with every getter in the class, missing neutral resources surface here as an
            // exception from GetString, while a missing key only yields null.
            get { return ResourceManager.GetString("Warning", resourceCulture); }
        }
    }
}
