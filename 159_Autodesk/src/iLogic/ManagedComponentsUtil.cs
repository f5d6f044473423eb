/*
 * Stores and removes manage markers on Inventor assembly objects as attribute sets, and deletes or
 * unmarks the objects those sets belong to. Occurrences and patterns each get their own set name,
 * constraints and iMate results share one, and any other object gets a generic name. Each set
 * holds a group-name attribute and, for internal rules, a rule-name attribute. The typed
 * GetManageAttributeSet overloads find or create the set, AddManageAttributes writes the names
 * only once, and document-wide searches use a wildcard set name to find every kind at once.
 * UnmanageItem and UnmanageListOfPatterns walk from a set back to its owner through
 * GetParentObject, delete the owner, then delete the attributes.
 */
using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.Core;
using InvAPI = Inventor;
using System;
using System.Collections.Generic;

namespace iLogic
{
   /// <summary>
   /// For the Manage API functions
   /// </summary>
   internal static class ManagedComponentsUtil
   {
      /// <summary>
      /// The trailing asterisk acts as a wildcard for FindAttributeSets, so one search matches the
      /// occurrence, pattern, constraint and item set names.
      /// </summary>
      private const string ManagedAttSetName = "iLogicManaged*";
      private const string ManagedOccAttSetName = "iLogicManagedOccurrence";
      private const string ManagedPattAttSetName = "iLogicManagedPattern";
      /// <summary>
      /// Shared by AssemblyConstraint and iMateResult, so UnmanageItem has to try both types for a
      /// set with this name.
      /// </summary>
      private const string ManagedConAttSetName = "iLogicManagedConstraint";
      private const string ManagedItemAttSetName = "iLogicManagedItem";
      private const string ManagedGroupNameAttName = "iLogicGroupName";
      private const string ManagedRuleNameAttName = "iLogicRuleName";

      /// <summary>
      /// Returns the occurrence's existing set, creates it only when createIfNotFound is true, and
      /// otherwise returns null; a null occurrence or a null collection also yields null. The other
      /// typed overloads follow the same steps with their own set name.
      /// </summary>
      internal static InvAPI.AttributeSet GetManageAttributeSet
         (InvAPI.ComponentOccurrence occ, bool createIfNotFound = false)
      {
         if (occ == null)
         {
            return null;
         }

         InvAPI.AttributeSets attSets = occ.AttributeSets;
         if (attSets == null)
         {
            return null;
         }

         if (attSets.NameIsUsed[ManagedOccAttSetName])
         {
            return attSets[ManagedOccAttSetName];
         }

         if (createIfNotFound)
         {
            return attSets.Add(ManagedOccAttSetName, false);
         }

         return null;
      }

      internal static InvAPI.AttributeSet GetManageAttributeSet
         (InvAPI.OccurrencePattern patt, bool createIfNotFound = false)
      {
         if (patt == null)
         {
            return null;
         }

         InvAPI.AttributeSets attSets = patt.AttributeSets;
         if (attSets == null)
         {
            return null;
         }

         if (attSets.NameIsUsed[ManagedPattAttSetName])
         {
            return attSets[ManagedPattAttSetName];
         }

         if (createIfNotFound)
         {
            return attSets.Add(ManagedPattAttSetName, false);
         }

         return null;
      }
      
      internal static InvAPI.AttributeSet GetManageAttributeSet
         (InvAPI.AssemblyConstraint constraint, bool createIfNotFound = false)
      {
         if (constraint == null)
         {
            return null;
         }

         InvAPI.AttributeSets attSets = constraint.AttributeSets;
         if (attSets == null)
         {
            return null;
         }

         if (attSets.NameIsUsed[ManagedConAttSetName])
         {
            return attSets[ManagedConAttSetName];
         }

         if (createIfNotFound)
         {
            return attSets.Add(ManagedConAttSetName, false);
         }

         return null;
      }

