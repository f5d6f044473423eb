/*
 * Internal names for images; values run 0 to 6 in declaration order.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
	internal enum ImageIds
	{ 
		ChangeOrder_16, ConfigFactoryAsm, ConfigFactoryPart, ConfigMemberAsm, ConfigMemberPart, FileClassSubstitute, Item_16 
	}
}
