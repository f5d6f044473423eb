using iLogic;
using System;
using System.Linq;
using Autodesk.iLogic;
using Autodesk.iLogic.Core.AssetLibraries;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.Types;
using Inv = Autodesk.iLogic.Interfaces;
using Invent = Inventor;

namespace Autodesk.iLogic.Core.ForRuleCode
{
    /// <summary>
    ///  ManagedAssembly is a ref counted encapsulation of an Inventor AssemblyDocument object that provides access to 
    ///  Inventor Assembly API features.
    /// </summary>
    /// <remark>
    ///  The ManagedAssembly object's implementation provides the following distinct services:
    ///    1. Manages how the Inventor API manages immediate vs deferred Constraints updates.
    ///    2. Provides access to managed sub-objects of the AssemblyDocument, such as the Components collection. 
    ///       These managed objects automatically enforce complex behaviors to coordinate data to/from the Inventor API.
    ///    3. Provides the framework for coordinating add/remove/modify multiple objects in the Assembly with regard to
    ///       bookend grouping (BeginManage/EndManage), subsequent deletion and updating of earlier out-dated versions of 
    ///       the same logical objects managed by the same iLogic rule.
    /// </remark>
    public class ManagedAssembly : IManagedAssembly
    {
        // Inventor Assembly object.
        private readonly Inventor.AssemblyDocument m_doc;

        // app object.
        private readonly Inventor.InventorServerObject App;

        // initial ImmediateConstraint state, to be restored when the associated Document is done with iLogic.
        private readonly bool m_initialImmediateConstraints;

        // managed sub-objects.
        private ManagedComponents        m_managedComponents;

        private global::iLogic.ManagedConstraints m_assemblyConstraints;
        private ManagedPatterns          m_managedPatterns;

        // managed object support for multiple object types via object distinct BeginManage/EndManage pairs. 
        private global::iLogic.AssemblyManager m_assemblyManager;

        // iLogic rule invoking the this ManagedAssembly instance.
        private readonly string    m_ruleInternalName;

        // geometry helper methods.
        private IGeometry         m_geometry;

        // iLogic rule engine supplied "host" instance.
        private readonly IAssetNameLanguageProvider m_ruleHost;

        // If document is not valid, then we need to record some cached data for eventual exception.
        private readonly String m_failedInitDoc;

        /// <summary>
        /// Constructs a ManagedAssembly instance
        /// </summary>
        public ManagedAssembly(
            Invent.Document doc,
            Invent.InventorServerObject app,
            string ruleInternalName,
            Autodesk.iLogic.Interfaces.IAssetNameLanguageProvider ruleHost)
        {
            App = app;
            m_ruleInternalName = ruleInternalName;
            m_ruleHost = ruleHost;

            if (doc.DocumentType == Invent.DocumentTypeEnum.kAssemblyDocumentObject)
            {
                m_doc = doc as Inventor.AssemblyDocument;
                // The current deferred-update setting is captured before it is switched off, so
                // ResetImmediateConstraints can put it back later. Reversing these two lines would
                // record false as the initial state.
                m_initialImmediateConstraints = ImmediateConstraints;
                // Constraint solving is deferred for the whole time the rule works on the
                // assembly, so that many edits do not each trigger a solve.
                ImmediateConstraints = false;
            }
            else
            {
                // A non-assembly document is not rejected here. The message is kept and thrown as
                // an ArgumentException on the first access to Document, so construction itself
                // never fails for the wrong document type.
                m_doc = null;
                m_failedInitDoc = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ExceptionMsgs.DocumentIsNotAnAssembly, "ThisAssembly", doc.DisplayName);
            }
        }

        /// <summary>
        ///  Access to underlying Inventor AssemblyDocument object.
        /// </summary>
        public Inventor.AssemblyDocument Document
        {
            get
            {
                if (m_doc == null)
                    throw new ArgumentException(m_failedInitDoc);
                return m_doc;
            }
        }

        internal Boolean IsValid 
        {
            get
            {
                try
                {
                    // Reading Open on a closed or released document can throw, so any failure is
                    // reported as not valid instead of being propagated.
                    return (m_doc != null && m_doc.Open);
                }
                catch
                {
                    return false;
                }
            }
        }

        #region Managed sub-objects

        /// <summary>
        /// IManagedComponents.
        /// </summary>
        public IManagedComponents Components
        {
            get { return ManagedComponents; }
        }

        private ManagedComponents ManagedComponents
        {
            get
            {
                if (m_managedComponents == null)
                {
                    m_managedComponents = new ManagedComponents(Document, App, this);
                }

                return m_managedComponents;
            }
        }

