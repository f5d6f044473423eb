using System;
using System.Drawing;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.AdUiaSupport;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.UiaSupport;
using DevExpress.Utils;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.Runtime;
using DevExpress.UIAutomation;
using System.Linq;
using Autodesk.iLogic.CommonUI.UI;
using DevExpress.LookAndFeel;

namespace Autodesk.iLogic.UiBuilder
{
    public abstract class UiElement
    {
        FontDescriptionWrapper fontWrapper = null;
        private readonly UiElementSpec uiElementSpec;

        public string Name
        {
            get => this.uiElementSpec.Name;
            set => this.uiElementSpec.Name = value;
        }

        public string ToolTip
        {
            get => this.uiElementSpec.ToolTip;
            set => this.uiElementSpec.ToolTip = value;
        }

        public string EnablingParameterName
        {
            get => this.uiElementSpec.EnablingParameterName;
            set => this.uiElementSpec.EnablingParameterName = value;
        }

        public SizeConstraints SizeConstraints
        {
            get => this.uiElementSpec.SizeConstraints;
            set => this.uiElementSpec.SizeConstraints = value;
        }

        public FontDescriptionWrapper Font
        {
            get
            {
                // The wrapper is made lazily once and reused, so changes through it go to the same
                // font spec.
                if (this.fontWrapper is null)
                {
                    this.fontWrapper = new FontDescriptionWrapper(this.uiElementSpec.Font);
                }

                return this.fontWrapper;
            }
        }

        public UiElement(UiElementSpec uiElementSpec)
        {
            this.uiElementSpec = uiElementSpec;
        }

        // These should not be exposed because some we override
        // so we MUST use only the version which is not virtual from
        // the base class,
        internal UiElementSpec UiElementSpec
        {
            get => this.uiElementSpec;
        }

        // This is set where the control is created so we can use it when ApplySizeConstraints is called
        public DevExpress.XtraLayout.BaseLayoutItem BaseLayoutItem { get; set;}
        internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem { get; set; }

        internal Form Form { get; set; }

        // Store the current min/max constraints on layout item so we can restore if user deletes size constraints
        private LayoutControlItemMinMaxSizes InitialMinMaxSizes { get; set; }

        // The name of the element as displayed in the form, this might be modified for some controls
        public virtual string DisplayName
        {
            get { return Name; }
        }

        public abstract string LocalizedTypeName { get; }

        public virtual ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get { return ModelUiTreeNodeType.None; }
        }

        internal virtual UiElementSpecEditView CreateEditView(InventorConnector connector, DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            return new UiElementSpecEditView(this, connector, node);
        }

        internal string NameForLabelText
        {
            get
            {
                return UiElementSpecHelper.TextForLabel(this.Name);
            }
        }


        public virtual void SetFont(System.Drawing.Font font)
        {
            this.Font.Font = font;
        }


        // SpecValue.Default is implemeted via FontSpec.FirstRealParent, which ignores the spec passed in and
        // will use first non-null (and non-default?) font spec from one of its parent elements
        // The Group, ControlGroup and Tab control override this, everything else uses the version from UiControl.Font
        internal virtual System.Drawing.Font FontForChildren
        {
            get
            {
                return this.Font.Font;
            }
        }

        internal virtual Locations TextLocationForChildren
        {
            get
            {
                return Locations.Left;
            }
        }

        internal System.Drawing.Font GetFont()
        {
            // Falls back to the shared default when no font is set, so measurement never gets a
            // null font.
            return this.Font.Font ?? FontDescriptionWrapper.DefaultFont;
        }

        internal bool IsInventorThemeActive
        {
            get
            {
                if (this.Form is not DevExpress.XtraEditors.XtraForm f)
                    return false;

                // Forms tagged as the browser launcher read the theme from the launcher setting,
                // not from their own skin.
                if (f.Tag as String == "iLogicBrowser")
                    return UiLayoutControl.IsInventorThemeActiveOnLauncher;

                return f.LookAndFeel.SkinName == WinFormsTheme.DarkThemeName || f.LookAndFeel.SkinName == WinFormsTheme.LightThemeName;
            }
        }

