/*
 * Web counterpart of the desktop control: it builds one FeatureContainerWeb per item of
 * FeatureContainersData, configures and binds each the same way, and stacks them in a panel.
 * Unlike the desktop control it adds containers in collection order and positions each by an
 * explicit Location. It sets column widths from fixed values and caption length, resets the web
 * grid columns after choosing them, and copies row selection changes from the grid back onto the
 * rows. It neither registers nor applies a theme.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    public class FeatureContainersCtrlWeb : WorkflowUserControlWeb
    {
        #region UI Windows

        private Autodesk.Map.IM.Forms.Panel containerPanel;
        #endregion //UI Windows

        private FeatureContainersData FeatureContainersData
        {
            get { return Data as FeatureContainersData; }
        }

        public FeatureContainersCtrlWeb(FeatureContainersData data)
            : base(data)
        {
            InitializeComponent();

            InitialFeatureContainers();
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureContainersCtrlWeb));
            this.containerPanel = new Autodesk.Map.IM.Forms.Panel();

            resources.ApplyResources(containerPanel, "containerPanel");
            this.ContainerName = "containerPanel";
            Controls.Add(this.containerPanel);
            resources.ApplyResources(this, "$this");
        }
        private void InitialFeatureContainers()
        {
            FeatureContainersData.RetrieveSettings();

            
            // Containers are added in collection order; ResetControlSize then places them top to
            // bottom in that order.
            foreach (IFeatureContainerItem featureContainerItem in FeatureContainersData)
            {
                FeatureContainerWeb featureContainer = CreateFeatureContainer(featureContainerItem);
                containerPanel.Controls.Add(featureContainer);
            }

            ResetControlSize();
        }

        private FeatureContainerWeb CreateFeatureContainer(IFeatureContainerItem item)
        {
            // The first feature class, with id -1, is the property template, as in the desktop
            // control, so FeatureClasses must not be empty.
            var featureContainer = new FeatureContainerWeb
            {
                Name = item.Key,
                Document = WorkflowSupport.Document,
                Dock = DockStyle.Top,
                Visible = true,
                Expanded = item.Expanded,
                Height = item.Height,
                Title = item.Title,
                FeatureClasses = item.FeatureClasses,
                SecurityKey = Data.Key,
                SupportedDynamicPropertyItems =
                    new[] { new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(item.FeatureClasses[0], -1L)) }
            };

            // ResetColumns is called only after visibility, order and widths have been set.
            SetDisplayColumns(featureContainer.TBGridView.Columns, item.DisplayColumns);
            var tbGridViewWeb = featureContainer.TBGridView as TBGridViewWeb;
            if (tbGridViewWeb != null)
            {
                tbGridViewWeb.ResetColumns();
            }
            
            featureContainer.ExtendMenu(item, item.Key);

            featureContainer.Resize += FeatureContainer_Resize;
            featureContainer.HistoryClicked += item.HistoryClicked;

            // The handler writes each row's new state into the row's Selected flag.
            featureContainer.SelectionChanged += FeatureContainer_SelectionChanged;

            item.SetDataSource(featureContainer.Items);
            return featureContainer;
        }

        private void FeatureContainer_SelectionChanged(object sender, System.EventArgs e)
        {
            // Event arguments of any other type are ignored.
            var args = e as TBGridViewWeb.RowsSelectEventArgs;
            if (args == null)
            {
                return;
            }
            // Each entry pairs a row, as Key, with the selected state to apply, as Value.
            foreach (var item in args.SelectChangeList)
            {
                item.Key.Selected = item.Value;
            }
        }
        /// <summary>
        /// Same hide, order and append scheme as the desktop control, with different widths: every
        /// listed column is shown in list order, then the hidden ones take the remaining indexes.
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
                var column = columns[displayedCol];
                if (column != null)
                {
                    column.DisplayIndex = idx++;
                    column.Visible = true;
                    // The FID column gets a fixed width of 50. Other columns get six per caption
                    // character, so a caption "DIMENSION_1" (11 characters) gives 66, and a
                    // missing caption gives 20.
                    if (column.Name.Equals("Fid", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        column.Width = 50;
                    }
                    else
                    {
                        column.Width = !string.IsNullOrEmpty(column.Caption) ? column.Caption.Length * 6 : 20;
                    }
                }
            }

            foreach (var header in columns)
            {
                if(!header.Visible)
                    header.DisplayIndex = idx++;
            }
        }

        /// <summary>
        /// Each container is placed directly below the one before: heights 100 and 150 put the
        /// second at y = 100 and make the total 250.
        /// </summary>
        private void ResetControlSize()
        {
            int totalHeight = 0;
            foreach (object control in containerPanel.Controls)
            {
                var container = control as FeatureContainerWeb;
                if (container != null)
                {
                    container.Location = new System.Drawing.Point(0, totalHeight);
                    totalHeight += container.Height;
                }
            }

            containerPanel.Height = totalHeight;

            // update controlDeskTop size
            Height = totalHeight;
        }

        private void FeatureContainer_Resize(object sender, System.EventArgs e)
        {
            ResetControlSize();
        }
    }
}
