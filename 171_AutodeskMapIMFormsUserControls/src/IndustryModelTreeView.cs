/*
 * A themed tree view that takes its images from the shared TIFF image list provider and makes no
 * window handle once disposed.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Map;


namespace Autodesk.Map.IM.Forms.UserControls
{
    public partial class IndustryModelTreeView : AcMapThemedTreeViewMgd
    {

        public IndustryModelTreeView()
        {
            InitializeComponent();
        }

        protected override void RefreshImageList()
        {
            // Only an image list that is already assigned gets replaced, so a tree without images
            // stays without them.
            if (this.ImageList != null)
            {
                this.ImageList =
                     ImageResources.Tiff.TiffImageListProvider.GetImageList(this.IsThemeSupportable);
            }
        }

        protected override void CreateHandle()
        {
            if (!IsDisposed)
            {
                base.CreateHandle();
            }
        }
    }
}
