/*
 * Holds one coordinate system for viewing and editing. InitSimple copies the code, description,
 * unit, projection code, status, kind, EPSG code, datum or ellipsoid code and dictionary
 * categories from a library definition, and InitValue then adds the source and full datum or
 * ellipsoid view models. The ReferenceDatum and ReferenceEllipsoid setters keep the two references
 * and ReferenceDefinitions in step. CsRefType decides which of them SaveToAdSrObject writes into a
 * new library object. Categories is a comma-joined view of CategoryList, and property setters
 * raise PropertyChanged for bound views.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using adCrsDef = Autodesk.Infrastructure.SpatialReferenceMgd.CoordinateReferenceSystemDefinition;
using adCrsType = Autodesk.Infrastructure.SpatialReferenceMgd.CoordinateReferenceSystemDefinitionType;
using adDefBase = Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase;
using adDictionary = Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionDictionary;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// View model for a coordinate system: its unit, categories and its reference, a datum
    /// (geodetic), an ellipsoid (non-geodetic) or none.
    /// </summary>
    internal class CoordinateSystemDefinition : CoordSysDefinitionBase, IInitDefinition<adCrsDef>
    {
        private string unit;
        private DatumDefinition referenceDatum;
        private EllipsoidDefinition referenceEllipsoid;
        /// <summary>
        /// Stays None until InitSimple finds a datum or ellipsoid code or CsRefType is set; the
        /// reference setters never change it.
        /// </summary>
        private CoordinateSystemRefType csRefType = CoordinateSystemRefType.None;
        // Visibility values kept as numbers, so that the class loads where WPF is missing.
        private int visibleDatum;
        /// <summary>
        /// Collapsed unless set; visibleDatum starts at 0, which read as a WPF Visibility is
        /// Visible.
        /// </summary>
        private int visibleQuad = (int)Visibility.Collapsed;
        private int xQuadrant;
        private int yQuadrant = 3;

        /// <summary>
        /// Private: instances come only from the CreateCoordinateSystemDefinition overloads.
        /// </summary>
        private CoordinateSystemDefinition(DefinitionType type) : base(type)
        {
            CategoryList = new ObservableCollection<string>();
        }

        public override string Categories
        {
            // Joins with a comma and a space, so a list of "A" and "B" reads as "A, B".
            get { return string.Join(", ", CategoryList); }
            set
            {
                CategoryList.Clear();
                // Null counts as empty; pieces are trimmed and blanks dropped, so " A, B,,A "
                // leaves the list as A, B, and each added piece raises a Categories change.
                foreach (string category in (value ?? string.Empty).Split(',').Select(c => c.Trim()).Where(c => c.Length > 0))
                {
                    AddCategory(category);
                }
            }
        }

        public ObservableCollection<string> CategoryList { get; private set; }

        public override string Unit
        {
            get { return unit; }
            set
            {
                unit = value;
                OnPropertyChanged("Unit");
            }
        }

        /// <summary>
        /// Stays null when the library reports an EPSG code of 0.
        /// </summary>
        public override Nullable<Int64> EPSGCode { get; internal set; }

        /// <summary>
        /// Whether the definition is shown for editing rather than for reading.
        /// </summary>
        public bool InEditingMode { get; set; }

        public CoordinateReferenceSystemProjectionCode ProjectionCode { get; set; }

        public CoordinateSystemRefType CsRefType
        {
            get { return csRefType; }
            set
            {
                csRefType = value;
                OnPropertyChanged("CsRefType");
            }
        }

        /// <summary>
        /// The datum of a geodetic system; setting it takes its ellipsoid as well.
        /// </summary>
        public DatumDefinition ReferenceDatum
        {
            get { return referenceDatum; }
            set
            {
                referenceDatum = value;
                // Setting null clears only the datum: the ellipsoid and ReferenceDefinitions are
                // left as they were.
                if (value != null)
                {
                    // Writes the field rather than the property, so the ellipsoid setter does not
                    // run and clear the datum just set.
                    referenceEllipsoid = value.ReferenceEllipsoid;
                    ReferenceDefinitions.Clear();
                    ReferenceDefinitions.Add(new System.Collections.Generic.KeyValuePair<string, DefinitionType>(value.DefinitionName, DefinitionType.Datum));
                    OnPropertyChanged("ReferenceEllipsoid");
                }

                OnPropertyChanged("ReferenceDatum");
            }
        }

        /// <summary>
        /// The ellipsoid of the system: the datum's, or the one chosen for a non-geodetic system,
        /// which leaves the system without datum.
        /// </summary>
        public EllipsoidDefinition ReferenceEllipsoid
        {
            get { return referenceEllipsoid; }
            set
            {
                referenceEllipsoid = value;
                if (value != null)
                {
                    // Clears the field directly, because the datum setter would overwrite the
                    // chosen ellipsoid with the datum's.
                    referenceDatum = null;
                    ReferenceDefinitions.Clear();
                    ReferenceDefinitions.Add(new System.Collections.Generic.KeyValuePair<string, DefinitionType>(value.DefinitionName, DefinitionType.Ellipsoid));
                    OnPropertyChanged("ReferenceDatum");
                }

                OnPropertyChanged("ReferenceEllipsoid");
            }
        }

        public Visibility VisibleDatum
        {
            get { return (Visibility)visibleDatum; }
            set
            {
                visibleDatum = (int)value;
                OnPropertyChanged("VisibleDatum");
            }
        }

        /// <summary>
        /// Whether the axis quadrants are shown: the library gives none, so they stay collapsed.
        /// </summary>
        public Visibility VisibleQuad
        {
            get { return (Visibility)visibleQuad; }
            set
            {
                visibleQuad = (int)value;
                OnPropertyChanged("VisibleQuad");
            }
        }

        /// <summary>
        /// Direction of the X axis: 0 east, 1 south, 2 west, 3 north.
        /// </summary>
        public int XQuadrant
        {
            get { return xQuadrant; }
            set
            {
                xQuadrant = value;
                OnPropertyChanged("XQuadrant");
            }
        }

        /// <summary>
        /// Direction of the Y axis, numbered as XQuadrant; north by default.
        /// </summary>
        public int YQuadrant
        {
            get { return yQuadrant; }
            set
            {
                yQuadrant = value;
                OnPropertyChanged("YQuadrant");
            }
        }

        public void AddCategory(string category)
        {
            // Uses default string equality, so "Utm" and "UTM" are both kept, while an exact
            // repeat is skipped with no event.
            if (!CategoryList.Contains(category))
            {
                CategoryList.Add(category);
                OnPropertyChanged("Categories");
            }
        }

        public void RemoveCategory(string category)
        {
            // Raises the change only when the category was present and removed.
            if (CategoryList.Remove(category))
            {
                OnPropertyChanged("Categories");
            }
        }

        /// <summary>
        /// The OGC text of the system from the map's dictionary; the not-available text for a
        /// system that the map cannot describe.
        /// </summary>
        public string GetOgcFlavorWKT()
        {
            try
            {
                // Null or empty text from the map is shown as not available, like any exception
                // below.
                string wkt = CoordinateSystemUtility.AdskIdToWkt(DefinitionName);
                return string.IsNullOrEmpty(wkt) ? Resources.WKTNotAvailable : wkt;
            }
            catch (Exception)
            {
                return Resources.WKTNotAvailable;
            }
        }

        /// <summary>
        /// The map gives the OGC flavour only.
        /// </summary>
        public string GetEsriFlavorWKT()
        {
            return Resources.WKTNotAvailable;
        }

        /// <summary>
        /// The map gives the OGC flavour only.
        /// </summary>
        public string GetOracleFlavorWKT()
        {
            return Resources.WKTNotAvailable;
        }

        public override bool SaveToAdSrObject(ref adDefBase adObject)
        {
            // The library object is always requested as Projective and cast; its real kind is set
            // a few lines on.
            var adSystem = (adCrsDef)CSDefinitionLibrary.Instance.CreateAdSrObject(DefinitionType.Projective);
            adSystem.Id = DefinitionName;
            adSystem.Description = Description;
            adSystem.Source = Source;
            adSystem.Unit = Unit;
            adSystem.ProjectionCode = ProjectionCode;
            // Geographic and Arbitrary map to their library kinds; every other type, including
            // Projective, is saved as Projected.
            adSystem.Type = Type == DefinitionType.Geographic ? adCrsType.Geographic : Type == DefinitionType.Arbitrary ? adCrsType.ArbitraryCartesian : adCrsType.Projected;
            // CsRefType, not which reference is set, picks what is written; with None, or a
            // missing reference, neither code is written, and EPSG code and categories are never
            // written here.
            if (csRefType == CoordinateSystemRefType.Geodetic && referenceDatum != null)
            {
                adSystem.DatumId = referenceDatum.DefinitionName;
            }
            else if (csRefType == CoordinateSystemRefType.NoGeodetic && referenceEllipsoid != null)
            {
                adSystem.EllipsoidId = referenceEllipsoid.DefinitionName;
            }

            adObject = adSystem;
            // Always reports success; the only failure path is an exception from the library or
            // the cast.
            return true;
        }

        /// <summary>
        /// Equal when the kind of reference, the reference's code (case ignored) and the unit are
        /// the same.
        /// </summary>
        public override bool IsDefinitionReallyEqual(CoordSysDefinitionBase definition)
        {
            var other = definition as CoordinateSystemDefinition;
            // Code, description and source are not compared; a missing reference counts as an
            // empty code, so two geodetic systems without datum and with the same unit are equal.
            return other != null && other.CsRefType == csRefType
                && string.Equals(ReferenceName(other), ReferenceName(this), StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(other.Unit, unit, StringComparison.InvariantCultureIgnoreCase);
        }

        public void InitSimple(adCrsDef adSystem)
        {
            if (adSystem == null)
                throw new ArgumentNullException("adSystem");

            // Fields are set directly, so only Status raises PropertyChanged during loading.
            definitionName = adSystem.Id;
            description = adSystem.Description;
            unit = adSystem.Unit;
            ProjectionCode = adSystem.ProjectionCode;
            Status = GetStatus(adSystem);
            Type = adSystem.Type == adCrsType.Geographic ? DefinitionType.Geographic : adSystem.Type == adCrsType.ArbitraryCartesian ? DefinitionType.Arbitrary : DefinitionType.Projective;
            // An EPSG code of 0 means none and leaves EPSGCode unchanged.
            if (adSystem.EpsgCode != 0)
                EPSGCode = adSystem.EpsgCode;

            ReferenceDefinitions.Clear();
            // A datum code wins over an ellipsoid code; with neither, ReferenceDefinitions stays
            // empty and csRefType keeps its prior value.
            if (!string.IsNullOrEmpty(adSystem.DatumId))
            {
                csRefType = CoordinateSystemRefType.Geodetic;
                ReferenceDefinitions.Add(new System.Collections.Generic.KeyValuePair<string, DefinitionType>(adSystem.DatumId, DefinitionType.Datum));
            }
            else if (!string.IsNullOrEmpty(adSystem.EllipsoidId))
            {
                csRefType = CoordinateSystemRefType.NoGeodetic;
                ReferenceDefinitions.Add(new System.Collections.Generic.KeyValuePair<string, DefinitionType>(adSystem.EllipsoidId, DefinitionType.Ellipsoid));
            }

            CategoryList.Clear();
            // Scans every category of the dictionary and keeps those listing this code, with case
            // ignored.
            foreach (string category in adDictionary.CategoryNames.Where(c => adDictionary.GetCategoryMembers(c).Contains(adSystem.Id, StringComparer.OrdinalIgnoreCase)))
            {
                CategoryList.Add(category);
            }
        }

        /// <summary>
        /// The simple values, the source and the referenced datum or ellipsoid with their values.
        /// </summary>
        public void InitValue(adCrsDef adSystem)
        {
            InitSimple(adSystem);
            // An empty source is shown as the placeholder text.
            source = string.IsNullOrEmpty(adSystem.Source) ? Resources.NothingPlaceholder : adSystem.Source;

            var adDatum = adDictionary.Get<Infrastructure.SpatialReferenceMgd.DatumDefinition>(adSystem.DatumId);
            var adEllipsoid = adDictionary.Get<Infrastructure.SpatialReferenceMgd.EllipsoidDefinition>(adSystem.EllipsoidId);
            // A datum found in the dictionary wins; its own ellipsoid becomes the reference
            // ellipsoid, and the system's ellipsoid code is then ignored.
            if (adDatum != null)
            {
                referenceDatum = DatumDefinition.CreateDatumDefinition();
                referenceDatum.InitValue(adDatum);
                referenceEllipsoid = referenceDatum.ReferenceEllipsoid;
            }
            else if (adEllipsoid != null)
            {
                referenceEllipsoid = EllipsoidDefinition.CreateEllipsoidDefinition();
                referenceEllipsoid.InitValue(adEllipsoid);
            }
        }

        public static CoordinateSystemDefinition CreateCoordinateSystemDefinition()
        {
            // With no type given, a new system is projected.
            return new CoordinateSystemDefinition(DefinitionType.Projective);
        }

        /// <summary>
        /// A new coordinate system of that kind: projected, geographic or arbitrary.
        /// </summary>
        public static CoordinateSystemDefinition CreateCoordinateSystemDefinition(DefinitionType type)
        {
            return new CoordinateSystemDefinition(type);
        }

        private static string ReferenceName(CoordinateSystemDefinition definition)
        {
            // Gives the code of the reference that CsRefType selects, or an empty string when none
            // is selected or it is missing.
            if (definition.CsRefType == CoordinateSystemRefType.Geodetic)
                return definition.ReferenceDatum == null ? string.Empty : definition.ReferenceDatum.DefinitionName;
            if (definition.CsRefType == CoordinateSystemRefType.NoGeodetic)
                return definition.ReferenceEllipsoid == null ? string.Empty : definition.ReferenceEllipsoid.DefinitionName;
            return string.Empty;
        }
    }
}
