/*
 * Builds a layout control that scales with its parent and has its own tooltip controller. The
 * controller wraps long tooltip text instead of trimming it, and shows rounded tooltips with
 * radius 7 and a pointer beak.
 */
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    using DevExpress.Utils;
    using DevExpress.XtraLayout;

    public static class LayoutControlFactory
    {

        public static LayoutControl CreateLayoutControl()
        {

            var layoutControl = new LayoutControl() {
                OptionsView = { UseParentAutoScaleFactor = true },
                ToolTipController = new ToolTipController()
            };
            layoutControl.ToolTipController.Appearance.TextOptions.Trimming = Trimming.None;
            layoutControl.ToolTipController.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            // UseTextOptions makes the appearance apply the trimming and wrapping settings above.
            layoutControl.ToolTipController.Appearance.Options.UseTextOptions = true;
            layoutControl.ToolTipController.Rounded = true;
            layoutControl.ToolTipController.RoundRadius = 7;
            layoutControl.ToolTipController.ShowBeak = true;
            return layoutControl;
        }


    }
}
