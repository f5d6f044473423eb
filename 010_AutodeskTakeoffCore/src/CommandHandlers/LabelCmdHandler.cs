/*
 * Turns a contextual toolbar change into a label property update and pushes one
 * ModifyLabelPropertyCommand over the current selection. A fill color arrives as an integer in a
 * different byte order and is repacked into a .NET ARGB value first. Font size and style values
 * pass through unchanged.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Properties;
using System.Collections;
using System.Drawing;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Applies a contextual toolbar change (color, font size or style) to the label of every
    /// selected entity in one undoable command.
    /// </summary>
    class LabelCmdHandler : CmdHandler
    {
        public LabelCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        public override void OnCommand(CmdContext context)
        {
            ContextualToolbarADRCmdContext controlCmdContext = context as ContextualToolbarADRCmdContext;
            // Contexts of any other type are ignored.
            if (controlCmdContext == null)
                return;

            ICollection<ITakeoffEntity> entities = TakeoffInstance.TakeoffCore.SelectionSet.SelectedEntity;
            if (entities == null)
                return ;
            ContextualToolbarControlIdentify contextualControl = controlCmdContext.Identify;
            LabelPropertyType? labelPropertyType = null;

            object val = controlCmdContext.Value;
            switch (contextualControl)
            {
                case ContextualToolbarControlIdentify.LabelFillColorPV:
                    // Value must hold a boxed int here; any other boxed type throws
                    // InvalidCastException.
                    int argb = (int)controlCmdContext.Value;
                    // The incoming layout is red, green, blue, alpha from the high byte down. The
                    // mask is a uint, so the expression is computed as long and a red byte above
                    // 0x7F still shifts to 0..255.
                    long red = (argb & 0xFF000000) >> 24;
                    long green = (argb & 0x00FF0000) >> 16;
                    long blue = (argb & 0x0000FF00) >> 8;
                    long alpha = argb & 0x000000FF;
                    // Repacks alpha first: an input of 0x11223344 gives red 0x11, green 0x22, blue
                    // 0x33 and alpha 0x44, which comes out as 0x44112233.
                    val = Color.FromArgb((int)alpha, (int)red, (int)green, (int)blue).ToArgb();
                    labelPropertyType = LabelPropertyType.LabelColor;
                    break;
                case ContextualToolbarControlIdentify.LabelFontSize:
                    labelPropertyType = LabelPropertyType.LabelFontSize;
                    break;
                case ContextualToolbarControlIdentify.LabelStyle:
                    labelPropertyType = LabelPropertyType.LabelStyle;
                    break;
                // Other controls leave the type unset, so nothing is pushed.
                default:
                    break;
            }

            // An empty selection pushes no command.
            if (entities != null && entities.Count > 0 && labelPropertyType != null)
            {
                // val holds the repacked color for fill changes and the raw control value
                // otherwise.
                ModifyLabelPropertyCommand cmd = new ModifyLabelPropertyCommand(TakeoffInstance, entities, val, labelPropertyType.Value);
                this.PushCommand(cmd);
            }
        }

    }
}
