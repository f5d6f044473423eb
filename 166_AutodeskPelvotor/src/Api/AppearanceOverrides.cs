using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The Scene appearance overrides structure
    /// </summary>
	public class AppearanceOverrides
	{
		private Collection<MaterialOverride> m_material_overrides;

        /// <summary>
        /// Construct the AppearanceOverrides object from the Collection
        /// of MaterialOverrides
        /// </summary>
        /// <param name="materialOverrides">Collection of MaterialOverrides</param>
		public AppearanceOverrides(Collection<MaterialOverride> materialOverrides)
		{
			// The collection is kept by reference with no copy and no null check, so callers share
			// one list with this object.
			m_material_overrides = materialOverrides;
		}
		
        /// <summary>
        /// Collection of material overrides for model items in the scene
        /// </summary>
		public Collection<MaterialOverride> MaterialOverrides
		{
			get { return m_material_overrides; }
		}
	}
}
