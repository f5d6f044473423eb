/*
 * Shows the visible, concrete feature classes of a feature source in a list grouped by schema,
 * with a second column naming each class's coordinate system, and lets the user override or drop
 * that coordinate system per spatial context. The constructor builds the list and leaves it
 * disabled; SetContext must then supply the editor and feature source before Refresh, Edit or
 * Remove are used. RefreshListSchema reads schemas and spatial contexts from the feature source
 * info and stores each row's SpatialContextInfo in the Tag of its second subitem, which every
 * later lookup reads back. Edits and removals become undoable commands that change the feature
 * source's supplemental spatial context list and are sent to the CommandHandler found for this
 * control. The FeatureSourceChanged event that follows rewrites the matching cells, or clears the
 * list for any other change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.SpatialContextUI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.CoordSys;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Schema;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public partial class WfsCoordSysControl : UserControl
    {
        /// <summary>
        /// Column and row under the last mouse-up; -1 means nothing was hit. Only OnMouseUp writes
        /// them.
        /// </summary>
        private int columnHit = -1;
        /// <summary>
        /// Index of the coordinate system column; it must match the second header from
        /// GetSchemaListViewColumns and the subitem whose Tag holds the SpatialContextInfo.
        /// </summary>
        private const int coordSystemColIndex = 1;
        /// <summary>
        /// Stored by SetContext and not read elsewhere in this class.
        /// </summary>
        private string helpContextID;
        /// <summary>
        /// The editor whose IgnoreModelEvents flag silences OnFeatureSourceChanged.
        /// </summary>
        private CustomEditorBase customEditorBase;
        private FeatureSource featureSource;
        /// <summary>
        /// Set from the editor's ResourceInfo by SetContext, and replaced by the session info on
        /// each refresh; GetSpatialContextInfoFromProperty reads whichever is current.
        /// </summary>
        private FeatureSourceInfo featureSourceInfo;
        private FeatureSourceEditor featureSourceEditor;
        private int rowHit = -1;
        /// <summary>
        /// One selector dialog is reused for every edit; its CoordinateSystem is set just before
        /// each ShowDialog and read back after OK.
        /// </summary>
        private CoordinateSystemSelector coordinateSystemSelectorDialog;

        public WfsCoordSysControl()
        {
            // Must run first: CreateAndAddListViewSchema adds the list to groupBoxForWfsListView
            // and uses imageListSchema, both made here.
            InitializeComponent();
            // The list view is built in code, not in InitializeComponent, so it exists before the
            // handlers below are attached to it.
            this.CreateAndAddListViewSchema();
            this.coordinateSystemSelectorDialog = new CoordinateSystemSelector();
            this.Load += this.OnLoad;
            this.listViewSchema.MouseUp += this.OnMouseUp;
            this.listViewSchema.MouseDoubleClick += OnMouseDoubleClick;
            this.listViewSchema.SelectedIndexChanged += OnSelectedIndexChanged;
            this.listViewSchema.GotFocus += this.OnGotFocus;
            this.listViewSchema.LostFocus += this.OnLostFocus;
            // Starts with an empty, disabled list and disabled Edit and Remove until the user
            // refreshes.
            DisableCoordSysControl();
        }

        /// <summary>
        /// Set the context of the control.
        /// </summary>
        /// <param name="ceb">The custom editor</param>
        /// <param name="helpContextID">The help context ID</param>
        public void SetContext(CustomEditorBase ceb, string helpContextID)
        {
            // Later handlers dereference these fields without checks, so this must run before any
            // refresh, edit or remove.
            this.customEditorBase = ceb;
            this.featureSource = ceb.FeatureSource;
            featureSourceEditor = ceb.FeatureSourceEditor;
            // The as cast leaves null when ResourceInfo is not a FeatureSourceInfo;
            // OverrideCoordinateSystem and RefreshListSchema try again later.
            featureSourceInfo = featureSourceEditor.ResourceInfo as FeatureSourceInfo;
            // Subscribing here is what makes the commands' changes to the supplemental list show
            // up in the table.
            featureSource.FeatureSourceChanged += this.OnFeatureSourceChanged;
            this.helpContextID = helpContextID;
        }

        #region UI Event Hanlders

        /// <summary>
        /// Form onloading event
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event</param>
        protected void OnLoad(object sender, EventArgs e)
        {

            // Columns are added on Load rather than in the constructor; each Load adds both
            // headers again.
            if (this.listViewSchema != null)
            {
                // The second header becomes column 1, the one coordSystemColIndex points at.
                this.listViewSchema.Columns.AddRange(this.GetSchemaListViewColumns());
            }
        }

        /// <summary>
        /// Fdo incoming event
        /// </summary>
        /// <param name="source">The source of the event</param>
        /// <param name="arg">The event</param>
        private void OnFeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // While the editor is applying its own changes, model events are ignored and the table
            // is left as it is.
            if (customEditorBase.IgnoreModelEvents)
            {
                return;
            }

            // The as cast gives null for other payloads; the three change types below dereference
            // it, so they rely on Data being a SpatialContext.
            SpatialContext spatialContext = arg.Data as SpatialContext;
            switch (arg.ChangeType)
            {

                case FeatureSourceEventArgs.ChangeTypeEnum.ClassAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextUpdated:
                    // Only the text of matching rows changes; the list is not rebuilt.
                    UpdateCooordSysTable(spatialContext.Name, spatialContext.CoordinateSystem);
                    break;
                // Any other change type empties and disables the list; the user must press Refresh
                // to see it again.
                default: // A schema property in the listview has been changed so reset the control
                    DisableCoordSysControl();
                    break;
            }
        }
        /// <summary>
        /// Event handler for the mouse up event
        /// </summary>
        /// <param name="sender">The sender event</param>
        /// <param name="e">The mouse event</param>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Cleared first so a click that misses every row leaves both hit values at -1.
            columnHit = rowHit = -1;
            ListViewItem ht = this.listViewSchema.GetItemAt(e.X, e.Y);
            if (ht != null)
            {
                ht = this.listViewSchema.GetItemAt(25, e.Y);
            }

            // A click on no row disables Edit and Remove and stops.
            if (ht == null)
            {
                toolStripButtonEdit.Enabled = false;
                toolStripButtonRemove.Enabled = false;
                return;
            }

            int columnIndex = -1;
            Rectangle rec = Rectangle.Empty;
            // Walks the subitems to find the one whose bounds hold the click; columnIndex stays -1
            // when the point lies in none, such as right of the last column.
            for (int i = 0; i < ht.SubItems.Count; i++)
            {
                rec = listViewSchema.GetSubItemBounds(ht, i);
                if (rec.Contains(e.X, e.Y))
                {
                    columnIndex = i;
                    break;
                }
            }
            columnHit = columnIndex;
            // A hit item always has an index of 0 or more, so the check below enables both buttons
            // for every hit row.
            rowHit = ht.Index;
           
                // Make sure the row/column selected is valid
                if ((rowHit != -1))
                {
                    toolStripButtonEdit.Enabled = true;
                    toolStripButtonRemove.Enabled = true;

                }
        }

        /// <summary>
        /// Event handler for the mouse double click event
        /// </summary>
        /// <param name="sender">The sender event</param>
        /// <param name="e">The mouse event</param>
        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Looks first at the exact click point.
            ListViewItem ht = this.listViewSchema.GetItemAt(e.X, e.Y);
            if (ht == null)
            {
                // When the exact point misses, tries again on the same y at a fixed x of 25.
                ht = this.listViewSchema.GetItemAt(25, e.Y);
            }

            if (ht == null)
            {
                return;
            }
            
            // Same subitem search as in OnMouseUp; -1 means the click fell outside every column.
            int columnIndex = -1;
            Rectangle rec = Rectangle.Empty;
            for (int i = 0; i < ht.SubItems.Count; i++)
            {
                rec = listViewSchema.GetSubItemBounds(ht, i);
                if (rec.Contains(e.X, e.Y))
                {
                    columnIndex = i;
                    break;
                }
            }
            // Only a left double-click on the coordinate system column opens the override dialog;
            // a double-click on the name column does nothing.
            if (MouseButtons.Left == e.Button)
            {
                if (coordSystemColIndex == columnIndex)
                {
                    OverrideCoordinateSystem();
                }
            }
        }

        /// <summary>
        /// Event handler for the selection changed event
        /// </summary>
        /// <param name="sender">The sender event</param>
        /// <param name="e">The event</param>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Edit and Remove follow the selection count each time it changes.
            UpdateStatus();
        }

        /// <summary>
        /// Event handler for the got focus event
        /// </summary>
        /// <param name="sender">The sender event</param>
        /// <param name="e">The event</param>
        private void OnGotFocus(object sender, EventArgs e)
        {
            // Focus re-enables the buttons by the same rule as a selection change.
            UpdateStatus();
        }

        /// <summary>
        /// Event handler for the lost focus event
        /// </summary>
        /// <param name="sender">The sender event</param>
        /// <param name="e">The event</param>
        private void OnLostFocus(object sender, EventArgs e)
        {
            // Both buttons go off whenever the list loses focus.
            toolStripButtonEdit.Enabled = false;
            toolStripButtonRemove.Enabled = false;
        }

        #endregion

        #region Toolbar Events

        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            // The handler is found from this control, so the commands join the undo history of
            // whatever editor hosts it.
            CommandHandler ch = CommandHandler.FindCommandHandler(this);

            // All removals for the selection are gathered into one composite so that a single undo
            // restores them all.
            CompositeCommand composite = new CompositeCommand(LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemRemove"));

            // The supplemental list is read once and used for every selected row.
            List<SpatialContext> supplemental = featureSource.GetSupplementalSpatialContextInfos();
            foreach (ListViewItem item in listViewSchema.SelectedItems)
            {
                foreach (SpatialContext sc in supplemental)
                {
                    // Each selected row is matched by spatial context name; rows whose Tag is null
                    // are skipped.
                    SpatialContextInfo info = GetSpatialContextInfo(item);
                    // Only a supplemental entry with a non-empty coordinate system counts; the
                    // first match per row is taken.
                    if (info != null && sc.Name == info.Name && sc.CoordinateSystem != string.Empty)
                    {
                        composite.AddCommand(new RemoveSupplementalSpatialContextCommand(
                            featureSource, sc,
                            LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemRemove")));
                        break;
                    }
                }
            }

            // An empty composite is not submitted, so a Remove with no overrides adds nothing to
            // the history.
            if (!composite.Empty)
            {
                ch.AddCommand(composite);
            }
        }

        /// <summary>
        /// Event handler for the refresh button
        /// </summary>
        /// <param name="sender">The event object</param>
        /// <param name="e">Event args</param>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            // Focus moves to this control before the list is rebuilt.
            Focus();
            RefreshListSchema();
        }

        /// <summary>
        /// Event handler for the edit button
        /// </summary>
        /// <param name="sender">The event object</param>
        /// <param name="e">Event args</param>
        private void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            // Edit works on the selected row, or on the first row when nothing is selected.
            OverrideCoordinateSystem();
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Set the default coordinate system for the selected spatialContextInfo
        /// </summary>
        private void OverrideCoordinateSystem()
        {
            // With nothing selected, the first row is selected and becomes the one to edit.
            if (listViewSchema.SelectedItems.Count == 0)
            {
                listViewSchema.Items[0].Selected = true;
            }

            // With several rows selected, only the first selected one is edited.
            SpatialContextInfo sci = GetSpatialContextInfo(listViewSchema.SelectedItems[0]);
            if (sci == null)
            {
                // A class with no spatial context association has a null Tag, so there is nothing
                // to override.
                return;
            }

            string scName = sci.Name;
            // Looks for an existing override of this spatial context; oldValue stays empty when
            // none exists.
            List<SpatialContext> supplimental = featureSource.GetSupplementalSpatialContextInfos();
            string oldValue = "";
            foreach (SpatialContext sc in supplimental)
            {
                if (sc.Name == scName)
                {
                    oldValue = sc.CoordinateSystem;
                    break;
                }
            }

            // Without an override, the provider's own WKT for the context is used as the starting
            // value.
            if (oldValue == string.Empty)
            {
                if (featureSourceInfo == null)
                {
                    // Retries the cast that SetContext may have left null.
                    featureSourceInfo = featureSourceEditor.ResourceInfo as FeatureSourceInfo;
                }
                if (featureSourceInfo != null)
                {
                    MemoryStream memStream = new MemoryStream();
                    try
                    {
                        // The spatial contexts arrive as XML written into the stream and are read
                        // back with XmlSerializer.
                        featureSourceInfo.GetSpatialContexts(memStream);  
                        XmlSerializer ser = new XmlSerializer(typeof(FdoSpatialContextList));
                        // DtdProcessing.Prohibit makes the reader reject any DTD in the returned
                        // XML.
                        FdoSpatialContextList cInfo = (FdoSpatialContextList)ser.Deserialize(new XmlTextReader(memStream) { DtdProcessing = DtdProcessing.Prohibit });
                        if (cInfo.SpatialContext != null)
                        {
                            foreach (FdoSpatialContextListSpatialContext spc in cInfo.SpatialContext)
                            {
                                if (spc.Name == scName)
                                {
                                    oldValue = spc.CoordinateSystemWkt;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Closed in finally so the stream is released even after a failed read.
                        memStream.Close();
                    }
                }
            }

            // With no current value, the dialog starts on a local, non-earth WKT system in meters;
            // otherwise it starts on the current override or provider WKT.
            coordinateSystemSelectorDialog.CoordinateSystem = string.IsNullOrEmpty(oldValue)? "LOCAL_CS[\"Non-Earth (Meter)\",LOCAL_DATUM[\"Local Datum\",0],UNIT[\"Meter\", 1],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]]": oldValue;
            // Cancelling changes nothing; OK submits one command carrying both the chosen and the
            // previous value.
            if (coordinateSystemSelectorDialog.ShowDialog() == DialogResult.OK)
            {


                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ChangeSupplementalSpatialContextCommand cmd =
                    new ChangeSupplementalSpatialContextCommand(featureSource,
                                scName,
                                coordinateSystemSelectorDialog.CoordinateSystem,
                                oldValue,
                                LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemChange"));
                // The command runs through the handler, and the FeatureSourceChanged it raises
                // updates the table.
                ch.AddCommand(cmd);
            }
        }

        /// <summary>
        /// Undoable change of one spatial context's supplemental coordinate system. The base class
        /// holds NewValue and OldValue; the context is found again by name on each Execute and
        /// Undo.
        /// </summary>
        private class ChangeSupplementalSpatialContextCommand : DataCommand
        {
            private string spatialContext;
            private FeatureSource featureSource;
            public ChangeSupplementalSpatialContextCommand(FeatureSource featureSource, 
                                                           string spatialContext,
                                           string newValue,
                                           string oldValue,
                                           string description) :
                base(newValue, oldValue, description)
            {
                this.spatialContext = spatialContext;
                this.featureSource = featureSource;
            }



            public override void Execute()
            {
                // The base Execute runs first, before the supplemental list is changed.
                base.Execute();

                // Removes the first entry with the same name, so the list holds at most one
                // override for this context afterwards.
                List<SpatialContext> supplimental = featureSource.GetSupplementalSpatialContextInfos();
                foreach (SpatialContext sc in supplimental)
                {
                    if (sc.Name == spatialContext)
                    {
                        featureSource.RemoveSupplementalSpatialContextInfo(sc);
                        break;
                    }
                }
                // A new entry with the chosen value takes its place.
                SpatialContext spatialContextInfo = new SpatialContext();
                spatialContextInfo.Name = spatialContext;
                spatialContextInfo.CoordinateSystem = this.NewValue as string;
                featureSource.AddSupplementalSpatialContextInfo(spatialContextInfo);
            
            }

            /// <summary>
            /// Undo rewrites the coordinate system of the entry with this name in place, putting
            /// OldValue back instead of removing the entry.
            /// </summary>
            public override void Undo()
            {
                base.Undo();
                List<SpatialContext> supplimental = featureSource.GetSupplementalSpatialContextInfos();
                foreach (SpatialContext sc in supplimental)
                {
                    if (sc.Name == spatialContext)
                    {
                        sc.CoordinateSystem = this.OldValue as string;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Undoable removal of one supplemental spatial context. It keeps the SpatialContext object
        /// itself so that Undo can add that same object back.
        /// </summary>
        private class  RemoveSupplementalSpatialContextCommand : Command.Command
        {
            private SpatialContext spatialContext;
            private FeatureSource featureSource;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="featureSource">The feature source</param>
            /// <param name="spatialContext">The spatial context</param>
            /// <param name="description">The command description</param>
            public RemoveSupplementalSpatialContextCommand(FeatureSource featureSource,
                                                           SpatialContext spatialContext,
                                      string description)
                : base(description)
            {
                this.spatialContext = spatialContext;
                this.featureSource = featureSource;
            }

            public override void Execute()
            {
                base.Execute();

                // Matches by name, not by reference, and removes only the first match.
                List<SpatialContext> supplimental = featureSource.GetSupplementalSpatialContextInfos();
                foreach (SpatialContext sc in supplimental)
	            {
                    if (sc.Name == spatialContext.Name)
		            {
                        featureSource.RemoveSupplementalSpatialContextInfo(sc);
                        break;
		            }
                }
            }

            public override void Undo()
            {
                base.Undo();
                // Re-adds the stored object as it was when the command was built.
                featureSource.AddSupplementalSpatialContextInfo(spatialContext);
            }
        }


        
        /// <summary>
        /// Rewrites the coordinate system text of every row whose spatial context has the given
        /// name; several classes can share one context and so all change together.
        /// </summary>
        private void UpdateCooordSysTable(string spatialContext, string coordSys)
        {
            foreach (ListViewItem lvi in this.listViewSchema.Items)
            {
                // Rows without a Tag are skipped.
                SpatialContextInfo sci = GetSpatialContextInfo(lvi);
                if (sci == null)
                {
                    continue;
                }

                if (sci.Name == spatialContext)
                {
                        // The Tag's SpatialContextInfo is left unchanged, so only the displayed
                        // text follows the event until the next refresh; an empty coordSys shows
                        // as Unknown.
                        lvi.SubItems[coordSystemColIndex].Text = GetCoordinateSystemDisplayName(coordSys, true);
                }
            }
            // Tooltips are not refreshed here; they keep the old text until RefreshListSchema
            // runs.
            UpdateStatus();
        }

        /// <summary>
        /// Retrieve the display name for a given coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">Coordinate system</param>
        /// <param name="returnUnknown">True if the function should return unknown when the coordinateSystem is null</param>
        /// <returns>The coordinate system display name</returns>
        private string GetCoordinateSystemDisplayName(string coordinateSystem, bool returnUnknown)
        {
            // Null and empty are treated alike; an empty input yields Unknown or an empty string,
            // depending on returnUnknown.
            string cd = string.Empty;
            string cs = string.IsNullOrEmpty(coordinateSystem) ? string.Empty : coordinateSystem;

            if (cs != string.Empty)
            {
                try
                {
                // Parses the string as a coordinate system; for one with code C and description D
                // the result is "C (D)".
                MapCoordinateSystem mcs = new MapCoordinateSystem(cs);
                    if (mcs != null)
                    {
                        cd = mcs.Code + " (" + mcs.Description + ")";
                    }
                }
                catch(Exception)
                {
                    // just use the string
                    cd = cs;
                }
            }
            else if (returnUnknown)
            {
                cd = LocalizedStrings.GetString("SpatialContextCoordSysControl.Unknown");
            }
            return cd;
        }

        /// <summary>
        /// Get the spatial context used by the geometry properties of a FDO class.
        /// </summary>
        /// <param name="classDef">The feature class definition</param>
        /// <returns>The spatial context identified by the geometry properties of the feature class. Null if there is no spatial context associate with the feature class.</returns>
        private SpatialContextInfo GetFdoClassSpatialContextInfo(ClassDefinition classDef)
        {
            // Own properties are copied first and base properties after, so an own geometry
            // property's association wins over an inherited one.
            PropertyDefinitionCollection props = classDef.Properties;
            ReadOnlyPropertyDefinitionCollection baseProps = classDef.GetBaseProperties();
            // A collection with no parent, filled only so both sets can be walked in one loop.
            PropertyDefinitionCollection allProps = new PropertyDefinitionCollection(null);

            // copy base and current to a new collection - neccessary because BaseProps is a ReadonlyCollection
            foreach (PropertyDefinition p in props)
            {
                allProps.Add(p);
            }

            foreach (PropertyDefinition p in baseProps)
            {
                allProps.Add(p);
            }

            // process all properties to find the first spatial context
            foreach (PropertyDefinition p in allProps)
            {
                // Returns on the first property that yields a spatial context; null when no
                // geometric property has one.
                SpatialContextInfo sci = GetSpatialContextInfoFromProperty(p);
                if (sci != null)
                {
                    return sci;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the spatial context used by the geometry properties of a FDO class.
        /// </summary>
        /// <param name="prop">The property defintion</param>
        /// <returns>The spatial context identified by the geometry properties of the feature class. Null if there is no spatial context associate with the feature class.</returns>
        private SpatialContextInfo GetSpatialContextInfoFromProperty(PropertyDefinition prop)
        {
            // Only geometric properties with a non-empty spatial context association produce a
            // result; every other property returns null.
            SpatialContextInfo sci = null;
            OSGeo.FDO.Schema.PropertyType propType = prop.PropertyType;

            if (propType == OSGeo.FDO.Schema.PropertyType.PropertyType_GeometricProperty)
            {
                GeometricPropertyDefinition geomProp = (GeometricPropertyDefinition)prop;
                string spatialContext = geomProp.SpatialContextAssociation;
                if (!string.IsNullOrEmpty(spatialContext))
                {

                    // Read for every geometry property, so the latest overrides are always used.
                    List<SpatialContext> supplemental = featureSource.GetSupplementalSpatialContextInfos();
                    bool bCheckSupplemental = (supplemental.Count > 0);

                    


                //search the context
                FdoSpatialContextListSpatialContext[] sc = null;
                    // The provider's spatial contexts are fetched and deserialized again on each
                    // call, once per class during a refresh.
                    MemoryStream stream = new MemoryStream();
                    featureSourceInfo.GetSpatialContexts(stream);

                    XmlSerializer ser = new XmlSerializer(typeof(FdoSpatialContextList));
                    FdoSpatialContextList info = (FdoSpatialContextList)ser.Deserialize(new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit });
                    stream.Close();
                    sc =  info.SpatialContext;
                    for (int i = 0; i < sc.Length; i++)
                    {

                        //search the supplemenals first in case they are there
                        if (bCheckSupplemental)
                        {
                            foreach(SpatialContext s in supplemental)
                            {
                                if (spatialContext.Equals(s.Name))
                                {
                                    // An override wins: for association SC1 with an override of
                                    // WKT W, the result has Name SC1, CoordinateSystem SC1,
                                    // CoordinateSystemWkt W and an empty description.
                                    sci = new SpatialContextInfo(s.Name, string.Empty);
                                    sci.CoordinateSystem = s.Name;
                                    sci.CoordinateSystemWkt = s.CoordinateSystem;
                                    return sci;
                                }
                            }
                        }
                        // Otherwise the provider context with the same name supplies name,
                        // description, coordinate system name and WKT.
                        if (spatialContext.Equals(sc[i].Name))
                        {
                            sci = new SpatialContextInfo(sc[i].Name, sc[i].Description);
                            sci.CoordinateSystem = sc[i].CoordinateSystemName;
                            sci.CoordinateSystemWkt = sc[i].CoordinateSystemWkt;
                            return sci;
                        }
                    }
                }
            }

            return sci;
        }

        /// <summary>
        /// Extract a SpatialContextInfo from a list item.
        /// </summary>
        /// <param name="lvi">The list view item</param>
        /// <returns>The SpatialContextInfo extracted from the item.</returns>
        private SpatialContextInfo GetSpatialContextInfo(ListViewItem lvi)
        {
            // RefreshListSchema stores the SpatialContextInfo on subitem 1; the Tag is null for
            // classes without an association.
            if ((lvi != null) && (lvi.SubItems[1].Tag != null))
            {
                return (SpatialContextInfo)lvi.SubItems[1].Tag;
            }

            return null;
        }

        /// <summary>
        /// Get the appropriate coordinate system to use. At this point, the resolution of what the SpatialContextInfo
        /// looks like is handled by the server and this method just needs to recognize whether we have an EPSG
        /// code or a WKT representation, at least when trying to decide whether the inherited predefined coordinate
        /// system is defined as an overrideable EPSG code or an unvalidated WKT that this tool won't recognize and
        /// therefor can't allow the user to select.
        /// </summary>
        /// <param name="sci">The spatial context info</param>
        /// <returns>The coordinate system to use for the spatial context info.</returns>
        private string GetCoordinateSystemWithOverrideForSpatialContext(FeatureSource featureSource, SpatialContextInfo sci)
        {
            // Works on this.featureSource; the featureSource parameter is not read.
            if (this.featureSource == null)
            {
                return null;
            }
            string defSspaceName;

            // With no spatial context, only an override stored under the localized default name is
            // used.
            if (sci == null)
            {
                //try to find the default name for the last hope
                defSspaceName = LocalizedStrings.GetString("WfsCoorSysControl.DefaultName");
                string wkt = GetSSCICoordinateSystem(this.featureSource, defSspaceName);
                if (!string.IsNullOrEmpty(wkt))
                {
                    return wkt;
                }
                else
                {
                    return null;
                }

            }
            

            // An override for the context's name comes before anything derived from the context
            // itself.
            string cs = GetSSCICoordinateSystem(this.featureSource, sci.Name);
            if (!string.IsNullOrEmpty(cs))
            {
                return cs;
            }

            // Without an override, the result comes from the context's own WKT or name.
            return GetCoordinateSystemForSpatialContext(this.featureSource, sci);
        }

        private string GetCoordinateSystemForSpatialContext(FeatureSource featureSource, SpatialContextInfo sci)
        {
            // Null input gives null; every other path returns a string that is empty when nothing
            // matches.
            if ((featureSource == null) || (sci == null))
            {
                return null;
            }

            string coordSys = string.Empty;
            // The WKT is tried first; a non-empty result from the utility is used directly.
            string mentorKey = CoordSysUtils.FdoWKTStringMapsToMentorCS(sci.CoordinateSystemWkt);
            if (!string.IsNullOrEmpty(mentorKey))
            {
                coordSys = mentorKey;
            }
            else
            {
                string fdoName = sci.CoordinateSystem;
                if (!string.IsNullOrEmpty(fdoName))
                {
                    // Upper-cased so an "epsg:" prefix is matched as well.
                    fdoName = fdoName.ToUpper();
                    if (fdoName.StartsWith("EPSG:")) // NOXLATE
                    {
                        // For "epsg:1234" the upper-cased name is "EPSG:1234", the colon is at
                        // index 4 and the code taken is "1234".
                        int splitIndex = fdoName.IndexOf(":"); // NOXLATE
                        if (splitIndex >= 0)
                        {
                            // A bare "EPSG:" has nothing after the colon and is skipped, leaving
                            // the result empty.
                            if ((splitIndex + 1) < fdoName.Length)
                            {
                                string epsgCode = fdoName.Substring(splitIndex + 1);
                                mentorKey = CoordSysUtils.EPSGCodeToMentorCode(epsgCode);
                                if (!string.IsNullOrEmpty(mentorKey))
                                {
                                    coordSys = mentorKey;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A name with a double quote is not taken as a key; other names are used
                        // only if the utility accepts them.
                        if ((-1 == fdoName.IndexOf('"')) && CoordSysUtils.IsValidMentorCS(fdoName))
                        {
                            coordSys = fdoName;
                        }
                    }
                }
            }

            return coordSys;
        }

        /// <summary>
        /// Retrieve the supplemental coordinate system for the spatial context if one exists.
        /// </summary>
        /// <param name="featureSource">The feature source to search</param>
        /// <param name="name">The spatial context</param>
        /// <returns>Coordinateks WKT string if found; otherwise null.</returns>
        private string GetSSCICoordinateSystem(FeatureSource featureSource, string name)
        {
            // Throws instead of returning null when the source is missing or the name is null or
            // empty.
            if ((featureSource == null) || string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }
           
            List<SpatialContext> supplemental = featureSource.GetSupplementalSpatialContextInfos();
            foreach (SpatialContext sci in supplemental)
            {
                // Case-sensitive match; the first entry with that name wins.
                if (sci.Name.Equals(name))
                {
                    return sci.CoordinateSystem;
                }
            }

            // Null means no override exists for that name.
            return null;
        }


        private bool CreateAndAddListViewSchema()
        {
            // Returns false without changes when the list already exists, so a second call adds no
            // second list.
            if (this.listViewSchema != null)
            {
                return false;
            }

            this.listViewSchema = new ListViewEx();
            this.listViewSchema.AllowColumnReorder = false;
            this.listViewSchema.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            this.listViewSchema.CheckBoxes = false;
            // Fill docking makes the list take all of the group box.
            this.listViewSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewSchema.FullRowSelect = true;
            this.listViewSchema.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewSchema.Name = "listViewSchema";
            // Lets the text built by RefreshTooltipsInSchemaListView appear on hover.
            this.listViewSchema.ShowItemToolTips = true;
            this.listViewSchema.SmallImageList = this.imageListSchema;
            // Rows are sorted by their first column text, the class description or name.
            this.listViewSchema.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewSchema.TabIndex = 0;
            this.listViewSchema.UseCompatibleStateImageBehavior = false;

            this.listViewSchema.View = System.Windows.Forms.View.Details;
            // The list lives inside the group box, not directly on the control.
            this.groupBoxForWfsListView.Controls.Add(this.listViewSchema);
            return true;
        }
        /// <summary>
        /// Create Schema listview columns.
        /// </summary>
        /// <returns>Columns to add to list.</returns>
        private ColumnHeader[] GetSchemaListViewColumns()
        {
            // Column order matters: the coordinate system header must be second to match
            // coordSystemColIndex.
            ColumnHeader chName = new ColumnHeader();
            chName.Text = LocalizedStrings.GetString("WfsCoorSysControl.Schema");
            ColumnHeader chCsys = new ColumnHeader();
            chCsys.Text = LocalizedStrings.GetString("WfsCoorSysControl.CoordinateSystem");
            // Starting width only; ResizeSchemaListViewColumns sets the final widths after each
            // refresh.
            chCsys.Width = 160;
            ColumnHeader[] columns = new List<ColumnHeader>() { chName, chCsys }.ToArray();
            return columns;
        }

        /// <summary>
        /// Refresh the listview.
        /// </summary>
        private void RefreshListSchema()
        {
            try
            {
                // Rows and groups are cleared together, since groups are rebuilt per schema below.
                this.listViewSchema.Items.Clear();
                this.listViewSchema.Groups.Clear();
                this.listViewSchema.ShowGroups = true;
                // Paired with EndUpdate in finally, so redrawing resumes even after an early
                // return or an exception.
                this.listViewSchema.BeginUpdate();

                // The session info is preferred over the resource info, and the choice stays in
                // the field for later lookups.
                featureSourceInfo = featureSourceEditor.GetSessionFeatureSourceInfo();
                if (featureSourceInfo == null)
                {
                    featureSourceInfo = featureSourceEditor.ResourceInfo as FeatureSourceInfo;
                }
                // A failed connection test returns with the list left empty.
                if (!featureSourceInfo.TestConnection())
                {
                    return;
                }

                FeatureSchemaCollection schemaElements = new FeatureSchemaCollection(null);
                
                foreach (string schemaName in featureSourceInfo.GetSchemaNames())
                {
                    MemoryStream memStream = new MemoryStream();
                    string[] classNames = null;
                    // One schema is read per name, written as XML into the stream.
                    featureSourceInfo.GetFeatureSchema(schemaName, classNames, memStream);
                    ArrayList arrayList = new ArrayList();
                        
                    // An empty stream is skipped; from a non-empty one only the first schema read
                    // is kept.
                    if (memStream.Length > 0)
                    {
                        FeatureSchemaCollection schemaCollection = FdoUtil.ReadSchema(memStream, arrayList);
                        if (null != schemaCollection && schemaCollection.Count > 0)
                            schemaElements.Add(schemaCollection[0]);
                    }

                    memStream.Close();
                }

                if (schemaElements!=null)
                {
                    ListViewGroup classGroup = null;
                int schemaCount = schemaElements.Count;
                    for (int i = 0; i < schemaCount; i++)
                    {
                    FeatureSchema schema = schemaElements[i];
                    if (null == schema)
                        continue;
                    string name = schema.Name;
                    // Each schema becomes a list group headed by its name.
                    classGroup = new ListViewGroup(name, HorizontalAlignment.Left);
                    this.listViewSchema.Groups.Add(classGroup);

                    ClassCollection classes = schema.Classes;
                    int classCount = classes.Count;
                    for (int j = 0; j < classCount; j++)
                    {
                        ClassDefinition cls = classes[j];
                        if (null == cls)
                            continue;

                        string className = cls.Name;
                        string description = cls.Description;
                        // Abstract classes and classes that are not feature classes get no row.
                        if (IsClassVisible(schema, className))
                        {
                            ListViewItem lvi = null;

                            // The description is shown when present, otherwise the class name.
                            if (!string.IsNullOrEmpty(description))
                            {
                                lvi = new ListViewItem(description);
                            }
                            else
                            {
                                lvi = new ListViewItem(className);
                            }
                            // The qualified name in the row Tag is what the tooltip shows first.
                            lvi.Tag = cls.QualifiedName;
                            lvi.ImageKey = "feature_class.ico";

                            // Looked up once per class; each class fetches and parses the spatial
                            // contexts again.
                            SpatialContextInfo sci = GetFdoClassSpatialContextInfo(cls);
                            ListViewItem.ListViewSubItem item =
                                lvi.SubItems.Add(LocalizedStrings.GetString("SpatialContextCoordSysControl.Unknown"));
                            item.Tag = sci;
                            this.listViewSchema.Items.Add(lvi);
                            lvi.Group = classGroup;
                        }
                    }
                }
                

                // The list is enabled only when at least one class is shown.
                if (this.listViewSchema.Items.Count > 0)
                {
                    this.listViewSchema.Enabled = true;
                }

                    // Coordinate system text must be set before the tooltips, which read it from
                    // the cell.
                    RefreshCoordinateSystemsInSchemaListView();
                    RefreshTooltipsInSchemaListView();
                    this.ResizeSchemaListViewColumns();
                }
            }
            catch (Exception)
            {
                // Any failure during the rebuild leaves an empty, disabled list.
                this.listViewSchema.Items.Clear();
                DisableCoordSysControl();
            }
            finally
            {
                this.listViewSchema.EndUpdate();
            }
        }

        /// <summary>
        /// Check the class name to decode whether the class should be shown in the UI
        /// </summary>
        /// <param name="schema">The schema</param>
        /// <param name="className">Name of the class</param>
        /// <returns>True if the class is visible</returns>
        private bool IsClassVisible(FeatureSchema schema, string className)
        {
            // A class is shown only when its name is non-empty, it is found under that name in the
            // schema, it is not abstract and it is a feature class.
            if (string.IsNullOrEmpty(className))
            {
                return false;
            }

            ClassCollection classes = schema.Classes;
            if (null == classes)
            {
                return false;
            }

            ClassDefinition cls = classes[className];
            if (null == cls)
            {
                return false;
            }

            if (cls.IsAbstract)
            {
                return false;
            }

            if (ClassType.ClassType_FeatureClass != cls.ClassType)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Find all the coordinate systems in the current schema listview and update any
        /// that need updating.
        /// </summary>
        private void RefreshCoordinateSystemsInSchemaListView()
        {
            // Maps raw coordinate system names and WKT strings to display text, so rows sharing a
            // system parse it only once per refresh.
            Hashtable rawToCookedTable = new Hashtable();
            foreach (ListViewItem lvi in this.listViewSchema.Items)
            {
                SpatialContextInfo sci = GetSpatialContextInfo(lvi);
                bool processed = false;
                string cookedCoordinateSystem = null;

                if (sci != null)
                {
                    Object tableEntry = null;
                    if (!string.IsNullOrEmpty(sci.CoordinateSystem))
                    {
                        // The name key is tried first, then the WKT key below.
                        tableEntry = rawToCookedTable[sci.CoordinateSystem];
                        if (null != tableEntry)
                        {
                            cookedCoordinateSystem = tableEntry.ToString();
                            processed = true;
                        }
                    }

                    if (!processed && !string.IsNullOrEmpty(sci.CoordinateSystemWkt))
                    {
                        tableEntry = rawToCookedTable[sci.CoordinateSystemWkt];
                        if (tableEntry != null)
                        {
                            cookedCoordinateSystem = tableEntry.ToString();
                            processed = true;
                        }
                    }
                }

                if (!processed && (sci != null))
                {
                    // On a miss the display text is built from the WKT, not from the name.
                    cookedCoordinateSystem = GetCoordinateSystemDisplayName(sci.CoordinateSystemWkt, true);
                }

                // Rows without a spatial context, or with an empty result, show Unknown.
                if (string.IsNullOrEmpty(cookedCoordinateSystem))
                {
                    cookedCoordinateSystem = LocalizedStrings.GetString("SpatialContextCoordSysControl.Unknown");
                }

                // Only newly computed results are cached; for context A with WKT W, the first row
                // stores both A and W, and a later row with name A hits the cache.
                if (((sci != null) && !processed))
                {
                    if (!string.IsNullOrEmpty(sci.CoordinateSystem))
                    {
                        // Safe to add: the name key was just looked up and not found.
                        rawToCookedTable.Add(sci.CoordinateSystem, cookedCoordinateSystem);
                    }
                    // A spatial context could have both display name and WKT fields lined.
                    if (!string.IsNullOrEmpty(sci.CoordinateSystemWkt) && sci.CoordinateSystem != sci.CoordinateSystemWkt)
                    {
                        // Checked first because an earlier row with another name may already have
                        // stored the same WKT, and Hashtable.Add throws on a duplicate key.
                        if (rawToCookedTable[sci.CoordinateSystemWkt] == null)
                    {
                            rawToCookedTable.Add(sci.CoordinateSystemWkt, cookedCoordinateSystem);
                        }
                    }
                }

                ListViewItem.ListViewSubItem lv = lvi.SubItems[coordSystemColIndex];
                lv.Text = cookedCoordinateSystem;
            }
        }

        /// <summary>
        /// Update the tooltips of the items in the schema listview so that the items all give the
        /// QName of the feature class plus the name of the coordinate system. To do this, it is necessary
        /// to go through all the items in the listview and update the tooltip text of each item.
        /// </summary>
        private void RefreshTooltipsInSchemaListView()
        {
            // Builds each tooltip as the qualified class name, then a line with the coordinate
            // system label and text, then a line with the spatial context label and name.
            foreach (ListViewItem lv in this.listViewSchema.Items)
            {
                string featureClassQName = GetFeatureClassQNameFromListViewItem(lv);
                StringBuilder toolTip = new StringBuilder(featureClassQName);
                ListViewItem.ListViewSubItem item = lv.SubItems[coordSystemColIndex];
                string coordinateSystem = item.Text;
                // The coordinate system line is left out when the cell is empty.
                if (!string.IsNullOrEmpty(coordinateSystem))
                {
                    toolTip.Append("\n");
                    toolTip.Append(LocalizedStrings.GetString("WfsCoorSysControl.CoordinateSystem"));
                    toolTip.Append(coordinateSystem);
                }

                SpatialContextInfo sci = GetSpatialContextInfo(lv);
                if (sci != null)
                {
                    toolTip.Append("\n");
                    toolTip.Append(LocalizedStrings.GetString("WfsCoorSysControl.SpatialContextName"));
                    // A context with an empty name shows Unknown.
                    if (!string.IsNullOrEmpty(sci.Name))
                    {
                        toolTip.Append(sci.Name);
                    }
                    else
                    {
                        toolTip.Append(LocalizedStrings.GetString("SpatialContextCoordSysControl.Unknown"));
                    }
                }
                lv.ToolTipText = toolTip.ToString();
            }
        }

        /// <summary>
        /// Extract the QName for the feature class from the list view item.
        /// </summary>
        /// <param name="lvi">The list view item</param>
        /// <returns>A QName if available.</returns>
        private string GetFeatureClassQNameFromListViewItem(ListViewItem lvi)
        {

            if( lvi != null )
            {
                // Relies on the Tag being the qualified name string set during refresh.
                return (string)lvi.Tag;
            }

            return string.Empty;
        }

        /// <summary>
        /// Resize the columns on the schema listview to fit the content that they contain.
        /// </summary>
        private void ResizeSchemaListViewColumns()
        {
            // Each column gets the wider of its header width and its content width.
            if (null != this.listViewSchema)
            {
                ColumnHeader cHeader = null;
                foreach (ColumnHeader currentColumnObject in this.listViewSchema.Columns)
                {
                    cHeader = currentColumnObject;
                    int headerSize;

                    // we want the minimum width to be the width of the column header
                    cHeader.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    // The width fitted to the header text is kept as the minimum.
                    headerSize = cHeader.Width;

                    cHeader.AutoResize(ColumnHeaderAutoResizeStyle.None);

                    // if 0 items, then headerSize is the width we need
                    if (this.listViewSchema.Items.Count > 0)
                    {
                        // A width of -1 makes the column fit its longest item.
                        cHeader.Width = -1;

                        // if we need more room for the items, then the autosize is larger
                        // than the headerSize.  If the headerSize is larger, then we need
                        // that.
                        if (cHeader.Width < headerSize)
                        {
                            // When the items are narrower than the header, the header width is put
                            // back.
                            cHeader.Width = headerSize;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the status of all the buttons depending on the current selection.
        /// </summary>
        private void UpdateStatus()
        {
            // Both buttons are on when the list has rows and at most one is selected; with none
            // selected, Edit acts on the first row.
            toolStripButtonEdit.Enabled = (listViewSchema.Items.Count > 0) && (listViewSchema.SelectedItems.Count <= 1);
            toolStripButtonRemove.Enabled = toolStripButtonEdit.Enabled;
        }

        /// <summary>
        /// Disable the Coord Sys to show the empty schema listview.
        /// </summary>
        private void DisableCoordSysControl()
        {
            // Only rows are cleared; columns and groups stay, and the Refresh button is left
            // enabled.
            this.listViewSchema.Items.Clear();
            this.listViewSchema.Enabled = false;
            this.toolStripButtonEdit.Enabled = false;
            this.toolStripButtonRemove.Enabled = false;
            // The list stays visible but disabled, showing an empty table.
            this.listViewSchema.Visible = true;
        }
        #endregion
    }
}
