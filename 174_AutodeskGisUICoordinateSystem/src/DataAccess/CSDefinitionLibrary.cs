using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;

namespace Autodesk.Gis.UI.CoordinateSystem.DataAccess
{
    /// <summary>
    /// The coordinate system library as the dialogs see it: a view model per definition of the
    /// host's dictionary, by code (case ignored), the categories, and the names shown for the
    /// analytical methods and grid file formats. Changes go to the dictionary and the library.
    /// </summary>
    internal sealed class CSDefinitionLibrary
    {
        /// <summary>
        /// First entry of OrderedCategoryList: the whole library.
        /// </summary>
        internal const string LibraryCategory = "Library";

        private static CSDefinitionLibrary instance;

        private readonly Dictionary<GridFileFormat, string> gridFileFormats;

        private CSDefinitionLibrary()
        {
            CoordinateSystems = new Dictionary<string, CoordSysDefinitionBase>(StringComparer.OrdinalIgnoreCase);
            Datums = new Dictionary<string, CoordSysDefinitionBase>(StringComparer.OrdinalIgnoreCase);
            Ellipsoids = new Dictionary<string, CoordSysDefinitionBase>(StringComparer.OrdinalIgnoreCase);
            Transforms = new Dictionary<string, CoordSysDefinitionBase>(StringComparer.OrdinalIgnoreCase);
            Paths = new Dictionary<string, CoordSysDefinitionBase>(StringComparer.OrdinalIgnoreCase);
            Categories = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);
            AngularUnits = new Dictionary<UnitCode, string> { { UnitCode.Arc_Degree, "Degree" } };
            ConvertionMethodCodes = new Dictionary<TransformationAnalyticalMethodCode, string>
            {
                { TransformationAnalyticalMethodCode.Analytical2DGEODETIC, Resources.ID_DTCNV_3PARAM },
                { TransformationAnalyticalMethodCode.Analytical2D, Resources.ID_DTCNV_MOLOD },
                { TransformationAnalyticalMethodCode.Analytical2DWITHSCALE, Resources.ID_DTCNV_7PARAM },
                { TransformationAnalyticalMethodCode.Analytical2DWITHSCALEGEODETIC, Resources.ID_DTCNV_BURSA },
                { TransformationAnalyticalMethodCode.AnalyticalGEODETIC, Resources.ID_DTCNV_GEOCT },
                { TransformationAnalyticalMethodCode.AnalyticalWITHSCALE, Resources.ID_DTCNV_4PARAM },
                { TransformationAnalyticalMethodCode.AnalyticalWITHSCALEGEODETIC, Resources.ID_DTCNV_6PARAM },
                { TransformationAnalyticalMethodCode.AnalyticalGEOCENTRIC, Resources.ID_DTCNV_FRAME },
                { TransformationAnalyticalMethodCode.AnalyticalMolodensky, Resources.ID_DTCNV_BDAKS },
            };
            gridFileFormats = new Dictionary<GridFileFormat, string>
            {
                { GridFileFormat.Unknown, Resources.ID_GRIDFORMAT_Unknown },
                { GridFileFormat.NTV1, Resources.ID_GRIDFORMAT_NTV1 },
                { GridFileFormat.NTV2, Resources.ID_GRIDFORMAT_NTV2 },
                { GridFileFormat.NADCON, Resources.ID_GRIDFORMAT_NADCON },
                { GridFileFormat.RGF93, Resources.ID_GRIDFORMAT_RGF93 },
                { GridFileFormat.ATS77, Resources.ID_GRIDFORMAT_ATS77 },
                { GridFileFormat.JAPPAR, Resources.ID_GRIDFORMAT_JAPPAR },
                { GridFileFormat.GEOCON, Resources.ID_GRIDFORMAT_GEOCON },
                { GridFileFormat.OST97, Resources.ID_GRIDFORMAT_OST97 },
                { GridFileFormat.OST02, Resources.ID_GRIDFORMAT_OST02 },
                { GridFileFormat.OST15, Resources.ID_GRIDFORMAT_OST15 },
            };

            foreach (string category in DefinitionDictionary.CategoryNames)
            {
                Categories.Add(category, DefinitionDictionary.GetCategoryMembers(category));
            }

            foreach (DefinitionBase definition in DefinitionDictionary.GetAll<DefinitionBase>())
            {
                Add(CreateViewModel(definition));
            }
        }

