using Autodesk.Map.IM.Config;
using JetBrains.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update.Forms
{
    /// <summary>
    /// DocumentPlugIn(timer) that configures the Loading event of the <see cref="T:Autodesk.Map.IM.Forms.Document"/>.
    /// <para>
    /// This documentplugin should be enabled by adding DocumentPlugIns.xml to the product definition.
    /// </para>
    /// <para>
    /// If you do not want to use a product definition xml and enable this plugin, it is also possible
    /// to start this DocumentPlugIn programmatically.
    /// </para>
    /// <para>
    /// For each custom product a PlugIn must be write that inherits from this.
    /// </para>
    /// </summary>
    /// <example>
    /// <code>
    /// using System;
    /// using System.Collections.Generic;
    /// using System.Linq;
    /// using System.Text;
    /// using Autodesk.Map.IM.Update.Forms;
    /// using Autodesk.Map.IM.Update;
    /// using Autodesk.Map.IM.Data.Schema.MetaTables.V1;
    /// using Autodesk.Map.IM.Update.Properties;
    /// 
    /// namespace Autodesk.Map.IM.Update.Forms.DocumentPlugInExamples.Example1
    /// {
    ///   public class DocumentPlugIn : Autodesk.Map.IM.Update.Forms.DocumentPlugIn
    ///   {
    ///     protected override List<DocumentStructureUpdatePlugIn> PlugIns
    ///     {
    ///       get { return new List<DocumentStructureUpdatePlugIn>() { new V6PlugIn(), new V10PlugIn() }; }
    ///     }
    ///   }
    ///   
    ///   [StructurePlugInInfo("V6PlugIn","1AEA3E03-E7C6-4809-BB5E-978236C60440","V6PlugInDesc")]
    ///   [StructureRequires(csysVersionType = 1)]
    ///   [StructureChanges("geovw", ChangeType.TableCreated)]
    ///   public class V6PlugIn : DocumentStructureUpdatePlugIn
    ///   {
    ///     public override void Run()
    ///     {
    ///     }
    ///   }
    /// 
    ///   [StructurePlugInInfo("V10PlugIn", "1AEA3E02-E7C6-4809-BB5E-978236C60440", "V10PlugInDesc")]
    ///   [StructureRequires(csysVersionType = 1)]
    ///   [StructureChanges("geovw", ChangeType.TableCreated)]
    ///   public class V10PlugIn : DocumentStructureUpdatePlugIn
    ///   {
    ///     public override void Run()
    ///     {
    ///       // Check if the geovw table exists
    ///       if (!this.TargetTableDefinitions.ContainsTable("geovw"))
    ///       {
    ///         // If the table doesn't exist, create it using the CreateGeoVwTable; Very useful if the
    ///         // table has multiple indexes.
    ///         this.CreateTable(this.CommonTableDefinitions.GISObjectViewTableDefinition, geovwConfigGeoms);
    ///       }
    ///     }
    ///   }
    /// }
    /// </code>
    /// </example>
    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPlugIn"/> class.
        /// </summary>
        public DocumentPlugIn()
        {
            // Update and make the load event the last to do.
            Load += UpdatePlugInHandler_Load;
        }

        #region Load
        /// <summary>
        /// Handles the Load event of the UpdatePlugInHandler control.
        /// This event is mentioned at the constructor of <see cref="DocumentPlugIn"/>.
        /// This function handles showing the dialog or silently update depending on enterprise mode and/or desktop.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void UpdatePlugInHandler_Load([NotNull] object sender, [NotNull] EventArgs e)
        {
            // The handler is disposed once the load handling ends, after any dialog has closed.
            using (var uicUpdatePlugInHandler = new UpdatePlugInHandler(Document.Connection, Application.Workspace))
            {
                // Nothing is shown or changed when the schema has no open updates.
                if (uicUpdatePlugInHandler.HasOpenUpdates)
                {
                    // Civil always gets the interactive dialog, whatever the mode of the
                    // connection.
                    if (Product.Civil == ProductInfo.CurrentlyRunning)
                    {
                        uicUpdatePlugInHandler.ShowUpdateDialog();
                    }
                    else
                    {
                        // In single-user mode no one else uses the database, so the updates run
                        // without asking.
                        if (!Document.Connection.Identifier.EnterpriseMode)
                        {
                            uicUpdatePlugInHandler.PerformUpdateSilently();
                        }
                        else
                        {
                            // In enterprise mode other users may be connected, so the updates are
                            // only announced and never run from here.
                            if (Product.Server == ProductInfo.CurrentlyRunning)
                            {
                                // Header and description are joined into one text because the
                                // plain message box has one text field.
                                var message = Resources.UpdatesAvailableHeader + Environment.NewLine + Resources.UpdatesAvailableDescription;
                                Application.MessageBox(message, ProductInfo.CurrentProductName);
                            }
                            else
                            {
                                // Desktop products show the same notice as a task dialog, with
                                // header and description kept separate.
                                Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(null,
                                                       Resources.UpdatesAvailableHeader,
                                                       ProductInfo.CurrentProductName,
                                                       Resources.UpdatesAvailableDescription,
                                                       Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.OK,
                                                       Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.BigExclamation, string.Empty, false);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }

    //  Extensions
    public static class Extensions
    {
        /// <summary>
        /// Shows the update dialog.
        /// </summary>
        /// <param name="plugInHandler">The plug in handler.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="plugInHandler"/> is null.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0 ", Justification = "Rule doesn't understand JetBrains.annotation.NotNull"),
         SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1 ", Justification = "Rule doesn't understand JetBrains.annotation.NotNull"),
         SuppressMessage("SonarQube", "S4056", Justification = "Rule doesn't understand JetBrains.annotation.NotNull")]
        public static void ShowUpdateDialog([NotNull] this UpdatePlugInHandler plugInHandler)
        {
            // Checked explicitly, because the NotNull attribute gives no runtime check.
            if (plugInHandler == null)
            {
                throw new ArgumentNullException(nameof(plugInHandler));
            }

            // The cast chooses the private IEnumerable overload rather than the VersionGraph
            // overload.
            plugInHandler.ShowUpdateDialog((System.Collections.Generic.IEnumerable<DocumentStructureUpdatePlugIn>)plugInHandler.AllStructureUpdatePlugIns);
        }

        /// <summary>
        /// Shows the update dialog. With a xml as input.
        /// </summary>
        /// <param name="plugInHandler">The plug in handler.</param>
        /// <param name="versionGraph">The version graph.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="plugInHandler"/> is null.</exception>
        [Exception.DelegationMethod]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0 ", Justification = "Rule doesn't understand JetBrains.annotation.NotNull"),
         SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1 ", Justification = "Rule doesn't understand JetBrains.annotation.NotNull"),
         SuppressMessage("SonarQube", "S4056", Justification = "Rule doesn't understand JetBrains.annotation.NotNull")]
        public static void ShowUpdateDialog([NotNull] this UpdatePlugInHandler plugInHandler, [NotNull] Xml.VersionGraph versionGraph)
        {
            if (plugInHandler == null)
            {
                throw new ArgumentNullException(nameof(plugInHandler));
            }

            // versionGraph is not checked here; the three-argument overload throws
            // ArgumentNullException when it is null.
            plugInHandler.ShowUpdateDialog(versionGraph, null);
        }

        /// <summary>
        /// Shows the update dialog. With a xml input and resourcemanager as argument.
        /// The custom resourcemanager can be used to resolve the names for VersionsID.
        /// </summary>
        /// <param name="plugInHandler">The plug in handler.</param>
        /// <param name="versionGraph">The version graph.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="plugInHandler"/> or <paramref name="versionGraph"/> is null.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0 ", Justification = "Rule doesn't understand JetBrains.annotation.NotNull"),
         SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1 ", Justification = "Rule doesn't understand JetBrains.annotation.NotNull"),
         SuppressMessage("SonarQube", "S4056", Justification = "Rule doesn't understand JetBrains.annotation.NotNull")]
        public static void ShowUpdateDialog([NotNull] this UpdatePlugInHandler plugInHandler, [NotNull] Xml.VersionGraph versionGraph, [CanBeNull] System.Resources.ResourceManager resourceManager)
        {
            if (plugInHandler == null)
            {
                throw new ArgumentNullException(nameof(plugInHandler));
            }

            if (versionGraph == null)
            {
                throw new ArgumentNullException(nameof(versionGraph));
            }

            // Borrow the node helper from the first registered plug-in so the XML wrapper resolves
            // nodes the same way. With no registered plug-ins, a new helper is created.
            var commonNodeHelper = plugInHandler.AllStructureUpdatePlugIns.Count > 0
                                 ? plugInHandler.AllStructureUpdatePlugIns[0].CommonNodeHelper
                                 : new Xml.Utils.CommonNodeHelper();
            // A null resourceManager is allowed here; only plugInHandler and versionGraph are
            // checked.
            var basePlugIn = new UpdatePlugInHandler.XmlBasedUpdateWrapperPlugIn(versionGraph, resourceManager);
            // The connection and node helper must be set before Init, since Init runs on the
            // configured wrapper.
            basePlugIn.TBConnection = plugInHandler.Connection;
            basePlugIn.CommonNodeHelper = commonNodeHelper;
            basePlugIn.Init();
            // The single wrapper goes through CleanPlugIns like other plug-in lists, and the
            // private overload cleans the result once more.
            var plugIns = UpdatePlugInHandler.CleanPlugIns(new DocumentStructureUpdatePlugIn[] { basePlugIn });

            plugInHandler.ShowUpdateDialog(plugIns);
        }

        #region Private
        /// <summary>
        /// Shows the update dialog for the given plug ins.
        /// </summary>
        /// <param name="plugInHandler">The plug in handler.</param>
        /// <param name="plugIns">The plug ins.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="plugInHandler"/> is null.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0 ", Justification = "Rule doesn't understand JetBrains.annotation.NotNull"),
         SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1 ", Justification = "Rule doesn't understand JetBrains.annotation.NotNull"),
         SuppressMessage("SonarQube", "S4056", Justification = "Rule doesn't understand JetBrains.annotation.NotNull")]
        private static void ShowUpdateDialog([NotNull] this UpdatePlugInHandler plugInHandler, [NotNull] System.Collections.Generic.IEnumerable<DocumentStructureUpdatePlugIn> plugIns)
        {
            if (plugInHandler == null)
            {
                throw new ArgumentNullException(nameof(plugInHandler));
            }

            // The document is looked up from the connection because this static extension has no
            // other way to reach the application object.
            var document = Autodesk.Map.IM.Forms.Extensions.GetDocument(plugInHandler.Connection);
            // On Server no dialog is opened; the user is told to run the updates from another
            // product.
            if (Product.Server == ProductInfo.CurrentlyRunning)
            {
                // GetDocument can return null, in which case the message is skipped.
                document?.ApplicationObject.MessageBox(Resources.UpdatesAvailableStartAdminOrTSA, ProductInfo.CurrentProductName);
            }
            else
            {
                using (var structureUpdateDialog = new StructureUpdateDialog(plugInHandler))
                {
                    var hasUpdates = false;
                    // Cleaning happens here again, so callers may pass lists that are already
                    // cleaned or not.
                    foreach (var plugIn in UpdatePlugInHandler.CleanPlugIns(plugIns))
                    {
                        structureUpdateDialog.AddPlugIn(plugIn);
                        // The flag is needed because CleanPlugIns returns an enumerable whose
                        // count is only known by iterating it.
                        hasUpdates = true;
                    }

                    // With no plug-ins left after cleaning, no dialog is shown and no metadata
                    // reload happens.
                    if (hasUpdates)
                    {
                        // Any result other than OK, including closing the window, counts as a
                        // cancel by the user and gives a warning.
                        if (structureUpdateDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        {
                            var message = Resources.msgUpdateAbortedByUser;
                            System.Windows.Forms.MessageBox.Show(message, Resources.sWarning, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }

                        // Ensure fresh toplevel metatables
                        plugInHandler.Connection.LoadMetaTables(false);
                    }
                }
            }
        }
        #endregion
    }
}
