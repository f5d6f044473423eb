using System;
using System.Text;
using Autodesk.Map.IM.Map.Properties;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Exception type when trying to create map file without specifying a template source.
    /// </summary>
    [global::System.Serializable]
    public class NoTemplateException : MapException
    {
        private string template;
        private bool templateNameGiven;

        /// <summary>
        /// Constructor for no-template exception.
        /// </summary>
        /// <param name="descriptiveTemplateString">Descriptive string in exception text, naming the requested template. May be a file name, a URI or a descriptive string. If null the exception text will have an appropriate default name for template.</param>
        public NoTemplateException(string descriptiveTemplateString)
            : base(BuildBaseClassMessage(descriptiveTemplateString))
        {
            // Null and empty both count as no name: the template falls back to the
            // unknown-template resource and IsTemplateNameValid stays false, matching the message
            // built for the base class.
            template = (templateNameGiven = !string.IsNullOrEmpty(descriptiveTemplateString)) ? descriptiveTemplateString : Resources.unknownTemplate;
        }

        /// <summary>
        /// Constructor for no-template exception.
        /// </summary>
        public NoTemplateException() : this(null) { }

        /// <summary>
        /// The name of the template in the exception.
        /// </summary>
        public string Template { get { return template; } }

        /// <summary>
        /// Allows checking whether the template name is professional enough for display on messages etc.
        /// </summary>
        public bool IsTemplateNameValid { get { return templateNameGiven; } }

        /// <summary>
        /// Static because it runs inside the base constructor call, before any instance field is
        /// set.
        /// </summary>
        private static string BuildBaseClassMessage(string descriptiveTemplateString)
        {
            // The name is appended after a colon only when it is non-empty, so the message never
            // ends in a dangling ": ".
            return (descriptiveTemplateString != null && descriptiveTemplateString.Length > 0) ?
                new StringBuilder(Resources.sDrawingTemplateIsMissing).Append(": ").Append(descriptiveTemplateString).ToString() :
                Resources.sDrawingTemplateIsMissing;
        }
    }
}
