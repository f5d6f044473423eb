/*
 * Holds a name/value string pair that can be changed after construction, plus a Tag object that
 * callers can attach to it.
 */
namespace Autodesk.Takeoff.Core.PropertiesPalette
{
    public class GeneralProperty
    {
        /// <summary>
        /// The constructor does not set this, so it stays null until it is assigned.
        /// </summary>
        private object mTag;
        private string mName;
        private string mValue;

        public GeneralProperty(string name, string value)
        {
            mName = name;
            mValue = value;
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
    }
}
