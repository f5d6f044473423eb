using System.ComponentModel;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// This is an internal class that provides the methods used to get images 
    /// for a specified life cycle state color
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class LifeCycleStateUtils
    {
        ///<summary> 
        ///This method will return an ImageInfo for a given life cycle state 
        ///color using the color's ARGB value.
        ///</summary> 
        ///<param name="colorARGB">The life cycle state ARGB color.</param>
        ///<param name="stateName">The life cycle state name.</param>
        ///<returns>The ImageInfo for this state color</returns>
        ///<example>
        /// This example shows how an ImageInfo can be retrieved for a specific color.
        /// Color color = System.Drawing.Color.Red;
        /// int argb = color.ToArgb();
        /// String stateName = "StatedName";
        /// ImageInfo imageInfo = GetStateGlyph(argb, stateName);
        /// </example>
        public static ImageInfo GetStateGlyph(int colorARGB, string stateName)
        {
            System.Drawing.Image bitmap = GetStateGlyph(colorARGB);
            // The key joins the ARGB value and the state name, e.g. "-65536:Released" for opaque
            // red.
            var imageInfo = new ImageInfo(string.Format("{0}:{1}", colorARGB, stateName), bitmap, stateName);
            return imageInfo;
        }
        
        ///<summary> 
        ///This method will return an Image for a given life cycle state color
        ///using the color's ARGB value
        ///</summary> 
        ///<param name="colorARGB">The life cycle state ARGB color.</param>
        ///<returns>The System.Drawing.Image for this state color</returns>
        ///<example>
        /// This example shows how an Image can be retrieved for a specific color.
        /// System.Drawing.Color color = System.Drawing.Color.Red;
        /// int argb = color.ToArgb();
        /// System.Drawing.Image image = GetStateGlyph(argb);
        /// </example>
        public static System.Drawing.Image GetStateGlyph(int colorARGB)
        {
            Color color = Color.FromArgb(colorARGB);

            // The cache is keyed by the full Color built from the ARGB value, so two values that
            // differ only in alpha get separate glyphs.
            if (!m_stateGlyphImageCache.ContainsKey(color))
            {
                // Check and add are separate steps; two threads may both build a glyph for the
                // same color, and TryAdd keeps only the first.
                m_stateGlyphImageCache.TryAdd(color, CreateStateGlyph(color));
            }

            Image imageFromCache;
            if (!m_stateGlyphImageCache.TryGetValue(color, out imageFromCache))
            {
                return null;
            }

            // Callers get a clone, so they may dispose or change it without affecting the cached
            // image shared by every later call.
            return (Image)imageFromCache.Clone();
        }

        /// <summary>
        /// Replaces the magenta (255, 255, 0, 255) pixels of the resource bitmap with the state
        /// color by drawing the bitmap onto itself through a remap table.
        /// </summary>
        private static Image CreateStateGlyph(Color color)
        {
            System.Drawing.Bitmap lifecycleStateBitmap = Resource.LifecycleState;

            Color transparentColor = Color.FromArgb(255, 255, 0, 255);

            // The Graphics and the bitmap it draws on are the same object, so the returned bitmap
            // holds the remapped pixels.
            Graphics graphics = System.Drawing.Graphics.FromImage(lifecycleStateBitmap);
            ImageAttributes imageAttributes = new ImageAttributes();

            ColorMap[] remapTable = {
                                        new ColorMap(){ OldColor = transparentColor, NewColor = color}
                                    };
            imageAttributes.SetRemapTable(remapTable, ColorAdjustType.Bitmap);

            // Only the top-left 16x16 pixels are redrawn; any pixels outside this rectangle keep
            // their original colors.
            var rect = new Rectangle(0, 0, 16, 16);

            graphics.DrawImage(lifecycleStateBitmap, rect, 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel, imageAttributes);
            return lifecycleStateBitmap;
        }

        private static ConcurrentDictionary<Color, Image> m_stateGlyphImageCache = new ConcurrentDictionary<Color, Image>();
    }
}
