/*
 * Hosts an administration page with four tabs (definitions, statements, categories and preview)
 * for the tree explorer of the current document's connection. On first activation it caches that
 * explorer and hands itself to each page control as MainForm, so the pages can reach the explorer
 * and switch tabs. Each create button first calls the matching page's AskForSave(false), then
 * builds a new object, adds it to the explorer's collection, selects it on its page and brings
 * that tab forward. The designer code sets every page's MainForm to null, so the pages only get
 * their link back to this form when the first-activation handler runs.
 */
#pragma warning disable CS0169, CS0414, CS0108, CS1591, IDE1006
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Data.Explorer;
using System.Drawing.Drawing2D;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.Explorer.Administrator
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : DocumentAdminPage
	{

		internal static readonly Color ControlChangedColor = Color.PaleGoldenrod;

		#region Member Variables
		/// <summary>
		/// Null until the first-activation handler runs; Explorer returns null before then, and the
		/// New* methods would throw on the null collection.
		/// </summary>
		private Autodesk.Map.IM.Data.Explorer.TreeExplorer explorer;
		/// <summary>
		/// Designer container; it is null unless components are added to it, which is why Dispose
		/// checks it first.
		/// </summary>
		private System.ComponentModel.Container components;
		internal System.Windows.Forms.TabControl tabControl1;
		internal System.Windows.Forms.TabPage tpDefinitions;
		private StatementsControl statementsControl1;
		private DefinitionsControl definitionsControl1;
		private System.Windows.Forms.TabPage tpStatements;
		internal System.Windows.Forms.TabPage tpCategories;
		private CategoriesControl categoriesControl1;
		private System.Windows.Forms.TabPage tpPreview;
		private PreviewControl previewControl1;
		private System.Windows.Forms.GroupBox gbxExplorerConfigurator;
		private System.Windows.Forms.Panel pnlTitle;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Panel pnlCreateDefinition;
		private System.Windows.Forms.Button buttonCreateDefinition;
		private System.Windows.Forms.Panel pnlCreateStatement;
		private System.Windows.Forms.Button buttonCreateStatement;
		private System.Windows.Forms.Panel pnlCreateCategory;
		private System.Windows.Forms.Button buttonCreateCategory;
		#endregion

		#region Constructor
		public MainForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Overriden events from the base class

        /// <summary>
        /// Event raised when this control is initialized for the first
        /// time.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Title and menu text come from localized resources and are set on Load, before the
            // document connection is read.
            Text = Resources.ExplorerConfigurator;
            MenuItemText = Resources.MenuItemExplorerConfigurator;
        }

        /// <summary>
        /// Event raised when this control is activated after being initialized.
        /// </summary>
        private void MainForm_ActivatedFirstTime(object sender, EventArgs e)
        {
            // Read here rather than in the constructor because Document and its Connection are
            // used only once the page is activated.
            explorer = Document.Connection.TreeExplorer;
            // Overwrites the null MainForm that InitializeComponent assigned to each page control.
            StatementsControl.MainForm = this;
            DefinitionsControl.MainForm = this;
            CategoriesControl.MainForm = this;
            previewControl1.MainForm = this;
            // Guest users get the whole page disabled, so every tab and button is inert for them.
            Enabled = !Document.Connection.IsGuestUser;
        }

        /// <summary>
        /// Returns tree explorer of the current active document.
        /// </summary>
        public TreeExplorer Explorer
        {
            get { return explorer; }
        }

        /// <summary>
        /// Returns Categories Page of MainForm.
        /// </summary>
        public CategoriesControl CategoriesControl
        {
            get { return categoriesControl1; }
        }

        /// <summary>
        /// Returns Statements Page of MainForm.
        /// </summary>
        public StatementsControl StatementsControl
        {
            get { return statementsControl1; }
        }

        /// <summary>
        /// Returns the definition page of the main form.
        /// </summary>
        public DefinitionsControl DefinitionsControl
        {
            get { return definitionsControl1; }
        }
        #endregion

        #region Public Methods and Private Methods

        /// <summary>
        /// Creates a new statement.
        /// </summary>
        internal void NewStatement()
        {
            // A statement is stamped with the application's current username, whereas definitions
            // and categories get a generated name.
            TreeStatement ts = new TreeStatement(explorer, this.Application.Username);
            // The new object is added to the explorer's collection before being selected, so the
            // page shows an object that is already registered.
            explorer.Statements.Add(ts);
            StatementsControl.SelectedStatement = ts;
            SelectTabPage(tpStatements);
        }

        /// <summary>
        /// Creates a new definition.
        /// </summary>
        internal void NewDefinition()
        {
            // GetNewName is called before the definition is added, so the name is derived from the
            // explorer's contents as they are at that moment.
            TreeDefinition td = new TreeDefinition(explorer, TreeDefinition.GetNewName(explorer));
            explorer.Definitions.Add(td);
            DefinitionsControl.SelectedObject = td;
            SelectTabPage(tpDefinitions);
        }

        /// <summary>
        /// Creates a new category.
        /// </summary>
        internal void NewCategory()
        {
            TreeCategory tc = new TreeCategory(explorer, TreeCategory.GetNewName(explorer));
            explorer.Categories.Add(tc);
            CategoriesControl.SelectedCategory = tc;
            SelectTabPage(tpCategories);
        }

        /// <summary>
        /// Selects a tab page in the tab control of this control.
        /// </summary>
        /// <param name="tp">tab page.</param>
        internal void SelectTabPage(TabPage tp)
        {
            // Setting SelectedTab to a page that is not in tabControl1 would leave the visible tab
            // unchanged.
            tabControl1.SelectedTab = tp;
        }

        #endregion

        #region Events
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic whose key is stored in the resources.
            this.Application.ShowHelp(Resources.help_AdminMainForm);
        }

        private void buttonCreateDefinition_Click(object sender, EventArgs e)
        {
            // Gives the current page a chance to save its pending edits before the new object
            // replaces the selection.
            DefinitionsControl.AskForSave(false);
            NewDefinition();
        }

        private void buttonCreateStatement_Click(object sender, EventArgs e)
        {
            StatementsControl.AskForSave(false);
            NewStatement();
        }

        private void buttonCreateCategory_Click(object sender, EventArgs e)
        {
            CategoriesControl.AskForSave(false);
            NewCategory();
        }

        #endregion

        /// <summary>
        /// Only the designer container is disposed here; child controls are released by the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Builds the control tree and applies localized sizes and text from the resource file,
		/// with layout suspended until every control has been added.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpDefinitions = new System.Windows.Forms.TabPage();
			this.definitionsControl1 = new DefinitionsControl();
			this.pnlCreateDefinition = new System.Windows.Forms.Panel();
			this.buttonCreateDefinition = new System.Windows.Forms.Button();
			this.tpStatements = new System.Windows.Forms.TabPage();
			this.statementsControl1 = new StatementsControl();
			this.pnlCreateStatement = new System.Windows.Forms.Panel();
			this.buttonCreateStatement = new System.Windows.Forms.Button();
			this.tpCategories = new System.Windows.Forms.TabPage();
			this.categoriesControl1 = new CategoriesControl();
			this.pnlCreateCategory = new System.Windows.Forms.Panel();
			this.buttonCreateCategory = new System.Windows.Forms.Button();
			this.tpPreview = new System.Windows.Forms.TabPage();
			this.previewControl1 = new PreviewControl();
			this.gbxExplorerConfigurator = new System.Windows.Forms.GroupBox();
			this.pnlTitle = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tpDefinitions.SuspendLayout();
			this.pnlCreateDefinition.SuspendLayout();
			this.tpStatements.SuspendLayout();
			this.pnlCreateStatement.SuspendLayout();
			this.tpCategories.SuspendLayout();
			this.pnlCreateCategory.SuspendLayout();
			this.tpPreview.SuspendLayout();
			this.gbxExplorerConfigurator.SuspendLayout();
			this.pnlTitle.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpDefinitions);
			this.tabControl1.Controls.Add(this.tpStatements);
			this.tabControl1.Controls.Add(this.tpCategories);
			this.tabControl1.Controls.Add(this.tpPreview);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tpDefinitions
			// 
			this.tpDefinitions.Controls.Add(this.definitionsControl1);
			this.tpDefinitions.Controls.Add(this.pnlCreateDefinition);
			resources.ApplyResources(this.tpDefinitions, "tpDefinitions");
			this.tpDefinitions.Name = "tpDefinitions";
			// 
			// definitionsControl1
			// 
			resources.ApplyResources(this.definitionsControl1, "definitionsControl1");
			this.definitionsControl1.MainForm = null;
			this.definitionsControl1.Name = "definitionsControl1";
			this.definitionsControl1.SelectedObject = null;
			// 
			// pnlCreateDefinition
			// 
			this.pnlCreateDefinition.Controls.Add(this.buttonCreateDefinition);
			resources.ApplyResources(this.pnlCreateDefinition, "pnlCreateDefinition");
			this.pnlCreateDefinition.Name = "pnlCreateDefinition";
			// 
			// buttonCreateDefinition
			// 
			resources.ApplyResources(this.buttonCreateDefinition, "buttonCreateDefinition");
			this.buttonCreateDefinition.Name = "buttonCreateDefinition";
			this.buttonCreateDefinition.UseVisualStyleBackColor = true;
			this.buttonCreateDefinition.Click += new System.EventHandler(this.buttonCreateDefinition_Click);
			// 
			// tpStatements
			// 
			this.tpStatements.Controls.Add(this.statementsControl1);
			this.tpStatements.Controls.Add(this.pnlCreateStatement);
			resources.ApplyResources(this.tpStatements, "tpStatements");
			this.tpStatements.Name = "tpStatements";
			// 
			// statementsControl1
			// 
			resources.ApplyResources(this.statementsControl1, "statementsControl1");
			this.statementsControl1.MainForm = null;
			this.statementsControl1.Name = "statementsControl1";
			this.statementsControl1.SelectedStatement = null;
			// 
			// pnlCreateStatement
			// 
			this.pnlCreateStatement.Controls.Add(this.buttonCreateStatement);
			resources.ApplyResources(this.pnlCreateStatement, "pnlCreateStatement");
			this.pnlCreateStatement.Name = "pnlCreateStatement";
			// 
			// buttonCreateStatement
			// 
			resources.ApplyResources(this.buttonCreateStatement, "buttonCreateStatement");
			this.buttonCreateStatement.Name = "buttonCreateStatement";
			this.buttonCreateStatement.UseVisualStyleBackColor = true;
			this.buttonCreateStatement.Click += new System.EventHandler(this.buttonCreateStatement_Click);
			// 
			// tpCategories
			// 
			this.tpCategories.Controls.Add(this.categoriesControl1);
			this.tpCategories.Controls.Add(this.pnlCreateCategory);
			resources.ApplyResources(this.tpCategories, "tpCategories");
			this.tpCategories.Name = "tpCategories";
			// 
			// categoriesControl1
			// 
			resources.ApplyResources(this.categoriesControl1, "categoriesControl1");
			this.categoriesControl1.MainForm = null;
			this.categoriesControl1.Name = "categoriesControl1";
			this.categoriesControl1.SelectedCategory = null;
			// 
			// pnlCreateCategory
			// 
			this.pnlCreateCategory.Controls.Add(this.buttonCreateCategory);
			resources.ApplyResources(this.pnlCreateCategory, "pnlCreateCategory");
			this.pnlCreateCategory.Name = "pnlCreateCategory";
			// 
			// buttonCreateCategory
			// 
			resources.ApplyResources(this.buttonCreateCategory, "buttonCreateCategory");
			this.buttonCreateCategory.Name = "buttonCreateCategory";
			this.buttonCreateCategory.UseVisualStyleBackColor = true;
			this.buttonCreateCategory.Click += new System.EventHandler(this.buttonCreateCategory_Click);
			// 
			// tpPreview
			// 
			this.tpPreview.Controls.Add(this.previewControl1);
			resources.ApplyResources(this.tpPreview, "tpPreview");
			this.tpPreview.Name = "tpPreview";
			// 
			// previewControl1
			// 
			resources.ApplyResources(this.previewControl1, "previewControl1");
			this.previewControl1.MainForm = null;
			this.previewControl1.Name = "previewControl1";
			// 
			// gbxExplorerConfigurator
			// 
			this.gbxExplorerConfigurator.Controls.Add(this.tabControl1);
			this.gbxExplorerConfigurator.Controls.Add(this.pnlTitle);
			resources.ApplyResources(this.gbxExplorerConfigurator, "gbxExplorerConfigurator");
			this.gbxExplorerConfigurator.Name = "gbxExplorerConfigurator";
			this.gbxExplorerConfigurator.TabStop = false;
			// 
			// pnlTitle
			// 
			this.pnlTitle.Controls.Add(this.lblTitle);
			this.pnlTitle.Controls.Add(this.buttonHelp);
			resources.ApplyResources(this.pnlTitle, "pnlTitle");
			this.pnlTitle.Name = "pnlTitle";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.gbxExplorerConfigurator);
			this.Name = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ActivatedFirstTime += new System.EventHandler(this.MainForm_ActivatedFirstTime);
			this.tabControl1.ResumeLayout(false);
			this.tpDefinitions.ResumeLayout(false);
			this.pnlCreateDefinition.ResumeLayout(false);
			this.tpStatements.ResumeLayout(false);
			this.pnlCreateStatement.ResumeLayout(false);
			this.tpCategories.ResumeLayout(false);
			this.pnlCreateCategory.ResumeLayout(false);
			this.tpPreview.ResumeLayout(false);
			this.gbxExplorerConfigurator.ResumeLayout(false);
			this.pnlTitle.ResumeLayout(false);
			this.pnlTitle.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
