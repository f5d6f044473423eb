/*
 * Tab page that shows feature classes as a checked list. SetAccessFeatureClasses fills the list
 * from a map of each feature class to its initial checked state. AccessEnabledFeatureClasses reads
 * back the classes whose items are checked, recovering each one from its item's Tag.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events.EventArgs;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Templates.Properties;

namespace Autodesk.Map.IM.Templates.Forms.Web.Tabs
{
    public partial class TabAccess : TabPage
    {
        public TabAccess()
        {
            InitializeComponent();


        }

        /// <summary>
        /// Builds a new list on every read, so callers get a snapshot; it is empty when nothing is
        /// checked or the list is empty.
        /// </summary>
        public ICollection<FeatureClass> AccessEnabledFeatureClasses
        {
            get
            {
                List<FeatureClass> featureClasses = new List<FeatureClass>();
                foreach (CheckedListBoxItem item in this.lstBoxFeatureClasses.Items)
                {
                    if (item.Checked)
                    {
                        // The cast relies on Tag holding the FeatureClass stored by
                        // SetAccessFeatureClasses.
                        featureClasses.Add((FeatureClass)item.Tag);
                    }
                }
                return featureClasses;
            }
        }

        public void SetAccessFeatureClasses(HashMap<FeatureClass, bool> featureClasses)
        {
            // Clearing first replaces the previous template's classes rather than appending to
            // them.
            this.lstBoxFeatureClasses.Items.Clear();
            foreach (FeatureClass featureClass in featureClasses.Keys)
            {
                // The class ID as text is the item key, the caption is shown, and the map's bool
                // sets the initial check.
                this.lstBoxFeatureClasses.Items.Add(featureClass.ID.ToString(), featureClass.Caption, featureClass, featureClasses[featureClass]);
            }
        }

    }
}