      /// <summary>
      /// iMate results use the constraint set name rather than a name of their own.
      /// </summary>
      internal static InvAPI.AttributeSet GetManageAttributeSet
         (InvAPI.iMateResult imateResult, bool createIfNotFound = false)
      {
         if (imateResult == null)
         {
            return null;
         }

         InvAPI.AttributeSets attSets = imateResult.AttributeSets;
         if (attSets == null)
         {
            return null;
         }

         if (attSets.NameIsUsed[ManagedConAttSetName])
         {
            return attSets[ManagedConAttSetName];
         }

         if (createIfNotFound)
         {
            return attSets.Add(ManagedConAttSetName, false);
         }

         return null;
      }

      /// <summary>
      /// Chosen when the argument's static type is object or dynamic, as in the object overloads
      /// below. AttributeSets is bound at run time, so the object must expose that property, and
      /// the set always uses the generic item name.
      /// </summary>
      internal static InvAPI.AttributeSet GetManageAttributeSet
         (dynamic item, bool createIfNotFound = false)
      {
         // Note: it was run time problem only for iMate, but I don't know what other types can be, so allow all.
         if (item == null)
         {
            return null;
         }

         InvAPI.AttributeSets attSets = item.AttributeSets;
         if (attSets == null)
         {
            return null;
         }

         if (attSets.NameIsUsed[ManagedItemAttSetName])
         {
            return attSets[ManagedItemAttSetName];
         }

         if (createIfNotFound)
         {
            return attSets.Add(ManagedItemAttSetName, false);
         }

         return null;
      }
      
      /// <summary>
      /// Null means the item carries no manage marker; an empty string is a stored unnamed group,
      /// which callers report differently.
      /// </summary>
      internal static string GetGroupName(InvAPI.AttributeSet attSet)
      {
         if (attSet == null)
         {
            return null;
         }

         if (false == attSet.NameIsUsed[ManagedGroupNameAttName])
         {
            return null;
         }

         return attSet[ManagedGroupNameAttName].Value as string;
      }

      /// <summary>
      /// Returns null when there is no rule-name attribute, which is how items managed with a null
      /// or empty rule name are stored.
      /// </summary>
      internal static string GetRuleName(InvAPI.AttributeSet attSet)
      {
         if (attSet == null)
         {
            return null;
         }

         if (false == attSet.NameIsUsed[ManagedRuleNameAttName])
         {
            return null;
         }

         return attSet[ManagedRuleNameAttName].Value as string;
      }
      
      /// <summary>
      /// Creates the occurrence's set if needed and passes the occurrence's own name along with the
      /// group and rule names.
      /// </summary>
      internal static void AddManageAttributes
         (InvAPI.ComponentOccurrence occ, string groupName, string internalRuleName, InvAPI.Document document)
      {
         AddManageAttributes(GetManageAttributeSet(occ, true), groupName, internalRuleName, occ.Name, document);
      }

      internal static void AddManageAttributes
         (InvAPI.OccurrencePattern patt, string groupName, string internalRuleName, InvAPI.Document document)
      {
         AddManageAttributes(GetManageAttributeSet(patt, true), groupName, internalRuleName, patt.Name, document);
      }

      internal static void AddManageAttributes
         (InvAPI.AssemblyConstraint constraint, string groupName, string internalRuleName, InvAPI.Document document)
      {
         AddManageAttributes(GetManageAttributeSet(constraint, true), groupName, internalRuleName, constraint.Name, document);
      }

      internal static void AddManageAttributes
         (InvAPI.iMateResult imateResult, string groupName, string internalRuleName, InvAPI.Document document)
      {
         AddManageAttributes(GetManageAttributeSet(imateResult, true), groupName, internalRuleName, imateResult.Name, document);
      }

      // Note: this is what we need for iMate at run-time problem
      internal static void AddManageAttributes
         (object item, string itemName, string groupName, string internalRuleName, InvAPI.Document document)
      {
         // The static type object routes this call to the dynamic GetManageAttributeSet overload,
         // so the generic item set name is used whatever the runtime type is.
         AddManageAttributes(GetManageAttributeSet(item, true), groupName, internalRuleName, itemName, document);
      }

