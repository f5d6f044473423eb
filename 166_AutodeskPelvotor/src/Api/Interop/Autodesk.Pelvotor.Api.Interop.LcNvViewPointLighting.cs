/*
 * Lists viewpoint lighting modes numbered 0 to 3.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop 
{
// --- Enums ---
	public enum LcNvViewPointLighting
	{
		eNO_LIGHTING = 0,
		eUSER_LIGHTING = 1,
		eHEAD_LIGHTING = 2,
		eFULL_LIGHTING = 3,
		/// <summary>
		/// eNUM_LIGHTING equals the count of modes above it.
		/// </summary>
		eNUM_LIGHTING = 4,
	}
}
#pragma warning restore 1591
