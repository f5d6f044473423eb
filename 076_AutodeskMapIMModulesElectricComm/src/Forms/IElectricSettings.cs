using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
	/// <summary>
	/// Interface for the electric settings class.
	/// </summary>
	public interface IElectricSettings
	{

        /// <summary>
        /// Create a number of fibers for a next fiber line with the same values.
        /// </summary>
        [SettingsNameAttribute()]
        long LastNumberOfFibers { get; set; }


		/// <summary>
		/// Marked with the settings name attribute like LastNumberOfFibers, so it is saved and
		/// loaded together with the other settings.
		/// </summary>
		[SettingsNameAttribute()]
		bool ContinuousCreate { get; set; }

		#region Save 

        /// <summary>
        /// Save settings
        /// </summary>
        /// <param name="dependency">Set location of the settings file</param>
        void Save(Dependency dependency);
        
        #endregion Save 
	}
}