        public static CSDefinitionLibrary Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CSDefinitionLibrary();
                }

                return instance;
            }
        }

        public Dictionary<string, CoordSysDefinitionBase> CoordinateSystems { get; private set; }

        public Dictionary<string, CoordSysDefinitionBase> Datums { get; private set; }

        public Dictionary<string, CoordSysDefinitionBase> Ellipsoids { get; private set; }

        public Dictionary<string, CoordSysDefinitionBase> Transforms { get; private set; }

        public Dictionary<string, CoordSysDefinitionBase> Paths { get; private set; }

        /// <summary>
        /// The codes of the coordinate systems in each category, by category name.
        /// </summary>
        public Dictionary<string, IList<string>> Categories { get; private set; }

        /// <summary>
        /// "Library" followed by the category names in alphabetical order.
        /// </summary>
        public IList<string> OrderedCategoryList
        {
            get
            {
                var list = new List<string> { LibraryCategory };
                list.AddRange(Categories.Keys.OrderBy(c => c, StringComparer.CurrentCultureIgnoreCase));
                return list;
            }
        }

        /// <summary>
        /// The names of the angular units by code.
        /// </summary>
        public Dictionary<UnitCode, string> AngularUnits { get; private set; }

        /// <summary>
        /// The name shown for each analytical conversion method.
        /// </summary>
        public Dictionary<TransformationAnalyticalMethodCode, string> ConvertionMethodCodes { get; private set; }

        /// <summary>
        /// The method shown under that name; the first method for an unknown name.
        /// </summary>
        public TransformationAnalyticalMethodCode GetAnalyticCovertionMethodCodeFromLiteralName(string name)
        {
            return ConvertionMethodCodes.FirstOrDefault(p => p.Value == name).Key;
        }

        /// <summary>
        /// The names the grid file formats are shown under.
        /// </summary>
        public IEnumerable<string> GridFileFormatNames
        {
            get { return gridFileFormats.Values; }
        }

        /// <summary>
        /// The grid file format shown under that name; Unknown for an unknown name.
        /// </summary>
        public GridFileFormat GetGridFileFormatCodeFromLiteralName(string name)
        {
            return gridFileFormats.FirstOrDefault(p => p.Value == name).Key;
        }

        /// <summary>
        /// A new, empty library object for a definition of that type; null for other types.
        /// </summary>
        public DefinitionBase CreateAdSrObject(DefinitionType type)
        {
            switch (type)
            {
                case DefinitionType.Ellipsoid:
                    return Infrastructure.SpatialReferenceMgd.EllipsoidDefinition.CreateInstance();
                case DefinitionType.Datum:
                    return Infrastructure.SpatialReferenceMgd.DatumDefinition.CreateInstance();
                case DefinitionType.Transformation:
                    return new GeodeticTransformationDefinition();
                case DefinitionType.Path:
                    return new Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition();
                default:
                    return (type & DefinitionType.CoordinateSystem) != DefinitionType.None ? new CoordinateReferenceSystemDefinition() : null;
            }
        }

        /// <summary>
        /// The library object the view model was read from; null when the library has none.
        /// </summary>
        public DefinitionBase GetAdSrDefinition(CoordSysDefinitionBase definition)
        {
            switch (definition.Type)
            {
                case DefinitionType.Ellipsoid:
                    return DefinitionDictionary.Get<Infrastructure.SpatialReferenceMgd.EllipsoidDefinition>(definition.DefinitionName);
                case DefinitionType.Datum:
                    return DefinitionDictionary.Get<Infrastructure.SpatialReferenceMgd.DatumDefinition>(definition.DefinitionName);
                case DefinitionType.Transformation:
                    return DefinitionDictionary.Get<GeodeticTransformationDefinition>(definition.DefinitionName);
                case DefinitionType.Path:
                    return DefinitionDictionary.Get<Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition>(definition.DefinitionName);
                default:
                    return DefinitionDictionary.Get<CoordinateReferenceSystemDefinition>(definition.DefinitionName);
            }
        }

        /// <summary>
        /// Saves the new definition into the dictionary and adds it to the library. A datum's
        /// ellipsoid that the library lacks is added with it, a coordinate system joins its
        /// categories. False when the definition cannot be saved.
        /// </summary>
        public bool AddNewDefinition(CoordSysDefinitionBase definition)
        {
            DefinitionBase adDefinition = null;
            if (!definition.SaveToAdSrObject(ref adDefinition))
            {
                return false;
            }

            var datum = definition as ViewModel.DatumDefinition;
            if (datum != null && datum.ReferenceEllipsoid != null && !Ellipsoids.ContainsKey(datum.ReferenceEllipsoid.DefinitionName))
            {
                DefinitionDictionary.Add(((Infrastructure.SpatialReferenceMgd.DatumDefinition)adDefinition).Ellipsoid);
                Add(datum.ReferenceEllipsoid);
            }

            var system = definition as CoordinateSystemDefinition;
            if (system != null)
            {
                foreach (string category in system.CategoryList)
                {
                    DefinitionDictionary.AddToCategory(category, system.DefinitionName);
                    Categories[category] = DefinitionDictionary.GetCategoryMembers(category);
                }
            }

            DefinitionDictionary.Add(adDefinition);
            Add(definition);
            return true;
        }

        /// <summary>
        /// Replaces the original definition with the edited one, in the dictionary and the library.
        /// </summary>
        public bool UpdateDefinition(CoordSysDefinitionBase definition, CoordSysDefinitionBase original)
        {
            DefinitionBase adOriginal = GetAdSrDefinition(original);
            if (adOriginal != null)
            {
                DefinitionDictionary.Remove(adOriginal);
            }

            GetDictionary(original.Type).Remove(original.DefinitionName);
            return AddNewDefinition(definition);
        }

        /// <summary>
        /// Removes the category from the dictionary, the library and its coordinate systems; false
        /// when there is none.
        /// </summary>
        public bool RemoveCategory(string name)
        {
            IList<string> members;
            if (name == null || !Categories.TryGetValue(name, out members))
            {
                return false;
            }

            foreach (CoordinateSystemDefinition system in CoordinateSystems.Values.OfType<CoordinateSystemDefinition>())
            {
                system.RemoveCategory(system.CategoryList.FirstOrDefault(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase)));
            }

            DefinitionDictionary.RemoveCategory(name);
            return Categories.Remove(name);
        }

        public bool AreDictionaryFileWriteable()
        {
            return DefinitionDictionary.IsWriteable();
        }

        public string GetDicitonaryDir()
        {
            return DefinitionDictionary.Directory;
        }

        private void Add(CoordSysDefinitionBase definition)
        {
            if (definition != null)
            {
                GetDictionary(definition.Type)[definition.DefinitionName] = definition;
            }
        }

        private Dictionary<string, CoordSysDefinitionBase> GetDictionary(DefinitionType type)
        {
            switch (type)
            {
                case DefinitionType.Ellipsoid:
                    return Ellipsoids;
                case DefinitionType.Datum:
                    return Datums;
                case DefinitionType.Transformation:
                    return Transforms;
                case DefinitionType.Path:
                    return Paths;
                default:
                    return CoordinateSystems;
            }
        }

        /// <summary>
        /// The view model of a dictionary definition, filled with its simple values.
        /// </summary>
        private static CoordSysDefinitionBase CreateViewModel(DefinitionBase definition)
        {
            if (definition is Infrastructure.SpatialReferenceMgd.EllipsoidDefinition)
            {
                var ellipsoid = ViewModel.EllipsoidDefinition.CreateEllipsoidDefinition();
                ellipsoid.InitSimple((Infrastructure.SpatialReferenceMgd.EllipsoidDefinition)definition);
                return ellipsoid;
            }

            if (definition is Infrastructure.SpatialReferenceMgd.DatumDefinition)
            {
                var datum = ViewModel.DatumDefinition.CreateDatumDefinition();
                datum.InitSimple((Infrastructure.SpatialReferenceMgd.DatumDefinition)definition);
                return datum;
            }

            if (definition is CoordinateReferenceSystemDefinition)
            {
                var system = CoordinateSystemDefinition.CreateCoordinateSystemDefinition();
                system.InitSimple((CoordinateReferenceSystemDefinition)definition);
                return system;
            }

            if (definition is GeodeticTransformationDefinition)
            {
                var transformation = GeodeticTransformDefinition.CreateGeodeticTransformDefinition();
                transformation.InitSimple((GeodeticTransformationDefinition)definition);
                return transformation;
            }

            var path = ViewModel.GeodeticPathDefinition.CreateGeodeticPathDefinition();
            path.InitSimple((Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition)definition);
            return path;
        }
    }
}