        /// <summary>
        /// IManagedPatterns.
        /// </summary>
        public IManagedPatterns Patterns
        {
            get { return ManagedPatterns; }
        }

        private ManagedPatterns ManagedPatterns
        {
            get
            {
                if (m_managedPatterns == null)
                {
                    m_managedPatterns = new ManagedPatterns(Document, App, this);
                }
                return m_managedPatterns;
            }
        }

        /// <summary>
        /// IManagedConstraints.
        /// </summary>
        public IManagedConstraints Constraints
        {
            get { return ManagedConstraints; }
        }
        
        /// <summary>
        /// IGeometry.
        /// </summary>
        public IGeometry Geometry 
        {
            get
            {
                if (m_geometry == null)
                {
                    m_geometry = new Autodesk.iLogic.Runtime.Geometry(Document as Invent.Document, App);
                }
                return m_geometry;
            }
        }

        private global::iLogic.ManagedConstraints ManagedConstraints
        {
            get
            {
                if (m_assemblyConstraints == null)
                {
                    m_assemblyConstraints = new global::iLogic.ManagedConstraints(Document as Invent.Document, this);
                }

                return m_assemblyConstraints;
            }
        }

        internal global::iLogic.AssemblyManager AssemblyManager
        {
            get
            {
                if (m_assemblyManager == null)
                {
                    m_assemblyManager = new global::iLogic.AssemblyManager(m_ruleInternalName, Document as Invent.Document);
                }
                return m_assemblyManager;
            }
        }

        #endregion

        /// <summary>
        /// Answers true iff Document is being manipulated by an external code block, as opposed to a "real" iLogic rule implemented as an iLogicRule.
        /// </summary>
        private Boolean IsExternalRule
        {
            get {return m_ruleInternalName == null; }
        }

        #region Assembly behavior controls

        /// <summary>
        /// Convenience alias for the inverse of the application's deferred update option.
        /// </summary>
        public Boolean ImmediateConstraints 
        {
            get
            {
                return !App.AssemblyOptions.DeferUpdate;
            }

            set
            {
                // The application option is written only when it differs from the requested state.
                // DeferUpdate is the inverse of ImmediateConstraints, so equal values mean a
                // change is needed.
                if (App.AssemblyOptions.DeferUpdate == value)
                {
                    App.AssemblyOptions.DeferUpdate = !value;
                }
            }
        }

        private void ResetImmediateConstraints()
        {
            // When construction failed, no initial state was recorded and the option was never
            // changed, so there is nothing to restore.
            if (m_doc != null)
            {
                ImmediateConstraints = m_initialImmediateConstraints;
            }
        }

        #endregion

        #region Manage/EndManage methods

