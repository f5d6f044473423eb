/*
 * Holds the name, type and title of one drawing section, copied once from a list entry and exposed
 * read-only, so later changes to that entry do not show here.
 */
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// Represents a DWF drawing section
    /// </summary>
    public class DrawingSection
    {
        private string name;
        private string type;
        private string title;

        /// <summary>
        /// Internal, so instances can only be built inside this assembly from an enumerated section
        /// entry.
        /// </summary>
        internal DrawingSection(DrawingSectionListSection dsls)
        {
            this.name = dsls.Name;
            this.type = dsls.Type;
            this.title = dsls.Title;
        }

        public string Name { get { return this.name; } }
        public string Type { get { return this.type; } }
        public string Title { get { return this.title; } }
    }
}
