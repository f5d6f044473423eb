using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// This attribute connected a WorkflowData derived class with one userControl derived from WorkflowContainer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class WorkflowContainerAttribute : Attribute
    {
        /// <summary>
        /// Either type may be null, meaning there is no container for that product.
        /// </summary>
        private readonly Type desktopContainerType;
        private readonly Type webContainerType;
        /// <summary>
        /// Creates a new WorkflowContainerAttribute.
        /// </summary>
        /// <param name="desktopContainerType">Type of the IWorkflowContainer for desktop</param>
        /// <param name="webContainerType">Type of the IWorkflowContainer for web</param>
        public WorkflowContainerAttribute(Type desktopContainerType, Type webContainerType)
        {
            // A null type skips the check. IsSubclassOf is false for the base class itself, so
            // only strictly derived container types are accepted.
            if (null != desktopContainerType)
            {
                if (!desktopContainerType.IsSubclassOf(typeof(WorkflowContainerDesktop)))
                {
                    throw new ArgumentException("Type is not valid.", "desktopContainerType");
                }
            }
            // The same rule applies for web: null is allowed, and WorkflowContainerWeb itself is
            // rejected.
            if (null != webContainerType)
            {
                if (!webContainerType.IsSubclassOf(typeof(WorkflowContainerWeb)))
                {
                    throw new ArgumentException("Type is not valid.", "webContainerType");
                }
            }
            this.desktopContainerType = desktopContainerType;
            this.webContainerType = webContainerType;
        }

        /// <summary>
        /// Get the type of the desktop container.
        /// </summary>
        public Type DesktopContainerType
        {
            get { return desktopContainerType; }
        }

        /// <summary>
        /// Get the type of the web container.
        /// </summary>
        public Type WebContainerType
        {
            get { return webContainerType; }
        }
    }
}
