using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
	/// <summary>
	/// Utility methods used in Windows Forms c# content.
	/// </summary>
	sealed class FormsUtils
	{
		/// <summary>
		/// Restricted.
		/// </summary>
		private FormsUtils()
		{
		}

		/// <summary>
		/// Converts the specified rectangle to the text representation.
		/// </summary>
		/// <param name="rect">The specified rectangle to convert.</param>
		/// <returns>The text representation in format "{left,top,width,height}"</returns>
		public static string FormBondsToText(Rectangle rect)
		{
			// An empty rectangle gives an empty string, which FormBondsFromText turns back into
			// Rectangle.Empty, so "no saved placement" survives a round trip.
			if (!rect.IsEmpty)
			{
				// Invariant culture keeps the digits and signs readable by FormBondsFromText
				// whatever the user's locale; for example a form at (-8, 20) sized 640x480 is
				// written as "{-8,20,640,480}".
				return "{" +
					rect.Left.ToString(CultureInfo.InvariantCulture.NumberFormat) + "," +
					rect.Top.ToString(CultureInfo.InvariantCulture.NumberFormat) +  "," +
					rect.Width.ToString(CultureInfo.InvariantCulture.NumberFormat) + "," +
					rect.Height.ToString(CultureInfo.InvariantCulture.NumberFormat) +
					"}";
			}
			return "";
		}

		/// <summary>
		/// Converts the specified writing format into corresponded rectangle.
		/// </summary>
		/// <param name="txt">The writing format string specified.</param>
		/// <returns>If conversion successes, returns a rectangle which has been converted,
		/// otherwise returns an empty rectangle.</returns>
		public static Rectangle FormBondsFromText(String txt)
		{
			if ( txt == null || txt.Length == 0 )
			{
				return Rectangle.Empty;
			}

			// Left and top may be negative, since a window can sit on a monitor left of or above
			// the primary one, but width and height take digits only.
			Regex regex = new Regex(@"\{([\d-]*),([\d-]*),([\d]*),([\d]*)\}");
			Match match = regex.Match(txt);

			Rectangle result = Rectangle.Empty;
			int i = 0;
			int boundN = 0;
			// Group 0 is the whole match, so the counter i steps from 0 to 4 and the cases 1 to 4
			// map to X, Y, Width and Height.
			if(match.Success && match.Groups.Count > 1){
				foreach(Group g in match.Groups){
					if(g.Success){
						switch(i){
							case 0 : 
								break;
							case 1:
								// TryParse also rejects a group such as "" or "1-2", which the
								// pattern allows, and any value beyond the int range.
								if(!System.Int32.TryParse(g.Value.ToString(), out boundN))
								{							             
									return Rectangle.Empty;
								}
								result.X = boundN;
								break;
							case 2:
								if(!System.Int32.TryParse(g.Value.ToString(), out boundN))
								{							             
									return Rectangle.Empty;
								}
								result.Y = boundN;
								break;
							case 3:
								// A zero or negative size makes the whole text count as
								// unreadable, so a restored form never gets a collapsed size.
								if(!System.Int32.TryParse(g.Value.ToString(), out boundN)
									|| boundN <= 0)
							    {
							    	return Rectangle.Empty;
							    }
							    result.Width = boundN;
								break;
							case 4:
								if(!System.Int32.TryParse(g.Value.ToString(), out boundN)
									|| boundN <= 0)
								{							             
									return Rectangle.Empty;
								}
								result.Height = boundN;
								break;
						}
						i++;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Restores the specified form to display in the specified bounds.
		/// </summary>
		/// <param name="form">The specified form to restore.</param>
		/// <param name="bounds">The specified bounds used to adjust the form.</param>
		public static void RestoreBounds(Form form, Rectangle bounds)
		{
			if ( bounds.IsEmpty )
			{
				return;
			}

			// Of all screens the bounds touch, the one with the largest overlapping area wins; the
			// primary screen is kept when none overlaps.
			Screen screen = Screen.PrimaryScreen;
			foreach ( Screen scr in Screen.AllScreens )
			{//check which screen contains the specified bounds
				if ( scr.Bounds.IntersectsWith(bounds) )
				{
					if ( Rectangle.Intersect(scr.Bounds, bounds).Height * 
						Rectangle.Intersect(scr.Bounds, bounds).Width > 
						Rectangle.Intersect(screen.Bounds, bounds).Height * 
						Rectangle.Intersect(screen.Bounds, bounds).Width )
					{
						screen = scr;
					}
				}
			}

			//Adjust the location of the form and specified bounds to make them
			//completely within the screen.
			Rectangle workingArea = screen.Bounds;
			int left = bounds.X;
			int top = bounds.Y;
			//right
			if ( bounds.Right > workingArea.Right )
			{
				left = workingArea.Right - bounds.Width;
			}
			//left
			if ( bounds.X < workingArea.Left )
			{
				left  = workingArea.Left;
			}
			//down
			if ( bounds.Bottom > workingArea.Bottom )
			{
				top = workingArea.Bottom - bounds.Height;
			}
			//up
			if ( bounds.Y < workingArea.Top )
			{
				top = workingArea.Top;
			}
			// Location is set from the clamped values, while the size is taken unchanged from the
			// saved bounds.
			form.Location = new Point(left, top);
			form.Width = bounds.Width;
			form.Height = bounds.Height;
		}
	}
}
