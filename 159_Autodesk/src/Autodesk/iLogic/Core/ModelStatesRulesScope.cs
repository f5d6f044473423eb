using System.Collections.Generic;
using Autodesk.iLogic.Runtime;
using Inventor;

namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// Which model states an edit made by a rule applies to. A rule sets the scope it wants
    /// (MemberEditScope in rule code); before an edit the scope is put on the document's model
    /// states, and the document's own scope is put back when the rule is done. Without a scope set
    /// by the rule, the document's scope is left as it is.
    /// </summary>
    internal class ModelStatesRulesScope
    {
        private readonly Dictionary<Document, MemberEditScopeEnum> _originalScopes = new Dictionary<Document, MemberEditScopeEnum>();

        internal MemberEditScopeEnum? ILogicVBMemberEditScope { get; set; }

        /// <summary>
        /// The scope the rule set for parameter edits (Parameter.MemberEditScope); when unset, the
        /// rule's general scope applies.
        /// </summary>
        internal MemberEditScopeEnum? ParameterMemberEditScope { get; set; }

        /// <summary>
        /// The scope the rule set for iProperties edits (iProperties.MemberEditScope).
        /// </summary>
        internal MemberEditScopeEnum? IPropertiesMemberEditScope { get; set; }

        /// <summary>
        /// The scope the rule set for feature edits (Feature.MemberEditScope).
        /// </summary>
        internal MemberEditScopeEnum? FeatureMemberEditScope { get; set; }

        /// <summary>
        /// The scope the rule set for constraint edits (Constraint.MemberEditScope).
        /// </summary>
        internal MemberEditScopeEnum? ConstraintMemberEditScope { get; set; }

        /// <summary>
        /// The scope the rule set for joint edits (Joint.MemberEditScope).
        /// </summary>
        internal MemberEditScopeEnum? JointMemberEditScope { get; set; }

        /// <summary>
        /// An edit meant for all model states is made on the factory document, which holds them.
        /// </summary>
        internal bool IsNeededFactoryDocument(ObjectTypeEditScopeEnum objectType)
        {
            return ScopeFor(objectType) == MemberEditScopeEnum.kEditAllMembers;
        }

        internal void EnsureEditScope(Document doc, ObjectTypeEditScopeEnum objectType)
        {
            MemberEditScopeEnum? wanted = ScopeFor(objectType);
            ModelStates states = ModelStatesOf(doc);
            if (wanted == null || states == null)
                return;

            if (!_originalScopes.ContainsKey(doc))
                _originalScopes[doc] = states.MemberEditScope;
            if (states.MemberEditScope != wanted.Value)
                states.MemberEditScope = wanted.Value;
        }

        internal void RestoreMemberEditScopes()
        {
            foreach (KeyValuePair<Document, MemberEditScopeEnum> pair in _originalScopes)
            {
                ModelStates states = ModelStatesOf(pair.Key);
                if (states != null)
                    states.MemberEditScope = pair.Value;
            }
            _originalScopes.Clear();
            ILogicVBMemberEditScope = null;
            ParameterMemberEditScope = null;
            IPropertiesMemberEditScope = null;
            FeatureMemberEditScope = null;
            ConstraintMemberEditScope = null;
            JointMemberEditScope = null;
        }

        private MemberEditScopeEnum? ScopeFor(ObjectTypeEditScopeEnum objectType)
        {
            switch (objectType)
            {
                case ObjectTypeEditScopeEnum.kParameterEditScope:
                case ObjectTypeEditScopeEnum.kModelStates:
                    return ParameterMemberEditScope ?? ILogicVBMemberEditScope;
                case ObjectTypeEditScopeEnum.kWritingObjTypeEditScope:
                    return IPropertiesMemberEditScope ?? ILogicVBMemberEditScope;
                case ObjectTypeEditScopeEnum.otesFeature:
                    return FeatureMemberEditScope ?? ILogicVBMemberEditScope;
                case ObjectTypeEditScopeEnum.kAnyEditScope:
                    return ConstraintMemberEditScope ?? ILogicVBMemberEditScope;
                case ObjectTypeEditScopeEnum.kJointEditScope:
                    return JointMemberEditScope ?? ILogicVBMemberEditScope;
                default:
                    return ILogicVBMemberEditScope;
            }
        }

        private static ModelStates ModelStatesOf(Document doc)
        {
            switch (doc)
            {
                case PartDocument part: return part.ComponentDefinition?.ModelStates;
                case AssemblyDocument assembly: return assembly.ComponentDefinition?.ModelStates;
                default: return null;
            }
        }
    }
}
