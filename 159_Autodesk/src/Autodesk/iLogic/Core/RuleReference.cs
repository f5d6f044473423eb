using Autodesk.iLogic.Common;
using iLogic;
using iLogic.RuleStorage;

namespace Autodesk.iLogic.Core
{
    public class RuleReference
    {
        public string Name { get; private set; }

        /// <summary>
        /// This is an internal name used to uniquely identify a Rule stored in a document.
        /// Not all Rules have a stable ID
        /// </summary>
        public string StableId { get; private set; }

        public RuleReference(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Rules loaded from files become ExternalRuleReference carrying the file path; all others
        /// use the base type.
        /// </summary>
        internal static RuleReference CreateRuleReference(ILmiRule rule)
        {
            var ruleInFile = rule as LmiRuleInFile;
            if (ruleInFile != null)
            {
                return new ExternalRuleReference(ruleInFile);
            }
            else
            {
                var ruleInDoc = rule as RuleInDocument;
                return new RuleReference(rule.Name)
                {
                    StableId = ruleInDoc == null ? null : ruleInDoc.InternalName
                };
            }
        }
    }

    public class ExternalRuleReference : RuleReference
    {
        /// <summary>The rule file name with a full path</summary>
        public string FilePath { get; private set; }

        internal ExternalRuleReference(LmiRuleInFile ruleInFile)
            : base(ruleInFile.Name)
        {
            // FilePath is taken from the rule's FileName, which this type documents as the full
            // path.
            this.FilePath = ruleInFile.FileName;
        }
    }
}
