using System;
using Autodesk.Map.IM.ImportExport;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Used to configure the behavior when importing an XML file
    /// specifying properties of templates.
    /// </summary>
    public class XmlTemplateImportSettings : ICloneable
    {
        #region Fields

        /// <summary>
        /// The handling defaults are stored as raw enum values; a new instance starts with these
        /// until the caller sets the properties.
        /// </summary>
        private ConflictHandling templateHandling = (ConflictHandling)1;

        private ConflictHandling domainHandling = (ConflictHandling)2;

        private ConflictHandling referenceRowHandling =
            (ConflictHandling)4;

        private TemplateConflictHandler templateConflictHandler;

        private bool importPrivateReferenceRows;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Behavior when importing a Template.
        /// </summary>
        public ConflictHandling TemplateHandling
        {
            get
            {
                return this.templateHandling;
            }
            set
            {
                this.templateHandling = value;
            }
        }

        /// <summary>
        /// Behavior when importing values of domains.
        /// </summary>
        public ConflictHandling DomainHandling
        {
            get
            {
                return this.domainHandling;
            }
            set
            {
                this.domainHandling = value;
            }
        }

        /// <summary>
        /// Behavior when importing reference rows.
        /// </summary>
        public ConflictHandling ReferenceRowHandling
        {
            get
            {
                return this.referenceRowHandling;
            }
            set
            {
                this.referenceRowHandling = value;
            }
        }

        /// <summary>
        /// Indicates whether to import private reference rows.
        /// </summary>
        public bool ImportPrivateReferenceRows
        {
            get
            {
                return this.importPrivateReferenceRows;
            }
            set
            {
                this.importPrivateReferenceRows = value;
            }
        }

        /// <summary>
        /// The handler consulted for template conflicts during the import.
        /// </summary>
        public TemplateConflictHandler TemplateConflictHandler
        {
            get
            {
                return this.templateConflictHandler;
            }
            set
            {
                this.templateConflictHandler = value;
            }
        }

        /// <summary>
        /// If the settings are ok to pass for an import/export operation
        /// </summary>
        public bool Valid
        {
            get
            {
                // Settings are invalid only when the template handling equals value 22 and no
                // conflict handler is set; that mode depends on the handler being present, while
                // every other mode passes without one.
                return (ConflictHandling)22 != this.templateHandling ||
                    null != this.templateConflictHandler;
            }
        }

        #endregion Properties

        #region Methods

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of the settings without the conflict handler.
        /// </summary>
        /// <returns>The copy.</returns>
        public Object Clone()
        {
            // MemberwiseClone copies the three handling values and the private-row flag as they
            // are.
            XmlTemplateImportSettings clone =
                (XmlTemplateImportSettings)this.MemberwiseClone();
            // The handler is dropped, so a clone whose template handling is value 22 reports Valid
            // as false until a handler is assigned again.
            clone.templateConflictHandler = null;

            return clone;
        }

        #endregion

        #endregion Methods

    }
}
