/*
 * Workflow data for a read-only text label, shown by LabelControlDesktop or LabelControlWeb as
 * named in its attribute.
 */
using Autodesk.Map.IM.Workflows.Properties;
using Label=Autodesk.Map.IM.Forms.Label;

namespace Autodesk.Map.IM.Workflows.Forms
{
    [WorkflowUserControl(typeof(LabelControlDesktop), typeof(LabelControlWeb))]
    public class LabelData : WorkflowData
    {
        private string labelText;

        public LabelData(WorkflowSupport workflowSupport, string key, string labelText)
            : base(workflowSupport, key, null, null)
        {
            this.labelText = labelText;
        }

        public string LabelText
        {
            get { return labelText; }
            set
            {
                labelText = value;
                // Raising DataChanged makes the label views re-read the text; the constructor sets
                // the field directly and raises nothing.
                OnDataChanged();
            }
        }

        #region WorkflowData Members

        /// <summary>
        /// A label has no settings, so nothing is read or saved.
        /// </summary>
        public override void RetrieveSettings()
        {
            
        }

        public override void SaveSettings()
        {
            
            
        }

        #endregion
    }
}
