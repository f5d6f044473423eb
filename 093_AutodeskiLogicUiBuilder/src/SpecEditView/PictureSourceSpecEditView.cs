/*
 * Property-grid view of a picture source that exposes only its image and hides the size
 * constraints. The image lives in the spec's Bitmap member and is converted to and from
 * BitmapWithFileName on each get and set.
 */
using System;
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class PictureSourceSpecEditView : UiElementSpecEditView, EditViewWithBitmap
    {
        protected PictureSource PictureSourceSpec;

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [Editor(typeof(BitmapPropertySelector), typeof(System.Drawing.Design.UITypeEditor))]
        public BitmapWithFileName Image
        {
            get { return BitmapSerializableUtilities.ToBitmapWithFileName(PictureSourceSpec.Bitmap); }
            set { PictureSourceSpec.Bitmap = BitmapSerializableUtilities.CreateFromBitmapWithFileName(value); }
        }

        protected bool ShouldSerializeImage()
        {
            // An image counts as set only when it has a file name.
            return !String.IsNullOrEmpty(PictureSourceSpec.Bitmap.FileName);
        }

        protected void ResetImage()
        {
            // Clears both the file name and the bitmap in place on the existing object.
            PictureSourceSpec.Bitmap.FileName = null;
            PictureSourceSpec.Bitmap.Bitmap = null;
        }

        /// <summary>
        /// Hidden from the grid; this auto-property keeps its own storage instead of going through
        /// the base.
        /// </summary>
        [Browsable(false)]
        public override SizeConstraintsForEditor SizeConstraints { get; set; }

        public PictureSourceSpecEditView(PictureSource pcs, InventorConnector connector)
            : base(pcs, connector, null)
        {
            PictureSourceSpec = pcs;
        }
    }
}
