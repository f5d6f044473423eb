/*
 * Edits WMS metadata for each layer held by the owning PublishServiceWMSDialog. The list on the
 * left shows the published entries of the dialog's WMSServiceProperties map. The right side edits
 * the selected layer's title, abstract, keywords, extended metadata and two flags.
 * NavigateToCurrent sets up the page and fills the list, and a selection change runs SelectLayer
 * to copy that layer's values into the editors. Each editor's change handler writes its value
 * straight back into the same ServiceProperties object, so the dialog's map is the only store and
 * there is no save step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    public partial class PublishServiceWMSProperties : UserControl, IPublishServiceWMSContent
    {
        /// <summary>
        /// The owning dialog; its WMSServiceProperties map, navigation control and IsLayerPublish
        /// flag are the state this page reads and writes.
        /// </summary>
        private PublishServiceWMSDialog wizard;

        public PublishServiceWMSProperties(PublishServiceWMSDialog owner)
        {
            InitializeComponent();
            this.wizard = owner;
            // These override the designer settings after InitializeComponent: the metadata box
            // becomes single-line, and Tab leaves the abstract and keywords boxes instead of being
            // typed into them.
            this.textBoxMetadata.Multiline = false;
            this.textBoxAbstract.AcceptsTab = false;
            this.textBoxKeywords.AcceptsTab = false;
        }

        private void PublishServiceWMSProperties_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Lists only layers whose properties are marked published, sorted by base name without
        /// extension. Each item shows that base name, and its Tag holds the full layer id that keys
        /// the dictionary.
        /// </summary>
        private void LoadLayerList()
        {
            var layerIds = new string[wizard.WMSServiceProperties.Keys.Count];
            wizard.WMSServiceProperties.Keys.CopyTo(layerIds, 0);
            var sortedList = from layerId in layerIds
                             orderby ResourcePath.GetBaseNameWithoutExtension(layerId)
                             select layerId;
            this.listBoxLayers.BeginUpdate();
            this.listBoxLayers.Items.Clear();
            foreach (var layerId in sortedList)
            {
                ServiceProperties prop = wizard.WMSServiceProperties[layerId] as ServiceProperties;
                if (prop.IsPublished)
                {
                    string layerName = ResourcePath.GetBaseNameWithoutExtension(layerId);
                    ListViewItem item = this.listBoxLayers.Items.Add(layerName);
                    item.Tag = layerId;
                }
            }
            this.listBoxLayers.EndUpdate();
            // The first item is selected so that the SelectedIndexChanged handler can load a layer
            // into the editors; an empty list leaves the editors untouched.
            if (this.listBoxLayers.Items.Count > 0)
            {
                this.listBoxLayers.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Does nothing unless exactly one row is selected. A row whose id has no ServiceProperties
        /// entry still gets the highlight below, but the editors keep their old values.
        /// </summary>
        private void SelectLayer()
        {
            if (this.listBoxLayers.SelectedItems.Count == 1)
            {
                string layerId = this.listBoxLayers.SelectedItems[0].Tag as string;
                ServiceProperties prop = wizard.WMSServiceProperties[layerId] as ServiceProperties;
                if (prop != null)
                {
                    this.labelLayerName.Text = this.listBoxLayers.SelectedItems[0].Text;
                    this.textBoxTitle.Text = prop.Title;
                    this.textBoxAbstract.Text = prop.Abstract;
                    this.textBoxKeywords.Text = prop.Keywords;
                    this.textBoxMetadata.Text = prop.ExtendedMetadata;
                    // Only the string "1" counts as checked; any other value, including null,
                    // leaves the box clear.
                    this.checkBoxOpaque.Checked = prop.Opaque == "1";
                    this.checkBoxQueryable.Checked = prop.Queryable == "1";
                }
                // Every row is restyled on each selection: the selected row gets a light gray
                // background and a bold font, and the others go back to the Control color and a
                // regular font, which clears the previous highlight.
                foreach (ListViewItem item in this.listBoxLayers.Items)
                {
                    if (item != this.listBoxLayers.SelectedItems[0])
                    {
                        item.BackColor = SystemColors.Control;
                        item.Font = new Font(this.listBoxLayers.Font, FontStyle.Regular);
                    }
                    else
                    {
                        item.BackColor = Color.LightGray;
                        item.Font = new Font(this.listBoxLayers.Font, FontStyle.Bold);
                    }
                }
            }
        }

        /// <summary>
        /// A single flag for the whole page, read straight from the checkbox and not stored per
        /// layer.
        /// </summary>
        public bool IsAddWatermark
        {
            get { return this.checkBoxWatermark.Checked; }
        }

        /// <summary>
        /// Adding the dialog's shared navigation control to this page's panel moves it out of any
        /// container it was in before, and index 2 marks this page's place in it. The layer list is
        /// rebuilt on every call. Every editor, the watermark box included, is enabled only when
        /// IsLayerPublish is true.
        /// </summary>
        public void NavigateToCurrent()
        {
            this.panelNavigation.Controls.Add(wizard.WizardNavigationCtrl);
   
            wizard.WizardNavigationCtrl.CurrentIndex = 2;
            LoadLayerList();
            this.textBoxTitle.Enabled = wizard.IsLayerPublish;
            this.textBoxAbstract.Enabled = wizard.IsLayerPublish;
            this.textBoxKeywords.Enabled = wizard.IsLayerPublish;
            this.textBoxMetadata.Enabled = wizard.IsLayerPublish;
            this.checkBoxOpaque.Enabled = wizard.IsLayerPublish;
            this.checkBoxQueryable.Enabled = wizard.IsLayerPublish;
            this.checkBoxWatermark.Enabled = wizard.IsLayerPublish;
        }

        /// <summary>
        /// Trimmed text is written straight into the selected layer's ServiceProperties, and only
        /// when it differs from the stored value. With no single selection the edit is not
        /// recorded. The three text handlers below follow the same pattern for Abstract, Keywords
        /// and ExtendedMetadata.
        /// </summary>
        private void textBoxTitle_TextChanged(object sender, EventArgs e)
        {
            if (this.listBoxLayers.SelectedItems.Count == 1)
            {
                string layerId = this.listBoxLayers.SelectedItems[0].Tag as string;
                if ((wizard.WMSServiceProperties[layerId] as ServiceProperties).Title != this.textBoxTitle.Text.Trim())
                {
                    (wizard.WMSServiceProperties[layerId] as ServiceProperties).Title = this.textBoxTitle.Text.Trim();
                }
            }
        }

        private void textBoxAbstract_TextChanged(object sender, EventArgs e)
        {
            if (this.listBoxLayers.SelectedItems.Count == 1)
            {
                string layerId = this.listBoxLayers.SelectedItems[0].Tag as string;
                if ((wizard.WMSServiceProperties[layerId] as ServiceProperties).Abstract != this.textBoxAbstract.Text.Trim())
                {
                    (wizard.WMSServiceProperties[layerId] as ServiceProperties).Abstract = this.textBoxAbstract.Text.Trim();
                }
            }
        }

        private void textBoxKeywords_TextChanged(object sender, EventArgs e)
        {
            if (this.listBoxLayers.SelectedItems.Count == 1)
            {
                string layerId = this.listBoxLayers.SelectedItems[0].Tag as string;
                if ((wizard.WMSServiceProperties[layerId] as ServiceProperties).Keywords != this.textBoxKeywords.Text.Trim())
                {
                    (wizard.WMSServiceProperties[layerId] as ServiceProperties).Keywords = this.textBoxKeywords.Text.Trim();
                }
            }
        }

        private void textBoxMetadata_TextChanged(object sender, EventArgs e)
        {
            if (this.listBoxLayers.SelectedItems.Count == 1)
            {
                string layerId = this.listBoxLayers.SelectedItems[0].Tag as string;
                if ((wizard.WMSServiceProperties[layerId] as ServiceProperties).ExtendedMetadata != this.textBoxMetadata.Text.Trim())
                {
                    (wizard.WMSServiceProperties[layerId] as ServiceProperties).ExtendedMetadata = this.textBoxMetadata.Text.Trim();
                }
            }
        }

        /// <summary>
        /// Flags are stored as "1" or "0", the same encoding SelectLayer reads back.
        /// </summary>
        private void checkBoxOpaque_CheckedChanged(object sender, EventArgs e)
        {
            string opaque = this.checkBoxOpaque.Checked ? "1" : "0";
            if (this.listBoxLayers.SelectedItems.Count == 1)
            {
                string layerId = this.listBoxLayers.SelectedItems[0].Tag as string;
                if ((wizard.WMSServiceProperties[layerId] as ServiceProperties).Opaque != opaque)
                {
                    (wizard.WMSServiceProperties[layerId] as ServiceProperties).Opaque = opaque;
                }
            }
        }

        private void checkBoxQueryable_CheckedChanged(object sender, EventArgs e)
        {
            string queryable = this.checkBoxQueryable.Checked ? "1" : "0";
            if (this.listBoxLayers.SelectedItems.Count == 1)
            {
                string layerId = this.listBoxLayers.SelectedItems[0].Tag as string;
                if ((wizard.WMSServiceProperties[layerId] as ServiceProperties).Queryable != queryable)
                {
                    (wizard.WMSServiceProperties[layerId] as ServiceProperties).Queryable = queryable;
                }
            }
        }

        /// <summary>
        /// When no row is selected, as can happen between leaving one row and picking another,
        /// SelectLayer leaves the editors as they are.
        /// </summary>
        private void listBoxLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectLayer();
        }

        /// <summary>
        /// After a click in the list, focus moves to the title box with the caret at the start and
        /// no text selected.
        /// </summary>
        private void listBoxLayers_Click(object sender, EventArgs e)
        {
            this.textBoxTitle.Select();
            this.textBoxTitle.SelectionStart = 0;
            this.textBoxTitle.SelectionLength = 0;
        }

    }

}
