/*
 * Marks a field with an integer priority and a selected flag, both set by the constructor and
 * read-only afterward.
 */
using System;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    /// <summary>
    /// Allowed at most once per field, and not inherited by derived declarations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    sealed class ComputeSectionDefaultValueAttribute : Attribute
    {
        public ComputeSectionDefaultValueAttribute(int priority, bool selected)
        {
            Priority = priority;
            Selected = selected;
        }

        public int Priority
        {
            get;
            private set;
        }

        public bool Selected
        {
            get;
            private set;
        }
    }
}
