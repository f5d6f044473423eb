/*
 * Remembers where each dialog was last placed and puts it back there when it opens again, clamped
 * onto a visible screen. Positions are stored by the form's runtime type name as a preference
 * string array of "name;x;y" entries. SetupDialog drives the flow: RestoreLocation before
 * ShowDialog, SaveLocation after it returns. Both read the whole list and SaveLocation writes the
 * whole list back. A separate helper widens a combo box drop-down to fit its widest item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
    public class FormsUtilities
    {
        #region Constants
        private const string AssertInstructions = "\r\n\r\nPLEASE TAKE A MOMENT....\r\nSTUDIO DEVELOPERS: Please break into the debugger and fix this now. \r\nOTHERS: Please log a defect report with the specific steps you took to get here.";
        /// <summary>
        /// Pixels added to the widest measured item so the drop-down list keeps room for a vertical
        /// scrollbar.
        /// </summary>
        private const int SCROLLBAR_WIDTH = 16;
        #endregion

        #region Form Locations
        /// <summary>
        /// The location is saved once ShowDialog returns, whatever the dialog result, so the next
        /// opening reuses the place the user left it.
        /// </summary>
        public static DialogResult SetupDialog(Form toSetup)
        {
            if (RestoreLocation(toSetup))
            {
                // Manual is required, or the Location set by RestoreLocation would be ignored when
                // the dialog is shown.
                toSetup.StartPosition = FormStartPosition.Manual;
            }
            else
            {
                toSetup.StartPosition = FormStartPosition.CenterParent;
            }

            DialogResult result = toSetup.ShowDialog();
            SaveLocation(toSetup);
            return result;
        }

        /// <summary>
        /// Returns false and leaves the form untouched when no entry matches the form's exact
        /// runtime type name. Subclasses therefore keep separate entries.
        /// </summary>
        public static bool RestoreLocation(Form toRestore)
        {
            Type formType = toRestore.GetType();
            FormLocation[] locations = GetPreferredFormLocations();
            int index = FindIndexOfFormLocation(formType.FullName, locations);
            if (index < 0)
            {
                return false;
            }

            int x = locations[index].X;
            int y = locations[index].Y;

            // Only the position is stored, so the form's current size is combined with the saved
            // corner.
            Rectangle formBounds = new Rectangle(x, y, toRestore.Width, toRestore.Height);

            // pick the screen that shows the largest part of the form
            Screen bestScreen = Screen.PrimaryScreen;
            foreach (Screen screen in Screen.AllScreens)
            {
                Rectangle screenBounds = screen.Bounds;
                if (screenBounds.IntersectsWith(formBounds))
                {
                    Rectangle overlap = Rectangle.Intersect(screenBounds, formBounds);
                    Rectangle bestOverlap = Rectangle.Intersect(bestScreen.Bounds, formBounds);
                    // The screen with the largest overlap area wins, and ties keep the earlier
                    // choice. For a 400x300 form at x 1800, with a 1920-wide primary screen and a
                    // second screen to its right, the overlaps are 120x300 and 280x300, so the
                    // second screen is chosen. If no screen intersects, the primary screen is
                    // used.
                    if (overlap.Height * overlap.Width > bestOverlap.Height * bestOverlap.Width)
                    {
                        bestScreen = screen;
                    }
                }
            }

            Rectangle bounds = bestScreen.Bounds;
            int newX = x;
            int newY = y;
            // Each axis is pulled back inside the chosen screen. On a screen spanning 0 to 1920, a
            // 400-wide form saved at x 1700 gets newX 1520.
            if (x + toRestore.Width > bounds.Right)
            {
                newX = bounds.Right - toRestore.Width;
            }
            if (x < bounds.Left)
            {
                newX = bounds.Left;
            }
            if (y + toRestore.Height > bounds.Bottom)
            {
                newY = bounds.Bottom - toRestore.Height;
            }
            if (y < bounds.Top)
            {
                newY = bounds.Top;
            }

            toRestore.Location = new Point(newX, newY);
            return true;
        }

        public static void SaveLocation(Form toSave)
        {
            Type formType = toSave.GetType();
            FormLocation[] locations = GetPreferredFormLocations();
            int index = FindIndexOfFormLocation(formType.FullName, locations);
            // Struct array elements are variables, so assigning through the index changes the
            // stored entry in place before the list is written back.
            if (index >= 0)
            {
                locations[index].Name = formType.FullName;
                locations[index].X = toSave.Location.X;
                locations[index].Y = toSave.Location.Y;
                SetPreferredFormLocations(locations);
                return;
            }

            // For an unseen type, the existing entries are copied into an array one slot longer
            // and the new entry is placed last.
            FormLocation[] newLocations = new FormLocation[locations.Length + 1];
            locations.CopyTo(newLocations, 0);
            int last = newLocations.Length - 1;
            newLocations[last].Name = formType.FullName;
            newLocations[last].X = toSave.Location.X;
            newLocations[last].Y = toSave.Location.Y;
            SetPreferredFormLocations(newLocations);
        }

        /// <summary>
        /// Each entry is split on ';' into name, x and y. An entry that is null, has fewer than
        /// three parts or has non-integer coordinates throws, is skipped silently, and is dropped
        /// at the next save. A null preference gives an empty array.
        /// </summary>
        private static FormLocation[] GetPreferredFormLocations()
        {
            List<FormLocation> locations = new List<FormLocation>();
            string[] entries = Preference.Forms.LocationByType.Value;
            if (entries != null)
            {
                foreach (string entry in entries)
                {
                    try
                    {
                        string[] parts = entry.Split(new char[] { ';' });
                        FormLocation location = new FormLocation();
                        location.Name = parts[0].Trim();
                        location.X = int.Parse(parts[1].Trim());
                        location.Y = int.Parse(parts[2].Trim());
                        locations.Add(location);
                    }
                    catch
                    {
                    }
                }
            }

            return locations.ToArray();
        }

        private static void SetPreferredFormLocations(FormLocation[] locations)
        {
            string[] entries = null;
            if (locations != null)
            {
                entries = new string[locations.Length];
                for (int i = 0; i < locations.Length; i++)
                {
                    // Uses the same format that GetPreferredFormLocations parses; Name "A.B", X
                    // 10, Y -5 becomes "A.B;10;-5".
                    entries[i] = string.Concat(new object[] { locations[i].Name, ";", locations[i].X, ";", locations[i].Y });
                }
            }
            Preference.Forms.LocationByType.Value = entries;
        }

        /// <summary>
        /// Linear scan with ordinal string equality that returns the first match, or -1 for no
        /// match or a null array. When names are duplicated, only the first entry is ever read or
        /// updated.
        /// </summary>
        private static int FindIndexOfFormLocation(string formTypeFullName, FormLocation[] locations)
        {
            int index = -1;
            if (locations != null)
            {
                for (int i = 0; i < locations.Length; i++)
                {
                    if (locations[i].Name == formTypeFullName)
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }
        #endregion

        #region Miscellaneous
        public static void AssertDialogOwner(Control owner)
        {
        }

        public static void SetComboBoxDropdownWidth(ComboBox comboBox)
        {
            Graphics graphics = comboBox.CreateGraphics();
            float maxWidth = 0f;
            // Every item must be a string, because the foreach cast throws on any other item type.
            foreach (string item in comboBox.Items)
            {
                SizeF size = graphics.MeasureString(item, comboBox.Font);
                if (size.Width > maxWidth)
                {
                    maxWidth = size.Width;
                }
            }

            maxWidth += SCROLLBAR_WIDTH;
            // The drop-down is only widened, never narrowed. A widest item of 120.4 becomes 136.4
            // and is truncated to 136.
            if (maxWidth > comboBox.DropDownWidth)
            {
                comboBox.DropDownWidth = (int)maxWidth;
            }
            graphics.Dispose();
        }
        #endregion

        #region <<Struct>> FormLocation
        /// <summary>
        /// A struct, which is why SaveLocation can assign fields directly on array elements.
        /// </summary>
        private struct FormLocation
        {
            internal string Name;
            internal int X;
            internal int Y;
        }
        #endregion
    }
}
