using System;
using System.Drawing;

namespace Autodesk.Gis.StylePreview
{
    public partial class StylePreview : IDisposable
    {
        private IStylePreviewContext m_context;

        // Padding for the preview bitmap
        private int m_padding;

        // dot point padding.
        private int m_dotPadding;

        // DPI - Dots per inch
        private int m_dpi;

        // Expression text strings
        private string m_emptyPreviewString;
        private string m_expressionTextString;
        private unsafe TextBuffer* m_errorTextString;

        // constant Renderer objects
        private unsafe RS_PreviewSymbolManager* m_RSsymbolManager;
        private unsafe SE_PreviewSymbolManager* m_SEsymbolManager;

        // name of the stylization
        private string m_bitmapName;

        // hash table to quickly access desired bitmap
        System.Collections.Hashtable m_previews;

        // default rendering fields.
        private unsafe RS_Color* m_defaultStrokeColor;
        private unsafe RS_Color* m_defaultForegroundColor;
        private unsafe RS_Color* m_defaultBackgroundColor;
        private unsafe RS_MarkerDef* m_defaultMarkerDef;
        private unsafe RS_TextDef* m_defaultTextDef;

        // whether to show the origin
        private bool m_showOrigin;

        // whether to scale the preview view to fit exactly the given dimensions
        private bool m_scaleToFit;

        public void DisplayOrigin(bool show)
        {
            m_showOrigin = show;
        }

        public void ScaleToFit(bool scaleToFit)
        {
            m_scaleToFit = scaleToFit;
        }

        /// <summary>
        /// Convenience overload that forwards to the overload
        /// taking a flag, passing true.
        /// </summary>
        public Bitmap CreateBitmap(Gis.ObjectModels.LayerDefinition.SymbolInstance instance, int width, int height, Color color)
        {
            // The flag defaults to true for symbol instances.
            return CreateBitmap(instance, width, height, color, true);
        }

        /// <summary>
        /// Creates a bitmap with visual representation of the given line style.
        /// </summary>
        public unsafe Bitmap CreateBitmap(Gis.ObjectModels.LayerDefinition.Stroke line, int width, int height, Color color)
        {
            // The native symbol manager is fetched lazily on first use and kept for later calls.
            // Line strokes need only the RS manager.
            if(m_RSsymbolManager == null)
            {
                m_RSsymbolManager = NativeMethods.GetRSSymbolManager(m_context);
            }

            // Previews are cached per definition object, so the same instance passed again reuses
            // its RenderParams and bitmap.
            RenderParams @params = (RenderParams) m_previews[line];

            // does a line style preview with the given parameters already exist?
            if(@params == null)
            {
                @params = new RenderParams(line, m_padding, m_dotPadding, m_dpi);
                m_previews[line] = @params;
            }
            // did the dimensions change?
            if(@params.AssignParamsReportChanged(width, height, color, ShowSymbolsFor.Features))
            {
                RenderPreview(@params);
            }

            Bitmap bmp =  @params.Bitmap;
            // This keeps the object reachable until the native pointers used during rendering are
            // no longer needed, so a finalizer cannot free them mid-call.
            GC.KeepAlive(this);
            return bmp;
        }
            
        /// <summary>
        /// Creates a bitmap with visual representation of the given point,
        /// line, or area rule
        /// </summary>
        public unsafe Bitmap CreateBitmap(Gis.ObjectModels.LayerDefinition.Rule rule, int width, int height, Color color, ShowSymbolsFor showSymbols)
        {
            // Rules and feature styles also need the SE symbol manager, so both managers are
            // fetched on first use.
            if(m_RSsymbolManager == null)
            {
                m_RSsymbolManager = NativeMethods.GetRSSymbolManager(m_context);
            }
            if(m_SEsymbolManager == null)
            {
                m_SEsymbolManager = NativeMethods.GetSESymbolManager(m_context);
            }

            RenderParams @params = (RenderParams) m_previews[rule];

            // does a rule preview with the given parameters already exist?
            if(@params == null)
            {
                @params = new RenderParams(rule, showSymbols, m_padding, m_dotPadding, m_dpi);
                m_previews[rule] = @params;
            }
            // did the dimensions change?
            if(@params.AssignParamsReportChanged(width, height, color, showSymbols))
            {
                RenderPreview(@params);
            }

            Bitmap bmp =  @params.Bitmap;
            GC.KeepAlive(this);
            return bmp;
        }

