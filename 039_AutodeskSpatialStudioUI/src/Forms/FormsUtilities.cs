using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    /// <summary>
    /// Provides utility type functions for use in dialog setup and display
    ///  </summary>
    /// <remarks>
    /// It also provides some methods to determine measurements in pixels.
    /// </remarks>
    public class FormsUtilities
    {
        /// <summary>
        /// One remembered position per form class, keyed by the type's full name and stored as
        /// "Name;X;Y".
        /// </summary>
        private struct FormLocation
        {
            internal string Name;
            internal int X;
            internal int Y;
        }

        private const string AssertInstructions =
            "\r\n\r\n" +
            "PLEASE TAKE A MOMENT....\r\n" +
            "STUDIO DEVELOPERS: Please break into the debugger and fix this now. \r\n" +
            "OTHERS: Please log a defect report with the specific steps you took to get here.";

        // yes, this is different than SystemInformation.VerticalScrollBarWidth,
        // but SystemInformation won't return a valid value until the app has been run
        // that is really a bug as it declares it as static and doesn't detect that the width
        // was not determined and update it.

        private const int SCROLLBAR_WIDTH = 16;
        static private Color mainHeadingColor;
        static private Color subheadingColor;

        /// <summary>
        /// Convert HSL values to an RGB color set
        /// </summary>
        /// <param name="h">Hue. Specifies the color</param>
        /// <param name="s">Saturation. Specifies the level of brightness.</param>
        /// <param name="l">Luminence. Specifies the level of grey</param>
        public static Color HSLtoRGB(double h, double s, double l)
        {
            double r = 0;
            double g = 0;
            double b = 0;

            double temp1, temp2;
            // Hue arrives in degrees and is scaled to 0..1, so 120 becomes 0.333.
            double uh = h / 360;

            // Zero lightness always gives black, whatever the hue or saturation.
            if (l == 0)
            {
                r = g = b = 0;
            }
            else
            {
                // With no saturation every channel equals the lightness, giving a grey.
                if (s == 0)
                {
                    r = g = b = l;
                }
                else
                {
                    // temp2 is the upper channel level and temp1 the lower; for l = 0.5 and s =
                    // 0.5 they are 0.75 and 0.25.
                    temp2 = ((l <= 0.5) ? l * (1.0 + s) : l + s - (l * s));
                    temp1 = 2.0 * l - temp2;

                    // Red, green and blue sample the hue offset by +1/3, 0 and -1/3. The checks
                    // below wrap each sample back into 0..1.
                    double[] t3 = new double[] { uh + 1.0 / 3.0, uh, uh - 1.0 / 3.0 };
                    double[] clr = new double[] { 0, 0, 0 };
                    for (int i = 0; i < 3; i++)
                    {
                        if (t3[i] < 0)
                            t3[i] += 1.0;
                        if (t3[i] > 1)
                            t3[i] -= 1.0;

                        // The channel curve rises from temp1 to temp2 over the first sixth, holds
                        // temp2 until one half, and falls back to temp1 by two thirds. After that
                        // it stays at temp1.
                        if (6.0 * t3[i] < 1.0)
                            clr[i] = temp1 + (temp2 - temp1) * t3[i] * 6.0;
                        else if (2.0 * t3[i] < 1.0)
                            clr[i] = temp2;
                        else if (3.0 * t3[i] < 2.0)
                            clr[i] = (temp1 + (temp2 - temp1) * ((2.0 / 3.0) - t3[i]) * 6.0);
                        else
                            clr[i] = temp1;
                    }
                    r = clr[0];
                    g = clr[1];
                    b = clr[2];
                }
            }

            // Only the upper bound is clamped. The cast below truncates, so 0.999 becomes 254, not
            // 255.
            r = (r > 1) ? 1 : r;
            g = (g > 1) ? 1 : g;
            b = (b > 1) ? 1 : b;

            // The three-argument FromArgb gives a fully opaque colour.
            return Color.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255));
        }


        /// <summary>
        /// Force regeneration of the headings' colors.
        /// </summary>
        /// <remarks>
        /// This call recalculates the highlight and shadow colors used for
        /// headings in applications that use this methodology to release 
        /// 3d controls. This can be used in the event that the calculations
        /// for the colors are incorrect for the target operation or the 
        /// get correct values there are problems with getting the correct
        /// system values.
        /// </remarks>
        public static void RegenerateColors()
        {
            // GetHue returns degrees, which matches what HSLtoRGB expects. Saturation is cut to
            // 75%. Lightness is the plain mean of ControlDark and Control brightness: 0.5 and 0.9
            // give 0.7.
            mainHeadingColor = HSLtoRGB
                ( SystemColors.Control.GetHue()
                , (double) (SystemColors.Control.GetSaturation() * 0.75)
                , (double) ( ( (SystemColors.ControlDark.GetBrightness() * 2f) 
                             + (SystemColors.Control.GetBrightness() * 2f) ) / 4f)
                );
            // Control brightness is weighted 3:1 here, so the subheading is lighter than the main
            // heading: 0.5 and 0.9 give (1.0 + 5.4) / 8 = 0.8.
            subheadingColor = HSLtoRGB
                ( SystemColors.Control.GetHue()
                , (double) (SystemColors.Control.GetSaturation() * 0.75)
                , (double) ( ( (SystemColors.ControlDark.GetBrightness() * 2f) 
                             + (SystemColors.Control.GetBrightness() * 6f) ) / 8f)
                );
        }

        /// <summary>
        /// Runs before the first read of either colour property. A later change to system colours
        /// is picked up only by calling RegenerateColors.
        /// </summary>
        static FormsUtilities()
        {
            RegenerateColors();
        }

        /// <summary>
        /// Gets a color used for highlights on the heading.
        /// </summary>
        /// <value>
        /// <para>Ordinarily this is a light color for which you should expect 
        /// to use <see cref="PaintingAndImaging.ColorUtilities.GetShadow">ColorUtilities.GetShadow</see>
        /// to get a matching shadow color; though you may choose not to use the color.
        /// </para>
        /// <para>This releases the logic for choosing 3d colors from an application so that
        /// it may be manipulated to choose the correct system colors.
        /// </para>
        /// </value>
        public static Color SubheadingColor
        {
            get { return subheadingColor; }
        }

        /// <summary>
        /// Gets the main heading color.
        /// </summary>
        /// <value>
        /// <para>This is the color for use with main headings.
        /// </para>
        /// <para>Main headings are constructed using a border and drawing the
        /// fill on the rectangle ((x+dx/2,y+dy/2),(width-dx,height-dy).
        /// </para>
        /// </value>
        public static Color MainHeadingColor
        {
            get { return mainHeadingColor; }
        }

        /// <summary>
        /// Prepare the form to show via ShowDialog()
        /// </summary>
        /// <remarks>
        /// It sets the locations and handles the fact that the window is restored or starting.
        /// </remarks>
        public static DialogResult SetupDialog(Form toSetup)
        {
            //use preferences to figure out if it needs to be shown where it was last seen
            bool wasKnown = RestoreLocation(toSetup);

            //Form locations are specified as TopLeft - for dialogs, 'Center' display is csutomary
            //no dialog has a parent, so we set these here. 
            if (wasKnown)
                toSetup.StartPosition = FormStartPosition.Manual;
            else
                toSetup.StartPosition = FormStartPosition.CenterScreen;

            // Blocks until the dialog closes. The position is saved afterwards whatever the
            // result.
            DialogResult result = toSetup.ShowDialog();

            //save the location when done
            //we'll want to know what the last kown was if the user pressed help or clicked a verb
            SaveLocation(toSetup);
	        return result;
        }

        /// <summary>
        /// Sets the width in pixels of the list part of the combo box's drop down
        /// </summary>
        /// <param name="comboBox">The ComboBox who needs the drop down width</param>
        public static void SetComboBoxDropdownWidth(ComboBox comboBox)
        {
            // Disposed at the end of the method once all items are measured.
            Graphics graphics = comboBox.CreateGraphics();
            float width = 0;
            // Every item must be a string, because the foreach cast throws InvalidCastException
            // for any other type.
            foreach (string item in comboBox.Items)
            {
                SizeF size = graphics.MeasureString(item, comboBox.Font);
                if (size.Width > width)
                    width = size.Width;
            }
            // The scroll bar allowance is always added, even when the list is short enough to need
            // none.
            width += SCROLLBAR_WIDTH;	// add space for scroll bar

            // The drop-down is only widened, never narrowed.
            if (width > comboBox.DropDownWidth)
                comboBox.DropDownWidth = (int)width;

            graphics.Dispose();
        }

        /// <summary>
        /// Move the specified Form to back the last place it was left
        /// </summary>
        /// <param name="toRestore">The Form that tis being displayed</param>
        /// <returns>
        /// <para>true - if a previous location was found.</para>
        /// <para>false - if no previous location was found</para>
        /// </returns>
        public static bool RestoreLocation(Form toRestore)
        {
            System.Type type = toRestore.GetType();

            int x = 0;
            int y = 0;

            FormLocation[] locations = GetPreferredFormLocations();
            // Every instance of the same form class shares one saved position.
            int found = FindIndexOfFormLocation(type.FullName, locations);
            if (found >= 0)
            {
                x = locations[found].X;
                y = locations[found].Y;
            }
            else
            {
                return false; // no previous location found
            }

            Rectangle ew = new Rectangle(x, y, toRestore.Width, toRestore.Height);
            // The screen that overlaps most with the saved rectangle is chosen. If no screen
            // overlaps, the primary screen is kept.
            Screen sc = Screen.PrimaryScreen;
            foreach (Screen s in Screen.AllScreens)
            {
                Rectangle sr = s.Bounds;
                if (sr.IntersectsWith(ew))
                {
                    // The overlap areas are compared. On a tie the screen chosen earlier stays.
                    if (Rectangle.Intersect(sr, ew).Height*Rectangle.Intersect(sr, ew).Width
                        > Rectangle.Intersect(sc.Bounds, ew).Height*Rectangle.Intersect(sc.Bounds, ew).Width)
                        sc = s;
                }
            }

            Rectangle current = sc.Bounds;

            int nx = x;
            int ny = y;
            // The form is pulled inside the chosen screen. The tests use the stored x and y, so
            // with bounds 0..1920, width 800 and x = 1500, nx becomes 1120.
            if ((x + toRestore.Width) > current.Right)
                nx = current.Right - toRestore.Width;
            if (x < current.Left)
                nx = current.Left;
            if ((y + toRestore.Height) > current.Bottom)
                ny = current.Bottom - toRestore.Height;
            if (y < current.Top)
                ny = current.Top;

            // This takes effect only because SetupDialog sets StartPosition to Manual when a
            // position was found.
            toRestore.Location = new Point(nx, ny);

            return true;
        }

        /// <summary>
        /// Save that location for when it is used in the future
        /// </summary>
        /// <param name="toSave">This form is the previous location that will be remembered next time</param>
        public static void SaveLocation(Form toSave)
        {
            System.Type type = toSave.GetType();

            FormLocation[] locations = GetPreferredFormLocations();
            int found = FindIndexOfFormLocation(type.FullName, locations);
            if (found >= 0)
            {
                locations[found].Name = type.FullName;
                locations[found].X = toSave.Location.X;
                locations[found].Y = toSave.Location.Y;
                SetPreferredFormLocations(locations);
            }
            else
            {
                // An unknown form type is appended to the end of the saved list.
                FormLocation[] replace = new FormLocation[locations.Length + 1];
                locations.CopyTo(replace, 0);
                int last = replace.Length - 1;
                replace[last].Name = type.FullName;
                replace[last].X = toSave.Location.X;
                replace[last].Y = toSave.Location.Y;
                SetPreferredFormLocations(replace);
            }
        }

        /// <summary>
        /// Retrieves the form locations stored in the user's registry mapped to <c>FormLocation</c>
        /// </summary>
        /// <returns>
        /// A list of FormLocations that holds each saved location
        /// </returns>
        private static FormLocation[] GetPreferredFormLocations()
        {
            // build form locations and set them into the preferences
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            // Null means nothing has been saved yet and yields an empty array.
            string[] saved = Preference.Forms.LocationByType.Value;
            if (saved != null)
            {
                foreach (string from in saved)
                {
                    // An entry with fewer than three fields or a non-integer coordinate throws and
                    // is skipped. Fields after the third are ignored. Negative coordinates, as on
                    // screens left of the primary, parse normally.
                    try
                    {
                        string[] parts = from.Split(';');
                        FormLocation called = new FormLocation();
                        called.Name = parts[0].Trim();
                        called.X = int.Parse(parts[1].Trim());
                        called.Y = int.Parse(parts[2].Trim());
                        list.Add(called);
                    }
                    catch // any malformed items are simply ignored
                    {
                    }
                }
            }

            FormLocation[] locations = new FormLocation[list.Count];
            list.CopyTo(locations);

            return locations;
        }

        /// <summary>
        /// Sets the list of preferred locations into user's registry
        /// </summary>
        /// <param name="locations">A list of FormLocations being saved</param>
        /// <remarks>
        /// This format is compatible with previous versions and needs to stay.
        /// </remarks>
        private static void SetPreferredFormLocations(FormLocation[] locations)
        {
            // A null array stores a null preference value.
            string[] saved = null;
            if (locations != null)
            {
                saved = new string[locations.Length];
                for (int i=0; i<locations.Length; i++)
                {
                    // This layout must match the parser in GetPreferredFormLocations, name first
                    // and then X and Y.
                    saved[i] = locations[i].Name + ";" + locations[i].X.ToString() + ";" + locations[i].Y.ToString();
                }
            }
            Preference.Forms.LocationByType.Value = saved;
        }

        /// <summary>
        /// Finds the index of the saved location for the Form
        /// </summary>
        /// <param name="formTypeFullName">The fully qualified name for the Form to be restored</param>
        /// <param name="locations">The list of previously saved Form locations</param>
        /// <returns>
        /// The index of the Form's location in the list
        /// </returns>
        private static int FindIndexOfFormLocation(string formTypeFullName, FormLocation[] locations)
        {
            // Returns -1 when the list is null or has no match. With duplicate names the first
            // match wins.
            int found = -1;
            if (locations != null)
            {
                for (int i=0; i<locations.Length; i++)
                {
                    FormLocation location = locations[i];
                    if (location.Name == formTypeFullName)
                    {
                        found = i;
                        break;
                    }
                }
            }
            return found;
        }

       
        public static void AssertDialogOwner(Control owner)
        {
        }
    }
}
