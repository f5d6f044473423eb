/*
 * Turns a contextual tool-bar event into viewer actions. OnCommand acts only when the core's
 * viewer is a CompositeViewer and the context is a ContextualToolbarADRCmdContext; otherwise it
 * returns without doing anything. The context's Identify picks a branch, and its Value carries
 * that control's payload: a view name, a stamp, callout or shape number, a colour, a size, a style
 * or a flag. The picker branches look up a named command in the takeoff core and execute it. The
 * colour, size, fill, border and legend branches call the viewer directly.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;


namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// The command handler for ADR based Contexutal toolbar events
    /// </summary>
    public class ContextualToolbarADRCmdHandler : CmdHandler
    {
        /// <summary>
        /// The constructor function
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public ContextualToolbarADRCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        { }

        /// <summary>
        /// OnCommand function is the entry of command execution
        /// </summary>
        /// <param name="context">command context</param>
        public override void OnCommand(CmdContext context)
        {
            //only valid for the new CompositeViewer
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;

            // Returning here means every later viewer call in this method runs only against a
            // CompositeViewer.
            if (viewer == null)
            {
                return;
            }

            // The base CmdContext is downcast, so a context of any other type yields null and the
            // event is dropped.
            ContextualToolbarADRCmdContext cxttbContext = context as ContextualToolbarADRCmdContext;

            if (cxttbContext == null)
            {
                return;
            }

            // Value is untyped, so each branch below casts or unboxes it to the type its control
            // sends. A branch that unboxes to int or bool throws if Value is null or holds another
            // type.
            ContextualToolbarControlIdentify id = cxttbContext.Identify;
            object value = cxttbContext.Value;

            // cmd stays null unless a picker branch matches an identifier, and each picker branch
            // checks it before executing. An unmapped value, or an identifier the core does not
            // resolve, therefore does nothing.
            ACommand cmd = null;

            switch (id)
            {
                // The tool-bar names are this version's: the standard-view combo box is Views, the stamp
                // and callout pickers Stamp and Callout, the fill colour FillColorPV, the text tool's
                // colours, frame colour and height Text_*, the legend controls LegendLabelStyle/
                // LegendShowQuantities and the shape menu ShapeLine. The other version's navigator,
                // filter, refresh, line-width and pan controls did nothing here, and its line colour
                // (an int colour token) has no counterpart: the item colour here is a Color that the
                // tools apply themselves.
                case ContextualToolbarControlIdentify.Views:
                    {
                        string stdview = value as string;
                        // A null, non-string or empty value leaves cmd null, so no view command
                        // runs.
                        if (string.IsNullOrEmpty(stdview))
                        {
                            break;
                        }
                        // Each view name maps to the STANDARD_VIEW_ identifier with the same name
                        // in upper case; for example, "FrontTopLeft" resolves
                        // STANDARD_VIEW_FRONTTOPLEFT. Matching is case-sensitive, so "front" falls
                        // to the default case.
                        switch (stdview)
                        {
                            case "Front":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_FRONT");
                                break;
                            case "Back":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_BACK");
                                break;
                            case "Top":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_TOP");
                                break;
                            case "Bottom":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_BOTTOM");
                                break;
                            case "Left":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_LEFT");
                                break;
                            case "Right":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_RIGHT");
                                break;
                            case "FrontTopLeft":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_FRONTTOPLEFT");
                                break;
                            case "FrontTopRight":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_FRONTTOPRIGHT");
                                break;
                            case "FrontBottomLeft":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_FRONTBOTTOMLEFT");
                                break;
                            case "FrontBottomRight":
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STANDARD_VIEW_FRONTBOTTOMRIGHT");
                                break;
                            default:
                                break;
                        }

                        if (cmd != null)
                        {
                            // View commands take no argument, because the chosen view is encoded
                            // in the identifier itself.
                            cmd.Execute();
                        }
                    }
                    break;
                case ContextualToolbarControlIdentify.Stamp:
                    {
                        int stampType = (int)value;

                        // The StampType members map in the order listed to STAMP1 through STAMP7:
                        // Low gives STAMP1 and Draft gives STAMP7. A number outside these seven
                        // matches nothing.
                        switch (stampType)
                        {
                            case (int)StampType.Low:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STAMP1");
                                break;
                            case (int)StampType.Medium_Low:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STAMP2");
                                break;
                            case (int)StampType.Medium:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STAMP3");
                                break;
                            case (int)StampType.Medium_High:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STAMP4");
                                break;
                            case (int)StampType.High:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STAMP5");
                                break;
                            case (int)StampType.Estimator:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STAMP6");
                                break;
                            case (int)StampType.Draft:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("STAMP7");
                                break;
                            default:
                                break;
                        }

                        if (cmd != null)
                        {
                            // Unlike the view branch, the stamp number is also passed to the
                            // command. For StampType.Medium, STAMP3 runs with the int value of
                            // Medium.
                            cmd.Execute(stampType);
                        }
                    }
                    break;
                case ContextualToolbarControlIdentify.Callout:
                    {
                        int calloutType = (int)value;

                        // CalloutType1 through CalloutType9 map to CALLOUT1 through CALLOUT9; any
                        // other number leaves cmd null.
                        switch (calloutType)
                        {
                            case (int)CalloutType.CalloutType1:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT1");
                                break;
                            case (int)CalloutType.CalloutType2:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT2");
                                break;
                            case (int)CalloutType.CalloutType3:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT3");
                                break;
                            case (int)CalloutType.CalloutType4:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT4");
                                break;
                            case (int)CalloutType.CalloutType5:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT5");
                                break;
                            case (int)CalloutType.CalloutType6:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT6");
                                break;
                            case (int)CalloutType.CalloutType7:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT7");
                                break;
                            case (int)CalloutType.CalloutType8:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT8");
                                break;
                            case (int)CalloutType.CalloutType9:
                                    cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT9");
                                break;
                            default:
                                break;
                        }

                        if (cmd != null)
                        {
                            // As with stamps, the callout number is passed on to the command it
                            // selected.
                            cmd.Execute(calloutType);
                        }
                    }
                    break;
                case ContextualToolbarControlIdentify.FillColorPV:
                    {
                        // The fill colour goes to the viewer as an int under FILLCOLOR, with no
                        // core command lookup.
                        int color = (int)value;
                        viewer.ExecuteCommand(CommandIdentifiers.FILLCOLOR, color);
                    }
                    break;
                case ContextualToolbarControlIdentify.Text_FrameColor:
                    {
                        int color = (int)value;
                        // The text frame colour reuses the LINECOLOR command, so it takes the same
                        // viewer path as a line colour.
                        viewer.ExecuteCommand(CommandIdentifiers.LINECOLOR, color); 
                    }
                    break;
                case ContextualToolbarControlIdentify.Text_BackColor:
                    {
                        int color = (int)value;
                        // The text background sends the same FILLCOLOR command as the FillColorPV
                        // branch, so the viewer cannot tell the two controls apart.
                        viewer.ExecuteCommand(CommandIdentifiers.FILLCOLOR, color);
                    }
                    break;
                case ContextualToolbarControlIdentify.Text_ForeColor:
                    {
                        int color = (int)value;
                        // The text colour has its own TEXTCOLOR identifier rather than sharing one
                        // with the fill or line colours.
                        viewer.ExecuteCommand(CommandIdentifiers.TEXTCOLOR, color);
                    }
                    break;
                case ContextualToolbarControlIdentify.Text_Height:
                    {
                        int fontsize = (int)value;
                        // The font size is passed as the raw int from the control, with no range
                        // check here.
                        viewer.ExecuteCommand(CommandIdentifiers.FONTSIZE, fontsize);
                    }
                    break;
                case ContextualToolbarControlIdentify.NoFill:
                    {
                        bool isFilled = (bool)value;
                        // The flag is forwarded unchanged under NOFILL; whatever it means is
                        // decided by how the viewer handles that command.
                        viewer.ExecuteCommand(CommandIdentifiers.NOFILL, isFilled);
                    }
                    break;
                case ContextualToolbarControlIdentify.NoBorder:
                    {
                        bool noBorder = (bool)value;
                        // This follows the same pattern as NoFill, using the NOBORDER identifier.
                        viewer.ExecuteCommand(CommandIdentifiers.NOBORDER, noBorder);
                    }
                    break;
                case ContextualToolbarControlIdentify.LegendLabelStyle:
                    {
                        int style = (int)value;
                        // The legend settings bypass ExecuteCommand and call dedicated viewer
                        // setters with the int from the control.
                        viewer.SetLegendLabelStyle(style);
                    }
                    break;
                case ContextualToolbarControlIdentify.LegendShowQuantities:
                    {
                        int quantity = (int)value;
                        viewer.SetLegendShowQuantities(quantity);
                    }
                    break;
                case ContextualToolbarControlIdentify.ShapeLine:
                    {
                        int shapeType = (int)value;

                        // Line, Polyline, Freehand, Rectangle and Ellipse map to SHAPELINE,
                        // SHAPEPOLYLINE, SHAPEFREEHAND, SHAPERECTANGLE and SHAPEELLIPSE; any other
                        // number runs nothing.
                        switch (shapeType)
                        {
                            case (int)ShapeType.Line:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPELINE");
                                break;
                            case (int)ShapeType.Polyline:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPEPOLYLINE");
                                break;
                            case (int)ShapeType.Freehand:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPEFREEHAND");
                                break;
                            case (int)ShapeType.Rectangle:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPERECTANGLE");
                                break;
                            case (int)ShapeType.Ellipse:
                                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPEELLIPSE");
                                break;
                            default:
                                break;
                        }
                        if (cmd != null)
                        {
                            // Like the view commands, shape commands run with no argument, so the
                            // shape number only selects which command starts.
                            cmd.Execute();
                        }
                    }
                    break;
                // Controls without a branch here are ignored.
                default:
                    break;
            }
        }
    }
}
