/*
 * Shows and edits the list of spatial reference systems (an EPSG code with a bounding box each)
 * for a WMS publish wizard page, building one bordered panel per entry at runtime. On Load the
 * bounds of the first wizard service entry are parsed into srsList. BuildSRSControls then rebuilds
 * every child control from that list and gives each a "prefix_index" name, which GetIndex parses
 * back so shared click handlers can find their entry. Each change to a box writes the whole list
 * back to the wizard as bounds XML through SetWMSServerProperties. Editing runs in the background:
 * the Edit link starts drawing on the wizard's shared bounds viewer, and the 300 ms timerBounds
 * polls the drawn rectangle until it changes or digitizing stops. NavigateToCurrent must run for
 * this page to host the wizard's navigation and viewer controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.Gis.UI.CoordinateSystem.Controls;

namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    public partial class PublishServiceWMSCRS : UserControl, IPublishServiceWMSContent
    {
        #region Fields
        /// <summary>
        /// Pixel layout for the runtime-built entry panels. Entry i sits SRS_NEXT_LINE_MARGGIN
        /// (150) below entry i-1, so entry 2 has Top 13 + 2*150 = 313. A 131 px panel starting at
        /// 13 ends at 144, which leaves room for the separator at 151.
        /// </summary>
        private Point SRS_FIRST_EPSG_LOCATION = new Point(13, 13);
        private System.Drawing.Size SRS_PANEL_SIZE = new System.Drawing.Size(276, 131);
        /// <summary>
        /// Used as the vertical step for both the entry panels and the separator lines, so the two
        /// stay aligned.
        /// </summary>
        private int SRS_NEXT_LINE_MARGGIN = 150;
        private Point SRS_CHECKBOX_LOCATION = new Point(5, 10);
        private Point SRS_LABEL_EPSG_LOCATION = new Point(22, 11);
        private Point SRS_LABEL_BOUNDS_LOCATION = new Point(11, 33);
        private Point SRS_LABEL_EXTENTS_LOCATION = new Point(93, 32);
        private System.Drawing.Size SRS_LABEL_EXTENTS_SIZE = new System.Drawing.Size(99, 16);
        private Point SRS_LABEL_EDIT_LOCATION = new Point(195, 32);
        private System.Drawing.Size SRS_LABEL_EDIT_SIZE = new System.Drawing.Size(66, 16);
        private Point SRS_TEXTBOX_LOCATION = new Point(14, 51);
        private System.Drawing.Size SRS_TEXTBOX_SIZE = new System.Drawing.Size(247, 55);
        private Point SRS_LABEL_VIEW_LOCATION = new Point(195, 109);
        private System.Drawing.Size SRS_LABEL_VIEW_SIZE = new System.Drawing.Size(66, 20);
        private Point SRS_FIRST_LINE_LOCATION = new Point(13, 151);
        private System.Drawing.Size SRS_LINE_SIZE = new System.Drawing.Size(276, 2);

        /// <summary>
        /// Owner page that supplies the shared viewer and navigation controls, the service
        /// properties and the coordinate transformations used throughout.
        /// </summary>
        private PublishServiceWMSDialog wizard;

        /// <summary>
        /// List positions match the numeric suffixes of the control names, so controls are rebuilt
        /// whenever entries are added or removed.
        /// </summary>
        private List<SRS> srsList;
        /// <summary>
        /// Highlighted entry; -1 when the list is empty, in which case BuildSRSControls highlights
        /// nothing.
        /// </summary>
        private int activeIndex;
        /// <summary>
        /// Entry being draw-edited; fixed when Edit is clicked and reset to -1 when the timer
        /// stops, even if activeIndex changes in between.
        /// </summary>
        private int editingIndex;
        /// <summary>
        /// Last bounds read from the viewer by the timer. They are set to zero when an edit starts,
        /// so any nonzero drawn box counts as a change.
        /// </summary>
        private double minX;
        private double minY;
        private double maxX;
        private double maxY;
        #endregion

        #region Constructor
        public PublishServiceWMSCRS(PublishServiceWMSDialog owner)
        {
            // Entries are not built here; they are created on Load, once the wizard's properties
            // are available.
            InitializeComponent();
            this.wizard = owner;
            // Set after InitializeComponent so that this width takes precedence over any size
            // applied from resources there.
            this.linkLabelAddCRS.Width = 130;
        }
        #endregion

        #region Controls Events
        private void PublishServiceSRSDialog_Load(object sender, EventArgs e)
        {
            // Only element 0 is used, so this requires the wizard to hold at least one service
            // entry.
            ServiceProperties[] arrServiceProperties = new ServiceProperties[wizard.WMSServiceProperties.Values.Count];
            wizard.WMSServiceProperties.Values.CopyTo(arrServiceProperties, 0);

            srsList = ServiceProperties.GetBoundsList(arrServiceProperties[0].Bounds);
            if (srsList.Count > 0)
            {
                this.activeIndex = 0;
            }
            else
            {
                this.activeIndex = -1;
            }
            
            BuildSRSControls();
        }
        private void BuildSRSControls()
        {
            // Scrolling back to the origin first makes the Top values computed below relative to
            // the top of the content, not to the current scroll offset.
            panelSRS.AutoScrollOffset = new Point(0, 0);
            panelSRS.AutoScrollPosition = new Point(0, 0);
            panelSRS.SuspendLayout();
            panelSRS.Controls.Clear();
            for (int i = 0; i < srsList.Count; i++)
            {
                SRS srs = srsList[i];

                Panel panelEPSG = new Panel();
                panelEPSG.Name = "panelEPSG_" + i.ToString();
                panelEPSG.Left = SRS_FIRST_EPSG_LOCATION.X;
                panelEPSG.Top = SRS_FIRST_EPSG_LOCATION.Y + (i * SRS_NEXT_LINE_MARGGIN);
                panelEPSG.BorderStyle = BorderStyle.FixedSingle;
                panelEPSG.Size = SRS_PANEL_SIZE;
                panelSRS.Controls.Add(panelEPSG);

                // Entry 0 gets no checkbox, so it can never be selected for removal; the remove
                // handler relies on this by starting at index 1.
                if (i != 0)
                {
                    CheckBox checkBoxEPSG = new CheckBox();
                    checkBoxEPSG.Name = "checkBoxEPSG_" + i.ToString();
                    checkBoxEPSG.AutoSize = true;
                    checkBoxEPSG.Text = string.Empty;
                    checkBoxEPSG.Location = SRS_CHECKBOX_LOCATION;
                    panelEPSG.Controls.Add(checkBoxEPSG);
                }
                Label labelEPSG = new Label();
                labelEPSG.Name = "labelEPSG_" + i.ToString();
                labelEPSG.AutoSize = true;
                labelEPSG.Text = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.EPSG") + srs.EPSGCode;
                labelEPSG.Location = SRS_LABEL_EPSG_LOCATION;
                labelEPSG.Font = new Font(this.Font, FontStyle.Bold);
                panelEPSG.Controls.Add(labelEPSG);

                Label labelBounds = new Label();
                labelBounds.Name = "labelBounds_" + i.ToString();
                labelBounds.Text = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.Bounds");
                labelBounds.AutoSize = true;
                labelBounds.Location = SRS_LABEL_BOUNDS_LOCATION;
                panelEPSG.Controls.Add(labelBounds);

                LinkLabel labelExtents = new LinkLabel();
                labelExtents.Name = "labelExtents_" + i.ToString();
                labelExtents.AutoSize = false;
                labelExtents.Text = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.CurrentExtents");
                labelExtents.Location = SRS_LABEL_EXTENTS_LOCATION;
                labelExtents.Size = SRS_LABEL_EXTENTS_SIZE;
                labelExtents.ImageList = this.imageListIcons;
                labelExtents.ImageKey = "ExtentsCRS.ico";
                labelExtents.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                labelExtents.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // All entries share these handlers; each handler gets its index back from the
                // sender's Name.
                labelExtents.LinkClicked += new LinkLabelLinkClickedEventHandler(labelExtents_LinkClicked);
                panelEPSG.Controls.Add(labelExtents);

                LinkLabel labelEdit = new LinkLabel();
                labelEdit.Name = "labelEdit_" + i.ToString();
                labelEdit.AutoSize = false;
                labelEdit.Text = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.Edit");
                labelEdit.Location = SRS_LABEL_EDIT_LOCATION;
                labelEdit.Size = SRS_LABEL_EDIT_SIZE;
                labelEdit.ImageList = this.imageListIcons;
                labelEdit.ImageKey = "EditCRS.ico";
                labelEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                labelEdit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                labelEdit.LinkClicked += new LinkLabelLinkClickedEventHandler(labelEdit_LinkClicked);
                panelEPSG.Controls.Add(labelEdit);

                TextBox textboxBounds = new TextBox();
                textboxBounds.Name = "textboxBounds_" + i.ToString();
                textboxBounds.Multiline = true;
                textboxBounds.Location = SRS_TEXTBOX_LOCATION;
                textboxBounds.Size = SRS_TEXTBOX_SIZE;
                textboxBounds.ReadOnly = true;
                // The single-entry form with flag true is shown here, while the list sent to the
                // wizard uses flag false.
                textboxBounds.Text = ServiceProperties.GetBoundsXML(srs, true);
                panelEPSG.Controls.Add(textboxBounds);

                LinkLabel labelView = new LinkLabel();
                labelView.Name = "labelView_" + i.ToString();
                labelView.AutoSize = false;
                labelView.Text = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.View");
                labelView.Location = SRS_LABEL_VIEW_LOCATION;
                labelView.Size = SRS_LABEL_VIEW_SIZE;
                labelView.ImageList = this.imageListIcons;
                labelView.ImageKey = "ViewCRS.ico";
                labelView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                labelView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                labelView.LinkClicked += new LinkLabelLinkClickedEventHandler(labelView_LinkClicked);
                panelEPSG.Controls.Add(labelView);

                // Separators go only between entries, so a list of n entries gets n-1 lines.
                if (i != srsList.Count - 1)
                {
                    Panel panelLine = new Panel();
                    panelLine.Name = "panelLine_" + i.ToString();
                    panelLine.Left = SRS_FIRST_LINE_LOCATION.X;
                    panelLine.Top = SRS_FIRST_LINE_LOCATION.Y + (i * SRS_NEXT_LINE_MARGGIN);
                    panelLine.Size = SRS_LINE_SIZE;
                    panelLine.BackColor = Color.LightGray;
                    panelSRS.Controls.Add(panelLine);
                }
            }
            panelSRS.ResumeLayout();
            if (activeIndex >= 0)
            {
                MakeSRSControlActive(activeIndex);
            }
        }
        /// <summary>
        /// Highlights the clicked entry and draws its stored box on the map after converting it
        /// from the entry's EPSG coordinates.
        /// </summary>
        private void labelView_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel labelView = sender as LinkLabel;
            this.activeIndex = GetIndex(labelView.Name);
            MakeSRSControlActive(activeIndex);
            MdfBox2D epsgRect = new MdfBox2D(srsList[activeIndex].minx, srsList[activeIndex].miny, srsList[activeIndex].maxx, srsList[activeIndex].maxy);
            DrawRectOnMap(epsgRect, srsList[activeIndex].EPSGCode);
        }
        /// <summary>
        /// Starts a draw-edit of the clicked entry. It clears any drawn rectangle, starts polling,
        /// begins digitizing on the viewer and makes the wizard's cancel button stop responding
        /// until the timer ends the edit.
        /// </summary>
        private void labelEdit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // edit
            wizard.SelectBoundsViewerCtrl.ClearRect();
            LinkLabel labelEdit = sender as LinkLabel;
            this.activeIndex = GetIndex(labelEdit.Name);
            MakeSRSControlActive(activeIndex);
            this.editingIndex = this.activeIndex;
            this.timerBounds.Enabled = true;
            this.minX = 0;
            this.minY = 0;
            this.maxX = 0;
            this.maxY = 0;

            wizard.SelectBoundsViewerCtrl.DrawBounds();
            wizard.SetCancelButtonRespond(false);
        }
        /// <summary>
        /// Parses the text after the first underscore, for example "labelEdit_3" gives 3 and
        /// "panelEPSG_12" gives 12. Every name passed in must therefore have the form
        /// prefix_number, or int.Parse throws.
        /// </summary>
        private int GetIndex(string controlName)
        {
            int index = int.Parse(controlName.Substring(controlName.IndexOf("_") + 1));
            return index;
        }
        /// <summary>
        /// On a tick where the viewer's bounds differ from the last ones seen, the new box is
        /// stored and converted into the edited entry's EPSG. Editing then ends whether or not the
        /// conversion produced a box. With no change, editing also ends once the viewer stops
        /// digitizing; otherwise polling continues.
        /// </summary>
        private void timerBounds_Tick(object sender, EventArgs e)
        {
            if (this.minX != wizard.SelectBoundsViewerCtrl.GetBounds().MinX
                || this.minY != wizard.SelectBoundsViewerCtrl.GetBounds().MinY
                || this.maxX != wizard.SelectBoundsViewerCtrl.GetBounds().MaxX
                || this.maxY != wizard.SelectBoundsViewerCtrl.GetBounds().MaxY)
            {
                this.minX = wizard.SelectBoundsViewerCtrl.GetBounds().MinX;
                this.minY = wizard.SelectBoundsViewerCtrl.GetBounds().MinY;
                this.maxX = wizard.SelectBoundsViewerCtrl.GetBounds().MaxX;
                this.maxY = wizard.SelectBoundsViewerCtrl.GetBounds().MaxY;

                //update
                MdfBox2D mdfBound = new MdfBox2D(this.minX, this.minY, this.maxX, this.maxY);
                SRS srs = srsList[this.editingIndex];
                // A result with all four values zero is treated as a failed conversion, and the
                // entry, textbox and wizard list stay unchanged.
                MdfBox2D rect = wizard.GetTransferedEPSGExtent(mdfBound, srs.EPSGCode, false);
                if (rect.MinX != 0 || rect.MinY != 0 || rect.MaxX != 0 || rect.MaxY != 0)
                {
                    srs.minx = rect.MinX;
                    srs.miny = rect.MinY;
                    srs.maxx = rect.MaxX;
                    srs.maxy = rect.MaxY;
                    // Writes the modified entry back into its list slot so the list passed to the
                    // wizard carries the new box.
                    srsList[this.editingIndex] = srs;
                    // Controls are found by the names set in BuildSRSControls, so those names and
                    // this lookup must change together.
                    Panel panelEPSG = panelSRS.Controls["panelEPSG_" + this.editingIndex.ToString()] as Panel;
                    TextBox textbox = panelEPSG.Controls["textboxBounds_" + this.editingIndex.ToString()] as TextBox;
                    textbox.Text = ServiceProperties.GetBoundsXML(srs, true);
                    //update the list to page wizard
                    wizard.SetWMSServerProperties(ServiceProperties.GetBoundsXML(srsList, false));
                    // Draws the box in map coordinates as drawn, not the converted one.
                    wizard.SelectBoundsViewerCtrl.DrawRect(mdfBound);
                }

                // Only one change is taken per edit: the first differing tick ends digitizing and
                // gives the cancel button back.
                timerBounds.Enabled = false;
                wizard.SelectBoundsViewerCtrl.EndDrawBounds();
                this.editingIndex = -1;
                wizard.SetCancelButtonRespond(true);
            }
            else if (!wizard.SelectBoundsViewerCtrl.IsDigitizing())
            {
                timerBounds.Enabled = false;
                wizard.SelectBoundsViewerCtrl.EndDrawBounds();
                this.editingIndex = -1;
                wizard.SetCancelButtonRespond(true);
            }
        }

        /// <summary>
        /// Replaces the clicked entry's box with the viewer's current extents, converted into that
        /// entry's EPSG, and outlines those extents on the map.
        /// </summary>
        private void labelExtents_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel labelView = sender as LinkLabel;
            this.activeIndex = GetIndex(labelView.Name);
            MakeSRSControlActive(activeIndex);
            MdfBox2D rect = wizard.SelectBoundsViewerCtrl.GetExtents();
            SRS srs = srsList[activeIndex];
            MdfBox2D mainRect = wizard.GetTransferedEPSGExtent(rect, srs.EPSGCode, false);
            if (mainRect.MinX != 0 || mainRect.MinY != 0 || mainRect.MaxX != 0 || mainRect.MaxY != 0)
            {
                srs.minx = mainRect.MinX;
                srs.miny = mainRect.MinY;
                srs.maxx = mainRect.MaxX;
                srs.maxy = mainRect.MaxY;
                srsList[activeIndex] = srs;
                Panel panelEPSG = panelSRS.Controls["panelEPSG_" + this.activeIndex.ToString()] as Panel;
                TextBox textbox = panelEPSG.Controls["textboxBounds_" + this.activeIndex.ToString()] as TextBox;
                textbox.Text = ServiceProperties.GetBoundsXML(srs, true);
                // Draws the unconverted viewer extents, because the viewer works in map
                // coordinates.
                wizard.SelectBoundsViewerCtrl.DrawRect(rect);
                //update the list to page wizard
                wizard.SetWMSServerProperties(ServiceProperties.GetBoundsXML(srsList, false));
            }
        }
        /// <summary>
        /// Colours the entry panel whose suffix equals index light blue (RGB 225, 237, 255) and
        /// resets every other entry panel. Separator panels also carry numeric suffixes, so they
        /// are skipped by name to keep a separator from being coloured along with the entry of the
        /// same number.
        /// </summary>
        private void MakeSRSControlActive(int index)
        {
            foreach (Control ctrl in panelSRS.Controls)
            {
                if (ctrl is Panel && !ctrl.Name.Contains("panelLine_"))
                {
                    Panel ctrlPanel = ctrl as Panel;
                    int tmpIndex = this.GetIndex(ctrlPanel.Name);
                    if (tmpIndex == index)
                    {
                        ctrlPanel.BackColor = Color.FromArgb(255, 225, 237, 255);
                    }
                    else
                    {
                        ctrlPanel.BackColor = SystemColors.Control;
                    }
                }
            }
        }
        /// <summary>
        /// Converts an EPSG box into map coordinates and draws it only when the conversion gives a
        /// box that is not all zero.
        /// </summary>
        private void DrawRectOnMap(MdfBox2D epsgRect, string epsgCode)
        {
            MdfBox2D mainRect = wizard.GetTransferredMapExtent(epsgRect, epsgCode);
            if (mainRect.MinX != 0 || mainRect.MinY != 0 || mainRect.MaxX != 0 || mainRect.MaxY != 0)
            {
                wizard.SelectBoundsViewerCtrl.DrawRect(mainRect);
            }
        }
        /// <summary>
        /// Lets the user pick a coordinate system from the library dialog with all definition types
        /// and no code filter. Help requests from that dialog are routed to the wizard's help
        /// provider by setting a keyword and sending F1.
        /// </summary>
        private void linkLabelAddCRS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Autodesk.Gis.UI.CoordinateSystem.Controls.MapCallbackHelper.Instance.HelpCallback = ((string helpId) =>
                {
                    wizard.HelpProvider.SetHelpKeyword(this, helpId);
                    System.Windows.Forms.SendKeys.Send("{F1}");
                });
            var library = new Autodesk.Gis.UI.CoordinateSystem.Controls.CoordinateSystemLibrary(
                Autodesk.Gis.UI.CoordinateSystem.ViewModel.CoordinateSystemLibraryUsageType.Full);
            library.AllowChangeScope = false;
            library.InitialScope = Autodesk.Gis.UI.CoordinateSystem.ViewModel.DefinitionType.All;
            library.InitialCodeTypeFilter = Autodesk.Gis.UI.CoordinateSystem.ViewModel.CodeType.None;
            library.CodeTypeFilterEnabled = false;

            var form = Autodesk.Gis.UI.CoordinateSystem.Controls.CoordinateSystemLibrary.CreateDefaultWinForm(library);
            form.Text = LocalizedStrings.GetString("PublishSRSService.SRSTitle");
            form.Icon = Autodesk.MisaLor.Studio.UI.Properties.Resources.App;
            if (form.ShowDialog() == DialogResult.OK)
            {
                var selectedDefinition = form.SelectedDefinition;
                // Turned into a string because SRS.EPSGCode is compared and stored as a string.
                var srsCode = selectedDefinition.EpsgCode.ToString();

                // check EPSG exist or not
                foreach (SRS srs in srsList)
                {
                    // Duplicates are rejected with an error message and the list is left
                    // unchanged.
                    if (srs.EPSGCode == srsCode)
                    {
                        MessageBox.Show(string.Format(LocalizedStrings.GetString("PublishServiceCRSExistMsg"), srsCode), 
                            LocalizedStrings.GetString("PublishServiceCRSExistTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // The new entry's box comes from the map's original extents converted into the
                // chosen EPSG. If the conversion gives all zeros, nothing is added and no message
                // is shown.
                MdfBox2D mapOriRect = wizard.SelectBoundsViewerCtrl.MapOriginalExtents;
                MdfBox2D epsgRect = wizard.GetTransferedEPSGExtent(mapOriRect, srsCode, false);
                if (epsgRect.MinX != 0 || epsgRect.MinY != 0 || epsgRect.MaxX != 0 || epsgRect.MaxY != 0)
                {
                    SRS srs = new SRS();
                    srs.EPSGCode = srsCode;
                    srs.minx = epsgRect.MinX;
                    srs.miny = epsgRect.MinY;
                    srs.maxx = epsgRect.MaxX;
                    srs.maxy = epsgRect.MaxY;
                    srsList.Add(srs);
                    // The new entry becomes active, so the rebuild highlights it.
                    this.activeIndex = srsList.Count - 1;
                    BuildSRSControls();

                    wizard.SelectBoundsViewerCtrl.ClearRect();
                    //update the list to page wizard
                    wizard.SetWMSServerProperties(ServiceProperties.GetBoundsXML(srsList, false));
                }
            }
        }

        /// <summary>
        /// Removes the checked entries after the user confirms, or warns when none are checked.
        /// </summary>
        private void linkLabelRemoveCRS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            List<SRS> srsListRemoved = new List<SRS>();
            // Starts at 1 because entry 0 has no checkbox, and a lookup at 0 would return null.
            for (int i = 1; i < srsList.Count; i++)
            {
                Panel panelEPSG = panelSRS.Controls["panelEPSG_" + i.ToString()] as Panel;
                CheckBox checkBox = panelEPSG.Controls["checkBoxEPSG_" + i.ToString()] as CheckBox;
                if (checkBox.Checked)
                {
                    srsListRemoved.Add(srsList[i]);
                }
            }

            string epsgCodes = string.Empty;
            foreach (SRS srs in srsListRemoved)
            {
                if (string.IsNullOrEmpty(epsgCodes))
                {
                    // Builds a comma-separated list for the prompt, such as "3857, 4269".
                    epsgCodes += srs.EPSGCode;
                }
                else
                {
                    epsgCodes += ", " + srs.EPSGCode;
                }
            }
            if (!string.IsNullOrEmpty(epsgCodes))
            {
                if (MessageBox.Show(string.Format(LocalizedStrings.GetString("PublishServiceRemoveCRSMsg"), epsgCodes),
                    LocalizedStrings.GetString("PublishServiceRemoveCRSTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)
                    == DialogResult.Yes)
                {
                    for (int i = 0; i < srsListRemoved.Count; i++)
                    {
                        srsList.Remove(srsListRemoved[i]);
                    }
                    // The first remaining entry becomes active, or none if the list is now empty.
                    if (srsList.Count > 0)
                    {
                        this.activeIndex = 0;
                    }
                    else
                    {
                        this.activeIndex = -1;
                    }
                    BuildSRSControls();

                    wizard.SelectBoundsViewerCtrl.ClearRect();
                    //update the list to page wizard
                    wizard.SetWMSServerProperties(ServiceProperties.GetBoundsXML(srsList, false));

                    // Any edit in progress is cancelled because removal shifts indexes, which
                    // would leave editingIndex pointing at a different entry or past the end.
                    timerBounds.Enabled = false;
                    wizard.SelectBoundsViewerCtrl.EndDrawBounds();
                    this.editingIndex = -1;
                }
            }
            else
            {
                MessageBox.Show(LocalizedStrings.GetString("PublishServiceWMSNoRemoveMsg"), 
                    LocalizedStrings.GetString("PublishServiceWMSNoRemoveTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }
        #endregion

        #region IPublishServiceWMSContent implementation
        /// <summary>
        /// Places the wizard's shared navigation and viewer controls into this page's panels and
        /// marks this as step 1 of the navigation. Adding, removing and editing entries are enabled
        /// only for a layer publish.
        /// </summary>
        public void NavigateToCurrent()
        {
            this.panelNavigation.Controls.Add(wizard.WizardNavigationCtrl);
            wizard.WizardNavigationCtrl.CurrentIndex = 1;
            this.panelPreview.Controls.Add(wizard.SelectBoundsViewerCtrl);

            this.linkLabelAddCRS.Enabled = wizard.IsLayerPublish;
            this.linkLabelRemoveCRS.Enabled = wizard.IsLayerPublish;
            this.panelSRS.Enabled = wizard.IsLayerPublish;
        }
        #endregion
    }
}