      /// <summary>
      /// Writes only when the set has no group name yet, so the first rule and group that managed
      /// an item stay recorded and later calls leave it unchanged. The set itself was already
      /// created by the caller. An empty internal rule name stores no rule-name attribute, and an
      /// empty group name is stored as is, marking an unnamed group.
      /// </summary>
      private static void AddManageAttributes
         (InvAPI.AttributeSet attSet, string groupName, string internalRuleName, string itemName, InvAPI.Document document)
      {
         if (attSet == null)
         {
            return;
         }

         string originalGroupName = GetGroupName(attSet);
         if (originalGroupName == null)
         {
            if (false == string.IsNullOrEmpty(internalRuleName))
            {
               attSet.Add(ManagedRuleNameAttName, InvAPI.ValueTypeEnum.kStringType, internalRuleName);
            }
            attSet.Add(ManagedGroupNameAttName, InvAPI.ValueTypeEnum.kStringType, groupName);
         }
      }

      /// <summary>
      /// Uses the lookup without creation, so an occurrence that was never marked is left
      /// untouched.
      /// </summary>
      internal static void DeleteManageAttributes(InvAPI.ComponentOccurrence occ)
      {
         DeleteManageAttributes(GetManageAttributeSet(occ));
      }

      internal static void DeleteManageAttributes(InvAPI.OccurrencePattern patt)
      {
         DeleteManageAttributes(GetManageAttributeSet(patt));
      }

      internal static void DeleteManageAttributes(InvAPI.AssemblyConstraint constraint)
      {
         DeleteManageAttributes(GetManageAttributeSet(constraint));
      }

      internal static void DeleteManageAttributes(InvAPI.iMateResult imateResult)
      {
         DeleteManageAttributes(GetManageAttributeSet(imateResult));
      }

      // Note: this is what we need for iMate at run-time problem
      internal static void DeleteManageAttributes(object item)
      {
         DeleteManageAttributes(GetManageAttributeSet(item));
      }

      /// <summary>
      /// Deletes both name attributes before deleting the set itself; a null set is ignored.
      /// </summary>
      internal static void DeleteManageAttributes(InvAPI.AttributeSet attSet)
      {
         if (attSet == null)
         {
            return;
         }

         if (attSet.NameIsUsed[ManagedGroupNameAttName])
         {
            attSet[ManagedGroupNameAttName].Delete();
         }
         if (attSet.NameIsUsed[ManagedRuleNameAttName])
         {
            attSet[ManagedRuleNameAttName].Delete();
         }
         attSet.Delete();
      }

      /// <summary>
      /// With the default empty rule name, Type.Missing is passed as the value, so sets with any
      /// rule-name value match. Otherwise only sets whose rule-name attribute equals ruleName are
      /// returned. A null document gives null.
      /// </summary>
      internal static InvAPI.AttributeSetsEnumerator GetManagedAttributeSets(InvAPI.Document doc, string ruleName="")
      {
         if (doc == null)
         {
            return null;
         }

         if (string.Empty == ruleName)
         {
            return doc.AttributeManager.FindAttributeSets(ManagedAttSetName, ManagedRuleNameAttName, Type.Missing);
         }

         return doc.AttributeManager.FindAttributeSets(ManagedAttSetName, ManagedRuleNameAttName, ruleName);
      }

      /// <summary>
      /// Searches every managed set kind for a group-name attribute equal to groupName; a null
      /// document gives null.
      /// </summary>
      internal static InvAPI.AttributeSetsEnumerator GetManagedGroupAttributeSets(InvAPI.Document doc, string groupName)
      {
         if (doc == null)
         {
            return null;
         }

         return doc.AttributeManager.FindAttributeSets(ManagedAttSetName, ManagedGroupNameAttName, groupName);
      }

