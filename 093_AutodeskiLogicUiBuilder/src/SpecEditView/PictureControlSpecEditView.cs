/*
 * Property-grid view of a picture control: its image, whether a label is shown and where, and an
 * optional parameter that supplies the picture by name. The image is converted between the spec's
 * stored form and BitmapWithFileName on each get and set. TextLocation is listed only while the
 * label is visible. The picture parameter uses the localized NoneInParentheses entry to mean no
 * parameter.
 */
using System;
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class PictureControlSpecEditView : UiElementSpecEditView, EditViewWithBitmap
    {
        protected PictureControl PictureControlSpec;

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [Editor(typeof(BitmapPropertySelector), typeof(System.Drawing.Design.UITypeEditor))]
        public BitmapWithFileName Image
        {
            get { return BitmapSerializableUtilities.ToBitmapWithFileName(PictureControlSpec.Image); }
            set { PictureControlSpec.Image = BitmapSerializableUtilities.CreateFromBitmapWithFileName(value); }
        }

        protected bool ShouldSerializeImage()
        {
            // An image counts as set only when it has a file name.
            return !String.IsNullOrEmpty(PictureControlSpec.Image.FileName);
        }

        protected void ResetImage()
        {
            // Clears the file name and the bitmap in place on the existing image object.
            PictureControlSpec.Image.FileName = null;
            PictureControlSpec.Image.Bitmap = null;
        }

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [TypeConverter(typeof(TrueOrFalseStringConverter))]
        public string LabelVisible
        {
            get { return TrueOrFalse.ToString(PictureControlSpec.LabelVisible); }
            set { PictureControlSpec.LabelVisible = TrueOrFalse.Parse(value); }
        }

        protected bool ShouldSerializeLabelVisible()
        {
            // The label is hidden by default, so only true counts as a change and Reset sets
            // false.
            return PictureControlSpec.LabelVisible;
        }

        protected void ResetLabelVisible()
        {
            PictureControlSpec.LabelVisible = false;
        }

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [TypeConverter(typeof(TextLocationStringConverter))]
        [PropertyAttributesProvider("TextLocationAttributesProvider")]
        public string TextLocation
        {
            get { return TextLocationName.GetName(PictureControlSpec.TextLocation); }
            set { PictureControlSpec.TextLocation = TextLocationName.GetEnumValue(value); }
        }

        private bool ShouldSerializeTextLocation()
        {
            // Left is the default location.
            return PictureControlSpec.TextLocation != DevExpress.Utils.Locations.Left;
        }

        private void ResetTextLocation()
        {
            PictureControlSpec.TextLocation = DevExpress.Utils.Locations.Left;
        }

        public void TextLocationAttributesProvider(PropertyAttributes attributes)
        {
            // Evaluated each time the grid asks. Turning LabelVisible on brings TextLocation into
            // view, and turning it off hides it without changing the stored location.
            attributes.IsBrowsable = PictureControlSpec.LabelVisible;
        }

        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [TypeConverter(typeof(NameListStringConverter))]
        public string PictureParameterName
        {
            get
            {
                // A null or empty name is shown as the none entry instead of a blank.
                if (String.IsNullOrEmpty(PictureControlSpec.PictureParameterName))
                    return Autodesk.iLogic.Common.Resources.Strings.NoneInParentheses;
                return PictureControlSpec.PictureParameterName;
            }
            set
            {
                // Example: picking the none entry or clearing the field stores String.Empty, and
                // picking a real name stores it as it is.
                if (String.IsNullOrEmpty(value) || (value == Autodesk.iLogic.Common.Resources.Strings.NoneInParentheses))
                    PictureControlSpec.PictureParameterName = String.Empty;
                else
                    PictureControlSpec.PictureParameterName = value;
            }
        }

        private bool ShouldSerializePictureParameterName()
        {
            // Counts as changed only when a parameter is chosen; Reset stores an empty string,
            // which reads back as the none entry.
            return !String.IsNullOrEmpty(PictureControlSpec.PictureParameterName);
        }

        private void ResetPictureParameterName()
        {
            PictureControlSpec.PictureParameterName = "";
        }

        public PictureControlSpecEditView(PictureControl pcs, InventorConnector connector)
            : base(pcs, connector, null)
        {
            PictureControlSpec = pcs;
        }
    }
}
