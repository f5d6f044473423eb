using Autodesk.MisaLor.Studio.Load;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
	/// <summary>
	/// An adapter that exposes a proxy for a Load Procedure object.
	/// </summary>
	public class DwfLoadProcedureProxy : LoadProcedureProxy
    {
        /// <summary>
        /// DwfLoadProcedure is held as its concrete type and handed to the base only as a
        /// LoadProcedure.
        /// </summary>
        private DwfLoadProcedure loadProcedure;

        public DwfLoadProcedureProxy(DwfLoadProcedure loadProcedure)
        {
            this.loadProcedure = loadProcedure;
        }

        /// <summary>
        /// Supplies the object that all base proxy members read and write.
        /// </summary>
        protected override LoadProcedure LoadProcedure
        {
            get { return this.loadProcedure; }
        }
    }
}
