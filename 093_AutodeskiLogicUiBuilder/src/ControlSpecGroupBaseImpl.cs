namespace Autodesk.iLogic.UiBuilder
{
    using System.Drawing;
    using DevExpress.XtraLayout;
    using Autodesk.iLogic.UiBuilderCore.Data;

    /// <summary>Abstract base class for an implementation of a control group from a control group specification.</summary>
    public class ControlSpecGroupBaseImpl : UiElementContainer
    {
        /// <summary>
        /// Keeps the group typed; the LayoutControlGroup setter also stores it as BaseLayoutItem,
        /// so both always refer to the same object.
        /// </summary>
        private LayoutControlGroup layoutControlGroup;
        /// <summary>
        /// Same object passed to the base constructor, kept here typed so CaptionImage reads and
        /// writes the group spec directly.
        /// </summary>
        private ControlSpecGroupBase controlSpecGroupBase;

        /// <summary>The bitmap for the group caption.</summary>
        public BitmapSerializable CaptionImage
        {
            get
            {
                return controlSpecGroupBase.CaptionImage;
            }

            set
            {
                controlSpecGroupBase.CaptionImage = value;
            }
        }

        /// <summary>The layout control group for this element.</summary>
        internal LayoutControlGroup LayoutControlGroup
        {
            get
            {
                return layoutControlGroup;
            }

            set
            {
                layoutControlGroup = value;
                // Sets the base item too, so code working through BaseLayoutItem sees this group
                // without knowing it is a group.
                BaseLayoutItem = value;
            }
        }
        
        /// <summary>Construct this object given the specification for this iLogic UI group.</summary>
        /// <param name="controlSpecGroupBase">The specification for this iLogic UI group.</param>
        public ControlSpecGroupBaseImpl(ControlSpecGroupBase controlSpecGroupBase)
            : base(controlSpecGroupBase)
        {
            this.controlSpecGroupBase = controlSpecGroupBase;
        }

        /// <summary>Construct this object, with a default specification.</summary>
        public ControlSpecGroupBaseImpl()
            : this(new ControlSpecGroupBase())
        {
        }

        /// <summary>Sets the appearance of this group.</summary>
        /// <param name="group">The layout control group where the appearance will be set.</param>
        public override void ApplyAppearance(LayoutControlGroup group)
        {
            // Base appearance goes first, so the caption image and tooltip set below overwrite
            // anything the base sets for them.
            base.ApplyAppearance(group);
            
            // Set the image for the group caption.
            if (CaptionImage.Bitmap != null)
            {
                // A null bitmap leaves the group's current caption image as it is rather than
                // clearing it.
                group.CaptionImage = CaptionImage.Bitmap;
            }

            // Set the tooltip for the group caption.
            if (!string.IsNullOrEmpty(this.ToolTip))
            {
                // An empty or null tooltip leaves any existing tooltip on the group unchanged.
                group.OptionsToolTip.ToolTip = this.ToolTip;
            }
        }

        /// <summary>Type name for a group.</summary>
        public override string LocalizedTypeName
        {
            get
            {
                return Autodesk.iLogic.UiBuilder.Resources.UiElementNames.Group;
            }
        }

        /// <summary>
        /// Does nothing until a layout group is attached; the Enabled setter is only called when
        /// the value actually differs.
        /// </summary>
        internal override void SetEnabled(bool enabled)
        {
            if ((LayoutControlGroup != null) && (LayoutControlGroup.Enabled != enabled))
            {
                LayoutControlGroup.Enabled = enabled;
            }
        }
    }
}
