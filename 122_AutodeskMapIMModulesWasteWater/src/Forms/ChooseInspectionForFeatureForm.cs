/*
 * A dialog that lists the features of the parent feature's class and, on double-click, assigns the
 * given inspection to the chosen feature. The constructor fills the list, and every item carries
 * the same parent feature item as its tag. The double-click handler rebuilds a Feature from the
 * item's key and calls AssignInspection on the tag if it is a Section or Manhole. It then raises
 * Success and commits, all in one transaction. The dialog closes whether the assignment succeeds
 * or fails.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    /// <summary>
    /// Dialog for choosing a inspection for feature.
    /// </summary>
    internal class ChooseInspectionForFeatureForm : ApplicationForm
    {
        /// <summary>
        /// Stays null when the parent feature has no feature class, in which case the list is left
        /// empty.
        /// </summary>
        private readonly FeatureClass featureClass;
        private readonly Feature inspectionOfFeature;

        /// <summary>
        /// Guards Dispose so the components and the base form are released once only.
        /// </summary>
        private bool _disposed;
        private IContainer components;
        protected ListBox listBoxFeature;


        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseInspectionForFeatureForm"/> class.
        /// </summary>
        /// <param name="parentFeature">The parent feature.</param>
        /// <param name="inspection">The inspection.</param>
        /// <param name="application">The application.</param>
        public ChooseInspectionForFeatureForm([NotNull] FeatureItem parentFeature, [NotNull] Feature inspection, Application application)
          : base(application)
        {
            InitializeComponent();
            inspectionOfFeature = inspection;
            if (parentFeature.FeatureClass != null)
            {
                featureClass = parentFeature.FeatureClass;
                // Each pair's key becomes the item key, which the double-click handler parses back
                // as a long, and its value becomes the text shown.
                var values = featureClass.GetStringForUser(featureClass.GetFeatureIDs(null));
                foreach (var value in values)
                {
                    listBoxFeature.Items.Add((value.Key).ToString(), value.Value, parentFeature);                    
                }                
            }
        }

        /// <summary>
        /// Occurs when [success].
        /// </summary>
        public event EventHandler<InspectionAssignmentSuccessEventArgs> Success;

        private void listBoxFeature_DoubleClick(object sender, EventArgs e)
        {
            if (!(sender is ListBox senderControl))
                return;
            // If the selected key is not a number, the dialog closes without assigning anything.
            if (!long.TryParse(senderControl.Items.SelectedKey, out long key))
            {
                Close();
                return;
            }
            var parentFeature = new Feature(featureClass, key);
            // When the tag is neither a Section nor a Manhole, nothing is assigned, yet Success is
            // still raised and the transaction committed.
            var parentFeatureItem = senderControl.Items.SelectedTag as FeatureItem;
            using (Transaction transaction = ((Connection)featureClass.Connection).BeginTransaction())
            {
                try
                {
                    if (parentFeatureItem is Section)
                        ((Section)parentFeatureItem).AssignInspection(inspectionOfFeature, parentFeature);
                    if (parentFeatureItem is Manhole)
                        ((Manhole)parentFeatureItem).AssignInspection(inspectionOfFeature, parentFeature);

                    // Success is raised before the commit, so handlers run inside the open
                    // transaction, and an exception from a handler rolls it back.
                    var eventArgs = new InspectionAssignmentSuccessEventArgs { NewParentFeature = parentFeature, InspectionFeature = inspectionOfFeature };
                    OnSucceed(eventArgs);

                    //commit or rollback
                    transaction.Commit();
                }
                catch (System.Exception)
                {
                    // The exception is rethrown after the rollback, and the finally block still
                    // closes the dialog.
                    transaction.Rollback();
                    throw;
                }
                finally
                {
                    Close();
                }
            }
        }

        protected void OnSucceed(InspectionAssignmentSuccessEventArgs e)
        {
            Success?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
                _disposed = true;
            };
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseInspectionForFeatureForm));
            listBoxFeature = new ListBox {AllowClickEvent = default(bool?), AllowDoubleClickEvent = true, AllowSelectionChangedEvent = default(bool?),Dock = System.Windows.Forms.DockStyle.Fill};
            resources.ApplyResources(listBoxFeature, "listBoxFeature");
            listBoxFeature.DoubleClick += new EventHandler(listBoxFeature_DoubleClick);
            AutoSize = false;
            ClientSize = new System.Drawing.Size(204, 305);
            ContainerName = "listBoxFeature";
            Controls.Add(listBoxFeature);
            resources.ApplyResources(this, "$this");
        }
    }
}
