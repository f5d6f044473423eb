/*
 * Internal enum with two members, numbered one and two.
 */
namespace Autodesk.Map.IM.Tools.Localization
{
	enum EnumFieldLocalStringType
	{
		Description = 1,
		ExtendedDescription
	}
}
