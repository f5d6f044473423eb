using Autodesk.MisaLor.Studio.Load;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
	/// <summary>
	/// Wraps an SdfLoadProcedure for editing (the Sdf editor panel reads and sets it through
	/// SetPropertyCommand) and raises a property change only when a value actually differs.
	/// </summary>
	public class SdfLoadProcedureProxy : LoadProcedureProxy
	{
        internal const string PROP_GENERALIZATION = "Generalization";
        internal const string PROP_SDF_KEY_TREATMENT = "SdfKeyTreatment";

		SdfLoadProcedure loadProcedure;

		public SdfLoadProcedureProxy(SdfLoadProcedure loadProcedure)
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
                if (this.loadProcedure.Generalization != value)
				{
                    this.loadProcedure.Generalization = value;
                    this.OnPropertyChanged(PROP_GENERALIZATION, value);
				}
			}
		}

        public SdfKeyTreatment SdfKeyTreatment
		{
            get { return this.loadProcedure.SdfKeyTreatment; }
			set
			{
                if (this.loadProcedure.SdfKeyTreatment != value)
				{
                    this.loadProcedure.SdfKeyTreatment = value;
                    this.OnPropertyChanged(PROP_SDF_KEY_TREATMENT, value);
				}
			}
		}
	}
}
