/*
 * Registers an OracleSpatialService as the global spatial query service when the application
 * plug-in loads, unless a spatial query service is already registered, in which case that one is
 * kept.
 */
using System;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.SpatialQueryService
{
    public class SpatialQueryServicePlugIn : ApplicationPlugIn
    {
        public override void OnLoad(object sender, EventArgs e)
        {
            if (ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) == null)
            {
                ServiceRegistry.GlobalServices.RegisterService(new OracleSpatialService(), false, false);
            }
        }
    }
}
