using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API;
using Autodesk.Map.IM.Events;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Genuine;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
    /// <summary>
    /// Survey plugin for database specific tasks
    /// </summary>
    public class SurveyStructurePlugIn : DocumentPlugIn
    {
        /// <summary>
        /// Method implementing onload
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        public override void OnLoad(object sender, EventArgs e)
        {
            // Oracle gets its own DAL support class; every other database type uses the common
            // one. Both are registered under the SurveyDALSupportCommon key.
            string databaseType = Document.Connection.Identifier.DatabaseType;
            if (databaseType == "Oracle")
            {
                //if oracle, register database specific logic
                Document.Connection.RegisterDbSpecificInstance<SurveyDALSupportCommon>(new SurveyDALSupportOracle(Document), false);
            }
            else
            {
                Document.Connection.RegisterDbSpecificInstance<SurveyDALSupportCommon>(new SurveyDALSupportCommon(Document), false);
            }

            // Setup is reference-counted per connection, so it must be balanced by the Release
            // call in OnUnload.
            SurveyStructurePlugInsHelper.Setup(Document.Connection);

            Document.Connection.ExtractBackwardAllowed += Connection_ExtractBackwardAllowed;
            Document.Connection.CloningAllowed += Connection_CloningAllowed;
            base.OnLoad(sender, e);
        }

        /// <summary>
        /// Method implementing onunload
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        public override void OnUnload(object sender, EventArgs e)
        {
            // Releasing drops this plugin's reference; the shared event handlers are removed only
            // when the last reference is released.
            SurveyStructurePlugInsHelper.Release(Document.Connection);

            Document.Connection.ExtractBackwardAllowed -= Connection_ExtractBackwardAllowed;
            Document.Connection.CloningAllowed -= Connection_CloningAllowed;
            base.OnUnload(sender, e);
        }

        /// <summary>
        /// Is a feature class a survey feature class
        /// </summary>
        /// <param name="fc">The to be examined feature class</param>
        /// <returns><c>true</c> if survey class when <c>false</c> when not</returns>
        public static bool IsSurveyFeatureClass(FeatureClass fc)
        {
            // A class counts as a survey class only if the survey data model is installed and the
            // upper-cased name is in the survey class list.
            return fc.Connection.DataModelCodes.ContainsKey(SurveyStructureUpdater.DMCode)
                   && SurveyFeatureClasses.FeatureClassNames.Contains(fc.Name.ToUpperInvariant());
        }

        /// <summary>
        /// Extract backward validator
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void Connection_ExtractBackwardAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // Never sets Allowed back to true, so a refusal by another handler always stands.
            if (!e.Allowed)
            {
                //this class is not allowed already by another plugin
                return;
            }

            // Names are compared without regard to case. Adding a table to this list stops it from
            // being extracted backward.
            if (e.FeatureClass.Name.Equals("TB_SUR_FIELD_CODE", StringComparison.InvariantCultureIgnoreCase) //this is set as extractallowed after file creation, since file is a jobtable
                || e.FeatureClass.Name.Equals("TB_SUR_FIELD_CODE_LIST", StringComparison.InvariantCultureIgnoreCase) //this is set as extractallowed after file creation, since file is a jobtable
                || e.FeatureClass.Name.Equals("TB_SUR_PROJECT", StringComparison.InvariantCultureIgnoreCase) //copy of project is not supported
                || e.FeatureClass.Name.Equals("TB_SUR_CALC_PROJECT", StringComparison.InvariantCultureIgnoreCase) //copy of project (calc_project) is not supported
                || e.FeatureClass.Name.Equals("TB_SUR_PROJECT_GROUP", StringComparison.InvariantCultureIgnoreCase) //copy of project_group is not supported
                || e.FeatureClass.Name.Equals("TB_SUR_OPERATOR", StringComparison.InvariantCultureIgnoreCase) //copy of operator is not supported
                || e.FeatureClass.Name.Equals("TB_SUR_INSTRUMENT", StringComparison.InvariantCultureIgnoreCase) //copy of instrument is not supported
                || e.FeatureClass.Name.Equals("TB_SUR_FILE", StringComparison.InvariantCultureIgnoreCase) //copy of file and session is not supported
                || e.FeatureClass.Name.Equals("TB_SUR_SETTING", StringComparison.InvariantCultureIgnoreCase) //this is set as extractallowed after file creation, since file is a jobtable. This table should not be copied to other drawings
                || e.FeatureClass.Name.Equals("TB_SUR_DATAGRID_SETTING", StringComparison.InvariantCultureIgnoreCase) //this is set as extractallowed after file creation, since file is a jobtable. This table should not be copied to other drawings
                || e.FeatureClass.Name.Equals("TB_SUR_MESSAGE", StringComparison.InvariantCultureIgnoreCase) //this is set as extractallowed after file creation, since file is a jobtable. This table should not be copied to other drawings
                || e.FeatureClass.Name.Equals("TB_SUR_MESSAGE_ELEMENT", StringComparison.InvariantCultureIgnoreCase) //this is set as extractallowed after file creation, since file is a jobtable. This table should not be copied to other drawings
                || e.FeatureClass.Name.Equals("TB_SUR_FC_SETTING", StringComparison.InvariantCultureIgnoreCase) //this is set as extractallowed after file creation, since file is a jobtable. This table should not be copied to other drawings
                || e.FeatureClass.Name.Equals("TB_SUR_OBSERVATIONGROUP", StringComparison.InvariantCultureIgnoreCase) //this is set as extractallowed after file creation, since file is a jobtable. This table should not be copied to other drawings
                || e.FeatureClass.Name.Equals("TB_SUR_POINT_DISTR", StringComparison.InvariantCultureIgnoreCase) //copy of a point_distr is not supported
                || e.FeatureClass.Name.Equals("TB_SUR_PD_SETTINGS", StringComparison.InvariantCultureIgnoreCase) //copy of product_designer settings is not supported
                )
            {
                e.Allowed = false;
            }
        }

        /// <summary>
        /// Cloning validator
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // As with extract, a refusal that is already set is never overridden.
            if (!e.Allowed)
            {
                //this class is not allowed already by another plugin
                return;
            }

            List<Topic> topics = new List<Topic>();
            List<string> topicNames = new List<string>();
            // Only the system topic and its direct child topics are blocked; topics nested deeper
            // are not covered.
            topicNames.Add("TB SURVEY SYSTEM");

            foreach (string name in topicNames)
            {
                Topic topic = Document.Connection.Topics[name];
                if (topic == null)
                {
                    continue;
                }
                topics.Add(topic);
                topics.AddRange(topic.ChildTopics);
            }

            foreach (Topic topic in topics)
            {
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }
            }
        }
    }
}
