/*
 * Wraps a ShpLoadProcedure so an editor can read and change its Generalization and ConvertToSdf
 * settings. The base class gets the same object through the LoadProcedure override. Each setter
 * writes straight through to the wrapped procedure, then raises OnPropertyChanged with the
 * matching PROP_ identifier and the new value.
 */
using Autodesk.MisaLor.Studio.Load;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
	public class ShpLoadProcedureProxy : LoadProcedureProxy
	{
        #region Properties Changed Identifiers
        internal const string PROP_GENERALIZATION          = "Generalization";
        internal const string PROP_CONVERT_TO_SDF          = "ConvertToSdf";			        
		#endregion     

		ShpLoadProcedure loadProcedure;

		public ShpLoadProcedureProxy(ShpLoadProcedure loadProcedure)
		{
			this.loadProcedure = loadProcedure;
		}

		protected override LoadProcedure LoadProcedure
		{
			get { return this.loadProcedure; }
		}


        public double Generalization 
		{
            get { return this.loadProcedure.Generalization; }
			set
			{
                // Assigning the current value does nothing, so listeners hear only real changes.
                if (this.loadProcedure.Generalization != value)
				{
                    this.loadProcedure.Generalization = value;
                    this.OnPropertyChanged(PROP_GENERALIZATION, value);
				}
			}
		}
                
        public bool ConvertToSdf 
		{
			get { return this.loadProcedure.ConvertToSdf; }
			set
			{
				if (this.loadProcedure.ConvertToSdf != value)
				{
					this.loadProcedure.ConvertToSdf = value;
					this.OnPropertyChanged(PROP_CONVERT_TO_SDF, value);
				}
			}
		}
	}
}
