/*
 * Declares the two camera projection kinds, perspective as 0 and orthographic as 1.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop 
{
// --- Enums ---
	public enum LcNvCameraProjection
	{
		ePERSPECTIVE = 0,
		eORTHOGRAPHIC = 1,
	}
}
#pragma warning restore 1591
