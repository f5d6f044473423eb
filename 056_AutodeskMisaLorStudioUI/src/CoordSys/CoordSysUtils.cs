using System;
using System.Globalization;
using OSGeo.MisaLor;

namespace Autodesk.MisaLor.Studio.UI.CoordSys
{
    /// <summary>
    /// Look-ups of the map platform's coordinate system dictionary that the spatial-context editors
    /// make: a system by its EPSG code (its WKT or its dictionary code), the dictionary code a WKT
    /// stands for, and whether a name is a dictionary code. Each gives "" (or false) when the
    /// dictionary has no such system.
    /// </summary>
    public static class CoordSysUtils
    {
        private const int WktFlavorOgc = 1;
        private const int CodeFormatMentor = 1;

        public static string EPSGCodeToWkt(string epsgCode)
        {
            MgCoordinateSystem system = FindByEpsg(epsgCode);
            return system == null ? string.Empty : Catalog.GetFormatConverter().CodeToWkt(WktFlavorOgc, system.GetCsCode(), CodeFormatMentor);
        }

        public static string EPSGCodeToMentorCode(string epsgCode)
        {
            MgCoordinateSystem system = FindByEpsg(epsgCode);
            return system == null ? string.Empty : system.GetCsCode();
        }

        public static string FdoWKTStringMapsToMentorCS(string wkt)
        {
            if (string.IsNullOrEmpty(wkt))
                return string.Empty;
            return Catalog.GetFormatConverter().WktToCode(WktFlavorOgc, wkt, CodeFormatMentor);
        }

        public static bool IsValidMentorCS(string code)
        {
            if (string.IsNullOrEmpty(code))
                return false;
            try
            {
                Catalog.GetCoordinateSystemDictionary().GetCoordinateSystem(code);
                return true;
            }
            catch (MgCoordinateSystemLoadFailedException)
            {
                return false;
            }
        }

        private static MgCoordinateSystemCatalog Catalog
        {
            get { return new MgCoordinateSystemFactory().GetCatalog(); }
        }

        private static MgCoordinateSystem FindByEpsg(string epsgCode)
        {
            int epsg;
            if (!int.TryParse((epsgCode ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out epsg) || epsg <= 0)
                return null;
            MgCoordinateSystemEnum systems = Catalog.GetCoordinateSystemDictionary().GetEnum();
            for (MgDisposableCollection batch = systems.Next(100); batch.GetCount() > 0; batch = systems.Next(100))
            {
                for (int i = 0; i < batch.GetCount(); i++)
                {
                    MgCoordinateSystem system = batch.GetItem(i) as MgCoordinateSystem;
                    if (system != null && system.EpsgCode == epsg)
                        return system;
                }
            }
            return null;
        }
    }
}
