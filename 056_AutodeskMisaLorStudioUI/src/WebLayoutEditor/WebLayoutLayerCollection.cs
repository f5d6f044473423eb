using System;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
	/// <summary>
	/// Layer names stored as strings, converted to and from the string array form used for XML.
	/// </summary>
	public class WebLayoutLayerCollection : Autodesk.MisaLor.Studio.UI.Command.ModelObjectCollection
	{
		public WebLayoutLayerCollection()
		{
		}

		/// <summary>
		/// Returns the string item at the specified index
		/// </summary>
		/// <param name="index">The zero-based index of the string item to retrieve</param>
        /// <returns>the layer name at the specified index</returns>
		public string GetLayer(int index)
		{
			// An out-of-range index returns null instead of throwing.
			string retVal = null;
			if (index >= 0 && index < this.Count)
				retVal = (string)this[index];
			return retVal;
		}

		public string[] GetXMLItems()
		{
			// An empty collection yields null, not an empty array. SetFromXML treats null as
			// empty, so the round trip keeps an empty list empty.
			string[] layers = null;
			if (Count > 0)
			{
				layers= new string[Count];
				int i = 0;
				foreach (string layer in this)
				{
					layers[i]=layer;
					i++;
				}

				
			}
			return layers;
		}

		public void SetFromXML(string[] xmlItems)
		{
			Clear();
			if(xmlItems!=null)
				foreach(string item in xmlItems)
					Add(item);
		}

	}
}
