using System;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using adDefBase = Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase;
using adPathDef = Autodesk.Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// View model for a geodetic transformation path: a chain of transformations, each starting at
    /// the datum where the one before it ends, from SourceDatum to TargetDatum.
    /// </summary>
    internal class GeodeticPathDefinition : CoordSysDefinitionBase, IInitDefinition<adPathDef>
    {
        private GeodeticPathDefinition() : base(DefinitionType.Path)
        {
            CurrentTransforms = new ObservableCollection<PathElement>();
            MatchingTransforms = new ObservableCollection<PathElement>();
        }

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

        /// <summary>
        /// The datum where the path starts: the source of its first transformation.
        /// </summary>
        public string SourceDatum
        {
            get { return CurrentTransforms.Count == 0 ? null : CurrentTransforms[0].SourceDatum; }
        }

        /// <summary>
        /// The datum where the path ends: the target of its last transformation.
        /// </summary>
        public string TargetDatum
        {
            get { return CurrentTransforms.Count == 0 ? null : CurrentTransforms[CurrentTransforms.Count - 1].TargetDatum; }
        }

        /// <summary>
        /// The transformations of the path, in order, each in the direction it is used.
        /// </summary>
        public ObservableCollection<PathElement> CurrentTransforms { get; private set; }

        /// <summary>
        /// The library's transformations that can be added: all while the path is empty, else
        /// those that start or end at the path's target datum and are not in it yet.
        /// </summary>
        public ObservableCollection<PathElement> MatchingTransforms { get; private set; }

        /// <summary>
        /// Whether the transformation can follow the path in that direction (inversed: from its
        /// target datum to its source datum).
        /// </summary>
        public bool IsMatchTransform(PathElement element, bool inversed)
        {
            string start = inversed ? element.TargetDatum : element.SourceDatum;
            return CurrentTransforms.Count == 0 || string.Equals(start, TargetDatum, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Appends the library's transformation of that code, inversed or not.
        /// </summary>
        public void AddTransformation(string transform, bool inversed)
        {
            CoordSysDefinitionBase definition;
            CSDefinitionLibrary.Instance.Transforms.TryGetValue(transform, out definition);
            var transformation = definition as GeodeticTransformDefinition;
            string source = transformation == null ? null : transformation.SourceDatum;
            string target = transformation == null ? null : transformation.TargetDatum;
            CurrentTransforms.Add(new PathElement { Transform = transform, Inversed = inversed, SourceDatum = inversed ? target : source, TargetDatum = inversed ? source : target });
            OnPathChanged();
        }

        /// <summary>
        /// Removes the last transformation of the path.
        /// </summary>
        public void RemoveTransformation()
        {
            if (CurrentTransforms.Count > 0)
            {
                CurrentTransforms.RemoveAt(CurrentTransforms.Count - 1);
                OnPathChanged();
            }
        }

        public override bool SaveToAdSrObject(ref adDefBase adObject)
        {
            var adPath = (adPathDef)CSDefinitionLibrary.Instance.CreateAdSrObject(DefinitionType.Path);
            adPath.Id = DefinitionName;
            adPath.Description = Description;
            adPath.Source = Source;
            adPath.SourceDatumId = SourceDatum;
            adPath.TargetDatumId = TargetDatum;
            foreach (PathElement element in CurrentTransforms)
            {
                adPath.PathElements.Add(new GeodeticPathElement { GeodeticTransformationId = element.Transform, IsInversed = element.Inversed });
            }

            adObject = adPath;
            return true;
        }

        /// <summary>
        /// Equal when both chain the same transformations (case ignored) in the same directions.
        /// </summary>
        public override bool IsDefinitionReallyEqual(CoordSysDefinitionBase definition)
        {
            var other = definition as GeodeticPathDefinition;
            return other != null && other.CurrentTransforms.Count == CurrentTransforms.Count
                && CurrentTransforms.Zip(other.CurrentTransforms, (a, b) => string.Equals(a.Transform, b.Transform, StringComparison.InvariantCultureIgnoreCase) && a.Inversed == b.Inversed).All(same => same);
        }

        public void InitSimple(adPathDef adPath)
        {
            if (adPath == null)
                throw new ArgumentNullException("adPath");

            definitionName = adPath.Id;
            description = adPath.Description;
            Status = GetStatus(adPath);
            if (adPath.EpsgCode != 0)
                EPSGCode = adPath.EpsgCode;
        }

        /// <summary>
        /// The simple values, the source and the path's transformations.
        /// </summary>
        public void InitValue(adPathDef adPath)
        {
            InitSimple(adPath);
            source = adPath.Source;
            CurrentTransforms.Clear();
            foreach (GeodeticPathElement element in adPath.PathElements)
            {
                AddTransformation(element.GeodeticTransformationId, element.IsInversed);
            }

            OnPathChanged();
        }

        public static GeodeticPathDefinition CreateGeodeticPathDefinition()
        {
            return new GeodeticPathDefinition();
        }

        private void OnPathChanged()
        {
            ReferenceDefinitions.Clear();
            foreach (PathElement element in CurrentTransforms)
            {
                ReferenceDefinitions.Add(new System.Collections.Generic.KeyValuePair<string, DefinitionType>(element.Transform, DefinitionType.Transformation));
            }

            MatchingTransforms.Clear();
            foreach (GeodeticTransformDefinition transformation in CSDefinitionLibrary.Instance.Transforms.Values.OfType<GeodeticTransformDefinition>())
            {
                var element = new PathElement { Transform = transformation.DefinitionName, SourceDatum = transformation.SourceDatum, TargetDatum = transformation.TargetDatum };
                if (CurrentTransforms.Count == 0 || (!CurrentTransforms.Any(t => string.Equals(t.Transform, element.Transform, StringComparison.InvariantCultureIgnoreCase))
                    && (IsMatchTransform(element, false) || IsMatchTransform(element, true))))
                {
                    MatchingTransforms.Add(element);
                }
            }

            OnPropertyChanged("SourceDatum");
            OnPropertyChanged("TargetDatum");
        }
    }
}
