using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
	/// <summary>
	/// ITower partially reflects main FiberLoop Tower functionality in Common Electric Module.
	/// </summary>
	public interface ITower : IStructuralNode
	{
		/// <summary>
		/// Gets all cross sections associated with this Tower.
		/// </summary>
		/// <returns>collection of CrossSection.</returns>
		FeatureItemCollection<CrossSection> GetCrossSections();

		/// <summary>
		/// Gets or sets Unit FID.
		/// </summary>
		long? TemplateFID { get; set; }

		/// <summary>
		/// Extends the Template.
		/// </summary>
		long? ExtendedTemplateFID { get; }

		/// <summary>
		/// Returns true if there any Conductors connected with the Tower.
		/// </summary>
		bool HasConductors();

		/// <summary>
		/// Gets or sets Location geometry.
		/// </summary>
		Point Geometry { get; set; }
	}

	/// <summary>
	/// Phase.
	/// </summary>
	public enum Phase
	{
		/// <summary>
		/// Values are explicit and not in declaration order, so they are likely stored or compared
		/// as numbers; never renumber an existing member.
		/// </summary>
		unknown = 1,
		A = 2,
		B = 6,
		C = 8,
		AB = 3,
		AC = 5,
		BC = 7,
		ABC = 4,
		/// <summary>
		/// The sentinel values other and tbd sit far above the phase codes, so new phase codes can
		/// be added below them without a clash.
		/// </summary>
		other = 10000,
		/// <summary>
		/// to be determined
		/// </summary>
		tbd = 10001
	}

	/// <summary>
	/// State.
	/// </summary>
	public enum State
	{
		/// <summary>
		/// Element State.
		/// </summary>
		Unknown = 1,
		/// <summary>
		/// Numeric values mirror Phase in layout: codes start at 1, with Other and TBD at the high
		/// end. Keep existing numbers unchanged.
		/// </summary>
		Active = 2,
		Inactive = 3,
		Open = 4,
		Close = 5,
		Energized = 6,
		Deenergized = 7,
		Other = 10000,
		/// <summary>
		/// to be determined
		/// </summary>
		TBD = 10001
	}
}
