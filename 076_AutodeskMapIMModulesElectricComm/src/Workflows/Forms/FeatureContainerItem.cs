namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Map.IM.Collections;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Events;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.UserControls.DataBinding;
    using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
    using Autodesk.Map.IM.Map.MapServices.MapDocumentService;
    using Autodesk.Map.IM.Modules.Electric.Common.Properties;
    using Autodesk.Map.IM.Settings;
    using Autodesk.Map.IM.Workflows;

    /// <summary>
    /// Item displayed in the feature container with its features.
    /// </summary>
    public abstract class FeatureContainerItem : IFeatureContainerItem
    {
        #region Constants

        /// <summary>
        /// Default height of the feature container.
        /// </summary>
        public const int DEFAULT_CONTAINER_HEIGHT = 158;

        /// <summary>
        /// Name of the empty icon.
        /// </summary>
        public const string EMPTY_ICON_NAME = "Empty";

        /// <summary>
        /// Name of the image column.
        /// </summary>
        public const string COLUMN_IMAGE = "FeatureImage";

        /// <summary>
        /// Name of the placeholder column.
        /// </summary>
        public const string COLUMN_PLACE_HODLER = "PlaceHolder";

        /// <summary>
        /// Key of the delete selected context menu command.
        /// </summary>
        public const string MENU_KEY_DELETE_SELECTED = "DELETE_SELECTED";

        /// <summary>
        /// Key of the highlight selected context menu command.
        /// </summary>
        public const string MENU_KEY_HIGHLIGHT_SELECTED = "HIGHLIGHT_SELECTED";
        #endregion Constants

        #region Fields

        /// <summary>
        /// Property items.
        /// </summary>
        private FeaturePropertyItemBindingList items;

        /// <summary>
        /// The workflow support used in the creation of this item.
        /// </summary>
        private readonly WorkflowSupport workflowSupport;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the feature classes.
        /// </summary>
        /// <value>The feature classes.</value>
        public abstract FeatureClass[] FeatureClasses { get; }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public abstract string Key { get; }

        /// <summary>
        /// Gets the display columns.
        /// </summary>
        /// <value>The display columns.</value>
        public abstract string[] DisplayColumns { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public virtual string Title
        {
            // Assumes the subclass supplies at least one feature class; an empty array throws
            // here.
            get { return FeatureClasses[0].Caption; }
        }

        /// <summary>
        /// Gets a value indicating whether [resizable].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [resizable]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool Resizable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool Expanded { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; set; }

        /// <summary>
        /// Gets the feature count.
        /// </summary>
        /// <value>The feature count.</value>
        public int FeatureCount
        {
            // This counts every row in the list, including any that are not feature items.
            get { return this.items.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether [data complete].
        /// </summary>
        /// <value>
        /// <c>true</c> if [data complete]; otherwise, <c>false</c>.
        /// </value>
        public abstract bool DataComplete { get; }

        /// <summary>
        /// Gets the workflow support.
        /// </summary>
        /// <value>
        /// The workflow support.
        /// </value>
        protected WorkflowSupport WorkflowSupport
        {
            get { return this.workflowSupport; }
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <value>The document.</value>
        protected Document Document
        {
            get { return this.workflowSupport.Document; }
        }

        /// <summary>
        /// Gets this module's helper instance.
        /// </summary>
        protected IElectricHelper ElectricHelper
        {
            // The helper is looked up on each access for the document's current connection rather
            // than being cached.
            get { return Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.GetInstance(this.Document.Connection); }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureContainerItem" /> class.
        /// </summary>
        /// <param name="workflowSupport">Workflow support that is used to create this item.</param>
        protected FeatureContainerItem(WorkflowSupport workflowSupport)
        {
            this.workflowSupport = workflowSupport;
            this.Expanded = true;
            this.Height = DEFAULT_CONTAINER_HEIGHT;
            // A working list exists from the start so features can be added before a data source
            // is bound.
            this.items = new FeaturePropertyItemBindingList();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Retrieves the settings.
        /// </summary>
        /// <param name="settingThema">The setting thema.</param>
        /// <param name="settingKey">The setting key.</param>
        /// <param name="dependency">The dependency.</param>
        public virtual void RetrieveSettings(string settingThema, string settingKey, Dependency dependency)
        {
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        /// <param name="settingThema">The setting thema.</param>
        /// <param name="settingKey">The setting key.</param>
        /// <param name="dependency">The dependency.</param>
        public virtual void SaveSettings(string settingThema, string settingKey, Dependency dependency)
        {
        }

        /// <summary>
        /// History the clicked.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        /// <param name="historyFeature">The history feature.</param>
        /// <exception cref="System.ArgumentNullException">
        /// featureContainer
        /// or
        /// historyFeature
        /// </exception>
        public virtual void HistoryClicked(IFeatureContainer featureContainer, Feature historyFeature)
        {
            if (featureContainer == null)
            {
                throw new ArgumentNullException("featureContainer");
            }

            if (historyFeature == null)
            {
                throw new ArgumentNullException("historyFeature");
            }

            // Both arguments are checked here so that CreateNew implementations can rely on
            // non-null input when called from history.
            CreateNew(featureContainer, historyFeature);
        }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="dataItems">The data items.</param>
        /// <exception cref="System.ArgumentNullException">dataItems</exception>
        public virtual void SetDataSource(FeaturePropertyItemBindingList dataItems)
        {
            if (dataItems == null)
            {
                throw new ArgumentNullException("dataItems");
            }

            // Items held before a data source is bound, such as features added right after
            // construction, are appended to the new list so they are not lost when the list is
            // swapped.
            if (this.items != null && this.items.Count > 0)
            {
                dataItems.AddRange(this.items);
            }

            // The handler is attached only to the new list and is never detached from the previous
            // one, so calling this again leaves the old list still wired to this item.
            this.items = dataItems;
            // Until this runs, the constructor's list has no ListChanged handler, so features
            // added before binding raise no FeatureCreated event.
            this.items.ListChanged += new ListChangedEventHandler(DataItems_ListChanged);
        }

        /// <summary>
        /// Creates a new featuer.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        /// <param name="historyFeature">The history feature.</param>
        /// <returns></returns>
        protected abstract Feature CreateNew(IFeatureContainer featureContainer, Feature historyFeature);

        /// <summary>
        /// Gets the name of the feature image.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns></returns>
        protected abstract string GetFeatureImage(Feature feature);

        /// <summary>
        /// Adds the feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <exception cref="System.ArgumentNullException">feature</exception>
        public void AddFeature(Feature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            var item = new FeaturePropertyItem(feature);

            // The icon name is set before the item is added, so ItemAdded listeners already see
            // the right icon.
            item.FeatureImageName = GetFeatureImage(item.Feature);

            this.items.Add(item);
        }

        /// <summary>
        /// Deletes a feature's property item.
        /// </summary>
        /// <param name="fid">FID of the feature to delete.</param>
        public void DeleteFeature(long fid)
        {
            Feature itemToDelete = null;

            foreach (DynamicPropertyItem item in this.items)
            {
                var propertyItem = item as FeaturePropertyItem;

                // Only the first item with the matching FID is found; the delete is done on the
                // feature class, and the list row is expected to go through the list's own change
                // notification.
                if (propertyItem != null && propertyItem.Feature.FID == fid)
                {
                    itemToDelete = propertyItem.Feature;
                    break;
                }
            }

            // An FID not in this item's list does nothing, even if the feature exists elsewhere.
            if (itemToDelete != null)
            {
                itemToDelete.FeatureClass.DeleteFeature(fid);
            }
        }

        /// <summary>
        /// Deletes all feature from this item's property item collection.
        /// </summary>
        public void DeleteAllFeatures()
        {
            // A snapshot is taken first so that deletions which remove rows from the bound list do
            // not change the collection being looped over.
            FeatureList features = this.GetFeatures();

            foreach (var f in features)
            {
                f.FeatureClass.DeleteFeature(f.FID);
            }
        }

        /// <summary>
        /// Gets the features.
        /// </summary>
        /// <returns></returns>
        public FeatureList GetFeatures()
        {
            if (this.items == null)
            {
                // The constructor always sets the list and SetDataSource rejects null, so this
                // only throws if a subclass clears the field by other means.
                throw new NullReferenceException("Items cannot be null");
            }

            var features = new FeatureList();

            foreach (DynamicPropertyItem item in this.items)
            {
                // Rows that are not feature items, such as placeholders, are skipped, so the count
                // returned can be lower than FeatureCount.
                var propertyItem = item as FeaturePropertyItem;

                if (propertyItem != null)
                {
                    features.Add(propertyItem.Feature);
                }
            }

            return features;
        }

        /// <summary>
        /// Handles the ListChanged event of the DataItems control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ListChangedEventArgs" /> instance containing the event data.</param>
        private void DataItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // NewIndex refers to the list that raised the event; non-feature rows such as
                // placeholders are ignored.
                var item = this.items[e.NewIndex] as FeaturePropertyItem;

                if (item == null)
                {
                    return;
                }

                this.OnFeatureCreated(new FidEventArgs(item.Feature.FeatureClass, item.Feature.FID));
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                var item = this.items[e.NewIndex] as FeaturePropertyItem;

                if (item == null)
                {
                    return;
                }

                // Attribute edits can change which icon applies, so the icon is recomputed on
                // every item change before subscribers are told.
                var featureImage = GetFeatureImage(item.Feature);

                // The image name is reassigned only when it differs, so an unchanged icon does not
                // trigger a further change notification on the item.
                if (!featureImage.Equals(item.FeatureImageName))
                {
                    item.FeatureImageName = featureImage;
                }

                this.OnFeatureUpdated(new FidEventArgs(item.Feature.FeatureClass, item.Feature.FID));
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // A deleted row is already gone from the list when this is raised, so no FID or
                // feature class is available and the event carries null arguments.
                this.OnFeatureDeleted(null);
            }
        }

        /// <summary>
        /// Applies the history feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="historyFeature">The history feature.</param>
        /// <param name="excluededAttributes">The excluded attributes.</param>
        protected void ApplyHistoryFeature(Feature feature, Feature historyFeature, params string[] excluededAttributes)
        {
            if (feature == null || historyFeature == null)
            {
                return;
            }

            foreach (Autodesk.Map.IM.Data.Attribute attribute in historyFeature.Attributes)
            {
                // System attributes and the geometry are never copied, so the new feature keeps
                // its own identity and position and takes only the user attributes of the history
                // entry.
                if (!attribute.IsSystemAttribute && !attribute.Name.Equals("GEOM", StringComparison.InvariantCultureIgnoreCase))
                {
                    bool excludedAttribute = false;

                    foreach (var attributeName in excluededAttributes)
                    {
                        // Names match case-insensitively, so "Voltage" also excludes "VOLTAGE".
                        if (attributeName.Equals(attribute.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            excludedAttribute = true;
                            break;
                        }
                    }

                    if (!excludedAttribute)
                    {
                        // Every copied attribute name must exist on the target feature; the values
                        // are written in memory and stored by the single update below.
                        feature.Attributes.Get(attribute.Name).Value = attribute.Value;
                    }
                }
            }

            // The update is passed by reference, so the local variable may refer to the stored
            // instance afterwards, not the one the caller passed in.
            feature.FeatureClass.UpdateFeature(ref feature);
        }

        /// <summary>
        /// Gets a value indicating whether there is active command in the map or not.
        /// </summary>
        /// <returns></returns>
        protected bool IsThereActiveCommand()
        {
            // The map's quiescent state is checked only when not running under AutoCAD; under
            // AutoCAD this always reports no active command.
            if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
            {
                var mapDocumentService = Document.ApplicationObject.Services.GetService(typeof(IMapDocumentService)) as IMapDocumentService;

                // A missing map document service counts as no active command, so the action goes
                // ahead.
                if (mapDocumentService != null && !mapDocumentService.IsQuiescent)
                {
                    // When a command is active, the user is warned here and the caller only has to
                    // return.
                    this.ElectricHelper.ShowMessageBox(Resources.msgActiveCommandInACAD, System.Windows.Forms.MessageBoxIcon.Warning);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the new created feature.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        /// <param name="feature">The feature.</param>
        /// <param name="historyFeature">The history feature.</param>
        protected void AddNewCreatedFeature(IFeatureContainer featureContainer, Feature feature, Feature historyFeature)
        {
            // A feature created without a history entry becomes a new history entry; one created
            // from history takes that entry's attributes instead of adding a duplicate.
            if (historyFeature == null)
            {
                featureContainer.AddHistory(feature);
            }
            else
            {
                this.ApplyHistoryFeature(feature, historyFeature);
            }

            // Adding it to the list raises ItemAdded, which fires FeatureCreated once the data
            // source is bound.
            this.AddFeature(feature);
        }

        /// <summary>
        /// Deletes the selected items.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        protected void DeleteSelectedItems(IFeatureContainer featureContainer)
        {
            try
            {
                // The product check repeats the one inside IsThereActiveCommand; under AutoCAD
                // that check always returns false.
                if (ProductInfo.CurrentlyRunning != Product.AutoCAD &&
                    this.IsThereActiveCommand())
                {
                    return;
                }

                // The start condition check runs before the confirmation, so the user is never
                // asked to confirm an action that cannot start.
                if (!this.ElectricHelper.CheckActionStartConditions(true))
                {
                    return;
                }

                // Nothing is deleted unless the user confirms; cancelling returns silently.
                if (!this.Document.ApplicationObject.ConfirmBox(Resources.mbox_DeleteSelectedFeatures, Resources.mboxTitle_DeleteFeatures))
                {
                    return;
                }

                // Collect FIDs by each FC.
                ICollection<Feature> selectedFeatures = featureContainer.GetSelectedFeatures();
                // FIDs are grouped by feature class so each class gets one bulk delete call rather
                // than one call per feature.
                MultiHashMap<FeatureClass, long, List<long>> fcFIDsMap = new MultiHashMap<FeatureClass, long, List<long>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<long>.Instance);

                foreach (Feature feature in selectedFeatures)
                {
                    fcFIDsMap.PutValue(feature.FeatureClass, feature.FID);
                }

                // The deletes run inside one draw burst so the map redraws once after all classes
                // are processed, not after every class.
                using (this.Document.Map.InitiateDrawBurst())
                {
                    foreach (FeatureClass fc in fcFIDsMap.Keys)
                    {
                        fc.DeleteFeatures(fcFIDsMap[fc]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions not handled by the module's handler are rethrown with their original
                // stack trace.
                if (!ex.HandleException(this.Document, Resources.ModuleName, this.ElectricHelper.CustomExceptionHandler))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Highlights the selected items.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        protected void HighlightSelectedItems(IFeatureContainer featureContainer)
        {
            try
            {
                if (ProductInfo.CurrentlyRunning != Product.AutoCAD &&
                    this.IsThereActiveCommand())
                {
                    return;
                }

                if (!this.ElectricHelper.CheckActionStartConditions(true))
                {
                    return;
                }

                this.ElectricHelper.HighlightSelectedFeatures(featureContainer, true);
            }
            catch (Exception ex)
            {
                if (!ex.HandleException(this.Document, Resources.ModuleName, this.ElectricHelper.CustomExceptionHandler))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Occurs when [feature created].
        /// </summary>
        public event FidEventHandler FeatureCreated;

        /// <summary>
        /// Raises the <see cref="E:FeatureCreated" /> event.
        /// </summary>
        /// <param name="e">The <see cref="FidEventArgs" /> instance containing the event data.</param>
        protected virtual void OnFeatureCreated(FidEventArgs e)
        {
            // The null check stops the raise when nobody is subscribed; the same pattern is used
            // for the other two events.
            if (this.FeatureCreated != null)
            {
                this.FeatureCreated(this, e);
            }
        }

        /// <summary>
        /// Occurs when [feature updated].
        /// </summary>
        public event FidEventHandler FeatureUpdated;

        /// <summary>
        /// Raises the <see cref="E:FeatureUpdated" /> event.
        /// </summary>
        /// <param name="e">The <see cref="FidEventArgs" /> instance containing the event data.</param>
        protected virtual void OnFeatureUpdated(FidEventArgs e)
        {
            if (this.FeatureUpdated != null)
            {
                this.FeatureUpdated(this, e);
            }
        }

        /// <summary>
        /// Occurs when [feature deleted].
        /// </summary>
        public event EventHandler FeatureDeleted;

        /// <summary>
        /// Raises the <see cref="E:FeatureDeleted" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected virtual void OnFeatureDeleted(EventArgs e)
        {
            if (this.FeatureDeleted != null)
            {
                this.FeatureDeleted(this, e);
            }
        }
        #endregion Methods
    }
}
