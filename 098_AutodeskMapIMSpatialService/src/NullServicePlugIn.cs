using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// Null spatial service plugin meant to serve as a default 
	/// service plugin.  Ideally the NullService should be loaded before 
	/// other service plugins are loaded, so that the default ISpatialService
	/// would be replaced by those other service plugins.
	/// </summary>
	public class NullServicePlugIn : ApplicationPlugIn
	{
		/// <summary>
		/// Registers the NULL Spatial Service, if no spatial service is registered yet. 
		/// If a spatial service provider is later loaded, it will replace the
		/// service provided by this service.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void OnLoad(object sender, System.EventArgs e)
		{
            // Registers only when no ISpatialService exists yet, so a provider loaded earlier is
            // never overwritten by this placeholder.
            if (Application.Services.GetService(typeof(ISpatialService)) == null)
                Application.Services.RegisterService(new NullService(), false, false);

			// Always location at the end of the method
			base.OnLoad(sender, e);
		}

		/// <summary>
		/// Deregisters the NULL Spatial Service, if it is registered. 
		/// </summary>
		public override void OnUnload(object sender, System.EventArgs e)
		{
			// Remove the service
            IService service = Application.Services.GetService(typeof(ISpatialService));
            // The type check keeps a real provider that has since replaced the placeholder from
            // being deregistered here.
            if (service is NullService)
                Application.Services.DeregisterService(service);

			// Always location at the end of the method
			base.OnUnload(sender, e);

		}

	}
}
