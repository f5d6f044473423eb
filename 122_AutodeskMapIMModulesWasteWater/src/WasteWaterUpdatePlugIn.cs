using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Modules.WasteWater.DataModel;
using Autodesk.Map.IM.Update;
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Provider;
using Version = System.Version;
using Resources = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    /// <summary>
    /// The update structure plug in of the region installer.
    /// </summary>
    public class WasteWaterUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        /// <summary>
        /// The data model code for the main document
        /// </summary>
        internal const string MAIN_DOC_DATA_MODEL_CODE = "2.02.00";

        /// <summary>
        /// The name of the structure update file.
        /// </summary>
        private const string dataModelFileName = "WasteWaterDataModel.genx.gz";
        
        /// <summary>
        /// The document type (<see cref="StructureUpdateDocumentType.MainDocument"/> or <see cref="StructureUpdateDocumentType.ImportDocument"/>)
        /// </summary>
        internal virtual StructureUpdateDocumentType DocumentType => StructureUpdateDocumentType.MainDocument;

        /// <summary>
        /// Checks if another structure update plugin is compatible to this one.
        /// </summary>
        /// <param name="updatePlugIns">The list of plugins to be checked for compatibility.</param>
        /// <param name="errorMessage">The PlugIn specific error message if incompatible.</param>
        /// <returns>True if both structure plugins are compatible, false otherwise.</returns>
        public override bool IsCompatible(List<DocumentStructureUpdatePlugIn> updatePlugIns, out string errorMessage)
        {
            // check if the generic PlugIn is compatible
            bool isCompatible = base.IsCompatible(updatePlugIns, out errorMessage);
            // The extra check runs only if the base check passed; a base failure returns its own
            // message unchanged.
            if (isCompatible)
            {
                // This value equals IMPORT_DOC_DATA_MODEL_CODE. The main and import data models
                // may not both be selected for the same document.
                DMCodeNumber structureUpdateVersionNumber = new DMCodeNumber("2.2.20");
                // Equals on DMCodeNumber must treat "2.02.00" and the plugin codes alike for this
                // test to find the main model.
                DMCodeNumber mainDocumentVersionNumber = new DMCodeNumber(MAIN_DOC_DATA_MODEL_CODE);

                // Any number of plugins with either code sets these flags; only having both is
                // rejected.
                bool selectedStructureUpdateVersions = false;
                bool selectedMainDocumentVersions = false;

                // The else-if means one plugin sets only one of the two flags.
                foreach (DocumentStructureUpdatePlugIn updatePlugIn in updatePlugIns)
                {
                    if (structureUpdateVersionNumber.Equals(updatePlugIn.DataModelCode))
                    {
                        selectedStructureUpdateVersions = true;
                    }
                    else if (mainDocumentVersionNumber.Equals(updatePlugIn.DataModelCode))
                    {
                        selectedMainDocumentVersions = true;
                    }
                }

                // Both flags set means main and import updates would run on one document.
                if (selectedStructureUpdateVersions && selectedMainDocumentVersions)
                {
                    errorMessage = Resources.ErrorBothDataModelsSelectedInSameDocument;
                    return false;
                }
            }

            // Here the result is the base result, since a rejection has already returned false.
            return isCompatible;
        }

        /// <summary>
        /// NOTE: Supporting of DOC.GZ format doesn't mean genuine product is able to
        ///       handle it in very correct way for now. Current design doesn't need this feature.
        /// Gets the full qualified name of the xml structure update resource or file.
        /// </summary>
        /// <param name="xmlStructureUpdateFile">The xml structure update file. If this property is not null
        /// then the structure data will be imported from this file.</param>
        /// <param name="fullQualifiedXmlStructureUpdateResourceName">The full qualified name of the xml structure update resource. If the 
        /// property is not null the structure data will be imported from the embedded resource specified by this name.</param>
        // Apply this method to restore the main data model structure update ability, until genuine data model update is solved 
        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // The file is set to null so the structure is always read from the embedded resource.
            xmlStructureUpdateFile = null;
            // The resource name is built from the runtime type's namespace. A subclass in another
            // namespace would look up a different resource name.
            fullQualifiedXmlStructureUpdateResourceName = GetType().Namespace + "." + dataModelFileName;
        }

        /// <summary>
        /// Gets the structure update versions contained in the assembly (doesn't include XML).
        /// </summary>
        /// <returns>A collection of structure up date versions contained in the assembly.</returns>
        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            // Versions are filtered by StructureUpdateDocumentAttribute against this instance's
            // DocumentType.
            var allStructureUpdateVersions = CollectAllStructureUpdateClasses();
            var selectedStructureUpdateVersions = new List<DocumentStructureUpdateVersionBase>();

            // Filter structure update versions
            foreach (DocumentStructureUpdateVersionBase structureUpdateVersion in allStructureUpdateVersions)
            {
                // Only the first attribute is used, and inherited attributes are ignored.
                object[] attributes = structureUpdateVersion.GetType().GetCustomAttributes(typeof (StructureUpdateDocumentAttribute), false);
                if (attributes.Length > 0)
                {
                    // When attribute exists, check if it applies to this PlugIn instance
                    var docTypeAttribute = (StructureUpdateDocumentAttribute)attributes[0];

                    // If a structure update version is not supposed to be applied to ANY document
                    // skip it
                    if (docTypeAttribute.DocumentType == StructureUpdateDocumentType.None)
                    {
                        // None excludes the version from every document, with no placeholder.
                        continue;
                    }

                    // If a structure update version is supposed to be applied to THIS document type add it
                    // to the structure update version list
                    if ((docTypeAttribute.DocumentType & DocumentType) > 0)
                    {
                        // The test is a bitwise AND, so one attribute value can match main and
                        // import documents together.
                        selectedStructureUpdateVersions.Add(structureUpdateVersion);
                        continue;
                    }

                    // Add a "placeholder" for a structure update version that is not supposed
                    // to be applied by this PlugIn instance
                    selectedStructureUpdateVersions.Add(new PlaceHolderVersion(structureUpdateVersion.Version));
                    // A placeholder keeps the version number in the sequence but does nothing, so
                    // numbering stays aligned across document types.
                    continue;
                }

                // If there is no attribute, the update is supposed to be applied to every document, add it
                selectedStructureUpdateVersions.Add(structureUpdateVersion);
            }

            // Add the waste water update plugin version 
            selectedStructureUpdateVersions.Add(
                    new DocumentStructureUpdateVersion(
                        new VersionNumber(7, 0, 5),
                        Resources.Version70005Description,
                        Version70005));

            // 7.0.5 is added with no attribute check, so it is applied to both main and import
            // documents.
            return selectedStructureUpdateVersions;
        }

        /// <summary>
        /// Attach the specific versions to their events.
        /// </summary>
        /// <param name="versionEvents">The version events.</param>
        protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // Version 1.0.12: Add new field for solid waste 
            Version version10012 = new Version(1, 0, 12);
            // The indexer throws if a version is missing from the XML structure, so every version
            // attached here must exist in the data model file.
            versionEvents[version10012].BeforeStructureUpdate += Version10012_BeforeStructureUpdate;

            // Version 3.0.10: C000_WW_SECTION: Add BOT_MAT and TOP_MAT to get the "barrel" to "adjacent" node
            Version version30010 = new Version(3, 0, 10);
            // Before-events run ahead of the XML schema change for their version.
            versionEvents[version30010].BeforeStructureUpdate += Version30010_BeforeStructureUpdate;

            // Version 3.0.11: C008_WW_INVERTED_SIPHON: Add BOT_MAT and TOP_MAT to get the "barrel" to "adjacent" node
            Version version30011 = new Version(3, 0, 11);
            // Each handler builds its own version object for each run.
            versionEvents[version30011].BeforeStructureUpdate += Version30011_BeforeStructureUpdate;

            // Version 3.0.21: C020_WW_PIT: Add BOT_MAT and TOP_MAT to get the "barrel" to "adjacent" node
            Version version30021 = new Version(3, 0, 21);
            // Same pattern as the 3.0.10 and 3.0.11 handlers.
            versionEvents[version30021].BeforeStructureUpdate += Version30021_BeforeStructureUpdate;


            // Version 4.0.1: Top2 and Top3 and Height
            Version version40001 = new Version(4, 0, 1);
            // Registered as a before-event like the three above.
            versionEvents[version40001].BeforeStructureUpdate += Version40001_BeforeStructureUpdate;

            // Version 5.0.10: Setting for QA/QC validation
            Version version50010 = new Version(5, 0, 10);
            // After-events run once the new schema for that version exists; the new columns are
            // needed by these updates.
            versionEvents[version50010].AfterStructureUpdate += Version50010_AfterStructureUpdate;

            // Version 6.0.6: QA/QC fields in observation table
            Version version60006 = new Version(6, 0, 6);
            // Uses the connection and the status from the event args.
            versionEvents[version60006].AfterStructureUpdate += Version60006_AfterStructureUpdate;

            // Version 7.0.3: Update the latest state of the observations
            Version version70003 = new Version(7, 0, 3);
            // Version70003 needs the IS_LATEST columns added by its structure version, so it must
            // stay an after-event.
            versionEvents[version70003].AfterStructureUpdate += Version70003_AfterStructureUpdate;
        }

        /// <summary>
        /// Handles the BeforeStructureUpdate event of the 10012 structure update version.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">structure update event args.</param>
        private void Version10012_BeforeStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Only this handler checks UpdateCondition; the other Init-based handlers always
            // update.
            Version10012 version = new Version10012();
            // Init gets this plugin, not the event sender.
            version.Init(this);

            // Update structure only if the condition returns true
            if (version.UpdateCondition)
            {
                // The structure update runs only when the condition is true.
                version.UpdateStructure();
            }
        }

        /// <summary>
        /// Handles the BeforeStructureUpdate event of the 30010 structure update version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The update event args.</param>
        private void Version30010_BeforeStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // No condition is checked before the update runs.
            Version30010 version = new Version30010();
            version.Init(this);
            version.UpdateStructure();
        }

        /// <summary>
        /// Handles the BeforeStructureUpdate event of the 30011 structure update version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The update event args.</param>
        private void Version30011_BeforeStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Same as 3.0.10: initialised from this plugin and always run.
            Version30011 version = new Version30011();
            version.Init(this);
            version.UpdateStructure();
        }

        /// <summary>
        /// Handles the BeforeStructureUpdate event of the 30021 structure update version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The update event args.</param>
        private void Version30021_BeforeStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Runs whenever the event fires, with no condition check.
            Version30021 version = new Version30021();
            version.Init(this);
            version.UpdateStructure();
        }

        /// <summary>
        /// Handles the BeforeStructureUpdate event of the 40001 structure update version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The update event args.</param>
        private void Version40001_BeforeStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // The handler always runs the update, with no condition check.
            Version40001 version = new Version40001();
            version.Init(this);
            version.UpdateStructure();
        }

        /// <summary>
        /// Handles the AfterStructureUpdate event of the 50010 structure update version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The update event args.</param>
        private void Version50010_AfterStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Init is called first and the code text is set next, so the text reflects the plugin
            // subclass, for example the import document text.
            Version50010 version = new Version50010();
            version.Init(this);
            // DataModelCodeText is virtual, so the import plugin passes its own text here.
            version.DataModelCodeText = DataModelCodeText;
            // The update runs only after the code text has been set.
            version.UpdateStructure();
        }

        /// <summary>
        /// Handles the AfterStructureUpdate event of the 60006 structure update version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The update event args.</param>
        private void Version60006_AfterStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // The sender is cast to the structure version so that messages are sent to the update
            // log.
            XmlBasedDocumentStructureVersion structureVersion = (XmlBasedDocumentStructureVersion)sender;
            // Same pattern as the 7.0.3 handler below.
            Version60006 version = new Version60006(TBConnection, structureVersion);
            version.UpdateStructure(e.Status);
        }

        /// <summary>
        /// Handles the AfterStructureUpdate event of the 70003 structure update version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The update event args.</param>
        private void Version70003_AfterStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // The cast throws if the sender is not an XmlBasedDocumentStructureVersion.
            XmlBasedDocumentStructureVersion structureVersion = (XmlBasedDocumentStructureVersion)sender;
            // e.Status may be null, and Version70003 then uses a dummy display.
            Version70003 version = new Version70003(TBConnection, structureVersion);
            // Any exception from the update is rethrown here after its rollback.
            version.UpdateStructure(e.Status);
        }

        /// <summary>
        /// Version70005, this version changes the behavior of the inspection editor field.
        /// </summary>
        /// <param name="documentStructure">The document structure.</param>
        private static void Version70005([NotNull] DocumentStructure documentStructure)
        {
             // A document without WW_SECTION dialogs is left unchanged.
             var sectionDialogs = documentStructure.TBConnection.DialogList["WW_SECTION"];
             if (sectionDialogs == null)
                 return;

             // Each section dialog is changed on its own; dialogs without the control are skipped.
             foreach (Dialog sectionDialog in sectionDialogs)
             {
                 // The indexer is expected to return null for a missing control, since null is
                 // tested next.
                 Control inspectionEditorControl = sectionDialog.Controls["$INSPECTIONEDITORCONTROL"];
                 // Controls that are not present in a dialog are left as they are.
                 if (inspectionEditorControl != null)
                 {
                     // An unset value and false are both set to true; only a value that is already
                     // true is skipped, which avoids an Update call.
                     if (inspectionEditorControl.HideAtGrid.HasValue)
                     {
                         // Controls already hidden in grids need no change.
                         if (inspectionEditorControl.HideAtGrid.Value)
                             continue;
                     }

                     // Update is needed to write the new value back.
                     inspectionEditorControl.HideAtGrid = true;
                     inspectionEditorControl.Update();
                 }
             }
        }

        /// <summary>
        /// Plugin ReadOnly
        /// </summary>
        private class PlaceHolderVersion : DocumentStructureUpdateVersionBase
        {
            /// <summary>
            /// The version number.
            /// </summary>
            private readonly VersionNumber versionNumber;

            /// <summary>
            /// Initializes a new instance of the <see cref="PlaceHolderVersion"/> class.
            /// </summary>
            /// <param name="versionNumber">The version number of the version to be placed.</param>
            internal PlaceHolderVersion([NotNull] VersionNumber versionNumber)
            {
                // A null version number is rejected here, since Version must never be null in the
                // update sequence.
                if (null == versionNumber)
                {
                    // The exception names the parameter, matching the rejected argument.
                    throw new ArgumentNullException(nameof(versionNumber));
                }

                // The number is stored as given and returned by Version.
                this.versionNumber = versionNumber;
            }

            /// <summary>
            /// Gets the version number.
            /// </summary>
            /// <value>A <see cref="VersionNumber"/> of the version.</value>
            public override VersionNumber Version => versionNumber;

            /// <summary>
            /// Gets the commentary of this structure version.
            /// </summary>
            /// <value>Version commentary.</value>
            public override string Commentary => Resources.PlaceholderStructureUpdateCommentary;

            /// <summary>
            /// Override this method to make the structure update event handler
            /// conditional. The default behaviour is <c>true</c> so the event handler
            /// is allways called.
            /// </summary>
            /// <value><c>True</c> if the structure update event handler is to be
            /// executed; <c>false</c> otherwise.</value>
            public override bool UpdateCondition => true;

            /// <summary>
            /// Accesses the data more detailed, compare one-table objects with metaobjects and modify them if needed.
            /// </summary>
            public override void UpdateStructure()
            {
                // Do nothing
            }
        }
    }

    /// <summary>
    /// The update structure plug in of the region installer.
    /// Use this version for import document update
    /// </summary>
    public class WasteWaterUpdatePlugInForImportDocument : WasteWaterUpdatePlugIn
    {
        /// <summary>
        /// The data model code for waste water mark 2 import document
        /// </summary>
        internal const string IMPORT_DOC_DATA_MODEL_CODE = "2.2.20"; 

        /// <summary>
        /// Gets the data model code.
        /// </summary>
        /// <value>The data model code.</value>
        public override DMCodeNumber DataModelCode
        {
            // This code is used by the Update, this code must be on the latest structure point
            get { return new DMCodeNumber(IMPORT_DOC_DATA_MODEL_CODE); }
        }

        /// <summary>
        /// Gets the DataModel CodeText (This Text are showed in UI)
        /// </summary>
        /// <value>The data model code text.</value>
        public override string DataModelCodeText
        {
            //PROC-1100 When there is import feature, the changelog must point to the meta data model
            get { return Resources.DataModelCodeTextForImportDocument; }
        }

        /// <summary>
        /// The document type (<see cref="StructureUpdateDocumentType.MainDocument"/> or <see cref="StructureUpdateDocumentType.ImportDocument"/>)
        /// </summary>
        internal override StructureUpdateDocumentType DocumentType => StructureUpdateDocumentType.ImportDocument;

        /// <summary>
        /// This method define whether the DataModel plugin should be skipped during update/creation 
        /// </summary>
        /// <param name="connectionIdentifier">The TB connection</param>
        /// <returns>True if plugin update/creation is needed, otherwise return false</returns>
        public override bool IsModuleAvailable(ConnectionIdentifier connectionIdentifier)
        {
            // The import document update is offered only in enterprise mode.
            return connectionIdentifier.EnterpriseMode;
        }
    }
}
