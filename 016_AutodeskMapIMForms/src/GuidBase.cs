/*
 * Gives each instance an identifier made of the letter C followed by a new GUID's 32 hex digits,
 * without dashes.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Forms
{
    public abstract class GuidBase
    {
        private string mGuid;
        internal GuidBase()
        {
            mGuid = "C" + System.Guid.NewGuid().ToString().Replace("-", "");
        }
        public string Guid
        {
            get { return mGuid; }
        }
    }
}
