using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    /// <summary>
    /// One image list shared by the tool bars: each icon is added, under its name, the first time its index is asked for.
    /// </summary>
    public static class ImageListProvider
    {
        private static readonly ImageList mImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };

        /// <summary>
        /// Gets the shared image list.
        /// </summary>
        public static ImageList Imagelist
        {
            get { return mImageList; }
        }

        /// <summary>
        /// Gets the index of the icon of the given name in <see cref="Imagelist"/>, adding it first when it is not there yet.
        /// </summary>
        public static int GetImageIndex(string name)
        {
            lock (mImageList)
            {
                int index = mImageList.Images.IndexOfKey(name);
                if (index < 0)
                {
                    using (Icon icon = Icons.GetWindowIcon(name))
                    {
                        mImageList.Images.Add(name, icon.ToBitmap());
                    }
                    index = mImageList.Images.IndexOfKey(name);
                }
                return index;
            }
        }
    }
}
