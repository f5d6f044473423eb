using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Utils.My.Resources
{
    [StandardModule]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    [HideModuleName]
    internal sealed class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new System.Resources.ResourceManager("Autodesk.Map.IM.Forms.Utils.Resources", typeof(Autodesk.Map.IM.Forms.Utils.My.Resources.Resources).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Help_ShiftCoordDialog
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("Help_ShiftCoordDialog", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string Help_SpatialSelection
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("Help_SpatialSelection", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string invalidRadius
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("invalidRadius", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string loadFeaturesOf
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("loadFeaturesOf", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string MenuSqlSheet
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("MenuSqlSheet", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string NoRealFunctionForAdminPreview
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("NoRealFunctionForAdminPreview", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string ofProgress
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("ofProgress", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string pickMaxCorner
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("pickMaxCorner", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string pickMinCorner
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("pickMinCorner", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string pickPoint
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("pickPoint", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string PleaseFinishOldFirst
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("PleaseFinishOldFirst", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string selectAreaFirst
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("selectAreaFirst", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string selectedFeatureClass
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("selectedFeatureClass", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string selectPointMap
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("selectPointMap", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string selectPolygonMap
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("selectPolygonMap", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string selectRectangleMap
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("selectRectangleMap", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string shiftCoordinates
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("shiftCoordinates", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string spatialSelection
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("spatialSelection", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string specVertex
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("specVertex", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string ToolTipSqlSheet
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("ToolTipSqlSheet", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }

        internal static string wordReady
        {
            get
            {
                return Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.ResourceManager.GetString("wordReady", Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.resourceCulture);
            }
        }
    }
}
