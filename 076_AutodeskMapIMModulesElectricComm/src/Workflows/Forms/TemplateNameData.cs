/*
 * Holds the name for a new template in a workflow step, together with a read-only flag and
 * validation against existing names. Setting TemplateName or changing Readonly raises DataChanged,
 * which the attached desktop control uses to refresh. ErrorMessage and DataComplete both run
 * ValidateData unless the step is read-only, and DataComplete also skips validation on the web
 * product. Settings store only the name, per current user, and an empty name is never saved.
 */
using System;
using static Autodesk.Map.IM.Forms.Extensions;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    [WorkflowDataControl(typeof(TemplateNameCtrlDesktop), typeof(TemplateNameCtrlWeb))]
    public class TemplateNameData : WorkflowData
    {
        private bool isReadonly;
        private string tempName;

        public TemplateNameData(Autodesk.Map.IM.Workflows.WorkflowSupport support, string key, string settingsThema, string settingsKey, string initTemplateName)
            : base(support, key, settingsThema, settingsKey)
        {
            // A null name becomes an empty string, so later checks and Length calls can rely on a
            // non-null value.
            if (String.IsNullOrEmpty(initTemplateName))
            {
                initTemplateName = String.Empty;
            }

            tempName = initTemplateName;
        }

        #region Properties
        public string TemplateName
        {
            get { return tempName; }
            set
            {
                tempName = value;
                OnDataChanged();
            }
        }

        public string ErrorMessage
        {
            get
            {
                string errMessage;

                // The check short-circuits: when the step is read-only, validation is not run and
                // no error is reported.
                if (isReadonly || ValidateData(out errMessage))
                {
                    return string.Empty;
                }

                return errMessage;
            }
        }

        public bool Readonly
        {
            get { return isReadonly; }
            set
            {
                // Only a real change fires DataChanged, so assigning the same value triggers no UI
                // refresh.
                if (isReadonly != value)
                {
                    isReadonly = value;
                    OnDataChanged();
                }
            }
        }
        #endregion Properties

        #region Overrides
        public override bool DataComplete
        {
            get
            {
                // Under MisaLor the step always counts as complete; validation is not run here.
                if (isReadonly || ProductInfo.CurrentlyRunning == Product.Web)
                {
                    return true;
                }

                string s;
                return ValidateData(out s);
            }
        }

        public override void RetrieveSettings()
        {
            if (SettingsThema == null)
            {
                return;
            }

            var templateName = Document.Settings.ReadString(SettingsThema, SettingsKey, Autodesk.Map.IM.Settings.Dependency.CurrentUser);
            // A missing or empty stored value keeps the constructor's name; a value that is found
            // goes through the setter and raises DataChanged.
            if (!string.IsNullOrEmpty(templateName))
            {
                TemplateName = templateName;
            }
        }

        public override void SaveSettings()
        {
            // Without a settings theme, or with an empty name, nothing is written, so a previously
            // saved name survives.
            if (SettingsThema == null || string.IsNullOrEmpty(tempName))
            {
                return;
            }

            Document.Settings.Write(SettingsThema, SettingsKey, Autodesk.Map.IM.Settings.Dependency.CurrentUser, tempName);
        }

        #endregion Overrides

        internal TemplateNameCtrlWeb WebControl { get; set; }

        #region Private methods
        #region "Validator functions"

        internal bool ValidateData(out string errMsg)
        {
            errMsg = string.Empty;

            // Under MisaLor the name is pulled from the web control first, bypassing the setter
            // so no DataChanged fires.
            if (ProductInfo.CurrentlyRunning == Product.Web)
            {
                // When no web control is attached yet, the name already held in the field is the
                // one that gets validated.
                if (WebControl != null)
                {
                    tempName = WebControl.TemplateName;
                }
            }

            // Check sheetname length
            if (string.IsNullOrEmpty(TemplateName))
            {
                errMsg = Resources.TemplateNameEmpty;
                return false;
            }
            // The checks run in order and stop at the first failure; for example, a name of three
            // spaces passes the empty and 255-character checks but fails as blank.
            if (TemplateName.Length > 255)
            {
                errMsg = Resources.TemplateNameTooLong;
                return false;
            }
            if (TemplateName.Trim() == String.Empty)
            {
                errMsg = Resources.TemplateNameBlank;
                return false;
            }

            foreach (Template tempObj in Document.Connection.Templates)
            {
                // The comparison is culture-invariant and case-sensitive, so a name that differs
                // only in letter case from an existing template passes.
                if (String.Compare(TemplateName, tempObj.Name, StringComparison.InvariantCulture) == 0)
                {
                    errMsg = Resources.TemplateNameAlreadyExists;
                    return false;
                }
            }

            // Also check template names in EL_SEGMENT_MODEL
            if (Document.Connection.FeatureClasses.Contains("EL_SEGMENT_MODEL"))
            {
                // Every segment model feature is read; rows without a MODEL_NAME attribute, or
                // with a null value in it, are skipped rather than treated as conflicts.
                foreach (var segmentModel in Document.Connection.FeatureClasses.Get("EL_SEGMENT_MODEL").GetFeatures())
                {
                    if (segmentModel.Attributes.Contains("MODEL_NAME"))
                    {
                        if (!segmentModel.Attributes.Get("MODEL_NAME").IsDBNull)
                        {
                            if (String.Compare(TemplateName,
                                               segmentModel.Attributes.Get("MODEL_NAME").ValueString,
                                               StringComparison.InvariantCulture) == 0)
                            {
                                errMsg = Resources.TemplateNameAlreadyExists;
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        #endregion "Validator functions"
        #endregion "Private methods"
    }
}
