using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Use this attribute to describe an executable command's prerequisite data node (type) 
    /// within the hierarchy being selected.
    /// </summary>
    /// <remarks>Multiple instances of this attribute can be applied to a command.</remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class PltPrerequisiteNodeType : Attribute
    {
        private Type nodeType;


        /// <summary>
        /// Initializes an attribute.
        /// </summary>
        /// <param name="nodeType">
        /// The interface type of the prerequisite node.
        /// </param>
        public PltPrerequisiteNodeType(Type nodeType)
        {
            // Stored as given. With AllowMultiple, a command lists one instance per prerequisite
            // node type, and Inherited passes them to subclasses.
            this.nodeType = nodeType;
        }


        /// <summary>
        /// Gets the type of the node referenced by this attribute.
        /// </summary>
        public Type NodeType
        {
            get { return nodeType; }
        }
    }
}
