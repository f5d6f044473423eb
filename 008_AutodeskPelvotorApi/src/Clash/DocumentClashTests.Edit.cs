namespace Autodesk.Pelvotor.Api.Clash {
    using System;
    using System.Collections.Generic;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using SavedItemParts = global::Autodesk.Pelvotor.Api.Interop.SavedItemParts;
    using DocumentClashTestsExceptions = Autodesk.Pelvotor.Api.Interop.DocumentClashTestsExceptions;

    /// <summary>
    /// The copy, replace and edit members of DocumentClashTests that its public methods call and no
    /// file holds. They check their arguments as MoveTest and DeleteTest do, then hand the change to
    /// the document's clash element and turn its status into the matching exception.
    /// </summary>
    partial class DocumentClashTests {
        /// <summary>
        /// Replaces the top-level tests with copies of the items, in order.
        /// </summary>
        public void TestsCopyFrom(List<SavedItem> value) {
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            using (new TransactionHelper("TestsCopyFrom")) {
                using (var lock_ = new Interop.LcOpAutoLock(Interop.LcOpClashElement.GetClass(), this.m_document.State)) {
                    var element = Interop.LcOpClashElement.Edit(this.m_document.State, lock_.opLcOpLock());
                    if (element == null) {
                        throw new InvalidOperationException(DocumentClashTestsExceptions.InternalErrorMessage);
                    }
                    element.ClearTests();
                }

                for (int i = 0; i < value.Count; ++i) {
                    this.InsertTestCopy(null, i, value[i], "value");
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Inserts a copy of the item at the index of the parent; a null parent stands for the
        /// top-level root.
        /// </summary>
        private void InsertTestCopy(GroupItem parent, Int32 index, SavedItem item, String itemName) {
            if (item == null) {
                throw new ArgumentNullException(itemName);
            }

            var realParent = this.CheckedParent(parent, "parent");

            CollectionImpl<SavedItem>.ValidateInsertIndex(realParent.Children, index);
            CheckCanAdd(realParent, item, itemName);

            var status = Interop.LcOpClashElement.InsertTestCopy(this.m_document.State, parent, index, item);
            ProcessElementEditStatus(status, "parent", itemName, "index");
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Puts a copy of the item in place of the one at the index of the parent; a null parent
        /// stands for the top-level root.
        /// </summary>
        private void ReplaceTestWithCopy(GroupItem parent, Int32 index, SavedItem item, String itemName) {
            if (item == null) {
                throw new ArgumentNullException(itemName);
            }

            var realParent = this.CheckedParent(parent, "parent");

            CollectionImpl<SavedItem>.ValidateIndex(realParent.Children, index);
            CheckCanAdd(realParent, item, itemName);

            var status = Interop.LcOpClashElement.ReplaceTestWithCopy(this.m_document.State, parent, index, item);
            ProcessElementEditStatus(status, "parent", itemName, "index");
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Writes the parts named of copyFrom on an item of the clash tests, at any depth.
        /// </summary>
        private void EditTestWithCopy(SavedItem item, SavedItem copyFrom, String itemName, String copyFromName, SavedItemParts parts) {
            if (item == null) {
                throw new ArgumentNullException(itemName);
            }

            if (copyFrom == null) {
                throw new ArgumentNullException(copyFromName);
            }

            if (!this.DeepContains(this.Value.TestsRoot, item)) {
                throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, itemName);
            }

            var status = Interop.LcOpClashElement.EditItemWithCopy(this.m_document.State, item, copyFrom, parts);
            ProcessElementEditStatus(status, itemName, copyFromName, itemName);
            GC.KeepAlive(this);
        }

        private void EditTestWithCopy(SavedItem item, SavedItem copyFrom, String itemName, String copyFromName, ClashTestParts parts) {
            this.EditTestWithCopy(item, copyFrom, itemName, copyFromName, (SavedItemParts)(int)parts);
        }

        /// <summary>
        /// Writes the parts named of copyFrom on a result group and on each result in it.
        /// </summary>
        private void EditGroupWithCopy(ClashResultGroup group, ClashResult copyFrom, String groupName, String copyFromName, SavedItemParts parts, String propertyName) {
            if (group == null) {
                throw new ArgumentNullException(groupName);
            }

            this.EditTestWithCopy(group, copyFrom, groupName, copyFromName, parts);

            foreach (var child in group.Children) {
                if (child is ClashResult) {
                    this.EditTestWithCopy(child, copyFrom, groupName, copyFromName, parts);
                }
            }
        }

        /// <summary>
        /// The parent, or the top-level root for null; a parent outside the clash tests throws.
        /// </summary>
        private GroupItem CheckedParent(GroupItem parent, String parentName) {
            if (Interop.LcOpClashElement.Get(this.m_document.State) == null) {
                throw new InvalidOperationException(DocumentClashTestsExceptions.InternalErrorMessage);
            }

            var realParent = (parent != null) ? parent : this.Value.TestsRoot;

            if (this.Value.TestsRoot != realParent && !this.DeepContains(this.Value.TestsRoot, realParent)) {
                throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, parentName);
            }

            return realParent;
        }
    }
}
