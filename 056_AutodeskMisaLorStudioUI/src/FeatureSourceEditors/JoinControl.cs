/*
 * Edits a feature source's extensions, their attribute relates and their calculated properties
 * through a tree beside a property panel. SetFeatureSource must come before
 * GetChainedFeatureClasses or the extension name checks, which read the stored feature source; it
 * also gives the tree the feature source and this control. Selecting a node shows one of four
 * docked panels and hands it the node's object. The property panels receive this control so they
 * can look up feature classes and ask for free names, and those lookups go through the feature
 * source editor found above this control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// Editor for a feature source's joins and calculations. The tree on the left picks an
    /// extension, a relate or a calculated property, and the matching panel is shown on the right.
    /// It also hands out names that no feature class, extension, relate or calculation uses yet.
    /// </summary>
    [ToolboxItem(false)]
    public class JoinControl : UserControl
    {
        private JoinControlTree joinControlTree;
        private Panel panelProperties;
        private ExtensionProperties extensionProperties;
        private RelateProperties relateProperties;
        private CalculationProperties calculationProperties;
        private DefaultExtension defaultExtension;
        private Splitter splitter1;
        /// <summary>
        /// Null until SetFeatureSource is called.
        /// </summary>
        private FeatureSource featureSource;

        public JoinControl()
        {
            InitializeComponent();
            // Each property panel gets this control for class lookups and name generation.
            this.extensionProperties.JoinControl = this;
            this.relateProperties.JoinControl = this;
            this.calculationProperties.JoinControl = this;
        }

        public void SetFeatureSource(FeatureSource featureSource)
        {
            this.featureSource = featureSource;
            joinControlTree.FeatureSource = featureSource;
            joinControlTree.JoinControl = this;
        }

        private void joinControlTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node's tag type picks the panel: an Extension, Relate or CalculatedProperty
            // shows its own panel, and any other tag, null included, shows the default panel.
            object tag = e.Node.Tag;
            extensionProperties.Visible = tag is Extension;
            relateProperties.Visible = tag is Relate;
            calculationProperties.Visible = tag is CalculatedProperty;
            defaultExtension.Visible = !(tag is Extension || tag is Relate || tag is CalculatedProperty);
            if (tag is Extension)
                extensionProperties.Extension = (Extension)tag;
            else if (tag is Relate)
                relateProperties.Relate = (Relate)tag;
            else if (tag is CalculatedProperty)
                calculationProperties.Calculation = (CalculatedProperty)tag;
        }

        /// <summary>
        /// The feature class with the given qualified name in the given resource; a null resource
        /// means the resource being edited.
        /// </summary>
        public FeatureClass GetFeatureClass(string resourceId, string theClass)
        {
            // A null resource id becomes the id of the enclosing resource control's resource; if
            // that control has no resource info yet, the id stays null.
            if (resourceId == null)
            {
                ResourceControl resourceControl = ResourceControl.FindResourceControl(this);
                if (resourceControl.ResourceInfo != null)
                    resourceId = resourceControl.ResourceInfo.ToString();
            }

            // The editor may return null; a class is matched only on an exact qualified name.
            List<FeatureClass> classes = FeatureSourceEditor.FindFeatureSourceEditor(this).GetFeatureClasses(resourceId, theClass);
            if (classes != null)
            {
                foreach (FeatureClass fc in classes)
                {
                    if (fc.QualifiedName == theClass)
                        return fc;
                }
            }
            return null;
        }

        /// <summary>
        /// The joined classes of the feature source, keyed by relate name; each value is a list
        /// keyed by the joined class's qualified name, holding that class.
        /// </summary>
        public SortedList GetChainedFeatureClasses()
        {
            // Keys stay sorted by relate name.
            SortedList chained = new SortedList();
            foreach (Extension extension in featureSource.GetExtensions())
            {
                foreach (Relate relate in extension.GetAttributeRelates())
                {
                    // Relates with no name or no attribute class are skipped, and a relate name
                    // already added wins: two extensions each holding a relate named R keep only
                    // the first one met.
                    if (relate.Name == null || chained.ContainsKey(relate.Name) || string.IsNullOrEmpty(relate.AttributeClass))
                        continue;
                    FeatureClass joined = GetFeatureClass(relate.ResourceId, relate.AttributeClass);
                    // A relate whose joined class cannot be found is left out rather than listed
                    // with a null class.
                    if (joined == null)
                        continue;
                    SortedList classes = new SortedList();
                    classes.Add(relate.AttributeClass, joined);
                    chained.Add(relate.Name, classes);
                }
            }
            return chained;
        }

        /// <summary>
        /// A name is taken if a feature class of the resource or an extension already has it.
        /// </summary>
        public bool IsUniqueExtensionName(string name)
        {
            // The feature class check compares the plain Name, not the qualified name.
            List<FeatureClass> classes = FeatureSourceEditor.FindFeatureSourceEditor(this).GetCurrentResourceFeatureClasses(name, false);
            if (classes != null)
            {
                foreach (FeatureClass fc in classes)
                {
                    if (fc.Name == name)
                        return false;
                }
            }
            foreach (Extension extension in featureSource.GetExtensions())
            {
                if (extension.Name == name)
                    return false;
            }
            return true;
        }

        public bool IsUniqueRelateName(Extension extension, string name)
        {
            // Only the given extension's relates are checked, so a name used in another extension
            // still counts as free.
            foreach (Relate relate in extension.GetAttributeRelates())
            {
                if (relate.Name == name)
                    return false;
            }
            return true;
        }

        public bool IsUniqueCalculationName(Extension extension, string name)
        {
            // As with relates, calculation names are only compared within the one extension.
            foreach (CalculatedProperty calculation in extension.GetCalculations())
            {
                if (calculation.Name == name)
                    return false;
            }
            return true;
        }

        public string GenerateUniqueExtensionName(string name)
        {
            return GenerateUniqueName(name, IsUniqueExtensionName);
        }

        public string GenerateUniqueRelateName(Extension extension, string name)
        {
            return GenerateUniqueName(name, n => IsUniqueRelateName(extension, n));
        }

        public string GenerateUniqueCalculationName(Extension extension, string name)
        {
            return GenerateUniqueName(name, n => IsUniqueCalculationName(extension, n));
        }

        /// <summary>
        /// The name itself if free, else the name followed by " (2)", " (3)"... until one is free.
        /// </summary>
        private static string GenerateUniqueName(string name, Predicate<string> isUnique)
        {
            // Each suffix is appended to the original name, never to a previous try: with Parcels
            // and Parcels (2) taken, the loop tries Parcels, then Parcels (2), then returns
            // Parcels (3).
            string newName = name;
            int suffix = 2;
            while (!isUnique(newName))
                newName = name + " (" + suffix++ + ")";
            return newName;
        }

        /// <summary>
        /// True when the dragged data is exactly one feature source from the site explorer.
        /// </summary>
        public static bool ContainsFeatureSourceResource(IDataObject data)
        {
            const string format = "Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData";
            // With autoConvert false, the data must carry this exact format, the site explorer's
            // transfer data type name.
            if (!data.GetDataPresent(format, false))
                return false;
            SiteExplorer.TransferData transferData = (SiteExplorer.TransferData)data.GetData(format);
            // A drag of one feature source together with a folder, or of two resources, is
            // rejected.
            return transferData.transferResources.Count == 1 && transferData.transferFolders.Count == 0
                && ((ResourceInfo)transferData.transferResources[0]).ResourceType.Equals(ResourceType.FeatureSource);
        }

        /// <summary>
        /// Only the default panel starts visible. Adding the fill panel before the splitter and the
        /// left-docked tree lets the tree and splitter take the left edge first, and the panel
        /// fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelProperties = new Panel();
            this.relateProperties = new RelateProperties();
            this.extensionProperties = new ExtensionProperties();
            this.calculationProperties = new CalculationProperties();
            this.defaultExtension = new DefaultExtension();
            this.splitter1 = new Splitter();
            this.joinControlTree = new JoinControlTree();
            this.panelProperties.SuspendLayout();
            this.SuspendLayout();
            this.relateProperties.Dock = DockStyle.Fill;
            this.relateProperties.Visible = false;
            this.extensionProperties.Dock = DockStyle.Fill;
            this.extensionProperties.Visible = false;
            this.calculationProperties.Dock = DockStyle.Fill;
            this.calculationProperties.Visible = false;
            this.defaultExtension.Dock = DockStyle.Fill;
            this.panelProperties.Controls.Add(this.relateProperties);
            this.panelProperties.Controls.Add(this.extensionProperties);
            this.panelProperties.Controls.Add(this.calculationProperties);
            this.panelProperties.Controls.Add(this.defaultExtension);
            this.panelProperties.Dock = DockStyle.Fill;
            this.panelProperties.Name = "panelProperties";
            this.splitter1.Dock = DockStyle.Left;
            this.splitter1.Name = "splitter1";
            this.joinControlTree.Dock = DockStyle.Left;
            this.joinControlTree.Width = 200;
            this.joinControlTree.Name = "joinControlTree";
            this.joinControlTree.AfterSelect += new TreeViewEventHandler(this.joinControlTree_AfterSelect);
            this.Controls.Add(this.panelProperties);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.joinControlTree);
            this.Name = "JoinControl";
            this.Size = new System.Drawing.Size(500, 240);
            this.panelProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
