using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// An image element. Its picture is loaded on first use, and an element whose picture cannot be
    /// loaded takes no space and is never drawn.
    /// </summary>
    [XmlType("Image")]
    public class ImageBlockDefinition : IDrawingContext, IDrawingStyleBase
    {
        #region Constructors
        // -----------
        // Constructor
        // -----------
        public ImageBlockDefinition()
        {
        }
        #endregion

        #region Properties
        #region XML Mapped Elements

        [XmlAttribute("Source")]
        public string Source
        {
            get
            {
                return sourceField;
            }
            set
            {
                sourceField = value;
            }
        }

        [XmlAttribute("Width")]
        public string Width
        {
            get
            {
                return widthField;
            }
            set
            {
                widthField = value;
            }
        }

        [XmlAttribute("Height")]
        public string Height
        {
            get
            {
                return heightField;
            }
            set
            {
                heightField = value;
            }
        }
        #endregion

        #region XML Ignored Elements

        //------------------
        // XML-Ignored Properties
        // ------------------

        [Browsable(false)]
        [XmlIgnore]
        public System.Collections.IList DrawingList
        {
            get
            {
                return drawingList;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Rectangle DrawingBounds
        {
            get
            {
                return drawingBounds;
            }
            set
            {
                drawingBounds = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Rectangle ItemBounds
        {
            get
            {
                return itemBounds;
            }
            set
            {
                itemBounds = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public int LinesCount
        {
            get
            {
                if (image == null)
                    return 0;
                return 1;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }
        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// The image itself is not accesed till this moment so the 
        /// constructors don't inherit the cost of loading the images
        /// </summary>
        private Image Image
        {
            get
            {
                // A failed load leaves image null, so loading is tried again on every access and
                // the element still behaves as if it has no picture.
                if (image == null)
                {
                    try
                    {
                        // Check if it is a resource
                        // A resource has the form {Resource BoundEditResource}
                        // We'll need to remove the Resource part of the string
                        // and then search for the last space to extract the EmbeddedResourceName
                        string resourcesName = "";
                        if (sourceField.StartsWith("{")
                            && sourceField.EndsWith("}"))
                        {
                            // For a source like "{Resource Name}" the text after the last space,
                            // minus the closing brace, is used as the resource name; without a
                            // space the whole string, braces included, is used.
                            int lastSpace = sourceField.LastIndexOf(' ');
                            if (lastSpace != -1)
                                resourcesName = sourceField.Substring(lastSpace + 1, sourceField.Length - lastSpace - 2);
                            else
                                resourcesName = sourceField;
                        }
                        else
                            resourcesName = sourceField;
                        image = TootipsResourceProvider.GetImage(resourcesName);
                    }
                    catch (System.Exception)
                    {

                    }
                }
                return image;
            }
        }

        /// <summary>
        /// Get the size from the image
        /// </summary>
        public Size Size
        {
            get
            {
                Size size = Size.Empty;
                if (Image != null)
                {
                    int inWidth = 0, inHeight = 0;
                    // A Width or Height that is missing or not a whole number falls back to the
                    // picture's own size for that dimension.
                    if (!int.TryParse(widthField, out inWidth))
                        inWidth = image.Width;
                    if (!int.TryParse(heightField, out inHeight))
                        inHeight = image.Height;
                    size = new Size(inWidth, inHeight);
                }
                return size;
            }
        }
        #endregion

        #region IDrawingContext Methods
        // -----------
        // IDrawingContext Methods
        // -----------

        public Size PerformLayout(Rectangle bounds)
        {
            return GetPreferedSize(bounds.Size);
        }

        // Implement IDrawingContext
        public Size GetPreferedSize(Size constrainingSize)
        {
            Size size = Size.Empty;
            if (Image != null)
            {
                size = this.Size;

                // Resize the image if too large
                if (constrainingSize.Width < size.Width)
                {
                    // A too-wide image is scaled down keeping its proportions: 400x100 in a
                    // 200-wide space becomes 200x50. It is never scaled up, and the height is
                    // rounded down.
                    int height = (int)((double)(size.Height * constrainingSize.Width) / (double)size.Width);
                    size = new Size(constrainingSize.Width, height);
                }
            }
            return size;
        }

        // Implement IDrawingContext
        public void DrawItem(PaintEventArgs e)
        {
            if (Image != null)
            {
                // The bounds given will be small enough not to require resizing
                int width = this.drawingBounds.Width;
                int height = this.drawingBounds.Height;
                // The picture is centred inside ItemBounds at the size given by DrawingBounds.
                var rect = new RectangleF(
                    (float)itemBounds.Width / 2 - (float)width / 2 + itemBounds.Left,
                    (float)itemBounds.Height / 2 - (float)height / 2 + itemBounds.Top,
                    width, height);

                e.Graphics.DrawImage(image, rect);
            }
        }
        #endregion

        // Implement IDrawingStyleBase
        public virtual void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            // Only an image that can be loaded joins the drawing list, so a missing picture takes
            // no part in layout.
            if (Image != null)
                drawContext.DrawingList.Add(this);
        }

        /// <summary>
        /// Get all the links defined (like hyperlinks and buttons)
        /// </summary>
        /// <param name="array"></param>
        public virtual void GetHyperlinks(System.Collections.IList array)
        {
        }

        /// <summary>
        /// Returns true if one of the contained hyperlinks has the given name
        /// </summary>
        /// <param name="linkName"></param>
        /// <returns></returns>
        public bool ContainsHyperlink(string linkName)
        {
            return false;
        }

        /// <summary>
        /// Called to see if we repond to the point if we are inside of an active area
        /// </summary>
        /// <param name="point">relative location</param>
        /// <returns>true if it is a hot area</returns>
        public virtual bool IsPointInHotArea(Point point)
        {
            return false;
        }
        #region Private Vars
        #region XML Mapped

        private System.Drawing.Image image;

        // XML-Mapped properties
        private string sourceField = string.Empty;
        private string widthField = string.Empty;
        private string heightField = string.Empty;
        #endregion

        #region XML Ignored
        // XML-Ignored properties
        private System.Collections.IList drawingList = new System.Collections.ArrayList();
        private Rectangle drawingBounds = Rectangle.Empty;
        private Rectangle itemBounds = Rectangle.Empty;
        private bool visible = true; 
        #endregion
        #endregion        
    }
}
