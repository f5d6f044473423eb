/*
 * Marker attribute for properties that carries no data.
 */
using System;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	[AttributeUsage(AttributeTargets.Property)]
	public class Designable : Attribute
	{
		public Designable()
		{
		}
	}
}
