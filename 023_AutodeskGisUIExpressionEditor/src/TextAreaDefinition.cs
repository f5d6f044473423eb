/*
 * A run of literal text at the leaves of the style tree. During the style pass it takes colours
 * and a generated font from its parent style, measures its text and adds itself to the drawing
 * context's DrawingList. The rectangles in CachedDrawItems, shifted by their offsets, form the hot
 * area used for hyperlink hit testing. It owns its Font and disposes of it when the font is
 * replaced, on Dispose or in the finalizer.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Represents a regional text in a rectangula bounding box
    /// </summary>
    [XmlType("RowText")]
    public class TextAreaDefinition : ITextRegion, IDisposable, IDrawingStyleBase
    {
        private string  val = "";
        private Font  font;
        private Color  backColor =  Color.Transparent;
        /// <summary>
        /// The foreground starts from the provider's default and keeps it unless a parent supplies
        /// a colour.
        /// </summary>
        private Color  foreColor = TootipsResourceProvider.DefaultForeground;
        /// <summary>
        /// Measured in UpdateDrawingStyle from the text and the generated font; empty until then.
        /// </summary>
        private Size  size = Size.Empty;//calculated text size
        private bool disposed;
        private ArrayList  cachedDrawItems = new ArrayList();


        public TextAreaDefinition()
        {
        }

        public TextAreaDefinition(string  val)
        {
            this.val = val;
        }


        /// <summary>
        /// The disposed flag makes the font be released only once. GC.SuppressFinalize is called
        /// only on the explicit path, so after Dispose() the finalizer does not run.
        /// </summary>
        protected virtual void Dispose(bool  disposing)
        {
            if (!(disposed))
            {
                if (this.font != null)
                    this.font.Dispose();
                this.font = null;
                this.disposed = true;
                if (disposing)
                {
                    GC.SuppressFinalize(this);
                }
            }
        }
        

        public void Dispose()
        {
            if (!(this.disposed))
            {
                this.Dispose(true);
            }
        }

        ~TextAreaDefinition()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// Parent colours are parsed as HTML colour strings such as "Blue". A malformed value is
        /// swallowed, and because the exception skips the rest of the try block, a bad background
        /// also leaves the foreground unparsed.
        /// </summary>
        public virtual void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            try
            {
                if (parent.Background.Length != 0)
                    BackColor = ColorTranslator.FromHtml(parent.Background);
                if (parent.Foreground.Length != 0)
                    ForeColor = ColorTranslator.FromHtml(parent.Foreground);
            }
            catch (Exception)
            {}//ignore wrong format

            // Replacing Font disposes of the previous font, so repeated style passes do not
            // accumulate fonts. The size is measured again on every pass.
            Font = parent.GenerateFont();
            size = HelperFunctions.GetTextSize(Text, Font);
            drawContext.DrawingList.Add(this);
        }


        /// <summary>
        /// Gets a value of Text property
        /// </summary>
        [XmlText()]
        public  string  Text
        {
            // Null becomes empty so that measuring and drawing get a string.
            set {  val = (value == null ? "" : value); }
            get {  return val;}
        }


        /// <summary>
        /// Gets or sets a value of BackColor property
        /// </summary>
        [Browsable(false), XmlIgnore]
        public Color BackColor
        {
            set { backColor = value; }
            get { return backColor; }
        }

        /// <summary>
        /// Gets or sets a value of ForeColor property
        /// </summary>
        [Browsable(false), XmlIgnore]
        public Color ForeColor
        {
            set { foreColor = value; }
            get {return foreColor;}
        }

        /// <summary>
        /// Gets or sets a value of Font property
        /// </summary>
        [Browsable(false), XmlIgnore]
        public Font Font
        {
            set
            {
                // The old font is disposed, so a Font passed in is owned from then on and the
                // caller must not dispose of it.
                if (this.font != null)
                    this.font.Dispose();
                this.font = value;
            }
            get {  return font;}
        }

        /// <summary>
        /// Gets or sets a value of Size property
        /// </summary>
        [Browsable(false), XmlIgnore]
        public Size Size
        {
            set
            {
                size = value;
            }
            get
            {
                return size;
            }
        }

        /// <summary>
        /// Gets or sets a value of CachedDrawItems property
        /// </summary>
        [Browsable(false), XmlIgnore]
        public IList CachedDrawItems
        {
            get { return cachedDrawItems; }
        }




        /// <summary>
        /// Plain text holds no hyperlink; only HyperlinkDefinition adds entries.
        /// </summary>
        public virtual void GetHyperlinks(IList array)
        {}

        
        /// <summary>
        /// True when the point lies in any cached rectangle after it is shifted by its item's
        /// offset. For example, bounds (0,0,50,12) with offset (5,8) cover x from 5 up to 55 and y
        /// from 8 up to 20. With no cached items the text has no hot area.
        /// </summary>
        public virtual bool IsPointInHotArea(Point point)
        {
            foreach(CachedDrawItem item in cachedDrawItems)
            {
                Rectangle textBound = item.Bounds;
                textBound.Offset(item.Offset);
                if( textBound.Contains(point))
                    return true;
            }
            return false;
        }
    }
}
