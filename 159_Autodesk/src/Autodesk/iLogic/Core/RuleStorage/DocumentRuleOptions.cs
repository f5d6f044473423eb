/*
 * Reads and writes a per-document preference for running rules in browser order. The value is
 * stored as an integer attribute, 1 or 0, in a named attribute set on the document.
 * DocumentRuleOptions caches the value on first read and writes it through on set. A missing set,
 * a missing attribute or a non-integer attribute all read as "not set".
 * BrowserOrderRuleOptionSetter makes a change inside a transaction and, after storing the new
 * value, marks the document's rules that have FireOthersImmediately set for regeneration.
 */
using System;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Common.Utility;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.RuleStorage
{
    /// <summary>
    /// This class provides access to per-document (file) rule manager options.
    /// These options are stored in the document's internal attributes storage.
    /// </summary>
    internal class DocumentRuleOptions
    {
        private const string AttributeSetName = "iLogicDocumentRuleOptions";
        private const string RuleOrderSetName = "iLogicRuleRunningOrder";

        private readonly Document _doc;

        /// <summary>
        /// The stored value can be null even after it has been looked up, so _gotPreferBrowserOrder
        /// records separately that the attributes were already read.
        /// </summary>
        private bool? _preferBrowserOrder;
        private bool _gotPreferBrowserOrder;

        internal DocumentRuleOptions(Document doc)
        {
            _doc = doc;
        }

        internal bool PreferRunningInBrowserOrder
        {
            get
            {
                if (!this._gotPreferBrowserOrder)
                {
                    this._preferBrowserOrder = this.GetPreferRunningInBrowserOrder();
                    this._gotPreferBrowserOrder = true;
                }
                // A preference that was never stored reads as false.
                return this._preferBrowserOrder.GetValueOrDefault();
            }
            set
            {
                this._preferBrowserOrder = new bool?(value);
                this._gotPreferBrowserOrder = true;
                this.SetPreferRunningInBrowserOrder(value);
            }
        }

        private AttributeSet GetAttributeSet()
        {
            AttributeSets es = _doc.AttributeSets;
            AttributeSet result = null;
            // The name is checked before get_Item, so a document without the set gives null
            // instead of a lookup.
            if (es.get_NameIsUsed(AttributeSetName))
            {
                result = es.get_Item(AttributeSetName);
            }
            return result;
        }

        private AttributeSet EnsureAttributeSet()
        {
            AttributeSet result;
            // The attribute set is created only on the first write, so reading alone never adds it
            // to the document.
            if ((result = GetAttributeSet()) is null)
            {
                result = _doc.AttributeSets.Add(AttributeSetName);
            }
            return result;
        }

        internal bool? GetPreferRunningInBrowserOrder()
        {
            AttributeSet attribSet = GetAttributeSet();
            if (attribSet == null) return null;
            if (attribSet.get_NameIsUsed(RuleOrderSetName))
            {
                Inventor.Attribute at = attribSet.get_Item(RuleOrderSetName);
                if (at.ValueType == ValueTypeEnum.kIntegerType)
                {
                    // Only 1 means true; for example, a stored 2 reads as false.
                    return Convert.ToInt32(at.Value) == 1;
                }
            }
            return null;
        }

        private void EnsureRunningInBrowserOrderAttribute(AttributeSet attribSet, bool value)
        {
            Inventor.Attribute at = null;
            if (attribSet.get_NameIsUsed(RuleOrderSetName))
            {
                at = attribSet.get_Item(RuleOrderSetName);
                // An attribute with the wrong value type is deleted, and then added again below as
                // an integer.
                if (at.ValueType != ValueTypeEnum.kIntegerType)
                {
                    at.Delete();
                    at = null;
                }
                else
                {
                    int newValue = value ? 1 : 0;
                    // Writes only when the value changes, which leaves the document untouched when
                    // it already matches.
                    if ((int)at.Value != newValue)
                    {
                        at.Value = newValue;
                    }
                }
            }
            if (at == null)
            {
                attribSet.Add(RuleOrderSetName, ValueTypeEnum.kIntegerType, value ? 1 : 0);
            }
        }

        internal void SetPreferRunningInBrowserOrder(bool value)
        {
            EnsureRunningInBrowserOrderAttribute(EnsureAttributeSet(), value);
        }

        internal void SetDefaultPreferRunningInBrowserOrder()
        {
            // Writes true only when nothing is stored, so an explicit stored false is kept.
            bool? pref = GetPreferRunningInBrowserOrder();
            if (pref.HasValue == false)
            {
                // Set default value, to prevent random browser/arbitrary per-run order selection the next time
                SetPreferRunningInBrowserOrder(true);
            }
        }
    }

    internal class BrowserOrderRuleOptionSetter
    {
        internal static void SetPreferRunningInBrowserOrder(Document document, bool preferBrowserOrder)
        {
            DocumentRuleOptions opts = new DocumentRuleOptions(document);
            bool? isSetAlready = opts.GetPreferRunningInBrowserOrder();
            // The transaction is skipped when the stored value already matches; an unset value is
            // always written.
            if (isSetAlready.HasValue == false || isSetAlready.Value != preferBrowserOrder)
            {
                Transaction ta = TransactionUtil.StartTxn(document, TransactionNames.RuleRunningOrder, false);
                try
                {
                    opts.SetPreferRunningInBrowserOrder(preferBrowserOrder);
                    RuleRegenerationMarker marker = new RuleRegenerationMarker(document);
                    // Rules that fire others immediately are marked so that their code is
                    // regenerated on their next run.
                    marker.MarkForRegeneration(r => r.RuleOptions.FireOthersImmediately);
                }
                catch
                {
                    TransactionUtil.AbortTxn(ref ta);
                }
                finally
                {
                    TransactionUtil.EndTxn(ref ta, true);
                }
            }
        }
    }
}
