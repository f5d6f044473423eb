/*
 * Menu item for a recently used resource that carries its own image index, taken from the
 * resource's type through SiteExplorer, plus one image list and fixed pixel offsets shared by
 * every item. Callers read these values to place the icon and text within the item.
 */
using System.Windows.Forms;
using System.Drawing;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI
{
    public class RecentResourceMenuItem : MenuItem
    {
        private const float IMAGESIZE = 16;
        private const int TEXTHORIZONTALOFFSET = 28;
        private const int TEXTVERTICALOFFSET = 3;
        private const int IMAGEHORIZONTALOFFSET = 5;
        /// <summary>
        /// Static, so assigning an image list through any item or the class replaces the list seen
        /// by all items.
        /// </summary>
        private static ImageList imageList;
        private int imageIndex;

        public RecentResourceMenuItem() 
        {

        }

        public static ImageList ImageList
        {
            get
            {
                return imageList;
            }

            set
            {
                imageList = value;
            }
        }

        public static int TextHorizontalOffset
        {
            get
            {
                return TEXTHORIZONTALOFFSET;
            }
        }

        public static int TextVerticalOffset
        {
            get
            {
                return TEXTVERTICALOFFSET;
            }
        }
        
        public static int ImageHorizontalOffset
        {
            get
            {
                return IMAGEHORIZONTALOFFSET;
            }
        }

        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
        }

        /// <summary>
        /// The cast applies before the division, so the result truncates twice: a text height of
        /// 21.5 gives (int)5.5 = 5, then 5 / 2 = 2; a height of 12 gives -4 / 2 = -2.
        /// </summary>
        public int GetImageVerticalOffset(SizeF textSize)
        {
            return (int)(textSize.Height - IMAGESIZE) / 2;
        }

        /// <summary>
        /// ImageIndex stays 0 until this is called; resourceInfo is dereferenced, so it must not be
        /// null.
        /// </summary>
        public void SetImageIndex(ResourceInfo resourceInfo)
        {
            int imageindex = SiteExplorer.ImageIndexFromResourceType(resourceInfo.ResourceType, resourceInfo);
            this.imageIndex = imageindex;
        }
    }
}