        // We use GetSizeConstraintsInPixels() to get the converted values
        internal virtual void ApplySizeConstraints()
        {
            var controlItem = this.LayoutControlItem;
            // The layout item must exist before this runs; it is set where the control is created.
            if (controlItem == null)
                throw new InvalidOperationException("LayoutControlItem is null");
            var constraints = this.SizeConstraints;

            bool applied = false;
            // Only unconstrained elements may use type-specific sizing; explicit user constraints
            // always go through the generic path.
            if (constraints is null || constraints.IsEmpty)
            {
                applied = this.ApplySpecializedSizeConstraints();
            }

            if (!applied)
            {
                EnsureSizeConstraintsType(controlItem, constraints);
                if (constraints != null)
                {
                    var min = this.GetSizeConstraintsInPixels(constraints);
                    // max is the same array as min, so index 0 is used as the minimum and index 1
                    // as the maximum from one pair.
                    var max = min;
                    bool useControl = SizeConstraintUseControl(controlItem.Control);

                    // A maximum height below the minimum is raised to the minimum so the layout
                    // never gets a max smaller than its min.
                    if (max[1].Height != 0 && max[1].Height < min[0].Height)
                    {
                        max[1].Height = min[0].Height;
                    }

                // Under the Inventor theme a button's own minimum size would override a smaller
                // user maximum, so that dimension's minimum is cleared; a 0 maximum means
                // unlimited and is left alone.
                if (IsInventorThemeActive && controlItem.Control is SimpleButton)
                    {
                        var s = controlItem.Control.MinimumSize;
                        if (max[1].Height != 0) //height is not set to 0
                        {
                            if (max[1].Height < controlItem.Control.MinimumSize.Height) //Height smaller then the minimum Height of the controle
                            {
                                s.Height = 0;
                            }
                        }
                        if (max[1].Width != 0) //Width is not set to 0
                        {
                            if (max[1].Width < controlItem.Control.MinimumSize.Width) //Width smaller then the minimum width of the controle
                            {
                                s.Width = 0;
                            }
                        }
                        controlItem.Control.MinimumSize = s;
                    }
                    // Edit-type controls are sized through ControlMinSize/ControlMaxSize; buttons
                    // and check boxes, and items with no control, are sized on the layout item
                    // itself.
                    if (useControl)
                    {
                        // Apply size constraints to the control
                        if (!this.UiElementSpec.SizeConstraintsUseHeight)
                        {
                            var defaultMinimumSize = controlItem.Control.GetDefaultMinimumSize();
                            if (!min[0].IsEmpty)
                            {
                                min[0].Height = defaultMinimumSize.Height;
                            }
                            if (!max[1].IsEmpty)
                            {
                                max[1].Height = defaultMinimumSize.Height;
                            }
                        }

                        // Each size is assigned only when it differs, avoiding needless layout
                        // passes.
                        if (min[0] != controlItem.ControlMinSize)
                        {
                            controlItem.ControlMinSize = min[0];
                        }

                        if (max[1] != controlItem.ControlMaxSize)
                        {
                            controlItem.ControlMaxSize = max[1];
                        }
                    }
                    else
                    {
                       // Apply size constraints to the layout control item
                       // (we can only use the height when using row like elements)
                        if (min[0] != controlItem.MinSize)
                        {
                            // A zero minimum height on a button would let it collapse, so the
                            // theme minimum or the item's current height is kept instead.
                            if (min[0].Height == 0 && controlItem.Control is SimpleButton)
                            {
                                if (IsInventorThemeActive)
                                {
                                    min[0].Height = controlItem.Control.MinimumSize.Height;
                                }
                                else
                                {
                                    min[0].Height = controlItem.MinSize.Height;
                                }
                            }
                            controlItem.MinSize = min[0];
                        }
                        if (max[1] != controlItem.MaxSize)
                        {
                            controlItem.MaxSize = max[1];
                        }

                    }
                }
            }
        }

        // Default returns false, meaning typed constraints were not applied, and
        //   generic way was used. We can override this to apply type specific constraints
        //   and return true, so the generic way is skipped.
        internal virtual bool ApplySpecializedSizeConstraints()
        {
            return false;
        }

        private static void EnsureSizeConstraintsType(DevExpress.XtraLayout.LayoutControlItem controlItem, SizeConstraints constraints)
        {
            if (constraints is null || constraints.IsEmpty)
            {
                // With no constraints the item goes back to default sizing and fills its cell;
                // with constraints it stops filling so min/max can take effect.
                if (controlItem.SizeConstraintsType != DevExpress.XtraLayout.SizeConstraintsType.Default)
                {
                    controlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Default;
                }
                if (!controlItem.FillControlToClientArea)
                {
                    controlItem.FillControlToClientArea = true;
                }
            }
            else
            {
                if (controlItem.SizeConstraintsType != DevExpress.XtraLayout.SizeConstraintsType.SupportHorzAlignment)
                {
                    controlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.SupportHorzAlignment;
                }
                if (controlItem.FillControlToClientArea)
                {
                    controlItem.FillControlToClientArea = false;
                }
                // Buttons and pictures keep their own alignment; other controls are pinned left
                // when constrained.
                if (!(controlItem.Control is SimpleButton || controlItem.Control is DevExpress.XtraEditors.PictureEdit))
                {
                    controlItem.ControlAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                }
            }
        }

