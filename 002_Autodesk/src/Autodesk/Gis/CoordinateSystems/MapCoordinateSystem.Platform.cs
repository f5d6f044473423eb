using System;
using System.Collections;
using System.Runtime.InteropServices;
using Platform = OSGeo.MisaLor;

namespace Autodesk.Gis.CoordinateSystems
{
    /// <summary>
    /// The native coordinate system a MapCoordinateSystem points at: a handle to the platform's
    /// coordinate system.
    /// </summary>
    internal struct MgCoordinateSystem
    {
        internal IntPtr Handle;
    }

    /// <summary>
    /// The native transform a MapCoordinateSystemTransform points at: a handle to the platform's
    /// transform.
    /// </summary>
    internal struct MgCoordinateSystemTransform
    {
        internal IntPtr Handle;
    }

    /// <summary>
    /// Allocates and frees the native objects, each holding a handle to a platform object.
    /// </summary>
    internal static unsafe class NativeHandle
    {
        internal static IntPtr* Allocate(object platformObject)
        {
            IntPtr* native = (IntPtr*)Marshal.AllocHGlobal(sizeof(IntPtr));
            *native = GCHandle.ToIntPtr(GCHandle.Alloc(platformObject));
            return native;
        }

        internal static object Target(IntPtr* native)
        {
            return GCHandle.FromIntPtr(*native).Target;
        }

        internal static void Free(IntPtr* native)
        {
            if (native != null)
            {
                GCHandle.FromIntPtr(*native).Free();
                Marshal.FreeHGlobal((IntPtr)native);
            }
        }
    }

    public partial class MapCoordinateSystem
    {
        private const int WktFlavorOgc = 1;
        private const int CodeFormatMentor = 1;

        /// <summary>
        /// A coordinate system from its WKT, or from the code the platform's dictionary knows it by.
        /// </summary>
        public unsafe MapCoordinateSystem(string coordinateSystem)
        {
            string wkt = coordinateSystem.Contains("[") ? coordinateSystem : ConvertCoordinateSystemCodeToWkt(coordinateSystem);
            m_pCoordSys = (MgCoordinateSystem*)NativeHandle.Allocate(new Platform.MgCoordinateSystemFactory().Create(wkt));
        }

        private unsafe Platform.MgCoordinateSystem PlatformSystem
        {
            get { return (Platform.MgCoordinateSystem)NativeHandle.Target((IntPtr*)m_pCoordSys); }
        }

        /// <summary>
        /// The dictionary code of the system; empty for a system the dictionary does not hold.
        /// </summary>
        public string Code
        {
            get
            {
                string code = PlatformSystem.GetCsCode();
                return string.IsNullOrEmpty(code)
                    ? Catalog.GetFormatConverter().WktToCode(WktFlavorOgc, Wkt, CodeFormatMentor)
                    : code;
            }
        }

        public string Description
        {
            get { return PlatformSystem.GetDescription(); }
        }

        public string Category
        {
            get { return PlatformSystem.GetGroup(); }
        }

        public string Units
        {
            get { return PlatformSystem.GetUnits(); }
        }

        public bool IsArbitrary
        {
            get { return PlatformSystem.Type == OSGeo.MisaLor.MgCoordinateSystem.Arbitrary; }
        }

        private string Wkt
        {
            get { return PlatformSystem.ToWkt(); }
        }

        /// <summary>
        /// Whether both stand for one system: the same dictionary code, or the same definition.
        /// </summary>
        public bool IsSameAs(MapCoordinateSystem other)
        {
            string code = Code;
            return (code.Length > 0 && code == other.Code) || Wkt == other.Wkt;
        }

        public double ConvertDistanceToMeters(double distance)
        {
            return PlatformSystem.ConvertCoordinateSystemUnitsToMeters(distance);
        }

        public static string ConvertCoordinateSystemCodeToWkt(string code)
        {
            return Catalog.GetFormatConverter().CodeToWkt(WktFlavorOgc, code, CodeFormatMentor);
        }

        /// <summary>
        /// The dictionary code of the system a WKT defines; empty when the dictionary holds none.
        /// </summary>
        public static string ConvertWktToCoordinateSystemCode(string wkt)
        {
            return Catalog.GetFormatConverter().WktToCode(WktFlavorOgc, wkt, CodeFormatMentor);
        }

        /// <summary>
        /// The categories of the dictionary's systems, each once.
        /// </summary>
        public static ArrayList GetCategories()
        {
            ArrayList categories = new ArrayList();
            foreach (Platform.MgCoordinateSystem system in DictionarySystems())
            {
                if (!categories.Contains(system.GetGroup()))
                {
                    categories.Add(system.GetGroup());
                }
            }
            return categories;
        }

        /// <summary>
        /// The entries of the dictionary's systems in a category.
        /// </summary>
        public static ArrayList GetCoordinateSystemEntries(string category)
        {
            ArrayList entries = new ArrayList();
            foreach (Platform.MgCoordinateSystem system in DictionarySystems())
            {
                if (system.GetGroup() == category)
                {
                    MapCoordinateSystemEntry entry = new MapCoordinateSystemEntry();
                    entry.m_code = system.GetCsCode();
                    entry.m_description = system.GetDescription();
                    entries.Add(entry);
                }
            }
            return entries;
        }

        private static Platform.MgCoordinateSystemCatalog Catalog
        {
            get { return new Platform.MgCoordinateSystemFactory().GetCatalog(); }
        }

        private static ArrayList DictionarySystems()
        {
            ArrayList systems = new ArrayList();
            Platform.MgCoordinateSystemEnum systemEnum = Catalog.GetCoordinateSystemDictionary().GetEnum();
            for (Platform.MgDisposableCollection batch = systemEnum.Next(100); batch.GetCount() > 0; batch = systemEnum.Next(100))
            {
                for (int i = 0; i < batch.GetCount(); i++)
                {
                    systems.Add(batch.GetItem(i));
                }
            }
            return systems;
        }

        /// <summary>
        /// Frees the native coordinate system. Only Release calls this: a system that is not
        /// released keeps its native object.
        /// </summary>
        private new unsafe void Finalize()
        {
            NativeHandle.Free((IntPtr*)m_pCoordSys);
            m_pCoordSys = null;
        }
    }

    public partial class MapCoordinateSystemTransform
    {
        public unsafe MapCoordinateSystemTransform(MapCoordinateSystem source, MapCoordinateSystem destination)
        {
            m_sourceCoordSys = source;
            m_destCoordSys = destination;
            m_transform = (MgCoordinateSystemTransform*)NativeHandle.Allocate(
                new Platform.MgCoordinateSystemFactory().GetTransform(
                    (Platform.MgCoordinateSystem)NativeHandle.Target((IntPtr*)source.GetMapCoordSys()),
                    (Platform.MgCoordinateSystem)NativeHandle.Target((IntPtr*)destination.GetMapCoordSys())));
        }

        /// <summary>
        /// The box's corners in the destination system.
        /// </summary>
        public unsafe Box2D Transform(Box2D box)
        {
            Platform.MgCoordinateSystemTransform transform = (Platform.MgCoordinateSystemTransform)NativeHandle.Target((IntPtr*)m_transform);
            Platform.MgCoordinate min = transform.Transform(box.MinX, box.MinY);
            Platform.MgCoordinate max = transform.Transform(box.MaxX, box.MaxY);
            return new Box2D(min.GetX(), min.GetY(), max.GetX(), max.GetY());
        }

        private new unsafe void Finalize()
        {
            NativeHandle.Free((IntPtr*)m_transform);
            m_transform = null;
        }
    }
}
