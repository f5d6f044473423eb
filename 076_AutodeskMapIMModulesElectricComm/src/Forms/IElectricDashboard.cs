/*
 * Declares adding and removing entries in a dashboard's invalid-circuit and invalid-phase lists.
 */
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
	public interface IElectricDashboard
	{
		void AddItemToInvalidCircuits(IDashboardItem item);

		void RemoveItemFromInvalidCircuits(IDashboardItem item);

		/// <summary>
		/// Lets a caller remove an entry by its circuit, without holding the entry.
		/// </summary>
		void RemoveItemFromInvalidCircuits(ICircuit circuit);

		void AddItemToInvalidPhases(IDashboardItem item);

		void RemoveItemFromInvalidPhases(IDashboardItem item);
	}
}
