/*
 * Defines the serializable specs for a form's tab groups and plain groups on a shared base derived
 * from UiElementContainerSpec. The base stores a caption image and keeps the live DevExpress
 * LayoutControlGroup the spec drives, which is left out of the XML. ApplyAppearance pushes stored
 * settings onto a group, each subclass layering its own after the base call. Each subclass also
 * names its tree node type and builds its edit view through UiElementFactory.
 */
using DevExpress.XtraTreeList.Nodes;

using Autodesk.iLogic.UiBuilder.Resources;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    public class ControlSpecGroupBase: UiElementContainerSpec
    {
        public BitmapSerializable CaptionImage { get; set; }

        /// <summary>
        /// The live layout group this spec drives; it is not serialized and stays null until one is
        /// assigned, which SetEnabled checks for.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal LayoutControlGroup LayoutControlGroup { get; set; }

        public ControlSpecGroupBase()
        {
            CaptionImage = new BitmapSerializable();
        }

        public override void ApplyAppearance( LayoutControlGroup group )
        {
            base.ApplyAppearance(group);
            // The caption image and tooltip are copied only when set, so an empty value leaves the
            // group's existing ones in place.
            if (CaptionImage.Bitmap != null)
            {
                group.CaptionImage = CaptionImage.Bitmap;
            }
            if (!string.IsNullOrEmpty(ToolTip))
            {
                group.OptionsToolTip.ToolTip = ToolTip;
            }
        }

        public override string LocalizedTypeName
        {
            get { return UiElementNames.Group; }
        }

        /// <summary>
        /// Writes only on a real change, so DevExpress raises no extra notifications; nothing
        /// happens before the group exists.
        /// </summary>
        internal override void SetEnabled( bool enabled )
        {
            if (LayoutControlGroup != null)
            {
                if (LayoutControlGroup.Enabled != enabled)
                {
                    LayoutControlGroup.Enabled = enabled;
                }
            }
        }
    }

    public class ControlTabGroupSpec: ControlSpecGroupBase
    {
        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get { return ModelUiTreeNodeType.TabGroup; }
        }

        public override string LocalizedTypeName
        {
            get { return UiElementNames.TabGroup; }
        }

        /// <summary>
        /// Builds the element for this spec through the factory and returns that element's edit
        /// view.
        /// </summary>
        internal override SpecEditView.UiElementSpecEditView CreateEditView( InventorConnector connector, TreeListNode node )
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
    }

    public class ControlGroupSpec: ControlSpecGroupBase
    {
        public bool BordersVisible { get; set; }

        public ControlGroupSpec()
        { 
            // XmlSerializer runs this constructor before reading, so a stored spec without a
            // BordersVisible element keeps its borders on.
            BordersVisible = true;
        }

        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get { return ModelUiTreeNodeType.Group; }
        }

        public override string LocalizedTypeName
        {
            get { return UiElementNames.Group; }
        }

        internal override SpecEditView.UiElementSpecEditView CreateEditView( InventorConnector connector, TreeListNode node )
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        public override void ApplyAppearance( LayoutControlGroup group )
        {
            base.ApplyAppearance(group);
            // Applied after the base so this group's border setting is the final one.
            group.GroupBordersVisible = this.BordersVisible;
        }
    }
}
