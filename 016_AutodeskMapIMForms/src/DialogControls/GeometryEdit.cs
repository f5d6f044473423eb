/*
 * Modal dialog that lets the user view and edit, point by point, the geometry held by a Dialog's
 * Controls. Init stores the dialog, and FillList turns the current Point, LineString or Polygon
 * into text rows of the form "X / Y / Z / interpretation", with each polygon hole shown as a
 * marker row followed by its points. Selecting a row copies its parts into the input boxes, and
 * each edit in a box is written straight back into that row; the InitInput and InitList flags keep
 * the two directions from feeding each other. On OK the rows are parsed back into a new Point,
 * LineString or Polygon, assigned to the dialog, and the record is told to refresh its geometry,
 * while Cancel closes without touching it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using ND = Autodesk.Map.IM.Data;
using WF =System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    internal class GeometryEdit : Form
    {
        private IContainer components;

        private WF.TextBox _TextX;
        /// <summary>
        /// Each event-bearing control property follows this pattern: the setter detaches the
        /// handler from the old control and attaches it to the new one. InitializeComponent's
        /// assignment is therefore what wires TextX_TextChanged, and replacing the box later moves
        /// the handler with it.
        /// </summary>
        internal virtual WF.TextBox TextX
        {
            get { return _TextX; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = TextX_TextChanged;
                WF.TextBox textX = _TextX;
                if (textX != null) textX.TextChanged -= handler;
                _TextX = value;
                textX = _TextX;
                if (textX != null) textX.TextChanged += handler;
            }
        }

        private WF.TextBox _TextY;
        /// <summary>
        /// Wires TextY_TextChanged the same way as TextX.
        /// </summary>
        internal virtual WF.TextBox TextY
        {
            get { return _TextY; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = TextY_TextChanged;
                WF.TextBox textY = _TextY;
                if (textY != null) textY.TextChanged -= handler;
                _TextY = value;
                textY = _TextY;
                if (textY != null) textY.TextChanged += handler;
            }
        }

        private WF.TextBox _TextZ;
        /// <summary>
        /// Wires TextZ_TextChanged the same way as TextX.
        /// </summary>
        internal virtual WF.TextBox TextZ
        {
            get { return _TextZ; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = TextZ_TextChanged;
                WF.TextBox textZ = _TextZ;
                if (textZ != null) textZ.TextChanged -= handler;
                _TextZ = value;
                textZ = _TextZ;
                if (textZ != null) textZ.TextChanged += handler;
            }
        }

        private System.Windows.Forms.ListBox _ListCoordinates;
        /// <summary>
        /// Holds one text row per point, plus polygon hole marker rows; ButtonOK_Click rebuilds the
        /// geometry solely from these strings.
        /// </summary>
        internal virtual System.Windows.Forms.ListBox ListCoordinates
        {
            get { return _ListCoordinates; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ListCoordinates_SelectedIndexChanged;
                System.Windows.Forms.ListBox listCoordinates = _ListCoordinates;
                if (listCoordinates != null) listCoordinates.SelectedIndexChanged -= handler;
                _ListCoordinates = value;
                listCoordinates = _ListCoordinates;
                if (listCoordinates != null) listCoordinates.SelectedIndexChanged += handler;
            }
        }

        private System.Windows.Forms.Button _ButtonAdd;
        internal virtual System.Windows.Forms.Button ButtonAdd
        {
            get { return _ButtonAdd; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonAdd_Click;
                System.Windows.Forms.Button buttonAdd = _ButtonAdd;
                if (buttonAdd != null) buttonAdd.Click -= handler;
                _ButtonAdd = value;
                buttonAdd = _ButtonAdd;
                if (buttonAdd != null) buttonAdd.Click += handler;
            }
        }

        private System.Windows.Forms.Button _ButtonRemove;
        internal virtual System.Windows.Forms.Button ButtonRemove
        {
            get { return _ButtonRemove; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonRemove_Click;
                System.Windows.Forms.Button buttonRemove = _ButtonRemove;
                if (buttonRemove != null) buttonRemove.Click -= handler;
                _ButtonRemove = value;
                buttonRemove = _ButtonRemove;
                if (buttonRemove != null) buttonRemove.Click += handler;
            }
        }

        private System.Windows.Forms.ComboBox _ListInterpretation;
        /// <summary>
        /// Interpretation choices for the selected point; FillList and ButtonAdd_Click fill it,
        /// either with only "Point" or with every Interpretations name.
        /// </summary>
        internal virtual System.Windows.Forms.ComboBox ListInterpretation
        {
            get { return _ListInterpretation; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ListInterpretation_SelectedIndexChanged;
                System.Windows.Forms.ComboBox listInterpretation = _ListInterpretation;
                if (listInterpretation != null) listInterpretation.SelectedIndexChanged -= handler;
                _ListInterpretation = value;
                listInterpretation = _ListInterpretation;
                if (listInterpretation != null) listInterpretation.SelectedIndexChanged += handler;
            }
        }

        private System.Windows.Forms.Label _LabelX;
        internal virtual System.Windows.Forms.Label LabelX
        {
            get { return _LabelX; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelX = value; }
        }

        private System.Windows.Forms.Label _LabelY;
        internal virtual System.Windows.Forms.Label LabelY
        {
            get { return _LabelY; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelY = value; }
        }

        private System.Windows.Forms.Label _LabelZ;
        internal virtual System.Windows.Forms.Label LabelZ
        {
            get { return _LabelZ; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelZ = value; }
        }

        private System.Windows.Forms.Label _LabelInterpretation;
        internal virtual System.Windows.Forms.Label LabelInterpretation
        {
            get { return _LabelInterpretation; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelInterpretation = value; }
        }

        private System.Windows.Forms.Button _ButtonCancel;
        internal virtual System.Windows.Forms.Button ButtonCancel
        {
            get { return _ButtonCancel; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonCancel_Click;
                System.Windows.Forms.Button buttonCancel = _ButtonCancel;
                if (buttonCancel != null) buttonCancel.Click -= handler;
                _ButtonCancel = value;
                buttonCancel = _ButtonCancel;
                if (buttonCancel != null) buttonCancel.Click += handler;
            }
        }

        private System.Windows.Forms.Button _ButtonOK;
        internal virtual System.Windows.Forms.Button ButtonOK
        {
            get { return _ButtonOK; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonOK_Click;
                System.Windows.Forms.Button buttonOK = _ButtonOK;
                if (buttonOK != null) buttonOK.Click -= handler;
                _ButtonOK = value;
                buttonOK = _ButtonOK;
                if (buttonOK != null) buttonOK.Click += handler;
            }
        }

        private System.Windows.Forms.Label _LabelNr;
        internal virtual System.Windows.Forms.Label LabelNr
        {
            get { return _LabelNr; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelNr = value; }
        }

        private System.Windows.Forms.Button _ButtonAddHole;
        /// <summary>
        /// Appends a hole marker row, so later points go into a new hole when OK parses the list.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonAddHole
        {
            get { return _ButtonAddHole; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonAddHole_Click;
                System.Windows.Forms.Button buttonAddHole = _ButtonAddHole;
                if (buttonAddHole != null) buttonAddHole.Click -= handler;
                _ButtonAddHole = value;
                buttonAddHole = _ButtonAddHole;
                if (buttonAddHole != null) buttonAddHole.Click += handler;
            }
        }

        private System.Windows.Forms.Panel _PanelInput;
        /// <summary>
        /// Container for the number, coordinate and interpretation inputs; it is hidden while a
        /// hole marker row is selected.
        /// </summary>
        internal virtual System.Windows.Forms.Panel PanelInput
        {
            get { return _PanelInput; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _PanelInput = value; }
        }

        private WF.TextBox _TextNr;
        /// <summary>
        /// Shows the 1-based row number of the selection and is read-only, so it never feeds back
        /// into the list.
        /// </summary>
        internal virtual WF.TextBox TextNr
        {
            get { return _TextNr; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _TextNr = value; }
        }

        /// <summary>
        /// Set by Init and read by FillList, SetAddButtonState and ButtonOK_Click, so Init must run
        /// before any of them.
        /// </summary>
        private Dialog mDialog;
        /// <summary>
        /// True while ListCoordinates_SelectedIndexChanged copies a row into the inputs, so the
        /// resulting TextChanged events do not call InputEdit and rewrite the row being read.
        /// </summary>
        private bool InitInput;
        /// <summary>
        /// True while InputEdit replaces the selected row, so the selection handler does not reload
        /// the inputs from the list during that write.
        /// </summary>
        private bool InitList;
        /// <summary>
        /// Runtime type name of the geometry loaded by FillList; ButtonOK_Click compares it with
        /// "Polygon" to decide whether hole markers are parsed. It stays unset when the dialog has
        /// no geometry.
        /// </summary>
        private string geoTypeName;

        public GeometryEdit()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control is created through its property so the setters attach the event handlers.
        /// Position, size and text come from the form's resources, and layout is suspended until
        /// all children are added.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryEdit));
            TextX = new WF.TextBox();
            TextY = new WF.TextBox();
            TextZ = new WF.TextBox();
            ListCoordinates = new System.Windows.Forms.ListBox();
            ButtonAdd = new System.Windows.Forms.Button();
            ButtonRemove = new System.Windows.Forms.Button();
            ListInterpretation = new System.Windows.Forms.ComboBox();
            ButtonCancel = new System.Windows.Forms.Button();
            LabelX = new System.Windows.Forms.Label();
            LabelY = new System.Windows.Forms.Label();
            LabelZ = new System.Windows.Forms.Label();
            LabelInterpretation = new System.Windows.Forms.Label();
            ButtonOK = new System.Windows.Forms.Button();
            LabelNr = new System.Windows.Forms.Label();
            TextNr = new WF.TextBox();
            ButtonAddHole = new System.Windows.Forms.Button();
            PanelInput = new System.Windows.Forms.Panel();
            PanelInput.SuspendLayout();
            SuspendLayout();
            // 
            // TextX
            // 
            resources.ApplyResources(TextX, "TextX");
            TextX.Name = "TextX";
            // 
            // TextY
            // 
            resources.ApplyResources(TextY, "TextY");
            TextY.Name = "TextY";
            // 
            // TextZ
            // 
            resources.ApplyResources(TextZ, "TextZ");
            TextZ.Name = "TextZ";
            // 
            // ListCoordinates
            // 
            resources.ApplyResources(ListCoordinates, "ListCoordinates");
            ListCoordinates.Name = "ListCoordinates";
            // 
            // ButtonAdd
            // 
            resources.ApplyResources(ButtonAdd, "ButtonAdd");
            ButtonAdd.Name = "ButtonAdd";
            // 
            // ButtonRemove
            // 
            resources.ApplyResources(ButtonRemove, "ButtonRemove");
            ButtonRemove.Name = "ButtonRemove";
            // 
            // ListInterpretation
            // 
            ListInterpretation.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(ListInterpretation, "ListInterpretation");
            ListInterpretation.Name = "ListInterpretation";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.Name = "ButtonCancel";
            // 
            // LabelX
            // 
            resources.ApplyResources(LabelX, "LabelX");
            LabelX.Name = "LabelX";
            // 
            // LabelY
            // 
            resources.ApplyResources(LabelY, "LabelY");
            LabelY.Name = "LabelY";
            // 
            // LabelZ
            // 
            resources.ApplyResources(LabelZ, "LabelZ");
            LabelZ.Name = "LabelZ";
            // 
            // LabelInterpretation
            // 
            resources.ApplyResources(LabelInterpretation, "LabelInterpretation");
            LabelInterpretation.Name = "LabelInterpretation";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.Name = "ButtonOK";
            // 
            // LabelNr
            // 
            resources.ApplyResources(LabelNr, "LabelNr");
            LabelNr.Name = "LabelNr";
            // 
            // TextNr
            // 
            resources.ApplyResources(TextNr, "TextNr");
            TextNr.Name = "TextNr";
            TextNr.ReadOnly = true;
            // 
            // ButtonAddHole
            // 
            resources.ApplyResources(ButtonAddHole, "ButtonAddHole");
            ButtonAddHole.Name = "ButtonAddHole";
            ButtonAddHole.UseVisualStyleBackColor = true;
            // 
            // PanelInput
            // 
            PanelInput.Controls.Add(TextNr);
            PanelInput.Controls.Add(LabelNr);
            PanelInput.Controls.Add(TextZ);
            PanelInput.Controls.Add(LabelZ);
            PanelInput.Controls.Add(TextY);
            PanelInput.Controls.Add(LabelY);
            PanelInput.Controls.Add(TextX);
            PanelInput.Controls.Add(LabelX);
            PanelInput.Controls.Add(ListInterpretation);
            PanelInput.Controls.Add(LabelInterpretation);
            resources.ApplyResources(PanelInput, "PanelInput");
            PanelInput.Name = "PanelInput";
            // 
            // GeometryEdit
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(PanelInput);
            Controls.Add(ButtonAddHole);
            Controls.Add(ButtonOK);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonRemove);
            Controls.Add(ButtonAdd);
            Controls.Add(ListCoordinates);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "GeometryEdit";
            PanelInput.ResumeLayout(false);
            PanelInput.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Stores the dialog, positions the form through the dialog's document, loads the rows and
        /// then blocks in ShowDialog until OK or Cancel closes the form.
        /// </summary>
        public void Init(Dialog dialog)
        {
            mDialog = dialog;
            dialog.Document.LocateForm(this, false);
            FillList();
            ShowDialog();
        }

        /// <summary>
        /// Passing true makes the coordinates read-only and disables the interpretation list and
        /// Remove; FillList starts locked and unlocks only when there is at least one point to
        /// edit.
        /// </summary>
        private void LockInput(bool state)
        {
            TextX.ReadOnly = state;
            TextY.ReadOnly = state;
            TextZ.ReadOnly = state;
            ListInterpretation.Enabled = !state;
            ButtonRemove.Enabled = !state;
        }

        private void FillList()
        {
            // Both lists and the coordinate boxes are reset first, so when the geometry is null or
            // has another type, the dialog opens empty and locked.
            ListCoordinates.Items.Clear();
            ListInterpretation.Items.Clear();
            TextX.Text = "";
            TextY.Text = "";
            TextZ.Text = "";
            LockInput(true);

            if (mDialog.Controls.Geometry is not null)
            {
                geoTypeName = mDialog.Controls.Geometry.GetType().Name;
                // Cases match on the runtime type name, so subclasses with other names fall
                // through, leaving the list empty and only Add available.
                switch (mDialog.Controls.Geometry.GetType().Name)
                {
                    case "Point":
                        Point point = (Point) mDialog.Controls.Geometry;
                        // A point offers only the "Point" interpretation, and the row ends in
                        // "Point", which ButtonOK_Click reads back as Straight.
                        ListInterpretation.Items.Add("Point");

                        if (point is not null)
                        {
                            LockInput(false);
                            ListCoordinates.Items.Add(point.X + " / " + point.Y + " / " + point.Z + " / " + "Point");
                            ListCoordinates.SelectedIndex = 0;
                        }

                        break;
                    case "LineString":
                    // A Polygon is handled through the LineString cast because Polygon derives
                    // from LineString; its own points form the outer ring.
                    case "Polygon":
                        foreach (object s in Enum.GetNames(typeof(Interpretations)))
                            ListInterpretation.Items.Add(s);

                        string inter;
                        LineString lip = (LineString) mDialog.Controls.Geometry;

                        if (lip is not null)
                        {
                            foreach (LinePoint lp in lip)
                            {
                                inter = lp.Interpretation.ToString();
                                ListCoordinates.Items.Add(lp.X + " / " + lp.Y + " / " + lp.Z + " / " + inter);
                            }

                            // An empty line keeps input locked and nothing selected; otherwise the
                            // first row is selected, which fills the input panel.
                            if (lip.Count > 0)
                            {
                                LockInput(false);
                                ListCoordinates.SelectedIndex = 0;
                            }

                            if (mDialog.Controls.Geometry is Polygon polygon)
                            {
                                ButtonAddHole.Visible = true;
                                // After the outer ring, each hole adds one marker row followed by
                                // its points, e.g. a ring of 4 points with 1 hole of 3 gives 4
                                // rows, a marker, then 3 rows.
                                for (int i = 0; i <= polygon.HolesCount - 1; i++)
                                {
                                    ListCoordinates.Items.Add(My.Resources.Resources.HoleInPolygon);
                                    lip = polygon.GetHoleAt(i);
                                    foreach (LinePoint lp in lip)
                                    {
                                        inter = lp.Interpretation.ToString();
                                        ListCoordinates.Items.Add(lp.X + " / " + lp.Y + " / " + lp.Z + " / " + inter);
                                    }
                                }
                            }
                        }

                        break;
                }
            }

            SetAddButtonState();
        }

        /// <summary>
        /// Add is enabled except for a point feature class that already has one row, which keeps a
        /// point feature to a single coordinate.
        /// </summary>
        private void SetAddButtonState()
        {
            ButtonAdd.Enabled = true;
            if (mDialog.FeatureClassType == FeatureClassType.Point && ListCoordinates.Items.Count == 1)
                ButtonAdd.Enabled = false;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Exactly one row always becomes a Point, whatever geoTypeName is; more rows become a
            // Polygon or a LineString, and no rows clear the geometry.
            if (ListCoordinates.Items.Count > 0)
            {
                if (ListCoordinates.Items.Count == 1)
                {
                    var point = new Autodesk.Map.IM.Graphic.Point();
                    // Commas are turned into dots because Conversion.Val reads only a dot as the
                    // decimal separator; for example, "1,5" becomes "1.5" and gives 1.5, and text
                    // that is not numeric gives 0.
                    string[] words = Strings.Split(Conversions.ToString(ListCoordinates.Items[0]), "/", -1);
                    point.X = Conversion.Val(words[0].Trim().Replace(",", "."));
                    point.Y = Conversion.Val(words[1].Trim().Replace(",", "."));
                    point.Z = Conversion.Val(words[2].Trim().Replace(",", "."));
                    try
                    {
                        mDialog.Controls.Geometry = point;
                    }
                    catch (System.Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        // On failure the message is shown and the method returns before
                        // ForceGeometryUpdate and Close, so the dialog stays open with the rows
                        // unchanged.
                        Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.GeometryInvalid + "\r\n" + ex.Message, MsgBoxStyle.Critical, My.Resources.Resources.ErrorOccured);
                        ProjectData.ClearProjectError();
                        return;
                    }
                }
                else if (string.Compare(geoTypeName, "Polygon", false) == 0)
                {
                    // Rows before the first marker build the outer ring; each marker finishes the
                    // previous hole, if any, and starts a new one, so later rows go into that
                    // hole.
                    LineString lip = new Polygon();
                    Polygon hole = null;

                    string sitem;
                    foreach (object item in ListCoordinates.Items)
                    {
                        sitem = Conversions.ToString(item);
                        if (string.Compare(sitem, My.Resources.Resources.HoleInPolygon, false) == 0)
                        {
                            if (hole is not null)
                            {
                                try
                                {
                                    ((Polygon) lip).AddHole(hole);
                                }
                                catch (System.Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.GeometryInvalid + "\r\n" + ex.Message, MsgBoxStyle.Critical, My.Resources.Resources.ErrorOccured);
                                    ProjectData.ClearProjectError();
                                    return;
                                }
                            }

                            hole = new Polygon();
                        }
                        else
                        {
                            string[] words = Strings.Split(sitem, "/", -1);
                            LinePoint lp = new LinePoint();
                            lp.X = Conversion.Val(words[0].Trim().Replace(",", "."));
                            lp.Y = Conversion.Val(words[1].Trim().Replace(",", "."));
                            lp.Z = Conversion.Val(words[2].Trim().Replace(",", "."));

                            // Rows added by ButtonAdd_Click ("0/0/0/") split into four parts with
                            // an empty fourth one, which maps to Straight, as does "Point"; any
                            // other text must be an Interpretations name.
                            if (string.Compare(words[3].Trim(), "", false) == 0)
                                lp.Interpretation = Interpretations.Straight;
                            else if (string.Compare(words[3].Trim(), "Point", false) == 0)
                                lp.Interpretation = Interpretations.Straight;
                            else
                                lp.Interpretation = (Interpretations) Conversions.ToInteger(Enum.Parse(typeof(Interpretations), words[3].Trim()));

                            if (hole is null)
                                lip.Add(lp);
                            else
                                hole.Add(lp);
                        }
                    }

                    // The last hole has no marker after it, so it is added here once the loop
                    // ends.
                    if (hole is not null)
                    {
                        try
                        {
                            ((Polygon) lip).AddHole(hole);
                        }
                        catch (System.Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.GeometryInvalid + "\r\n" + ex.Message, MsgBoxStyle.Critical, My.Resources.Resources.ErrorOccured);
                            ProjectData.ClearProjectError();
                            return;
                        }
                    }

                    mDialog.Controls.Geometry = lip;
                }
                else
                {
                    // The non-polygon path turns every row into a LinePoint of a new LineString,
                    // using the same parsing as the polygon path.
                    LineString lip = new Autodesk.Map.IM.Graphic.LineString();
                    foreach (object item in ListCoordinates.Items)
                    {
                        string[] words = Strings.Split(Conversions.ToString(item), "/", -1);
                        var lp = new LinePoint();
                        lp.X = Conversion.Val(words[0].Trim().Replace(",", "."));
                        lp.Y = Conversion.Val(words[1].Trim().Replace(",", "."));
                        lp.Z = Conversion.Val(words[2].Trim().Replace(",", "."));

                        if (string.Compare(words[3].Trim(), "", false) == 0)
                            lp.Interpretation = Interpretations.Straight;
                        else if (string.Compare(words[3].Trim(), "Point", false) == 0)
                            lp.Interpretation = Interpretations.Straight;
                        else
                            lp.Interpretation = (Interpretations) Conversions.ToInteger(Enum.Parse(typeof(Interpretations), words[3].Trim()));

                        lip.Add(lp);
                    }

                    mDialog.Controls.Geometry = lip;
                }
            }
            else
                mDialog.Controls.Geometry = null;

            // Runs for every path that reaches here, including the cleared geometry, so the record
            // picks up the new value before the form closes.
            mDialog.Record.ForceGeometryUpdate();
            Close();
        }

        /// <summary>
        /// Closes without assigning anything, so the dialog's geometry keeps its previous value.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ListCoordinates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while InputEdit rewrites a row, so the inputs are not reloaded from the row
            // being written.
            if (!InitList)
            {
                if (ListCoordinates.SelectedIndex != -1)
                {
                    InitInput = true;

                    // A hole marker row has no coordinates to edit, so the input panel is hidden
                    // instead of being filled.
                    if (string.Compare(Conversions.ToString(ListCoordinates.Items[ListCoordinates.SelectedIndex]), My.Resources.Resources.HoleInPolygon, false) == 0)
                        PanelInput.Visible = false;
                    else
                    {
                        string[] words = Strings.Split(Conversions.ToString(ListCoordinates.Items[ListCoordinates.SelectedIndex]), "/", -1);
                        // The number counts all rows, marker rows included; for example, the first
                        // hole point after a 4-point ring and one marker is at index 5 and shows
                        // "6".
                        TextNr.Text = Conversions.ToString(ListCoordinates.SelectedIndex + 1);
                        TextX.Text = words[0].Trim();
                        TextY.Text = words[1].Trim();
                        TextZ.Text = words[2].Trim();
                        // Setting Text on the drop-down list selects the matching interpretation
                        // item.
                        ListInterpretation.Text = words[3].Trim();
                        PanelInput.Visible = true;
                    }

                    InitInput = false;
                }
            }
        }

        /// <summary>
        /// Edits made by the user rewrite the selected row at once, with no separate apply step.
        /// </summary>
        private void TextX_TextChanged(object sender, EventArgs e)
        {
            if (!InitInput)
                InputEdit();
        }

        private void TextY_TextChanged(object sender, EventArgs e)
        {
            if (!InitInput)
                InputEdit();
        }

        private void TextZ_TextChanged(object sender, EventArgs e)
        {
            if (!InitInput)
                InputEdit();
        }

        private void ListInterpretation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!InitInput)
                InputEdit();
        }

        /// <summary>
        /// Builds the row from the parsed values, not the raw text, so text that is not a number is
        /// stored as 0; for example, typing "2,5" in X stores the value 2.5.
        /// </summary>
        private void InputEdit()
        {
            double x = Conversion.Val(TextX.Text.Replace(",", "."));
            double y = Conversion.Val(TextY.Text.Replace(",", "."));
            double z = Conversion.Val(TextZ.Text.Replace(",", "."));
            string sinter = ListInterpretation.Text;

            InitList = true;
            // Values go through Conversions.ToString, and the comma-to-dot replace in
            // ButtonOK_Click is what lets it read them back.
            ListCoordinates.Items[ListCoordinates.SelectedIndex] = Conversions.ToString(x) + " / " +
                                                                   Conversions.ToString(y) + " / " +
                                                                   Conversions.ToString(z) + " / " + sinter;
            InitList = false;
        }

        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            // The index is kept before removal so the same position, now the next row, can be
            // reselected.
            int index = ListCoordinates.SelectedIndex;
            ListCoordinates.Items.RemoveAt(ListCoordinates.SelectedIndex);
            // With no rows left the input is locked; if the last row was removed, the index is
            // beyond the end and selection goes back to the first row, e.g. removing index 2 of 3
            // rows selects index 0.
            if (ListCoordinates.Items.Count == 0)
                LockInput(true);
            else if (index > ListCoordinates.Items.Count - 1)
                ListCoordinates.SelectedIndex = 0;
            else
                ListCoordinates.SelectedIndex = index;

            SetAddButtonState();
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            // The new row starts at 0/0/0 with an empty interpretation, and selecting it loads
            // those values into the input panel.
            ListCoordinates.Items.Add("0/0/0/");
            ListCoordinates.SelectedIndex = ListCoordinates.Items.Count - 1;
            LockInput(false);
            // The interpretation choices follow the row count: one row offers only "Point", and
            // the second row brings in every Interpretations name, matching FillList.
            if (ListCoordinates.Items.Count == 1)
            {
                ListInterpretation.Items.Clear();
                ListInterpretation.Items.Add("Point");
            }
            else if (ListCoordinates.Items.Count == 2)
            {
                ListInterpretation.Items.Clear();
                foreach (string s in Enum.GetNames(typeof(Interpretations)))
                    ListInterpretation.Items.Add(s);
            }

            SetAddButtonState();
        }

        private void ButtonAddHole_Click(object sender, EventArgs e)
        {
            ListCoordinates.Items.Add(My.Resources.Resources.HoleInPolygon);
        }
    }
}
