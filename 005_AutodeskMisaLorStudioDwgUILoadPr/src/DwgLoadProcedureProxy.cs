using System.Collections;

namespace Autodesk.MisaLor.Studio.Dwg.UI.LoadProcedureEditors.Proxy
{
    /// <summary>
    /// Proxy wrapper for a DWG Load Procedure.
    /// </summary>
    public class DwgLoadProcedureProxy : Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy.LoadProcedureProxy
    {
        #region Constants

        /// <summary>
        /// These names are passed to OnPropertyChanged and identify which setting changed;
        /// listeners compare against them, so renaming a value changes what subscribers receive.
        /// </summary>
        internal const string PROP_GENERALIZATION = "Generalization";

        internal const string PROP_CLOSEDPOLYLINESTOPOLYGONS = "ClosedPolylinesToPolygons";

        internal const string PROP_COMBINECOMPONENTS = "CombineComponents";

        internal const string PROP_RESOURCETYPE = "ResourceType";

        internal const string PROP_COMPONENTFAMILYTOLOAD = "ComponentFamilyToLoad";

        #endregion //Constants

        #region Private Member Variables

        Autodesk.MisaLor.Studio.Load.DwgLoadProcedure loadProcedure;

        #endregion //Private Member Variables

        #region Public Constructors

        /// <summary>
        /// Create Dwg load procedure proxy
        /// </summary>
        public DwgLoadProcedureProxy(Autodesk.MisaLor.Studio.Load.DwgLoadProcedure loadProcedure)
        {
            // The proxy keeps no state of its own; every property reads and writes this instance
            // directly.
            this.loadProcedure = loadProcedure;
        }

        #endregion //Public Constructors

        #region Overriden base members

        /// <summary>
        /// Gets the underlying load procedure
        /// </summary>
        protected override Autodesk.MisaLor.Studio.Load.LoadProcedure LoadProcedure
        {
            get { return this.loadProcedure; }
        }

        #endregion //Overriden base members

        #region Public Properties

        /// <summary>
        /// Retrieves the underlying DWG load procedure instance
        /// </summary>
        public Autodesk.MisaLor.Studio.Load.DwgLoadProcedure DwgLoadProcedure
        {
            get { return this.loadProcedure; }
        }

        /// <summary>
        /// Gets whether this load procedure can generate maps
        /// </summary>
        public override bool CanGenerateMaps
        {
            // Reads through the base-typed LoadProcedure override, which returns the same instance
            // held in loadProcedure.
            get { return this.LoadProcedure.CanGenerateMaps; }
        }

        /// <summary>
        /// Gets whether this load procedure can generate symbol libraries
        /// </summary>
        public override bool CanGenerateSymbolLibraries
        {
            get { return this.LoadProcedure.CanGenerateSymbolLibraries; }
        }

        /// <summary>
        /// Gets/Sets the generalization setting
        /// </summary>
        public double Generalization
        {
            get { return loadProcedure.Generalization; }
            set 
            {
                // Only a differing value is written and announced, so assigning the current value
                // raises no change notification and listeners do not react to no-op edits. The
                // comparison is exact floating-point equality, so any tiny difference counts as a
                // change.
                if (loadProcedure.Generalization != value)
                {
                    loadProcedure.Generalization = value;
                    // The notification is raised after the underlying procedure is updated, so
                    // handlers reading the procedure see the new value.
                    this.OnPropertyChanged(PROP_GENERALIZATION, value); 
                }
            }
        }

        /// <summary>
        /// Gets/Sets the ClosedPolylinesToPolygons setting
        /// </summary>
        public bool ClosedPolylinesToPolygons
        {
            get { return loadProcedure.ClosedPolylinesToPolygons; }
            set 
            {
                // As with Generalization, an unchanged value skips both the write and the
                // notification.
                if (loadProcedure.ClosedPolylinesToPolygons != value)
                {
                    loadProcedure.ClosedPolylinesToPolygons = value;
                    this.OnPropertyChanged(PROP_CLOSEDPOLYLINESTOPOLYGONS, value);
                }
            }
        }

        /// <summary>
        /// Gets the DWG file components collection
        /// </summary>
        public Autodesk.MisaLor.Studio.Load.DwgFileComponentCollection FileComponents
        {
            // Returns the procedure's own collection rather than a copy, so edits made through it
            // raise no change notification from this proxy.
            get { return loadProcedure.FileComponents; }
        }

        /// <summary>
        /// Gets the list of drawing units
        /// </summary>
        public ArrayList DrawingUnits
        {
            get { return loadProcedure.DrawingUnits; }
        }

        #endregion
    }
}
