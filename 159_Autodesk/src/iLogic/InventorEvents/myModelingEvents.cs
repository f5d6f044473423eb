/*
 * Reacts to Inventor modeling events to keep rules in step with parameters and features. Before a
 * parameter is renamed, a rename visitor runs over every rule of the document and the UI mapping
 * is renamed. After a value change, rules for the changed parameter run through
 * DocumentRuleListTraverse, followed by rules hooked to model or user parameter changes. Before a
 * parameter is deleted, the rules are visited, except while DeleteParameterWithoutHandler raises
 * the static IgnoreDelete flag. Feature suppression changes run their hooked rules.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Inventor;
using Autodesk.iLogic.Core.ForRuleCode;
using Autodesk.iLogic.Core.LogWrapper;
using iLogic.RuleStorage;
using iLogic.Utility;

namespace iLogic.InventorEvents
{
	internal partial class myModelingEvents : DynamicHandler
	{
		InventorServerObject m_server;

		// Reference to the modeling events object.
		private ModelingEvents oModelingEvents;

        /// <summary>
        /// Static, so the flag is shared by every instance. It is true only while
        /// DeleteParameterWithoutHandler is running.
        /// </summary>
        private static bool IgnoreDelete { get; set; }


		// Add contructor
		public myModelingEvents(InventorServerObject server)
		{
			m_server = server;
			oModelingEvents = m_server.ModelingEvents;
		}

        void oModelingEvents_OnParameterChange(_Document DocumentObject, Parameter Parameter, 
            EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            bool valueChange = false;
            bool nameChange = false;

            HandlingCode = HandlingCodeEnum.kEventHandled;

            // The context keys tell what changed: Name marks a rename and Value a value change,
            // and both can appear together. The map is indexed from 1 to Count.
            if (Context != null && Context.Count > 0)
            {
                for (var i = 1; i <= Context.Count; ++i)
                {
                    string name = Context.Name[i];
                    if (name == "Name")
                    {
                        nameChange = true;
                    }
                    else if (name == "Value")
                    {
                        valueChange = true;
                    }
                }
            }

            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                // RenameParameter gets the current Parameter.Name together with the new name taken
                // from Context.
                if (nameChange)
                {
                    // The context entry named "Name" holds the new name.
                    var newName = Context["Name"] as string;

                    // Doing a rename.
                    var visitor = new RuleVisitorElemRename(iLogicCentral.Instance, Parameter, string.Empty, newName);
                    DocumentRuleListTraverse.VisitAllRules((Document)DocumentObject, 0, visitor, null);

                    // Update IOMap.
                    iLogicCentral.Instance.UiBuilderGlue.RenameParameter((Document)DocumentObject, Parameter.Name, newName);
                }
            }

            // An event with only a rename stops here or at the value check, so rules run only for
            // an after event that has a Value key.
            if (BeforeOrAfter != EventTimingEnum.kAfter)
            {
                return;
            }

            if (valueChange == false)
            {
                return;
            }

            if (iLogicCentral.Instance.RulesDisabled || iLogicCentral.Instance.AutoRuleRunDisabled)
            {
                return;
            }

            // Both runs below share this set, so the event-hooked run can see which rules
            // RunAllRules has already handled.
            var alreadyDone = new HashSet<string>();

            // Listening and the logger context are closed in finally, so they are ended even when
            // a rule throws.
            try
            {
                iLogicCentral.Instance.CIP.Listen(Parameter);
                RuleContextLogger.EnterParameterChange((Document)DocumentObject, Parameter);
                DocumentRuleListTraverse.RunAllRules(DocumentObject, Parameter, 0, alreadyDone);
            }
            finally
            {
                RuleContextLogger.ExitCurrentContext();
                iLogicCentral.Instance.CIP.StopListening();
            }

            // Run rules hooked to parameter changes.
            if (Parameter.Type == ObjectTypeEnum.kModelParameterObject)
            {
                // Parameters of any other type get no event-hooked run.
                EventsRuleRunner.RunRules(DocumentObject, iLogicCentral.Instance,
                    InventorEventCode.AfterAnyParamChange, alreadyDone);
            }
            // Run rules hooked to user parameter changes.
            else if (Parameter.Type == ObjectTypeEnum.kUserParameterObject)
            {
                EventsRuleRunner.RunRules(DocumentObject, iLogicCentral.Instance, 
                    InventorEventCode.AfterAnyUserParamChange, alreadyDone);
            }
        }

        void oModelingEvents_OnDelete(_Document DocumentObject, object Entity, EventTimingEnum BeforeOrAfter, 
            NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
            
            if(true == IgnoreDelete)
            {
                return;
            }

            // We are only interested in rules that need to be updated when a variable name is
            // changing or deleted.
            if (BeforeOrAfter != EventTimingEnum.kBefore)
            {
                return;
            }

            // Only parameter deletions matter here. The cached parameter is dropped before the
            // delete visitor updates the rules.
            var parameter = Entity as Parameter;
            if (parameter is null)
            {
                return;
            }

            iLogicCentral.Instance.RuleParamsCache.DeleteParam(parameter);

            var visitor = new RuleVisitorElemDelete(iLogicCentral.Instance, Entity);
            DocumentRuleListTraverse.VisitAllRules((Document)DocumentObject, 0, visitor, null);
        }

        private void oModelingEvents_OnFeatureChange(_Document DocumentObject,
            PartFeature Feature,
            EventTimingEnum BeforeOrAfter,
            NameValueMap Context,
            out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            // We are only interested in changes of the feature suppression.
            if (BeforeOrAfter != EventTimingEnum.kAfter)
            {
                return;
            }

            // A change with no context keys cannot be a suppression change.
            if (Context == null || Context.Count <= 0)
            {
                return;
            }

            // Only the first key is checked, so a Suppressed key in any later position does not
            // run the rules.
            if (Context.Name[1] != "Suppressed")
            {
                return;
            }

            EventsRuleRunner.RunRules(DocumentObject, iLogicCentral.Instance, InventorEventCode.AfterFeatureSuppressionChange);
        }

        /// <summary>
        /// Deletes a parameter without rule updates, because IgnoreDelete makes OnDelete return at
        /// once. The finally block clears the flag even if Delete throws.
        /// </summary>
        internal static void DeleteParameterWithoutHandler(Parameter param)
        {
            IgnoreDelete = true;
            try
            {
                param.Delete();
            }
            finally
            {
                IgnoreDelete = false;
            }
        }

        #region Implementation of DynamicHandler

        /// <summary>
        /// Only the reference is cleared here.
        /// </summary>
        public void Detach()
		{
			oModelingEvents = null;
		}

		#endregion
	}
}