        /// <summary>
        ///  Part of a resource allocation pair where subsequent work should be delimited by BeginManage/EndManage.
        /// </summary>
        /// <param name="groupName">Optional identifier, useful when you need to support nesting of Manage groups.</param>
        /// <exception cref="ArgumentException">If BeginManage already called and the matching EndManage has not been called.</exception>
        /// <exception cref="ArgumentException">If groupName is null or empty for an external rule.</exception>
        public void BeginManage(string groupName = "")
        {
            // Manage groups cannot be nested. A second BeginManage before the matching EndManage
            // is rejected, whatever the group name.
            if (AssemblyManager.IsManageActive)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ExceptionMsgs.ManageNotNested));
            }

            if (groupName == null)
            {
                groupName = string.Empty;
            }
            else
            {
                // Names are trimmed, so "  A " and "A" count as the same group here and in
                // EndManage.
                groupName = groupName.Trim();
            }

            // An external rule has no internal rule name to tell its managed items apart, so it
            // must supply a non-empty group name. Null, empty or whitespace-only names all fail
            // here.
            if (IsExternalRule && groupName == string.Empty)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ExceptionMsgs.ManageNameEmpty));
            }

            // The call's result is taken as a duplicate here: when it returns true, BeginManage
            // throws ManageNameDuplicate.
            if (AssemblyManager.IsUniqueManageGroupName(groupName))
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ExceptionMsgs.ManageNameDuplicate, groupName));
            }

            AssemblyManager.BeginManage(groupName);
        }

        /// <summary>
        ///  Part of resource allocation pair where earlier work is complete and any "old" (same rule, but out of date) results 
        ///  should be found while working on Document and deleted before allowing Document resources to be serialized
        /// </summary>
        /// <param name="groupName">Optional identifier, useful when you need to support nesting of Manage groups.</param>
        /// <exception cref="ArgumentException">If BeginManage wasn't called or its matching EndManage was already called.</exception>
        /// <exception cref="ArgumentException">If groupName doesn't match the matching BeginManage argument.</exception>
        public void EndManage(string groupName = "")
        {
            if (!AssemblyManager.IsManageActive)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ExceptionMsgs.ManageMissingBegin, groupName));
            }

            if (groupName == null)
            {
                groupName = string.Empty;
            }
            else
            {
                groupName = groupName.Trim();
            }

            // An empty name closes whichever group is active. A non-empty name must match the
            // active group, ignoring case, so "Doors" closes "DOORS".
            if (string.Empty != groupName && !string.Equals(groupName, AssemblyManager.ActiveManageGroupName, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ExceptionMsgs.ManageNameInconsistency, groupName, AssemblyManager.ActiveManageGroupName));
            }

            AssemblyManager.EndManage();
        }

        internal void CleanManagedItems()
        {
            // All cleanup deletions run inside one transaction. On failure it is aborted and the
            // exception is rethrown. EndTxn in finally still runs after the abort and receives txn
            // by ref.
            Invent.Transaction txn = global::iLogic.TransactionUtil.StartTxn(Document as Invent.Document, TransactionNames.ManagedAssemblyCleanManagedItems, false);
            try
            {
                AssemblyManager.CleanManagedItems(Document);
            }
            catch
            {
                global::iLogic.TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                global::iLogic.TransactionUtil.EndTxn(ref txn, true);
            }

            // This must be read before the reset. It is true when updates are still deferred,
            // meaning the reset may switch to immediate mode and leave pending changes unsolved.
            bool immediateChange = !ImmediateConstraints;
            ResetImmediateConstraints();
            // The document is updated only when deferral is being lifted and the document reports
            // that it needs one. This avoids an extra recompute in other cases.
            if (immediateChange && Document.RequiresUpdate)
            {
                global::iLogic.CadDocUtil.UpdateDoc(Document as Invent.Document, App as Invent.Application);
            }
        }
        #endregion

        internal void ResetOptions()
        {
            ResetImmediateConstraints();
        }

        #region Private methods to expose and lazy initialize locale info

        /// <summary>
        /// AssetNameLanguage is a ALL CAPS three letter language identifier, used to disambiguate Asset names when issuing
        /// Asset Library searches from within Rule Code.
        /// </summary>
        internal string AssetNameLanguage
        {
            get
            {
                // The language is held by the rule host, not this object, so a value set through
                // one ManagedAssembly is seen by any other that uses the same host.
                return m_ruleHost.AssetNameLanguage;
            }
        }

        /* See Autodesk.iLogic.Core.AssetLibraries.AssetFinder.FindLibraryAsset2 & DocumentRuleListUtil.RuleThreeLetterLanguage methods.
         */
        /// <summary>
        ///  Convenience method to hide the details of client class use of Autodesk.iLogic.Core.AssetLibraries.AssetFinder.GetAppearanceAsset method.
        /// </summary>
        public AssetWrapper GetAppearanceAsset(String assetName)
        {
            EnsureAssetNameLanguage();
            return Autodesk.iLogic.Core.AssetLibraries.AssetFinder.GetAppearanceAsset(App, Document, assetName, null, AssetNameLanguage);
        }

        /// <summary>
        ///  Convenience method to hide the details of client class use of Autodesk.iLogic.Core.AssetLibraries.AssetFinder.GetAppearanceAsset method.
        /// </summary>
        public AssetWrapper GetAppearanceAsset(String assetName, String libraryName)
        {
            EnsureAssetNameLanguage();
            return Autodesk.iLogic.Core.AssetLibraries.AssetFinder.GetAppearanceAsset(App, Document, assetName, libraryName, AssetNameLanguage);
        }

        /// <summary>
        /// Unlike IsExternalRule, this also treats an empty internal name as external.
        /// </summary>
        internal Boolean RuleIsExternal
        {
            get { return string.IsNullOrEmpty(m_ruleInternalName); }
        }

        private void EnsureAssetNameLanguage()
        {
            // if AssetNameLanguage is not set yet, then attempt to initialize it on behalf of Rule Code.
            if (string.IsNullOrEmpty(AssetNameLanguage) && !RuleIsExternal)
            {
                string rtl = global::iLogic.RuleStorage.DocumentRuleListUtil.RuleThreeLetterLanguage(Document as Invent.Document, App, false);

                // set it if it's any good.
                if (!string.IsNullOrEmpty(rtl))
                {
                    m_ruleHost.AssetNameLanguage = rtl;
                }
            }
        }
        #endregion
    }
}
