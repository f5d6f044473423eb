/*
 * Holds a category's id, Name and SysName, description, int color and entity class ids as plain
 * settable properties.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    // A category.
    public partial class Cat
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string SysName { get; set; }

        public string Descr { get; set; }

        public int Color { get; set; }

        public string[] EntClassIdArray { get; set; }
    }
}
