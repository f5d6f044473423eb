#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;
using Autodesk.Map.IM.Plot.Components.PlotLibrary;

#endregion

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Form used to browse the library tree
    /// </summary>
    public partial class PltBrowseLocationForm : Form
    {

        private Type selectable;

        #region Constructor

        /// <summary>
        /// The empty CTOR needed for the design host.
        /// </summary>
        public PltBrowseLocationForm()
        {
            InitializeComponent();
            Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
            pltPlotLibrary.SelectionChanged += pltPlotLibrary_SelectionChanged;
            // Single selection is the default after the designer setup. Callers can set
            // MultiSelect afterwards.
            MultiSelect = false;
        }

        /// <summary>
        /// Constructor to be used with a project.
        /// </summary>
        /// <param name="plotConnection"></param>
        /// <param name="filter">A base filter of plot objects to be displayed to the user.</param>
        public PltBrowseLocationForm(IPlotConnection plotConnection, IPltFilter filter)
            : this()
        {

            // The default filters are cleared so that only the caller's filter decides which items
            // the tree shows.
            this.pltPlotLibrary.Filters.Clear();
            this.pltPlotLibrary.Filters.Add(filter);
            this.pltPlotLibrary.Connection = plotConnection;
        }

        #endregion
        #region Form event Handling

        /// <summary>
        /// ExpandNodes of Tree
        /// </summary>
        /// <param name="iPlotLibraryItem"></param>
        public void ExpandNodes(Type iPlotLibraryItem)
        {
            this.pltPlotLibrary.ExpandNodes(iPlotLibraryItem);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            ICollection<TreeNode> _selectedNodes = this.pltPlotLibrary.PlotTree.SelectedNodes;

            // The error icon is shown when none or several nodes are selected.
            if (_selectedNodes.Count != 1)
            {
                errorProvider.SetError(this.pltPlotLibrary, Properties.Resources.error_OnlyOneGroup);
                return;
            }
            else
            {
                // An empty string clears the error icon left by an earlier failed attempt.
                errorProvider.SetError(this.pltPlotLibrary, "");
            }
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns the selected Library location from the PltPlotLibrary Treeview.
        /// </summary>
        /// <returns>The selected <see cref="IPlotLibraryItem"/>.</returns>
        public IPlotLibraryItem LibraryLocation
        {
            get
            {
                IPlotLibraryItem location = null;

                // This uses the focused SelectedNode, not SelectedNodes, and returns null when
                // nothing is selected.
                TreeNode node = pltPlotLibrary.PlotTree.SelectedNode;
                if (node != null)
                {
                    location = node.GetLibraryItem<IPlotLibraryItem>();
                }

                return location;

            }
        }
        #endregion
      
        #region Properties

        /// <summary>
        /// Sets a string for the OK button
        /// </summary>
        [Localizable(true)]
        public string OkButtonText
        {
            set
            {
                this.btnOk.Text = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether multiple library items can be selected at once.</para>
        /// <para>Forwards the information to the underlying TreeView.</para>
        /// </summary>
        /// <value>
        /// true if multiple library items can be selected; otherwise, false for single selection.
        /// </value>
        /// <seealso cref="PltNodeCollection.MultiSelect"/>
        public bool MultiSelect
        {
            get { return this.pltPlotLibrary.PlotTree.MultiSelect; }
            set { this.pltPlotLibrary.PlotTree.MultiSelect = value; }
        }

        /// <summary>
        /// Provides access to the contained library.
        /// </summary>
        public PltPlotLibrary PlotLibrary
        {
            get { return this.pltPlotLibrary; }
        }

        /// <summary>
        /// The selectable item, only this Item could be selected.
        /// </summary>
        public Type Selectable
        {
            get
            {
                return selectable;
            }
            set
            {
                // Setting a type turns OK off until a selection contains an item of that type.
                this.btnOk.Enabled = false;
                selectable = value;
            }
        }
        private void pltPlotLibrary_SelectionChanged(object sender, PltSelectionChangedEventArgs<ICollection<IPlotLibraryItem>> e)
        {
            // When no type is set, selection changes leave the OK button as it is.
            if (null == Selectable)
            {
                return;
            }
            this.btnOk.Enabled = false;
            //Check if the selected item could be selected or not.
            //If there are multiple items and one of them could be selected, the ok button should still be Enabled. 
            foreach (IPlotLibraryItem s in e.SelectedItems)
            {
                Type sType = Selectable;
                // Subtypes and implementing types also match. One matching item is enough, even
                // when others in the selection do not match.
                if (sType.IsAssignableFrom(s.GetType()))
                {
                    this.btnOk.Enabled = true;
                    return;
                }
            }

        }
        #endregion

    }
}
