/*
 * Kinds of schema (undefined, geoschematic, orthogonal), each with a localization key.
 */
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Schematics.Core;

public enum SchemaTypes
{
	[LRKeyDescription("Undef")]
	Undef,
	[LRKeyDescription("Geoschematic")]
	Geoschematic,
	[LRKeyDescription("Orthogonal")]
	Orthogonal
}
