/*
 * Internal enum with three options named Insert, Cancel and Replace. No member has an explicit
 * value, so they are 0, 1 and 2 in declaration order, and Insert is the default value of the type.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Templates.Data;
using log4net;
using Feature = Autodesk.Map.IM.Data.Feature;
using Snappoint = Autodesk.Map.IM.Modules.Electric.Common.API.Snappoint;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    internal enum DeviceCreateOption
    {
        Insert,
        Cancel,
        Replace
    }
}
