/*
 * Lists viewpoint render styles numbered 0 to 4.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop 
{
// --- Enums ---
	public enum LcNvViewPointRenderStyle
	{
		eFULL_RENDER = 0,
		ePREVIEW_RENDER = 1,
		eSHADED_RENDER = 2,
		eWIRE_RENDER = 3,
		eHLINE_RENDER = 4,
		/// <summary>
		/// eNUM_RENDER, 5, equals the count of styles above it.
		/// </summary>
		eNUM_RENDER = 5,
	}
}
#pragma warning restore 1591
