/*
 * Gives rules read and write access to the features of a root Inventor document or of one of its
 * components, by feature name. Each member first resolves the feature through CadDocUtil and
 * quietly returns a neutral default (true, empty string, or nothing) when no feature comes back.
 * Changes to suppression first ask ModelStatesRulesScope whether a factory document is needed,
 * then set the edit scope on the owning document before writing Suppressed. The Suppressed and
 * Activity members only invert or forward to IsActive. Color maps fixed words to render style
 * sources, thread members go through CadThreadUtil, and the StylesInEnglish flag is the one piece
 * of state that changes what get_Color returns.
 */
#nullable enable
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using FeatureInRuleResources = Autodesk.iLogic.Core.Resources.ExceptionMsgs;
using Inventor;
using ObjectTypeEditScopeEnum = Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum;

namespace iLogic
{
    /// <summary>
    /// Rule-facing feature object bound to a single root document; every lookup starts from that
    /// document.
    /// </summary>
    public class FeatureInRule : ICadFeature
    {
        /// <summary>
        /// Document that every feature lookup starts from, and the edit-scope target when the
        /// owning component is not known.
        /// </summary>
        private readonly Inventor.Document m_rootDoc;
        /// <summary>
        /// Passed to StyleNameUtil when get_Color turns a feature render style into a name; set
        /// through StylesInEnglish.
        /// </summary>
        private bool m_stylesInEnglish = false;

        public FeatureInRule(Inventor.Document rootDoc)
        {
            m_rootDoc = rootDoc;
        }

        /// <summary>
        /// Returns the raw Inventor feature so rules can reach members this wrapper does not
        /// expose; the string argument names the rule member for CadDocUtil.
        /// </summary>
        public Inventor.PartFeature get_InventorFeature(object componentOrDocName, string featureName)
        {
            return CadDocUtil.GetFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.InventorFeature");
        }

        /// <summary>
        /// Passes an empty component name, so the lookup runs against the root document.
        /// </summary>
        public Inventor.PartFeature get_InventorFeature(string featureName)
        {
            return CadDocUtil.GetFeature(m_rootDoc, string.Empty, featureName, false, "Feature.InventorFeature");
        }

