/*
 * Tracks the manage groups a rule has opened and enforces that an assembly item is claimed by only
 * one rule and group combination. A rule opens a block with BeginManage and closes it with
 * EndManage. The group names seen stay in a case-insensitive set for the object's lifetime, so
 * later checks still know them after the block ends. CheckDuplicateItemManage and ShouldBeDeleted
 * read the rule and group names already stored on an item's attribute set through
 * ManagedComponentsUtil. They compare these with this manager's rule name and active group, and
 * conflicts are raised as ArgumentException with localized messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.iLogic.Core.Resources;
using iLogic.RuleStorage;
using Inventor;

namespace iLogic
{
   internal class ItemsManager
   {
      /// <summary>
      /// Every group name passed to BeginManage, compared ignoring case; EndManage removes nothing,
      /// so ShouldBeDeleted still matches groups from blocks that have already closed.
      /// </summary>
      protected readonly HashSet<string> m_managedGroupNames;
      protected readonly Document m_document;
      /// <summary>
      /// May be null or empty; ManagedComponentsUtil.AddManageAttributes then stores no rule-name
      /// attribute, and CheckDuplicateItemManage reports such items as managed by an external rule.
      /// </summary>
      protected readonly string m_internalRuleName;
      internal bool IsManageActive { get; private set; }
      /// <summary>
      /// Null outside a block; an empty string means a block with an unnamed group, which the
      /// messages treat differently from null.
      /// </summary>
      internal string ActiveManageGroupName { get; private set; }

      internal ItemsManager(string internalRuleName, Document document)
      {
         ActiveManageGroupName = null;
         m_managedGroupNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

         m_internalRuleName = internalRuleName;
         m_document = document;
      }

      /// <summary>
      /// Whether a block is already open is not checked, so a second call simply replaces the
      /// active group name and adds another entry to the set.
      /// </summary>
      internal void BeginManage(string groupName)
      {
         IsManageActive = true;
         ActiveManageGroupName = groupName;
         m_managedGroupNames.Add(groupName);
      }

      internal void EndManage()
      {
         IsManageActive = false;
         ActiveManageGroupName = null;
      }

      /// <summary>
      /// Returns true when groupName was already passed to BeginManage on this manager, ignoring
      /// case, including groups whose block has ended.
      /// </summary>
      internal bool IsUniqueManageGroupName(string groupName)
      {
         return m_managedGroupNames.Contains(groupName);
      }

      /// <summary>
      /// A set qualifies only when its stored rule name equals this rule exactly, because the
      /// string operator compares case-sensitively, and its group name was used by one of this
      /// manager's blocks. Example: a set holding rule R and group door matches a manager for R
      /// that opened Door, but not a manager for r.
      /// </summary>
      protected bool ShouldBeDeleted(AttributeSet attSet)
      {
         if (attSet == null)
         {
            return false;
         }

         if (ManagedComponentsUtil.GetRuleName(attSet) != m_internalRuleName)
         {
            return false;
         }

         string groupName = ManagedComponentsUtil.GetGroupName(attSet);
         if (!m_managedGroupNames.Contains(groupName))
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// If the item already was managed in one rule+group combination, 
      /// it cannot be a second time in another rule+group combination. 
      /// The compare of group names and rule names is case SENSITIVE, 
      /// except the rule naming conflict, which comparison is case INSENSITIVE.
      /// </summary>
      protected void CheckDuplicateItemManage(bool addedItemTwice, AttributeSet attSet, string itemName)
      {
         // No manage attribute set means the item was never managed, so there is nothing to
         // conflict with.
         if (attSet == null)
         {
            return; 
         }

         string originalGroupName = ManagedComponentsUtil.GetGroupName(attSet);
         bool itemIsUnmanagedInBefore = (null == originalGroupName);
         bool thisIsManageBlockWithoutGroupName = (null == ActiveManageGroupName);
         // Neither the earlier management nor the current call carries a group name, so no
         // conflict is possible.
         if (itemIsUnmanagedInBefore && thisIsManageBlockWithoutGroupName)
         {
            return;
         }

         string originalRuleName = ManagedComponentsUtil.GetRuleName(attSet);

         // When the caller reports the same item twice, every path in this branch throws. A
         // case-insensitive match of two non-null group names gets a specific message; otherwise
         // the message is built from the earlier and the current group states.
         if (addedItemTwice == true) // explicit same item exception
         {
            if (itemIsUnmanagedInBefore == false && thisIsManageBlockWithoutGroupName == false &&
               string.Equals(originalGroupName, ActiveManageGroupName, StringComparison.OrdinalIgnoreCase))
            {
               // An empty group name denotes an unnamed block, which has its own message.
               if (string.Empty == originalGroupName)
               {
                  // unnamed group
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                  ExceptionMsgs.Manage_TwiceInOneUnnamedGroup, itemName));
               }

               // named group
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  ExceptionMsgs.Manage_TwiceInOneGroup, itemName, originalGroupName));
            }

            // Example: the item was first managed in group A and is now added twice while group B
            // is active, so the message joins the text for group A with the text for group B.
            throw new ArgumentException(FirstPartOfException(itemName, originalGroupName) + SecondPartOfException());
         }

         // Outside any block, an earlier management conflicts only if it came from another rule; a
         // case-insensitive rule match with a non-null name falls through to the checks below.
         if (!IsManageActive)
         {
            if (originalGroupName == null)
            {
               // allowed, this is a new item, and the original managed item is not in an open manage block
               return;
            }

            if (false == string.Equals(originalRuleName, m_internalRuleName, StringComparison.OrdinalIgnoreCase))
            {
               if (string.IsNullOrEmpty(originalRuleName))
               {
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                     ExceptionMsgs.ManageByExternalRuleOutBlock, itemName, originalGroupName));
               }

               // The stored value is an internal rule name, so it is translated to the rule's
               // display name for the message.
               DocumentRuleList docRuleList = new DocumentRuleList(m_document);
               string ruleLongName = docRuleList.GetRuleNameFromInternalName(originalRuleName);
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                  ExceptionMsgs.ManageByInternalRuleOutBlock, itemName, ruleLongName));
            }

            else if (null==originalRuleName && null==m_internalRuleName)
            {
               // string.Equals treats two nulls as equal, so the previous branch is skipped and
               // this one is reached when both the stored and the current rule name are null.
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                  ExceptionMsgs.ManageByExternalRuleOutBlock, itemName, originalGroupName));
            }
         }

         // we know the item is not a same item in this time
         // and is managed in another ManageBegin EndBegin (or more exactly in a previous rule/group)

         if (originalGroupName == null)
         {
            // allowed, there are no more exceptions when group name is null at the duplicated item
            return;
         }

         // The same rule and the same group under case-sensitive comparison means the item is
         // being managed again by its own group.
         if (string.Equals(originalRuleName, m_internalRuleName) && string.Equals(originalGroupName, ActiveManageGroupName))
         {
            // allowed, we are editing an already managed group
            return;
         }

         // MANAGE RULE AND GROUP NAME COMBINATION PROBLEMS
         
         // manage by the same rule with different or without names
         if (string.Equals(originalRuleName, m_internalRuleName)) 
         {
            if (false == string.IsNullOrEmpty(ActiveManageGroupName) && false == string.IsNullOrEmpty(originalGroupName))
            {
               // Example: rule R first managed the item in group A and now runs group B, so this
               // throws with A and B followed by the transform hint.
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  ExceptionMsgs.ManageByTheSameInternalRuleTwoBlock, 
                  itemName, originalGroupName, ActiveManageGroupName) + " " + 
                  string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.Manage_TransformManagement, itemName));
            }

            if (string.IsNullOrEmpty(ActiveManageGroupName) && false == string.IsNullOrEmpty(originalGroupName))
            {
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  ExceptionMsgs.ManageByTheSameInternalRuleNamedUnnamedBlock,
                  itemName, originalGroupName) + " " + 
                  string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.Manage_TransformManagement, itemName));
            }

            // If the stored group is empty and the active name is null, none of these three
            // conditions holds and the method returns without an exception.
            if (false == string.IsNullOrEmpty(ActiveManageGroupName) && string.IsNullOrEmpty(originalGroupName))
            {
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  ExceptionMsgs.ManageByTheSameInternalRuleUnnamedNamedBlock,
                  itemName, ActiveManageGroupName) + " " + 
                  string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.Manage_TransformManagement, itemName));
            }
         }

         else // originalRuleName != m_internalRuleName (managed by different internal or external rule)
         {
            // A null or empty stored rule name means an external rule claimed the item.
            if (string.IsNullOrEmpty(originalRuleName))
            {
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  ExceptionMsgs.ManageByExternalRuleInBlock,
                  itemName, originalGroupName) + " " + 
                  string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.Manage_TransformManagement, itemName));
            }

            DocumentRuleList docRuleList = new DocumentRuleList(m_document);
            string ruleLongName = docRuleList.GetRuleNameFromInternalName(originalRuleName);
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
               ExceptionMsgs.ManageByInternalRuleInBlock,
               itemName, ruleLongName) + " " + 
               string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.Manage_TransformManagement, itemName));
         }
      }

      /// <summary>
      /// Describes where the item was first managed: a null group means outside any group, an empty
      /// one means an unnamed group, otherwise the named group. The trailing space separates this
      /// text from SecondPartOfException's text.
      /// </summary>
      private string FirstPartOfException(string itemName, string originalGroupName)
      {
         string message;
         if (originalGroupName == null)
         {
            message = string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.Manage_1stOutGroup, itemName);
         }
         else if (string.Empty == originalGroupName)
         {
            message = string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.Manage_1stUnnamedGroup, itemName);
         }
         else
         {
            message = string.Format(CultureInfo.CurrentCulture, 
               ExceptionMsgs.Manage_1stGroup, 
               itemName, originalGroupName);
         }

         return message + " ";
      }

      /// <summary>
      /// Describes the current block using ActiveManageGroupName, with the same null, empty and
      /// named distinction as FirstPartOfException.
      /// </summary>
      private string SecondPartOfException()
      {
         if (ActiveManageGroupName == null)
         {
            return ExceptionMsgs.Manage_2ndTimeOutGroup;
         }

         if (string.Empty == ActiveManageGroupName)
         {
            return ExceptionMsgs.Manage_2ndTimeUnnamedGroup;
         }

         return string.Format(CultureInfo.CurrentCulture, 
            ExceptionMsgs.Manage_2ndTimeGroup, ActiveManageGroupName);
      }
   }
}
