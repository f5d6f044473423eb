using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Drop-down list of symbols to choose from. An item is a symbol definition, or the resource id
    /// of a symbol in the library. Each item is drawn with a preview of the symbol, when a preview
    /// context is set and the list is not in label mode, followed by its name.
    /// </summary>
    internal class SymbolComboBox : ComboBox
    {
        private IStylePreviewContext stylePreviewContext;
        private StylePreview.StylePreview stylePreview;

        public SymbolComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public IStylePreviewContext StylePreviewContext
        {
            get { return stylePreviewContext; }
            set
            {
                stylePreviewContext = value;
                stylePreview = null;
            }
        }

        /// <summary>
        /// Label symbols are listed by name only.
        /// </summary>
        public bool LabelMode { get; set; }

        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Returns the index of the item that stands for the symbol, adding it when there is none:
        /// the same definition, a definition of the same kind and name, or the same resource id.
        /// </summary>
        public int FindOrAddSymbol(object symbol)
        {
            SymbolDefinitionBase definition = symbol as SymbolDefinitionBase;
            for (int i = 0; i < Items.Count; i++)
            {
                object item = Items[i];
                if (item == symbol || (symbol is string && symbol.Equals(item)))
                    return i;
                SymbolDefinitionBase itemDefinition = item as SymbolDefinitionBase;
                if (definition != null && itemDefinition != null && itemDefinition.GetType() == definition.GetType()
                    && !string.IsNullOrEmpty(definition.Name) && definition.Name == itemDefinition.Name)
                    return i;
            }
            return Items.Add(symbol);
        }

        /// <summary>
        /// The name shown for an item: the definition's name, or the last part of a resource id.
        /// </summary>
        internal static string GetSymbolName(object item)
        {
            SymbolDefinitionBase definition = item as SymbolDefinitionBase;
            if (definition != null)
                return definition.Name;
            string resourceId = item as string ?? string.Empty;
            string name = resourceId.Substring(resourceId.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot > 0 ? name.Substring(0, dot) : name;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
                return;

            object item = Items[e.Index];
            Rectangle textBounds = e.Bounds;
            if (stylePreviewContext != null && !LabelMode)
            {
                int size = e.Bounds.Height - 2;
                Rectangle previewBounds = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, size, size);
                e.Graphics.DrawImage(GetPreview(item, size), previewBounds);
                textBounds = new Rectangle(previewBounds.Right + 4, e.Bounds.Top, e.Bounds.Width - size - 6, e.Bounds.Height);
            }
            TextRenderer.DrawText(e.Graphics, GetSymbolName(item), e.Font, textBounds, e.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }

        private Bitmap GetPreview(object item, int size)
        {
            if (stylePreview == null)
            {
                using (System.Drawing.Graphics g = CreateGraphics())
                {
                    stylePreview = new StylePreview.StylePreview(stylePreviewContext, GraphicTilesType.SYMBOL, GraphicTilesType.SYMBOL, (int)g.DpiX);
                }
            }
            SymbolInstance instance = new SymbolInstance();
            if (item is SimpleSymbolDefinition)
                instance.SimpleSymbolDefinition = (SimpleSymbolDefinition)item;
            else if (item is CompoundSymbolDefinition)
                instance.CompoundSymbolDefinition = (CompoundSymbolDefinition)item;
            else
                instance.ResourceId = item as string;
            return stylePreview.CreateBitmap(instance, size, size, Color.White, true);
        }
    }
}