        /// <summary>
        /// Asks about the factory document before the lookup so GetFeature can resolve the feature
        /// in the right model state, and receives the owning component through compOrDoc.
        /// </summary>
        public void Suppress(object componentOrDocName, string featureName)
        {
            CadCompoOrDoc compOrDoc = null;
            bool factoryDoc = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.otesFeature);
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.Suppress",
                ref compOrDoc, factoryDoc);
            if ((feature == null))
            {
                return;
            }
            // A null compOrDoc after the lookup means the feature belongs to the root document, so
            // the edit scope is set there instead.
            Inventor.Document doc = null;
            if (compOrDoc != null)
            {
                doc = compOrDoc.Document;
            }
            else
            {
                doc = m_rootDoc;
            }
            // The edit scope has to be in place before Suppressed is written, so the change lands
            // in the intended model state scope.
            iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(doc, ObjectTypeEditScopeEnum.otesFeature);
            feature.Suppressed = true;
        }

        /// <summary>
        /// Mirrors Suppress step for step; only the final Suppressed value differs.
        /// </summary>
        public void Unsuppress(object componentOrDocName, string featureName)
        {
            CadCompoOrDoc compOrDoc = null;
            bool factoryDoc = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.otesFeature);
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, componentOrDocName, featureName,
                false, "Feature.Unsuppress", ref compOrDoc, factoryDoc);
            if ((feature == null))
            {
                return;
            }
            Inventor.Document doc = null;
            if (compOrDoc != null)
            {
                doc = compOrDoc.Document;
            }
            else
            {
                doc = m_rootDoc;
            }
            iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(doc, ObjectTypeEditScopeEnum.otesFeature);
            feature.Suppressed = false;
        }

        /// <summary>
        /// A missing feature reads as active, so rules that test a feature that is not there keep
        /// running as if it were unsuppressed.
        /// </summary>
        public bool get_IsActive(object componentOrDocName, string featureName)
        {
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.IsActive");
            if ((feature == null))
            {
                return true;
            }
            return !feature.Suppressed;
        }

        /// <summary>
        /// For example, with valb true and a feature whose Suppressed is already false, the check
        /// below matches (false == !true) and the method returns before touching the edit scope.
        /// </summary>
        public void set_IsActive(object componentOrDocName, string featureName, bool valb)
        {
            CadCompoOrDoc compOrDoc = null;
            bool factoryDoc = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.otesFeature);
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.IsActive",
                ref compOrDoc, factoryDoc);
            if ((feature == null))
            {
                return;
            }
            if ((feature.Suppressed == !valb))
            {
                return; // Do nothing (silently) if no change will happen
            }
            // Unlike Suppress, this uses compOrDoc.Document directly, with no fallback to the root
            // document.
            iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(compOrDoc.Document, ObjectTypeEditScopeEnum.otesFeature);
            feature.Suppressed = !valb;
        }

        public bool get_IsActive(string featureName)
        {
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, string.Empty, featureName, false, "Feature.IsActive");
            if ((feature == null))
            {
                return true;
            }
            return !feature.Suppressed;
        }

        /// <summary>
        /// Unlike the overload taking a component, this one does not ask for a factory document and
        /// writes Suppressed even when the value already matches.
        /// </summary>
        public void set_IsActive(string featureName, bool valb)
        {
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, string.Empty, featureName, false, "Feature.IsActive");
            if ((feature == null))
            {
                return;
            }
            iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(m_rootDoc, ObjectTypeEditScopeEnum.otesFeature);
            feature.Suppressed = !valb;
        }

        /// <summary>
        /// Inverts the value, so set_Suppressed(name, true) becomes set_IsActive(name, false),
        /// which sets Suppressed to true.
        /// </summary>
        public void set_Suppressed(string featureName, bool valb)
        {
            this.set_IsActive(featureName, !valb);
        }

        /// <summary>
        /// A missing feature reads as not suppressed here, because get_IsActive returns true for
        /// it.
        /// </summary>
        public bool get_Suppressed(string featureName)
        {
            return !this.get_IsActive(featureName);
        }

        public void set_Suppressed(object componentOrDocName, string featureName, bool valb)
        {
            this.set_IsActive(componentOrDocName, featureName, !valb);
        }

        public bool get_Suppressed(object componentOrDocName, string featureName)
        {
            return !this.get_IsActive(componentOrDocName, featureName);
        }

        /// <summary>
        /// Same value as get_IsActive; the read side of Activity keeps its meaning even though the
        /// write side below does not take its argument.
        /// </summary>
        public bool get_Activity(object componentOrDocName, string featureName)
        {
            return this.get_IsActive(componentOrDocName, featureName);
        }

        public void set_Activity(object componentOrDocName, string featureName, bool valb)
        {
            // Backward compatibility: valb is not used in set_Activity
            this.set_IsActive(componentOrDocName, featureName, false);
        }

        /// <summary>
        /// Only extrude features give a sketch name: the name of the parent of the extrude profile.
        /// Any other feature type, or a missing feature, gives an empty string.
        /// </summary>
        public string get_Sketch(object componentOrDocName, string featureName)
        {
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.Sketch");
            if ((feature == null))
            {
                return string.Empty;
            }
            if ((feature.Type != Inventor.ObjectTypeEnum.kExtrudeFeatureObject))
            {
                return string.Empty;
            }
            return ((Inventor.ExtrudeFeature)feature).Profile.Parent.Name;
        }

        /// <summary>
        /// The setter body is empty, so assigning a sketch has no effect.
        /// </summary>
        public void set_Sketch(object componentOrDocName, string featureName, string value)
        {
        }

        /// <summary>
        /// The order of checks matters: a part-level source or a null style reads as "As Part"
        /// before the body source is tested, and only a style set on the feature itself reaches
        /// StyleNameUtil.
        /// </summary>
        public string get_Color(object componentOrDocName, string featureName)
        {
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.Color");
            if ((feature == null))
            {
                return string.Empty;
            }
            Inventor.StyleSourceTypeEnum styleSourceType = default(Inventor.StyleSourceTypeEnum);
            Inventor.RenderStyle style = feature.GetRenderStyle(out styleSourceType);
            if (styleSourceType == Inventor.StyleSourceTypeEnum.kPartRenderStyle || style == null)
            {
                return "As Part";
            }
            if (styleSourceType == Inventor.StyleSourceTypeEnum.kBodyRenderStyle)
            {
                return "As Body";
            }
            return StyleNameUtil.StyleName(style, m_stylesInEnglish);
        }

        /// <summary>
        /// Keywords are compared case-insensitively, so "as part" and "AS PART" behave alike. "As
        /// Material" sends the same call as "As Part".
        /// </summary>
        public void set_Color(object componentOrDocName, string featureName, string value)
        {
            Inventor.PartFeature feature = CadDocUtil.GetFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.Color");
            if ((feature == null))
            {
                return;
            }
            try
            {
                if (string.Equals(value, "As Part", System.StringComparison.OrdinalIgnoreCase))
                {
                    feature.SetRenderStyle(Inventor.StyleSourceTypeEnum.kPartRenderStyle, null);
                }
                else if (string.Equals(value, "As Body", System.StringComparison.OrdinalIgnoreCase))
                {
                    feature.SetRenderStyle(Inventor.StyleSourceTypeEnum.kBodyRenderStyle, null);
                }
                else if (string.Equals(value, "As Material", System.StringComparison.OrdinalIgnoreCase))
                {
                    feature.SetRenderStyle(Inventor.StyleSourceTypeEnum.kPartRenderStyle, null);
                }
                else
                {
                    // Any other value is taken as a render style name in the root document, even
                    // when the feature comes from a component. A null result leaves the feature
                    // unchanged.
                    Inventor.RenderStyle style = m_rootDoc.RenderStyles[value];
                    if ((style != null))
                    {
                        feature.SetRenderStyle(Inventor.StyleSourceTypeEnum.kFeatureRenderStyle, style);
                    }
                }
            }
            catch (COMException e)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, FeatureInRuleResources.BadColorName, "Feature.Color", value), e);
            }
        }

        public string get_Color(string featureName)
        {
            return this.get_Color(string.Empty, featureName);
        }

        public void set_Color(string featureName, string value)
        {
            this.set_Color(string.Empty, featureName, value);
        }

        public string get_ThreadType(string featureName)
        {
            return this.get_ThreadType(string.Empty, featureName);
        }

        /// <summary>
        /// Uses the hole-or-thread lookup instead of the general one; an empty string comes back
        /// when that lookup finds nothing.
        /// </summary>
        public string get_ThreadType(object componentOrDocName, string featureName)
        {
            Inventor.PartFeature feature = CadDocUtil.GetHoleOrThreadFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.ThreadType");
            if ((feature == null))
            {
                return string.Empty;
            }
            return CadThreadUtil.GetThreadType(feature);
        }

        public string get_ThreadDesignation(string featureName)
        {
            return this.get_ThreadDesignation(string.Empty, featureName);
        }

        public void set_ThreadDesignation(string featureName, string value)
        {
            this.set_ThreadDesignation(string.Empty, featureName, value);
        }

        public string get_ThreadDesignation(object componentOrDocName, string featureName)
        {
            Inventor.PartFeature feature = CadDocUtil.GetHoleOrThreadFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.ThreadDesignation");
            if ((feature == null))
            {
                return string.Empty;
            }
            return CadThreadUtil.GetThreadDesignation(feature);
        }

        /// <summary>
        /// Only the designation is supplied; the type and class go to SetThreadSpec as empty
        /// strings, and SetThreadSpec decides how those are treated.
        /// </summary>
        public void set_ThreadDesignation(object componentOrDocName, string featureName, string value)
        {
            Inventor.PartFeature feature = CadDocUtil.GetHoleOrThreadFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.ThreadDesignation");
            if ((feature == null))
            {
                return;
            }
            CadThreadUtil.SetThreadSpec(feature, string.Empty, value, string.Empty);
        }

        public string get_ThreadClass(string featureName)
        {
            return this.get_ThreadClass(string.Empty, featureName);
        }

        public void set_ThreadClass(string featureName, string value)
        {
            this.set_ThreadClass(string.Empty, featureName, value);
        }

        public string get_ThreadClass(object componentOrDocName, string featureName)
        {
            Inventor.PartFeature feature = CadDocUtil.GetHoleOrThreadFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.ThreadClass");
            if ((feature == null))
            {
                return string.Empty;
            }
            return CadThreadUtil.GetThreadClass(feature);
        }

        /// <summary>
        /// Same pattern as set_ThreadDesignation, with only the class filled in.
        /// </summary>
        public void set_ThreadClass(object componentOrDocName, string featureName, string value)
        {
            Inventor.PartFeature feature = CadDocUtil.GetHoleOrThreadFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.ThreadClass");
            if ((feature == null))
            {
                return;
            }
            CadThreadUtil.SetThreadSpec(feature, string.Empty, string.Empty, value);
        }

        public void SetThread(string featureName, string threadType, string threadDesignation, string threadClass)
        {
            this.SetThread(string.Empty, featureName, threadType, threadDesignation, threadClass);
        }

        /// <summary>
        /// Sets all three thread parts in one SetThreadSpec call. None of the thread setters touch
        /// the edit scope, unlike the suppression setters.
        /// </summary>
        public void SetThread(object componentOrDocName, string featureName, string threadType, string threadDesignation, string threadClass)
        {
            Inventor.PartFeature feature = CadDocUtil.GetHoleOrThreadFeature(m_rootDoc, componentOrDocName, featureName, false, "Feature.SetThread");
            if ((feature == null))
            {
                return;
            }
            CadThreadUtil.SetThreadSpec(feature, threadType, threadDesignation, threadClass);
        }

        /// <summary>
        /// Write-only. The value is stored on the shared iLogicCentral instance, not on this
        /// object, so it reaches every caller of that scope.
        /// </summary>
        public Inventor.MemberEditScopeEnum MemberEditScope
        {
            set { iLogicCentral.Instance.ModelStatesRulesScope.FeatureMemberEditScope = value; }
        }

        /// <summary>
        /// Read on each get_Color call, so a change takes effect on the next read without
        /// rebuilding this object.
        /// </summary>
        public bool StylesInEnglish
        {
            get { return m_stylesInEnglish; }
            set { m_stylesInEnglish = value; }
        }
    }
}
