/*
 * Draws style preview thumbnails using native stylization resources. The constructor scales
 * padding to the DPI and allocates native default colors and marker and text definitions.
 * CreateBitmap fetches the symbol manager on first use, keeps one RenderParams per symbol instance
 * in a hashtable, and renders again only when AssignParamsReportChanged reports a change.
 * RenderObject draws a sample chosen by SampleKindOf, or red error text when drawing throws. The
 * DisposeUnmanaged methods of StylePreview and SymbolRenderer free their native blocks and null
 * the pointers.
 */
using System;
using System.Drawing;
using OSGeo.MisaLor.Stylization;
using LD = Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Gis.StylePreview
{
    /// <summary>
    /// Draws thumbnails of styles, rules, strokes and symbol instances through the stylization
    /// library, caching one bitmap per object.
    /// </summary>
    public partial class StylePreview
    {
        private string m_fontName = "";
        private string m_errorText = "";

        public StylePreview(IStylePreviewContext context, string emptyPreviewString, string expressionTextString, int dpi)
        {
            m_context = context;
            m_emptyPreviewString = emptyPreviewString;
            m_expressionTextString = expressionTextString;
            // A dpi of zero or below falls back to 96, so the paddings below keep their 96-dpi
            // sizes.
            m_dpi = dpi > 0 ? dpi : 96;
            // Integer scaling: at 144 dpi the padding is 2*144/96 = 3 and the dot padding is
            // 10*144/96 = 15. At 120 dpi the padding truncates to 240/96 = 2.
            m_padding = 2 * m_dpi / 96;
            m_dotPadding = 10 * m_dpi / 96;
            m_bitmapName = "";
            m_previews = new System.Collections.Hashtable();
            unsafe
            {
                // These blocks live until DisposeUnmanaged frees them.
                m_defaultStrokeColor = (RS_Color*)NativeMethods.Alloc(sizeof(RS_Color));
                m_defaultForegroundColor = (RS_Color*)NativeMethods.Alloc(sizeof(RS_Color));
                m_defaultBackgroundColor = (RS_Color*)NativeMethods.Alloc(sizeof(RS_Color));
                m_defaultMarkerDef = (RS_MarkerDef*)NativeMethods.Alloc(sizeof(RS_MarkerDef));
                m_defaultTextDef = (RS_TextDef*)NativeMethods.Alloc(sizeof(RS_TextDef));
                // Only the stroke and foreground colors get an alpha of 255 here. The background
                // color's alpha is not set.
                m_defaultForegroundColor->alpha = m_defaultStrokeColor->alpha = 255;
            }
        }

        ~StylePreview()
        {
            Dispose(false);
        }

        /// <summary>
        /// The font the preview writes its texts in.
        /// </summary>
        public void UseFont(string fontName)
        {
            // Null becomes empty, and an empty name makes text drawing use the generic sans-serif
            // family.
            m_fontName = fontName ?? "";
        }

        /// <summary>
        /// The text drawn in place of a preview that could not be rendered.
        /// </summary>
        public unsafe void SetErrorText(string errorText)
        {
            m_errorText = errorText ?? "";
            // The native buffer is allocated on the first call only and reused after that.
            if (m_errorTextString == null)
                m_errorTextString = (TextBuffer*)NativeMethods.Alloc(sizeof(TextBuffer));
        }

        /// <summary>
        /// Creates a bitmap with visual representation of the given symbol instance.
        /// </summary>
        public unsafe Bitmap CreateBitmap(LD.SymbolInstance instance, int width, int height, Color color, bool showSymbols)
        {
            if (m_SEsymbolManager == null)
            {
                m_SEsymbolManager = NativeMethods.GetSESymbolManager(m_context);
            }

            // The cache is keyed by the instance object, and a missing key gives null. The
            // showSymbols argument only counts when the entry is created: a first call with true
            // stores Style, and a later call with false still renders Style, because the stored
            // value is passed on.
            RenderParams @params = (RenderParams)m_previews[instance];
            if (@params == null)
            {
                @params = new RenderParams(instance, showSymbols ? ShowSymbolsFor.Style : ShowSymbolsFor.Features, m_padding, m_dotPadding, m_dpi);
                m_previews[instance] = @params;
            }
            if (@params.AssignParamsReportChanged(width, height, color, @params.ShowSymbols))
            {
                RenderPreview(@params);
            }

            Bitmap bmp = @params.Bitmap;
            // Keeps the finalizer from freeing the native blocks while this call still uses them.
            GC.KeepAlive(this);
            return bmp;
        }

        /// <summary>
        /// Draws one object into the params' image: its sample geometry, the origin if asked for,
        /// or the error text when drawing fails.
        /// </summary>
        private void RenderObject(RenderParams @params, object obj)
        {
            Bitmap image = @params.Image;
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(@params.BackgroundColor);
                // The drawing is inset by the padding on each side: a 32x32 image with padding 2
                // gives a 28x28 area at (2,2).
                Rectangle bounds = new Rectangle(m_padding, m_padding, image.Width - 2 * m_padding, image.Height - 2 * m_padding);
                try
                {
                    PreviewRenderer.DrawSample(g, bounds, SampleKindOf(@params, obj), Color.FromArgb(64, 64, 64));
                }
                catch (Exception)
                {
                    using (Font font = new Font(m_fontName.Length != 0 ? m_fontName : FontFamily.GenericSansSerif.Name, 8))
                    {
                        g.DrawString(m_errorText, font, Brushes.Red, bounds);
                    }
                }
                // Draws a red cross six pixels wide at the centre: for 32x32 it runs from 13 to 19
                // across x=16 and y=16.
                if (m_showOrigin)
                {
                    int cx = image.Width / 2, cy = image.Height / 2;
                    g.DrawLine(Pens.Red, cx - 3, cy, cx + 3, cy);
                    g.DrawLine(Pens.Red, cx, cy - 3, cx, cy + 3);
                }
            }
        }

        private static SampleKind SampleKindOf(RenderParams @params, object obj)
        {
            // The labels-only case wins over the object's type. Style is not equal to LabelsOnly,
            // so it falls through to the type checks below.
            if (@params.ShowSymbols == ShowSymbolsFor.LabelsOnly)
                return SampleKind.Label;
            if (obj is LD.LineRule || obj is LD.LineTypeStyle || obj is LD.Stroke)
                return SampleKind.Line;
            if (obj is LD.AreaRule || obj is LD.AreaTypeStyle || obj is LD.CompositeRule || obj is LD.CompositeTypeStyle)
                return SampleKind.Area;
            return SampleKind.Point;
        }

        private unsafe void DisposeUnmanaged()
        {
            // Each cached entry is disposed before the cache is emptied.
            foreach (RenderParams @params in m_previews.Values)
                @params.Dispose();
            m_previews.Clear();
            NativeMethods.Free(m_RSsymbolManager);
            NativeMethods.Free(m_SEsymbolManager);
            NativeMethods.Free(m_errorTextString);
            NativeMethods.Free(m_defaultStrokeColor);
            NativeMethods.Free(m_defaultForegroundColor);
            NativeMethods.Free(m_defaultBackgroundColor);
            NativeMethods.Free(m_defaultMarkerDef);
            NativeMethods.Free(m_defaultTextDef);
            // Nulling the pointers leaves no field pointing at freed memory.
            m_RSsymbolManager = null;
            m_SEsymbolManager = null;
            m_errorTextString = null;
            m_defaultStrokeColor = m_defaultForegroundColor = m_defaultBackgroundColor = null;
            m_defaultMarkerDef = null;
            m_defaultTextDef = null;
        }
    }

    partial class SymbolRenderer
    {
        /// <summary>
        /// Frees the renderer's native objects and nulls their pointers, the same way StylePreview
        /// does.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            NativeMethods.Free(m_renderer);
            NativeMethods.Free(m_se_renderer);
            NativeMethods.Free(m_bufferPool);
            m_renderer = null;
            m_se_renderer = null;
            m_bufferPool = null;
        }
    }
}
