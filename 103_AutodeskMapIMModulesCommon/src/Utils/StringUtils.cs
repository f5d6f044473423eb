#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;

#endregion

namespace Autodesk.Map.IM.Modules.Common.Utils
{
	/// <summary>
	/// This class is meant to contain utility methods for string manipulation, like Joining
	/// </summary>
	public class StringUtils
	{
		/// <summary>
		/// This method joins a collection of strings, adding a new given separator at the end of each list element, besides from the last 
		/// One of the usages of this method is to join a list of FIDs on the format FID1,FID2
		/// </summary>
		/// <param name="separator">The string we want to use between items; in a list of FIDS, this would be the comma</param>
		/// <param name="list">Any list that has toString implemented for the object type that it contains or IFeatureItem. If this last one is the case, FID will be added instead of toString on the returned string.</param>
		public static string Join(string separator, IEnumerable list)
		{
			try
			{
				StringBuilder stringBuilder = new StringBuilder();
				foreach (object o in list)
				{
					// Feature items contribute their FID, and every other object contributes its
					// ToString text.
					if (o is IFeatureItem)
						stringBuilder.Append(((IFeatureItem)o).FID);
					else
						stringBuilder.Append(o);

					stringBuilder.Append(separator);
				}

				string retStr = stringBuilder.ToString();
				// The trailing separator is cut off by its length; for FIDs 5 and 7 with "," this
				// gives "5,7", and an empty list gives "".
				return (retStr.Length > 0) ? retStr.Substring(0, retStr.Length - separator.Length) : retStr;
			}
			catch
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// This method joins a FeatureList, adding a new given separator at the end of each list element, besides from the last 
		/// It's meant to be used when we have a list of Fids, each one of them representing a certain item. In that case, FID will be added to the string returned instead of toString.
		/// </summary>
		/// <param name="separator">The string we want to use between items; in a list of FIDS, this would be the comma</param>
		/// <param name="list">List of FID items</param>
		public static string Join(string separator, IEnumerable<IFeatureItem> list)
		{
			try
			{
				StringBuilder stringBuilder = new StringBuilder();
				// This overload runs when the static type is IEnumerable<IFeatureItem>; the result
				// is the same as from the other overload.
				foreach (IFeatureItem o in list)
					stringBuilder.Append(o.FID).Append(separator);

				string retStr = stringBuilder.ToString();
				return (retStr.Length > 0) ? retStr.Substring(0, retStr.Length - separator.Length) : retStr;
			}
			catch
			{
				return String.Empty;
			}
		}
	}
}
