/*
 * Hosts a tracing panel where the user picks start, stop and end features on the map, sees them
 * listed with role icons, and can remove, highlight or zoom to the selected rows. The host assigns
 * Data, and optionally StopConditionData, before the control loads. OnLoad then sets the button
 * states, either embeds or hides the stop condition editor, and subscribes to theme changes, which
 * Dispose later undoes through Unregister. Each pick button defers an interactive map selection
 * loop that validates the choice, drops features that already hold another role, and passes the
 * result to the data object. The list is rebuilt from the data object's three feature collections
 * each time that object raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Utilities;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    public partial class TracingFeatureSelectionDesktop : UserControl, ITracingContainerControl, IThemeChange
    {
        /// <summary>
        /// Backing field for Data, kept so the setter can detach its PropertyChanged handler from
        /// the previous object before attaching to the new one.
        /// </summary>
        private AbstractTracingData abstractTracingData;
        /// <summary>
        /// Height of the collapsible group box when expanded, captured in OnResize. The collapse
        /// toggle subtracts it from, or adds it back to, the control height.
        /// </summary>
        private int collapsibleGroupBoxHeightHiPPIAware;
        /// <summary>
        /// Pixel sizes scaled by ControlHiPPIHelper for high-DPI displays. The icon size and
        /// offsets position the icon, background and text of each owner-drawn list item.
        /// </summary>
        private readonly int iconSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
        private readonly int itemXOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
        private readonly int itemYOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(8);
        /// <summary>
        /// Height correction paired with collapsibleGroupBoxHeightHiPPIAware when collapsing or
        /// expanding. It is assigned in the constructor, which is why it is not initialised inline
        /// like the fields above.
        /// </summary>
        private readonly int collapsibleGroupOffset;
        /// <summary>
        /// Stays false unless the constructor receives true. It chooses themed or plain images in
        /// AddImagesResources and is passed on to the embedded stop condition editor.
        /// </summary>
        private readonly bool isThemeSupportable;

        public TracingFeatureSelectionDesktop(bool isThemeSupportable)
        {
            // Builds the child controls first, because the event hookup and the theme refresh
            // below both need collapsibleGroupBoxDesktop and the buttons to exist.
            InitializeComponent(isThemeSupportable);
            collapsibleGroupBoxDesktop.CollapsedChanged += CollapsibleGroupBoxDesktop_CollapsedStatusChanged;
            collapsibleGroupOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
            if (isThemeSupportable)
            {
                // The field is assigned only in this branch, so a non-themed instance keeps the
                // default value false.
                this.isThemeSupportable = isThemeSupportable;
                AcMapThemeHelper.RefreshForTheme(this);
            }
        }

        /// <summary>
        /// The parameterless constructor builds the plain, non-themed variant.
        /// </summary>
        public TracingFeatureSelectionDesktop() : this(false) { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // InitializeUI reads Data and StopConditionData, so the host must assign them before
            // the control loads. Otherwise the TracingFeatureSelectionData cast yields null when
            // InitializeUI uses it.
            InitializeUI();
            // Theme subscription starts only after load. The matching Unregister call is made from
            // Dispose.
            Register();
        }

        protected override void OnResize(EventArgs e)
        {
            // Records the group box's full height before base resizing runs, so the next collapse
            // or expand shifts the control by the box's current expanded size.
            collapsibleGroupBoxHeightHiPPIAware = collapsibleGroupBoxDesktop.FullHeight;
            base.OnResize(e);
        }

        #region Property

        /// <summary>
        /// Gets the instance of <see cref="TracingFeatureSelectionData"/>.
        /// </summary>
        private TracingFeatureSelectionData TracingFeatureSelectionData
        {
            get
            {
                // Yields null when Data is unset or is some other AbstractTracingData subtype.
                // AbstractTracingData_PropertyChanged checks for this case.
                return Data as TracingFeatureSelectionData;
            }
        }

        /// <summary>
        /// Gets the instance of <see cref="StopConditionData"/>.
        /// </summary>
        private StopConditionData TemporaryStopConditionData
        {
            get
            {
                // The cast targets the StopConditionData type, not the property of the same name.
                // It yields null if the stored stop condition data is of another type.
                return StopConditionData as StopConditionData;
            }
        }

        /// <summary>
        /// Determines if the map condition is fulfilled for the specific scenario.
        /// </summary>
        /// <value>True if the condition is fulfilled, otherwise false.</value>
        private bool IsMapConditionFulFilled
        {
            get
            {
                // Highlight, zoom and the three Select methods all check this before touching the
                // map, and they quietly do nothing when it is false.
                if (TracingFeatureSelectionData.Document.Map.IsConnected(true))
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region ITracingContainerControl Member

        /// <summary>
        /// Gets the identity.
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the setting data.
        /// </summary>
        public AbstractTracingData Data
        {
            get
            {
                return abstractTracingData;
            }
            set
            {
                // In order to avoid the duplicate registration, we are unregistering the event first
                if (this.abstractTracingData != null)
                {
                    // Removing the handler before reassigning means that setting the same object
                    // twice still leaves exactly one subscription, and that a replaced object no
                    // longer drives this list.
                    this.abstractTracingData.PropertyChanged -= new PropertyChangedEventHandler(AbstractTracingData_PropertyChanged);
                }
                this.abstractTracingData = value;
                if (this.abstractTracingData != null)
                {
                    // From here on, every property change on the new data object rebuilds the list
                    // and the button states.
                    this.abstractTracingData.PropertyChanged += new PropertyChangedEventHandler(AbstractTracingData_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Gets the data of stop condition.
        /// </summary>
        /// <remarks>The data is result of stop condition and it must be generated via ITracingControllerDesktop</remarks>
        public AbstractTracingData StopConditionData { get; set; }

        /// <summary>
        /// !!! Must be true for this control !!!
        /// Gets the value that indicates whether the tracing control is visible.
        /// </summary>
        public bool IsTracingControlVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// !!! Must be true for this control !!!
        /// Gets the value that indicates whether the tracing control is enabled.
        /// </summary>
        public bool IsTracingControlEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Subscribes this control to theme change notifications.
        /// </summary>
        public void Register()
        {
            // Adds this control to the shared theme reactor so OnThemeChanged is called when the
            // theme switches.
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        /// <summary>
        /// Unsubscribes this control from theme change notifications.
        /// </summary>
        public void Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }
        #endregion

        #region IThemeChange Member

        /// <summary>
        /// Response to theme change
        /// </summary>
        public void OnThemeChanged()
        {
            // Reloads every button image and the list's image list using the theme flag stored at
            // construction.
            AddImagesResources(isThemeSupportable);
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        private void AbstractTracingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (TracingFeatureSelectionData == null)
            {
                return;
            }

            // The stop and end buttons follow flags on the data object, so a data change can
            // enable or disable them at any time.
            btnStopFeature.Enabled = TracingFeatureSelectionData.StopFeaturesAllowed;
            btnEndFeature.Enabled = TracingFeatureSelectionData.EndFeaturesAllowed;
            // The list is cleared and fully rebuilt rather than updated in place. Its contents
            // therefore always match the three collections, grouped start, then stop, then end.
            lvStartStopFeatures.Items.Clear();
            if (TracingFeatureSelectionData.StartFeatures.Count > 0)
            {
                // Image index 0, 1 and 2 select the start, stop and end icons, matching the order
                // in which AddImagesResources fills the image list.
                AddFeaturesToListView(TracingFeatureSelectionData.StartFeatures, 0);
            }
            if (TracingFeatureSelectionData.StopFeatures.Count > 0)
            {
                AddFeaturesToListView(TracingFeatureSelectionData.StopFeatures, 1);
            }
            if (TracingFeatureSelectionData.EndFeatures.Count > 0)
            {
                AddFeaturesToListView(TracingFeatureSelectionData.EndFeatures, 2);
            }
        }

        /// <summary>
        /// Occurs when the item is drawn.
        /// </summary>
        private void lvStartStopFeatures_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // This handler only has effect when OwnerDraw is on, and the designer turns OwnerDraw
            // on only for the themed variant.
            ListView lvFeature = sender as ListView;
            if ((lvFeature == null) || (e.ItemIndex < 0))
            {
                return;
            }
            // Worked example with the unscaled sizes 16, 2 and 8, for item bounds X=0, Y=0, W=100,
            // H=40: iconPoint is (2,8), textRect is (18,8,98,32) and backgroundRect is
            // (2,8,98,16). The fill is therefore one icon tall, and the text starts just right of
            // the icon.
            Point iconPoint = new Point(e.Item.Bounds.X + itemXOffset, e.Item.Bounds.Y + itemYOffset);
            Rectangle textRect = new Rectangle(iconPoint.X + iconSize, iconPoint.Y, e.Item.Bounds.Width - itemXOffset, e.Item.Bounds.Height - itemYOffset);
            Rectangle backgroundRect = new Rectangle(iconPoint.X, iconPoint.Y, e.Item.Bounds.Width - itemXOffset, iconSize);
            // Draw the background and focus rectangle for a selected item.
            if (e.Item.Selected)
            {
                // A selected item uses the active colour only while the list has focus, and the
                // inactive colour otherwise. Because HideSelection is false, the selection stays
                // visible after focus leaves.
                if (e.Item.ListView.Focused)
                {
                    DrawListViewItem(e, AcMapCurrentTheme.ListViewSelectActiveBackgroundColor, AcMapCurrentTheme.ControlTextColor, textRect, backgroundRect, iconPoint);
                }
                else
                {
                    DrawListViewItem(e, AcMapCurrentTheme.ListViewSelectInactiveBackgroundColor, AcMapCurrentTheme.ControlTextColor, textRect, backgroundRect, iconPoint);
                }
            }
            else
            {
                // Unselected items are still painted explicitly, so owner drawing covers every row
                // in the current theme's list colours.
                DrawListViewItem(e, AcMapCurrentTheme.ListViewBackgroundColor, AcMapCurrentTheme.ControlTextColor, textRect, backgroundRect, iconPoint);
            }
        }

        /// <summary>
        /// Occurs when the collapsible group box desktop collapsed status changed.
        /// </summary>
        private void CollapsibleGroupBoxDesktop_CollapsedStatusChanged(object sender, EventArgs e)
        {
            // Worked example with Height 300, a stored box height of 120 and an offset of 20:
            // collapsing gives 300 - 120 + 20 = 200, and expanding gives 200 + 120 - 20 = 300. The
            // two branches cancel each other out.
            if (collapsibleGroupBoxDesktop.IsCollapsed)
            {
                ClientSize = new Size(Width, Height - collapsibleGroupBoxHeightHiPPIAware + collapsibleGroupOffset);
            }
            else
            {
                ClientSize = new Size(Width, Height + collapsibleGroupBoxHeightHiPPIAware - collapsibleGroupOffset);
                // After expanding, the box height is reset to the height captured in OnResize.
                collapsibleGroupBoxDesktop.Height = collapsibleGroupBoxHeightHiPPIAware;
            }
        }

        /// <summary>
        /// Occurs when the start feature button is clicked.
        /// </summary>
        private void btnStartFeature_Click(object sender, EventArgs e)
        {
            // BeginInvoke posts the selection to the message loop, so the interactive map pick
            // starts only after the click handler has returned.
            this.BeginInvoke(new GenericDelegate(delegate
                {
                    ICollection<Feature> features = this.SelectStartFeatures();
                    // A null or empty result means the user cancelled or the map check failed, so
                    // the data object is left unchanged.
                    if ((features == null) || (features.Count == 0))
                    {
                        return;
                    }
                    this.Focus();
                    // Adding the features to the data object is expected to raise PropertyChanged,
                    // which then refreshes the list.
                    this.TracingFeatureSelectionData.AddStartFeatures(features);
                }));
        }

        /// <summary>
        /// Occurs when the stop feature button is clicked.
        /// </summary>
        private void btnStopFeature_Click(object sender, EventArgs e)
        {
            // Same deferred pattern as the start button, using stop feature validation and
            // exclusion rules.
            this.BeginInvoke(new GenericDelegate(delegate
                {
                    ICollection<Feature> features = this.SelectStopFeatures();
                    if ((features == null) || (features.Count == 0))
                    {
                        return;
                    }
                    this.Focus();
                    this.TracingFeatureSelectionData.AddStopFeatures(features);
                }));
        }

        /// <summary>
        /// Occurs when the end feature button is clicked.
        /// </summary>
        private void btnEndFeature_Click(object sender, EventArgs e)
        {
            // Same deferred pattern as the start button, using end feature validation and
            // exclusion rules.
            this.BeginInvoke(new GenericDelegate(delegate
                {
                    ICollection<Feature> features = this.SelectEndFeatures();
                    if ((features == null) || (features.Count == 0))
                    {
                        return;
                    }
                    this.Focus();
                    this.TracingFeatureSelectionData.AddEndFeatures(features);
                }));
        }

        /// <summary>
        /// Occurs when the remove button is clicked.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // With nothing selected, the user gets an information box and no data is touched.
            if (lvStartStopFeatures.SelectedItems.Count == 0)
            {
                MessageBox.Show(Resources.TRNoFeatureSelected, Resources.TRMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            foreach (ListViewItem lvi in lvStartStopFeatures.SelectedItems)
            {
                // Each row's Tag holds the Feature that AddFeaturesToListView stored, so removal
                // is done by feature identity rather than by displayed text.
                TracingFeatureSelectionData.RemoveFeature(lvi.Tag as Feature);
            }
        }

        /// <summary>
        /// Occurs when the highlight button is clicked.
        /// </summary>
        private void btnHighlight_Click(object sender, EventArgs e)
        {
            // A missing document or map throws, while a map that fails the connection check below
            // simply returns.
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }
            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new MapException("The map is not found.");
            }

            if (!IsMapConditionFulFilled)
            {
                return;
            }

            // Gathers the Feature stored in the Tag of each selected row.
            List<Feature> features = new List<Feature>();
            foreach (ListViewItem lvi in lvStartStopFeatures.SelectedItems)
            {
                features.Add(lvi.Tag as Feature);
            }

            // The empty check comes after building the FeatureList, so clicking with no rows
            // selected does nothing.
            FeatureList featureList = new FeatureList(features.ToArray());
            if (featureList.Count == 0)
            {
                return;
            }

            // The final false highlights without zooming. btnZoom_Click makes the same call with
            // true.
            this.TracingFeatureSelectionData.Document.Map.HighlightFeatures(featureList, MapLogic.HighlightModes.Highlight, false);
        }

        /// <summary>
        /// Occurs when the zoom button is clicked.
        /// </summary>
        private void btnZoom_Click(object sender, EventArgs e)
        {
            // Same guards and collection steps as btnHighlight_Click. Only the last
            // HighlightFeatures argument differs.
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }
            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new MapException("The map is not found.");
            }

            if (!IsMapConditionFulFilled)
            {
                return;
            }

            List<Feature> features = new List<Feature>();
            foreach (ListViewItem lvi in lvStartStopFeatures.SelectedItems)
            {
                features.Add(lvi.Tag as Feature);
            }

            FeatureList featureList = new FeatureList(features.ToArray());
            if (featureList.Count == 0)
            {
                return;
            }

            // Passing true here is the only difference from highlighting.
            this.TracingFeatureSelectionData.Document.Map.HighlightFeatures(featureList, MapLogic.HighlightModes.Highlight, true);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the UI.
        /// </summary>
        private void InitializeUI()
        {
            // The initial button states come from the same flags that
            // AbstractTracingData_PropertyChanged reapplies on later changes.
            btnStopFeature.Enabled = TracingFeatureSelectionData.StopFeaturesAllowed;
            btnEndFeature.Enabled = TracingFeatureSelectionData.EndFeaturesAllowed;

            // The editor is embedded only when the data allows it and there is stop condition data
            // of the expected type to bind.
            if (TracingFeatureSelectionData.StopConditionEditorVisible && TemporaryStopConditionData != null)
            {
                // The editor fills the collapsible box, is bound to the same stop condition data
                // object, and uses the same theme flag.
                StopConditionDesktop stopConditionControl = new StopConditionDesktop(this.isThemeSupportable) { Data = TemporaryStopConditionData, Dock = DockStyle.Fill };
                collapsibleGroupBoxDesktop.Controls.Add(stopConditionControl);
            }
            else
            {
                if (TemporaryStopConditionData != null)
                {
                    // When the editor is not shown, any stop conditions already stored are
                    // cleared, so none can apply without being visible.
                    TemporaryStopConditionData.RemoveAllStopCondition();
                }
                // The box is collapsed and hidden together, so CollapsedChanged fires once before
                // the control shrinks below.
                collapsibleGroupBoxDesktop.IsCollapsed = true;
                collapsibleGroupBoxDesktop.Visible = false;
                // Example with offset 20 and Height 300: the new height is 300 - 40 + 10 = 270.
                ClientSize = new Size(Width, Height - (2 * collapsibleGroupOffset) + 10);
            }
        }

        /// <summary>
        /// Add theme supported images for related easily componenets
        /// </summary>
        /// <param name="isThemeSupportable">Indicator to determine if current environment theme is supported</param>
        private void AddImagesResources(bool isThemeSupportable = false)
        {
            // The image list entries use this scaled size, while the tool strips scale to the
            // actual start image size set below.
            int size = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
            btnStartFeature.Image = TiffFactory.GetImage(TiffNames.TracingStartFeature, true, isThemeSupportable);
            btnStopFeature.Image = TiffFactory.GetImage(TiffNames.TracingStopFeature, true, isThemeSupportable);
            btnEndFeature.Image = TiffFactory.GetImage(TiffNames.TracingEndFeature, true, isThemeSupportable);
            btnRemove.Image = TiffFactory.GetImage(TiffNames.TracingRemove, true, isThemeSupportable);
            btnHighlight.Image = TiffFactory.GetImage(TiffNames.TracingHighlight, true, isThemeSupportable);
            btnZoom.Image = TiffFactory.GetImage(TiffNames.TracingZoom, true, isThemeSupportable);
            // Both tool strips use the start button image's size, so all six icons scale to match
            // it.
            tsBasic.ImageScalingSize = btnStartFeature.Image.Size;
            tsAdvanced.ImageScalingSize = btnStartFeature.Image.Size;

            // A new image list is built on each call, so a theme change also swaps the list row
            // icons.
            ImageList smallImages = new ImageList();
            smallImages.ImageSize = new Size(size, size);
            smallImages.TransparentColor = System.Drawing.Color.Transparent;
            smallImages.ColorDepth = ColorDepth.Depth32Bit;
            // The order start, stop, end defines image indexes 0, 1 and 2, which
            // AbstractTracingData_PropertyChanged passes to AddFeaturesToListView.
            smallImages.Images.Add(TiffFactory.GetImage(TiffNames.TracingStartFeature, true, isThemeSupportable));
            smallImages.Images.Add(TiffFactory.GetImage(TiffNames.TracingStopFeature, true, isThemeSupportable));
            smallImages.Images.Add(TiffFactory.GetImage(TiffNames.TracingEndFeature, true, isThemeSupportable));
            lvStartStopFeatures.SmallImageList = smallImages;
            // Both image lists are set to the same list because the ListView runs in Tile view,
            // which uses the large image list.
            lvStartStopFeatures.LargeImageList = smallImages;
        }

        /// <summary>
        /// Draw list view item
        /// </summary>
        /// <param name="e">Event args</param>
        /// <param name="backColor">Background color</param>
        /// <param name="foreColor">Text color</param>
        /// <param name="textRect">Text area</param>
        /// <param name="backRect">Background graphics area</param>
        /// <param name="iconPoint">Icon point</param>
        private void DrawListViewItem(DrawListViewItemEventArgs e, Color backColor, Color foreColor, Rectangle textRect, Rectangle backRect, Point iconPoint)
        {
            // The background is filled first, so the icon and text painted afterwards sit on top
            // of it.
            Graphics graphics = e.Graphics;
            using (Brush backBrush = new SolidBrush(backColor))
            {
                graphics.FillRectangle(backBrush, backRect);
            }

            // An index of -1 means no icon is assigned, and an item without an image list skips
            // the icon entirely.
            if (e.Item.ImageList != null && e.Item.ImageIndex != -1)
            {
                graphics.DrawImage(e.Item.ImageList.Images[e.Item.ImageIndex], iconPoint);
            }

            if (!string.IsNullOrEmpty(e.Item.Text))
            {
                // Falls back to the list's font when the item has none. The text is clipped to
                // textRect, which begins right of the icon.
                TextRenderer.DrawText(e.Graphics, e.Item.Text, e.Item.Font ?? e.Item.ListView.Font, textRect, foreColor, TextFormatFlags.Default);
            }
        }

        /// <summary>
        /// Adds the specified collection of feature to the specified list view.
        /// </summary>
        private void AddFeaturesToListView(IEnumerable<Feature> features, int imageIndex)
        {
            // A null collection adds nothing, and the caller has already cleared the list.
            if (features == null)
            {
                return;
            }
            foreach (Feature feature in features)
            {
                // The feature's own text is the default label. When a utility feature with an
                // attribute feature can be resolved, that attribute feature's text replaces it.
                string featureDisplayId = feature.GetStringForUser();
                UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(feature);
                if (ufc != null)
                {
                    UtilityFeature uf = ufc.GetUtilityFeature(feature);
                    if ((uf != null) && (uf.AttrFeature != null))
                    {
                        featureDisplayId = uf.AttrFeature.GetStringForUser();
                    }
                }
                // The Feature goes in Tag so that the remove, highlight and zoom actions can
                // recover it from a selected row.
                ListViewItem lvi = new ListViewItem(featureDisplayId, imageIndex)
                {
                    Tag = feature
                };
                lvStartStopFeatures.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Selects the start features from the map.
        /// </summary>
        /// <returns>Returns the collection of the selected features.</returns>
        private ICollection<Feature> SelectStartFeatures()
        {
            // The guards mirror those in btnHighlight_Click. A null return tells the deferred
            // click handler to leave the data unchanged.
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }
            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new MapException("The map is not found.");
            }

            if (!IsMapConditionFulFilled)
            {
                return null;
            }

            // Repeats until ChooseFeature reports cancellation, which returns null, or until at
            // least one usable start feature is found.
            while (true)
            {
                Feature feature;
                FeatureClass featureClass;
                int selectedItemCount, actionFilter;
                if (!this.TracingFeatureSelectionData.Document.Map.ChooseFeature(Resources.TRSelectStartFeature, out feature, out featureClass, out selectedItemCount, out actionFilter))
                {
                    return null;
                }
                string message;
                ICollection<Feature> autoSelectedStartFeatures;
                List<Feature> resultStartFeatures = new List<Feature>();
                // Validation may replace the picked feature through ref and may also supply extra
                // features that are selected automatically. Both kinds are filtered below.
                if (this.TracingFeatureSelectionData.ValidateStartFeature(ref feature, out message, out autoSelectedStartFeatures))
                {
                    // A feature already used as a stop or end feature is dropped, so a feature
                    // never holds two roles through this path.
                    if ((feature != null) && this.IsNotStopOrEndFeature(feature))
                    {
                        resultStartFeatures.Add(feature);
                    }
                    if (autoSelectedStartFeatures != null)
                    {
                        foreach (Feature autoSelectedFeature in autoSelectedStartFeatures)
                        {
                            if (this.IsNotStopOrEndFeature(autoSelectedFeature))
                            {
                                resultStartFeatures.Add(autoSelectedFeature);
                            }
                        }
                    }
                    if (resultStartFeatures.Count > 0)
                    {
                        return resultStartFeatures;
                    }
                    // Validation passed, but every candidate already held another role. The user
                    // is asked for another feature and the loop prompts again.
                    DisplayMessageToUser(Resources.TRSelectAnotherStartFeature);
                }
                else
                {
                    // The validation message is shown only when a feature class was chosen. Either
                    // way the loop prompts again.
                    if (featureClass != null)
                    {
                        DisplayMessageToUser(message);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the specified feature is neither stop feature nor end feature.
        /// </summary>
        /// <param name="feature">The feature to compare.</param>
        /// <returns>True if the specified feature is neither stop feature nor end feature, otherwise false.</returns>
        private bool IsNotStopOrEndFeature(Feature feature)
        {
            // Uses the collections' Contains, so how the data object's collections compare
            // Features decides what counts as a match.
            return (!this.TracingFeatureSelectionData.StopFeatures.Contains(feature) && (!this.TracingFeatureSelectionData.EndFeatures.Contains(feature)));
        }

        /// <summary>
        /// Selects the stop features from the map.
        /// </summary>
        /// <returns>Returns the collection of the selected features.</returns>
        private ICollection<Feature> SelectStopFeatures()
        {
            // Same guards as SelectStartFeatures, for the stop role.
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }
            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new MapException("The map is not found.");
            }

            if (!IsMapConditionFulFilled)
            {
                return null;
            }

            // Same loop as SelectStartFeatures, except that candidates must not already be start
            // or end features.
            while (true)
            {
                Feature feature;
                FeatureClass featureClass;
                int selectedItemCount, actionFilter;
                if (!this.TracingFeatureSelectionData.Document.Map.ChooseFeature(Resources.TRSelectStopFeature, out feature, out featureClass, out selectedItemCount, out actionFilter))
                {
                    return null;
                }
                string message;
                ICollection<Feature> autoSelectedStopFeatures;
                List<Feature> resultStopFeatures = new List<Feature>();
                // Uses the stop validation rules. The feature can be replaced through ref and
                // extra features supplied, just as for start features.
                if (this.TracingFeatureSelectionData.ValidateStopFeature(ref feature, out message, out autoSelectedStopFeatures))
                {
                    if ((feature != null) && this.IsNotStartOrEndFeature(feature))
                    {
                        resultStopFeatures.Add(feature);
                    }
                    if (autoSelectedStopFeatures != null)
                    {
                        foreach (Feature autoSelectedFeature in autoSelectedStopFeatures)
                        {
                            if (this.IsNotStartOrEndFeature(autoSelectedFeature))
                            {
                                resultStopFeatures.Add(autoSelectedFeature);
                            }
                        }
                    }
                    if (resultStopFeatures.Count > 0)
                    {
                        return resultStopFeatures;
                    }
                    // Every stop candidate was already a start or end feature, so the user is
                    // prompted again.
                    DisplayMessageToUser(Resources.TRSelectAnotherStopFeature);
                }
                else
                {
                    if (featureClass != null)
                    {
                        DisplayMessageToUser(message);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the specified feature is neither start feature nor end feature.
        /// </summary>
        /// <param name="feature">The feature to compare.</param>
        /// <returns>True if the specified feature is neither start feature nor end feature, otherwise false.</returns>
        private bool IsNotStartOrEndFeature(Feature feature)
        {
            // Excludes features already in the start or end collections when picking stop
            // features.
            return (!this.TracingFeatureSelectionData.StartFeatures.Contains(feature)) && (!this.TracingFeatureSelectionData.EndFeatures.Contains(feature));
        }

        /// <summary>
        /// Selects the end features from the map.
        /// </summary>
        /// <returns>Returns the collection of the selected features.</returns>
        private ICollection<Feature> SelectEndFeatures()
        {
            // Same guards as SelectStartFeatures, for the end role.
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }
            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new MapException("The map is not found.");
            }

            if (!IsMapConditionFulFilled)
            {
                return null;
            }

            // Same loop as SelectStartFeatures, except that candidates must not already be start
            // or stop features.
            while (true)
            {
                Feature feature;
                FeatureClass featureClass;
                int selectedItemCount, actionFilter;
                if (!this.TracingFeatureSelectionData.Document.Map.ChooseFeature(Resources.TRSelectEndFeature, out feature, out featureClass, out selectedItemCount, out actionFilter))
                {
                    return null;
                }
                ICollection<Feature> autoSelectedEndFeatures;
                string message;
                List<Feature> resultEndFeatures = new List<Feature>();
                // Uses the end validation rules, with the same ref replacement and automatic extra
                // features as the other roles.
                if (this.TracingFeatureSelectionData.ValidateEndFeature(ref feature, out message, out autoSelectedEndFeatures))
                {
                    if ((feature != null) && this.IsNotStartOrStopFeature(feature))
                    {
                        resultEndFeatures.Add(feature);
                    }
                    if (autoSelectedEndFeatures != null)
                    {
                        foreach (Feature autoSelectedFeature in autoSelectedEndFeatures)
                        {
                            if (this.IsNotStartOrStopFeature(autoSelectedFeature))
                            {
                                resultEndFeatures.Add(autoSelectedFeature);
                            }
                        }
                    }
                    if (resultEndFeatures.Count > 0)
                    {
                        return resultEndFeatures;
                    }
                    // Every end candidate already held another role, so the user is prompted
                    // again.
                    DisplayMessageToUser(Resources.TRSelectAnotherEndFeature);
                }
                else
                {
                    if (featureClass != null)
                    {
                        DisplayMessageToUser(message);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the specified feature is neither start feature nor stop feature.
        /// </summary>
        /// <param name="feature">The feature to compare.</param>
        /// <returns>True if the specified feature is neither start feature nor stop feature, otherwise false.</returns>
        private bool IsNotStartOrStopFeature(Feature feature)
        {
            // Excludes features already in the start or stop collections when picking end
            // features.
            return (!this.TracingFeatureSelectionData.StartFeatures.Contains(feature)) && (!this.TracingFeatureSelectionData.StopFeatures.Contains(feature));
        }

        /// <summary>
        /// Displays the message to User.
        /// </summary>
        /// <param name="message">The message.</param>
        private void DisplayMessageToUser(string message)
        {
            // Null or empty messages are skipped, so validation failures that report no message
            // stay silent.
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            // The message is written only when the map passes IsConnected(false) and confirms that
            // WriteMessage is valid. Otherwise it is dropped without an error.
            if (this.TracingFeatureSelectionData.Document.Map.IsConnected(false)
                && this.TracingFeatureSelectionData.Document.Map.IsValid(MapLogic.Members.WriteMessage))
            {
                this.TracingFeatureSelectionData.Document.Map.WriteMessage(message);
            }
        }
        #endregion.
    }
}
