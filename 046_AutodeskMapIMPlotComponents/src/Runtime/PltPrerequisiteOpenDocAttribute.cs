using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Use this attribute to describe an executable command that requires an open drawing to function.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PltPrerequisiteOpenDocAttribute : Attribute
    {
        /// <summary>
        /// Initializes an attribute.
        /// </summary>
        public PltPrerequisiteOpenDocAttribute()
            : this(false, false)
        {
        }


        /// <summary>
        /// Initializes an attribute.
        /// </summary>
        /// <param name="requireDocQuiescent">When true, requires the active drawing to be quiescent.</param>
        public PltPrerequisiteOpenDocAttribute(bool requireDocQuiescent)
            : this(requireDocQuiescent, false)
        {
        }


        /// <summary>
        /// Initializes an attribute.
        /// </summary>
        /// <param name="requireDocQuiescent">When true, requires the active drawing to be quiescent.</param>
        /// <param name="requireModelSpace">When true, requires the model space to be active.</param>
        public PltPrerequisiteOpenDocAttribute(bool requireDocQuiescent, bool requireModelSpace)
        {
            // The shorter constructors chain here, passing false for each omitted flag. So
            // [PltPrerequisiteOpenDoc] requires only an open drawing, and
            // [PltPrerequisiteOpenDoc(true)] also requires quiescence. By the AttributeUsage
            // defaults, a class carries at most one instance.
            RequiresDocQuiescent = requireDocQuiescent;
            RequiresModelSpace = requireModelSpace;
        }


        /// <summary>
        /// Indicates whether the current drawing must be quiescent
        /// when this command is validated.
        /// </summary>
        public bool RequiresDocQuiescent { get; private set; }


        /// <summary>
        /// Indicates whether the current space (model or sheet) must
        /// be active for this command to be valdiated.
        /// </summary>
        public bool RequiresModelSpace { get; private set; }
    }
}