      /// <summary>
      /// These three predicates only compare the set's name and do not read the stored rule or
      /// group.
      /// </summary>
      internal static bool IsManagedConstraint(InvAPI.AttributeSet attSet)
      {
         if (attSet == null)
         {
            return false;
         }

         return attSet.Name == ManagedConAttSetName;
      }

      internal static bool IsManagedPattern(InvAPI.AttributeSet attSet)
      {
         if (attSet == null)
         {
            return false;
         }

         return attSet.Name == ManagedPattAttSetName;
      }

      internal static bool IsManagedOccurrence(InvAPI.AttributeSet attSet)
      {
         if (attSet == null)
         {
            return false;
         }

         return attSet.Name == ManagedOccAttSetName; 
      }

      /// <summary>
      /// Unmarks each set in list order, also deleting its owner when deleteParent is true.
      /// </summary>
      internal static void UnmanageListOfItems(List<InvAPI.AttributeSet> attSetList, bool deleteParent)
      {
         foreach (InvAPI.AttributeSet attSet in attSetList)
         {
            UnmanageItem(attSet, deleteParent);
         }
      }

      internal static void UnmanageListOfPatterns(InvAPI.AssemblyDocument assyDoc, List<InvAPI.AttributeSet> attSetList)
      {
         // The pattern parents can exist in parent-child relationship, so some cases
         // we have to run recursively with deleting all top patterns which are in the list

         HashSet<InvAPI.AttributeSet> deletedSets = new HashSet<InvAPI.AttributeSet>();
         // Each pass deletes the listed patterns that are currently top-level and counts them, and
         // passes repeat until one deletes nothing. Example: with a nested pattern listed before
         // its parent, pass one skips the nested one and deletes the parent, so the count is 1 and
         // a second pass runs; a pass that deletes nothing ends the loop.
         int patternDeleted;
         do
         {
            patternDeleted = 0;
            foreach (InvAPI.AttributeSet attSet in attSetList)
            {
               // deletedSets keeps a set handled in an earlier pass from being processed again.
               if (false == deletedSets.Contains(attSet) && UnmanagePatternItem(assyDoc, attSet))
               {
                  deletedSets.Add(attSet);
                  ++patternDeleted;
               }
            }
         } while (patternDeleted > 0);

         // The rest of the occurrence patterns are not managed by this rule, but they are 
         // generated by the top patterns, so we don't have to take care of them explicitly.
      }
      
      /// <summary>
      /// When the owner cannot be found, the attributes are left in place. Otherwise, with
      /// deleteParent, the owner is deleted according to the set name, and then the manage
      /// attributes are removed in either case.
      /// </summary>
      internal static void UnmanageItem(InvAPI.AttributeSet attSet, bool deleteParent)
      {
         dynamic parent = GetParentObject(attSet);
         if (parent == null)
         {
            return;
         }

         if (deleteParent)
         {
            if (attSet.Name == ManagedOccAttSetName)
            {
               InvAPI.ComponentOccurrence occ = parent as InvAPI.ComponentOccurrence;
               if (occ != null)
               {
                  // Occurrences go through DeleteCompOcc so that an edited part document is
                  // handled during the deletion.
                  DeleteCompOcc(occ.Parent.Document as InvAPI.AssemblyDocument, occ);
               }
            }
            else if (attSet.Name == ManagedPattAttSetName)
            {
               InvAPI.OccurrencePattern patt = parent as InvAPI.OccurrencePattern;
               if (patt != null)
               {
                  patt.Delete();
               }
            }
            else if (attSet.Name == ManagedConAttSetName)
            {
               // The constraint set name is shared, so the owner is tried first as an assembly
               // constraint and then as an iMate result.
               InvAPI.AssemblyConstraint constraint = parent as InvAPI.AssemblyConstraint;
               if (null != constraint)
               {
                  constraint.Delete();
               }
               else
               {
                  InvAPI.iMateResult imate = parent as InvAPI.iMateResult;
                  if (imate != null)
                  {
                     imate.Delete();
                  }
               }
            }
            else if (attSet.Name == ManagedItemAttSetName)
            {
               // Note: it's the method we need for iMate at run-time problem. But we cannot use it, because we don't allow user to manage iMate with any rule.
               parent.Delete();
            }
         }
         DeleteManageAttributes(attSet);
      }