        /// <summary>
        /// Creates a bitmap with visual representation of a given FeatureTypeStyle
        /// </summary>
        public unsafe Bitmap CreateBitmap(Gis.ObjectModels.LayerDefinition.FeatureTypeStyle fts, int width, int height, Color color, int minWidth, ShowSymbolsFor showSymbols)
        {
            if(m_RSsymbolManager == null)
            {
                m_RSsymbolManager = NativeMethods.GetRSSymbolManager(m_context);
            }
            if(m_SEsymbolManager == null)
            {
                m_SEsymbolManager = NativeMethods.GetSESymbolManager(m_context);
            }

            RenderParams @params = (RenderParams) m_previews[fts];

            // does a FeatureTypeStyle preview with the given parameters already exist?
            if(@params == null)
            {
                @params = new RenderParams(fts, showSymbols, m_padding, m_dotPadding, m_dpi);
                m_previews[fts] = @params;
            }
            // did the dimensions change?
            if(@params.AssignParamsReportChanged(width, height, color, minWidth))
            {
                RenderPreview(@params);
            }

            Bitmap bmp = @params.Bitmap;
            GC.KeepAlive(this);
            return bmp;
        }

        /// <summary>
        /// Gets the padding of the preview bitmap
        /// </summary>
        public int Padding
        {
            get { return m_padding; }
        }

