using System;
using System.Collections.Generic;

namespace Autodesk.Gis.UI.StyleEditor
{
	/// <summary>
	/// A list of colors that are all related in some way and are given a name.
	/// </summary>
	public class ColorPalette : List<String>
	{
		string name;

		/// <summary>
		/// The name is kept apart from the color entries and can be changed later.
		/// </summary>
		public ColorPalette(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
