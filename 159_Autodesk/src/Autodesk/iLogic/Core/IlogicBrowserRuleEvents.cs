/*
 * Static events that let iLogic core code ask other parts of the program for the rule being edited
 * or for the browser's copy of a rule, and that notify them of browser reloads and document
 * activation. The Get methods create an argument object, raise the event with a null sender so
 * subscribers can fill it in, and return it. The On methods only raise the event with arguments
 * built from their parameters.
 */
using System;
using Autodesk.iLogic.Core.InventorEvents;

namespace Autodesk.iLogic.Core
{
    internal class IlogicBrowserRuleDataEvents
    {
        internal static event EventHandler<RuleInEditorEventArgs> RuleInEditor;
        internal static event EventHandler<BrowserReloadEventArgs> BrowserReload;
        internal static event EventHandler<DocumentActivatedEventArgs> DocumentActivated;
        internal static event EventHandler<RuleInBrowserEventArgs> RuleInBrowser;
        
        /// <summary>
        /// If no handler is attached, or none sets Document and Rule, both come back null.
        /// </summary>
        internal static RuleInEditorEventArgs GetRuleInEditor()
        {
            RuleInEditorEventArgs e = new RuleInEditorEventArgs();
            RuleInEditor?.Invoke(null, e);
            return e;
        }

        internal static void OnBrowserReload(
            Inventor.Document doc,
            TransactionEventArgs transactionEventArgs,
            bool isUndo)
        {
            BrowserReload?.Invoke(null, new BrowserReloadEventArgs(doc, transactionEventArgs, isUndo));
        }

        /// <summary>
        /// Subscribers receive the rule getter itself rather than a rule, so they choose which
        /// names to look up.
        /// </summary>
        internal static void OnDocumentActivated(Inventor.Document doc, Func<string, global::iLogic.ILmiRule> ruleGetter)
        {
            DocumentActivated?.Invoke(null, new DocumentActivatedEventArgs(doc, ruleGetter));
        }

        /// <summary>
        /// The caller reads RuleFromBrowser afterwards; it stays null unless a handler sets it,
        /// while InputRule and Document carry the request.
        /// </summary>
        internal static RuleInBrowserEventArgs GetRuleInBrowser(Inventor.Document doc, global::iLogic.ILmiRule rule)
        {
            RuleInBrowserEventArgs e = new RuleInBrowserEventArgs(doc, rule);
            RuleInBrowser?.Invoke(null, e);
            return e;
        }
    }

    

  

    /// <summary>
    /// The settable properties are what RuleInEditor handlers fill in.
    /// </summary>
    internal class RuleInEditorEventArgs : EventArgs
    {
        internal Inventor.Document Document { get; set; }
        internal global::iLogic.ILmiRule Rule { get; set; }
    }

    /// <summary>
    /// The properties are read-only after construction; IsUndo tells handlers whether the reload
    /// comes from an undo.
    /// </summary>
    internal class BrowserReloadEventArgs : EventArgs
    {
        internal Inventor.Document Document { get; private set; }
        internal TransactionEventArgs TransactionEventArgs { get; private set; }
        internal bool IsUndo { get; private set; }

        internal BrowserReloadEventArgs(Inventor.Document document, TransactionEventArgs transactionEventArgs, bool isUndo)
        {
            Document = document;
            TransactionEventArgs = transactionEventArgs;
            IsUndo = isUndo;
        }
    }

    internal class DocumentActivatedEventArgs : EventArgs
    {
        internal Inventor.Document Document { get; private set; }
        internal Func<string, global::iLogic.ILmiRule> GetRule { get; private set; }

        internal DocumentActivatedEventArgs(Inventor.Document document, Func<string, global::iLogic.ILmiRule> ruleGetter)
        {
            Document = document;
            GetRule = ruleGetter;
        }
    }

    internal class RuleInBrowserEventArgs : EventArgs
    {
        internal RuleInBrowserEventArgs(Inventor.Document doc, global::iLogic.ILmiRule rule)
        {
            Document = doc;
            InputRule = rule;
        }

        internal global::iLogic.ILmiRule InputRule { get; }
        internal Inventor.Document Document { get; }
        internal global::iLogic.ILmiRule RuleFromBrowser { get; set; }
    }
}
