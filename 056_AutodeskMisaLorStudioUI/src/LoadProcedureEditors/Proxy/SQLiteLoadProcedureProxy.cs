using Autodesk.MisaLor.Studio.Load;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
    /// <summary>
    /// Proxy class for editing SQLiteLoadProcedure instances
    /// </summary>
    public class SQLiteLoadProcedureProxy : LoadProcedureProxy
    {
        /// <summary>
        /// Property name for Generalization property
        /// </summary>
        internal const string PROP_GENERALIZATION = "Generalization";
        /// <summary>
        /// Generalization is read and written directly on this wrapped object, so there is no
        /// separate copy to keep in sync.
        /// </summary>
        private SQLiteLoadProcedure loadProcedure;

        /// <summary>
        /// Intializes a new instance of this class wrapping the given
        /// SQLiteLoadProcedure
        /// </summary>
        /// <param name="loadProcedure"></param>
        public SQLiteLoadProcedureProxy(SQLiteLoadProcedure loadProcedure)
        {
            this.loadProcedure = loadProcedure;
        }

        /// <summary>
        /// Gets the wrapped load procedure
        /// </summary>
        protected override LoadProcedure LoadProcedure 
        {
            get { return loadProcedure; }
        }

        /// <summary>
        /// Gets/sets the Generalization parameter
        /// </summary>
        public double Generalization
        {
            // The getter and setter pass straight through to the wrapped procedure, so a null
            // procedure from the constructor fails here and not when the proxy is built.
            get { return loadProcedure.Generalization; }
            set
            {
                // Change notification is raised only for a real change, following the same pattern
                // as the other proxies.
                if (loadProcedure.Generalization != value)
                {
                    loadProcedure.Generalization = value;
                    OnPropertyChanged(PROP_GENERALIZATION, value);
                }
            }
        }
   }
}