        private static bool SizeConstraintUseControl(Control control)
        {
            return control != null && control is SimpleButton == false && control is CheckEdit == false;
        }
        private static bool SizeConstraintUseControlForCapture(Control control)
        {
            return SizeConstraintUseControl(control);
        }


        // Return the size of the control - handling the difference between the
        //   LayoutControlItem and Control for sizing.
        // Used (only) when loading the form to act as a capture of the size
        //   just prior to when our code does the first size constraint calculation
        //   The capture result is only used if user deletes size constraints.
        // Formerly this code was somewhat implemented in code that calls this, which
        //   may be error prone, thus the addition of this method.
        internal virtual Size GetCurrentSizeForCapture()
        {
            Control control = this.LayoutControlItem?.Control;
            // If no layout item exists control is null here and ClientSize is read from null, so
            // callers need a layout item set.
            if (SizeConstraintUseControlForCapture(control) || this.LayoutControlItem == null)
            {
                return control.ClientSize;
            }
            else
            {
                return this.LayoutControlItem.Size;
            }
        }

        // Use for generic elements like forms
        internal virtual void ApplySizeConstraints(Control control)
        {
           SizeConstraints sizeConstraints = this.SizeConstraints;
            if (sizeConstraints is null)
                sizeConstraints = new SizeConstraints();

            var sizes = this.GetSizeConstraintsInPixels(sizeConstraints);
            bool changed = false;

            // Check minimum size of Forms - it crashes if created
            // with a size less than a certain size, even though the editor does not have such a limit.
            if (control is Form)
            {
                // Set a minimum width and height
                if (sizes[0].Width < 100)
                    sizes[0].Width = 100;
                if (sizes[0].Height < 100)
                    sizes[0].Height = 100;
                // Clear maximum if illegal values were entered
                if (!sizes[1].IsEmpty)
                {
                    // A maximum under 100 in either direction is dropped entirely (no maximum)
                    // instead of being raised.
                    if (sizes[1].Width < 100 || sizes[1].Height < 100)
                        sizes[1] = Size.Empty;
                }
            }

           if (sizes[0] != control.MinimumSize)
            {
                control.MinimumSize = sizes[0];
                changed = true;
            }
           if (sizes[1] != control.MaximumSize)
            {
                control.MaximumSize = sizes[1];
                changed = true;
            }

            // Set the size slightly different and set it back, it causes the size to be recalculated
          if(changed && control is Form)
            { 
                // Nudging the width by one pixel and back forces the form to recompute its size
                // against the new limits.
                control.Size = new Size(control.Size.Width + 1, control.Size.Height);
                control.Size = new Size(control.Size.Width - 1, control.Size.Height);
            }
        }

        internal Size[] GetSizeConstraintsInPixels(SizeConstraints constraints)
        {
            // Widths and heights convert with the form's DPI and this element's font, so
            // font-relative values scale with the font.
            DimensionWithUnitsCalculator c = new DimensionWithUnitsCalculator(new DpiConverter(this.Form), this.GetFont());
            System.Drawing.Size minSize = new System.Drawing.Size(c.ValueInPixels(constraints.MinimumSize.Width, true), c.ValueInPixels(constraints.MinimumSize.Height, false));
            System.Drawing.Size maxSize = new System.Drawing.Size(c.ValueInPixels(constraints.MaximumSize.Width, true), c.ValueInPixels(constraints.MaximumSize.Height, false));
            return new[] { minSize, maxSize };
        }

        internal void CaptureInitialMinMaxSizes()
        {
            if (this.LayoutControlItem != null)
            {
                // Snapshot of the item's min/max, used to restore sizing if the user later removes
                // size constraints.
                this.InitialMinMaxSizes = new LayoutControlItemMinMaxSizes(this.LayoutControlItem);
            }
        }

        // Figure out if enabled state should change. If so, do it.
        //   We only need to do this when an enabling/disabling parameter is changed.
        internal virtual void CheckIfShouldBeDisabled(string parameterName, FormSpecificationWithConnector connector)
        {
            // An empty parameter name means re-evaluate everything; otherwise only elements
            // enabled by that parameter react.
            if (String.IsNullOrEmpty(parameterName) || parameterName == this.EnablingParameterName)
            {
                bool enable = connector.InventorConnector.GetEnablingParameterValue(this.EnablingParameterName);
                this.SetEnabled(enable);
            }
        }

        internal virtual void SetEnabled(bool enabled)
        {
        }
    }
}
