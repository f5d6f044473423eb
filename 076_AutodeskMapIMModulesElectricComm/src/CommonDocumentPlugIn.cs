/*
 * Wires the Electric document plug-in into its document's connection. The Load handler subscribes
 * to exception examination, template removal, and related-feature collection on four feature
 * classes, and attaches the shared assignment rules when a feature rule engine exists. The Unload
 * handler detaches the template removal handler. Exception examination turns a fixed set of
 * exception types into an abort response with a message. Template removal is vetoed by throwing
 * when any of four template-using feature classes still has features that point at the template's
 * ID. Two static helpers add or remove the rule base that links a named rule definition to a
 * feature class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exception.DbException.Spatial;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// CommonDocumentPlugIn for Electric.
    /// </summary>
    public class CommonDocumentPlugIn : DocumentPlugIn
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected CommonDocumentPlugIn() : base()
        {
            // All further wiring happens in these handlers, so nothing is subscribed until the
            // host raises Load.
            this.Load += new EventHandler(this.CommonDocumentPlugIn_Load);
            this.Unload += new EventHandler(this.CommonDocumentPlugIn_Unload);
        }

        /// <summary>
        /// Gets loaded instance of CommonDocumentPlugIn.
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static CommonDocumentPlugIn GetLoadedInstance(Document document)
        {
            // Returns the first plug-in, in the document's order, whose PlugInObject is a
            // CommonDocumentPlugIn. Because `as` also matches derived types, a subclass instance
            // counts. The method returns null when no such plug-in is loaded.
            foreach (PlugIn plugIn in document.PlugIns)
            {
                CommonDocumentPlugIn commonDocumentPlugIn = plugIn.PlugInObject as CommonDocumentPlugIn;
                
                if (commonDocumentPlugIn != null)
                    return commonDocumentPlugIn;
            }

            return null;
        }
            
        #region Methods

        /// <summary>
        /// Register event handler
        /// </summary>
        private void RegisterConnectionEventHandlers(bool register)
        {
            // Passing false unsubscribes. A freshly created delegate can be used for this because
            // delegate equality compares the target object and the method, not the instance.
            if (register)
            {
                this.Document.Connection.Templates.BeforeRemove += new EventHandler<MetaDataList<Template>.MetaTableEventArgs>(this.Templates_BeforeRemove);
            }
            else
            {
                this.Document.Connection.Templates.BeforeRemove -= new EventHandler<MetaDataList<Template>.MetaTableEventArgs>(this.Templates_BeforeRemove);
            }
        }

        /// <summary>
        /// Adds a rule to a feature classe.
        /// </summary>
        /// <param name="featureRulesType"></param>
        /// <param name="ruleName"></param>
        /// <param name="fc"></param>
        protected static void AddFeatureRuleToFeatureClass(Type featureRulesType, string ruleName, FeatureClass fc)
        {
            TBConnection conn = fc.Connection;

            // The definition is keyed by rule name, the type's module name and the type's full
            // name. If no definition matches, the method adds nothing and reports nothing.
            RuleDef ruleDef = conn.RuleDefs[ruleName, featureRulesType.Module.Name, featureRulesType.FullName];
            if (ruleDef != null)
            {
                (conn.RuleBases).Add(ruleDef, fc);
            }
        }
       
        /// <summary>
        /// Removes a rule from a feature class.
        /// </summary>
        /// <param name="featureRulesType"></param>
        /// <param name="ruleName"></param>
        /// <param name="fc"></param>
        protected static void RemoveFeatureRuleFromFeatureClass(Type featureRulesType, string ruleName, FeatureClass fc)
        {
            TBConnection conn = fc.Connection;

            // This uses the same three-part key as AddFeatureRuleToFeatureClass, so only a rule
            // base created through that key can be found here.
            RuleDef ruleDef = conn.RuleDefs[ruleName, featureRulesType.Module.Name, featureRulesType.FullName];
            if (ruleDef != null)
            {
                RuleBaseList ruleBases = conn.RuleBases[ruleDef];
                // The loop walks the rule bases of this definition from the end and removes the
                // first one bound to fc, then stops. At most one rule base is removed per call,
                // even if fc is linked more than once.
                for (int i = ruleBases.Count - 1; i >= 0; i--)
                {
                    if (fc == ruleBases[i].FeatureClass)
                    {
                        (conn.RuleBases).Remove(ruleBases[i]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Registers the event handlers and attaches the feature rules.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommonDocumentPlugIn_Load(object sender, EventArgs e)
        {
            // exception handling for specific exceptions from Electric module
            this.Document.Connection.ExaminingException += new Autodesk.Map.IM.Exception.CanHandleException<TBConnection>(this.Connection_ExaminingException);

            // The exception handler above has no matching removal in Unload; only the template
            // handler is toggled through this method.
            RegisterConnectionEventHandlers(true);


            // Add event to collect related map features (to highlight)
            FeatureClass ductFc = this.Document.Connection.FeatureClasses["EL_DUCT"];
            // Each class is looked up by its table name and skipped when absent, so the plug-in
            // still loads on a data model that lacks some of them.
            if (ductFc != null)
                ductFc.RelatedFeaturesCollected += new RelatedFeaturesEventHandler(ductFc_RelatedFeaturesCollected);

            FeatureClass conductorFc = this.Document.Connection.FeatureClasses["EL_CONDUCTOR"];
            if (conductorFc != null)
                conductorFc.RelatedFeaturesCollected += new RelatedFeaturesEventHandler(conductorFc_RelatedFeaturesCollected);

            FeatureClass fiberFc = this.Document.Connection.FeatureClasses["EL_FIBER"];
            if (fiberFc != null)
                fiberFc.RelatedFeaturesCollected += new RelatedFeaturesEventHandler(fiberFc_RelatedFeaturesCollected);

            FeatureClass circuitFc = this.Document.Connection.FeatureClasses["EL_CIRCUIT"];
            if (circuitFc != null)
                circuitFc.RelatedFeaturesCollected += new RelatedFeaturesEventHandler(circuitFc_RelatedFeaturesCollected);

            // Rules are attached only when the connection has a feature rules plug-in handler;
            // otherwise this step is skipped without error.
            FeatureRulePlugInHandler frePlugIn = this.Document.Connection.GetFeatureRulesPlugInHandler();
            if (frePlugIn != null)
                CommonAssignLogic.AttachRules(frePlugIn.Engine);
        }

        /// <summary>
        /// Examines exception and merges to a message result
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="context">Context of Exception</param>
        /// <param name="result">Result to merge with</param>
        protected virtual void Connection_ExaminingException(System.Exception ex, TBConnection context, CanHandleExceptionResult result)
        {
            // Every exception of these types aborts the action and shows its own message text.
            // This test runs before the DatabaseException branch, so a type matched here is never
            // given a resource text below.
            if ((ex is MissingLabelTextException) || (ex is InvalidParameterCountException) || (ex is Autodesk.Map.IM.Exception.OperationCanceledException)
                || (ex is ModuleException) || (ex is PlaneGeometryException) || (ex is UserDefinedServerException) || (ex is BulkStatementFailedException) || (ex is Autodesk.Map.IM.Data.InvalidTopologyDefinitionException)
                || (ex is NegativeCostsNotSupportedException) || (ex is InvalidTracingArgumentException)
                || (ex is UninitializedTopologyException))
            {
                result.MergeWith(Response.AbortAction, ex.Message);
            }
            else if (ex is DatabaseException)
            {
                // Each listed database exception subtype maps to a fixed resource text with
                // AbortAction. Any other DatabaseException, or any exception outside both groups,
                // leaves the result untouched so other handlers can decide.
                DatabaseException dbEx = (ex as DatabaseException);
                if (dbEx is TableViewNotExistsException)
                {
                    result.MergeWith(Response.AbortAction, Resources.ExceptionTextFeatureClassDoesNotExist);
                }
                else if (dbEx is NotNullException)
                {
                    result.MergeWith(Response.AbortAction, Resources.ExceptionTextInsertFeatureWithAttributeNotNull);
                }
                else if (dbEx is HistoricalViewIsReadOnlyException)
                {
                    result.MergeWith(Response.AbortAction, Resources.ExceptionTextNotPossibleToModifyInHistoricalView);
                }
                else if (dbEx is FeatureClassNotModifiableInJobException)
                {
                    result.MergeWith(Response.AbortAction, Resources.ExceptionTextJobTopicOfJobNotEditable);
                }
                else if (dbEx is FeatureIsInvalidException)
                {
                    result.MergeWith(Response.AbortAction, Resources.ExceptionTextInvalidGeometryOfFeature);
                }
                else if (dbEx is ArcsNotSupportedInGeodeticCsException)
                {
                    result.MergeWith(Response.AbortAction, Resources.ExceptionTextArcsNotSupportedInGeodeticCS);
                }
                else if (dbEx is SpatialObjectConstructionException)
                {
                    result.MergeWith(Response.AbortAction, Resources.ExceptionTextCantConstructSpatialObject);
                }
            }
        }
               
        /// <summary>
        /// Unregisters all event handlers.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommonDocumentPlugIn_Unload(object sender, EventArgs e)
        {
            RegisterConnectionEventHandlers(false);
        }

        /// <summary>
        /// Prevents the template from deletion if in use.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Templates_BeforeRemove(object sender, MetaDataList<Template>.MetaTableEventArgs e)
        {
            // A template without an ID has never been stored, so no feature can refer to it and
            // the removal goes ahead unchecked.
            if (!e.Entry.ID.HasValue)
                return;

            List<FeatureClass> fcInUse = OnTemplateDelete(e.Entry);

            if (fcInUse.Count > 0)
            {
                // Throwing from BeforeRemove stops the removal. The exception carries the template
                // and every feature class still using it.
                throw new TemplateInUseException(e.Entry, fcInUse);
            }
        }

        /// <summary>
        /// Checks all feature classes, which refer to the given template.
        /// </summary>
        /// <param name="template"></param>
        /// <returns>Feature classes, which refer to the given template</returns>
        protected virtual List<FeatureClass> OnTemplateDelete(Template template)
        {
            // Calling Value is only valid because Templates_BeforeRemove returns early when there
            // is no ID. A direct call with an unsaved template would throw
            // InvalidOperationException.
            long id = template.ID.Value;

            List<FeatureClass> fcInUse = new List<FeatureClass>();

            FeatureClasses FCs = this.Document.Connection.FeatureClasses;
            FeatureClass fc = FCs["EL_SEGMENT_MODEL"];
            if (fc != null)
            {
                // The filter is built as "FID_TEMPLATE=<id>"; for example, id 42 gives
                // "FID_TEMPLATE=42". This class uses a count, while the others fetch ID arrays,
                // but each check only asks whether the result is non-zero.
                long count = fc.GetFeatureCount(String.Format("{0}={1}", "FID_TEMPLATE", id));
                if (count > 0)
                {
                    fcInUse.Add(fc);
                }
            }

            // The classes are checked in the order segment model, segment, duct model, duct. The
            // returned list follows that order, and each class is added at most once.
            fc = FCs["EL_SEGMENT"];
            if (fc != null)
            {
                long[] featureIDs = fc.GetFeatureIDs(String.Format("{0}={1}", "FID_TEMPLATE", id));
                if (featureIDs.Length > 0)
                {
                    fcInUse.Add(fc);
                }
            }

            fc = FCs["EL_DUCT_MODEL"];
            if (fc != null)
            {
                long[] featureIDs = fc.GetFeatureIDs(String.Format("{0}={1}", "FID_TEMPLATE", id));
                if (featureIDs.Length > 0)
                {
                    fcInUse.Add(fc);
                }
            }

            fc = FCs["EL_DUCT"];
            if (fc != null)
            {
                long[] featureIDs = fc.GetFeatureIDs(String.Format("{0}={1}", "FID_TEMPLATE", id));
                if (featureIDs.Length > 0)
                {
                    fcInUse.Add(fc);
                }
            }

            return fcInUse;
        }

        /// <summary>
        /// Collects segments / features related to duct FC in a map
        /// </summary>
        private void ductFc_RelatedFeaturesCollected(object sender, RelatedFeaturesEventArgs e)
        {
            // The main feature is wrapped as the only item of a property list, which is the input
            // shape the helper's highlight methods take.
            FeaturePropertyItem featureProperty = new FeaturePropertyItem(e.MainFeature);
            List<DynamicPropertyItem> properties = new List<DynamicPropertyItem>();
            properties.Add(featureProperty);
            FeatureList resultList = ElectricHelper.GetInstance(this.Document.Connection).GetHighlightFeatures_Duct(properties);
            // AddRange appends rather than replaces, so features already collected by other
            // handlers stay in the list.
            e.FeatureList.AddRange(resultList);
        }

        /// <summary>
        /// Collects segments / features related to conductor FC in a map
        /// </summary>
        private void conductorFc_RelatedFeaturesCollected(object sender, RelatedFeaturesEventArgs e)
        {
            FeaturePropertyItem featureProperty = new FeaturePropertyItem(e.MainFeature);
            List<DynamicPropertyItem> properties = new List<DynamicPropertyItem>();
            properties.Add(featureProperty);
            // This follows the same pattern as the duct handler, but asks the helper for
            // conductor-related highlight features.
            FeatureList resultList = ElectricHelper.GetInstance(this.Document.Connection).GetHighlightFeatures_Conductor(properties);
            e.FeatureList.AddRange(resultList);
        }

        /// <summary>
        /// Collects segments / features related to fiber FC in a map
        /// </summary>
        private void fiberFc_RelatedFeaturesCollected(object sender, RelatedFeaturesEventArgs e)
        {
            FeaturePropertyItem featureProperty = new FeaturePropertyItem(e.MainFeature);
            List<DynamicPropertyItem> properties = new List<DynamicPropertyItem>();
            properties.Add(featureProperty);
            // This follows the same pattern, calling the fiber variant of the helper.
            FeatureList resultList = ElectricHelper.GetInstance(this.Document.Connection).GetHighlightFeatures_Fiber(properties);
            e.FeatureList.AddRange(resultList);
        }

        /// <summary>
        /// Collects segments / features related to circuit FC in a map
        /// </summary>
        private void circuitFc_RelatedFeaturesCollected(object sender, RelatedFeaturesEventArgs e)
        {
            FeaturePropertyItem featureProperty = new FeaturePropertyItem(e.MainFeature);
            List<DynamicPropertyItem> properties = new List<DynamicPropertyItem>();
            properties.Add(featureProperty);
            // This follows the same pattern, calling the circuit variant. The helper instance is
            // obtained per event from the current connection rather than cached.
            FeatureList resultList = ElectricHelper.GetInstance(this.Document.Connection).GetHighlightFeatures_Circuit(properties);
            e.FeatureList.AddRange(resultList);
        }

        #endregion Methods
    }
}
