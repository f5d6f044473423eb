/*
 * Shows relations as read-only multi-line text in a tab page; callers clear the box and then
 * append one block per relation.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Templates.Properties;

namespace Autodesk.Map.IM.Templates.Forms.Web.Tabs
{
    public class TabRelations : TabPage
    {
        private System.ComponentModel.IContainer components;

        private GroupBox gbxRelations;
        private TextBox tbxRelations;

        public TabRelations()
        {
            InitializeComponent();
        }

        public void ClearRelationsTextBox()
        {
            tbxRelations.Text = string.Empty;
        }

        /// <summary>
        /// Appends rather than replaces: the parent caption followed by the formatted parent column
        /// text, a line break, the formatted child caption and child column, and then a blank line
        /// that separates the block from the next one. relation must not be null.
        /// </summary>
        public void AddRelationToRelationsTab(string partentFeatureCaption, string childFeatureCaption, Relation relation)
        {
            tbxRelations.Text += partentFeatureCaption;
            tbxRelations.Text += string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Templates.Properties.Resources.RealtionTextHasRelation, relation.ParentColumnName);
            tbxRelations.Text += Environment.NewLine;
            tbxRelations.Text += string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Templates.Properties.Resources.RelationTextFeature, childFeatureCaption, relation.ChildColumnName);
            tbxRelations.Text += Environment.NewLine;
            tbxRelations.Text += Environment.NewLine;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabRelations));
            gbxRelations = new GroupBox();
            tbxRelations = new TextBox();

            gbxRelations.Controls.Add(tbxRelations);
            resources.ApplyResources(gbxRelations, "gbxRelations");

            resources.ApplyResources(tbxRelations, "tbxRelations");
            tbxRelations.MultiLine = true;
            tbxRelations.ReadOnly = true;

            ContainerName = "tbxRelations";
           
            Controls.Add(gbxRelations);
            resources.ApplyResources(this, "$this");
        }
    }
}
