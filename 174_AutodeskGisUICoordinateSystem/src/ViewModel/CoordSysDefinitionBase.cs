using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// Base of the definition view models: code, description, source, status and the definitions
    /// this one refers to, and the save back into the library's definition object.
    /// </summary>
    public abstract class CoordSysDefinitionBase : ICoordinateSystemDefinition
    {
        protected string definitionName;
        protected string description;
        protected string source;
        private StatusType status;

        protected CoordSysDefinitionBase(DefinitionType type)
        {
            Type = type;
            ReferenceDefinitions = new ObservableCollection<KeyValuePair<string, DefinitionType>>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DefinitionName
        {
            get { return definitionName; }
            set
            {
                definitionName = value;
                OnPropertyChanged("DefinitionName");
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        public string Source
        {
            get { return source; }
            set
            {
                source = value;
                OnPropertyChanged("Source");
            }
        }

        public DefinitionType Type { get; protected set; }

        public StatusType Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Code and type of each definition this one is built on (a datum's ellipsoid, a coordinate
        /// system's datum or ellipsoid).
        /// </summary>
        public ObservableCollection<KeyValuePair<string, DefinitionType>> ReferenceDefinitions { get; private set; }

        /// <summary>
        /// Gets or sets the category names for the current definition.
        /// </summary>
        public abstract string Categories { get; set; }

        /// <summary>
        /// Gets or sets the unit for the current definition.
        /// </summary>
        public abstract string Unit { get; set; }

        /// <summary>
        /// Gets the EPSG definition ID for the current definition.
        /// </summary>
        public abstract Nullable<Int64> EPSGCode { get; internal set; }

        /// <summary>
        /// Saves the current definition into a new library definition object.
        /// </summary>
        public abstract bool SaveToAdSrObject(ref DefinitionBase adObject);

        /// <summary>
        /// Whether the definition carries the same values where it matters for this type.
        /// </summary>
        public abstract bool IsDefinitionReallyEqual(CoordSysDefinitionBase definition);

        /// <summary>
        /// Status of a library definition: protected ones are up to date, or out of date in the
        /// LEGACY group; unprotected ones are user-defined.
        /// </summary>
        protected static StatusType GetStatus(DefinitionBase adDefinition)
        {
            if (!adDefinition.IsProtected)
            {
                return StatusType.UserDefined;
            }

            return string.Equals(adDefinition.Group, "LEGACY", StringComparison.InvariantCultureIgnoreCase) ? StatusType.OutOfDate : StatusType.UpToDate;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
