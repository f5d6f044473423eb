/*
 * Observable holder for a markup's ID and href reference, whose setters skip one particular value
 * each.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [Serializable]
    public class ADRMarkup : Observable, IADRMarkup
    {
        #region Constructor
        public ADRMarkup()
        {

        }
        #endregion
    	
        #region Properties
        private int mMarkupID;
        public int MarkupID
        {
            get { return mMarkupID; }
            set
            {
                // Zero is ignored, so once set the ID cannot be reset to 0 through this setter.
                if (value != 0)
                    mMarkupID = value;
            }
        }
        private string mHref;

        public string Href
        {
            get { return mHref; }
            set
            {
                // Only the empty string is ignored; null passes this check and is stored.
                if (value != string.Empty)
                mHref = value;
            }
        }
        #endregion

    }
}
