using System;
using System.Collections.Generic;
using System.Drawing;

namespace Autodesk.Takeoff.Utilities.Color
{
    public static class ColorWheel
    {
        /// <summary>
        /// A fixed key name, returned by TLPColorIndexName.
        /// </summary>
        private static string mTLPColorWheelIndexName = "TLPColorWheelIndex";
         
        //Hue is any color represented by a hue between 0 and 360. All of these colors are intermediate between 'Red' and 'Blue' 
        private const double MIN_HUE = 0.0;
        //Digital color values range from 0.2 to 1.0, Here 0.2 is minimum
        private const double MIN_VAL = 0.2;
        //Digital color values range from 0.2 to 1.0, Here 0.6 is minimum considered as good enough color
        private const double MIN_SAT = 0.6;

        //Hue is any color represented by a hue between 0 and 360. All of these colors are intermediate between 'Red' and 'Blue'
        private const double MAX_HUE = 360.0;
        //DigitDigital color values range from 0.2 to 1.0, Here 1 is maximum
        private const double MAX_VAL = 1.0;
        //Digital color values range from 0.2 to 1.0, Here 1 is maximum
        private const double MAX_SAT = 1.0;

        //Hue is any color represented by a hue between 0 and 360. All of these colors are intermediate between 'Red' and 'Blue'
        private const double INCR_HUE = 10;
        //Digital color values range from 0.2 to 1.0, all variable are incremented with 0.2 step, js it is 1/5th of range of Value
        private const double INCR_VAL = 0.2;
        //Digital color values range from 0.2 to 1.0, all variable are incremented with 0.2 step, so it is 1/5th of range of Value
        private const double INCR_SAT = 0.2;
        
        /// <summary>
        /// This index is shared across the whole application. InitColor resets it, and
        /// MoveToNextColor wraps it back to 0.
        /// </summary>
        private static int mIndex;

        /// <summary>
        /// This function initializes the fixed number of diff. colors from hue, value and saturation.
        /// </summary>
        private static List<System.Drawing.Color> InitColor()
        {
            List<System.Drawing.Color> colorWheel = new List<System.Drawing.Color>();
            // The index restarts at the first colour whenever the list is rebuilt.
            mIndex = 0;
            // The loops step by floating-point amounts, so small rounding errors can decide
            // whether an end value such as 0.6 or 1.0 is reached.
            for (double saturation = MAX_SAT; saturation >= MIN_SAT; saturation -= INCR_SAT)
            {
                // Hue steps are 0, 10, ..., 350; 360 is left out because it is the same colour as
                // 0.
                for (double hue = MIN_HUE; hue < MAX_HUE; hue += INCR_HUE)
                {
                    for (double value = MIN_VAL; value <= MAX_VAL; value += INCR_VAL)
                    {
                        int R, G, B;
                        HsvToRgb(hue, value, saturation, out R, out G, out B);
                        System.Drawing.Color  newColor = System.Drawing.Color.FromArgb(R, G, B);
                        colorWheel.Add(newColor);
                    }
                }
            }

            return colorWheel;
        }

         /// <summary>
         /// 
         /// HSL values are less intuitive, especially when compared to the nature of Digital outputs, 
         /// converting between HSV values and RGB color channel values is really just a matter of using the correct formulas.
         /// Following is a function to convert from HSV to RGB.
         /// </summary>
        private static void HsvToRgb(double dHue, double dSat, double dVal, out int nRed, out int nGreen, out int nBlue)
        {
            // With zero saturation all three channels are set to 255.
            if (dSat == 0)
            {
                nRed = nGreen = nBlue = 255;
                return;      // Saturation says achromatic.
            }

            while (dHue < 0.0) dHue += MAX_HUE;  // handle nonsense input (too low)
            while (dHue >= MAX_HUE) dHue -= MAX_HUE;  // handle nonsense input (too high)

            // Example: hue 90 gives dh 1.5, so the sector hi is 1 and the fraction f is 0.5.
            double dh = dHue / 60.0;    //  60 = (360/6)

            int hi = (int)System.Math.Floor(dh);           // largest integer <= to dh
            double f = dh - hi;      // fraction of dh

            double aa = dVal * (1 - dSat);
            double bb = dVal * (1 - (dSat * f));
            double cc = dVal * (1 - (dSat * (1 - f)));

            double dR = 0.0, dG = 0.0, dB = 0.0;
            switch (hi)         // this finds the HUE sector and thus the RGB weights
            {
                case 0: dR = dVal; dG = cc; dB = aa;
                    break;
                case 1: dR = bb; dG = dVal; dB = aa;
                    break;
                case 2: dR = aa; dG = dVal; dB = cc;
                    break;
                case 3: dR = aa; dG = bb; dB = dVal;
                    break;
                case 4: dR = cc; dG = aa; dB = dVal;
                    break;
                case 5: dR = dVal; dG = aa; dB = bb;
                    break;
            }

            // The cast truncates rather than rounds; for example 0.999 * 255 = 254.7 becomes 254.
            nRed = (int)(dR * 255);     //expand RGB range from 0-1 to 0-255
            nGreen = (int)(dG * 255);
            nBlue = (int)(dB * 255);
        }

        /// <summary>
        /// This function provides a color out of member mColor
        /// </summary>
        public static System.Drawing.Color CurrentColor
        {
            get
            {
                // An index at or past the end, for example one set through TLPColorIndex, falls
                // back to Red.
                if (mIndex < mColor.Count)
                {
                    return mColor[mIndex];
                }
                return System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// This function checks if the last index (length -1) is reached then it starts with index zero 
        /// </summary>
        /// <returns>If the end of the member mColor is reached then it return true else false</returns>
        public static bool MoveToNextColor()
        {
            // Returns true exactly when the wheel wraps back to the first colour.
            if (++mIndex == mColor.Count)
            {
                mIndex = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// This structure holds the List of color to be populated with.
        /// </summary>
        private static List<System.Drawing.Color> mColor = InitColor();

        /// <summary>
        ///  This property returns the Color Index
        /// </summary>
        public static int TLPColorIndex
        {

            get
            {
                return mIndex;
            }
            set
            {
                mIndex = value;
            }
            
        }

        /// <summary>
        /// This property returns the color index name
        /// </summary>
        public static string TLPColorIndexName
        {

            get
            {
                return mTLPColorWheelIndexName;
            }
        }
    }
}
