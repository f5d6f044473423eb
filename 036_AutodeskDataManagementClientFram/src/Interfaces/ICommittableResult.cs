/*
 * Marks a result whose changes are applied by calling Commit; hidden from editor browsing.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Interfaces
{
	[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
	[System.ComponentModel.Browsable( false )]
	public interface ICommittableResult
	{
		void Commit();
	}
}
