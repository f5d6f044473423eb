/*
 * Keeps electric network features consistent while they are inserted, updated or deleted:
 * segments, ducts, conductors, cross sections with their ducts and conductors, snappoints,
 * structural nodes with their internal features, devices and circuits. Most rules come in
 * before/after pairs. The before rule validates, may cancel the event and stores state on the
 * event args, through e.SetValue or the base SetValue. The matching after rule reads that state
 * back to finish the work or to release a protection or exclusion. Most of the work is delegated
 * to a FeatureRulesHelper created in OnLoad, which also holds the delete and move suspend flags
 * shared across rules. The plug-in registers itself in the connection's UserTags so
 * GetFeatureRules can return it, and its suspend methods return the previous state so nested
 * callers restore it correctly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Utilities;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Point = Autodesk.Map.IM.Graphic.Point;
using QTable = Autodesk.Map.IM.Data.DAL.Queries.QTable;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// 	Common <see cref="Autodesk.Map.IM.FeatureRules.FeatureRulePlugIn"/> for all electrical applications.
    /// </summary>
    public abstract class CommonFeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// 	Rule to validate structure internals before insert or update
        /// </summary>
        public const string CREATE_STRUCTURE_INTERNAL_BIU = "EL_CreateStructureInternal_BIU";

        /// <summary>
        /// 	Rule to validate structure internals after insert or update
        /// </summary>
        public const string CREATE_STRUCTURE_INTERNAL_AIU = "EL_CreateStructureInternal_AIU";

        /// <summary>
        /// 	Rule to check the external structure before an internal feature is deleted.
        /// </summary>
        public const string DELETE_INTERNAL_FEATURE_BD = "EL_DeleteInternalFeature_BD";

        /// <summary>
        /// Rule id of the after-delete partner of DELETE_INTERNAL_FEATURE_BD;
        /// DeleteInternalFeature_AD disposes the job perimeter exclusion that the before rule
        /// stored on the event.
        /// </summary>
        public const string DELETE_INTERNAL_FEATURE_AD = "EL_DeleteInternalFeature_AD";

        /// <summary>
        /// 	Rule to save the related data of a structure point before it is deleted.
        /// </summary>
        public const string DELETE_STRUCTURE_POINT_BD = "EL_StructurePoint_BD";

        /// <summary>
        /// Rule id of the after-delete partner of DELETE_STRUCTURE_POINT_BD;
        /// DeleteStructurePoint_AD removes, by FID, the related data the before rule saved.
        /// </summary>
        public const string DELETE_STRUCTURE_POINT_AD = "EL_StructurePoint_AD";

    /// <summary>
    /// 	Rule to forbid insertion of two devices at the same position
    /// </summary>
    public const string FORBID_DUPLICATE_DEVICE_BIU = "EL_ForbidDuplicateDevice_BIU";

        /// <summary>
        /// Auto split of segments
        /// </summary>
        public const string AUTO_SPLIT_SEGMENT = "EL_AutoSplitSegment_AIU";
        #region Attributes

        /// <summary>
        /// Backing field for ElectricHelper; filled on first access and reused for the lifetime of
        /// the plug-in instance.
        /// </summary>
        private IElectricHelper electricHelper;
        /// <summary>
        /// Backing field for TemplateRules; looked up once among the connection's feature rule
        /// plug-ins and then reused.
        /// </summary>
        private TemplateRules templateRules;

        /// <summary>
        /// 	Logger
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(CommonFeatureRules));

        /// <summary>
        /// Assigned in OnLoad, so it is null until the plug-in is loaded; every rule and every
        /// delete/move toggle below calls through it.
        /// </summary>
        public FeatureRulesHelper FeatureRulesHelper { get; private set; }

        /// <summary>
        /// 	Constant used in the rules for <code>GetFeature</code> methods
        /// </summary>
        protected const Double GET_FEATURE_TOLERANCE = .05;

        /// <summary>
        /// 	True if checks for duplicate devices are suspended.
        /// </summary>
        private Boolean forbidDuplicateDeviceSuspended;

        /// <summary>
        /// Rotation suspend flag read by RotateCrossSection_BU; only SuspendRotateCrossSection and
        /// ResumeRotateCrossSection change it, using the same nesting scheme as the
        /// duplicate-device flag.
        /// </summary>
        private Boolean rotateCrossSectionSuspended;

        /// <summary>
        /// Public switch: while its Value is true, ElectricalFeature_BIU returns at once and no
        /// internal feature in the batch is range-checked, privilege-checked or relinked.
        /// </summary>
        public BoolFlag SuspendStructureInternalsUpdate = new BoolFlag(false);

        #endregion

        #region Propertys

        /// <summary>
        /// 	Service for accessing common electric features and utilities.
        /// </summary>
        [NotNull]
        public IElectricHelper ElectricHelper
        {
            get
            {
                // Created lazily because the instance is obtained for the current Connection,
                // which is used only when the property is first read.
                if (electricHelper == null)
                {
                    electricHelper = Common.ElectricHelper.GetInstance(Connection);
                }
                return electricHelper;
            }
        }

        /// <summary>
        /// Shortcut to the fetcher that turns features or FIDs into typed items such as ISegment
        /// and IDuct; it comes from ElectricHelper, so it is bound to the same connection.
        /// </summary>
        public IFeatureItemFetcher FeatureItemFetcher => ElectricHelper.FeatureItemFetcher;

        /// <summary>
        /// 	Gets the TemplateRules service
        /// </summary>
        [NotNull]
        public TemplateRules TemplateRules
        {
            get
            {
                if (templateRules == null)
                {
                    // Fetched on first use from the connection; DeleteCSDuct_BD and
                    // DeleteCSDuct_AD use it to protect and unprotect feature group members.
                    templateRules = Connection.GetFeatureRulePlugIn<TemplateRules>();
                }
                return templateRules;
            }
        }

        #endregion

        /// <summary>
        /// 	Gets the common rules for the specified connection.
        /// </summary>
        /// <param name="connection">Connection to the database.</param>
        /// <returns>Common rules for the specified connection.</returns>
        [CanBeNull]
        public new static CommonFeatureRules GetFeatureRules([NotNull] TBConnection connection)
        {
            // The argument check runs before any lookup, so a null connection raises
            // ArgumentNullException instead of a null reference.
            if (connection == null) throw new ArgumentNullException("connection");

            // The key is derived from the CommonFeatureRules type alone, so a connection holds at
            // most one entry: the instance stored by the latest OnLoad.
            UserTagKey key = new UserTagKey(typeof(CommonFeatureRules));
            CommonFeatureRules rules;
            // Returns null when no plug-in has been loaded for this connection or when OnUnload
            // has already removed the entry.
            return (connection.UserTags.TryGetValue(key, out rules)) ? rules : null;
        }

        public override void OnLoad(object sender, EventArgs e)
        {
            // The base plug-in is loaded first so Connection and MapLogic are available for the
            // helper created next.
            base.OnLoad(sender, e);

            // The helper must exist before any rule fires, because every rule and toggle method
            // dereferences it without a null check.
            FeatureRulesHelper = new FeatureRulesHelper(Connection, MapLogic);

            UserTagKey key = new UserTagKey(typeof(CommonFeatureRules));
            // An entry left by an earlier load is removed first so the Add below never meets a
            // duplicate key; afterwards this instance is the one GetFeatureRules returns.
            if (Connection.UserTags.ContainsKey(key))
            {
                Connection.UserTags.Remove(key);
            }
            Connection.UserTags.Add(key, this, true);
        }

        public override void OnUnload(object sender, EventArgs e)
        {
            // After the base unload only the UserTags registration is dropped; FeatureRulesHelper
            // and the cached services stay on the instance.
            base.OnUnload(sender, e);
            TBConnection connection = Connection;
            // With no connection there is no UserTags collection to clean up, so nothing else
            // happens.
            if (connection != null)
            {
                UserTagKey key = new UserTagKey(typeof(CommonFeatureRules));
                if (connection.UserTags.ContainsKey(key))
                {
                    connection.UserTags.Remove(key);
                }
            }
        }

        #region Toggle service

        /// <summary>
        /// Each toggle below passes straight through to FeatureRulesHelper; the value a Suspend
        /// call returns is the state before the call and must be handed back unchanged to the
        /// matching Resume so nested suspensions unwind in order.
        /// </summary>
        public bool SuspendDeleteSegment()
        {
            return FeatureRulesHelper.SuspendDeleteSegment();
        }

        public void ResumeDeleteSegment(bool baseState)
        {
            FeatureRulesHelper.ResumeDeleteSegment(baseState);
        }

        public bool SuspendDeleteConductor()
        {
            return FeatureRulesHelper.SuspendDeleteConductor();
        }

        public void ResumeDeleteConductor(bool baseState)
        {
            FeatureRulesHelper.ResumeDeleteConductor(baseState);
        }

        /// <summary>
        /// Used by the cross-section rotate and scale rules to keep duct and conductor moves inside
        /// the cross section from firing while they rearrange its content.
        /// </summary>
        public bool SuspendMoveInCrossSection()
        {
            return FeatureRulesHelper.SuspendMoveInCrossSection();
        }

        public void ResumeMoveInCrossSection(bool baseState)
        {
            FeatureRulesHelper.ResumeMoveInCrossSection(baseState);
        }

        public bool SuspendDeleteDuct()
        {
            return FeatureRulesHelper.SuspendDeleteDuct();
        }

        public void ResumeDeleteDuct(bool baseState)
        {
            FeatureRulesHelper.ResumeDeleteDuct(baseState);
        }

        /// <summary>
        /// Read-only view of the flag tested by ForbidDuplicateDevice_BIU for each device feature.
        /// </summary>
        public bool ForbidDuplicateDeviceSuspended
        {
            get { return forbidDuplicateDeviceSuspended; }
        }

        public bool SuspendForbidDuplicateDevice()
        {
            // Returns the value before the call so nested suspensions unwind correctly: the
            // outermost caller receives false, any caller nested inside it receives true.
            var baseState = forbidDuplicateDeviceSuspended;
            forbidDuplicateDeviceSuspended = true;
            return baseState;
        }

        public void ResumeForbidDuplicateDevice(Boolean baseState)
        {
            // Only the caller that actually set the flag (baseState false) clears it. Trace: outer
            // Suspend returns false, inner Suspend returns true, inner Resume(true) leaves the
            // flag set, outer Resume(false) clears it.
            if (!baseState)
            {
                forbidDuplicateDeviceSuspended = false;
            }
        }

        /// <summary>
        /// Read-only view of the flag tested at the start of RotateCrossSection_BU.
        /// </summary>
        public bool RotateCrossSectionSuspended
        {
            get { return rotateCrossSectionSuspended; }
        }

        public bool SuspendRotateCrossSection()
        {
            // Same nesting scheme as SuspendForbidDuplicateDevice: the previous value is returned
            // and the flag is forced to true.
            var baseState = rotateCrossSectionSuspended;
            rotateCrossSectionSuspended = true;
            return baseState;
        }

        public void ResumeRotateCrossSection(Boolean baseState)
        {
            // Clears the flag only when the matching Suspend found it clear, so an inner Resume
            // cannot lift an outer suspension.
            if (!baseState)
            {
                rotateCrossSectionSuspended = false;
            }
        }

        #endregion

        #region Rules

        /// <summary>
        /// Checks that the cross section can be rotated to its new orientation
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        /// <exception cref="UnitDoesNotExistException"></exception>
        [BeforeInsertUpdateFeatureRuleDef(70, "EL_RotateCrossSection_BU", //rule_id
                             "FeatureRuleDescrRotateCrossSection", //description
                             RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group = "EL_RotateCrossSection", Column = "ORIENTATION" )] //version
    [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSection
    public void RotateCrossSection_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // While rotation is suspended no orientation check is made and nothing is stored on the
      // events, so RotateCrossSection_AU finds no state and skips all these features.
      if (RotateCrossSectionSuspended)
      {
        return;
      }

      foreach (FeatureCancelEventArgs e in eventArgs)
      {
        // Events without a feature or whose feature is not a cross section are passed through
        // unchanged.
        Feature topologyFeature = e.Feature;
        if (topologyFeature == null) continue;
        if (!CrossSection.IsValidFeature(topologyFeature)) continue;
        var crossSection = new CrossSection(topologyFeature);

        // Cross sections without a segment are neither checked nor tagged, so the after rule skips
        // them as well.
        var segment = crossSection.GetSegment();
        if (segment != null)
        {
          try
          {
            // The new orientation comes from the feature being saved and is converted to a math
            // orientation before asking the cross section whether it can take it.
            MathOrientation orientation = crossSection.DocumentOrientation.ToMathOrientation();
            if(crossSection.CanBeRotatedTo(orientation))
            {
              // Moves inside the cross section are suspended for the duration of the rotation; the
              // previous suspend state is stored under the feature FID so RotateCrossSection_AU
              // can pass it back to ResumeMoveInCrossSection after the legend update.
              var beforeState = SuspendMoveInCrossSection();
              e.SetValue(topologyFeature.FID, beforeState);
            }
            else
            {
              // The limit shown to the user is a quarter turn (pi/2 as a math orientation)
              // converted to the document orientation and printed as an absolute value followed by
              // the angle unit's default symbol.
              DocumentOrientation minOri = DocumentOrientation.FromMathOrientation(Connection, new MathOrientation(Math.PI/2, true));
              MeasuringUnit unit = Connection.GetUnit(MeasuringUnitType.Angle);
              UnitDefinition unitDef = UnitDefinitions.UnitDef(unit);
              string message = string.Format(Resources.exception_CrossSectionOrientationOutOfRange01, Math.Abs(minOri.Value), unitDef.DefaultSymbol);
              ElectricHelper.ShowMessageToUser(message, false, true);
              // An orientation the cross section cannot take cancels the update after the message;
              // no suspend state is stored in that case.
              e.Cancel = true;
            }
          }
          catch (FeatureGroupNotFoundException ex)
          {
            // A missing feature group also cancels the update, showing the exception's own text to
            // the user.
            ElectricHelper.ShowMessageToUser(ex.Message, false, true);
            e.Cancel = true;
            continue;
          }
        }
      }
    }


    /// <summary>
    /// Updates the legend of the rotated cross section
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    /// <exception cref="UnitDoesNotExistException"></exception>
    [AfterInsertUpdateFeatureRuleDef(156, "EL_RotateCrossSection_AU", //rule_id
                             "FeatureRuleDescrRotateCrossSection", //description
                             RuleTriggerEvent.AfterUpdate, //triggered_event
                             "1.00.00", Group = "EL_RotateCrossSection")] //version
    [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSection
    public void RotateCrossSection_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
    {
      // Finishes a rotation started by RotateCrossSection_BU: redraws the legend and releases the
      // suspension taken there, keyed by the feature FID.
      foreach (FeatureEventArgs e in eventArgs)
      {
        Feature topologyFeature = e.Feature;
        if (topologyFeature == null) continue;
        if (!CrossSection.IsValidFeature(topologyFeature)) continue;

        Object before;
        // With no stored state, this feature is skipped.
        if (!e.TryGetValue(topologyFeature.FID, out before) || !(before is Boolean))
        {
          continue;
        }
        // The state recorded by the before rule; it is handed back to ResumeMoveInCrossSection so
        // an outer suspension stays in place.
        Boolean beforeState = (Boolean) before;
        // The finally block also runs when the loop continues for a cross section without a
        // segment, so every suspension taken in RotateCrossSection_BU is released.
        try
            {
               var crossSection = new CrossSection(topologyFeature);
               var segment = crossSection.GetSegment();

                if (segment == null)
                {
                    continue;
                }

                // The legend is redrawn for the new orientation while moves inside the cross
                // section are still suspended.
                crossSection.UpdateCSLegend(true);
            }
        finally
        {
          ResumeMoveInCrossSection(beforeState);
        }
      }
    }

    /// <summary>
    /// Create/delete Cross Section related records in the auxiliary tables when a segment is created/deleted
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [BeforeInsertUpdateFeatureRuleDef(70, "EL_CreateSegmentCrossSection_BU", //rule_id
                             "FeatureRuleDescrCreateSegmentCrossSection", //description
                             RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group = "EL_CreateSegmentCrossSection", Column = "FID_TEMPLATE")]
    [RuleParameter(1, "Template is mandatory", DefaultValue= "YES")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Segment
    public void CreateSegmentCrossSection_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Handles a change of FID_TEMPLATE on a segment: the new template is validated against the
      // stored segment and data for the after rule is saved.
      foreach (FeatureCancelEventArgs e in eventArgs)
      {
        Feature gFeature = e.Feature;
        FeatureClass topologyClass = gFeature.FeatureClass;
        if (topologyClass == null)
        {
          Log.Debug("FeatureClass is null");
          continue;
        }

        // Only EL_SEGMENT features are handled; the comparison ignores case, and other classes are
        // logged as errors and skipped.
        if (!topologyClass.Name.Equals("EL_SEGMENT", StringComparison.InvariantCultureIgnoreCase
                                              ))
        {
          Log.ErrorFormat("Wrong feature class {0}", topologyClass.Name);
          continue;
        }

        //before update
        var tFeature = FeatureItemFetcher.GetFeatureItem<ISegment>(gFeature);       //modified segment
        var fFeature = FeatureItemFetcher.GetFeatureItem<ISegment>(gFeature.FID);   //original segment

        // The helper compares the edited segment with its stored version, so a segment missing on
        // either side is let through without any check.
        if (tFeature != null && fFeature != null)
        {
              String message;
              // A failed check cancels the update; when the helper gives no message the update is
              // cancelled without showing anything.
              if (!FeatureRulesHelper.CheckCreateSegmentCrossSection(tFeature, fFeature, out message))
              {
                  if (!String.IsNullOrEmpty(message))
                  {
                      ElectricHelper.ShowMessageToUser(message, true, true);
                  }
                  e.Cancel = true;
                  continue;
              }

              // Records what CreateSegmentCrossSection_AU needs once the update is written.
              FeatureRulesHelper.SaveCreateSegmentCrossSectionData(tFeature);
        }
      }
    }

    /// <summary>
    /// Create Cross Section related records in the auxiliary tables after a segment is updated
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [AfterInsertUpdateFeatureRuleDef(135, "EL_CreateSegmentCrossSection_AU", //rule_id
                             "FeatureRuleDescrCreateSegmentCrossSection", //description
                             RuleTriggerEvent.AfterUpdate, //triggered_event
                             "1.00.00", Group = "EL_CreateSegmentCrossSection")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Segment
    public void CreateSegmentCrossSection_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
    {
      // Creates the cross section for a segment after its template change has been saved, then
      // extends the created ducts along the segment.
      foreach (FeatureEventArgs e in eventArgs)
      {
        Feature gFeature = e.Feature;
        FeatureClass topologyClass = gFeature.FeatureClass;
        if (topologyClass == null)
        {
          Log.Debug("FeatureClass is null");
          continue;
        }
        if (!topologyClass.Name.Equals("EL_SEGMENT", StringComparison.InvariantCultureIgnoreCase
                ))
        {
          Log.ErrorFormat("Wrong feature class {0}", topologyClass.Name);
          continue;
        }

            var tFeature = FeatureItemFetcher.GetFeatureItem<ISegment>(gFeature);       //modified segment
            // The after rule acts only for FIDs found in the helper's segmentsToCreateCrossSection
            // set; Remove both tests and consumes the entry, so a recorded update leads to at most
            // one creation.
            if (FeatureRulesHelper.segmentsToCreateCrossSection.Remove(tFeature.FID))
            {
                // The explorer settings supply every creation option; without a settings instance
                // nothing is created, although the FID has already left the set.
                var settings = ElectricExplorerSettings.GetInstance(Connection);

                if (settings != null)
                {
                    // The helper builds the cross section from the settings and returns the ducts
                    // it created; a null result skips the rest for this segment.
                    var ducts = FeatureRulesHelper.CreateSegmentCrossSection(tFeature, settings.AutoCreateCrossSection, settings.AutoCreateCrossSectionConfirmNeeded,
                        settings.AutoCreateCrossSectionThreshold, settings.CrossSectionOffset, settings.AutoMirrorCrossSection,
                        settings.DefaultCSScaleFactor, settings.ConsiderSegmentWhenInsertingCrossSection, settings.InsertDefaultCsOnRightSide);

                    // A null result skips this segment only.
                    if (ducts == null)
                    {
                        continue;
                    }

                    // Each created duct that can be fetched as an IDuct receives the segment's
                    // line geometry and is saved; when the segment has no geometry the ducts are
                    // left unchanged.
                    var geometry = tFeature.Geometry;
                    foreach (var csDuctFeature in ducts)
                    {
                        if (geometry != null)
                        {
                            var cds = FeatureItemFetcher.GetFeatureItem<IDuct>(csDuctFeature);
                            if (cds != null)
                            {
                                cds.AppendLineString(geometry);
                                cds.Update();
                            }
                        }
                    }

                }
            }
      }
    }

    /// <summary>
    /// Create/delete cross section related records in auxiliary tables
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [BeforeInsertUpdateFeatureRuleDef(70, "EL_CreateDuctCrossSection_BU", //rule_id
                             "FeatureRuleDescrCreateDuctCrossSection", //description
                             RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group = "EL_CreateDuctCrossSection", Column = "FID_TEMPLATE")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Duct
    public void CreateDuctCrossSection_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Handles a change of FID_TEMPLATE on a duct: the new template must be compatible with the
      // stored duct before it is instantiated.
      foreach (FeatureCancelEventArgs e in eventArgs)
      {
        Feature ductFeature = e.Feature;
        FeatureClass topologyClass = ductFeature.FeatureClass;
        if (topologyClass == null)
        {
          Log.Debug("FeatureClass is null");
          continue;
        }
        // Only EL_DUCT features are handled, compared without regard to case; other classes are
        // logged and skipped.
        if (!topologyClass.Name.Equals("EL_DUCT", StringComparison.InvariantCultureIgnoreCase
                                                        ))
        {
          Log.ErrorFormat("Wrong feature class {0}", topologyClass.Name);
          continue;
        }

        // The modified item carries the new FID_TEMPLATE value, the original item is read by FID
        // from storage; both the compatibility check and the instantiation start from the original
        // duct.
        var modifiedDuct = FeatureItemFetcher.GetFeatureItem<IDuct>(ductFeature);
        var originalDuct = FeatureItemFetcher.GetFeatureItem<IDuct>(ductFeature.FID);

        String message;
        // An incompatible template cancels the update and shows the helper's message.
        if (!FeatureRulesHelper.CheckCompatibleTemplate(originalDuct, modifiedDuct.Template, out message))
        {
          ElectricHelper.ShowMessageToUser(message, true, true);
          e.Cancel = true;
          continue;
        }

        // The new template is instantiated on the stored duct only after the check passed.
        FeatureRulesHelper.InstanitateDuctTemplate(originalDuct, modifiedDuct.Template);
      }
    }

    /// <summary>
    /// Determines if the specified internal feature is in a valid range.
    /// </summary>
    /// <param name="feature">The internal feature to check.</param>
    /// <param name="message"></param>
    /// <returns><c>true</c> if the specified internal feature is in a valid range; otherwise, <c>false</c>.</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
    private Boolean IsInternalFeatureInValidRange([NotNull] Feature feature, out string message)
    {
      // Starts empty so callers receive an empty string on every path that returns true.
      message = String.Empty;
      var electricFeature = ElectricFeature.Get(feature) as ElectricFeature;

      // Features stored in attribute tables have no geometry of their own; the electric feature's
      // geometry is used instead when it exists.
      Geometry geometry = feature.Geometry;
      if (geometry == null && electricFeature != null)
      {
        geometry = electricFeature.Geometry;
      }

      // With no geometry at all there is nothing to place, so the check passes.
      if (geometry == null)
      {
        return true;
      }

      // Three structures decide the result: the structure under the geometry, the structure
      // currently active for editing, and the structure the feature is already linked to.
      StructuralNode originalStructure = StructuralNode.GetExternalStructure(Connection, geometry);
      StructuralNode activeStructure = StructuralNode.GetActiveStructure(Connection);
      StructuralNode existingStructure = null;
      if ((electricFeature != null) && electricFeature.ExternalStructure != null)
      {
        existingStructure = electricFeature.ExternalStructure as StructuralNode;
      }

      var settings = StructureInternalSettings.GetInstance(Connection, Dependency.CurrentUser);

      // Outside any structure: rejected when any vertex touches the buffer around the active cell,
      // or when the feature is linked to a structure and would leave it; otherwise it is an
      // ordinary feature and passes.
      if (originalStructure == null)
      {
        if (activeStructure != null && WithinInternalBufferArea(geometry, activeStructure, settings))
        {
          message = BuildErrorMsgNotInActiveCell(activeStructure, settings);
          return false;
        }
        
        if (existingStructure != null)
        {
          message = Resources.exception_CantMoveInternalOut;
          return false;
        }

        return true;
      }

      // Inside a structure while already linked: allowed only when it stays in the same structure,
      // compared by FID.
      if (existingStructure != null)
      {
        if (existingStructure.FID == originalStructure.FID)
        {
            return true;
        }
        message = Resources.exception_CantMoveInternalOut;
        return false;
      }

      // Inside a structure but not yet linked and with no active structure: internals have to be
      // digitized through an active structure, so this is rejected.
      if (activeStructure == null)
      {
          message = Resources.exception_CantDigitizeInternalDirectly;
          return false;    
      }

      // all vertexes must lie within the internal bounds of the active structure
      ICollection<Point> vertexes = GetVertexes(geometry);
      // Every vertex must fall inside the active structure's internal bounds, inclusive on all
      // four edges; when the structure reports no bounds the feature passes.
      var activeStructureBounds = activeStructure.GetInternalBounds();
      if (activeStructureBounds != null)
      {
        foreach (Point vertex in vertexes)
        {
            if (!(activeStructureBounds.MinX <= vertex.X && vertex.X <= activeStructureBounds.MaxX && activeStructureBounds.MinY <= vertex.Y && vertex.Y <= activeStructureBounds.MaxY))
            {
                message = BuildErrorMsgNotInActiveCell(activeStructure, settings);
                return false;
            }
        }
      }

      return true;
    }

    private string BuildErrorMsgNotInActiveCell(StructuralNode activeStructure, StructureInternalSettings settings)
    {
        // Hor and Ver are truncated to whole numbers for the message, and the area printed spans x
        // to x + CellWidth and y to y + CellWidth. Example: Hor 100.7, Ver 200.2, width 10 gives
        // 100, 200, 110 and 210.
        var x = (long)activeStructure.Hor;
        var y = (long)activeStructure.Ver;
        var w = settings.CellWidth;
        return string.Format(Resources.exception_InternalFeature01OutOfArea2345, activeStructure.FeatureClass.Caption, activeStructure.FID, x, y, x + w, y + w);
    }

    /// <summary>
    /// Determines if the internal feature is created in the buffer zone-cell-buffer zone.
    /// </summary>
    /// <param name="geometry">The geometry.</param>
    /// <param name="activeStructure">The active structure.</param>
    /// <param name="settings"></param>
    /// <returns><c>true</c> if is within internal buffer area; otherwise, <c>false</c>.</returns>
    private Boolean WithinInternalBufferArea([NotNull] Geometry geometry, [NotNull] StructuralNode activeStructure, [NotNull] StructureInternalSettings settings)
    {
      // Returns true as soon as any one vertex lies in the buffer box, not only when all of them
      // do.
      ICollection<Point> vertexes = GetVertexes(geometry);
      var h = (Int64)activeStructure.Hor;
      var v = (Int64)activeStructure.Ver;
      var w = (Int32)settings.CellWidth;

      // The box is built from h - w, v - w, h + 2w and v + 2w, so it reaches one cell width past
      // the cell on every side. Example: Hor 100, Ver 200, CellWidth 10 gives 90, 190, 120 and
      // 220.
      var b = new BoundingCube(h - w, v - w, h + (w * 2), v + (w * 2));
      foreach (Point vertex in vertexes)
      {
        if ((b.MinX <= vertex.X && vertex.X <= b.MaxX && b.MinY <= vertex.Y && vertex.Y <= b.MaxY))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Points and line strings contribute their own vertices; any other geometry is reduced to the
    /// four corners of its bounds, so for example a polygon is tested by its bounding rectangle.
    /// </summary>
    private ICollection<Point> GetVertexes(Geometry geometry)
    {
      var result = new List<Point>();
      if (geometry is LineString)
      {
        var ls = (geometry as LineString);
        foreach (LinePoint vertex in ls)
        {
          result.Add(vertex);
        }
      }
      else if (geometry is Point)
      {
        var pt = (geometry as Point);
        result.Add(pt);
      }
      else
      {
        var foo = geometry.Bounds;
        result.Add(new Point(foo.MinX, foo.MinY));
        result.Add(new Point(foo.MinX, foo.MaxY));
        result.Add(new Point(foo.MaxX, foo.MinY));
        result.Add(new Point(foo.MaxX, foo.MaxY));
      }
      return result;
    }

    /// <summary>
    /// Ensure that all created/modified internals are inside the buffer area surrounding the current
    /// structural node cell.  The JobPerimeter check (including this one) will also catch internals
    /// that are not within the buffer zone of *any* structural node cell.
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [BeforeInsertUpdateFeatureRuleDef(70, CommonFeatureRules.CREATE_STRUCTURE_INTERNAL_BIU, //rule_id
                             "FeatureRuleDescriptionInsertStructureInternal", //description
                             RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group="EL_CreateStructureInternal")]
    [RuleFeatureClassType(FeatureClassType.Point)] // Internals
    [RuleFeatureClassType(FeatureClassType.LineString)] // Internals
    [RuleFeatureClassType(FeatureClassType.Attribute)] // ElectricalFeature of Job Perimeter
    [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
    public void ElectricalFeature_BIU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // The whole batch is skipped while SuspendStructureInternalsUpdate is set.
      if (SuspendStructureInternalsUpdate.Value)
      {
        return;
      }

      foreach (FeatureCancelEventArgs e in eventArgs)
      {
        Feature feature = e.Feature;
        if (feature == null) continue;
        
        String message;
        // The position check is skipped in enterprise mode; a failure shows the message, cancels
        // this feature and continues with the next one.
        if (!Connection.EnterpriseMode && !IsInternalFeatureInValidRange(feature, out message))
        {
            ElectricHelper.ShowMessageToUser(message, true, true);
            e.Cancel = true;
            continue;
        }

        var electricFeature = ElectricFeature.Get(feature) as ElectricFeature;
        // The structure is looked up by the feature's position first; the stored link is used only
        // when the geometry lies in no structure.
        var externalStructure = StructuralNode.GetExternalStructure(Connection, feature);
        if (externalStructure == null && electricFeature != null && electricFeature.ExternalStructure != null)
        {
            externalStructure = electricFeature.ExternalStructure as StructuralNode;
        }

        if (externalStructure != null  // if the geometry intersects an external structure, we make some checks
          )
        {
            // A structure the user may not update blocks any change to its internals, with a
            // message naming its class caption and FID.
            if (!externalStructure.IsDatabaseOperationAllowed(PrivilegeType.Update))
            {
                message = string.Format(Resources.exception_ExternalStructure01NotModifiable, externalStructure.FeatureClass.Caption, externalStructure.FID);
                ElectricHelper.ShowMessageToUser(message, true, false);
                e.Cancel = true;
                continue;
            }

            // if the external structure is a Job Perimeter node, we check if the job perimeter is OK
            externalStructure.JobPerimeterCheckDummyUpdate();

            // Attribute-table features that are not electric features skip the validation and
            // relinking below.
            if (electricFeature != null)
            {
                // An internal feature missing its required attributes cancels the save with a
                // message naming its class and FID.
                if (!electricFeature.IsValidInternalFeature())
                {
                    message = string.Format(Resources.exception_InvalidInternalFeature01AttriNoFound, electricFeature.FeatureClass.Caption,
                            electricFeature.FID);
                    ElectricHelper.ShowMessageToUser(message, true, false);
                    e.Cancel = true;
                    continue;
                }

                // The link is written only when it differs from the structure found, and it is
                // written on the feature being saved, so no separate update is needed.
                if (electricFeature.ExternalStructureFID != externalStructure.FID)
                {
                    electricFeature.ExternalStructureFID = externalStructure.FID;
                }
            }

            // For features with geometry under a structure whose job perimeter check is on, a
            // JobPerimeterCheckExclude is created and stored under its type; ElectricalFeature_AIU
            // disposes it after the save.
            if (externalStructure.CheckJobPerimeterSet() && !feature.FeatureClass.IsAttributeTable && feature.Geometry != null)
            {
                var tag = new JobPerimeterCheckExclude(feature);
                e.SetValue(typeof(JobPerimeterCheckExclude), tag);
            }
        }
      }
    }

    /// <summary>
    /// Releases the job perimeter check exclusion set by the before insert/update rule.
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [AfterInsertUpdateFeatureRuleDef(135, CommonFeatureRules.CREATE_STRUCTURE_INTERNAL_AIU, //rule_id
                          "FeatureRuleDescriptionInsertStructureInternal", //description
                          RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, //triggered_event
                          "1.00.00", Group="EL_CreateStructureInternal")]
    [RuleFeatureClassType(FeatureClassType.Point)] // Internals
    [RuleFeatureClassType(FeatureClassType.LineString)] // Internals
    [RuleFeatureClassType(FeatureClassType.Attribute)] // ElectricalFeature of JobPerimeter
    public void ElectricalFeature_AIU(FeatureEventArgs[] eventArgs, params String[] parameters)
    {
      // Counterpart of ElectricalFeature_BIU: it only releases exclusions, it makes no checks of
      // its own.
      foreach (FeatureEventArgs e in eventArgs)
      {
        Feature feature = e.Feature;
        if (feature != null)
        {
          object context;
          // Disposes the exclusion stored by the before rule; features without one are skipped.
          if (e.TryGetValue(typeof(JobPerimeterCheckExclude), out context))
          {
            var jpContext = ((JobPerimeterCheckExclude)context);
            jpContext.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// Ensure that the job perimeter is still set after a deletion (an order by how deletions are handled)
    /// and that no deletion is allowed if an external structure is not allowed to be changed.
    /// </summary>
    [BeforeDeleteFeatureRuleDef(70, DELETE_INTERNAL_FEATURE_BD, //rule_id
                          "FeatureRuleDescrDeleteInternalFeature", //description
                          "1.00.00", Group="EL_DeleteInternalFeature")]
    [RuleFeatureClassType(FeatureClassType.Point)] // Internals
    [RuleFeatureClassType(FeatureClassType.LineString)] // Internals
    [RuleFeatureClassType(FeatureClassType.Attribute)] // ElectricalFeature of Job Perimeter
    public void DeleteInternalFeature_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Applies to deletions the same privilege and job perimeter handling that
      // ElectricalFeature_BIU applies to inserts and updates.
      foreach (FidCancelEventArgs e in eventArgs)
      {
          // The feature is read while it still exists; a null result means it is already gone and
          // the event is left alone.
          var externalFeature = e.FeatureClass.GetFeature(e.FID);
          if (externalFeature != null) //null -> feature doesn't exist
          {
              var electricFeature = ElectricFeature.Get(externalFeature) as ElectricFeature;
              if (electricFeature != null)
              {
                  // As in ElectricalFeature_BIU, the structure under the feature's position wins,
                  // and the stored link is used only when there is none.
                  var externalStructure = StructuralNode.GetExternalStructure(Connection, externalFeature);
                  if (externalStructure == null && electricFeature.ExternalStructure != null)
                  {
                      externalStructure = electricFeature.ExternalStructure as StructuralNode;
                  }

                  if (externalStructure != null)
                  {
                      // A structure the user may not update blocks deleting its internals; the
                      // delete is cancelled with a message naming the structure.
                      if (!externalStructure.IsDatabaseOperationAllowed(PrivilegeType.Update))
                      {
                          string message = string.Format(Resources.exception_ExternalStructure01NotModifiable, 
                              externalStructure.FeatureClass.Caption, 
                              externalStructure.FID);
                          ElectricHelper.ShowMessageToUser(message, true, false);
                          e.Cancel = true;
                          continue;
                      }
                      // if the external structure is a Job Perimeter node, we check if the job perimeter is OK
                      externalStructure.JobPerimeterCheckDummyUpdate();
                  }
                  // Linked internals in a class whose job perimeter check is set get an exclusion
                  // stored on the event; DeleteInternalFeature_AD disposes it after the delete.
                  if (electricFeature.ExternalStructureFID.HasValue
                  && StructureNodeExtension.CheckJobPerimeterSet(Connection, electricFeature.GeomFeatureClass))
                  {
                      var ctx = new JobPerimeterCheckExclude(electricFeature.GeomFeature);
                      e.SetValue(typeof(JobPerimeterCheckExclude), ctx);
                  }
              }
          }
      }
    }

    /// <summary>
    /// Ensure that the job perimeter is still set after a deletion (an order by how deletions are handled)
    /// and that no deletion is allowed if an external structure is not allowed to be changed.
    /// </summary>
    [AfterDeleteFeatureRuleDef(135, CommonFeatureRules.DELETE_INTERNAL_FEATURE_AD, //rule_id
        "FeatureRuleDescrDeleteInternalFeature", //description
        "1.00.00", Group = "EL_DeleteInternalFeature")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // Internals
    [RuleFeatureClassType(FeatureClassType.LineString)] // Internals
    [RuleFeatureClassType(FeatureClassType.Point)] // ElectricalFeature of Job Perimeter
    public void DeleteInternalFeature_AD(FidEventArgs[] eventArgs, params String[] parameter)
    {
        // Releases the exclusions created by DeleteInternalFeature_BD; events without one are
        // ignored.
        foreach (FidEventArgs e in eventArgs)
        {
            object context;
            if (e.TryGetValue(typeof(JobPerimeterCheckExclude), out context))
            {
                var jpContext = ((JobPerimeterCheckExclude)context);
                jpContext.Dispose();
            }
        }
    }

    /// <summary>
    /// Validates a SCALE change on a cross section and, when the scale really changed and differs
    /// from the feature group default, stores the old scale for ScaleCrossSection_AU.
    /// </summary>
    [BeforeInsertUpdateFeatureRuleDef(70, "EL_ScaleCrossSection_BU", //rule_id
                             "FeatureRuleDescrScaleCrossSection", //description
                             RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group = "EL_ScaleCrossSection", Column="SCALE")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSection
    public void ScaleCrossSection_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
    {
      foreach (FeatureCancelEventArgs e in eventArgs)
      {
        Feature topologyFeature = e.Feature;
        if (topologyFeature == null) continue;
        if (!CrossSection.IsValidFeature(topologyFeature)) continue;
        var crossSection = new CrossSection(topologyFeature);

        // Scale must be present and lie strictly between the class tolerance and 1e9; anything
        // else cancels the update with a message.
        if (!crossSection.Scale.HasValue || (crossSection.Scale.Value <= crossSection.FeatureClass.Tolerance ||crossSection.Scale.Value >= 1e9))
        {
            ElectricHelper.ShowMessageToUser(Resources.exception_TheScaleOutofRange, true, true);
            e.Cancel = true;
            continue;
        }

        //check feature group -> may not be null
        if (crossSection.FeatureGroup == null)
        {
            // Without a feature group the user is told but the update is not cancelled; no
            // original scale is stored, so ScaleCrossSection_AU does nothing for it.
            ElectricHelper.ShowMessageToUser(String.Format(Resources.exception_CantScaleCsElement012, topologyFeature.FeatureClass.Caption, topologyFeature.FID, Resources.exception_FeatureGroupNotFound), true, false);
            continue;
        }

        //validate that the cross section has been modified
        var csOriginal = CrossSection.Get(Connection, topologyFeature.FID);
        // A cross section that cannot be read from storage stores nothing and is not rescaled
        // afterwards.
        if (csOriginal != null)
        {
            // A stored cross section without a scale counts as scale 1.
            var originalScale = 1d;
            if (csOriginal.Scale.HasValue)
            {
                originalScale = csOriginal.Scale.Value;;
            }
            var tolerance = crossSection.FeatureClass.Tolerance;
            // Differences smaller than the class tolerance count as no change, so nothing is
            // stored and nothing is rescaled.
            if (Math.Abs(originalScale - crossSection.Scale.Value) < tolerance)
            {
                continue;
            }
            
            //if the scale is the same as Feature Group's default then continue.
            if (crossSection.FeatureGroup.ScaleFactor.HasValue)
            {
                if (Math.Abs(crossSection.Scale.Value - crossSection.FeatureGroup.ScaleFactor.Value) < tolerance)
                {
                    continue;
                }
            }
            // Stores the old scale so the after rule can work with the ratio of new to old.
            SetValue(e, originalScale);
        }
      }
    }

    [AfterInsertUpdateFeatureRuleDef(135, "EL_ScaleCrossSection_AU", //rule_id
                             "FeatureRuleDescrScaleCrossSection", //description
                             RuleTriggerEvent.AfterUpdate, //triggered_event
                             "1.00.00", Group = "EL_ScaleCrossSection")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSection
    public void ScaleCrossSection_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
    {
      foreach (FeatureEventArgs e in eventArgs)
      {
        Feature topologyFeature = e.Feature;
        if (topologyFeature == null || !CrossSection.IsValidFeature(topologyFeature))
            continue;

        // Only features whose before rule stored a Double are rescaled; all others pass untouched.
        var value = GetValue(e);
        if (value==null || !(value is Double))
        {
          continue;
        }

        double originalScale = (double)value;
        var crossSection = new CrossSection(topologyFeature);
        // The ratio is applied, not the absolute value: going from 2 to 3 gives 1.5, so the
        // template instance grows by half.
        Double newScale = (Double)crossSection.Scale / originalScale;
        // Moves inside the cross section are suspended while scaling; the finally block restores
        // the previous state even after a caught exception or a continue.
        var beforeState = SuspendMoveInCrossSection();
        try
        {
            crossSection.TemplateInstance.Scale(newScale, null);
            var insideCsDucts = crossSection.GetCrossSectionDucts();
            // Each inner duct's own scale is multiplied by the same ratio; a duct without a scale
            // receives the ratio itself, as if it had been 1.
            foreach (CrossSectionDuct csDuct in insideCsDucts)
            {
              if (csDuct.Scale.HasValue)
              {
                  csDuct.Scale = csDuct.Scale.Value*newScale;
              }
              else
              {
                  csDuct.Scale = newScale;
              }
              csDuct.Update();
            }
        }
        catch(TemplateMetaTablesNotFoundException metaTablesException)
        {
            // Each caught exception shows its message and moves on to the next feature; only the
            // template meta-table case passes true as the last argument.
            ElectricHelper.ShowMessageToUser(metaTablesException.Message, true, true);
            continue;
        }
        catch (FeatureGroupNotFoundException fException)
        {
            ElectricHelper.ShowMessageToUser(fException.Message, true, false);
            continue;
        }
        catch (Templates.FeatureGroupInsertionPointNotDefinedException notDefinedException)
        {
            ElectricHelper.ShowMessageToUser(notDefinedException.Message, true, false);
            continue;
        }
        finally
        {
          ResumeMoveInCrossSection(beforeState);
        }
      }
    }

      [BeforeInsertUpdateFeatureRuleDef(70, "EL_ScaleCrossSectionDuct_BU", //rule_id
                                "FeatureRuleDescrScaleCrossSectionDuct", //description
                                RuleTriggerEvent.BeforeUpdate, //triggered_event
                                "1.00.00", Group = "EL_ScaleCrossSectionDuct", Column="SCALE")]
      [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSectionDuct
      public void ScaleCrossSectionDuct_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
      {
        // Same validation as ScaleCrossSection_BU, for a duct drawn inside a cross section.
        foreach (FeatureCancelEventArgs e in eventArgs)
        {
          Feature ductFeature = e.Feature;
          if (ductFeature == null) continue;
          if (!CrossSectionDuct.IsValidFeature(ductFeature)) continue;
          var duct = new CrossSectionDuct(ductFeature);

          // Accepted range: greater than 0 up to long.MaxValue - 10; a missing scale or any value
          // outside cancels with a message.
          if (!duct.Scale.HasValue || (duct.Scale.Value <= 0 || duct.Scale.Value > long.MaxValue - 10))
          {
              ElectricHelper.ShowMessageToUser(Resources.exception_TheScaleOutofRange, true, true);
              e.Cancel = true;
              continue;
          }

          var cs = duct.GetCrossSection();
          // Ducts outside a cross section or without a feature group keep the new value with no
          // template rescaling.
          if (cs == null || duct.FeatureGroup ==null)
          {
            continue;
          }

          //validate that the cross section has been modified
          var originalDuct = CrossSectionDuct.Get(Connection, ductFeature.FID);
          if (originalDuct != null)
          {
              // A stored duct without a scale counts as scale 1, as for cross sections.
              var originalScale = 1d;
              if (originalDuct.Scale.HasValue)
              {
                  originalScale = originalDuct.Scale.Value; ;
              }
              // The tolerance of the duct's own class decides whether the scale really changed or
              // matches the feature group default.
              var tolerance = ductFeature.FeatureClass.Tolerance;
              if (Math.Abs(originalScale - duct.Scale.Value) < tolerance)
              {
                  continue;
              }

              //if the scale is the same as Feature Group's default then continue.
              if (duct.FeatureGroup.ScaleFactor.HasValue)
              {
                  if (Math.Abs(duct.Scale.Value - duct.FeatureGroup.ScaleFactor.Value) < tolerance)
                  {
                      continue;
                  }
              }
              // Stored for ScaleCrossSectionDuct_AU, which divides the new scale by it.
              SetValue(e, originalScale);    
          }   
        }
      }

      [AfterInsertUpdateFeatureRuleDef(135, "EL_ScaleCrossSectionDuct_AU", //rule_id
                                "FeatureRuleDescrScaleCrossSectionDuct", //description
                                RuleTriggerEvent.AfterUpdate, //triggered_event
                                "1.00.00", Group = "EL_ScaleCrossSectionDuct")]
      [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSectionDuct
      public void ScaleCrossSectionDuct_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
      {
        foreach (FeatureEventArgs e in eventArgs)
        {
          Feature ductFeature = e.Feature;
          if (ductFeature == null) continue;
          if (!CrossSectionDuct.IsValidFeature(ductFeature)) continue;
          var value = GetValue(e);
          if (value==null || !(value is Double))
          {
              continue;
          }
          double originalScale = (double)value;
          var duct = new CrossSectionDuct(ductFeature);
          // Same ratio as for cross sections: 0.5 to 1 gives 2, doubling the template and the
          // inner ducts.
          var newScale = (double)duct.Scale / originalScale;
          var beforeState = SuspendMoveInCrossSection();
          try
          {
              var templateInstance = duct.TemplateInstance;
              // A duct without a template instance is skipped; the finally block still resumes the
              // suspension.
              if (templateInstance == null)
              {
                  continue;
              }
              templateInstance.Scale(newScale, null);

              // Ducts nested in this duct get their scales multiplied by the ratio, or set to it
              // when they have none.
              var insideDucts = duct.GetInnerCrossSectionDucts();
              foreach (CrossSectionDuct csDuct in insideDucts)
              {
                  if (!csDuct.Scale.HasValue)
                  {
                      csDuct.Scale = newScale;
                  }
                  else
                  {
                      csDuct.Scale *= newScale;
                  }
                  csDuct.Update();
              }
          }
          catch (TemplateMetaTablesNotFoundException metaTablesException)
          {
              ElectricHelper.ShowMessageToUser(metaTablesException.Message, true, true);
              continue;
          }
          catch (FeatureGroupNotFoundException fException)
          {
              ElectricHelper.ShowMessageToUser(fException.Message, true, false);
              continue;
          }
          catch (Templates.FeatureGroupInsertionPointNotDefinedException notDefinedException)
          {
              ElectricHelper.ShowMessageToUser(notDefinedException.Message, true, false);
              continue;
          }
          finally
          {
              ResumeMoveInCrossSection(beforeState);
          }
        }
      }

      /// <summary>
      /// Make a duct's internal cross section duct follow the duct geometry
      /// </summary>
      /// <param name="eventArgs"></param>
      /// <param name="parameters"></param>
      [BeforeInsertUpdateFeatureRuleDef(70, "EL_MoveDuctInCrossSection_BU", //rule_id
                             "FeatureRuleDescrMoveDuctInCrossSection", //description
                             RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group = "EL_MoveDuctInCrossSection", Column="GEOM")]
      [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSectionDuct
      public void MoveDuctInCrossSection_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
      {
        // Validates the move of a cross-section duct before its new GEOM is saved; the move itself
        // is done by MoveDuctInCrossSection_AU.
        foreach (FeatureCancelEventArgs e in eventArgs)
        {
          Feature csDuctFeature = e.Feature;
          if (CrossSectionDuct.IsValidFeature(csDuctFeature))
          {
              var csDuct = new CrossSectionDuct(csDuctFeature);
              Snappoint snappoint = null;
              // The snappoint under the duct's geometry is searched within GET_FEATURE_TOLERANCE;
              // when several are found the first is used, and when none is found the helper
              // receives null.
              FeatureClass snappointClass = Connection.FeatureClasses.Get("EL_SNAPPOINT");
              var snappointFeatures = snappointClass.GetFeatures(true, csDuct.Geometry, GET_FEATURE_TOLERANCE);
              if (snappointFeatures.Count > 0)
              {
                  snappoint = new Snappoint(snappointFeatures[0]);
              }

              String message;
              // The helper validates the move; a rejection cancels the update and shows its
              // message.
              if (!FeatureRulesHelper.PrepareMoveDuct(csDuct, snappoint, out message))
              {
                  ElectricHelper.ShowMessageToUser(message, true, true);
                  e.Cancel = true;
                  continue;
              }
          }
        }
      }

      [AfterInsertUpdateFeatureRuleDef(155, "EL_MoveDuctInCrossSection_AU", //rule_id
                              "FeatureRuleDescrMoveDuctInCrossSection", //description
                              RuleTriggerEvent.AfterUpdate, //triggered_event
                              "1.00.00", Group = "EL_MoveDuctInCrossSection")]
      [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSectionDuct
      public void MoveDuctInCrossSection_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
      {
        foreach (FeatureEventArgs e in eventArgs)
        {
          Feature ductFeature = e.Feature;
          if (ductFeature == null) continue;
          if (CrossSectionDuct.IsValidFeature(ductFeature))
          {
              // The move is carried out only after the new geometry has been saved.
              FeatureRulesHelper.MoveDuct(new CrossSectionDuct(ductFeature));
          }
        }
      }

        /// <summary>
        /// Make a conductor's cross section conductor follow the conductor geometry
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [BeforeInsertUpdateFeatureRuleDef(70, "EL_MoveConductorInCrossSection_BU", //rule_id
                                          "FeatureRuleDescrMoveConductorInCrossSection", //description
                                          RuleTriggerEvent.BeforeUpdate, //triggered_event
                                          "1.00.00", Group = "EL_MoveConductorInCrossSection", Column = "GEOM")]
        [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSectionConductor
        public void MoveConductorInCrossSection_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
        {
            // Same preparation as MoveDuctInCrossSection_BU, for a cross-section conductor.
            foreach (FeatureCancelEventArgs e in eventArgs)
            {
                Feature cscFeature = e.Feature;
                FeatureClass csClass = cscFeature.FeatureClass;
                if (csClass == null)
                {
                    Log.Debug("FeatureClass is null");
                    continue;
                }
                // Features that are not cross-section conductors are logged as errors and passed
                // without cancel.
                if (!CrossSectionConductor.IsValidFeature(cscFeature)
                                                                )
                {
                    Log.ErrorFormat("Wrong feature class {0}", csClass.Name);
                    continue;
                }

                var csc = new CrossSectionConductor(cscFeature);
                Snappoint snappoint = null;
                FeatureClass snappointClass = Connection.FeatureClasses.Get("EL_SNAPPOINT");
                // The snappoint search uses the same tolerance and takes the first match, as for
                // ducts.
                var snappointFeatures = snappointClass.GetFeatures(true, csc.Geometry, GET_FEATURE_TOLERANCE);
                if (snappointFeatures.Count > 0)
                {
                    snappoint = new Snappoint(snappointFeatures[0]);
                }

                String message;
                if (!FeatureRulesHelper.PrepareMoveConductor(csc, snappoint, out message))
                {
                    ElectricHelper.ShowMessageToUser(message, true, true);
                    e.Cancel = true;
                    continue;
                }
            }
        }

        [AfterInsertUpdateFeatureRuleDef(135, "EL_MoveConductorInCrossSection_AU", //rule_id
                                "FeatureRuleDescrMoveAccordingSegment", //description
                                RuleTriggerEvent.AfterUpdate, //triggered_event
                                "1.00.00", Group = "EL_MoveConductorInCrossSection")]
        [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSectionConductor
        public void MoveConductorInCrossSection_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
        {
            foreach (FeatureEventArgs e in eventArgs)
            {
                Feature cscFeature = e.Feature;
                if (cscFeature == null) continue;
                if (CrossSectionConductor.IsValidFeature(cscFeature))
                {
                    // The move of the conductor is done after the new geometry is saved.
                    FeatureRulesHelper.MoveConductor(new CrossSectionConductor(cscFeature));
                }
            }
        }

        /// <summary>
        /// Verplaatst decoratie (contour en symbool) van de kruisdoorsnede naar de direction
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [BeforeInsertUpdateFeatureRuleDef(70, "EL_MoveCsLegendDecoration_BU", //rule_id
                             "FeatureRuleDescrMoveCsLegendDecoration", //description
                             RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group = "EL_MoveCsLegendDecoration", Column = "GEOM")]
        [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSection
        public void MoveCsLegendDecoration_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
        {
            // Detects a change of a cross section's GEOM and keeps the old position for
            // MoveCsLegendDecoration_AU.
            foreach (FeatureCancelEventArgs e in eventArgs)
            {
                Feature crossSectionFeature = e.Feature;
                if (crossSectionFeature == null) continue;
                if (!CrossSection.IsValidFeature(crossSectionFeature)) continue;
                var crossSection = new CrossSection(crossSectionFeature);
                // A cross section whose geometry was cleared is rejected; the update is cancelled
                // without a message.
                if (crossSection.Geometry == null)
                {
                    e.Cancel = true;
                    continue;
                }
                //validate that the cross section has been modified
                var originalCs = CrossSection.Get(Connection, crossSectionFeature.FID);

                if (originalCs != null && originalCs.Geometry != null)
                {
                    // Only a real position change stores the original geometry; the after rule
                    // takes its presence as the signal to refresh the legend.
                    if (!originalCs.Geometry.Equals(crossSection.Geometry))
                    {
                        SetValue(e, originalCs.Geometry);
                    }
                }
            }
        }

        /// <summary>
        /// Verplaatst decoratie (contour en symbool) van de kruisdoorsnede naar de direction
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [AfterInsertUpdateFeatureRuleDef(135, "EL_MoveCsLegendDecoration_AU", //rule_id
                                 "FeatureRuleDescrMoveCsLegendDecoration", //description
                                 RuleTriggerEvent.AfterUpdate, //triggered_event
                                 "1.00.00", Group = "EL_MoveCsLegendDecoration")]
        [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSection
        public void MoveCsLegendDecoration_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
        {
            foreach (FeatureEventArgs e in eventArgs)
            {
                Feature crossSectionFeature = e.Feature;
                if (crossSectionFeature == null) continue;
                if (!CrossSection.IsValidFeature(crossSectionFeature)) continue;

                var value = GetValue(e);
                // The stored value must be a Point; anything else leaves the legend as it is.
                if (value == null || !(value is Point))
                {
                    continue;
                }

                var crossSection = new CrossSection(crossSectionFeature);
                // The legend is refreshed only for cross sections that have a feature group.
                if (crossSection.FeatureGroup != null)
                {
                    crossSection.UpdateCSLegend(true);
                }
            }
        }

        /// <summary>
        /// Move a segment according snappoint
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [BeforeInsertUpdateFeatureRuleDef(70, "EL_MoveAccordingSnappoint_BU", //rule_id
                             "FeatureRuleDescrMoveAccordingSnappoint", //description
                             RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group = "EL_MoveAccordingSegment", Column = "GEOM")]
        [RuleFeatureClassType(FeatureClassType.Attribute)] // Snappoint
        public void MoveAccordingSnappoint_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
        {
            // Checks a snappoint move and then moves the dependent features while still in the
            // before-update phase.
            foreach (FeatureCancelEventArgs e in eventArgs)
            {
                Feature snappointFeature = e.Feature;
                FeatureClass topologyClass = snappointFeature.FeatureClass;
                // Features of other classes pass without any action.
                if (topologyClass.Name.Equals("EL_SNAPPOINT", StringComparison.InvariantCultureIgnoreCase
                                                    ))
                {
                    var snappoint = new Snappoint(snappointFeature);
                    String message;
                    if (!FeatureRulesHelper.CheckMoveSnappoint(snappoint, out message))
                    {
                        ElectricHelper.ShowMessageToUser(message, true, true);
                        e.Cancel = true;
                        continue;
                    }

                    // The move happens only after CheckMoveSnappoint accepted it.
                    FeatureRulesHelper.MoveAccordingSnappoint(snappoint);
                }
            }
        }

        /// <summary>
        /// Move all ducts and conductors according their segment
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [BeforeInsertUpdateFeatureRuleDef(70, "EL_MoveAccordingSegment_BU", //rule_id
                             "FeatureRuleDescrMoveAccordingSegment", //description
                             RuleTriggerEvent.BeforeUpdate, //triggered_event
                             "1.00.00", Group = "EL_MoveAccordingSegment", Column="GEOM")]
        [RuleFeatureClassType(FeatureClassType.LineString)] // Segment
        public void MoveAccordingSegment_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
        {
          // Checks a segment's geometry change against its stored version before it is saved.
          foreach (FeatureCancelEventArgs e in eventArgs)
          {
            Feature gFeature = e.Feature;
            FeatureClass topologyClass = gFeature.FeatureClass;
            if (topologyClass == null)
            {
              Log.Debug("FeatureClass is null");
              continue;
            }
            var tFeature = FeatureItemFetcher.GetFeatureItem<ISegment>(gFeature);       //modified segment
            var fFeature = FeatureItemFetcher.GetFeatureItem<ISegment>(gFeature.FID);   //original segment

            // Both versions are needed for the check; a segment missing on either side is not
            // checked.
            if (tFeature != null && fFeature != null && !FeatureRulesHelper.CheckMoveSegment(tFeature, fFeature))
            {
                e.Cancel = true;
                return;
            }
          }
        }

        [AfterInsertUpdateFeatureRuleDef(135, "EL_MoveAccordingSegment_AU", //rule_id
                                "FeatureRuleDescrMoveAccordingSegment", //description
                                RuleTriggerEvent.AfterUpdate, //triggered_event
                                "1.00.00", Group = "EL_MoveAccordingSegment")]
        [RuleFeatureClassType(FeatureClassType.LineString)] // Segment
        public void MoveAccordingSegment_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
        {
            // Moves the ducts and conductors of each segment after its new geometry has been
            // saved.
            foreach (FeatureEventArgs e in eventArgs)
            {
                Feature gFeature = e.Feature;
                FeatureClass topologyClass = gFeature.FeatureClass;
                if (topologyClass == null)
                {
                    Log.Debug("FeatureClass is null");
                    continue;
                }

              var tFeature = FeatureItemFetcher.GetFeatureItem<ISegment>(gFeature);       //modified segment
              FeatureRulesHelper.MoveAccordingSegment(tFeature);
            }
        }

    [BeforeDeleteFeatureRuleDef(70, "EL_DeleteSegment_BD", //rule_id
                          "FeatureRuleDescrDeleteSegment", //description
                          "1.00.00", Group = "EL_DeleteSegment")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Segment
    [SuppressMessage("ReSharper", "ImplicitlyCapturedClosure")]
    public void DeleteSegment_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Validates split and join deletions, and for plain deletions checks the segment and saves
      // its related data for DeleteSegment_AD.
      foreach (FidCancelEventArgs fidArgs in eventArgs)
      {
        // Deletes that belong to a split or join are validated here and then skipped; only plain
        // deletes reach the checks below.
        if (fidArgs.IsPartOfSplit || fidArgs.IsPartOfJoin)
        {
          // For splits in classes with FID_ATTR, every new part must differ from the first part's
          // FID_ATTR; two parts sharing a value, for example both 42, raise an exception.
          if (fidArgs.IsPartOfSplit // splits
            && fidArgs.FeatureClass.Attributes.Contains("FID_ATTR"))
          {
            var fid = fidArgs.SplitEventArgs.NewFeatures[0].Attributes.Get("FID_ATTR").ValueLong;
            for (var i = 1; i < fidArgs.SplitEventArgs.NewFeatures.Count; i++)
            {
              if (fid == fidArgs.SplitEventArgs.NewFeatures[i].Attributes.Get("FID_ATTR").ValueLong)
              {
                throw new InvalidOperationElectricException(Common.Properties.Resources.ExceptionTextTheElectricModuleDoesNotSupportSoftSplit);
              }
            }
          }

          // For joins all old segments must carry the same template FID; Equals on the nullable
          // also treats two missing templates as equal, and the first feature only sets the
          // reference.
          if (fidArgs.IsPartOfJoin)
          {
            Int64? templateFid = null;
            for (int i = 0; i < fidArgs.JoinEventArgs.OldFeatures.Count; i++)
            {
              var f = fidArgs.JoinEventArgs.OldFeatures[i];
              var s = Segment.Get(f);
              // An old feature that is not a valid segment aborts the join with an exception
              // naming its FID.
              if (s == null)
              {
                throw new InvalidOperationException(string.Format("Feature ({0}) is not a valid segment", f.FID));
              }
              if (i > 0)
              {
                if (!s.TemplateFID.Equals(templateFid))
                {
                  throw new TemplateDoesNotMatchException(Common.Properties.Resources.ExceptionTextCannotJoinSegmentsWithDiverseTemplates);
                }
              }
              templateFid = s.TemplateFID;
            }
          }

          continue;
        }

        long topologyId = fidArgs.FID;
        FeatureClass topologyClass = fidArgs.FeatureClass;

        Log.DebugFormat("Before Delete Segment {0}", topologyId);
        if (topologyClass == null)
        {
          Log.Debug("FeatureClass is null");
          continue;
        }
        // The feature is loaded so the segment item can be checked while it still exists.
        Feature topology = topologyClass.GetFeature(topologyId);
        if (topology == null)
        {
          Log.Debug("Feature not found");
          continue;
        }

        if (!topologyClass.Name.Equals("EL_SEGMENT", StringComparison.InvariantCultureIgnoreCase
                                              ))
        {
          Log.ErrorFormat("Wrong feature class {0}", topologyClass.Name);
          continue;
        }

        var segment = FeatureItemFetcher.GetFeatureItem<ISegment>(topology);
        if (segment != null)
        {
            String message;
            // A rejected delete shows the helper's message and is cancelled.
            if (!FeatureRulesHelper.CheckDeleteSegment(segment, out message))
            {
                ElectricHelper.ShowMessageToUser(message, true, true);
                fidArgs.Cancel = true;
                continue;
            }

            // Saves what DeleteSegment_AD needs to remove related records once the segment is
            // gone.
            FeatureRulesHelper.SaveSegmentRelatedData(segment);
        }
      }
    }

    [AfterDeleteFeatureRuleDef(135, "EL_DeleteSegment_AD", //rule_id
                          "FeatureRuleDescrDeleteSegment", //description
                          "1.00.00", Group="EL_DeleteSegment")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Segment
    public void DeleteSegment_AD(FidEventArgs[] eventArgs, params String[] parameters)
    {
      // Removes the related records saved by DeleteSegment_BD, keyed by the deleted FID.
      foreach (FidEventArgs fidArgs in eventArgs)
      {

        if (fidArgs.IsPartOfSplit || fidArgs.IsPartOfJoin)
        {
          // we don't handle split/join of topologies in this way: it's too hard, the job perimeter will assure consistency
          continue;
        }

        FeatureClass topologyClass = fidArgs.FeatureClass;
        long topologyId = fidArgs.FID;

        if (topologyClass == null)
        {
          Log.Debug("FeatureClass is null");
          continue;
        }
        if ( !topologyClass.Name.Equals("EL_SEGMENT", StringComparison.InvariantCultureIgnoreCase
                                              ))
        {
          Log.ErrorFormat("Wrong feature class {0}", topologyClass.Name);
          continue;
        }

          // Runs for every plain delete of an EL_SEGMENT feature that reaches this point.
          FeatureRulesHelper.DeleteSegmentRelatedData(topologyId);
      }
    }

    [BeforeDeleteFeatureRuleDef(70, "EL_DeleteCSConductor_BD", //rule_id
                          "FeatureRuleDescrDeleteCSConductor", //description
                          "1.00.00", Group = "EL_DeleteCSConductor")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSectionConductor
    public void DeleteCSConductor_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Deleting a cross-section conductor also deletes the conductor it represents, unless
      // conductor deletion is suspended.
      foreach (FidCancelEventArgs fidArgs in eventArgs)
      {
        long fid = fidArgs.FID;
        FeatureClass fc = fidArgs.FeatureClass;

        Log.DebugFormat("Before Delete CS Conductor {0}", fid);
        if (!fc.Name.Equals("EL_CS_CONDUCTOR", StringComparison.InvariantCultureIgnoreCase
                           ))
        {
          Log.ErrorFormat("Wrong feature class {0}", fc.Name);
          continue;
        }

        // While conductor deletion is suspended, the linked conductor is left alone and the delete
        // goes ahead.
        if (FeatureRulesHelper.IsDeleteConductorSuspended)
        {
            // true -> not allowed or suspended
            continue;
        }

        var cond = CrossSectionConductor.Get(Connection, fid);
        if (cond == null)
        {
          Log.WarnFormat("CrossSectionConductor {0} not found", fid);
          continue;
        }

        var csConductor = cond.GetCrossSection();
        if (csConductor != null)
        {
          var abConductor = cond.GetConductor();
          if (abConductor != null)
          {
            // The delete of the linked conductor runs here; if it reports failure, this delete is
            // cancelled too.
            fidArgs.Cancel = !abConductor.Delete();
          }
        }        
      }
    }

    [BeforeDeleteFeatureRuleDef(70, "EL_DeleteConductor_BD", //rule_id
                          "FeatureRuleDescrDeleteConductor", //description
                          "1.00.00", Group="EL_DeleteConductor")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Conductor
    public void DeleteConductor_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Saves a conductor's related data before a plain delete; split and join deletes are passed
      // through untouched.
      foreach (FidCancelEventArgs fidArgs in eventArgs)
      {
        if (fidArgs.IsPartOfSplit || fidArgs.IsPartOfJoin)
        {
          // nothing to do now
          continue;
        }

        long fid = fidArgs.FID;
        FeatureClass fc = fidArgs.FeatureClass;

        Log.DebugFormat("Before Delete Conductor {0}", fid);
        if (!fc.Name.Equals("EL_CONDUCTOR", StringComparison.InvariantCultureIgnoreCase
                           ))
        {
          Log.ErrorFormat("Wrong feature class {0}", fc.Name);
          continue;
        }

        // While conductor deletion is suspended no related data is saved for this delete.
        if (FeatureRulesHelper.IsDeleteConductorSuspended)
        {
            // true -> not allowed or suspended
            continue;
        }

        var conductor = Conductor.Get(Connection, fid);
        if (conductor == null)
        {
          Log.WarnFormat("Conductor {0} not found", fid);
          continue;
        }

          // The saved data is removed by DeleteConductorRelatedData in DeleteConductor_AD.
          FeatureRulesHelper.SaveConductorRelatedData(conductor);
      }
    }

    [AfterDeleteFeatureRuleDef(135, "EL_DeleteConductor_AD", //rule_id
                          "FeatureRuleDescrDeleteConductor", //description
                          "1.00.00", Group="EL_DeleteConductor")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Conductor
    public void DeleteConductor_AD(FidEventArgs[] eventArgs, params String[] parameters)
    {
      // Removes a deleted conductor's related data by FID; split and join deletes are skipped.
      foreach (FidEventArgs fidArgs in eventArgs)
      {
        if (fidArgs.IsPartOfSplit || fidArgs.IsPartOfJoin)
        {
          // nothing to do now
          continue;
        }

        long fid = fidArgs.FID;
        FeatureClass fc = fidArgs.FeatureClass;

        Log.DebugFormat("After Delete Conductor {0}", fid);
        if (!fc.Name.Equals("EL_CONDUCTOR", StringComparison.InvariantCultureIgnoreCase
                           ))
        {
          Log.ErrorFormat("Wrong feature class {0}", fc.Name);
          continue;
        }

          FeatureRulesHelper.DeleteConductorRelatedData(fid);
      }
    }

    [BeforeDeleteFeatureRuleDef(70, "EL_DeleteCSDuct_BD", //rule_id
                          "FeatureRuleDescrDeleteCSDuct", //description
                          "1.00.00", Group = "EL_DeleteCSDuct")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // CrossSectionDuct
    public void DeleteCSDuct_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Deleting a cross-section duct either deletes its physical duct or, when the links are
      // incomplete, protects its feature group members during the delete.
      foreach (FidCancelEventArgs args in eventArgs)
      {
        long fid = args.FID;
        FeatureClass fc = args.FeatureClass;

        Log.DebugFormat("Before Delete CS Duct {0}", fid);
        if (!fc.Name.Equals("EL_CS_DUCT", StringComparison.InvariantCultureIgnoreCase
                           ))
        {
          Log.ErrorFormat("Wrong feature class {0}", fc.Name);
          continue;
        }

        // While duct deletion is suspended, the record is deleted with no further action.
        if (FeatureRulesHelper.IsDeleteDuctSuspended)
        {
            // true -> not allowed or suspended
            continue;
        }

        var duct = CrossSectionDuct.Get(Connection, fid);
        if (duct == null)
        {
          Log.WarnFormat("CrossSectionDuct {0} not found", fid);
            continue;
        }

        var csDuct = duct.GetCrossSection();
        var phDuct = duct.GetDuct();
        // When the cross section or the physical duct is missing, the feature group members are
        // protected through TemplateRules and their ids are stored under the duct FID for
        // DeleteCSDuct_AD to unprotect.
        if (csDuct == null || phDuct == null)
        {
          if (duct.FeatureGroup != null)
          {
            var ids = new List<long>();
            foreach (var reference in duct.FeatureGroup.Features)
            {
              ids.Add(reference.FeatureFid);
            }
            TemplateRules.ProtectFeatures(ids);
            args.SetValue(duct.FID, ids);
          }
        }
        else
        {
            // Otherwise the physical duct is deleted with it; if that delete fails, this delete is
            // cancelled.
            args.Cancel = !phDuct.Delete();
        }
      }
    }

    [AfterDeleteFeatureRuleDef(135, "EL_DeleteCSDuct_AD", //rule_id
                          "FeatureRuleDescrDeleteCSDuct", //description
                          "1.00.00", Group="EL_DeleteCSDuct")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // CrossSectionDuct
    public void DeleteCSDuct_AD(FidEventArgs[] eventArgs, params String[] parameters)
    {
      // Releases the protection taken in DeleteCSDuct_BD for the members of a deleted
      // cross-section duct's feature group.
      foreach (FidEventArgs args in eventArgs)
      {
        long fid = args.FID;
        FeatureClass fc = args.FeatureClass;

        Log.DebugFormat("After Delete CsDuct {0}", fid);
        if (!fc.Name.Equals("EL_CS_DUCT", StringComparison.InvariantCultureIgnoreCase
                           ))
        {
          Log.ErrorFormat("Wrong feature class {0}", fc.Name);
          continue;
        }

        object value;
        // Only events that carry an id collection under their FID are unprotected.
        if (args.TryGetValue(fid, out value) && value is ICollection<Int64>)
        {
          TemplateRules.UnProtectFeatures((ICollection<Int64>)value);
        }
      }
    }

    [BeforeDeleteFeatureRuleDef(70, "EL_DeleteDuct_BD", //rule_id
                          "FeatureRuleDescrDeleteDuct", //description
                          "1.00.00", Group = "EL_DeleteDuct")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Duct
    public void DeleteDuct_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
        // Validates duct joins and, for plain deletes, checks the duct and saves its related data
        // for DeleteDuct_AD.
        foreach (FidCancelEventArgs fidArgs in eventArgs)
        {
            FeatureClass fc = fidArgs.FeatureClass;
            // Features of other classes are ignored here without a log entry.
            if (!fc.Name.Equals("EL_DUCT", StringComparison.InvariantCultureIgnoreCase))
            {
                continue;
            }

            if ( fidArgs.IsPartOfSplit || fidArgs.IsPartOfJoin)
            {
                // Joins require every old duct to share one template FID, checked the same way as
                // for segments.
                if (fidArgs.IsPartOfJoin)
                {
                    Int64? templateFid = null;
                    for (int i = 0; i < fidArgs.JoinEventArgs.OldFeatures.Count; i++)
                    {
                        var f = fidArgs.JoinEventArgs.OldFeatures[i];
                        var d = Duct.Get(f);
                        if (d == null)
                        {
                            throw new InvalidOperationException(string.Format("Feature ({0}) is not a valid duct", f.FID));
                        }
                        if (i > 0)
                        {
                            if (!d.TemplateFID.Equals(templateFid))
                            {
                                throw new TemplateDoesNotMatchException(Common.Properties.Resources.ExceptionTextCannotJoinDuctsWithDiverseTemplates);
                            }
                        }
                        templateFid = d.TemplateFID;
                    }
                }

                // nothing to do now
                continue;
            }

            var duct = FeatureItemFetcher.GetFeatureItem<IDuct>(fidArgs.FID);
            if (duct == null)
            {
                Log.WarnFormat("Duct {0} not found", fidArgs.FID);
                continue;
            }

            String message;
            // A duct the helper refuses to delete shows the message and is cancelled.
            if (!FeatureRulesHelper.CheckDeleteDuct(duct, out message))
            {
                ElectricHelper.ShowMessageToUser(message, true, true);
                fidArgs.Cancel = true;
                continue;
            }

            // The saved data is removed by DeleteDuctRelatedData in DeleteDuct_AD.
            FeatureRulesHelper.SaveDuctRelatedData(duct);
        }
    }

    [AfterDeleteFeatureRuleDef(135, "EL_DeleteDuct_AD", //rule_id
                          "FeatureRuleDescrDeleteDuct", //description
                          "1.00.00", Group="EL_DeleteDuct")]
    [RuleFeatureClassType(FeatureClassType.LineString)] // Duct
    public void DeleteDuct_AD(FidEventArgs[] eventArgs, params String[] parameters)
    {
        // Removes a deleted duct's related data by FID; split and join deletes are skipped.
        foreach (FidEventArgs fidArgs in eventArgs)
        {
            if (fidArgs.IsPartOfSplit || fidArgs.IsPartOfJoin)
            {
                // nothing to do now
                continue;
            }

            long fid = fidArgs.FID;
            FeatureClass fc = fidArgs.FeatureClass;

            Log.DebugFormat("After Delete Duct {0}", fid);
            if (!fc.Name.Equals("EL_DUCT", StringComparison.InvariantCultureIgnoreCase
                               ))
            {
                Log.ErrorFormat("Wrong feature class {0}", fc.Name);
                continue;
            }

            FeatureRulesHelper.DeleteDuctRelatedData(fid);
        }
    }

    [BeforeDeleteFeatureRuleDef(70, "EL_DeleteSnappointValidate_BD", //rule_id
                          "FeatureRuleDescrDeleteSnappoint", //description
                          "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // Snappoint
    public void DeleteSnappointValidate_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Events are grouped by class through the supplied comparer, so one set of queries covers
      // all snappoints of a class.
      foreach (var classGroup in eventArgs.GroupBy(e => e.FeatureClass, EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance))
      {
        if (!classGroup.Key.Name.Equals("EL_SNAPPOINT", StringComparison.InvariantCultureIgnoreCase
                           ))
        {
          Log.ErrorFormat("Wrong feature class {0}", classGroup.Key.Name);
          continue;
        }
        // Maps each FID to its event so query rows can cancel the right one; a FID appearing twice
        // in one class group makes ToDictionary throw.
        var idict = classGroup.ToDictionary(item => item.FID);
        var sb = new StringBuilder();
        // Each snappoint is left-joined to its cross-section origin and cross-section duct, so
        // every row gives the snappoint FID and the FID of each link, or null where there is none.
        sb.AppendLine(string.Format(
          "SELECT s.{0}, o.{0} FID_CS, d.{0} FID_CSD FROM {1} s left join {2} o on s.{4} = o.{0} left join {3} d on s.{5} = d.{0} where ",
          "FID", "EL_SNAPPOINT", "EL_CS_ORIGIN", "EL_CS_DUCT", "FID_CS_ORIGIN", "FID_CS_DUCT"));
        Tools.Delegates.Lazy<IAttribute> lazyFid = Connection.GetSchemaInfo().GetLazyAttribute("EL_SNAPPOINT", "FID");
        ISqlBuilder sqlBuilder = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
        // The FID list is split into several parameterized IN conditions; each pass yields WHERE
        // text and the parameters that belong to it.
        foreach (var sqlWhereParameters in sqlBuilder.BuildMultipleInConditionsEnumerable(string.Format("s.{0}", "FID"), DbDataType.Int64, idict.Keys, "FID", lazyFid))
        {
          // The WHERE part of this pass is joined to the shared SELECT text, so each query holds
          // only its own conditions.
          string sql = sb.ToString() + sqlWhereParameters.Key;
          using (var command = new Command(sql, Connection))
          {
            command.Parameters.AddRange(sqlWhereParameters.Value);
            using (var dataReader = command.ExecuteReader())
            {
              while (dataReader.Read())
              {
                long fid = dataReader.GetInt64(0);
                Log.DebugFormat("Before Delete Snappoint {0}", fid);
                long? fidCs = !dataReader.IsDBNull(1) ? dataReader.GetInt64(1):(Int64?)null;
                long? fidCsd = !dataReader.IsDBNull(2) ? dataReader.GetInt64(2):(Int64?)null;
                // A snappoint tied to a cross-section origin but not to a cross-section duct
                // cannot be deleted; all other combinations pass.
                if (fidCsd == null && fidCs!=null)
                {
                  idict[fid].Cancel = true;
                }
              }
            }
          }
        }
      }
    }

    [BeforeDeleteFeatureRuleDef(70, DELETE_STRUCTURE_POINT_BD, //rule_id
                          "FeatureRuleDescrDeleteStructurePoint", //description
                          "1.00.00", Group="EL_DeleteStructurePoint")]
    [RuleFeatureClassType(FeatureClassType.Point)] // StructuralNode
    [RuleFeatureClassType(FeatureClassType.Attribute)] // StructuralNode
    public void DeleteStructurePoint_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Saves a structural node's related data before it is deleted; events whose feature is gone
      // or is not a structural node are skipped.
      foreach (FidCancelEventArgs fidArgs in eventArgs)
      {

        Feature f = fidArgs.FeatureClass.GetFeature(fidArgs.FID);
        if (f != null)
        {
            var structure = Common.API.StructuralNode.Get(f);
            if (structure != null)
            {
                FeatureRulesHelper.SaveStructurePointRelatedData(structure);
            }
        }
      }
    }

    [AfterDeleteFeatureRuleDef(135, DELETE_STRUCTURE_POINT_AD, //rule_id
                          "FeatureRuleDescrDeleteStructurePoint", //description
                          "1.00.00", Group="EL_DeleteStructurePoint")]
    [RuleFeatureClassType(FeatureClassType.Point)] // StructuralNode
    public void DeleteStructurePoint_AD(FidEventArgs[] eventArgs, params String[] parameter)
    {
      // Removes the related data saved before the delete, for every event in the batch.
      foreach (FidEventArgs fidArgs in eventArgs)
      {
          FeatureRulesHelper.DeleteStucturePointRelatedData(fidArgs.FID);
      }
    }

    [BeforeInsertUpdateFeatureRuleDef(70, "EL_MoveStructurePoint_BU", //rule_id
                          "FeatureRuleDescrMoveConductorInCrossSection", //description
                          RuleTriggerEvent.BeforeUpdate, //triggered_event
                          "1.00.00", Group = "EL_MoveStructurePoint", Column="GEOM")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // ElectricalFeature
    public void MoveStructurePoint_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Empty batches return at once because the query below reads the class from the first event.
      if (eventArgs.Length == 0)
      {
        return;
      }

      var dic = new HashMap<long, FeatureCancelEventArgs>(eventArgs.Length);
      foreach (FeatureCancelEventArgs e in eventArgs)
      {
        var n = Common.API.StructuralNode.Get(e.Feature);

                // Nodes without geometry or without connected segments need no segment move and
                // are left out.
                if (n != null && n.HasGeometry)
        {
          var segmentFeatures = n.GetConnectedSegments();

          if (segmentFeatures.Count == 0)
          {
            continue;
          }

          // Only nodes registered here are read back from the database below.
          dic.Put(e.Feature.FID, e);

          var tag = new UserTagKey(typeof(Common.API.Segment));
          // The connected segment FIDs are stored under a key built from the Segment type;
          // MoveStructurePoint_AU reads them back.
          e.SetValue(tag, segmentFeatures.GetFIDs());
        }
      }
      // The query reads FID and GEOM from the first event's class for every event in the batch.
      FeatureClass fc = eventArgs[0].Feature.FeatureClass;
      var qt = new Autodesk.Map.IM.Data.DAL.Queries.QTable(fc, "f");
      var qfFID = new QField(fc, "FID");
      var qfGEOM = new QField(fc, "GEOM");
      var getFields = new AbstractExpression[] {qfFID, qfGEOM};
      // The IN condition over the collected FIDs is split for the connection, and each part runs
      // as its own query.
      foreach (var condition in Condition.In(qfFID, dic.Keys).Split(Connection))
      {
        var query = new Query();
        // Runs before the update is written, so the GEOM read here is each node's old position.
        query.Select(getFields).From(qt).Where(condition);
        using (var enumerator = query.Execute(Connection).GetEnumerator())
        {
            var tag2 = new UserTagKey(typeof(Common.API.StructuralNode));
            while (enumerator.MoveNext())
          {
            long fid = enumerator.Current.GetInt64(0).Value;
            var geom = (Point)enumerator.Current.GetGeometry(1);
            FeatureCancelEventArgs e;
            if (!dic.TryGetValue(fid, out e))
            {
              // A returned FID that was not requested raises an InvalidOperationException.
              throw new InvalidOperationException("Segment not found");
            }

            // The old position is stored under a key built from the StructuralNode type for the
            // after rule.
            e.SetValue(tag2, geom);
          }
        }
      }
    }

    [AfterInsertUpdateFeatureRuleDef(135, "EL_MoveStructurePoint_AU", //rule_id
                          "FeatureRuleDescrMoveAccordingSegment", //description
                          RuleTriggerEvent.AfterUpdate, //triggered_event
                          "1.00.00", Group = "EL_MoveStructurePoint")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // ElectricalFeature
    public void MoveStructurePoint_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
    {
        // Collects every segment changed in this batch by FID, so a segment linking two moved
        // nodes is loaded once and gets both ends moved on the same object before one Update.
        var dic = new HashMap<long, ISegment>(EqualityComparers.Int64EqualityComparer.Instance);
        foreach (FeatureEventArgs e in eventArgs)
        {
            var n = Common.API.StructuralNode.Get(e.Feature);
            if (n != null)
            {
                var tag = new UserTagKey(typeof(Common.API.StructuralNode));
                var tag2 = new UserTagKey(typeof(Common.API.Segment));
                object value;
                object fids;
                // Only nodes that have both the old position and the segment list from
                // MoveStructurePoint_BU are processed.
                if (e.TryGetValue(tag, out value) && e.TryGetValue(tag2, out fids))
                {
                    var point = (Point)value;
                    var segments = (IList<Int64>)fids;
                    Point newPoint = n.Geometry;
                    // Segments are touched only when the node moved by more than its tolerance.
                    if (!point.Tolerance2DEquals(newPoint, n.Tolerance))
                    {

                        var cachedSegments = new List<ISegment>();
                        // Iterates over a copy because FIDs found in the cache are removed from
                        // the stored list; the remaining FIDs are loaded from the database in one
                        // call.
                        foreach (long fid in segments.ToArray())
                        {
                            ISegment cachedSegment;
                            if (dic.TryGetValue(fid, out cachedSegment))
                            {
                                segments.Remove(fid);
                                cachedSegments.Add(cachedSegment);
                            }
                        }
                        cachedSegments.AddRange(Common.API.Segment.Get(Connection, segments.ToArray()));
                        foreach (var sgn in cachedSegments)
                        {
                            var line = sgn.Geometry;

                            LinePoint startPoint = line.StartPoint;
                            // Endpoints matching the old node position within the segment
                            // tolerance take the node's new coordinates, Z included. Example: a
                            // segment from A to B with both nodes moved has its start updated for
                            // A and, through the cache, its end for B.
                            if (startPoint.Tolerance3DEquals(point, sgn.Tolerance))
                            {
                                dic.Put(sgn.FID, sgn);
                                startPoint.X = newPoint.X;
                                startPoint.Y = newPoint.Y;
                                startPoint.Z = newPoint.Z;
                                sgn.Geometry = line;
                            }

                            LinePoint endPoint = line.EndPoint;
                            if (endPoint.Tolerance3DEquals(point, sgn.Tolerance))
                            {
                                dic.Put(sgn.FID, sgn);
                                endPoint.X = newPoint.X;
                                endPoint.Y = newPoint.Y;
                                endPoint.Z = newPoint.Z;
                                sgn.Geometry = line;
                            }

                        }

                    }
                }
            }
        }

        // All changed segments are saved once, inside the controller returned by
        // ValidateDiscontinuous for false, which the using block disposes afterwards.
        using(this.FeatureRulesHelper.ValidateDiscontinuous.GetController(false))
        {
            foreach (var v in dic.Values)
            {
                v.Update();
            }
        }

    }

      [BeforeInsertUpdateFeatureRuleDef(55, FORBID_DUPLICATE_DEVICE_BIU, //rule_id
                            "FeatureRuleDescForbidDuplicateDevice", //description
                            RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, //triggered_event
                            "1.00.00", Group = "EL_ForbidDuplicateDevice", Column="GEOM")]
      [RuleFeatureClassType(FeatureClassType.Attribute)] // Device
      public void ForbidDuplicateDevice_BIU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
      {
          // Rejects inserting or moving a device onto a place where another device already
          // interacts with it.
          foreach (FeatureCancelEventArgs e in eventArgs)
          {
              // Cloned features are not checked; the rule returns at the first one.
              if (e.Cloning)
              {
                  return;
              }

              Feature deviceFeature = e.Feature;
              if (deviceFeature == null) continue;
              Geometry geometry = deviceFeature.Geometry;
              if (geometry == null)
              {
                  continue;
              }

              // The suspend flag is tested per feature, after the null and geometry checks.
              if (ForbidDuplicateDeviceSuspended)
              {
                  continue;
              }

              if (!Common.API.Device.IsValidFeature(deviceFeature))
              {
                  continue;
              }

              GeometryFeatureItemCollection<IDevice> otherDevice = ElectricHelper.GetInteractingDevices(geometry);
              // A conflict exists when more than one device interacts with the geometry, or
              // exactly one that is not this feature. Example: moving device 5 onto device 9 finds
              // one device with FID 9 and cancels.
              if (otherDevice.Count > 1 || (otherDevice.Count == 1 && deviceFeature.FID != otherDevice[0].GeomFeature.FID))
              {
                  var message = string.Format(Resources.errorMsg_OtherDeviceAtThatLocation, otherDevice[0].FeatureClass.Caption, otherDevice[0].FID);
                  ShowMessage(message, LogLevel.Warning);

                  // The feature is regenerated on the map before the update is cancelled, after a
                  // warning naming the first device found.
                  MapLogic.RegenerateFeatures(true, new FeatureList(deviceFeature));

                  e.Cancel = true;
              }
          }
      }

      [BeforeInsertUpdateFeatureRuleDef(35, "EL_ComputeNextMaintDate_BIU", //rule_id
                            "FeatureRuleDescrComputeNextMaintenanceDate", //description
                            RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, //triggered_event
                            "1.00.00")]
      [RuleFeatureClassType(FeatureClassType.Point)] // ElectricalFeature
      [RuleFeatureClassType(FeatureClassType.LineString)] // ElectricalFeature
      public void ComputeNextMaintenanceDate_BIU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
      {
          // Recomputes MAINTENANCE_NEXT_DATE from MAINTENANCE_DATE plus MAINTENANCE_PERIOD days
          // when either input changed.
          foreach (FeatureCancelEventArgs e in eventArgs)
          {
              Feature storeFeature = e.Feature;
              FeatureClass storeClass = storeFeature.FeatureClass;
              if (storeClass == null)
              {
                  continue;
              }

              Log.Debug("Compute next maintenance date");

              Attribute nextMaintenanceDateAttribute = storeFeature.Attributes["MAINTENANCE_NEXT_DATE"];
              Attribute maintenanceDateAttribute = storeFeature.Attributes["MAINTENANCE_DATE"];
              Attribute maintenancePeriodAttribute = storeFeature.Attributes["MAINTENANCE_PERIOD"];
              // Each missing or null input skips the feature with a log entry; a next date the
              // user changed in this edit is kept as entered.
              if (maintenanceDateAttribute == null || maintenanceDateAttribute.IsDBNull)
              {
                  Log.ErrorFormat("Attribute \"{0}\" not found or null", "MAINTENANCE_DATE");
                  continue;
              }
              else if (maintenancePeriodAttribute == null || maintenancePeriodAttribute.IsDBNull)
              {
                  Log.ErrorFormat("Attribute \"{0}\" not found or null", "MAINTENANCE_PERIOD");
                  continue;
              }
              else if (nextMaintenanceDateAttribute == null || nextMaintenanceDateAttribute.Modified)
              {
                  Log.WarnFormat("Attribute \"{0}\" not found or modified", "MAINTENANCE_NEXT_DATE");
                  continue;
              }
              else if (!maintenanceDateAttribute.Modified && !maintenancePeriodAttribute.Modified)
              {
                  Log.Debug("Neither the maintenance date nor the maintenance period changed.");
                  continue;
              }

              var maintenanceDate = maintenanceDateAttribute.ValueDateTime;
              Log.DebugFormat("Current date {0}", maintenanceDate);
              // The period is read as a number of days and may be fractional: 30 adds thirty days,
              // 1.5 adds one day and twelve hours.
              var nextMaintenanceDate = maintenanceDate.AddDays(maintenancePeriodAttribute.ValueDouble);
              nextMaintenanceDateAttribute.Value = nextMaintenanceDate;
              Log.DebugFormat("New maintenance date {0} (added {1} days)", nextMaintenanceDate, maintenancePeriodAttribute.ValueDouble);
          }
      }

    /// <summary>
    /// Splits the segments on which an inserted or updated structural node lies
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    /// <exception cref="UnitDoesNotExistException"></exception>
    [AfterInsertUpdateFeatureRuleDef(70, AUTO_SPLIT_SEGMENT, //rule_id
         "FeatureRuleDescrAutoSplitSegment", //description
         RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, //triggered_event
         "1.00.00", Group = "EL Split/Merge")] //version
    [RuleFeatureClassType(FeatureClassType.Point)] // structuralNode
    [RuleFeatureClassType(FeatureClassType.Attribute)] // structuralNode

    public void AutoSplitSegment_AIU(FeatureEventArgs[] eventArgs, params String[] parameters)
    {
        // Splits every segment that an inserted or moved structural node lies on, at the node.
        foreach (FeatureEventArgs e in eventArgs)
        {

            var structure = Common.API.StructuralNode.Get(e.Feature);
            if (structure != null && structure.HasGeometry)
            {
                var structureGeom = structure.Geometry;
                if (structureGeom != null)
                {
                    var fc = Common.API.Segment.GetGeometryFeatureClass(Connection);
                    // All segments whose geometry touches the node are candidates; each is loaded,
                    // validated and split only when the node lies on its line within the segment
                    // tolerance.
                    var segments = fc.GetFeatures(true, structureGeom);
                    foreach (Feature seg in segments)
                    {
                        var segment = Common.API.Segment.Get(seg);

                        if (segment != null)
                        {
                            try
                            {
                                segment.LoadGeometry();
                                if (structure.Geometry != null && segment.Geometry != null && segment.Geometry.ValidateGeometry(segment.Tolerance) &&
                                Common.ElectricHelper.IsPointOnLine(structure.Geometry, segment.Geometry, segment.Tolerance, false))
                                {
                                    ISegment segA, segB;
                                    // Split cuts the segment at the node into two new segments;
                                    // the returned pieces are not used further here.
                                    segment.Split(Connection, structure, out segA, out segB);
                                }
                            }
                            catch (NoInteractionException)
                            {
                                // do not do anything IN THIS CASE. It is OK, if the segment does not exists
                            }
                        }
                    }
                }
            }
        }

    }

      [BeforeDeleteFeatureRuleDef(70, "ValidateSplit_BD", //rule_id
            "FeatureRuleDescrSplitMergeValidation", //description
            "1.00.00", Group = "EL Split/Merge")]
      [RuleFeatureClassType(FeatureClassType.LineString)] // Duct, Conductor
      [SuppressMessage("ReSharper", "ImplicitlyCapturedClosure")]
      public void ValidateSplit_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
      {
          // Validates deletes that belong to a split or join of ducts and conductors; plain
          // deletes pass untouched.
          foreach (FidCancelEventArgs fidArgs in eventArgs)
          {
              if (fidArgs.IsPartOfSplit)
              {
                  // Duct splits: the split point is the endpoint shared by the two new ducts, and
                  // the original duct's segments must meet exactly twice at that point, so the cut
                  // falls where two of its segments join; otherwise the split is cancelled.
                  if (Duct.IsValidFeature(fidArgs.SplitEventArgs.Feature) && !fidArgs.SplitEventArgs.Feature.FeatureClass.IsAttributeTable)
                  {
                      var originalDuct = Duct.Get(fidArgs.SplitEventArgs.Feature);
                      if (originalDuct == null)
                      {
                          return;
                      }

                      //Standalone ducts don't apply
                      if (originalDuct.IsStandaloneDuct())
                      {
                          return;
                      }

                      // Only the first two new features are compared.
                      var newDuct1 = Duct.Get(fidArgs.SplitEventArgs.NewFeatures[0]);
                      var newDuct2 = Duct.Get(fidArgs.SplitEventArgs.NewFeatures[1]);
                      if (newDuct1 == null || newDuct2 == null)
                      {
                          return;
                      }
                      newDuct1.LoadGeometry();
                      newDuct2.LoadGeometry();

                      Point splitPoint = null;
                      if (newDuct1.Start.Equals(newDuct2.Start) || newDuct1.Start.Equals(newDuct2.End))
                      {
                          splitPoint = newDuct1.Start;
                      }
                      else if (newDuct1.End.Equals(newDuct2.Start) || newDuct1.End.Equals(newDuct2.End))
                      {
                          splitPoint = newDuct1.End;
                      }
                      else
                      {
                          return;
                      }

                      //look for 2 segments on that split point
                      var segments = originalDuct.GetSegments(false);
                      int splitNumbers = 0;
                      for (int i = 0; i < segments.Count; i++)
                      {
                          if (segments[i].Start.Equals(splitPoint) || segments[i].End.Equals(splitPoint))
                          {
                              splitNumbers++;
                          }
                      }
                      if (splitNumbers == 2)
                      {
                          return;
                      }
                      fidArgs.Cancel = true;
                  }
                  //method expects any topology class to be either a duct or a conductor
                  else if (Conductor.IsValidFeature(fidArgs.SplitEventArgs.Feature))
                  {
                      // Conductor splits: the split point is found the same way from the two new
                      // conductors.
                      var originalCond = Conductor.Get(fidArgs.SplitEventArgs.Feature);
                      if (originalCond == null)
                      {
                          return;
                      }

                      var newCond1 = Conductor.Get(fidArgs.SplitEventArgs.NewFeatures[0]);
                      var newCond2 = Conductor.Get(fidArgs.SplitEventArgs.NewFeatures[1]);
                      if (newCond1 == null || newCond2 == null)
                      {
                          return;
                      }
                      Point splitPoint = null;
                      if (newCond1.Start.Equals(newCond2.Start) || newCond1.Start.Equals(newCond2.End))
                      {
                          splitPoint = newCond1.Start;
                      }
                      else if (newCond1.End.Equals(newCond2.Start) || newCond1.End.Equals(newCond2.End))
                      {
                          splitPoint = newCond1.End;
                      }
                      else
                      {
                          return;
                      }

                      //Standalone conductor don't apply
                      if (originalCond.IsStandaloneConductor() || newCond1.IsStandaloneConductor())
                      {
                          return;
                      }

                      //we have to validate 2 splits
                      var ducts = originalCond.GetDucts(true);
                      int ductValidNumber = 0;
                      foreach (var d in ducts)
                      {
                          d.LoadGeometry();
                          if (splitPoint.Equals(d.Start) || splitPoint.Equals(d.End))
                          {
                              ductValidNumber++;
                          }
                      }
                      if(ducts.Count > 0 && ductValidNumber !=2)
                      {
                          fidArgs.Cancel = true;
                          continue;
                      }

                      var segs = originalCond.GetSegments(true);
                      if (segs.Count > 0 && segs.Count<ISegment>(x=>splitPoint.Equals(x.Start)|| splitPoint.Equals(x.End))!=2)
                      {
                          fidArgs.Cancel = true;    
                      }
                      
                  }
              }
              else if (fidArgs.IsPartOfJoin)
              {
                  // Joins: Handle Ducts and Conductors
                  ///////////////////////////////////////////////////////////
                  // Ducts
                  //
                  //  Check if two or more ducts from the join are connected to each other
                  //
                  ///////////////////////////////////////////////////////////
                  bool ductFamilyJoinEvent = Duct.IsValidFeature(fidArgs.JoinEventArgs.OldFeatures[0]);
                  // Joins of ducts are rejected when two ducts share a segment or when one of them
                  // is an outer duct of another duct in the join.
                  if (ductFamilyJoinEvent)
                  {
                    var modifiedObjects = fidArgs.JoinEventArgs.OldFeatures.GetFeatureItems<IDuct>(FeatureItemFetcher);
                    var segments = new List<ISegment>();
                    foreach (IDuct duct in modifiedObjects)
                    {
                      // Contains on the list compares the segment items; any repeated segment
                      // raises an exception.
                      var seg = duct.GetSegments(true, false);
                      foreach (ISegment v in seg)
                      {
                        if (segments.Contains(v))
                        {
                          throw new InvalidOperationElectricException(Common.Properties.Resources.ExceptionTextDuctsAreLocatedInTheSameSegment);
                        }
                        segments.Add(v);
                      }
                    }

                    foreach (IDuct modifiedDuct in modifiedObjects)
                    {
                      // Any outer duct that is itself part of the join raises an exception.
                      foreach (IDuct innerDuct in modifiedDuct.GetOuterDucts(false))
                      {
                        if (modifiedObjects.Contains(innerDuct))
                        {
                          throw new InvalidOperationElectricException(Common.Properties.Resources.ExceptionTextCannotJoinInnerDuctWithOuterDuct);
                        }
                      }
                    }
                  }
                  /////////////////////////////////////////////////////////
                  // Conductors
                  //
                  //  Nothing to do
                  //
                  /////////////////////////////////////////////////////////
                  else
                  {
                    Conductor.IsValidFeature(fidArgs.JoinEventArgs.OldFeatures[0]);
                  }
              }
          }
      }

    /// <summary>
    /// This rule updates the circuits dashboard when a circuit is deleted
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [BeforeDeleteFeatureRuleDef(70, "EL_Circuit_BD", //rule_id
                          "FeatureRuleDescrUpdatesTheDashboard", //description
                          "1.00.00", Group = "EL_Circuit")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // Circuit
    public void Circuit_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
    {
      // Keeps each circuit that is about to be deleted so Circuit_AD can update the dashboard.
      foreach (FidCancelEventArgs fidArgs in eventArgs)
      {
        long fid = fidArgs.FID;
        FeatureClass fc = fidArgs.FeatureClass;

        if (!fc.Name.Equals("EL_CIRCUIT", StringComparison.InvariantCultureIgnoreCase
                           ))
        {
          Log.ErrorFormat("Wrong feature class {0}", fc.Name);
          continue;
        }

        var circuit = Common.API.Circuit.Get(Connection, fid);
        if (circuit == null)
        {
          Log.ErrorFormat("Duct {0} not found", fid);
          continue;
        }

        // The circuit is stored on the event while it can still be read; Circuit_AD removes it
        // from the dashboard's invalid circuits.
        SetValue(fidArgs, circuit);
      }
    }

    [AfterDeleteFeatureRuleDef(135, "EL_Circuit_AD", //rule_id
                          "FeatureRuleDescrUpdatesTheDashboard", //description
                          "1.00.00", Group = "EL_Circuit")]
    [RuleFeatureClassType(FeatureClassType.Attribute)] // Circuit
    public void Circuit_AD(FidEventArgs[] eventArgs, params String[] parameters)
    {
      // Removes each deleted circuit stored by Circuit_BD from the explorer dashboard's list of
      // invalid circuits.
      foreach (FidEventArgs fidArgs in eventArgs)
      {
        FeatureClass fc = fidArgs.FeatureClass;
        if (!fc.Name.Equals("EL_CIRCUIT", StringComparison.InvariantCultureIgnoreCase
                           ))
        {
          Log.ErrorFormat("Wrong feature class {0}", fc.Name);
          continue;
        }

        IElectricDashboard dashboard = ElectricHelper.ElectricExplorer;

        object storedCircuit = GetValue(fidArgs);
        // Events without a stored circuit leave the dashboard unchanged.
        if (storedCircuit != null)
        {
          var circuit = (ICircuit)storedCircuit;
          dashboard.RemoveItemFromInvalidCircuits(circuit);
        }
      }
    }

    #endregion
    }
}
