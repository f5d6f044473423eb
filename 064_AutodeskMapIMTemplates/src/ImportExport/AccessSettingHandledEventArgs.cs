/*
 * Immutable event payload reporting that an access setting for a feature class within a template
 * was processed, together with the RecordUpdateResult of that processing; the values are fixed in
 * the constructor and only read afterwards.
 */
namespace Autodesk.Map.IM.Templates.ImportExport
{
    public class AccessSettingHandledEventArgs : System.EventArgs
    {
        private string featureClassName;
        private string templateName;
        private RecordUpdateResult updateResult;

        /// <summary>
        /// No argument checks are made here, so null or empty names pass through unchanged and
        /// reach handlers as given.
        /// </summary>
        public AccessSettingHandledEventArgs(string featureClassName, string templateName, RecordUpdateResult updateResult)
        {
            this.featureClassName = featureClassName;
            this.templateName = templateName;
            this.updateResult = updateResult;
        }

        public string FeatureClassName
        {
            get
            {
                return featureClassName;
            }
        }

        public string TemplateName
        {
            get
            {
                return templateName;
            }
        }

        public RecordUpdateResult UpdateResult
        {
            get
            {
                return updateResult;
            }
        }
    }
}
