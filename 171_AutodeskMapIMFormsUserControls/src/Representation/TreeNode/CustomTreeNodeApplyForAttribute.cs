/*
 * Attribute placed on classes, allowed several times on one class and not passed on to subclasses,
 * that records one Type, readable through ApplyForType.
 */
using System;

namespace Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class CustomTreeNodeApplyForAttribute : Attribute
    {
        public CustomTreeNodeApplyForAttribute(Type applyForType)
        {
            this.applyForType = applyForType;
        }
        /// <summary>
        /// Leaves ApplyForType null.
        /// </summary>
        public CustomTreeNodeApplyForAttribute()
        {
            
        }

        private readonly Type applyForType;

        public Type ApplyForType
        {
            get { return applyForType; }
        }
    }
}
