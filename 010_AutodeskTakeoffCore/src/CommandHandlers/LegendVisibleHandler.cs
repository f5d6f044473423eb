/*
 * Works out which sections must have their legend visibility flipped to reach the requested state,
 * and pushes one undoable command that toggles exactly those.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class LegendVisibleHandler : CmdHandler
    {
        public LegendVisibleHandler(ITakeoffInstance takeoffInstane)
            : base(takeoffInstane)
        {

        }
        public override void OnCommand(CmdContext context)
        {
            LegendVisibleContext legendVisibleContext = context as LegendVisibleContext;
            if (legendVisibleContext == null)
            {
                return;
            }

            // This same dictionary is handed to the command, which flips its entries in place.
            Dictionary<string, bool> legendVisibility = legendVisibleContext.legendVisibility;
            if (legendVisibility == null || legendVisibility.Count == 0)
            {
                return;
            }

            // Keeps only hrefs already in the map whose flag differs from Visible; e.g. Visible
            // true, map {A:false, B:true}, SecHrefs [A,B,C] gives [A]. Skipping unmapped hrefs
            // also keeps the command's indexer lookups from missing.
            List<string> secHrefs = new List<string>();            
            foreach (string secHref in legendVisibleContext.SecHrefs)
            {
                if (legendVisibility.ContainsKey(secHref))
                {
                    bool state = legendVisibility[secHref];
                    if (state != legendVisibleContext.Visible)
                    {
                        secHrefs.Add(secHref);
                    }
                }
            }

            // The command is pushed even when the list comes out empty.
            LegendVisibleCommand cmd = new LegendVisibleCommand(
                     this.TakeoffInstance, legendVisibility, secHrefs);
                     PushCommand(cmd);
        }
    }
}
