/*
 * Edits the print layouts of one WebLayoutPrintCommand: a tree lists the resource IDs of the
 * command's layouts, and a browse button lets the user choose from all available layouts.
 * Assigning Command swaps event subscriptions so the tree is rebuilt whenever the command's
 * properties or its PrintLayouts collection change. Edits go through the command handler found for
 * this control, as one clear command followed by a composite of adds. Each of those steps raises
 * the collection event that refreshes the tree. Resizing stretches the tree up to a maximum width
 * and keeps the button beside it.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using System.Collections;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    [ToolboxItem(false)]
    public class WebLayoutPrintCommandParams : UserControl
    {
        #region private members
        /// <summary>
        /// The command being edited, or null; it is set only through the Command property so that
        /// event subscriptions stay paired.
        /// </summary>
        private WebLayoutPrintCommand command; 
        #endregion
        #region private components

        /// <summary>
        /// Never assigned here, so Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion
        #region controls
        private System.Windows.Forms.Label labelPrintLayoutOptions;
        private TreeView treeViewPrintLayoutOptions;
        private Button buttonBrowsePrintLayouts;
        #endregion
        #region constructors
        public WebLayoutPrintCommandParams()
        {
            InitializeComponent();
        }
        #endregion
        #region private methods
        /// <summary>
        /// Deregisters first so a repeat call never leaves two handlers on the same events;
        /// removing a newly built delegate works because delegates to the same method and target
        /// compare equal.
        /// </summary>
        private void RegisterControls()
        {
            DeregisterControls();

            if (this.command != null)
            {
                this.command.PropertyChanged += new ModelObjectPropertyChangeEventHandler(CommandChanged);
                this.command.PrintLayouts.CollectionChanged += new ModelObjectCollectionChangeEventHandler(PrintLayouts_CollectionChanged);
            }
        }

        /// <summary>
        /// Must run while the field still refers to the old command, which is why the Command
        /// setter calls it before assigning.
        /// </summary>
        private void DeregisterControls()
        {
            if (this.command != null)
            {
                this.command.PropertyChanged -= new ModelObjectPropertyChangeEventHandler(CommandChanged);
                this.command.PrintLayouts.CollectionChanged -= new ModelObjectCollectionChangeEventHandler(PrintLayouts_CollectionChanged);
            }
        }

        /// <summary>
        /// Rebuilds the tree from scratch. With a null command the tree is empty and Browse is
        /// disabled; with an empty collection a single localized placeholder node appears. The tree
        /// is Sorted, so nodes show in text order, not collection order.
        /// </summary>
        private void UpdateControls()
        {
            this.buttonBrowsePrintLayouts.Enabled = (this.command != null);
            this.treeViewPrintLayoutOptions.Nodes.Clear();

            if (this.command != null)
            {
                if (this.command.PrintLayouts.Count > 0)
                {
                    foreach (WebLayoutResourceReference printLayout in this.command.PrintLayouts)
                    {
                        TreeNode printLayoutNode = new TreeNode(printLayout.ResourceId);
                        this.treeViewPrintLayoutOptions.Nodes.Add(printLayoutNode);
                    }
                }
                else
                {
                    this.treeViewPrintLayoutOptions.Nodes.Add(LocalizedStrings.GetString("WebLayoutPrintCommandParams.NoPrintLayouts"));
                }
            }
        }

        #endregion

        #region event handlers
        /// <summary>
        /// Any property change on a print command rebuilds the tree; other senders are ignored.
        /// </summary>
        private void CommandChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (sender is WebLayoutPrintCommand)
            {
                UpdateControls();
            }
        }
        #endregion

        #region protected methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the label, a flat sorted tree without lines or expanders, and the browse button
        /// from resources, and wires the button click and the control's Resize handler.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(WebLayoutPrintCommandParams));
            this.labelPrintLayoutOptions = new System.Windows.Forms.Label();
            this.treeViewPrintLayoutOptions = new System.Windows.Forms.TreeView();
            this.buttonBrowsePrintLayouts = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPrintLayoutOptions
            // 
            resources.ApplyResources(this.labelPrintLayoutOptions, "labelPrintLayoutOptions");
            this.labelPrintLayoutOptions.Name = "labelPrintLayoutOptions";
            // 
            // treeViewPrintLayoutOptions
            // 
            resources.ApplyResources(this.treeViewPrintLayoutOptions, "treeViewPrintLayoutOptions");
            this.treeViewPrintLayoutOptions.FullRowSelect = true;
            this.treeViewPrintLayoutOptions.Name = "treeViewPrintLayoutOptions";
            this.treeViewPrintLayoutOptions.ShowLines = false;
            this.treeViewPrintLayoutOptions.ShowPlusMinus = false;
            this.treeViewPrintLayoutOptions.ShowRootLines = false;
            this.treeViewPrintLayoutOptions.Sorted = true;
            // 
            // buttonBrowsePrintLayouts
            // 
            resources.ApplyResources(this.buttonBrowsePrintLayouts, "buttonBrowsePrintLayouts");
            this.buttonBrowsePrintLayouts.Name = "buttonBrowsePrintLayouts";
            this.buttonBrowsePrintLayouts.Click += new System.EventHandler(this.buttonBrowsePrintLayouts_Click);
            // 
            // WebLayoutPrintCommandParams
            // 
            this.Controls.Add(this.buttonBrowsePrintLayouts);
            this.Controls.Add(this.treeViewPrintLayoutOptions);
            this.Controls.Add(this.labelPrintLayoutOptions);
            this.Name = "WebLayoutPrintCommandParams";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.WebLayoutPrintCommandParams_Resize);
            this.ResumeLayout(false);
        }
        #endregion

        #region public members
        /// <summary>
        /// Setting a different command deregisters from the old one, stores the new one, redraws,
        /// then registers; assigning the same command does nothing.
        /// </summary>
        public WebLayoutPrintCommand Command
        {
            get
            {
                return this.command;
            }
            set
            {
                if (this.command != value)
                {
                    DeregisterControls();
                    this.command = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Collects the IDs of every available layout and of the command's current layouts, and
        /// shows the selection dialog with both lists.
        /// </summary>
        private void buttonBrowsePrintLayouts_Click(object sender, EventArgs e)
        {
            ArrayList printLayouts = new ArrayList();

            WebLayoutPrintLayoutCollection availablePrintLayouts = new WebLayoutPrintLayoutCollection(true);

            if (availablePrintLayouts != null)
            {
                foreach (WebLayoutResourceReference printLayout in availablePrintLayouts)
                {
                    printLayouts.Add(printLayout.ResourceId);
                }
            }

            ArrayList selectedLayouts = new ArrayList();
            if (this.command != null && this.command.PrintLayouts != null)
            {
                foreach (WebLayoutResourceReference printLayout in this.command.PrintLayouts)
                {
                    selectedLayouts.Add(printLayout.ResourceId);
                }
            }

            WebLayoutSelectPrintLayoutsDialog dlgSelect = new WebLayoutSelectPrintLayoutsDialog(printLayouts, selectedLayouts);

            if (dlgSelect.ShowDialog() == DialogResult.OK)
            {
                // On OK, the command handler for this control is looked up and the collection is
                // replaced. A clear command is added ahead of the composite; then each selected ID
                // is wrapped in a new resource reference and added inside one composite named for
                // the change.
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

                commandHandler.AddCommand(new ModelObjectCollection.ClearItemsCommand(this.command.PrintLayouts, String.Empty));
                try
                {
                    commandHandler.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutPrintCommand.PrintLayoutsChange"));

                    selectedLayouts = dlgSelect.GetSelectedLayouts();

                    if (selectedLayouts != null)
                    {
                        foreach (string varPrintLayout in selectedLayouts)
                        {
                            WebLayoutResourceReference printLayout = new WebLayoutResourceReference();
                            printLayout.ResourceId = varPrintLayout;

                            commandHandler.AddCommand(new ModelObjectCollection.AddItemCommand(this.command.PrintLayouts, printLayout, String.Empty));
                        }
                    }
                }
                finally
                {
                    // Closes the composite even if an add throws.
                    commandHandler.EndCompositeCommand();
                }
            }
        }

        private void WebLayoutPrintCommandParams_Resize(object sender, EventArgs e)
        {
            // For example, client width 400, tree Left 100 and margin 10 give a width of 290, which is
            // then capped at MaxTextFieldWidth.
            int width = this.ClientSize.Width - treeViewPrintLayoutOptions.Left - MisaLorStudio.TextFieldRightMargin;
            if (width > MisaLorStudio.MaxTextFieldWidth)
            {
                width = MisaLorStudio.MaxTextFieldWidth;
            }
            this.treeViewPrintLayoutOptions.Width = width;
            // Keeps the button just right of the tree, BrowseButtonSpacing away.
            this.buttonBrowsePrintLayouts.Left = this.treeViewPrintLayoutOptions.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        /// <summary>
        /// Each clear or add on the collection rebuilds the tree, so the tree follows changes made
        /// through this control and through any other path.
        /// </summary>
        private void PrintLayouts_CollectionChanged(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            UpdateControls();
        }
        #endregion
    }
}
