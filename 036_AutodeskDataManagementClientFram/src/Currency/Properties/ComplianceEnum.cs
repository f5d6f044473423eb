/*
 * Lists internal compliance states for a property.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
	internal enum ComplianceEnum
	{
		Compliant = 0,
		NoncompliantFormat = 1,
		NoncompliantMappedData = 2,
		/// <summary>
		/// 3 is 1 plus 2, the two noncompliant states combined.
		/// </summary>
		NoncompliantFormatAndMappedData = 3,
		Pending = 4,
		Error = 8,
		NotCalculated = 16
	}
}
