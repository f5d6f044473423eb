/*
 * Shows a tree of a feature source's extensions and relates beside a properties panel. Selecting a
 * node shows the matching editor and hands it the node's object. The constructor gives the
 * extension and relate property controls a reference to this control, and SetFeatureSource passes
 * the source and the same reference to the tree. The class also supplies helpers: feature class
 * lookup through the enclosing FeatureSourceEditor, unique-name checks and generators for
 * extensions and relates, and a drag-drop test for a single feature source resource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// Keeps the control out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class JoinControl_old : UserControl
    {
        private System.ComponentModel.IContainer components;
        private JoinControlTree_old joinControlTree;
        private System.Windows.Forms.Panel panelProperties;
        private ExtensionProperties_old extensionProperties;
        private RelateProperties_old relateProperties;
        private DefaultExtension defaultExtension;
        private System.Windows.Forms.Splitter splitter1;
        /// <summary>
        /// Stays null until SetFeatureSource is called. IsUniqueExtensionName reads it.
        /// </summary>
        private FeatureSource featureSource;

        public JoinControl_old()
        {
            InitializeComponent();

            this.featureSource = null;
            this.extensionProperties.JoinControl = this;
            this.relateProperties.JoinControl = this;
        }

        /// <summary>
        /// Call this before using the tree or the extension-name helpers. The tree needs both the
        /// source and a back reference.
        /// </summary>
        public void SetFeatureSource(FeatureSource featureSource)
        {
            this.featureSource = featureSource;
            joinControlTree.FeatureSource = featureSource;
            joinControlTree.JoinControl = this;
        }

        private void joinControlTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node's Tag type decides which one of the three panels is visible. A Tag of any
            // other type, or null, shows the default panel.
            if (e.Node.Tag is Extension)
            {
                extensionProperties.Visible = true;
                relateProperties.Visible = false;
                defaultExtension.Visible = false;
                extensionProperties.Extension = e.Node.Tag as Extension;
            }
            else if (e.Node.Tag is Relate)
            {
                extensionProperties.Visible = false;
                relateProperties.Visible = true;
                defaultExtension.Visible = false;
                relateProperties.Relate = e.Node.Tag as Relate;
            }
            else
            {
                extensionProperties.Visible = false;
                relateProperties.Visible = false;
                defaultExtension.Visible = true;
            }
        }

        /// <summary>
        /// Get the feature class with the specified name from the given resource
        /// </summary>
        /// <param name="resourceId">The resource to search. Use null to search in the associated resource.</param>
        /// <param name="theClass">The qualified name of the class to retrieve.</param>
        /// <returns>The feature source class with the given name</returns>
        public FeatureClass GetFeatureClass(string resourceId, string theClass)
        {
            // Use a default resource id if none was given
            if (resourceId == null)
            {
                // A null resource id falls back to the resource of the enclosing ResourceControl.
                // If that control has no ResourceInfo, the id stays null.
                ResourceControl resourceControl = ResourceControl.FindResourceControl(this);
                if (resourceControl.ResourceInfo != null)
                    resourceId = resourceControl.ResourceInfo.ToString();
            }

            // Get all classes for the given resource
            List<FeatureClass> classes = FeatureSourceEditor.FindFeatureSourceEditor(this).GetFeatureClasses(resourceId, theClass);
            FeatureClass findClass = null;

            // Now make sure we have the exact one we want
            if (classes != null)
            {
                // The editor's list may hold more than the requested class. The first exact,
                // case-sensitive match on QualifiedName is returned; with no match or a null list,
                // the result is null.
                foreach (FeatureClass fc in classes)
                {
                    if (fc.QualifiedName == theClass)
                    {
                        findClass = fc;
                        break;
                    }
                }
            }

            return findClass;
        }

        /// <summary>
        /// A name is unique only if it matches no feature class name in the current resource and no
        /// existing extension name. Both comparisons are exact and case-sensitive.
        /// </summary>
        public bool IsUniqueExtensionName(string name)
        {
            bool isUnique = true;
            FeatureSourceEditor featureSourceEditor = FeatureSourceEditor.FindFeatureSourceEditor(this);

            List<FeatureClass> fcs = featureSourceEditor.GetCurrentResourceFeatureClasses(name, false);
            if (fcs != null)
            {
                foreach (FeatureClass fc in fcs)
                {
                    // Compares the short Name, not QualifiedName.
                    if (fc.Name == name)
                    {
                        isUnique = false;
                        break;
                    }
                }
            }

            if (isUnique)
            {
                foreach (Extension ext in featureSource.GetExtensions())
                {
                    if (ext.Name == name)
                    {
                        isUnique = false;
                        break;
                    }
                }
            }

            return isUnique;
        }

        /// <summary>
        /// An already unique name is returned unchanged. For example, if "Join" and "Join (2)" are
        /// taken, the result is "Join (3)".
        /// </summary>
        public string GenerateUniqueExtensionName(string name)
        {
            string newName = name;
            int suffix = 2;

            while (!IsUniqueExtensionName(newName))
            {
                // Each attempt is built from the original name, so suffixes never stack. The
                // postfix increment moves to the next number for the following pass.
                newName = name + " (" + suffix++ + ")";
            }

            return newName;
        }

        /// <summary>
        /// Only relates inside the given extension are checked, so the same relate name can appear
        /// under different extensions.
        /// </summary>
        public bool IsUniqueRelateName(Extension extension, string name)
        {
            bool isUnique = true;

            foreach (Relate relate in extension.GetAttributeRelates())
            {
                if (relate.Name == name)
                {
                    isUnique = false;
                    break;
                }
            }

            return isUnique;
        }

        public string GenerateUniqueRelateName(Extension extension, string name)
        {
            string newName = name;
            int suffix = 2;

            while (!IsUniqueRelateName(extension, newName))
            {
                newName = name + " (" + suffix++ + ")";
            }

            return newName;
        }

        /// <summary>
        /// True only when the data carries the site explorer transfer format with exactly one
        /// resource, no folders, and that resource is a FeatureSource. Any other data gives false.
        /// </summary>
        public static bool ContainsFeatureSourceResource(IDataObject data)
        {
            bool isFeatureSource = false;

            if (data.GetDataPresent("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData", false)) {
                Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData transferData = (Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData)data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData");

                if (transferData.transferResources.Count != 1 || transferData.transferFolders.Count > 0)
                    isFeatureSource = false;  // only support a single resource drag-drop
                else
                    isFeatureSource = ((ResourceInfo)transferData.transferResources[0]).ResourceType.Equals(ResourceType.FeatureSource);
            }

            return isFeatureSource;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JoinControl_old));
            this.panelProperties = new System.Windows.Forms.Panel();
            this.relateProperties = new RelateProperties_old();
            this.extensionProperties = new ExtensionProperties_old();
            this.defaultExtension = new DefaultExtension();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.joinControlTree = new JoinControlTree_old();
            this.panelProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelProperties
            // 
            this.panelProperties.Controls.Add(this.relateProperties);
            this.panelProperties.Controls.Add(this.extensionProperties);
            this.panelProperties.Controls.Add(this.defaultExtension);
            resources.ApplyResources(this.panelProperties, "panelProperties");
            this.panelProperties.Name = "panelProperties";
            // 
            // relateProperties
            // 
            resources.ApplyResources(this.relateProperties, "relateProperties");
            this.relateProperties.JoinControl = null;
            this.relateProperties.Name = "relateProperties";
            this.relateProperties.Relate = null;
            // 
            // extensionProperties
            // 
            resources.ApplyResources(this.extensionProperties, "extensionProperties");
            this.extensionProperties.Extension = null;
            this.extensionProperties.JoinControl = null;
            this.extensionProperties.Name = "extensionProperties";
            // 
            // defaultExtension
            // 
            resources.ApplyResources(this.defaultExtension, "defaultExtension");
            this.defaultExtension.Name = "defaultExtension";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // joinControlTree
            // 
            resources.ApplyResources(this.joinControlTree, "joinControlTree");
            this.joinControlTree.FeatureSource = null;
            this.joinControlTree.JoinControl = null;
            this.joinControlTree.Name = "joinControlTree";
            this.joinControlTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.joinControlTree_AfterSelect);
            // 
            // JoinControl_old
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelProperties);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.joinControlTree);
            this.Name = "JoinControl_old";
            this.panelProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
