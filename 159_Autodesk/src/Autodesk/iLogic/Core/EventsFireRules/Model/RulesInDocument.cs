/*
 * Holds the name and codeblock flag of each rule stored in an Inventor document, either wrapping a
 * given list or reading them from the document through DocumentRuleList.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Inventor;

namespace Autodesk.iLogic.Core.EventsFireRules.Model
{

  public class RulesInDocumentSource
  {
    public RulesInDocumentSource(IList<RuleInDocument> rules)
    {
      // Collection<T> wraps the passed list instead of copying it, so later changes to that list
      // show through Rules.
      Rules = new Collection<RuleInDocument>(rules);
    }
    public RulesInDocumentSource(Document doc)
    {
      Rules = new Collection<RuleInDocument>();

      var documentRules = new global::iLogic.RuleStorage.DocumentRuleList(doc);
      // The rule list is enumerated only when HasRules is true; otherwise Rules stays an empty
      // collection, never null.
      if (documentRules.HasRules)
      {
        foreach (global::iLogic.RuleStorage.RuleInDocument rule in documentRules)
        {
          Rules.Add(new RuleInDocument(rule.Name, rule.IsCodeblocks));
        }
      }
    }
    public Collection<RuleInDocument> Rules { get; }
  }

  public class RuleInDocument
  {
    public RuleInDocument(string name, bool isCodeblocks)
    {
      Name = name;
      IsCodeblocks = isCodeblocks;
    }

    public string Name { get; private set; }
    public bool IsCodeblocks { get; private set; }
  }
}
