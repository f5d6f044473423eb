/*
 * Exposes a button control's image, text visibility and enabling parameter in a property grid. The
 * bitmap is converted between the spec's stored form and the editor's BitmapWithFileName on every
 * get and set. At construction the view reads from its tree node whether the button sits in a
 * launcher form, and that flag decides whether the enabling-parameter property is shown.
 */
using System;
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class ButtonControlSpecEditView : UiElementSpecEditViewWithEnabler, EditViewWithBitmap
    {
        protected ButtonControl ButtonControlSpec;
        /// <summary>
        /// Set once in the constructor, so it keeps the value the node had at that moment.
        /// </summary>
        private readonly bool inLauncher;

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [Editor(typeof(BitmapPropertySelector), typeof(System.Drawing.Design.UITypeEditor))]
        public BitmapWithFileName Image
        {
            get { return BitmapSerializableUtilities.ToBitmapWithFileName(ButtonControlSpec.Image); }
            set { ButtonControlSpec.Image = BitmapSerializableUtilities.CreateFromBitmapWithFileName(value); }
        }

        /// <summary>
        /// An image counts as set only when it has a file name; a bitmap without a file name is
        /// treated as the default.
        /// </summary>
        protected bool ShouldSerializeImage()
        {
            return !String.IsNullOrEmpty(ButtonControlSpec.Image.FileName);
        }

        /// <summary>
        /// Clears both parts in place on the existing image object instead of replacing it.
        /// </summary>
        protected void ResetImage()
        {
            ButtonControlSpec.Image.FileName = null;
            ButtonControlSpec.Image.Bitmap = null;
        }

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [TypeConverter(typeof(TrueOrFalseStringConverter))]
        public string TextVisible
        {
            get { return TrueOrFalse.ToString(ButtonControlSpec.TextVisible); }
            set { ButtonControlSpec.TextVisible = TrueOrFalse.Parse(value); }
        }

        protected bool ShouldSerializeTextVisible()
        {
            // Text is visible by default, so only false counts as a change and Reset restores
            // true.
            return !ButtonControlSpec.TextVisible;
        }

        protected void ResetTextVisible()
        {
            ButtonControlSpec.TextVisible = true;
        }

        [PropertyAttributesProvider("EnablingParameterAttributesProvider")]
        public override string EnablingParameterName
        {
            get { return base.EnablingParameterName; }
            set { base.EnablingParameterName = value; }
        }

        public void EnablingParameterAttributesProvider(PropertyAttributes attributes)
        {
            // Buttons inside a launcher form do not offer an enabling parameter.
            attributes.IsBrowsable = !inLauncher;
        }

        public ButtonControlSpecEditView(ButtonControl bcs, InventorConnector connector, TreeListNode node)
            : base(bcs, connector, node)
        {
            ButtonControlSpec = bcs;
            inLauncher = TreeListUtil.InLauncherForm(node);
        }
    }
}
