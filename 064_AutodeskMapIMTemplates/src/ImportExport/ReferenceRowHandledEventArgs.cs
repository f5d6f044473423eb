/*
 * Immutable event payload for a processed reference row, carrying the template name, the XML row
 * description, the matching ReferenceRow if there is one, and the RecordUpdateResult. Two
 * constructors fill the fields. The one taking only a row name is marked obsolete with the error
 * flag set, so callers cannot compile against it and must supply an XmlReferenceRow instead.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.ImportExport;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    public class ReferenceRowHandledEventArgs : EventArgs
    {
        private string templateName;
        private string referenceRowName;
        private RecordUpdateResult updateResult;
        private ReferenceRow referenceRow;
        private XmlReferenceRow xmlReferenceRow;

        /// <summary>
        /// Only referenceRowName identifies the row here; xmlReferenceRow and referenceRow stay
        /// null.
        /// </summary>
        [Obsolete("Don't use - will be removed in TB2012", true)]
        public ReferenceRowHandledEventArgs(string templateName, string refRowName, RecordUpdateResult updateResult)
        {
            this.templateName = templateName;
            this.updateResult = updateResult;
            xmlReferenceRow = null;
            referenceRowName = refRowName;
        }

        public ReferenceRowHandledEventArgs([NotNull] string templateName, [NotNull] XmlReferenceRow xmlReferenceRow,
                                            [CanBeNull] ReferenceRow handledReferenceRow,
                                            RecordUpdateResult updateResult)
        {
            // IsNullOrEmpty rejects both null and "" with one ArgumentException, unlike the
            // separate null check for xmlReferenceRow below.
            if (String.IsNullOrEmpty(templateName))
            {
                throw new ArgumentException("Parameter must not be an empty string", "templateName");
            }

            if (xmlReferenceRow == null)
            {
                throw new ArgumentNullException("xmlReferenceRow");
            }

            this.templateName = templateName;
            this.updateResult = updateResult;
            // handledReferenceRow is allowed to be null and is stored without checks.
            this.referenceRow = handledReferenceRow;
            this.xmlReferenceRow = xmlReferenceRow;
            // The name is copied from the XML row, so for objects built by this constructor the
            // obsolete RefRowName always matches XmlReferenceRow.Name.
            referenceRowName = this.xmlReferenceRow.Name;
        }

        [NotNull]
        public String TemplateName
        {
            get
            {
                return templateName;
            }
        }

        [Obsolete("Don't use - will be removed in TB2012. Use the property XmlReferenceRow instead.", true)]
        public String RefRowName
        {
            get
            {
                return referenceRowName;
            }
        }

        public RecordUpdateResult UpdateResult
        {
            get
            {
                return updateResult;
            }
        }

        [NotNull]
        public XmlReferenceRow XmlReferenceRow
        {
            get
            {
                return xmlReferenceRow;
            }
        }

        [CanBeNull]
        public ReferenceRow HandledReferenceRow
        {
            get
            {
                return referenceRow;
            }
        }
    }
}
