/*
 * Desktop user control that stacks one FeatureContainer grid per item of FeatureContainersData
 * inside a single panel. The constructor builds the panel, loads item settings and creates the
 * containers, then registers and applies the theme. Each container takes its title, height,
 * feature classes, visible columns and menus from its item, and is bound through SetDataSource so
 * that the item fills the grid. When a container resizes, the panel and control heights are
 * recomputed as the sum of all container heights.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms;
using Panel = System.Windows.Forms.Panel;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    public class FeatureContainersCtrlDesktop : WorkflowUserControlDesktop
    {
        #region UI Windows

        private Panel containerPanel;
        #endregion //UI Windows

        private FeatureContainersData FeatureContainersData
        {
            get { return Data as FeatureContainersData; }
        }

        public FeatureContainersCtrlDesktop(FeatureContainersData data)
            : base(data)
        {
            // Order matters: the panel must exist before containers are added to it, and
            // RefreshForTheme walks those containers, so it runs after they are created.
            InitializeComponent();

            InitialFeatureContainers();

            Register();

            RefreshForTheme();
        }

       private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureContainersCtrlDesktop));
            this.containerPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            resources.ApplyResources(this.containerPanel, "containerPanel");
            this.containerPanel.Name = "containerPanel";
            this.Controls.Add(this.containerPanel);
            this.Name = "FeatureContainersCtrlDesktop";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Only FeatureContainer children count. For example, containers of height 150 and 200 give
        /// 350 for both the panel and this control.
        /// </summary>
        private void ResetControlSize()
        {
            int totalHeight = 0;
            foreach (object control in containerPanel.Controls)
            {
                var container = control as FeatureContainer;
                if (container != null)
                {
                    totalHeight += container.Height;
                }
            }

            containerPanel.Height = totalHeight;

            // update controlDeskTop size
            Height = totalHeight;
        }


        private void InitialFeatureContainers()
        {
            // Each item's saved settings are loaded before any container reads the item's
            // properties.
            FeatureContainersData.RetrieveSettings();

            // Containers are added last item first; with DockStyle.Top the most recently added
            // control docks at the top, so item 0 ends up first on screen.
            for (int i = FeatureContainersData.Count; i > 0; i--)
            {
                FeatureContainer featureContainer = CreateFeatureContainer(FeatureContainersData[i - 1]);
                containerPanel.Controls.Add(featureContainer);
            }

            ResetControlSize();
        }


        private FeatureContainer CreateFeatureContainer(IFeatureContainerItem item)
        {
            // A feature of the first class with id -1 serves as the dynamic property template, so
            // each item needs at least one feature class.
            var featureContainer = new FeatureContainer
            {
                Name = item.Key,
                Document = WorkflowSupport.Document,
                Dock = DockStyle.Top,
                Visible = true,
                Resizable = item.Resizable,
                Expanded = item.Expanded,
                Height = item.Height,
                Title = item.Title,
                FeatureClasses = item.FeatureClasses,
                SecurityKey = Data.Key,
                SupportedDynamicPropertyItems =
                    new[] {new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(item.FeatureClasses[0], -1L))}
            };

            SetDisplayColumns(featureContainer.TBGridView.Columns, item.DisplayColumns);

            // Only the concrete TBGridView exposes the option dialog switch; other grid types keep
            // their default.
            var tbGridView = featureContainer.TBGridView as TBGridView;
            if (tbGridView != null)
            {
                tbGridView.ShowOptionDialogEntry = false;
            }

            featureContainer.ExtendMenu(item, item.Key);

            // The resize handler keeps the stacked height current, and history clicks are
            // forwarded to the item.
            featureContainer.Resize += FeatureContainer_Resize;
            featureContainer.HistoryClicked += item.HistoryClicked;

            // Data binding comes last, after columns and menus are set up.
            item.SetDataSource(featureContainer.Items);
            return featureContainer;
        }

        /// <summary>
        /// All columns are hidden first. The listed ones are then shown in list order with indexes
        /// 0, 1, and so on, and the rest get the following indexes so every DisplayIndex stays
        /// distinct. For example, the list FID, PlaceHolder on a five-column grid gives FID 0,
        /// PlaceHolder 1 and the other three 2 to 4.
        /// </summary>
        private void SetDisplayColumns(ITBGridViewColumnCollection columns, IEnumerable<string> displayedColumns)
        {
            foreach (var header in columns)
            {
                header.Visible = false;
            }

            int idx = 0;
            foreach (string displayedCol in displayedColumns)
            {
                ITBGridColumn column = columns[displayedCol];
                if (column != null)
                {
                    column.DisplayIndex = idx++;
                    column.Visible = true;

                    var dataGridColumn = column as DataGridViewColumn;
                    if (dataGridColumn != null)
                    {
                        // A column with header text is sized to fit that header; a headerless
                        // column keeps its width, scaled for high DPI.
                        if (!string.IsNullOrEmpty(dataGridColumn.HeaderText))
                        {
                            column.Width = dataGridColumn.GetPreferredWidth(DataGridViewAutoSizeColumnMode.ColumnHeader, true);
                        }
                        else
                        {
                            column.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(column.Width);
                        }
                    }
                }
            }

            foreach (var header in columns)
            {
                if(!header.Visible)
                    header.DisplayIndex = idx++;
            }
        }

        private void FeatureContainer_Resize(object sender, System.EventArgs e)
        {
            ResetControlSize();
        }

        protected override void RefreshForTheme()
        {
            base.RefreshForTheme();

            foreach (object ctrl in containerPanel.Controls)
            {
                var featureContainer = ctrl as FeatureContainer;
                if (featureContainer != null)
                {
                    featureContainer.RefreshForTheme();
                }
            }
        }

        /// <summary>
        /// Unregister is the counterpart of Register in the constructor and runs only on explicit
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unregister();
            }

            base.Dispose(disposing);
        }
    }
}
