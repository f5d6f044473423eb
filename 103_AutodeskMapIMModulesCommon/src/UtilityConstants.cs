using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Common
{
	/// <summary>
	/// class with constants that depend on the specific network utility module
	/// </summary>
	public class UtilityConstants
	{
		/// <summary>
		/// Can be null; callers such as IsUtilityPointAttribute check for that.
		/// </summary>
		private readonly UtilityEntity _utilityEntity;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Modules.Common.UtilityConstants"/> class. 
		/// </summary>
		/// <param name="utilityEntity">The interface with the module</param>
		public UtilityConstants(UtilityEntity utilityEntity)
		{
			_utilityEntity = utilityEntity;
		}

		/// <summary>
		/// Returns the interface to access the module
		/// </summary>
		public UtilityEntity UtilityEntity
		{
			get { return _utilityEntity; }
		}
	}
}
