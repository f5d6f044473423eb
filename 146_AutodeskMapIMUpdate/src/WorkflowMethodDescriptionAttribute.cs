using System;
using System.ComponentModel;

using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Properties;


namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// A custom attribute to describe a workflow method and associate it with a specific data model
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class WorkflowMethodDescriptionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowMethodDescriptionAttribute"/> class.
        /// </summary>
        /// <param name="name">Name of the method.</param>
        /// <param name="captionResourceString">Key to the caption resource string of the method.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="priority">The priority.</param>
        public WorkflowMethodDescriptionAttribute(string name, string captionResourceString, IconNames icon, long priority)
            : this(name, captionResourceString, icon.ToString(), priority)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowMethodDescriptionAttribute"/> class.
        /// </summary>
        /// <param name="name">Name of the method.</param>
        /// <param name="captionResourceString">Key to the caption resource string of the method.</param>
        /// <param name="picture">Picture associated with the method, either file path or resource key.</param>
        /// <param name="priority">The priority.</param>
        public WorkflowMethodDescriptionAttribute(string name, string captionResourceString, string picture, long priority)
        {
            _name = name;
            _captionResourceString = captionResourceString;
            _picture = picture;
            _priority = priority;
        }

        /// <summary>
        /// Name of workflow method.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// The key to the resource string to use for the caption.
        /// </summary>
        public string CaptionResourceString
        {
            get
            {
                return _captionResourceString;
            }
        }

        /// <summary>
        /// The picture associated with the method.
        /// </summary>
        public string Picture
        {
            get
            {
                return _picture;
            }
        }

        /// <summary>
        /// The priority is stored as given; nothing here checks its range.
        /// </summary>
        public long Priority
        {
            get
            {
                return _priority;
            }
        }

        /// <summary>
        /// The name of the parent method for the method (default is current method).
        /// </summary>
        public string ParentWorkflowName
        {
            get
            {
                // A null value is returned as an empty string, so callers never receive null.
                if (_parentWorkflowName == null)
                    return string.Empty;
                return _parentWorkflowName;
            }
            set
            {
                _parentWorkflowName = value;
            }
        }

        /// <summary>
        /// Indicates if the method is a system method or not (default is false). 
        /// System methods always run in the default web service location.
        /// </summary>
        public bool IsSystem
        {
            get
            {
                return _isSystem;
            }
            set
            {
                _isSystem = value;
            }
        }

        /// <summary>
        /// Indicates where the method should be executed.
        /// </summary>
        [DefaultValue(ExecutionTarget.WebService)]
        public ExecutionTarget Target
        {
            get
            {
                return _target;
            }
            set
            {
                // Undefined numeric values cast to ExecutionTarget are rejected; the field keeps
                // its previous value.
                if (!Enum.IsDefined(typeof(ExecutionTarget), value))
                {
                    throw new ArgumentOutOfRangeException("value", value, Resources.ExceptionTextInvalidEnumValue);
                }

                _target = value;
            }
        }

        private readonly string _name;
        private readonly string _captionResourceString;
        private readonly string _picture;
        private readonly long _priority;
        /// <summary>
        /// The optional properties stay at the field defaults until named arguments of the
        /// attribute set them. Target starts as the enum's zero value, which may differ from the
        /// DefaultValue shown.
        /// </summary>
        private string _parentWorkflowName;
        private bool _isSystem;
        private ExecutionTarget _target;
    }
}