      /// <summary>
      /// Only a pattern found in the assembly's top-level pattern collection is deleted together
      /// with its attributes. Anything else returns false, so UnmanageListOfPatterns can try it
      /// again in a later pass.
      /// </summary>
      private static bool UnmanagePatternItem(InvAPI.AssemblyDocument assyDoc, InvAPI.AttributeSet attSet)
      {
         dynamic parent = GetParentObject(attSet);
         if (parent == null)
         {
            return false;
         }

         InvAPI.OccurrencePattern patt = parent as InvAPI.OccurrencePattern;
         if (patt != null && IsTopLevelPattern(assyDoc, patt))
         {
            patt.Delete();
            DeleteManageAttributes(attSet);
            return true;
         }

         return false;
      }

      /// <summary>
      /// Compares the pattern with == against each entry of the definition's OccurrencePatterns
      /// collection.
      /// </summary>
      private static bool IsTopLevelPattern(InvAPI.AssemblyDocument assyDoc, InvAPI.OccurrencePattern pattern)
      {
         foreach (InvAPI.OccurrencePattern topPattern in assyDoc.ComponentDefinition.OccurrencePatterns)
         {
            if (pattern == topPattern)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// To get the object which attribute set is attached to
      /// </summary>
      internal static dynamic GetParentObject(InvAPI.AttributeSet attSet)
      {
         // An attribute set's Parent is the AttributeSets collection, and that collection's Parent
         // is the owning object. attSet must not be null, because only the read of the
         // collection's Parent is guarded; any failure there yields null.
         InvAPI.AttributeSets attSets = attSet.Parent as InvAPI.AttributeSets;
         if (attSets == null)
         {
            return null;
         }

         try
         {
            return (dynamic)attSets.Parent;
         }
         catch
         {
            return null;
         }
      }

      /// <summary>
      /// Deletes occurrence from the assembly, but if the part is changed without save since the last document save,
      /// then deletes the temp resolved part document to save the currently changed part not to be discarded.
      /// </summary>
      internal static void DeleteCompOcc(InvAPI.AssemblyDocument assemblyDoc, InvAPI.ComponentOccurrence occ)
      {
         // Stays null when the referenced file is missing or the definition is not a part.
         // ReferenceMissing is checked first so that Definition.Document is never read for a
         // missing reference, and such occurrences take the plain Delete path.
         InvAPI.PartDocument partDoc = null;
         if (false == occ.ReferencedDocumentDescriptor.ReferenceMissing)
         {
            partDoc = occ.Definition.Document as InvAPI.PartDocument;
         }

         // Only an edited part takes the silent path: the occurrence is removed without a prompt
         // and DeleteEditedDoc is then called for the part document, both inside the
         // silent-operation scope.
         if ((partDoc != null) && CaptureCurrentState.CaptureCurrentStateBase.OccurrenceEdited(assemblyDoc, partDoc))
         {
            // Prevent the yes/no dialog to apply deleting, so we have to restore the silent enable/disable.
            using (new SetSilentOperation(iLogicCentral.Instance.Application, false) )
            {
               // this deletes the occurrence without prompting for confirmation
               occ.Delete2(false);
               CaptureCurrentState.CaptureCurrentStateBase.DeleteEditedDoc(assemblyDoc, partDoc);
            }
         }
         else
         {
            occ.Delete(); // confirm if needed
         }
      }

      /// <summary>
      /// When the managed rules are deleted, but some attributes remains in the model.
      /// </summary>
      internal static void PurgeAllLeakedNames(InvAPI.Document doc)
      {
         // Purges only sets with the generic item name; occurrence, pattern and constraint sets
         // are not touched by this call.
         Object context;
         doc.AttributeManager.PurgeAttributeSets(ManagedItemAttSetName, false, out context);
      }
   }
}
