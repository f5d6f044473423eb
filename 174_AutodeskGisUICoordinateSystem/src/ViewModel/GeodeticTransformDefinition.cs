/*
 * Holds one geodetic transformation between two datums for viewing and editing, loaded from and
 * saved to the library's transformation definition. InitSimple reads the code, description,
 * status, EPSG code, datum codes and the kind taken from the type of the parameters object, and
 * lists the datums in ReferenceDefinitions; InitValue adds the source, display texts of the datums
 * and the parameters of that kind. SaveToAdSrObject builds a new library object and passes
 * parameter saving to AnalyticalParams or GridFileParams, failing as a whole when they fail.
 * Categories and Unit do not apply: they read empty and throw on set.
 */
using System;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using adDefBase = Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// View model for a geodetic transformation between two datums: analytical (a formula and its
    /// parameters) or by interpolation in grid files.
    /// </summary>
    internal class GeodeticTransformDefinition : CoordSysDefinitionBase, IInitDefinition<GeodeticTransformationDefinition>
    {
        /// <summary>
        /// Datum codes; the description fields below hold the shown texts built from them.
        /// </summary>
        private string sourceDatum;
        private string targetDatum;
        private string sourceDatumDescription;
        private string targetDatumDescription;
        private TransformationDefinitionType transformationType;
        /// <summary>
        /// Both parameter objects are made lazily on first read, so both can exist, but only the
        /// one matching TransformationType is saved or compared.
        /// </summary>
        private AnalyticalParam analyticalParams;
        private GridFileParam gridFileParams;

        private GeodeticTransformDefinition() : base(DefinitionType.Transformation)
        {
        }

        /// <summary>
        /// Any write throws NotSupportedException, so views must bind it read-only.
        /// </summary>
        public override string Categories
        {
            get { return string.Empty; }
            set { throw new NotSupportedException(); }
        }

        public override string Unit
        {
            get { return string.Empty; }
            set { throw new NotSupportedException(); }
        }

        public override Nullable<Int64> EPSGCode { get; internal set; }

        public bool InEditingMode { get; set; }

        public TransformationDefinitionType TransformationType
        {
            get { return transformationType; }
            set
            {
                transformationType = value;
                OnPropertyChanged("TransformationType");
            }
        }

        /// <summary>
        /// The formula and parameters used when the transformation is analytical.
        /// </summary>
        public AnalyticalParam AnalyticalParams
        {
            // Never null on read: the first read creates an empty parameter set.
            get { return analyticalParams ?? (analyticalParams = new AnalyticalParam()); }
        }

        /// <summary>
        /// The grid files used when the transformation interpolates.
        /// </summary>
        public GridFileParam GridFileParams
        {
            get { return gridFileParams ?? (gridFileParams = new GridFileParam()); }
        }

        public string SourceDatum
        {
            get { return sourceDatum; }
            set
            {
                sourceDatum = value;
                OnPropertyChanged("SourceDatum");
            }
        }

        public string TargetDatum
        {
            get { return targetDatum; }
            set
            {
                targetDatum = value;
                OnPropertyChanged("TargetDatum");
            }
        }

        /// <summary>
        /// The source datum as shown: code and description.
        /// </summary>
        public string SourceDatumDescription
        {
            get { return sourceDatumDescription; }
            set
            {
                sourceDatumDescription = value;
                OnPropertyChanged("SourceDatumDescription");
            }
        }

        /// <summary>
        /// The target datum as shown: code and description.
        /// </summary>
        public string TargetDatumDescription
        {
            get { return targetDatumDescription; }
            set
            {
                targetDatumDescription = value;
                OnPropertyChanged("TargetDatumDescription");
            }
        }

        /// <summary>
        /// Name, description, source and datum codes are copied before the parameters are saved.
        /// </summary>
        public override bool SaveToAdSrObject(ref adDefBase adObject)
        {
            var adTransformation = (GeodeticTransformationDefinition)CSDefinitionLibrary.Instance.CreateAdSrObject(DefinitionType.Transformation);
            adTransformation.Id = DefinitionName;
            adTransformation.Description = Description;
            adTransformation.Source = Source;
            adTransformation.SourceDatumId = sourceDatum;
            adTransformation.TargetDatumId = targetDatum;
            // With kind None no Parameters object is set and the save still succeeds.
            if (transformationType == TransformationDefinitionType.Analytical)
            {
                adTransformation.Parameters = new GeodeticTransformationAnalytical();
                // When the parameters cannot be written, adObject is set to null and false
                // returned, so the caller gets no half-built definition.
                if (!AnalyticalParams.SaveToAdSrParams(adTransformation.Parameters))
                {
                    adObject = null;
                    return false;
                }
            }
            else if (transformationType == TransformationDefinitionType.Interpolation)
            {
                adTransformation.Parameters = new GeodeticTransformationInterpolation();
                if (!GridFileParams.SaveToAdSrParams(adTransformation.Parameters))
                {
                    adObject = null;
                    return false;
                }
            }

            adObject = adTransformation;
            return true;
        }

        /// <summary>
        /// Equal when both join the same datums (case ignored) in the same way with equal
        /// parameters.
        /// </summary>
        public override bool IsDefinitionReallyEqual(CoordSysDefinitionBase definition)
        {
            var other = definition as GeodeticTransformDefinition;
            // Kind and both datum codes, case ignored, must match first; code, description and
            // source are not compared.
            if (other == null || other.TransformationType != transformationType
                || !string.Equals(other.SourceDatum, sourceDatum, StringComparison.InvariantCultureIgnoreCase)
                || !string.Equals(other.TargetDatum, targetDatum, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            // Parameter equality is left to the parameter objects; kind None is equal once the
            // datums match.
            if (transformationType == TransformationDefinitionType.Analytical)
                return AnalyticalParams.Equals(other.AnalyticalParams);
            if (transformationType == TransformationDefinitionType.Interpolation)
                return GridFileParams.Equals(other.GridFileParams);
            return true;
        }

        public void InitSimple(GeodeticTransformationDefinition adTransformation)
        {
            if (adTransformation == null)
                throw new ArgumentNullException("adTransformation");

            definitionName = adTransformation.Id;
            description = adTransformation.Description;
            Status = GetStatus(adTransformation);
            // An EPSG code of 0 means none and leaves EPSGCode unchanged.
            if (adTransformation.EpsgCode != 0)
                EPSGCode = adTransformation.EpsgCode;
            sourceDatum = adTransformation.SourceDatumId;
            targetDatum = adTransformation.TargetDatumId;
            // The runtime type of Parameters picks the kind; any other type, or null, gives None.
            transformationType = adTransformation.Parameters is GeodeticTransformationAnalytical ? TransformationDefinitionType.Analytical
                : adTransformation.Parameters is GeodeticTransformationInterpolation ? TransformationDefinitionType.Interpolation : TransformationDefinitionType.None;
            ReferenceDefinitions.Clear();
            // Source first, then target, skipping empty codes, so the list has zero to two
            // entries.
            foreach (string datum in new[] { sourceDatum, targetDatum })
            {
                if (!string.IsNullOrEmpty(datum))
                    ReferenceDefinitions.Add(new System.Collections.Generic.KeyValuePair<string, DefinitionType>(datum, DefinitionType.Datum));
            }
        }

        /// <summary>
        /// The simple values, the source, the datums as shown and the parameters of the
        /// transformation's kind.
        /// </summary>
        public void InitValue(GeodeticTransformationDefinition adTransformation)
        {
            // Fields are set directly, so only Status raises PropertyChanged while loading.
            InitSimple(adTransformation);
            // An empty source is shown as the placeholder text.
            source = string.IsNullOrEmpty(adTransformation.Source) ? Resources.NothingPlaceholder : adTransformation.Source;
            sourceDatumDescription = DatumDescription(sourceDatum);
            targetDatumDescription = DatumDescription(targetDatum);
            // Only the parameter set of the loaded kind is filled; with None neither is touched.
            if (transformationType == TransformationDefinitionType.Analytical)
                AnalyticalParams.InitValue(adTransformation.Parameters);
            else if (transformationType == TransformationDefinitionType.Interpolation)
                GridFileParams.InitValue(adTransformation.Parameters);
        }

        public static GeodeticTransformDefinition CreateGeodeticTransformDefinition()
        {
            return new GeodeticTransformDefinition();
        }

        private static string DatumDescription(string datum)
        {
            CoordSysDefinitionBase definition;
            // A datum D1 described as Desc is shown as "D1 (Desc)"; a null code or one missing
            // from the library is returned as it is.
            return datum != null && CSDefinitionLibrary.Instance.Datums.TryGetValue(datum, out definition) ? datum + " (" + definition.Description + ")" : datum;
        }
    }
}