        /// <summary>
        /// Rendering function.
        /// </summary>
        private void RenderPreview(RenderParams @params)
        {
            unsafe
            {

            // if symbol doesn't exist, return without doing anything
            if(@params.Object!=null)
            {
                // a single object is rendered directly
                if(@params.ObjectType != PreviewType.FTS &&
                    @params.ObjectType != PreviewType.CTS &&
                    @params.ObjectType != PreviewType.ATS &&
                    @params.ObjectType != PreviewType.PTS &&
                    @params.ObjectType != PreviewType.LTS)
                {
                    // Anything that is not a rule collection produces one image, cached at offset
                    // 0.
                    RenderObject(@params, @params.Object);
                    @params.CacheBitmap(m_bitmapName, 0);
                }
                else
                {
                    // The object for which we are rendering is
                    // a point rule, line rule or area rule collection.

                    int totalImages = 0, left, right;
                    Gis.ObjectModels.LayerDefinition.CompositeTypeStyle ctsObj = @params.Object as Gis.ObjectModels.LayerDefinition.CompositeTypeStyle; // Use as, there is no unboxing going on here
                    Gis.ObjectModels.LayerDefinition.AreaTypeStyle atsObj = @params.Object as Gis.ObjectModels.LayerDefinition.AreaTypeStyle;
                    Gis.ObjectModels.LayerDefinition.PointTypeStyle ptsObj = @params.Object as Gis.ObjectModels.LayerDefinition.PointTypeStyle;
                    Gis.ObjectModels.LayerDefinition.LineTypeStyle ltsObj = @params.Object as Gis.ObjectModels.LayerDefinition.LineTypeStyle;

                    // Whichever collection type matched is flattened into one list, so the drawing
                    // loops below can index rules the same way for every style kind. If the object
                    // matches none of the casts, the list stays empty and totalImages stays 0.
                    System.Collections.ArrayList rules = new System.Collections.ArrayList();

                    if (ltsObj != null)
                    {
                        totalImages = ltsObj.LineRules.Count;
                        for (int j = 0; j < totalImages; ++j)
                        {
                            rules.Add(ltsObj.LineRules[j]);
                        }
                    }
                    else if (ptsObj != null)
                    {
                        totalImages = ptsObj.PointRules.Count;
                        for (int j = 0; j < totalImages; ++j)
                        {

                            rules.Add(ptsObj.PointRules[j]);
                        }
                    }
                    else if (atsObj != null)
                    {
                        totalImages = atsObj.AreaRules.Count;
                        for (int j = 0; j < totalImages; ++j)
                        {
                            rules.Add(atsObj.AreaRules[j]);
                        }
                    }
                    else if (ctsObj != null)
                    {
                        totalImages = ctsObj.CompositeRules.Count;
                        for (int j = 0; j < totalImages; ++j)
                        {
                            rules.Add(ctsObj.CompositeRules[j]);
                        }
                    }

                    right = 0;
                    left = 0;

                    // Render each each image.  We start from the left and continue render
                    // to where they meet in the middle
                    for (left = 0; left < @params.LeftImages; ++left)
                    {
                        {
                            Gis.ObjectModels.LayerDefinition.Rule rule = (Gis.ObjectModels.LayerDefinition.Rule)rules[left];
                            RenderObject(@params, rule);
                            // Each left image is cached at the running x offset, which starts at 0
                            // and grows by one image width per rule.
                            @params.CacheBitmap(m_bitmapName, right);
                            right += @params.ImageWidth;
                        }
                    }

                    // Right images appear only when the rules did not all fit. When RightImages is
                    // zero, every shown rule came from the left loop and no gap is marked.
                    if (@params.RightImages != 0)
                    {
                        Gis.ObjectModels.LayerDefinition.Rule rule;

                        // mark the gap between the left and the right images
                        // with three dots
                        Color markColor = Color.Black;
                        // Three single black pixels at offsets 1, 4 and 7 past the last left
                        // image, on the bitmap's middle row, form the dotted gap between the first
                        // and last rules. For example, 3 left images 20 wide put the dots at x =
                        // 61, 64 and 67.
                        @params.Bitmap.SetPixel(@params.LeftImages * @params.ImageWidth + 1, @params.Bitmap.Height / 2, markColor);
                        Color markColor2 = Color.Black;
                        @params.Bitmap.SetPixel(@params.LeftImages * @params.ImageWidth + 4, @params.Bitmap.Height / 2, markColor2);
                        Color markColor3 = Color.Black;
                        @params.Bitmap.SetPixel(@params.LeftImages * @params.ImageWidth + 7, @params.Bitmap.Height / 2, markColor3);

                        // The right-hand images are placed from the far edge inwards, so the first
                        // one drawn (the last rule) starts one image width plus the padding in
                        // from the bitmap's right edge.
                        left = @params.Bitmap.Width - @params.ImageWidth - m_padding;

                        // Render each each image.  We start from the right and continue render
                        // to where they meet in the middle
                        for (int i = 0; i < @params.RightImages; ++i)
                        {
                            // Rules are taken from the end of the list backwards, so the rightmost
                            // slot always shows the last rule and the strip keeps list order from
                            // left to right.
                            rule = (Gis.ObjectModels.LayerDefinition.Rule)rules[(totalImages - 1) - i];
                            RenderObject(@params, rule);
                            @params.CacheBitmap(m_bitmapName, left);
                            left -= @params.ImageWidth;
                        }
                    }
                }
            }

            // Keeps this instance alive until rendering through the native managers has finished.
            GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Disposer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            unsafe
            {
                // Native resources are released only on an explicit Dispose. A call with disposing
                // false does nothing.
                if (disposing)
                {
                    DisposeUnmanaged();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed once the native state has been released through Dispose.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Exposes a method for rendering StyleDefinition symbols.
    /// This object provides an encapsulation of the (unmanaged) context. 
    /// </summary>
    partial class SymbolRenderer : IDisposable
    {
        protected Color m_bgColor;
        protected IStylePreviewContext m_context;
        protected unsafe Renderer* m_renderer;
        protected unsafe SE_Renderer* m_se_renderer;
        protected unsafe RS_PreviewSymbolManager* m_RSsymbolManager;
        protected unsafe SE_PreviewSymbolManager* m_SEsymbolManager;
        protected unsafe SE_BufferPool* m_bufferPool;

        /// <summary>
        /// Dispose method.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            unsafe
            {
                if (disposing)
                {
                    // Native pointers are freed only when disposing is true.
                    DisposeUnmanaged();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
