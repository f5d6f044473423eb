using System;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
    /// <summary>
    /// A proxy for editing GeoReferenceOverride instances. These can be used as sub-tasks
    /// in RDBMS and OGR load procedures to override georeferencing information in imagery
    /// </summary>
    public class GeoReferenceOverrideProxy
    {
        /// <summary>
        /// These names are passed as the property name in PropertyChanged, so a handler that
        /// matches them will stop working if one is renamed.
        /// </summary>
        internal const string PROP_LOCATION_X = "LocationX";
        internal const string PROP_LOCATION_Y = "LocationY";
        internal const string PROP_SCALE_X = "ScaleX";
        internal const string PROP_SCALE_Y = "ScaleY";

        /// <summary>
        /// Set only in the constructor, which is why SourceFile has no setter and never raises
        /// PropertyChanged.
        /// </summary>
        private string sourceFile;

        private double locationX;

        private double locationY;

        private double scaleX;

        private double scaleY;

        /// <summary>
        /// Invoked whenever the properties change
        /// </summary>
        public System.EventHandler PropertyChanged;

        /// <summary>
        /// Constructor for GeoReferenceOverrideProxy
        /// </summary> 
        public GeoReferenceOverrideProxy(string sourceFile, double locationX, double locationY, double scaleX, double scaleY)
        {
            this.sourceFile = sourceFile;
            this.locationX = locationX;
            this.locationY = locationY;
            this.scaleX = scaleX;
            this.scaleY = scaleY;
        }

        /// <summary>
        /// The source file.
        /// </summary>
        public string SourceFile
        {
            get
            {
                return this.sourceFile;
            }
        }

        /// <summary>
        /// The location X.
        /// </summary>
        public double LocationX
        {
            get
            {
                return locationX;
            }
            set
            {
                // The event is raised only when the value really differs, so assigning the same
                // number twice notifies once. NaN never equals itself, so assigning NaN raises the
                // event every time.
                if (locationX != value)
                {
                    locationX = value;
                    OnPropertyChanged(PROP_LOCATION_X, value);
                }
            }
        }

        /// <summary>
        /// The location Y.
        /// </summary>
        public double LocationY
        {
            get
            {
                return locationY;
            }
            set
            {
                if (locationY != value)
                {
                    locationY = value;
                    OnPropertyChanged(PROP_LOCATION_Y, value);
                }
            }
        }

        /// <summary>
        /// The scale for X.
        /// </summary>
        public double ScaleX
        {
            get
            {
                return scaleX;
            }
            set
            {
                if (scaleX != value)
                {
                    scaleX = value;
                    OnPropertyChanged(PROP_SCALE_X, value);
                }
            }
        }

        /// <summary>
        /// The scale for Y.
        /// </summary>
        public double ScaleY
        {
            get
            {
                return scaleY;
            }
            set
            {
                if (scaleY != value)
                {
                    scaleY = value;
                    OnPropertyChanged(PROP_SCALE_Y, value);
                }
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        protected void OnPropertyChanged(string property, object val)
        {
            // The argument object is built even when nobody is subscribed. The handler gets this
            // proxy as sender and the new value boxed as an object.
            var args = new PropertyChangeEventArgs(property, val);
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, args);
        }
    }
}
