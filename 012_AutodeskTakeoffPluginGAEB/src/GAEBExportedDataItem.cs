/*
 * Holds one exporter node's name together with the values sent for it, keyed by data item id. The
 * parameterless constructor leaves the dictionary null, so only the name-taking constructor gives
 * a usable Data.
 */
using System.Collections.Generic;

namespace Autodesk.Takeoff.Plugin.GAEB
{
    public class GAEBExportedDataItem
    {
        protected string mName;
        protected Dictionary<TakeoffExporterNodeDataItem, object> mData;

        public GAEBExportedDataItem(string name)
        {
            mName = name;
            mData = new Dictionary<TakeoffExporterNodeDataItem, object>();
        }

        protected GAEBExportedDataItem()
        {

        }

        public string Name
        {
            get{ return mName;}
            set { mName = value; }
        }

        public Dictionary<TakeoffExporterNodeDataItem, object> Data
        {
            get { return mData; }
        }
    }

}
