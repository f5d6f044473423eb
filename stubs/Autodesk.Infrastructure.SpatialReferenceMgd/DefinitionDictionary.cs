// Stand-in for the CAD host's coordinate system dictionary files (Autodesk.Infrastructure.SpatialReferenceMgd):
// an in-memory dictionary of definitions and categories. It starts with the coordinate systems of
// the map spatial reference stand-in, their ellipsoid and a datum on it, all protected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using OSGeo.MisaLor;

namespace Autodesk.Infrastructure.SpatialReferenceMgd
{
    public static partial class DefinitionDictionary
    {
        private static readonly List<DefinitionBase> definitions = new List<DefinitionBase>();
        private static readonly Dictionary<string, List<string>> categories = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        static DefinitionDictionary()
        {
            Directory = Path.Combine(Path.GetTempPath(), "Autodesk.Infrastructure.SpatialReferenceMgd");
            using (MgDisposableCollection systems = AcMapCoordinateSystem.LoadAll())
            {
                for (int i = 0; i < systems.GetCount(); i++)
                {
                    var system = (AcMapCoordinateSystem)systems.GetItem(i);
                    var definition = new CoordinateReferenceSystemDefinition
                    {
                        Id = system.Code, Description = system.Description, Group = system.Group, EpsgCode = system.EpsgCode, IsProtected = true,
                        Type = system.Type == AcMapCoordinateReferenceSystemDefType.Geographic ? CoordinateReferenceSystemDefinitionType.Geographic
                            : system.Type == AcMapCoordinateReferenceSystemDefType.Projected ? CoordinateReferenceSystemDefinitionType.Projected : CoordinateReferenceSystemDefinitionType.ArbitraryCartesian,
                        Unit = system.UnitCode.ToString().Substring(2),
                    };
                    AcMapEllipsoid ellipsoid = system.EllipsoidDefinition;
                    if (ellipsoid != null)
                    {
                        if (Get<EllipsoidDefinition>(ellipsoid.Code) == null)
                        {
                            definitions.Add(new EllipsoidDefinition { Id = ellipsoid.Code, Description = ellipsoid.Description, EquatorialRadius = ellipsoid.EquatorialRadius, PolarRadius = ellipsoid.PolarRadius, Group = system.Group, IsProtected = true });
                            definitions.Add(new DatumDefinition { Id = ellipsoid.Code, Description = ellipsoid.Description, EllipsoidId = ellipsoid.Code, Group = system.Group, IsProtected = true });
                        }

                        definition.DatumId = ellipsoid.Code;
                    }

                    definitions.Add(definition);
                }
            }
        }

        /// <summary>The folder the dictionary files are written to.</summary>
        public static string Directory { get; set; }

        public static IEnumerable<T> GetAll<T>() where T : DefinitionBase
        {
            return definitions.OfType<T>().ToList();
        }

        /// <summary>The definition of that type and code (case ignored), null when there is none.</summary>
        public static T Get<T>(string id) where T : DefinitionBase
        {
            return string.IsNullOrEmpty(id) ? null : definitions.OfType<T>().FirstOrDefault(d => string.Equals(d.Id, id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds the definition, replacing one of the same type and code.</summary>
        public static void Add(DefinitionBase definition)
        {
            definitions.RemoveAll(d => d.GetType() == definition.GetType() && string.Equals(d.Id, definition.Id, StringComparison.OrdinalIgnoreCase));
            definitions.Add(definition);
        }

        public static bool Remove(DefinitionBase definition)
        {
            return definitions.RemoveAll(d => d.GetType() == definition.GetType() && string.Equals(d.Id, definition.Id, StringComparison.OrdinalIgnoreCase)) > 0;
        }

        /// <summary>Whether the dictionary folder can be written: it is created when missing.</summary>
        public static bool IsWriteable()
        {
            try
            {
                System.IO.Directory.CreateDirectory(Directory);
                string probe = Path.Combine(Directory, Guid.NewGuid().ToString("N"));
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static IEnumerable<string> CategoryNames
        {
            get { return categories.Keys.ToList(); }
        }

        /// <summary>The codes of the coordinate systems in the category; empty when there is none.</summary>
        public static IList<string> GetCategoryMembers(string category)
        {
            List<string> members;
            return categories.TryGetValue(category, out members) ? members.ToList() : new List<string>();
        }

        /// <summary>Creates the category when missing and adds the codes not yet in it.</summary>
        public static void AddToCategory(string category, params string[] codes)
        {
            List<string> members;
            if (!categories.TryGetValue(category, out members))
            {
                categories.Add(category, members = new List<string>());
            }

            members.AddRange(codes.Where(c => !members.Contains(c, StringComparer.OrdinalIgnoreCase)));
        }

        public static bool RemoveCategory(string category)
        {
            return category != null && categories.Remove(category);
        }
    }
}
