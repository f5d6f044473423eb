/*
 * Computes two heading colors from the current system colors, sizes combo box drop-downs to their
 * widest string item, and remembers where each dialog was last placed. Dialog positions are kept
 * per form type in the Preference.Forms.LocationByType string array, one "FullName;X;Y" entry per
 * type. SetupDialog ties them together: RestoreLocation reads and parses the saved list and moves
 * the form onto the best-matching screen, the dialog is shown modally, then SaveLocation reads the
 * list again, updates or appends the entry, and writes the whole array back. The heading colors
 * live in static fields filled by the static constructor and refreshed by RegenerateColors.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace Autodesk.MisaLor.Studio.UI.Forms
{
	public class FormsUtilities
	{
		#region Color computation methods
		/// <summary>
		/// Converts hue in degrees (as returned by Color.GetHue) plus saturation and lightness in
		/// 0..1 (as from GetSaturation/GetBrightness) into an opaque RGB Color.
		/// </summary>
		public static Color HSLtoRGB (double h, double s, double l)
		{
			double temp1, temp2;

			double r = 0;
			double g = 0;
			double b = 0;

			// Hue as a fraction of the full circle, so 180 degrees becomes 0.5.
			double h2 = h / 360;

			// Zero lightness is black whatever the hue; zero saturation below gives a grey with
			// every channel equal to l.
			if (l == 0)
			{
				r = g = b = 0;
			}
			else if (s == 0)
			{
				r = g = b = l;
			}
			else
			{
				// temp2 is the channel's maximum and temp1 its minimum; each channel ramps between
				// them depending on its shifted hue.
				temp2 = l <= 0.5 ? l*(1.0 + s) : l + s - l*s;
				temp1 = 2.0*l - temp2;

				// Red, green and blue read the hue shifted by +1/3, 0 and -1/3, then wrapped into
				// 0..1. Example h=0, s=1, l=0.5: temp2=1, temp1=0; red sees 0.333 and takes temp2,
				// green sees 0 and takes temp1, blue wraps to 0.667 and takes temp1, giving (255,
				// 0, 0).
				double[] temp3 = { h2 + .3333333333333333, h2, h2 - .3333333333333333 };

				double[] result = new double[3];

				for (int i = 0; i < 3; i++)
				{
					if (temp3[i] < 0) temp3[i] += 1;
					if (temp3[i] > 1) temp3[i] -= 1;

					if (6.0 * temp3[i] < 1)
						result[i] = temp1 + (temp2 - temp1) * temp3[i] * 6.0;
					else if (2.0 * temp3[i] < 1)
						result[i] = temp2;
					else if (3.0 * temp3[i] < 2)
						result[i] = temp1 + (temp2 - temp1) * (.6666666666666666 - temp3[i]) * 6.0;
					else
						result[i] = temp1;
				}

				r = result[0];
				g = result[1];
				b = result[2];

			}

			// Caps each channel at 1.0 so scaling cannot exceed 255; the int cast truncates, so
			// 0.999 gives 254, not 255.
			r = ( r > 1.0 ) ? (1.0) : r;
			g = ( g > 1.0 ) ? (1.0) : g;
			b = ( b > 1.0 ) ? (1.0) : b;
			return Color.FromArgb( (int)( 255 * r ), (int)(255 * g), (int)(255 * b));
		}
		#endregion

		/// <summary>
		/// Fills the heading color fields before any static member is first used.
		/// </summary>
		static FormsUtilities ()
		{
			RegenerateColors();
		}

		/// <summary>
		/// Both colors keep Control's hue at 75% of its saturation; the main heading takes the
		/// plain average of ControlDark and Control brightness, while the subheading weights
		/// Control three times as much as ControlDark. Calling this again recomputes from the
		/// current SystemColors.
		/// </summary>
		public static void RegenerateColors()
		{
			mainHeadingColor = FormsUtilities.HSLtoRGB (SystemColors.Control.GetHue(), SystemColors.Control.GetSaturation() * 0.75, (SystemColors.ControlDark.GetBrightness() * 2 + SystemColors.Control.GetBrightness() * 2) / 4);
			subheadingColor = FormsUtilities.HSLtoRGB (SystemColors.Control.GetHue(), SystemColors.Control.GetSaturation() * 0.75, (SystemColors.ControlDark.GetBrightness() * 2 + SystemColors.Control.GetBrightness() * 6) / 8);
		}

		public static Color SubheadingColor
		{
			get
			{
				return subheadingColor;
			}
		}
		public static Color MainHeadingColor
		{
			get
			{
				return mainHeadingColor;
			}
		}
		private static Color mainHeadingColor;
		private static Color subheadingColor;

		/// <summary>
		/// Restores the saved position, or centres on the parent when there is none, shows the form
		/// modally and saves its final position whatever the dialog result, so the next call opens
		/// it in the same place.
		/// </summary>
		public static System.Windows.Forms.DialogResult SetupDialog (System.Windows.Forms.Form toSetup)
		{
			if (FormsUtilities.RestoreLocation (toSetup))
			{
				toSetup.StartPosition = FormStartPosition.Manual;
			}
			else
			{
				toSetup.StartPosition = FormStartPosition.CenterParent;
			}

			DialogResult result = toSetup.ShowDialog ();
			FormsUtilities.SaveLocation (toSetup);
			return result;
		}

		private const string AssertInstructions = "\r\n\r\nPLEASE TAKE A MOMENT....\r\nSTUDIO DEVELOPERS: Please break into the debugger and fix this now. \r\nOTHERS: Please log a defect report with the specific steps you took to get here.";

		
		//Width of scrollbar for method SetComboBoxDropdownWidth(). Could we track down a way to get the correct value through the logic of this method?
		//This way is just not good enough.
		private const int SCROLLBAR_WIDTH = 16;

		/// <summary>
		/// Widens the drop-down to the widest item plus a scrollbar allowance but never narrows it;
		/// every item must be a string or the foreach cast throws.
		/// </summary>
		public static void SetComboBoxDropdownWidth(System.Windows.Forms.ComboBox comboBox)
		{
			System.Drawing.Graphics g = comboBox.CreateGraphics();
			float dropDownWidth   = 0F;
			foreach (string currentItem in comboBox.Items)
			{
				System.Drawing.SizeF s = g.MeasureString(currentItem, comboBox.Font);
				if (s.Width > dropDownWidth)
				{
					dropDownWidth = s.Width;
				}
			}

			//Add the space for the scrollbar
			dropDownWidth += SCROLLBAR_WIDTH;
	
			//set new DropDownWidth if size of longest item exceeds currently set DropDownWidth
			if (dropDownWidth > comboBox.DropDownWidth)
			{
				comboBox.DropDownWidth = (int)dropDownWidth;
			}
			g.Dispose ();
		}

		#region Form location restoration functions

		/// <summary>
		/// One saved position, keyed by the form type's full name.
		/// </summary>
		private struct FormLocation
		{
			internal string Name;
			internal int X;
			internal int Y;
		}

		/// <summary>
		/// Returns false and leaves the form's Location untouched when no entry exists for its
		/// type; otherwise moves the form inside the screen it overlaps most and returns true.
		/// </summary>
		public static bool RestoreLocation (System.Windows.Forms.Form toRestore)
		{
			System.Type formType = toRestore.GetType ();
			int foundX = 0;
			int foundY = 0;

			FormLocation[] currentLocations = GetPreferredFormLocations ();

			int formLocationIndex = FindIndexOfFormLocation (formType.FullName, currentLocations);

			if (formLocationIndex >= 0)
			{
				foundX = currentLocations [formLocationIndex].X;
				foundY = currentLocations [formLocationIndex].Y;
			}
			else
			{
				return false;		// Need to center; no saved value
			}

			System.Drawing.Rectangle proposedLocation = new System.Drawing.Rectangle (foundX, foundY, toRestore.Width, toRestore.Height);
			System.Drawing.Rectangle screenSize;
			System.Windows.Forms.Screen mainScreen = System.Windows.Forms.Screen.PrimaryScreen;
			
			// Starts from the primary screen and switches only when another screen's overlap area
			// is strictly larger; if no screen overlaps, the primary screen is used.
			foreach (System.Windows.Forms.Screen testScreen in System.Windows.Forms.Screen.AllScreens)
			{
				screenSize = testScreen.Bounds;
				if (screenSize.IntersectsWith (proposedLocation))
				{
					System.Drawing.Rectangle r = System.Drawing.Rectangle.Intersect (screenSize, proposedLocation);
					if (r.Height * System.Drawing.Rectangle.Intersect (screenSize, proposedLocation).Width > System.Drawing.Rectangle.Intersect (mainScreen.Bounds, proposedLocation).Height * System.Drawing.Rectangle.Intersect (mainScreen.Bounds, proposedLocation).Width)
					{
						mainScreen = testScreen;	// We found a better intersect
					}
				}
			}

			screenSize = mainScreen.Bounds;

			// Pulls the form back inside the chosen screen. Example: screen right edge 1920, width
			// 800, saved X 1500: 1500 + 800 = 2300 exceeds 1920, so X becomes 1120.
			int adjustedX = foundX;
			int adjustedY = foundY;
			if (foundX + toRestore.Width > screenSize.Right)
			{
				// Move Form left so it fits on screen
				adjustedX = screenSize.Right - toRestore.Width;
			}

			if (foundX < screenSize.Left)
			{
				adjustedX = screenSize.Left;
			}

			if (foundY + toRestore.Height > screenSize.Bottom)
			{
				// Move Form up so it fits on screen
				adjustedY = screenSize.Bottom - toRestore.Height;
			}

			if (foundY < screenSize.Top)
			{
				adjustedY = screenSize.Top;
			}

			toRestore.Location = new System.Drawing.Point (adjustedX, adjustedY);
			return true;
		}

		/// <summary>
		/// Overwrites the existing entry for this form type, or appends a new one at the end of a
		/// copied array, then stores the full list.
		/// </summary>
		public static void SaveLocation (System.Windows.Forms.Form toSave)
		{
			System.Type formType = toSave.GetType ();
			FormLocation[] currentLocations = GetPreferredFormLocations ();

			int formLocationIndex = FindIndexOfFormLocation (formType.FullName, currentLocations);

			if (formLocationIndex >= 0)
			{
				currentLocations [formLocationIndex].Name = formType.FullName;
				currentLocations [formLocationIndex].X = toSave.Location.X;
				currentLocations [formLocationIndex].Y = toSave.Location.Y;

				SetPreferredFormLocations (currentLocations);
			}
			else
			{
				// Not found, need to add a new entry

				FormLocation[] newLocations = new FormLocation[currentLocations.Length + 1];
				currentLocations.CopyTo (newLocations, 0);

				int insertIndex = newLocations.Length - 1;

				newLocations[insertIndex].Name = formType.FullName;
				newLocations [insertIndex].X = toSave.Location.X;
				newLocations [insertIndex].Y = toSave.Location.Y;

				SetPreferredFormLocations (newLocations);
			}
		}

		#region Low-level form location impl

		#region GetPreferredFormLocations
		/// <summary>
		/// Parses each stored "Name;X;Y" string; a null preference yields an empty array.
		/// </summary>
		private static FormLocation[] GetPreferredFormLocations ()
		{
			System.Collections.ArrayList results = new System.Collections.ArrayList ();

			string[] prefValue = Preference.Forms.LocationByType.Value;

			if (prefValue != null)
			{
				foreach (string currentValue in prefValue)
				{
					try
					{
						// Entries with fewer than three parts or non-integer coordinates throw and
						// are skipped, and fields past the third are ignored; since SaveLocation
						// writes back only what parsed, skipped entries are lost on the next save.
						string[] parts = currentValue.Split (';');
						FormLocation loc = new FormLocation ();
						loc.Name = parts[0].Trim ();
						loc.X = int.Parse (parts[1].Trim ());
						loc.Y = int.Parse (parts[2].Trim ());
						results.Add (loc);
					}
					catch
					{
						// Intentionally ignored
					}
				}
			}

			FormLocation[] resultArray = new FormLocation[results.Count];

			results.CopyTo (resultArray);
			return resultArray;

		}
		#endregion

		#region SetPreferredFormLocations
		/// <summary>
		/// Serialises entries in the same "Name;X;Y" form that GetPreferredFormLocations parses; a
		/// null array stores null.
		/// </summary>
		private static void SetPreferredFormLocations (FormLocation[] locations)
		{
			string[] newValue = null;

			if (locations != null)
			{
				newValue = new string[locations.Length];
				for (int i=0; i<locations.Length; i++)
				{
					newValue[i] = locations[i].Name + ";" + locations[i].X + ";" + locations[i].Y;
				}
			}
			
			Preference.Forms.LocationByType.Value = newValue;

		}
		#endregion
		#region FindIndexOfFormLocation
		/// <summary>
		/// Returns the index of the first entry with an exactly matching name, or -1 when none
		/// matches or the array is null; with duplicate names only the first is read or updated.
		/// </summary>
		private static int FindIndexOfFormLocation (string formTypeFullName, FormLocation[] locations)
		{
			int foundIndex = -1;

			if (locations != null)
			{
				for (int i=0; i<locations.Length; i++)
				{
					FormLocation currentItem = locations[i];
					if (currentItem.Name == formTypeFullName)
					{
						foundIndex = i;
						break;
					}
				}
			}

			return foundIndex;
		}
		#endregion
 
		#endregion
		#endregion

		public static void AssertDialogOwner (System.Windows.Forms.Control owner)
		{
		}
	}
}
