/*
 * Markup record holding an integer ID and an Href string, built on Observable and IADRMarkup.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Properties;

namespace Autodesk.Takeoff.Common.Data
{
    public class LegendMarkup : Autodesk.Takeoff.Common.Interfaces.Data.Observable, Autodesk.Takeoff.Common.Interfaces.IADRMarkup
    {
        private int mMarkupID;
        public int MarkupID
        {
            get { return mMarkupID; }

            // Zero is ignored, so once set the ID can never go back to 0.
            set
            {
                if (value != 0)
                {
                    mMarkupID = value;
                }
            }
        }
        private string mHref;
        public string Href
        {
            get
            {
                return mHref;
            }
            // Only the empty string is rejected; null passes the comparison and is stored.
            set
            {
                if (value != String.Empty)
                {
                    mHref = value;
                }
            }
        }
        

    }
}
