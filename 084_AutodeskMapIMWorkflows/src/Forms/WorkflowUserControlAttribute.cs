using System;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// This attribute connected a WorkflowData derived class with one userControl derived from WorkflowUserControlDesktop or WorkflowUserControlWeb
    /// depending on the running product.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class WorkflowUserControlAttribute : Attribute
    {
        /// <summary>
        /// Either type may be null, meaning there is no control for that product.
        /// </summary>
        private readonly Type desktopControlType;
        private readonly Type webControlType;
        
        /// <summary>
        /// Creates a new WorkflowUserControlAttribute.
        /// </summary>
        /// <param name="desktopControlType"></param>
        /// <param name="webControlType"></param>
        public WorkflowUserControlAttribute(Type desktopControlType, Type webControlType)
        {
            // A null type skips the check. IsSubclassOf rejects WorkflowUserControlDesktop itself,
            // so only strictly derived control types are accepted.
            if (null != desktopControlType)
            {
                if (!desktopControlType.IsSubclassOf(typeof(WorkflowUserControlDesktop)))
                {
                    throw new ArgumentException("Type is not valid.", "desktopControlType");
                }
            }
            // The same rule applies for web: null is allowed, and WorkflowUserControlWeb itself is
            // rejected.
            if (null != webControlType)
            {
                if (!webControlType.IsSubclassOf(typeof(WorkflowUserControlWeb)))
                {
                    throw new ArgumentException("Type is not valid.", "webControlType");
                }
            }
            this.desktopControlType = desktopControlType;
            this.webControlType = webControlType;
        }

        /// <summary>
        /// Get the type of the desktop userControl.
        /// </summary>
        public Type DesktopControlType
        {
            get { return desktopControlType; }
        }

        /// <summary>
        /// Get the type of the web userControl.
        /// </summary>
        public Type WebControlType
        {
            get { return webControlType; }
        }
    }
}
