/*
 * Enumerates three relabel modes, numbered 0 through 2 by declaration order.
 */
using DevExpress.XtraEditors;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
	internal enum RelabelDescriptionType : int
	{
		SameLabelForAll,
		LabelAndNumbers,
		NumbersOnly
	}
}
