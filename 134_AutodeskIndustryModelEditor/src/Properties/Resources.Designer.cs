namespace Autodesk.IndustryModelEditor.Properties
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Resources;
    using JetBrains.Annotations;
    using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

    using KeyNames = global::Autodesk.IndustryModelEditor.Properties.Resources.KeyNames;

    /// <summary>
    ///     A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCode("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0")]
    [DebuggerNonUserCode]
    [SuppressMessage("Style", "IDE0070:Use \'System.HashCode\'", Justification = "Generated.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:Elements should appear in the correct order", Justification = "Generated.")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingType", Justification = "Generated.")]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///     Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [NotNull]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    // ReSharper disable once InvokeAsExtensionMethod
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager(
                        "Autodesk.IndustryModelEditor.Properties.Resources",
                        typeof(Resources).Assembly
                    );
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        /// <summary>
        ///     Overrides the current thread's CurrentUICulture property for all
        ///     resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [CanBeNull]
        internal static System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;

            set => resourceCulture = value;
        }


        /// <summary>
        ///     Looks up a localized string similar to Add Model Attributes.
        /// </summary>
        [NotNull]
        internal static string AddModelAttributes => ResourceManager.GetString(KeyNames.AddModelAttributes, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Structure Editor....
        /// </summary>
        [NotNull]
        internal static string AdministratorMenuItem_StructureEditor => ResourceManager.GetString(KeyNames.AdministratorMenuItem_StructureEditor, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Structure Editor.
        /// </summary>
        [NotNull]
        internal static string ApplicationTitleSuffixNoVersion => ResourceManager.GetString(KeyNames.ApplicationTitleSuffixNoVersion, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Structure Editor.
        /// </summary>
        [NotNull]
        internal static string ApplicationTitleTopobaseStructureEditor => ResourceManager.GetString(KeyNames.ApplicationTitleTopobaseStructureEditor, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Name.
        /// </summary>
        [NotNull]
        internal static string AttributeCaptionModelName => ResourceManager.GetString(KeyNames.AttributeCaptionModelName, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Name of the model.
        /// </summary>
        [NotNull]
        internal static string AttributeDescriptionModelName => ResourceManager.GetString(KeyNames.AttributeDescriptionModelName, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Common Classes.
        /// </summary>
        [NotNull]
        internal static string CommonClassesTreeRepresentation => ResourceManager.GetString(KeyNames.CommonClassesTreeRepresentation, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Common Tables.
        /// </summary>
        [NotNull]
        internal static string CommonTablesTreeRepresentation => ResourceManager.GetString(KeyNames.CommonTablesTreeRepresentation, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Exclude tables without a name starting with TB.
        /// </summary>
        [NotNull]
        internal static string CreateFromDbForm_SetOptionsExpanderText_2ndPartOption1_ExcludeCustomTables => ResourceManager.GetString(KeyNames.CreateFromDbForm_SetOptionsExpanderText_2ndPartOption1_ExcludeCustomTables, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Include tables without a name starting with TB.
        /// </summary>
        [NotNull]
        internal static string CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_IncludeCustomTables => ResourceManager.GetString(KeyNames.CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_IncludeCustomTables, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Load data of rows.
        /// </summary>
        [NotNull]
        internal static string CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_LoadTableRows => ResourceManager.GetString(KeyNames.CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_LoadTableRows, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to You can exclude (skip) tables or areas of tables by using a regular
        ///     expression.\n(click on Define Table-Filter to change this filter).
        /// </summary>
        [NotNull]
        internal static string CreateFromDbForm_SetOptionsExpanderText_SurroundingText => ResourceManager.GetString(KeyNames.CreateFromDbForm_SetOptionsExpanderText_SurroundingText, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The data is modified - but different type are found..
        /// </summary>
        [NotNull]
        internal static string DialogInfoTextDifferentTypes => ResourceManager.GetString(KeyNames.DialogInfoTextDifferentTypes, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Export item to...
        /// </summary>
        [NotNull]
        internal static string DialogTitle_SelectFileToExportTheStructure => ResourceManager.GetString(KeyNames.DialogTitle_SelectFileToExportTheStructure, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Define Template List....
        /// </summary>
        [NotNull]
        internal static string DialogTitleDefineTheTemplateFile => ResourceManager.GetString(KeyNames.DialogTitleDefineTheTemplateFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Export as single version.
        /// </summary>
        [NotNull]
        internal static string DialogTitleExportAsSingleVersion => ResourceManager.GetString(KeyNames.DialogTitleExportAsSingleVersion, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Properties - .
        /// </summary>
        [NotNull]
        internal static string DialogTitlePrefixProperties => ResourceManager.GetString(KeyNames.DialogTitlePrefixProperties, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Properties for {0}.
        /// </summary>
        [NotNull]
        internal static string DialogTitlePropertiesFor0 => ResourceManager.GetString(KeyNames.DialogTitlePropertiesFor0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Please select a sqlite database.
        /// </summary>
        [NotNull]
        internal static string DialogTitleSelectSQLiteFile => ResourceManager.GetString(KeyNames.DialogTitleSelectSQLiteFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Load Collection.
        /// </summary>
        [NotNull]
        internal static string DialogTitleSuffixLoadCollection => ResourceManager.GetString(KeyNames.DialogTitleSuffixLoadCollection, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Log-in to database.
        /// </summary>
        [NotNull]
        internal static string DialogTitleSuffixLogin => ResourceManager.GetString(KeyNames.DialogTitleSuffixLogin, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Diff between version {0} - {1}.
        /// </summary>
        [NotNull]
        internal static string DiffBetween0And1 => ResourceManager.GetString(KeyNames.DiffBetween0And1, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Version.
        /// </summary>
        [NotNull]
        internal static string DisplayTextPrefixForVersionGraph_Version => ResourceManager.GetString(KeyNames.DisplayTextPrefixForVersionGraph_Version, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to ConfigurationFile.
        /// </summary>
        [NotNull]
        internal static string DlgTitle_CodeGeneration_configuration_file => ResourceManager.GetString(KeyNames.DlgTitle_CodeGeneration_configuration_file, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Enter a regular expression.
        /// </summary>
        [NotNull]
        internal static string DlgTitle_Enter_a_regular_expression => ResourceManager.GetString(KeyNames.DlgTitle_Enter_a_regular_expression, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Select configuration filename.
        /// </summary>
        [NotNull]
        internal static string DlgTitle_Filename_to_save_the_configuration => ResourceManager.GetString(KeyNames.DlgTitle_Filename_to_save_the_configuration, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Error details: {0}.
        /// </summary>
        [NotNull]
        internal static string ErrorAdditionalInfoLoadExistingDataModelsFailed => ResourceManager.GetString(KeyNames.ErrorAdditionalInfoLoadExistingDataModelsFailed, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Can&apos;t find data model validation definitions..
        /// </summary>
        [NotNull]
        internal static string ErrorCantFindDataModel => ResourceManager.GetString(KeyNames.ErrorCantFindDataModel, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Can&apos;t open the DWG-File via given qualification!.
        /// </summary>
        [NotNull]
        internal static string ErrorCantOpenDwg => ResourceManager.GetString(KeyNames.ErrorCantOpenDwg, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to {0}: {1}.
        /// </summary>
        [NotNull]
        internal static string ErrorDescriptionLoadExistingDataModelsFailed => ResourceManager.GetString(KeyNames.ErrorDescriptionLoadExistingDataModelsFailed, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Please enter a valid file name..
        /// </summary>
        [NotNull]
        internal static string ErrorFileNameCantBeEmpty => ResourceManager.GetString(KeyNames.ErrorFileNameCantBeEmpty, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to create the object from existing industry model.
        /// </summary>
        [NotNull]
        internal static string ErrorMainInstruction_FailedToCreateFromIndustryModel => ResourceManager.GetString(KeyNames.ErrorMainInstruction_FailedToCreateFromIndustryModel, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The existing models could not be loaded properly..
        /// </summary>
        [NotNull]
        internal static string ErrorMessageLoadExistingDataModelsFailed => ResourceManager.GetString(KeyNames.ErrorMessageLoadExistingDataModelsFailed, resourceCulture);
        /// <summary>
        ///     Looks up a localized string similar to The file: {0} is readonly, save your file to a different location.
        /// </summary>
        [NotNull]
        internal static string ErrorMessageTheFile0IsReadOnlySaveTheFileToADifferentLocation => ResourceManager.GetString(KeyNames.ErrorMessageTheFile0IsReadOnlySaveTheFileToADifferentLocation, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to More than one SQLite-File found.
        /// </summary>
        [NotNull]
        internal static string ErrorMoreThanOneSqliteFound => ResourceManager.GetString(KeyNames.ErrorMoreThanOneSqliteFound, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Not supported file type..
        /// </summary>
        [NotNull]
        internal static string ErrorNotSupportedFileType => ResourceManager.GetString(KeyNames.ErrorNotSupportedFileType, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to An error occured.
        /// </summary>
        [NotNull]
        internal static string ErrorOccured => ResourceManager.GetString(KeyNames.ErrorOccured, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Invalid Options.
        /// </summary>
        [NotNull]
        internal static string ErrorTaskTitleInvalidOptions => ResourceManager.GetString(KeyNames.ErrorTaskTitleInvalidOptions, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The industry model classes could not be created. Please ensure that none
        ///     of the DWG file or its folder are read-only or in use by another application..
        /// </summary>
        [NotNull]
        internal static string ErrorTextCreateFromIndustryModelInvalidOptions => ResourceManager.GetString(KeyNames.ErrorTextCreateFromIndustryModelInvalidOptions, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The selected versions are identical..
        /// </summary>
        [NotNull]
        internal static string ExceptionMessageTheSelectedVersionsAreIdentical => ResourceManager.GetString(KeyNames.ExceptionMessageTheSelectedVersionsAreIdentical, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Structure Info.
        /// </summary>
        [NotNull]
        internal static string ExceptionTextEditStructureInfo => ResourceManager.GetString(KeyNames.ExceptionTextEditStructureInfo, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to generate {0} files. Do you want to continue?.
        /// </summary>
        [NotNull]
        internal static string ExceptionTextFailedToGenerate0DoYouWantToContinue1 => ResourceManager.GetString(KeyNames.ExceptionTextFailedToGenerate0DoYouWantToContinue1, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The version number is invalid. The correct version format is: X.Y.Z.R, where every section must be between 0 and 255..
        /// </summary>
        [NotNull]
        internal static string ExceptionTextInvalidVersionNumber => ResourceManager.GetString(KeyNames.ExceptionTextInvalidVersionNumber, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The entered version number is lower than the current one..
        /// </summary>
        [NotNull]
        internal static string ExceptionTextInvalidVersionNumberTheEnteredVersionNumberIsLessThan => ResourceManager.GetString(KeyNames.ExceptionTextInvalidVersionNumberTheEnteredVersionNumberIsLessThan, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to fill names to template mapping.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitle_FillNamesToTemplateMapping => ResourceManager.GetString(KeyNames.ExceptionTitle_FillNamesToTemplateMapping, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to generate API codes.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitle_GenerateAPICode => ResourceManager.GetString(KeyNames.ExceptionTitle_GenerateAPICode, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to open template factory file.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitle_OpenTemplateEditor => ResourceManager.GetString(KeyNames.ExceptionTitle_OpenTemplateEditor, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to search the items.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitle_SearchItems => ResourceManager.GetString(KeyNames.ExceptionTitle_SearchItems, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to select the items.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitle_SelectingItems => ResourceManager.GetString(KeyNames.ExceptionTitle_SelectingItems, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Change Selection failed.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleChangeSelection => ResourceManager.GetString(KeyNames.ExceptionTitleChangeSelection, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Compare versions has failed.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleCompareVersions => ResourceManager.GetString(KeyNames.ExceptionTitleCompareVersions, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to copy the property value to the clipboard.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleCopyPropertyValueToClipboard => ResourceManager.GetString(KeyNames.ExceptionTitleCopyPropertyValueToClipboard, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create from database has failed.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleCreateFromDatabaseSchema => ResourceManager.GetString(KeyNames.ExceptionTitleCreateFromDatabaseSchema, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create new version has failed.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleCreateNewVersion => ResourceManager.GetString(KeyNames.ExceptionTitleCreateNewVersion, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to export the resource file.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleExportResourceFile => ResourceManager.GetString(KeyNames.ExceptionTitleExportResourceFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Generate code has failed.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleGenerateCode => ResourceManager.GetString(KeyNames.ExceptionTitleGenerateCode, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to generate the files.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleGenerateFile => ResourceManager.GetString(KeyNames.ExceptionTitleGenerateFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to generate the files.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleGenerateFiles => ResourceManager.GetString(KeyNames.ExceptionTitleGenerateFiles, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to show the properties.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleShowItemProperties => ResourceManager.GetString(KeyNames.ExceptionTitleShowItemProperties, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to show log.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleShowLog => ResourceManager.GetString(KeyNames.ExceptionTitleShowLog, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Failed to show version graph.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleShowUpdateVersion => ResourceManager.GetString(KeyNames.ExceptionTitleShowUpdateVersion, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to . Generate Files.
        /// </summary>
        [NotNull]
        internal static string ExceptionTitleSuffixGenerateFiles => ResourceManager.GetString(KeyNames.ExceptionTitleSuffixGenerateFiles, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to An unexpected fatal error with unhandled application domain exception. The structure editor will be closed. Please inform your administrator..
        /// </summary>
        [NotNull]
        internal static string FatalErrorUnhandledApplicationDomainException => ResourceManager.GetString(KeyNames.FatalErrorUnhandledApplicationDomainException, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to An unexpected fatal error with unhandled application thread exception..
        /// </summary>
        [NotNull]
        internal static string FatalErrorUnhandledApplicationThreadException => ResourceManager.GetString(KeyNames.FatalErrorUnhandledApplicationThreadException, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to AutoCAD drawings (*.dwg).
        /// </summary>
        [NotNull]
        internal static string FileExtensionFilterTextDWG => ResourceManager.GetString(KeyNames.FileExtensionFilterTextDWG, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to AutoCAD template (*.dwt).
        /// </summary>
        [NotNull]
        internal static string FileExtensionFilterTextDWT => ResourceManager.GetString(KeyNames.FileExtensionFilterTextDWT, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to SQLite (.db).
        /// </summary>
        [NotNull]
        internal static string FileExtensionFilterTextSQLite => ResourceManager.GetString(KeyNames.FileExtensionFilterTextSQLite, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to XML-Documents (*.xml)|*.xml|All files (*.*)|*.*.
        /// </summary>
        [NotNull]
        internal static string FileFilter => ResourceManager.GetString(KeyNames.FileFilter, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Configuration files (*.imco) | *.imco | All Files (*.*) | *.*.
        /// </summary>
        [NotNull]
        internal static string FileFilter_CodeGenerationFile => ResourceManager.GetString(KeyNames.FileFilter_CodeGenerationFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Resource files (*.imr) | *.imr | All Files (*.*) | *.*.
        /// </summary>
        [NotNull]
        internal static string fileFilter_ResourceFile => ResourceManager.GetString(KeyNames.fileFilter_ResourceFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Template factory files (*.imc) | *.imc | All Files (*.*) | *.*.
        /// </summary>
        [NotNull]
        internal static string FileFilterTemplateFile => ResourceManager.GetString(KeyNames.FileFilterTemplateFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to XML-Documents (*.xml)|*.xml|All files (*.*)|*.*.
        /// </summary>
        [NotNull]
        internal static string FileFilterXmlFile => ResourceManager.GetString(KeyNames.FileFilterXmlFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Backup file: {0} to {0}.bak.
        /// </summary>
        [NotNull]
        internal static string InfoTextBackupFile0To0Bak => ResourceManager.GetString(KeyNames.InfoTextBackupFile0To0Bak, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to It is recommended to validate the model before it is saved to a file. If you have used Edit Model Properties, then click the Validate button on Toolbar now..
        /// </summary>
        [NotNull]
        internal static string InvalidDataModelCodeWithSample => ResourceManager.GetString(KeyNames.InvalidDataModelCodeWithSample, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Name: {0}, 
        ///Version {1}, 
        ///Modified {2}, 
        ///Creator {3}.
        /// </summary>
        [NotNull]
        internal static string ItemDisplayTextRow01 => ResourceManager.GetString(KeyNames.ItemDisplayTextRow01, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Database Type.
        /// </summary>
        [NotNull]
        internal static string LabelTextDatabaseType => ResourceManager.GetString(KeyNames.LabelTextDatabaseType, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Validating the validation rules.
        /// </summary>
        [NotNull]
        internal static string LogError_DataValidationFoundTheFollowingErrors => ResourceManager.GetString(KeyNames.LogError_DataValidationFoundTheFollowingErrors, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to File {0} NOT found.
        /// </summary>
        [NotNull]
        internal static string LogErrorFile0NotFound => ResourceManager.GetString(KeyNames.LogErrorFile0NotFound, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Validated {0} entries {1} skipped.
        /// </summary>
        [NotNull]
        internal static string LogInfo_Added0EntriesSkipped1 => ResourceManager.GetString(KeyNames.LogInfo_Added0EntriesSkipped1, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Connected to database {0}.
        /// </summary>
        [NotNull]
        internal static string LogInfo_Connect_to_db => ResourceManager.GetString(KeyNames.LogInfo_Connect_to_db, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Loaded version {0} of database {1} to {2}.
        /// </summary>
        [NotNull]
        internal static string LogInfo_load_database_to_version => ResourceManager.GetString(KeyNames.LogInfo_load_database_to_version, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to ready.
        /// </summary>
        [NotNull]
        internal static string LogInfo_Ready => ResourceManager.GetString(KeyNames.LogInfo_Ready, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The version changes were saved..
        /// </summary>
        [NotNull]
        internal static string LogInfo_SaveChanges => ResourceManager.GetString(KeyNames.LogInfo_SaveChanges, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Validate the resource keys.
        /// </summary>
        [NotNull]
        internal static string LogInfo_ValidateTheResources => ResourceManager.GetString(KeyNames.LogInfo_ValidateTheResources, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Apply template {0} for [{1},{2}] resources.
        /// </summary>
        [NotNull]
        internal static string LogInfoApplyTemplate0For12 => ResourceManager.GetString(KeyNames.LogInfoApplyTemplate0For12, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Connect with {0}.
        /// </summary>
        [NotNull]
        internal static string LogInfoConnect0 => ResourceManager.GetString(KeyNames.LogInfoConnect0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Creating a new template file {0}.
        /// </summary>
        [NotNull]
        internal static string LogInfoCreateNewTemplateFile0 => ResourceManager.GetString(KeyNames.LogInfoCreateNewTemplateFile0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Exported {0} entries {1} duplicates.
        /// </summary>
        [NotNull]
        internal static string LogInfoExported0Duplicates1 => ResourceManager.GetString(KeyNames.LogInfoExported0Duplicates1, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Exported to {0}.
        /// </summary>
        [NotNull]
        internal static string LogInfoExportedTo0 => ResourceManager.GetString(KeyNames.LogInfoExportedTo0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Extract the resources of {0}.
        /// </summary>
        [NotNull]
        internal static string LogInfoExtractTheResourcesOf0 => ResourceManager.GetString(KeyNames.LogInfoExtractTheResourcesOf0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Filter &apos;{0}&apos; applied.
        /// </summary>
        [NotNull]
        internal static string LogInfoFilter0Applied => ResourceManager.GetString(KeyNames.LogInfoFilter0Applied, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Loaded.
        /// </summary>
        [NotNull]
        internal static string LogInfoLoaded => ResourceManager.GetString(KeyNames.LogInfoLoaded, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Load template file {0}.
        /// </summary>
        [NotNull]
        internal static string LoginfoLoadTemplateFile0 => ResourceManager.GetString(KeyNames.LoginfoLoadTemplateFile0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to No template found for {0} {1}.
        /// </summary>
        [NotNull]
        internal static string LogInfoNoTemplateFoundFor01 => ResourceManager.GetString(KeyNames.LogInfoNoTemplateFoundFor01, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Opening the file {0}.
        /// </summary>
        [NotNull]
        internal static string LogInfoOpenFile0 => ResourceManager.GetString(KeyNames.LogInfoOpenFile0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Saved {0} to file {1}.
        /// </summary>
        [NotNull]
        internal static string LogInfoSaved0ToFile1 => ResourceManager.GetString(KeyNames.LogInfoSaved0ToFile1, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Save data type {0} to file {1}.
        /// </summary>
        [NotNull]
        internal static string LogInfoSaveDataModelToFile0 => ResourceManager.GetString(KeyNames.LogInfoSaveDataModelToFile0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Saved to file {0}.
        /// </summary>
        [NotNull]
        internal static string LogInfoSavedToFile0 => ResourceManager.GetString(KeyNames.LogInfoSavedToFile0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Save the resources to {0}.
        /// </summary>
        [NotNull]
        internal static string LogInfoSaveTheResourcesTo0 => ResourceManager.GetString(KeyNames.LogInfoSaveTheResourcesTo0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Error.
        /// </summary>
        [NotNull]
        internal static string LogOutput_Error => ResourceManager.GetString(KeyNames.LogOutput_Error, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Invalid resource keys found.
        /// </summary>
        [NotNull]
        internal static string LogTextInvalidResourceKeysFound => ResourceManager.GetString(KeyNames.LogTextInvalidResourceKeysFound, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to WARNING: Filename property is NOT set for the template: {0}.
        /// </summary>
        [NotNull]
        internal static string LogWaningFilenamePropertyIsNotSetForTheTemplate0 => ResourceManager.GetString(KeyNames.LogWaningFilenamePropertyIsNotSetForTheTemplate0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Invalid regular expression entered.
        /// </summary>
        [NotNull]
        internal static string LogWarning_Invalid_regular_expression_entered => ResourceManager.GetString(KeyNames.LogWarning_Invalid_regular_expression_entered, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to File {0} already exists. New name is {0}.New. Migrate changes if necessary..
        /// </summary>
        [NotNull]
        internal static string LogWarningFile0AlreadyExistsNewNameIs0NewMigrateChangesIfNecessary => ResourceManager.GetString(KeyNames.LogWarningFile0AlreadyExistsNewNameIs0NewMigrateChangesIfNecessary, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to File {0} is IsReadOnly, skipped {1}.
        /// </summary>
        [NotNull]
        internal static string LogWarningFile0IsIsReadOnlySkipped1 => ResourceManager.GetString(KeyNames.LogWarningFile0IsIsReadOnlySkipped1, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to File name not defined in {0}, for {1} Skip this file..
        /// </summary>
        [NotNull]
        internal static string LogWarningFileNameNotDefinedIn0For1SkipTheFile => ResourceManager.GetString(KeyNames.LogWarningFileNameNotDefinedIn0For1SkipTheFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Warning: No template found for additional file {0},Node: {1}.
        /// </summary>
        [NotNull]
        internal static string LogWarningNoTemplateFoundForAdditionalFileKey0NodeName1 => ResourceManager.GetString(KeyNames.LogWarningNoTemplateFoundForAdditionalFileKey0NodeName1, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Cu_t.
        /// </summary>
        [NotNull]
        internal static string MenuItem_Cut => ResourceManager.GetString(KeyNames.MenuItem_Cut, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Export To Text File....
        /// </summary>
        [NotNull]
        internal static string MenuItem_ExportToTextFile => ResourceManager.GetString(KeyNames.MenuItem_ExportToTextFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Add Asset Feature Class....
        /// </summary>
        [NotNull]
        internal static string MenuItemAddAssetFeatureClass => ResourceManager.GetString(KeyNames.MenuItemAddAssetFeatureClass, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Add New.
        /// </summary>
        [NotNull]
        internal static string MenuItemAddNew => ResourceManager.GetString(KeyNames.MenuItemAddNew, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Add New Child.
        /// </summary>
        [NotNull]
        internal static string MenuItemAddNewChild => ResourceManager.GetString(KeyNames.MenuItemAddNewChild, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Add Segment Feature Class....
        /// </summary>
        [NotNull]
        internal static string MenuItemAddSegmentFeatureClass => ResourceManager.GetString(KeyNames.MenuItemAddSegmentFeatureClass, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Co_py.
        /// </summary>
        [NotNull]
        internal static string MenuItemCopy => ResourceManager.GetString(KeyNames.MenuItemCopy, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Copy Properties to Clipboard.
        /// </summary>
        [NotNull]
        internal static string MenuItemCopyPropertiesToClipboard => ResourceManager.GetString(KeyNames.MenuItemCopyPropertiesToClipboard, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Attribute.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateAttribute => ResourceManager.GetString(KeyNames.MenuItemCreateAttribute, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Common Class.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateCommonClass => ResourceManager.GetString(KeyNames.MenuItemCreateCommonClass, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Common Table.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateCommonTable => ResourceManager.GetString(KeyNames.MenuItemCreateCommonTable, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Domain.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateDomain => ResourceManager.GetString(KeyNames.MenuItemCreateDomain, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Entry.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateEntry => ResourceManager.GetString(KeyNames.MenuItemCreateEntry, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Feature Class.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateFeatureClass => ResourceManager.GetString(KeyNames.MenuItemCreateFeatureClass, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Feature Class View.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateFeatureClassView => ResourceManager.GetString(KeyNames.MenuItemCreateFeatureClassView, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Index.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateIndex => ResourceManager.GetString(KeyNames.MenuItemCreateIndex, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Intersection.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateIntersection => ResourceManager.GetString(KeyNames.MenuItemCreateIntersection, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Label Feature Class.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateLabelFeatureClass => ResourceManager.GetString(KeyNames.MenuItemCreateLabelFeatureClass, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Linear Reference System.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateLinearReferenceSystem => ResourceManager.GetString(KeyNames.MenuItemCreateLinearReferenceSystem, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Algebraic Graph.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateLogicalTopology => ResourceManager.GetString(KeyNames.MenuItemCreateLogicalTopology, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Relation.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateRelation => ResourceManager.GetString(KeyNames.MenuItemCreateRelation, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Row.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateRow => ResourceManager.GetString(KeyNames.MenuItemCreateRow, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Sequence.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateSequence => ResourceManager.GetString(KeyNames.MenuItemCreateSequence, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Table.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateTable => ResourceManager.GetString(KeyNames.MenuItemCreateTable, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Topic.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateTopic => ResourceManager.GetString(KeyNames.MenuItemCreateTopic, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Utility Model.
        /// </summary>
        [NotNull]
        internal static string MenuItemCreateUtilityModel => ResourceManager.GetString(KeyNames.MenuItemCreateUtilityModel, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Cut.
        /// </summary>
        [NotNull]
        internal static string MenuItemCut => ResourceManager.GetString(KeyNames.MenuItemCut, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Delete.
        /// </summary>
        [NotNull]
        internal static string MenuItemDelete => ResourceManager.GetString(KeyNames.MenuItemDelete, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Generate File For Selected....
        /// </summary>
        [NotNull]
        internal static string MenuItemGenerateFileForSelected => ResourceManager.GetString(KeyNames.MenuItemGenerateFileForSelected, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Paste.
        /// </summary>
        [NotNull]
        internal static string MenuItemPaste => ResourceManager.GetString(KeyNames.MenuItemPaste, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Refresh.
        /// </summary>
        [NotNull]
        internal static string MenuItemRefresh => ResourceManager.GetString(KeyNames.MenuItemRefresh, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Show Generated....
        /// </summary>
        [NotNull]
        internal static string MenuItemShowGenerated => ResourceManager.GetString(KeyNames.MenuItemShowGenerated, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Properties....
        /// </summary>
        [NotNull]
        internal static string MenuItemShowProperties => ResourceManager.GetString(KeyNames.MenuItemShowProperties, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Show Selected in Dialog.
        /// </summary>
        [NotNull]
        internal static string MenuItemShowSelectedInDialog => ResourceManager.GetString(KeyNames.MenuItemShowSelectedInDialog, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Create Area Topology.
        /// </summary>
        [NotNull]
        internal static string MenutItemCreateAreaTopology => ResourceManager.GetString(KeyNames.MenutItemCreateAreaTopology, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The data model has been changed. Do you want to save the changes?.
        /// </summary>
        [NotNull]
        internal static string MessageDoYouWantToSaveTheChangesBeforeLeaving => ResourceManager.GetString(KeyNames.MessageDoYouWantToSaveTheChangesBeforeLeaving, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to This function is not available with a guest user..
        /// </summary>
        [NotNull]
        internal static string MessageNotPossibleWithGuestUser => ResourceManager.GetString(KeyNames.MessageNotPossibleWithGuestUser, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to It is required to save the template factory to a file.
        ///After saving, you can use the factory.
        ///Do you want to continue?.
        /// </summary>
        [NotNull]
        internal static string MessagePleaseSaveTheTemplateFactoryToAFile => ResourceManager.GetString(KeyNames.MessagePleaseSaveTheTemplateFactoryToAFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Is Collection.
        /// </summary>
        [NotNull]
        internal static string MessageSuffixIsCollection => ResourceManager.GetString(KeyNames.MessageSuffixIsCollection, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Please enter a valid version number.
        /// </summary>
        [NotNull]
        internal static string MessageText_EnterANewVersionNumber => ResourceManager.GetString(KeyNames.MessageText_EnterANewVersionNumber, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to This operation deletes the selected version and all newer versions of the database. Are you sure you want to delete the version {0}?.
        /// </summary>
        [NotNull]
        internal static string MessageTextAreYouSureYouWantToDeleteTheVersion0 => ResourceManager.GetString(KeyNames.MessageTextAreYouSureYouWantToDeleteTheVersion0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Do you want to use this template factory as default for the current data model validation?.
        /// </summary>
        [NotNull]
        internal static string MessageTextDoYouWantToUseThisTemplateFactoryAsDefaultForTheCurrent => ResourceManager.GetString(KeyNames.MessageTextDoYouWantToUseThisTemplateFactoryAsDefaultForTheCurrent, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Select base folder to generate files.
        /// </summary>
        [NotNull]
        internal static string MessageTextSelectBaseFolderToGenerateFiles => ResourceManager.GetString(KeyNames.MessageTextSelectBaseFolderToGenerateFiles, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Version Number.
        /// </summary>
        [NotNull]
        internal static string MessageTitle_VersionNumberRequired => ResourceManager.GetString(KeyNames.MessageTitle_VersionNumberRequired, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to As Default Template Factory.
        /// </summary>
        [NotNull]
        internal static string MessageTitleAsDefaultTemplateFactory => ResourceManager.GetString(KeyNames.MessageTitleAsDefaultTemplateFactory, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Close application.
        /// </summary>
        [NotNull]
        internal static string MessageTitleCloseApplication => ResourceManager.GetString(KeyNames.MessageTitleCloseApplication, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to No file name available.
        /// </summary>
        [NotNull]
        internal static string MessageTitleNoFileNameAvailable => ResourceManager.GetString(KeyNames.MessageTitleNoFileNameAvailable, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Delete Version.
        /// </summary>
        [NotNull]
        internal static string MessageTitleSuffixDeleteVersion => ResourceManager.GetString(KeyNames.MessageTitleSuffixDeleteVersion, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to This operation overwrites all current changes of the current data model are lost. Do you want to continue?.
        /// </summary>
        [NotNull]
        internal static string MsgBoxTextOverwriteCurrentChangesOfTheCurrentDataModel => ResourceManager.GetString(KeyNames.MsgBoxTextOverwriteCurrentChangesOfTheCurrentDataModel, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to New Data Model File.
        /// </summary>
        [NotNull]
        internal static string MsgBoxTitleNewDataModelFile => ResourceManager.GetString(KeyNames.MsgBoxTitleNewDataModelFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Open Data Model File.
        /// </summary>
        [NotNull]
        internal static string MsgBoxTitleOpenDataModelFile => ResourceManager.GetString(KeyNames.MsgBoxTitleOpenDataModelFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Save Data Model File.
        /// </summary>
        [NotNull]
        internal static string MsgBoxTitleSaveDataModelFile => ResourceManager.GetString(KeyNames.MsgBoxTitleSaveDataModelFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The file could not be opened. Please check if the file is opened for exclusive use by another application..
        /// </summary>
        [NotNull]
        internal static string MsgTextCantOpenFileInUse => ResourceManager.GetString(KeyNames.MsgTextCantOpenFileInUse, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Cant open file.
        /// </summary>
        [NotNull]
        internal static string MsgTitleCantOpenFile => ResourceManager.GetString(KeyNames.MsgTitleCantOpenFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to New Version.
        /// </summary>
        [NotNull]
        internal static string NewVersionTemplate => ResourceManager.GetString(KeyNames.NewVersionTemplate, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Value set for parameter &apos;Pattern&apos; cannot be empty.
        /// </summary>
        [NotNull]
        internal static string RegexPatternValidationRule_ValueCannotBeEmpty => ResourceManager.GetString(KeyNames.RegexPatternValidationRule_ValueCannotBeEmpty, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Attributes.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfAttributes => ResourceManager.GetString(KeyNames.RepresentationOfAttributes, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Containers.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfCells => ResourceManager.GetString(KeyNames.RepresentationOfCells, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Domains.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfDomains => ResourceManager.GetString(KeyNames.RepresentationOfDomains, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Feature Classes.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfFeatureClasses => ResourceManager.GetString(KeyNames.RepresentationOfFeatureClasses, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Indexes.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfIndexes => ResourceManager.GetString(KeyNames.RepresentationOfIndexes, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Index.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfIndexNode => ResourceManager.GetString(KeyNames.RepresentationOfIndexNode, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Intersections.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfIntersections => ResourceManager.GetString(KeyNames.RepresentationOfIntersections, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Linear Referencing Systems.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfLinearReferencingSystems => ResourceManager.GetString(KeyNames.RepresentationOfLinearReferencingSystems, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Row.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfRow => ResourceManager.GetString(KeyNames.RepresentationOfRow, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Rows.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfRows => ResourceManager.GetString(KeyNames.RepresentationOfRows, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Sequence.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfSequenceNode => ResourceManager.GetString(KeyNames.RepresentationOfSequenceNode, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Sequences.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfSequences => ResourceManager.GetString(KeyNames.RepresentationOfSequences, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Table.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfTableNode => ResourceManager.GetString(KeyNames.RepresentationOfTableNode, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Tables.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfTables => ResourceManager.GetString(KeyNames.RepresentationOfTables, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Topics.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfTopics => ResourceManager.GetString(KeyNames.RepresentationOfTopics, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Algebraic Graphs.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfTopologies => ResourceManager.GetString(KeyNames.RepresentationOfTopologies, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Utility Models.
        /// </summary>
        [NotNull]
        internal static string RepresentationOfUtilityModels => ResourceManager.GetString(KeyNames.RepresentationOfUtilityModels, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Load all tables not starting with TB.
        /// </summary>
        [NotNull]
        internal static string TableFilter_AllTablesNotStartingWithTB => ResourceManager.GetString(KeyNames.TableFilter_AllTablesNotStartingWithTB, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Load all tables.
        /// </summary>
        [NotNull]
        internal static string TableFilter_AllTablesStartingWithTB => ResourceManager.GetString(KeyNames.TableFilter_AllTablesStartingWithTB, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Specify your custom regular expression.
        /// </summary>
        [NotNull]
        internal static string TableFilter_SpecifyCustomRegularExpression => ResourceManager.GetString(KeyNames.TableFilter_SpecifyCustomRegularExpression, resourceCulture);
        /// <summary>
        ///     Looks up a localized string similar to Deleting.
        /// </summary>
        [NotNull]
        internal static string Task_DeleteItems => ResourceManager.GetString(KeyNames.Task_DeleteItems, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Details about occurred resource code errors.
        /// </summary>
        [NotNull]
        internal static string TaskDetailsInvalidResourceKeysFound => ResourceManager.GetString(KeyNames.TaskDetailsInvalidResourceKeysFound, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Invalid resource keys were found while the resource validation..
        /// </summary>
        [NotNull]
        internal static string TaskMessageInvalidResourceKeysFound => ResourceManager.GetString(KeyNames.TaskMessageInvalidResourceKeysFound, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Edit Model Properties.
        /// </summary>
        [NotNull]
        internal static string title_EditDataModelProperties0 => ResourceManager.GetString(KeyNames.title_EditDataModelProperties0, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Error.
        /// </summary>
        [NotNull]
        internal static string title_Error => ResourceManager.GetString(KeyNames.title_Error, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Resource File.
        /// </summary>
        [NotNull]
        internal static string title_ResourceFile => ResourceManager.GetString(KeyNames.title_ResourceFile, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to View Version History.
        /// </summary>
        [NotNull]
        internal static string title_ViewVersionHistory => ResourceManager.GetString(KeyNames.title_ViewVersionHistory, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to The regular expression is not valid.
        /// </summary>
        [NotNull]
        internal static string ValidationErrorInvalidTableFilterRegEx => ResourceManager.GetString(KeyNames.ValidationErrorInvalidTableFilterRegEx, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to This function exports all versions into a single version, so an update database can be created..
        /// </summary>
        [NotNull]
        internal static string VersionDescriptionOfExportAsSingleVersion => ResourceManager.GetString(KeyNames.VersionDescriptionOfExportAsSingleVersion, resourceCulture);

        /// <summary>
        ///     Looks up a localized string similar to Version: {0}.
        /// </summary>
        [NotNull]
        internal static string VersionGraphVersionInfoText => ResourceManager.GetString(KeyNames.VersionGraphVersionInfoText, resourceCulture);

        /// <summary>
        ///     Provides resource key names.
        /// </summary>
        /// <remarks>
        ///     This serves to avoid having the same string in multiple places.
        /// </remarks>
        public static class KeyNames
        {
            public const string AddModelAttributes = "AddModelAttributes";

            public const string AdministratorMenuItem_StructureEditor = "AdministratorMenuItem_StructureEditor";

            public const string ApplicationTitleSuffixNoVersion = "ApplicationTitleSuffixNoVersion";

            public const string ApplicationTitleTopobaseStructureEditor = "ApplicationTitleTopobaseStructureEditor";

            public const string AttributeCaptionModelName = "AttributeCaptionModelName";

            public const string AttributeDescriptionModelName = "AttributeDescriptionModelName";

            public const string CommonClassesTreeRepresentation = "CommonClassesTreeRepresentation";

            public const string CommonTablesTreeRepresentation = "CommonTablesTreeRepresentation";

            public const string CreateFromDbForm_SetOptionsExpanderText_2ndPartOption1_ExcludeCustomTables = "CreateFromDbForm_SetOptionsExpanderText_2ndPartOption1_ExcludeCustomTables";

            public const string CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_IncludeCustomTables = "CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_IncludeCustomTables";

            public const string CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_LoadTableRows = "CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_LoadTableRows";

            public const string CreateFromDbForm_SetOptionsExpanderText_SurroundingText = "CreateFromDbForm_SetOptionsExpanderText_SurroundingText";

            public const string DialogInfoTextDifferentTypes = "DialogInfoTextDifferentTypes";

            public const string DialogTitle_SelectFileToExportTheStructure = "DialogTitle_SelectFileToExportTheStructure";

            public const string DialogTitleDefineTheTemplateFile = "DialogTitleDefineTheTemplateFile";

            public const string DialogTitleExportAsSingleVersion = "DialogTitleExportAsSingleVersion";

            public const string DialogTitlePrefixProperties = "DialogTitlePrefixProperties";

            public const string DialogTitlePropertiesFor0 = "DialogTitlePropertiesFor0";

            public const string DialogTitleSelectSQLiteFile = "DialogTitleSelectSQLiteFile";

            public const string DialogTitleSuffixLoadCollection = "DialogTitleSuffixLoadCollection";

            public const string DialogTitleSuffixLogin = "DialogTitleSuffixLogin";

            public const string DiffBetween0And1 = "DiffBetween0And1";

            public const string DisplayTextPrefixForVersionGraph_Version = "DisplayTextPrefixForVersionGraph_Version";

            public const string DlgTitle_CodeGeneration_configuration_file = "DlgTitle_CodeGeneration_configuration_file";

            public const string DlgTitle_Enter_a_regular_expression = "DlgTitle_Enter_a_regular_expression";

            public const string DlgTitle_Filename_to_save_the_configuration = "DlgTitle_Filename_to_save_the_configuration";

            public const string ErrorAdditionalInfoLoadExistingDataModelsFailed = "ErrorAdditionalInfoLoadExistingDataModelsFailed";

            public const string ErrorCantFindDataModel = "ErrorCantFindDataModel";

            public const string ErrorCantOpenDwg = "ErrorCantOpenDwg";

            public const string ErrorDescriptionLoadExistingDataModelsFailed = "ErrorDescriptionLoadExistingDataModelsFailed";

            public const string ErrorFileNameCantBeEmpty = "ErrorFileNameCantBeEmpty";

            public const string ErrorMainInstruction_FailedToCreateFromIndustryModel = "ErrorMainInstruction_FailedToCreateFromIndustryModel";

            public const string ErrorMessageLoadExistingDataModelsFailed = "ErrorMessageLoadExistingDataModelsFailed";

            public const string ErrorMessageTheFile0IsReadOnlySaveTheFileToADifferentLocation = "ErrorMessageTheFile0IsReadOnlySaveTheFileToADifferentLocation";

            public const string ErrorMoreThanOneSqliteFound = "ErrorMoreThanOneSqliteFound";

            public const string ErrorNotSupportedFileType = "ErrorNotSupportedFileType";

            public const string ErrorOccured = "ErrorOccured";

            public const string ErrorTaskTitleInvalidOptions = "ErrorTaskTitleInvalidOptions";

            public const string ErrorTextCreateFromIndustryModelInvalidOptions = "ErrorTextCreateFromIndustryModelInvalidOptions";

            public const string ExceptionMessageTheSelectedVersionsAreIdentical = "ExceptionMessageTheSelectedVersionsAreIdentical";

            public const string ExceptionTextEditStructureInfo = "ExceptionTextEditStructureInfo";

            public const string ExceptionTextFailedToGenerate0DoYouWantToContinue1 = "ExceptionTextFailedToGenerate0DoYouWantToContinue1";

            public const string ExceptionTextInvalidVersionNumber = "ExceptionTextInvalidVersionNumber";

            public const string ExceptionTextInvalidVersionNumberTheEnteredVersionNumberIsLessThan = "ExceptionTextInvalidVersionNumberTheEnteredVersionNumberIsLessThan";

            public const string ExceptionTitle_FillNamesToTemplateMapping = "ExceptionTitle_FillNamesToTemplateMapping";

            public const string ExceptionTitle_GenerateAPICode = "ExceptionTitle_GenerateAPICode";

            public const string ExceptionTitle_OpenTemplateEditor = "ExceptionTitle_OpenTemplateEditor";

            public const string ExceptionTitle_SearchItems = "ExceptionTitle_SearchItems";

            public const string ExceptionTitle_SelectingItems = "ExceptionTitle_SelectingItems";

            public const string ExceptionTitleChangeSelection = "ExceptionTitleChangeSelection";

            public const string ExceptionTitleCompareVersions = "ExceptionTitleCompareVersions";

            public const string ExceptionTitleCopyPropertyValueToClipboard = "ExceptionTitleCopyPropertyValueToClipboard";

            public const string ExceptionTitleCreateFromDatabaseSchema = "ExceptionTitleCreateFromDatabaseSchema";

            public const string ExceptionTitleCreateNewVersion = "ExceptionTitleCreateNewVersion";

            public const string ExceptionTitleExportResourceFile = "ExceptionTitleExportResourceFile";

            public const string ExceptionTitleGenerateCode = "ExceptionTitleGenerateCode";

            public const string ExceptionTitleGenerateFile = "ExceptionTitleGenerateFile";

            public const string ExceptionTitleGenerateFiles = "ExceptionTitleGenerateFiles";

            public const string ExceptionTitleShowItemProperties = "ExceptionTitleShowItemProperties";

            public const string ExceptionTitleShowLog = "ExceptionTitleShowLog";

            public const string ExceptionTitleShowUpdateVersion = "ExceptionTitleShowUpdateVersion";

            public const string ExceptionTitleSuffixGenerateFiles = "ExceptionTitleSuffixGenerateFiles";

            public const string FatalErrorUnhandledApplicationDomainException = "FatalErrorUnhandledApplicationDomainException";

            public const string FatalErrorUnhandledApplicationThreadException = "FatalErrorUnhandledApplicationThreadException";

            public const string FileExtensionFilterTextDWG = "FileExtensionFilterTextDWG";

            public const string FileExtensionFilterTextDWT = "FileExtensionFilterTextDWT";

            public const string FileExtensionFilterTextSQLite = "FileExtensionFilterTextSQLite";

            public const string FileFilter = "FileFilter";

            public const string FileFilter_CodeGenerationFile = "FileFilter_CodeGenerationFile";

            public const string fileFilter_ResourceFile = "fileFilter_ResourceFile";

            public const string FileFilterTemplateFile = "FileFilterTemplateFile";

            public const string FileFilterXmlFile = "FileFilterXmlFile";

            public const string InfoTextBackupFile0To0Bak = "InfoTextBackupFile0To0Bak";

            public const string InvalidDataModelCodeWithSample = "InvalidDataModelCodeWithSample";

            public const string ItemDisplayTextRow01 = "ItemDisplayTextRow01";

            public const string LabelTextDatabaseType = "LabelTextDatabaseType";

            public const string LogError_DataValidationFoundTheFollowingErrors = "LogError_DataValidationFoundTheFollowingErrors";

            public const string LogErrorFile0NotFound = "LogErrorFile0NotFound";

            public const string LogInfo_Added0EntriesSkipped1 = "LogInfo_Added0EntriesSkipped1";

            public const string LogInfo_Connect_to_db = "LogInfo_Connect_to_db";

            public const string LogInfo_load_database_to_version = "LogInfo_load_database_to_version";

            public const string LogInfo_Ready = "LogInfo_Ready";

            public const string LogInfo_SaveChanges = "LogInfo_SaveChanges";

            public const string LogInfo_ValidateTheResources = "LogInfo_ValidateTheResources";

            public const string LogInfoApplyTemplate0For12 = "LogInfoApplyTemplate0For12";

            public const string LogInfoConnect0 = "LogInfoConnect0";

            public const string LogInfoCreateNewTemplateFile0 = "LogInfoCreateNewTemplateFile0";

            public const string LogInfoExported0Duplicates1 = "LogInfoExported0Duplicates1";

            public const string LogInfoExportedTo0 = "LogInfoExportedTo0";

            public const string LogInfoExtractTheResourcesOf0 = "LogInfoExtractTheResourcesOf0";

            public const string LogInfoFilter0Applied = "LogInfoFilter0Applied";

            public const string LogInfoLoaded = "LogInfoLoaded";

            public const string LoginfoLoadTemplateFile0 = "LoginfoLoadTemplateFile0";

            public const string LogInfoNoTemplateFoundFor01 = "LogInfoNoTemplateFoundFor01";

            public const string LogInfoOpenFile0 = "LogInfoOpenFile0";

            public const string LogInfoSaved0ToFile1 = "LogInfoSaved0ToFile1";

            public const string LogInfoSaveDataModelToFile0 = "LogInfoSaveDataModelToFile0";

            public const string LogInfoSavedToFile0 = "LogInfoSavedToFile0";

            public const string LogInfoSaveTheResourcesTo0 = "LogInfoSaveTheResourcesTo0";

            public const string LogOutput_Error = "LogOutput_Error";

            public const string LogTextInvalidResourceKeysFound = "LogTextInvalidResourceKeysFound";

            public const string LogWaningFilenamePropertyIsNotSetForTheTemplate0 = "LogWaningFilenamePropertyIsNotSetForTheTemplate0";

            public const string LogWarning_Invalid_regular_expression_entered = "LogWarning_Invalid_regular_expression_entered";

            public const string LogWarningFile0AlreadyExistsNewNameIs0NewMigrateChangesIfNecessary = "LogWarningFile0AlreadyExistsNewNameIs0NewMigrateChangesIfNecessary";

            public const string LogWarningFile0IsIsReadOnlySkipped1 = "LogWarningFile0IsIsReadOnlySkipped1";

            public const string LogWarningFileNameNotDefinedIn0For1SkipTheFile = "LogWarningFileNameNotDefinedIn0For1SkipTheFile";

            public const string LogWarningNoTemplateFoundForAdditionalFileKey0NodeName1 = "LogWarningNoTemplateFoundForAdditionalFileKey0NodeName1";

            public const string MenuItem_Cut = "MenuItem_Cut";

            public const string MenuItem_ExportToTextFile = "MenuItem_ExportToTextFile";

            public const string MenuItemAddAssetFeatureClass = "MenuItemAddAssetFeatureClass";

            public const string MenuItemAddNew = "MenuItemAddNew";

            public const string MenuItemAddNewChild = "MenuItemAddNewChild";

            public const string MenuItemAddSegmentFeatureClass = "MenuItemAddSegmentFeatureClass";

            public const string MenuItemCopy = "MenuItemCopy";

            public const string MenuItemCopyPropertiesToClipboard = "MenuItemCopyPropertiesToClipboard";

            public const string MenuItemCreateAttribute = "MenuItemCreateAttribute";

            public const string MenuItemCreateCommonClass = "MenuItemCreateCommonClass";

            public const string MenuItemCreateCommonTable = "MenuItemCreateCommonTable";

            public const string MenuItemCreateDomain = "MenuItemCreateDomain";

            public const string MenuItemCreateEntry = "MenuItemCreateEntry";

            public const string MenuItemCreateFeatureClass = "MenuItemCreateFeatureClass";

            public const string MenuItemCreateFeatureClassView = "MenuItemCreateFeatureClassView";

            public const string MenuItemCreateIndex = "MenuItemCreateIndex";

            public const string MenuItemCreateIntersection = "MenuItemCreateIntersection";

            public const string MenuItemCreateLabelFeatureClass = "MenuItemCreateLabelFeatureClass";

            public const string MenuItemCreateLinearReferenceSystem = "MenuItemCreateLinearReferenceSystem";

            public const string MenuItemCreateLogicalTopology = "MenuItemCreateLogicalTopology";

            public const string MenuItemCreateRelation = "MenuItemCreateRelation";

            public const string MenuItemCreateRow = "MenuItemCreateRow";

            public const string MenuItemCreateSequence = "MenuItemCreateSequence";

            public const string MenuItemCreateTable = "MenuItemCreateTable";

            public const string MenuItemCreateTopic = "MenuItemCreateTopic";

            public const string MenuItemCreateUtilityModel = "MenuItemCreateUtilityModel";

            public const string MenuItemCut = "MenuItemCut";

            public const string MenuItemDelete = "MenuItemDelete";

            public const string MenuItemGenerateFileForSelected = "MenuItemGenerateFileForSelected";

            public const string MenuItemPaste = "MenuItemPaste";

            public const string MenuItemRefresh = "MenuItemRefresh";

            public const string MenuItemShowGenerated = "MenuItemShowGenerated";

            public const string MenuItemShowProperties = "MenuItemShowProperties";

            public const string MenuItemShowSelectedInDialog = "MenuItemShowSelectedInDialog";

            public const string MenutItemCreateAreaTopology = "MenutItemCreateAreaTopology";

            public const string MessageDoYouWantToSaveTheChangesBeforeLeaving = "MessageDoYouWantToSaveTheChangesBeforeLeaving";

            public const string MessageNotPossibleWithGuestUser = "MessageNotPossibleWithGuestUser";

            public const string MessagePleaseSaveTheTemplateFactoryToAFile = "MessagePleaseSaveTheTemplateFactoryToAFile";

            public const string MessageSuffixIsCollection = "MessageSuffixIsCollection";

            public const string MessageText_EnterANewVersionNumber = "MessageText_EnterANewVersionNumber";

            public const string MessageTextAreYouSureYouWantToDeleteTheVersion0 = "MessageTextAreYouSureYouWantToDeleteTheVersion0";

            public const string MessageTextDoYouWantToUseThisTemplateFactoryAsDefaultForTheCurrent = "MessageTextDoYouWantToUseThisTemplateFactoryAsDefaultForTheCurrent";

            public const string MessageTextSelectBaseFolderToGenerateFiles = "MessageTextSelectBaseFolderToGenerateFiles";

            public const string MessageTitle_VersionNumberRequired = "MessageTitle_VersionNumberRequired";

            public const string MessageTitleAsDefaultTemplateFactory = "MessageTitleAsDefaultTemplateFactory";

            public const string MessageTitleCloseApplication = "MessageTitleCloseApplication";

            public const string MessageTitleNoFileNameAvailable = "MessageTitleNoFileNameAvailable";

            public const string MessageTitleSuffixDeleteVersion = "MessageTitleSuffixDeleteVersion";

            public const string MsgBoxTextOverwriteCurrentChangesOfTheCurrentDataModel = "MsgBoxTextOverwriteCurrentChangesOfTheCurrentDataModel";

            public const string MsgBoxTitleNewDataModelFile = "MsgBoxTitleNewDataModelFile";

            public const string MsgBoxTitleOpenDataModelFile = "MsgBoxTitleOpenDataModelFile";

            public const string MsgBoxTitleSaveDataModelFile = "MsgBoxTitleSaveDataModelFile";

            public const string MsgTextCantOpenFileInUse = "MsgTextCantOpenFileInUse";

            public const string MsgTitleCantOpenFile = "MsgTitleCantOpenFile";

            public const string NewVersionTemplate = "NewVersionTemplate";

            public const string RegexPatternValidationRule_ValueCannotBeEmpty = "RegexPatternValidationRule_ValueCannotBeEmpty";

            public const string RepresentationOfAttributes = "RepresentationOfAttributes";

            public const string RepresentationOfCells = "RepresentationOfCells";

            public const string RepresentationOfDomains = "RepresentationOfDomains";

            public const string RepresentationOfFeatureClasses = "RepresentationOfFeatureClasses";

            public const string RepresentationOfIndexes = "RepresentationOfIndexes";

            public const string RepresentationOfIndexNode = "RepresentationOfIndexNode";

            public const string RepresentationOfIntersections = "RepresentationOfIntersections";

            public const string RepresentationOfLinearReferencingSystems = "RepresentationOfLinearReferencingSystems";

            public const string RepresentationOfRow = "RepresentationOfRow";

            public const string RepresentationOfRows = "RepresentationOfRows";

            public const string RepresentationOfSequenceNode = "RepresentationOfSequenceNode";

            public const string RepresentationOfSequences = "RepresentationOfSequences";

            public const string RepresentationOfTableNode = "RepresentationOfTableNode";

            public const string RepresentationOfTables = "RepresentationOfTables";

            public const string RepresentationOfTopics = "RepresentationOfTopics";

            public const string RepresentationOfTopologies = "RepresentationOfTopologies";

            public const string RepresentationOfUtilityModels = "RepresentationOfUtilityModels";

            public const string TableFilter_AllTablesNotStartingWithTB = "TableFilter_AllTablesNotStartingWithTB";

            public const string TableFilter_AllTablesStartingWithTB = "TableFilter_AllTablesStartingWithTB";

            public const string TableFilter_SpecifyCustomRegularExpression = "TableFilter_SpecifyCustomRegularExpression";

            public const string Task_DeleteItems = "Task_DeleteItems";

            public const string TaskDetailsInvalidResourceKeysFound = "TaskDetailsInvalidResourceKeysFound";

            public const string TaskMessageInvalidResourceKeysFound = "TaskMessageInvalidResourceKeysFound";

            public const string title_EditDataModelProperties0 = "title_EditDataModelProperties0";

            public const string title_Error = "title_Error";

            public const string title_ResourceFile = "title_ResourceFile";

            public const string title_ViewVersionHistory = "title_ViewVersionHistory";

            public const string ValidationErrorInvalidTableFilterRegEx = "ValidationErrorInvalidTableFilterRegEx";

            public const string VersionDescriptionOfExportAsSingleVersion = "VersionDescriptionOfExportAsSingleVersion";

            public const string VersionGraphVersionInfoText = "VersionGraphVersionInfoText";
        }
    }
}
