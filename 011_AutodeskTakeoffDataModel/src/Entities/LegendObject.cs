/*
 * Holds a serializable legend entry with an integer ID and a string Href, whose setters skip
 * placeholder values instead of storing them.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces;
using System.Security.Permissions;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [Serializable]
    public class LegendObject : Observable,ILegend
    {
        private Int32 mID;

        public Int32 ID
        {
            get { return mID; }
            set
            {
                // Assigning 0 keeps the previous ID, though a new object still starts at 0.
                if (value != 0)
                    mID = value;
            }
        }

        private String mHref;

        public String Href
        {
            get { return mHref; }
            set
            {
                // Only String.Empty is skipped; null passes this check and is stored.
                if (value != String.Empty)
                    mHref = value;
            }
        }

        public LegendObject()
        {
        }
    }
}
