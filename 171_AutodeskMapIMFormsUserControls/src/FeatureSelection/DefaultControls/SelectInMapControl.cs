using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls
{
    /// <summary>
    /// A usercontrol for adding features that are selected in the topobase map
    /// </summary>
    public class SelectInMapControl : BaseButtonLabelControl, IFeatureSelectionControl
    {
        /// <summary>
        /// The FeatureSelectionController.
        /// </summary>
        private AbstractFeatureSelectionController selectionController;

        /// <summary>
        /// The unique identifier.
        /// </summary>
        private string id;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectInMapControl"/> class with the specified theme. 
        /// </summary>
        /// <param name="isThemeSupportable">Supports theme change if true.</param>
        public SelectInMapControl(bool isThemeSupportable)
            : base(isThemeSupportable)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectInMapControl"/> class.
        /// </summary>
        public SelectInMapControl()
            : this(false)
        {
        }

        /// <summary>
        /// Occurs when features selected in the map are added.
        /// </summary>
        public event EventHandler<SelectedInMapEventArgs> FeaturesSelectedInMap;

        /// <summary>
        /// Gets the unique identifier of the control.
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets the FeatureSelectionController. 
        /// </summary>
        public AbstractFeatureSelectionController FeatureSelectionController
        {
            get { return selectionController; }
            set
            {
                if (value == null)
                {
                    throw new InvalidOperationException("The AbstractSelectionController is null.");
                }

                selectionController = value;
            }
        }

        /// <summary>
        /// Checks to determine whether this control is showable.
        /// </summary>
        public virtual bool IsSelectionControlPresentable
        {
            get
            {
                if ((FeatureSelectionController != null)
                    && (ProductInfo.CurrentlyRunning == Product.Desktop))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Adds features that are currently selected in the topobase map.
        /// </summary>
        public virtual void Execute()
        {
            if ((this.FeatureSelectionController != null)
                && (this.FeatureSelectionController.FeatureSelectionData != null)
                && (this.FeatureSelectionController.Document.Map.IsConnected(true)))
            {
                FeatureList mapFeatures;

                // To enable states in mif file when user goes back and forth between tb and mif
                // load all featuers at map in chunk and process it and then load the next chunk
                // until all features are processed

                int numberOfAssociationFailures;
                do
                {
                    mapFeatures = this.FeatureSelectionController.Document.Map.GetFeatures(this.FeatureSelectionController.LoadFeatureGeometrie);
                    if (mapFeatures == null || mapFeatures.Count <= 0)
                    {
                        break;
                    }
                    else
                    {
                        // At this point we have a featurelist with a primary keys condition for selecting only the first features of all featureclasses
                        if (this.FeaturesSelectedInMap != null)
                        {
                            // Listeners receive the list before it is added, so they can see or
                            // adjust it first.
                            this.FeaturesSelectedInMap(this, new SelectedInMapEventArgs(mapFeatures));
                        }

                        StatusForm<object> form = StatusForm<object>.CreateContinuousForm(AddSelectedFeatures);

                        form.Status = Resources.FSStatusFormLoadFeatures;

                        // The Control is not blocked when loading features.
                        form.CancelButtonEnabled = false;
                        form.AbortThreadOnCancel = false;

                        // Slots 2 and 3 start as null and are filled by AddSelectedFeatures with
                        // the failure count and the error message; they are read back after the
                        // dialog closes.
                        object[] actualParameters = new object[] { new GenericDelegate(delegate()
                        {
                            AbstractFeatureSelectionController.DisableCancelOnStatusForm(form);
                        }), mapFeatures, null, null};
                        form.SetParameters(actualParameters);
                        form.ShowDialog();

                        // The first parameter is an instance of GenericDelegate and has no effect
                        numberOfAssociationFailures = form.Parameters[2] == null ? 0 : (int)form.Parameters[2];
                        string message = (string)form.Parameters[3];
                        if (!string.IsNullOrEmpty(message))
                        {
                            // Any error text is written to the map's message output rather than
                            // shown in a dialog.
                            this.FeatureSelectionController.Document.Map.WriteMessage(message);
                        }
                    }
                }
                while (numberOfAssociationFailures <= 0);
            }
        }

        /// <summary>
        /// Adds the selected features.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="parameters">The parameters.</param>
        private void AddSelectedFeatures(IStatusDisplay form, params object[] parameters)
        {
            FeatureList mapFeatures = (FeatureList)parameters[1];
            string errorMessage;
            int numberOfAssociationFailures = FeatureSelectionController.AddSelectedFeatures(mapFeatures, out errorMessage, parameters[0] as GenericDelegate);
            // The results are returned to Execute through the shared parameter array because the
            // status form gives no other way back.
            parameters[2] = numberOfAssociationFailures;
            parameters[3] = errorMessage;
        }

        /// <summary>
        /// Loads the control images.
        /// </summary>
        private void LoadImages()
        {
            ButtonImage = TiffFactory.GetImage(TiffNames.TB_GIS_ICON_FS_ADD_FROM_MAP, true, IsThemeSupportable);
        }

        /// <summary>
        /// Handles the ButtonClicked event of the SelectInMapControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void SelectInMapControl_ButtonClicked(object sender, EventArgs e)
        {
            this.Execute();
        }

        #region COverriden members

        /// <summary>
        /// Raises the <see cref="E:Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.LoadImages();

            this.Description = Resources.FSSelectInMap;

            this.ButtonClicked += new EventHandler(this.SelectInMapControl_ButtonClicked);
        }

        /// <summary>
        /// Refreshs the theme.
        /// </summary>
        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            LoadImages();
        }
        #endregion
    }

    /// <summary>
    /// Provides data for the <see cref="SelectInMapControl"/> class SelectedInMapChanged event.
    /// </summary>
    public class SelectedInMapEventArgs : EventArgs
    {
        /// <summary>
        /// FeatureList field.
        /// </summary>
        private IList<Feature> featureList;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedInMapEventArgs"/> class.
        /// </summary>
        /// <param name="featureList">The feature list.</param>
        internal SelectedInMapEventArgs(IList<Feature> featureList)
        {
            this.featureList = featureList;
        }

        /// <summary>
        /// Gets the feature list.
        /// </summary>
        public IList<Feature> FeatureList
        {
            get
            {
                return this.featureList;
            }
        }
    }
}
