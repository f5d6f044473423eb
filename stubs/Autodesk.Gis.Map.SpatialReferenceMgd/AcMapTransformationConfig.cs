// Stand-in for the CAD host's datum transformation settings in its map spatial reference API
// (Autodesk.Gis.Map.SpatialReferenceMgd): the settings are plain items in a list, and the code
// checks ask the map platform stand-in's dictionary.
using System.Collections.Generic;
using OSGeo.MisaLor;

namespace Autodesk.Gis.Map.SpatialReferenceMgd
{
    public enum AcMapTransformationSourceType
    {
        None,
        Builtin,
        Cs2CsDictionary,
        GeodeticPath,
        GeodeticTransformation,
        Path,
        Transformation
    }

    public enum AcMapTransformationConfigTargetType
    {
        Drawing,
        Machine,
        GeoConvert,
        GeoMap,
        Projected,
        Geographical
    }

    public partial class AcMapTransformationConfigItem
    {
        public string SourceCode { get; set; }

        public string TargetCode { get; set; }

        public string TransformationName { get; set; }

        public AcMapTransformationSourceType TransformationSourceType { get; set; }

        public string Note { get; set; }

        public static AcMapTransformationConfigItem CreateInstance()
        {
            return new AcMapTransformationConfigItem();
        }
    }

    public partial class AcMapTransformationConfigItemCollection
    {
        private readonly List<AcMapTransformationConfigItem> items = new List<AcMapTransformationConfigItem>();

        public void Add(AcMapTransformationConfigItem item)
        {
            items.Add(item);
        }

        public int GetCount()
        {
            return items.Count;
        }

        public AcMapTransformationConfigItem GetItem(int index)
        {
            return items[index];
        }

        public static AcMapTransformationConfigItemCollection CreateInstance()
        {
            return new AcMapTransformationConfigItemCollection();
        }
    }

    public partial class AcMapCoordinateSystem
    {
        public static bool IsCodeExists(string code)
        {
            using (var dictionary = new MgCoordinateSystemDictionary())
            {
                try
                {
                    dictionary.GetCoordinateSystem(code).Dispose();
                    return true;
                }
                catch (MgCoordinateSystemLoadFailedException)
                {
                    return false;
                }
            }
        }
    }

    /// <summary>The platform stand-in's dictionary holds no geodetic paths: no code exists.</summary>
    public partial class AcMapGeodeticPath
    {
        public static bool IsCodeExists(string code)
        {
            return false;
        }
    }

    /// <summary>The platform stand-in's dictionary holds no geodetic transformations: no code exists.</summary>
    public partial class AcMapGeodeticTransformation
    {
        public static bool IsCodeExists(string code)
        {
            return false;
        }
    }
}
