using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// The legend under a list of the configuration window: one icon and text for each link
    /// state the list shows. Its icons come from the shared image list, whose indexes the list
    /// items use too.
    /// </summary>
    internal class LegendControl : UserControl
    {
        private readonly FlowLayoutPanel _Panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = true };

        public LegendControl()
        {
            Controls.Add(_Panel);
        }

        /// <summary>
        /// The image list the legend's icons are in.
        /// </summary>
        public ImageList ImageList
        {
            get { return ImageListProvider.Imagelist; }
        }

        /// <summary>
        /// Adds the state's icon and its status text ("Status" and the state's name in the part's resources).
        /// </summary>
        public void Add(ItemState state)
        {
            int index = ImageListProvider.GetImageIndex(state.ToString());
            _Panel.Controls.Add(new Label
            {
                AutoSize = true,
                ImageList = ImageList,
                ImageIndex = index,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleRight,
                Padding = new Padding(18, 0, 0, 0),
                Text = Properties.Resources.ResourceManager.GetString("Status" + state),
                Tag = state,
            });
        }
    }
}
