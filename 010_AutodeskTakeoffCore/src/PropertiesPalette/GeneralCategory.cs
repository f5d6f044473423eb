/*
 * Groups GeneralProperty entries under a category name: Add appends to the list that Properties
 * exposes, and count returns how many entries it holds.
 */
using System.Collections.Generic;
using System.Collections;

namespace Autodesk.Takeoff.Core.PropertiesPalette
{
    public class GeneralCategory
    {
        private string mName;
        /// <summary>
        /// Created along with the object, so Properties is never null. Add accepts duplicate and
        /// null entries alike.
        /// </summary>
        private IList<GeneralProperty> mPropertieslist = new List<GeneralProperty>();

        public GeneralCategory()
        {
        }

        public IList<GeneralProperty> Properties
        {
            get { return mPropertieslist; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public void Add(GeneralProperty property)
        {
            mPropertieslist.Add(property);
        }

        public int count()
        {
            return mPropertieslist.Count;
        }
    }
}
