/*
 * Records a form's size, location and splitter positions so they can be written to XML, in a file
 * or a byte array, and put back on the form later. The internal constructor snapshots a live form
 * at once. Comparing a later snapshot against it with Changed tells whether anything worth saving
 * moved, and Save refreshes the snapshot and passes it to the storage object. The form, layout
 * control and storage are kept out of the XML, so an instance read back has none of them until
 * RestoreToForm binds it to a form. Splitters are compared in list order and restored by item
 * name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.iLogic.Common.Utility;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    public class FormStatePersist
    {
        /// <summary>
        /// Form, layoutControl and storage are runtime links kept out of the XML; only the internal
        /// constructor and RestoreToForm set them, so a deserialized instance has them null until
        /// RestoreToForm runs.
        /// </summary>
        [XmlIgnore]
        private Form Form;

        [XmlIgnore]
        private LayoutControl layoutControl;

        [XmlIgnore]
        private UiStorage storage;

        // these need to be public instance variables to be serialized
        public Size Size { get; set; }
        public Point Location { get; set; }
        /// <summary>
        /// Names and positions of the layout's splitter items, in layout item order; comparisons
        /// depend on this order.
        /// </summary>
        public List<SplitterLocation> SplitterLocations { get; set; }
        public List<GroupExpansionState> GroupExpansionStateList { get; set; }
        public List<TabGroupSelectedPage> TabGroupSelectedPageList { get; set; }

        /// <summary>
        /// The screen scaling the size and location were recorded with.
        /// </summary>
        public DipToPixelConversion DipToPixelConversionFactors { get; set; }

        /// <summary>
        /// Needed by XmlSerializer; it leaves Size at 0x0, Location at (0,0) and the lists null, so
        /// an instance made here has SizeIsValid and IsValid both false.
        /// </summary>
        public FormStatePersist()
        {
        }

        /// <summary>
        /// Snapshots the form at once, so this instance can serve as the baseline that Changed
        /// compares against.
        /// </summary>
        internal FormStatePersist(Form form, LayoutControl layoutControl, UiStorage storage)
        { 
            Form = form;
            this.layoutControl = layoutControl;
            this.storage = storage;
            SplitterLocations = new List<SplitterLocation>();
            GetStateFromForm();
        }

        internal bool Changed( FormStatePersist original )
        {
            // Outside the normal window state nothing is recorded, so a maximized or minimized
            // form never reports a change here.
            if (Form.WindowState != FormWindowState.Normal)
                return false;

            return (Size != original.Size || Location != original.Location || SplitterLocationsChanged(original));
        }

        /// <summary>
        /// Compares position by position, so the same splitters in another order count as changed.
        /// </summary>
        /// <summary>
        /// True when a splitter moved, a group was expanded or collapsed, or another tab page was
        /// selected; lists compare in order.
        /// </summary>
        protected bool AnyListChanged( FormStatePersist original )
        {
            // Short-circuits in this order: splitters, then group expansion, then selected tab
            // pages.
            return SplitterLocationsChanged(original)
                || ListChanged(GroupExpansionStateList, original.GroupExpansionStateList, (a, b) => a.Name == b.Name && a.Expanded == b.Expanded)
                || ListChanged(TabGroupSelectedPageList, original.TabGroupSelectedPageList, (a, b) => a.Name == b.Name && a.SelectedIndex == b.SelectedIndex);
        }

        private static bool ListChanged<T>( List<T> current, List<T> original, Func<T, T, bool> equal )
        {
            // Both null counts as unchanged and exactly one null as changed; for example, [A
            // expanded] against [A collapsed] is a change at index 0.
            if (current == null || original == null)
                return current != original;
            if (current.Count != original.Count)
                return true;
            for (int i = 0; i < current.Count; i++)
            {
                if (!equal(current[i], original[i]))
                    return true;
            }
            return false;
        }

        private bool SplitterLocationsChanged( FormStatePersist original )
        {
            // Because the counts are equal, MoveNext below always succeeds and the two lists are
            // walked in step.
            if (SplitterLocations.Count != original.SplitterLocations.Count)
                return true;

            List<SplitterLocation>.Enumerator originalEnumerator = original.SplitterLocations.GetEnumerator();
            foreach (SplitterLocation thisLocation in SplitterLocations)
            {
                originalEnumerator.MoveNext();
                if (!thisLocation.EqualTo(originalEnumerator.Current))
                    return true;
            }
            return false;
        }

        public bool IsValid
        {
            get 
            {
                // Location counts only when the size is unusable: size 0x0 at (0,0) is invalid,
                // while size 0x0 at (10,20), or any positive size, is valid.
                if (!SizeIsValid && Location.X == 0 && Location.Y == 0)
                    return false;

                return true;
            }
        }

        public bool SizeIsValid
        {
            get 
            {
                // Both dimensions must be positive; for example, 800x0 fails.
                if (Size.Width <= 0 || Size.Height <= 0)
                    return false;

                return true;
            }
        }

        public void InvalidateSize()
        {
            // A zero size makes RestoreToForm leave the form's size alone; the location is then
            // applied only if it is not (0,0).
            Size = new Size(0, 0);
        }

        internal void Save( FormSpecification formSpec )
        {
            // Refreshes from the live form first; this needs an instance built by the internal
            // constructor, because storage is not restored from XML.
            GetStateFromForm();
            storage.SaveFormState(formSpec, this);
        }

        public void SaveToFile( string fileName )
        {
            try
            {
                // typesForXml lets the serializer handle the SplitterLocation entries; the two
                // caught exception kinds leave the file unwritten without reporting anything, and
                // any other exception reaches the caller.
                XmlSerializer serializer = new XmlSerializer(this.GetType(), typesForXml);
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName))
                {
                    serializer.Serialize(sw, this);
                }
            }
            catch (InvalidOperationException)
            {
                // serialize throws InvalidOperataionException if now write permission on file
            }
            catch (UnauthorizedAccessException)
            {
                // nor when the directory cannot be written to
            }
        }

        public byte[] SaveToByteArray()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(this.GetType(), typesForXml);
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    serializer.Serialize(ms, this);
                    return ms.ToArray();
                }
            }
            catch (InvalidOperationException)
            {
                // A failed serialization yields an empty array instead of an exception.
                return new byte[] { };
            }
        }

        public void RestoreToForm( Form form, LayoutControl currentLayoutControl, bool setLocation )
        {
            Form = form;
            layoutControl = currentLayoutControl;
            // Size is applied under its own check; the location also needs setLocation and is
            // followed by the visibility check on the form.
            if (SizeIsValid)
            {
                Form.Size = Size;
            }
            if (IsValid)
            {
                if (setLocation)
                {
                    Form.Location = Location;
                    FormUtilities.EnsureFormVisible(Form);
                }
            }
            // Splitters are restored before the form is re-read, so the final snapshot records the
            // positions the form actually holds.
            RestoreSplitterLocationsToForm();
            GetStateFromForm();
        }

        public static FormStatePersist RestoreFromFile( string fileName )
        {
            // Unlike RestoreFromByteArray, any failure here reaches the caller.
            XmlSerializer serializer = new XmlSerializer(typeof(FormStatePersist), typesForXml);
            using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName))
            {
                return (FormStatePersist)serializer.Deserialize(sr);
            }
        }

        public static FormStatePersist RestoreFromByteArray( byte[] bytes )
        {
            try
            {
                // this can throw "Errors were encountered during reflection and should be examined in event log"
                // on some XML problem
                // and this happens (and is fatal) even if we have the all the handl_XXX events implemented
                XmlSerializer serializer = new XmlSerializer(typeof(FormStatePersist), typesForXml);
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes))
                {
                    return (FormStatePersist)serializer.Deserialize(ms);
                }
            }
            catch (InvalidOperationException)
            {
                // A fresh instance here has size 0x0 at (0,0) and no splitters, so RestoreToForm
                // on it changes neither size, location nor splitters.
                return new FormStatePersist();
            }
        }

        private void GetStateFromForm()
        {
            // Maximized or minimized bounds are skipped, so the last normal size, location and
            // splitters stay recorded.
            if (Form.WindowState == FormWindowState.Normal)
            {
                Size = Form.Size;
                Location = Form.Location;
                GetSplitterLocationsFromForm();
            }
            // don't set Size or Location
        }

        private void GetSplitterLocationsFromForm()
        {
            if (layoutControl == null)
                return;

            if (SplitterLocations == null)
                SplitterLocations = new List<SplitterLocation>();
            // The list is rebuilt from scratch on each call, in the order of layoutControl.Items.
            SplitterLocations.Clear();
            foreach (BaseLayoutItem item in layoutControl.Items)
            {
                SplitterItem splitter = item as SplitterItem;
                if (splitter != null)
                {
                    SplitterLocations.Add( new SplitterLocation { Name = splitter.Name, Location = splitter.Location });
                }
            }
        }

        private void RestoreSplitterLocationsToForm()
        {
            if (layoutControl == null)
                return;

            if (SplitterLocations == null || SplitterLocations.Count == 0)
                return;

            Dictionary<string, Point> restoreLocation = new Dictionary<string,Point>();
            foreach (SplitterLocation location in SplitterLocations)
            {
                // With duplicate names the last saved position wins; splitters that have no saved
                // entry keep their current place.
                restoreLocation[location.Name] = location.Location;
            }

            foreach (BaseLayoutItem item in layoutControl.Items)
            {
                SplitterItem splitter = item as SplitterItem;
                if (splitter != null)
                {
                    Point value;
                    if (restoreLocation.TryGetValue(splitter.Name, out value))
                    {
                        splitter.Location = value;
                    }
                }
            }
        }

        /// <summary>
        /// Extra types passed to every XmlSerializer in this class.
        /// </summary>
        private static Type[] typesForXml = new Type[] { typeof(SplitterLocation) };
    }

    public class SplitterLocation
    {
        public string Name { get; set; }
        public Point Location { get; set; }

        public bool EqualTo( SplitterLocation other )
        {
            // Point equality compares X and Y, so both the name and the position must match.
            return (Name == other.Name && Location == other.Location);
        }

        /// <summary>
        /// A copy with the location passed through the given conversion (pixels to DIP or back).
        /// </summary>
        public SplitterLocation CopyAndTransform( Func<Point, Point> transform )
        {
            // Builds a new SplitterLocation and leaves this one unchanged.
            return new SplitterLocation { Name = Name, Location = transform(Location) };
        }
    }

    /// <summary>
    /// Whether a named group of the form was expanded.
    /// </summary>
    public class GroupExpansionState
    {
        public string Name { get; set; }
        public bool Expanded { get; set; }
    }

    /// <summary>
    /// The page a named tabbed group of the form showed.
    /// </summary>
    public class TabGroupSelectedPage
    {
        public string Name { get; set; }
        public int SelectedIndex { get; set; }
    }

    /// <summary>
    /// The DIP-to-pixel factors (x, y) a form state was recorded with, in a form the XML
    /// serializer stores.
    /// </summary>
    public class DipToPixelConversion
    {
        /// <summary>
        /// Factors of 1.0 on both axes; XmlSerializer also starts from these before it reads stored
        /// values.
        /// </summary>
        public DipToPixelConversion()
            : this(new double[] { 1.0, 1.0 })
        {
        }

        public DipToPixelConversion( double[] factors )
        {
            // factors needs at least two entries; any entries after the second are ignored.
            X = factors[0];
            Y = factors[1];
        }

        public double X { get; set; }
        public double Y { get; set; }

        public double[] GetFactors()
        {
            // Returns a new array on each call, so changing it leaves X and Y untouched.
            return new double[] { X, Y };
        }
    }
}
