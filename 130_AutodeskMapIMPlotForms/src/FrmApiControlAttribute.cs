/*
 * Marks classes the registry accepts as plot API control types.
 */
using System;

#nullable disable
namespace Autodesk.Map.IM.Plot.Forms;

[AttributeUsage(AttributeTargets.Class)]
internal class FrmApiControlAttribute : Attribute
{
}
