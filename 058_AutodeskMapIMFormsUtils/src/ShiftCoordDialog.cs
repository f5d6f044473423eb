/*
 * Moves every feature of the feature classes the user checks by a fixed X and Y offset. Load fills
 * the checked list with the names of the connection's feature classes. OK parses the two offsets
 * and walks each checked class, shifting the vertices of point, line and polygon geometries and
 * writing each feature back with UpdateFeature. It reports progress through Status, which pumps
 * the message loop so the label repaints during the long run while OK stays disabled.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Graphic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Utils
{
    public class ShiftCoordDialog : Autodesk.Map.IM.Forms.DocumentForm
    {
        private CheckedListBox _ListFeatureClasses;
        private TextBox _TextShiftX;
        private TextBox _TextShiftY;
        private Label _LabelFeatureclasses;
        private Label _Label1;
        private Label _Label2;
        private Button _ButtonOK;
        private Button _btnHelp;
        private Button _ButtonCancel;
        private Label _LabelStatus;
        /// <summary>
        /// Synchronized makes each setter lock on the dialog instance while it runs; the plain
        /// properties only store the control, while the button properties below also move their
        /// Click handler.
        /// </summary>
        internal virtual CheckedListBox ListFeatureClasses
        {
            get
            {
                return _ListFeatureClasses;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ListFeatureClasses = value;
            }
        }
        internal virtual TextBox TextShiftX
        {
            get
            {
                return _TextShiftX;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextShiftX = value;
            }
        }
        internal virtual TextBox TextShiftY
        {
            get
            {
                return _TextShiftY;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextShiftY = value;
            }
        }
        internal virtual Label LabelFeatureclasses
        {
            get
            {
                return _LabelFeatureclasses;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelFeatureclasses = value;
            }
        }
        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }
        internal virtual Label Label2
        {
            get
            {
                return _Label2;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }
        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Removing with a new delegate works because delegates compare by target and
                // method, so reassigning ButtonOK never leaves two Click subscriptions.
                EventHandler handler = new EventHandler(ButtonOK_Click);
                if (_ButtonOK != null)
                {
                    _ButtonOK.Click -= handler;
                }

                _ButtonOK = value;
                if (_ButtonOK != null)
                {
                    _ButtonOK.Click += handler;
                }
            }
        }
        internal virtual Button btnHelp
        {
            get
            {
                return _btnHelp;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(btnHelp_Click);
                if (_btnHelp != null)
                {
                    _btnHelp.Click -= handler;
                }

                _btnHelp = value;
                if (_btnHelp != null)
                {
                    _btnHelp.Click += handler;
                }
            }
        }
        internal virtual Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonCancel_Click);
                if (_ButtonCancel != null)
                {
                    _ButtonCancel.Click -= handler;
                }

                _ButtonCancel = value;
                if (_ButtonCancel != null)
                {
                    _ButtonCancel.Click += handler;
                }
            }
        }
        /// <summary>
        /// The document passed to the base form is what Load and OK later reach through
        /// Document.Connection.
        /// </summary>
        public ShiftCoordDialog( Autodesk.Map.IM.Forms.Document document) : base(document)
        {
            this.Load += new EventHandler(ShiftCoordDialog_Load);
            InitializeComponent();
        }
        /// <summary>
        /// With the error flag set, any call to this constructor from code fails to compile, while
        /// the designer can still create the form with a null document.
        /// </summary>
        [Obsolete("Use Constructor New(document) ! This Constructor is only for Designtime behaviors.", true)]
        public ShiftCoordDialog() : base(null)
        {
            this.Load += new EventHandler(ShiftCoordDialog_Load);
            InitializeComponent();
        }
        internal virtual Label LabelStatus
        {
            get
            {
                return _LabelStatus;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelStatus = value;
            }
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShiftCoordDialog));
            this.ListFeatureClasses = new CheckedListBox();
            this.TextShiftX = new TextBox();
            this.TextShiftY = new TextBox();
            this.LabelFeatureclasses = new Label();
            this.Label1 = new Label();
            this.Label2 = new Label();
            this.ButtonOK = new Button();
            this.ButtonCancel = new Button();
            this.LabelStatus = new Label();
            this.btnHelp = new Button();
            // 
            // ListFeatureClasses
            // 
            resources.ApplyResources(this.ListFeatureClasses, "ListFeatureClasses");
            // 
            // TextShiftX
            // 
            resources.ApplyResources(this.TextShiftX, "TextShiftX");
            // 
            // TextShiftY
            // 
            resources.ApplyResources(this.TextShiftY, "TextShiftY");
            // 
            // LabelFeatureclasses
            // 
            resources.ApplyResources(this.LabelFeatureclasses, "LabelFeatureclasses");
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            // 
            // LabelStatus
            // 
            resources.ApplyResources(this.LabelStatus, "LabelStatus");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            // 
            // ShiftCoordDialog
            // 
            this.ContainerName = "btnHelp";
            this.Controls.Add(this.ListFeatureClasses);
            this.Controls.Add(this.TextShiftX);
            this.Controls.Add(this.TextShiftY);
            this.Controls.Add(this.LabelFeatureclasses);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.LabelStatus);
            this.Controls.Add(this.btnHelp);
            resources.ApplyResources(this, "$this");
        }
        private void ShiftCoordDialog_Load(object sender, EventArgs e)
        {
            // Items start unchecked; ButtonOK_Click looks each checked item's Key up in this same
            // FeatureClasses collection.
            foreach (Autodesk.Map.IM.Data.FeatureClass FeatureClass in this.Document.Connection.FeatureClasses)
                ListFeatureClasses.Items.Add(FeatureClass.Name, false);
        }
        /// <summary>
        /// Cancel only closes the dialog, and features already updated by a run stay shifted.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            CheckedListBoxItem ListBoxItem;
            Autodesk.Map.IM.Data.FeatureClass FeatureClass;
            Autodesk.Map.IM.Data.FeatureList Features;
            Autodesk.Map.IM.Data.Feature Feature;
            // Commas become dots because Val reads only '.' as the decimal separator whatever the
            // culture, and it stops at the first character it cannot parse: "1,5" gives 1.5, "12
            // m" gives 12, and empty or non-numeric text gives 0, which leaves coordinates
            // unchanged.
            double ShiftX = Conversion.Val(TextShiftX.Text.Replace(',', '.'));
            double ShiftY = Conversion.Val(TextShiftY.Text.Replace(',', '.'));
            object CurrentFeature;
            Autodesk.Map.IM.Graphic.LineString FeatureGeometryL;
            Autodesk.Map.IM.Graphic.Polygon FeatureGeometryP;
            System.Collections.IEnumerator enumerator = null;
            System.Collections.Generic.IEnumerator<Autodesk.Map.IM.Data.Feature> enumerator2 = null;
            System.Collections.Generic.IEnumerator<Autodesk.Map.IM.Graphic.LinePoint> enumerator3 = null;
            System.Collections.Generic.IEnumerator<Autodesk.Map.IM.Graphic.LinePoint> enumerator4 = null;
            long iproc;

            // OK is disabled because Status calls DoEvents, which could otherwise let a second
            // click start another pass over the same features; the outer finally re-enables it
            // even when an update throws.
            ButtonOK.Enabled = false;
            try
            {
                // alle Featureklassen durchlaufen
                enumerator = ListFeatureClasses.Items.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    CurrentFeature = enumerator.Current;
                    ListBoxItem = (CheckedListBoxItem)CurrentFeature;
                    // Only checked entries are processed, so unchecked classes are neither loaded
                    // nor reported.
                    if (ListBoxItem.Checked)    // Featureklasse
                    {
                        FeatureClass = this.Document.Connection.FeatureClasses[ListBoxItem.Key];
                        Status(string.Format(Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.loadFeaturesOf, ListBoxItem.Key));
                        // iproc restarts at zero for each class, and the loaded list's Count gives
                        // the total in each progress message, so the third of 120 features reports
                        // 3 and 120.
                        iproc = 0;
                        // alle Features laden
                        Features = FeatureClass.GetFeatures(true);
                        try
                        {
                            enumerator2 = Features.GetEnumerator();
                            while (enumerator2.MoveNext())
                            {
                                iproc = (iproc + 1);
                                Feature = enumerator2.Current;

                                Status(string.Format(Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ofProgress, ListBoxItem.Key, iproc, Features.Count));

                                // Feature verändern
                                if (Feature.Geometry != null)
                                {
                                    // The geometry branches are separate ifs, not else-if; each
                                    // matching branch offsets its vertices and then calls
                                    // UpdateFeature, and features without geometry are passed over
                                    // with no update.
                                    if (Feature.Geometry is Autodesk.Map.IM.Graphic.Point)
                                    {
                                        // The offset is applied to the point taken from
                                        // Feature.Geometry, and the UpdateFeature call that
                                        // follows writes the shifted feature back.
                                        Autodesk.Map.IM.Graphic.Point myPoint = (Autodesk.Map.IM.Graphic.Point)Feature.Geometry;

                                        myPoint.X = myPoint.X + ShiftX;
                                        myPoint.Y = myPoint.Y + ShiftY;

                                        FeatureClass.UpdateFeature(ref Feature);
                                    }
                                    // The Polygon exclusion leaves a polygon that also tests as
                                    // LineString to the next branch, so it is shifted once rather
                                    // than twice.
                                    if (Feature.Geometry is LineString && !(Feature.Geometry is Autodesk.Map.IM.Graphic.Polygon))
                                    {
                                        FeatureGeometryL = (LineString)Feature.Geometry;
                                        try
                                        {
                                            // Strecke durchlaufen
                                            enumerator3 = FeatureGeometryL.GetEnumerator();
                                            // Every vertex gets the same offset, so (100, 200)
                                            // shifted by 5 and -2 becomes (105, 198).
                                            while (enumerator3.MoveNext())
                                            {
                                                LinePoint currentLinePoint = enumerator3.Current;
                                                currentLinePoint.X = currentLinePoint.X + ShiftX;
                                                currentLinePoint.Y = currentLinePoint.Y + ShiftY;
                                            }
                                        }
                                        finally
                                        {
                                            // Disposing in finally releases the vertex enumerator
                                            // even if a vertex assignment throws.
                                            if (enumerator3 != null)
                                                enumerator3.Dispose();
                                        }
                                        // UpdateFeature takes the feature by ref, so Feature may
                                        // refer to the object it hands back before the Polygon
                                        // test below runs.
                                        FeatureClass.UpdateFeature(ref Feature);
                                    }
                                    if (Feature.Geometry is Autodesk.Map.IM.Graphic.Polygon)
                                    {
                                        FeatureGeometryP = (Autodesk.Map.IM.Graphic.Polygon)Feature.Geometry;
                                        try
                                        {
                                            // Polygon durchlaufen
                                            enumerator4 = FeatureGeometryP.GetEnumerator();
                                            // Polygon vertices are walked through the polygon's
                                            // own enumerator and offset exactly like line
                                            // vertices.
                                            while (enumerator4.MoveNext())
                                            {
                                                LinePoint currentLinePoint = enumerator4.Current;
                                                currentLinePoint.X = currentLinePoint.X + ShiftX;
                                                currentLinePoint.Y = currentLinePoint.Y + ShiftY;
                                            }
                                        }
                                        finally
                                        {
                                            if (enumerator4 != null)
                                                enumerator4.Dispose();
                                        }
                                        FeatureClass.UpdateFeature(ref Feature);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (enumerator2 != null)
                                enumerator2.Dispose();
                        }
                    }
                }
            }
            finally
            {
                ButtonOK.Enabled = true;
                // The list's non-generic enumerator is disposed only if it implements IDisposable.
                if (enumerator is IDisposable)
                    (enumerator as IDisposable).Dispose();
            }

            // The ready message appears only after a run completes; an exception leaves the last
            // progress text on the label.
            Status(Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.wordReady);
        }
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // The help topic key comes from the Help_ShiftCoordDialog resource string.
            this.Document.ApplicationObject.ShowHelp(Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.Help_ShiftCoordDialog);
        }
        /// <summary>
        /// DoEvents repaints the label during the long loop, but it also lets the user click the
        /// other buttons while a shift is still running.
        /// </summary>
        private void Status(string value)
        {
            LabelStatus.Text = value;
            System.Windows.Forms.Application.DoEvents();
        }
    }
}
