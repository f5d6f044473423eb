/*
 * Exposes a document's clash tests to managed callers as one wrapper over interop calls. Reads go
 * through Value, a ClashTestsData built on first use and cached in m_value. Each edit opens a
 * TransactionHelper, and its Dispose commits that transaction in a finally block. The edit then
 * either calls the interop clash element directly or goes through private helpers, which first
 * check that parents lie in the tests tree and that indices are in range. Result edits fill only
 * the changed field of a scratch ClashResult and pass a SavedItemParts mask that names which part
 * to copy. Single results and result groups go down separate paths.
 */
namespace Autodesk.Pelvotor.Api.Clash {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using LcOpSavedItemsElementStatus = global::Autodesk.Pelvotor.Api.Interop.LcOpSavedItemsElementStatus;
    using DocumentClashTestsExceptions = Autodesk.Pelvotor.Api.Interop.DocumentClashTestsExceptions;
    using SavedItemParts = global::Autodesk.Pelvotor.Api.Interop.SavedItemParts;


    /// <summary>
    /// Provides methods for working with the clash tests collection.
    /// </summary>
    ///
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public partial class DocumentClashTests {
        /// <summary>
        /// Gets the class name of the clash element.
        /// </summary>
        ///
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public String Id {
            get {
                // The name comes from the interop layer and not from this instance. It is the same
                // string CreateReference puts into references and ResolveReference compares
                // against.
                var result = Autodesk.Pelvotor.Api.Interop.LcOpClashElement.GetElementClassName();
                // Keeps this wrapper reachable until the interop call above has returned, so the
                // garbage collector cannot reclaim it partway through the call.
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Method to create a portable reference to a saved item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        /// <remarks>
        /// <para>A portable reference will be stable through save/load cycles and
        /// may be combined with other ids from other parts of the document to refer
        /// to objects in other parts.</para>
        /// </remarks>
        ///
        public SavedItemReference CreateReference(SavedItem item) {
            Autodesk.Pelvotor.Api.Interop.LcOpClashElement element;
            string path = null;

            // The null check runs before the document state is touched, so a null item never
            // reaches the interop lookup.
            if (item == null) throw new ArgumentNullException("item");

            // The code treats a null element as a document with no clash data. That case skips the
            // branch below and ends in the ArgumentException.
            element = Autodesk.Pelvotor.Api.Interop.LcOpClashElement.Get(this.m_document.State);

            // A reference is only made for an item that the clash element contains. Any other
            // item, including one from another part of the document, falls through to the throw.
            if (element != null && element.Contains(item)) {
                // MakePath writes the item's path into the out variable. That path, paired with
                // the clash element's class name, forms the portable reference.
                Autodesk.Pelvotor.Api.Interop.LcOpSavedItem.MakePath(item, out path);

                GC.KeepAlive(this);

                // The class name is stored as the reference's part id. ResolveReference later
                // checks that id before it looks the path up.
                return new SavedItemReference(
                    Autodesk.Pelvotor.Api.Interop.LcOpClashElement.GetElementClassName(), path);
            }

            throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "item");
        }

        /// <summary>
        /// Resolves a reference to an item in the current doc.
        /// </summary>
        /// <param name="reference"></param>
        /// <returns>The Item, or null on failure</returns>
        ///
        public SavedItem ResolveReference(SavedItemReference reference) {
            if (reference == null) throw new ArgumentNullException("reference");

            // Reads the part id that CreateReference stored, so it can be compared against this
            // element's class name.
            var partId = reference.DocumentPartId;
            var classId = Autodesk.Pelvotor.Api.Interop.LcOpClashElement.GetElementClassName();

            GC.KeepAlive(this);

            // A reference whose part id is not the clash element class name is rejected here,
            // before any lookup runs. An example is a reference made by another document part.
            if (classId != partId)
                throw new ArgumentException(DocumentClashTestsExceptions.PartIdNotMatchedMessage, "reference");

            // The lookup is delegated to the saved items element using the document state. Per the
            // method's contract, a path that no longer resolves yields null.
            var item = Autodesk.Pelvotor.Api.Interop.LcOpSavedItemsElement.GetItem(
                this.m_document.State,
                reference);

            GC.KeepAlive(this);
            return item;
        }

        /// <summary>
        /// Method to find a saved item with a given GUID
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <remarks>
        /// <para>This method returns the saved item with the given GUID, or null
        /// if no such item exists.</para>
        /// </remarks>
        ///
        public SavedItem ResolveGuid(Guid value) {
            // The lookup by GUID goes straight to the clash element. Per the documented contract,
            // a GUID that matches no item yields null.
            var item = Autodesk.Pelvotor.Api.Interop.LcOpClashElement.GetItem(this.m_document.State, value);

            GC.KeepAlive(this);
            return item;
        }

        /// <summary>
        /// Gets the value of this object.
        /// </summary>
        ///
        public ClashTestsData Value {
            get {
                // Lazy creation: the first access builds ClashTestsData over the document and
                // caches it. Every later access returns the same cached instance.
                if (m_value == null) {
                    var document = m_document;
                    this.m_value = new ClashTestsData(document);
                }

                return this.m_value;
            }
        }

        /// <summary>
        /// Gets the user-defined clash tests.
        /// </summary>
        ///
        public SavedItemCollection Tests {
            get {
                // Reads through Value, so the first access to Tests also triggers the lazy
                // creation of the data object.
                var result = Value.Tests;
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Replaces the clash tests with copies of the given items.
        /// </summary>
        /// <param name="value"></param>
        ///
        public void TestsCopyFrom(SavedItemCollection value) {
            // A null collection is rejected before any snapshot is taken.
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            // Snapshots the collection's items into a List in enumeration order. An empty
            // collection gives an empty list, which is still handed on.
            var list = new System.Collections.Generic.List<SavedItem>();

            foreach (var item in value) {
                list.Add(item);
            }

            // Calls the overload of TestsCopyFrom that accepts the list snapshot.
            TestsCopyFrom(list);
        }

        /// <summary>
        /// Creates a copy of the clash tests data.
        /// </summary>
        ///
        public ClashTestsData CreateCopy() {
            // The copy is made by the cached data object, so calling this also forces Value to be
            // created.
            var result = Value.CreateCopy();
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Adds a copy of an item to the end of a group.
        /// </summary>
        ///
        public void TestsAddCopy(GroupItem parent, SavedItem item) {
            TransactionHelper helper = null;

            // The null check comes before the transaction, so a null parent never opens a
            // transaction.
            if (parent == null) {
                throw new System.ArgumentNullException("parent");
            }

            try {
                // Begins a transaction named after the operation when a main document exists. The
                // finally block disposes the helper, which commits that transaction whether the
                // body succeeded or threw.
                helper = new TransactionHelper("TestsAddCopy");
                // Appends by inserting at the group's current child count. The string "item" names
                // the argument in any exception raised further down.
                this.AddTestCopy(parent, item, "item");
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Adds a copy of a clash test to the end of the top level tests.
        /// </summary>
        ///
        public void TestsAddCopy(ClashTest test) {

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsAddCopy");
                // A null parent stands for the top level tests root. The string "test" becomes the
                // argument name in exceptions.
                this.AddTestCopy(null, test, "test");
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Inserts a copy of an item into a group at the given index.
        /// </summary>
        ///
        public void TestsInsertCopy(GroupItem parent, Int32 index, SavedItem item) {

            TransactionHelper helper = null;

            if (parent == null) {
                throw new System.ArgumentNullException("parent");
            }

            try {
                helper = new TransactionHelper("TestsInsertCopy");
                // The group and index are passed through unchanged to the shared insert helper.
                // "item" names the argument in errors.
                this.InsertTestCopy(parent, index, item, "item");
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Inserts a copy of a clash test into the top level tests at the given index.
        /// </summary>
        ///
        public void TestsInsertCopy(Int32 index, ClashTest test) {
            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsInsertCopy");
                // A null parent stands for the top level, so the index is taken among the top
                // level tests.
                this.InsertTestCopy(null, index, test, "test");
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Replaces the item at the given index of a group with a copy of an item.
        /// </summary>
        ///
        public void TestsReplaceWithCopy(GroupItem parent, Int32 index, SavedItem item) {
            TransactionHelper helper = null;

            if (parent == null) {
                throw new System.ArgumentNullException("parent");
            }

            try {
                helper = new TransactionHelper("TestsReplaceWithCopy");
                // The group, index and replacement item go to the shared replace helper. "item"
                // names the argument in errors.
                this.ReplaceTestWithCopy(parent, index, item, "item");
            } finally {
                helper.Dispose();
            }
        }


        /// <summary>
        /// Replaces the top level test at the given index with a copy of a clash test.
        /// </summary>
        ///
        public void TestsReplaceWithCopy(Int32 index, ClashTest test) {
            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsReplaceWithCopy");
                // A null parent stands for the top level, so the index is taken among the top
                // level tests.
                this.ReplaceTestWithCopy(null, index, test, "test");
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the status of a clash result or result group on behalf of a user.
        /// </summary>
        ///
        public void TestsEditResultStatus(IClashResult result, ClashResultStatus status, Assignee current_user) {
            // The scratch ClashResult exists only to carry the new values. The edit helpers copy
            // selected parts from it onto the target.
            ClashResult copyData = new ClashResult();
            // UserTransitionStatus records the status change for the given user on the scratch
            // result. It returns the parts it changed, and that returned mask is passed on instead
            // of a fixed flag.
            SavedItemParts savedItemParts = copyData.UserTransitionStatus(status, current_user);

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultStatus");

                // Dispatch: a ClashResult is edited as one item. Anything else is cast to
                // ClashResultGroup, so an IClashResult of another type throws InvalidCastException
                // at the cast.
                var desc = result as ClashResult;

                if (desc != null) {
                    // "<internal>" is the name given to the copy source, because the scratch
                    // result is built here and not passed in by the caller.
                    EditTestWithCopy(desc, copyData, "result", "<internal>", savedItemParts);
                } else {
                    var group = (ClashResultGroup)result;
                    // The group path also receives a property name, "Status", along with the parts
                    // mask.
                    EditGroupWithCopy(group, copyData, "result", "<internal>", savedItemParts, "Status");
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the priority of a clash result.
        /// </summary>
        ///
        public void TestsEditResultPriority(IClashResult result, System.Int32 priority) {
            var copyData = new ClashResult();

            // Only Priority is set on the scratch result. The Priority flag below limits the copy
            // to that one part.
            copyData.Priority = priority;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultPriority");

                // Unlike most result edits, priority has no group branch. Any input is passed as a
                // SavedItem through the single-item edit.
                EditTestWithCopy(
                    result as SavedItem,
                    copyData, "result", "<internal>", SavedItemParts.Priority);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the description of a clash result.
        /// </summary>
        ///
        public void TestsEditResultDescription(
            IClashResult result,
            System.String description) {

            ClashResult copyData = new ClashResult();

            // Only the description is set. Like priority, it is always applied through the
            // single-item path.
            copyData.Description = description;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultDescription");

                EditTestWithCopy(result as SavedItem, copyData, "result", "<internal>", SavedItemParts.Description);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the distance of a clash result or result group.
        /// </summary>
        ///
        public void TestsEditResultDistance(
            IClashResult result,
            System.Double distance) {

            ClashResult copyData = new ClashResult();

            // Only the distance is set. The Distance flag restricts the copy to it for both single
            // results and groups.
            copyData.Distance = distance;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultDistance");

                // Same dispatch as the status edit: a ClashResult is edited on its own, and
                // anything else must be a ClashResultGroup.
                var desc = result as ClashResult;

                if (desc != null) {
                    EditTestWithCopy(desc, copyData, "result", "<internal>", SavedItemParts.Distance);
                } else {
                    var group = (ClashResultGroup)result;
                    EditGroupWithCopy(group, copyData, "result", "<internal>", SavedItemParts.Distance, "Distance");
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the created time of a clash result or result group.
        /// </summary>
        ///
        public void TestsEditResultCreatedTime(
            IClashResult result,
            System.DateTime createdTime) {

            ClashResult copyData = new ClashResult();

            // Only the created time is set on the scratch result, and the CreatedTime flag limits
            // the copy to it.
            copyData.CreatedTime = createdTime;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultCreatedTime");

                var desc = result as ClashResult;

                if (desc != null) {
                    EditTestWithCopy(desc, copyData, "result", "<internal>", SavedItemParts.CreatedTime);
                } else {
                    var group = (ClashResultGroup)result;
                    EditGroupWithCopy(group, copyData, "result", "<internal>", SavedItemParts.CreatedTime, "CreatedTime");
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the approved time of a clash result or result group.
        /// </summary>
        ///
        public void TestsEditResultApprovedTime(
            IClashResult result,
            System.DateTime approvedTime) {

            ClashResult copyData = new ClashResult();

            // Only the approved time is set on the scratch result. The ApprovedTime flag limits
            // the copy to it.
            copyData.ApprovedTime = approvedTime;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultApprovedTime");

                var test = result as ClashResult;

                if (test != null) {
                    EditTestWithCopy(test, copyData, "result", "<internal>", SavedItemParts.ApprovedTime);
                } else {
                    var group = (ClashResultGroup)result;
                    EditGroupWithCopy(group, copyData, "result", "<internal>", SavedItemParts.ApprovedTime, "ApprovedTime");
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes who approved a clash result or result group.
        /// </summary>
        ///
        public void TestsEditResultApprovedBy(
            IClashResult result,
            Assignee approvedBy) {

            ClashResult copyData = new ClashResult();

            // The approver is assigned as given. Unlike the assignee edit, no null replacement is
            // made here.
            copyData.ApprovedBy = approvedBy;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultApprovedBy");

                var desc = result as ClashResult;

                if (desc != null) {
                    EditTestWithCopy(desc, copyData, "result", "<internal>", SavedItemParts.ApprovedBy);
                } else {
                    var group = (ClashResultGroup)result;
                    EditGroupWithCopy(group, copyData, "result", "<internal>", SavedItemParts.ApprovedBy, "ApprovedBy");
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the assignee of a clash result or result group.
        /// </summary>
        ///
        public void TestsEditResultAssignedTo(
            IClashResult result,
            Assignee assignedTo) {

            ClashResult copyData = new ClashResult();

            // A null assignee is replaced with a default-constructed Assignee, so the scratch
            // result always carries a non-null value for this part.
            if (assignedTo == null)
                assignedTo = new Assignee();

            copyData.AssignedTo = assignedTo;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultAssignedTo");

                var desc = result as ClashResult;

                if (desc != null) {
                    EditTestWithCopy(desc, copyData, "result", "<internal>", SavedItemParts.AssignedTo);
                } else {
                    var group = (ClashResultGroup)result;
                    EditGroupWithCopy(group, copyData, "result", "<internal>", SavedItemParts.AssignedTo, "AssignedTo");
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the bounding box of a clash result or result group.
        /// </summary>
        ///
        public void TestsEditResultBoundingBox(
            IClashResult result,
            BoundingBox3D boundingBox) {

            // Null is rejected before the scratch result is built, so no transaction is opened for
            // a bad argument.
            if (boundingBox == null) {
                throw new System.ArgumentNullException("boundingBox");
            }

            ClashResult copyData = new ClashResult();

            // Only the bounding box is set, and the BoundingBox flag below restricts the copy to
            // that part.
            copyData.BoundingBox = boundingBox;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultBoundingBox");

                var desc = result as ClashResult;

                if (desc != null) {
                    EditTestWithCopy(desc, copyData, "result", "<internal>", SavedItemParts.BoundingBox);
                } else {
                    var group = (ClashResultGroup)result;
                    EditGroupWithCopy(group, copyData, "result", "<internal>", SavedItemParts.BoundingBox, "BoundingBox");
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the center of a clash result or result group.
        /// </summary>
        ///
        public void TestsEditResultCenter(
            IClashResult result,
            Point3D center) {

            // A null center is rejected before anything is built or any transaction begins.
            if (center == null) {
                throw new System.ArgumentNullException("center");
            }

            ClashResult copyData = new ClashResult();

            copyData.Center = center;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultCenter");

                var desc = result as ClashResult;

                if (desc != null) {
                    EditTestWithCopy(desc, copyData, "result", "<internal>", SavedItemParts.Center);
                } else {
                    var group = (ClashResultGroup)result;
                    EditGroupWithCopy(group, copyData, "result", "<internal>", SavedItemParts.Center, "Center");
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Replaces the comments of a clash result.
        /// </summary>
        ///
        public void TestsEditResultComments(
            IClashResult result,
            CommentCollection comments) {

            if (comments == null) {
                throw new System.ArgumentNullException("comments");
            }

            ClashResult copyData = new ClashResult();

            // Copies the given comments into the scratch result's own collection instead of
            // assigning the caller's collection.
            copyData.Comments.CopyFrom(comments);

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultComments");

                // A direct cast with no group branch. A result that is not a SavedItem throws
                // InvalidCastException here, inside the transaction.
                EditTestWithCopy((SavedItem)result, copyData, "result", "<internal>", SavedItemParts.Comments);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the external link of a clash result or result group.
        /// </summary>
        ///
        public void TestsEditResultExternalLink(
            IClashResult result,
            ExternalLink externalLink) {

            var copyData = new ClashResult();

            // No null check here, so a null link is stored on the scratch result and copied like
            // any other value.
            copyData.ExternalLink = externalLink;

            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsEditResultExternalLink");

                var desc = result as ClashResult;

                if (desc != null) {
                    EditTestWithCopy(desc, copyData, "result", "<internal>", SavedItemParts.ExternalLink);
                } else {
                    var group = (ClashResultGroup)result;
                    EditGroupWithCopy(group, copyData, "result", "<internal>", SavedItemParts.ExternalLink, "ExternalLink");
                }
            } finally {
                helper.Dispose();
            }
        }


        /// <summary>
        /// Edits a clash test so that it takes the settings of another test.
        /// </summary>
        ///
        public void TestsEditTestFromCopy(ClashTest test, ClashTest copyFrom) {
            TransactionHelper helper = null;

            if (test == null) {
                throw new System.ArgumentNullException("test");
            }

            if (copyFrom == null) {
                throw new System.ArgumentNullException("copyFrom");
            }

            // Membership is checked across the whole tree, including tests nested in groups, not
            // only among the top level tests.
            if (!DeepContains(Value.TestsRoot, test)) {
                throw new System.ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "test");
            }

            try {
                helper = new TransactionHelper("TestsEditTestFromCopy");

                // Switching MergeComposites on is applied directly to the
                // test instead of copying the whole test.
                bool curr = test.MergeComposites;

                bool newVal = copyFrom.MergeComposites;

                // Only the switch from off to on takes the direct path, which sets the flag and
                // merges composites on the test itself. In that branch nothing else from copyFrom
                // is applied.
                if ((curr == false) && (newVal == true)) {
                    Interop.LcOpClashElement.SetFlagAndMergeComposites(this.m_document.State, test);

                } else {
                    // Every other combination, including on to off and unchanged, copies all test
                    // parts from copyFrom using the k_AllTestParts mask.
                    EditTestWithCopy(test, copyFrom, "test", "copyFrom", k_AllTestParts);
                }
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Changes the display name of a saved item.
        /// </summary>
        ///
        public void TestsEditDisplayName(SavedItem item, string name) {
            TransactionHelper helper = null;

            if (item == null) {
                throw new System.ArgumentNullException("item");
            }

            if (name == null) {
                throw new System.ArgumentNullException("name");
            }

            // Only the display name part is copied, so this edit applies to any saved item, not
            // only to results.
            SavedItemParts part = SavedItemParts.DisplayName;

            var copyData = new ClashResult();
            copyData.DisplayName = name;

            try {
                helper = new TransactionHelper("TestsEditDisplayName");
                // "name" is the argument named for the copy source, because the scratch result
                // carries that parameter's value.
                EditTestWithCopy(item, copyData, "item", "name", part);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Moves an item from one position in a group to a position in another group.
        /// </summary>
        ///
        public void TestsMove(GroupItem oldParent, Int32 oldIndex, GroupItem newParent, Int32 newIndex) {
            TransactionHelper helper = null;

            if (oldParent == null) {
                throw new System.ArgumentNullException("oldParent");
            }

            if (newParent == null) {
                throw new System.ArgumentNullException("newParent");
            }

            try {
                helper = new TransactionHelper("TestsMove");
                // Checking that both groups belong to the tests tree and that both indices are
                // valid is left to the private MoveTest.
                this.MoveTest(oldParent, oldIndex, newParent, newIndex);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Moves a top level test from one position to another.
        /// </summary>
        ///
        public void TestsMove(Int32 oldIndex, Int32 newIndex) {
            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsMove");
                // Null parents stand for the top level on both sides, so this reorders top level
                // tests.
                this.MoveTest(null, oldIndex, null, newIndex);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Removes the item at the given index of a group.
        /// </summary>
        ///
        public void TestsRemoveAt(GroupItem parent, Int32 index) {
            TransactionHelper helper = null;

            if (parent == null) {
                throw new System.ArgumentNullException("parent");
            }

            try {
                helper = new TransactionHelper("TestsRemoveAt");
                // DeleteTest checks that the group belongs to the tests tree and that the index is
                // valid before it deletes.
                this.DeleteTest(parent, index);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Removes the top level test at the given index.
        /// </summary>
        ///
        public void TestsRemoveAt(System.Int32 index) {
            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsRemoveAt");
                // A null parent stands for the top level, so the index is taken among the top
                // level tests.
                this.DeleteTest(null, index);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Removes an item from a group.
        /// </summary>
        ///
        public void TestsRemove(GroupItem parent, SavedItem item) {
            TransactionHelper helper = null;

            if (parent == null) {
                throw new System.ArgumentNullException("parent");
            }

            if (item == null) {
                throw new System.ArgumentNullException("item");
            }

            // Searches only the group's direct children. An item nested deeper gives -1 and is
            // rejected below.
            var index = parent.Children.IndexOf(item);

            if (index == -1) {
                throw new System.ArgumentException(DocumentClashTestsExceptions.NotInParentMessage, "item");
            }

            try {
                helper = new TransactionHelper("TestsRemove");
                this.DeleteTest(parent, index);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Removes a top level clash test.
        /// </summary>
        ///
        public void TestsRemove(ClashTest test) {
            TransactionHelper helper = null;

            if (test == null) {
                throw new System.ArgumentNullException("test");
            }

            // Searches only the top level tests. A test inside a group gives -1 and is rejected.
            var index = this.Value.Tests.IndexOf(test);

            if (index == -1) {
                throw new System.ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "test");
            }

            try {
                helper = new TransactionHelper("TestsRemove");
                this.DeleteTest(null, index);
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Removes all clash tests.
        /// </summary>
        ///
        public void TestsClear() {

            // Here using blocks replace the explicit helper. The auto lock on the clash element
            // class is disposed first, then the transaction commits, because using statements
            // dispose in reverse order.
            using (new TransactionHelper("TestsClear"))
            using (var lock_ = new Interop.LcOpAutoLock(
                Interop.LcOpClashElement.GetClass(), this.m_document.State)) {
                // Edit takes the held lock and returns the editable element. ClearTests is then
                // applied to that element.
                Autodesk.Pelvotor.Api.Interop.LcOpClashElement
                    .Edit(this.m_document.State, lock_.opLcOpLock()).ClearTests();
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Removes the results of a top level clash test and resets its status.
        /// </summary>
        ///
        public void TestsClearResults(ClashTest test) {
            TransactionHelper helper = null;

            if (test == null) {
                throw new System.ArgumentNullException("test");
            }

            var collection = this.Value.Tests;

            GC.KeepAlive(this);

            var index = collection.IndexOf(test);

            if (index == -1) {
                throw new System.ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "test");
            }

            // Copies the test, drops the copy's children (its results) and resets its status to
            // New. The passed-in test object itself is not modified.
            ClashTest stripped_test = (ClashTest)test.CreateCopy();

            stripped_test.Children.Clear();
            stripped_test.Status = ClashTestStatus.New;

            try {
                helper = new TransactionHelper("TestsClearResults");
                // Replaces the test at its own top level index, so its position and settings
                // remain while its results are gone.
                this.ReplaceTestWithCopy(null, index, stripped_test, "test");
            } finally {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Runs a top level clash test.
        /// </summary>
        ///
        public void TestsRunTest(ClashTest test) {
            TransactionHelper helper = null;

            if (test == null) {
                throw new System.ArgumentNullException("test");
            }

            var collection = Value.Tests;

            GC.KeepAlive(this);

            // Only top level tests can be run. A test inside a group is not found here and is
            // rejected below.
            var index = collection.IndexOf(test);

            if (index == -1) {
                throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "test");
            }

            try {
                helper = new TransactionHelper("TestsRunTest");

                // The runner is obtained for this document's state and runs just the given test
                // inside the transaction.
                Interop.LcClClashTestRunner.GetInstance(
                    this.m_document.State).RunOneTest(test);
            } finally {
                helper.Dispose();
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Runs all clash tests.
        /// </summary>
        ///
        public void TestsRunAllTests() {
            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsRunAllTests");

                // Runs every test through the document's runner. Nothing is validated first
                // because there is no argument.
                Interop.LcClClashTestRunner.GetInstance(
                    this.m_document.State).RunAllTests();
            } finally {
                helper.Dispose();
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Compacts a top level clash test.
        /// </summary>
        ///
        public void TestsCompactTest(ClashTest test) {
            TransactionHelper helper = null;

            if (test == null) {
                throw new System.ArgumentNullException("test");
            }

            var collection = Value.Tests;

            GC.KeepAlive(this);

            // As with running, compaction only accepts a top level test, located by its position
            // in Tests.
            var index = collection.IndexOf(test);

            if (index == -1) {
                throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "test");
            }

            try {
                helper = new TransactionHelper("TestsCompactTest");

                // Compacts only the given test, through the same per-document runner used for
                // running tests.
                Interop.LcClClashTestRunner.GetInstance(
                    this.m_document.State).CompactOneTest(test);
            } finally {
                helper.Dispose();
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Compacts all clash tests.
        /// </summary>
        ///
        public void TestsCompactAllTests() {
            TransactionHelper helper = null;

            try {
                helper = new TransactionHelper("TestsCompactAllTests");

                // Compacts every test through the document's runner inside a single transaction.
                Interop.LcClClashTestRunner.GetInstance(
                    this.m_document.State).CompactAllTests();
            } finally {
                helper.Dispose();
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sorts the clash tests.
        /// </summary>
        ///
        public void TestsSortTests(ClashTestSortMode sortBy, ClashSortDirection direction) {
            // Uses the same lock-then-edit pattern as TestsClear. The sort mode and direction are
            // handed straight to the editable element.
            using (new TransactionHelper("TestsSortTests"))
            using (var lock_ = new Interop.LcOpAutoLock(
                Autodesk.Pelvotor.Api.Interop.LcOpClashElement.GetClass(), this.m_document.State)) {
                Autodesk.Pelvotor.Api.Interop.LcOpClashElement
                    .Edit(this.m_document.State, lock_.opLcOpLock()).SortTests(sortBy, direction);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sorts the results of a clash test.
        /// </summary>
        ///
        public void TestsSortResults(
            ClashTest test,
            ClashResultSortMode sortBy,
            ClashSortDirection direction,
            Point3D proximityTo) {
            TransactionHelper helper = null;

            // proximityTo is required only for ProximitySort. Every other mode accepts null and
            // passes it along unused by this method.
            if (sortBy == ClashResultSortMode.ProximitySort && proximityTo == null) {
                throw new System.ArgumentNullException("proximityTo", "Cannot be null when sortBy == ProximitySort");
            }

            try {
                helper = new TransactionHelper("TestsSortResults");

                // Membership is checked through the clash element, not through the top level Tests
                // list that the run and compact methods use.
                if (!Autodesk.Pelvotor.Api.Interop.LcOpClashElement.Get(this.m_document.State).Contains(test)) {
                    throw new System.ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "test");
                }

                Interop.LcOpClashElement.SortResults(this.m_document.State, test, sortBy, direction, proximityTo);
            } finally {
                helper.Dispose();
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Creates a viewpoint showing a clash result or result group.
        /// </summary>
        ///
        public Viewpoint TestsViewpointForResult(IClashResult result) {
            // A single result and a result group call different overloads of the same highlighter
            // method.
            ClashResult clashResult = result as ClashResult;

            if (clashResult != null) {
                var result_ = Autodesk.Pelvotor.Api.Interop.LcClClashResultHighlighter.MakeClashResultView(
                    this.m_document.State, clashResult);

                GC.KeepAlive(this);
                return result_;
            } else {
                // Anything that is not a ClashResult is passed as a group via "as", so the group
                // overload receives null for other types.
                var  group = result as ClashResultGroup;
                var result_ = Autodesk.Pelvotor.Api.Interop.LcClClashResultHighlighter.MakeClashResultView(
                    this.m_document.State, group);

                GC.KeepAlive(this);
                return result_;
            }
        }

        /// <summary>
        /// Creates an image of a clash result or result group.
        /// </summary>
        ///
        public Bitmap TestsImageForResult(
            IClashResult result,
            ImageGenerationStyle style,
            Int32 width,
            Int32 height) {
            Interop.LcOwDIB dib;

            Interop.ThumbnailGeneratorPurpose purpose;

            ClashResult clashResult = result as ClashResult;

            // Maps the style to a thumbnail purpose: Shaded and Image give IMAGE, and
            // RenderOptions gives ENHANCED. An unknown value asserts in debug builds and falls
            // back to IMAGE.
            switch (style) {
                default:
                    Debug.Assert(false);
                    purpose = Interop.ThumbnailGeneratorPurpose.IMAGE;
                    break;

                case ImageGenerationStyle.Shaded:
                case ImageGenerationStyle.Image:
                    purpose = Interop.ThumbnailGeneratorPurpose.IMAGE;
                    break;

                case ImageGenerationStyle.RenderOptions:
                    purpose = Interop.ThumbnailGeneratorPurpose.ENHANCED;
                    break;
            }

            // The width and height are passed unchanged to the highlighter, which renders either
            // the single result or the group.
            if (clashResult != null) {
                dib = Autodesk.Pelvotor.Api.Interop.LcClClashResultHighlighter
                    .MakeClashResultImage(this.m_document.State, clashResult, width, height, purpose);
            } else {
                var group = result as ClashResultGroup;

                dib = Autodesk.Pelvotor.Api.Interop.LcClClashResultHighlighter
                    .MakeClashResultImage(this.m_document.State, group, width, height, purpose);
            }

            // A null image means rendering failed. It is reported as InvalidOperationException
            // with no message.
            if (dib == null) {
                throw new InvalidOperationException();
            }

            var bits = dib.GetBitsSwig();

            // Builds the Bitmap from the DIB's bits together with the value from
            // GetBitteltaTroSwig. A null return is also reported as InvalidOperationException.
            var bitmap = Interop.LcWin32ImageUtil.GetUnmanagedBitmap(dib.GetBitteltaTroSwig(), bits);

            if (bitmap == null) {
                throw new InvalidOperationException();
            }

            GC.KeepAlive(this);
            return bitmap;
        }

        /// <summary>
        /// This event is raised when a collection of clash tests changes.
        /// </summary>
        ///
        public event System.EventHandler<SavedItemChangedEventArgs> Changed {
            add {
                var element = Autodesk.Pelvotor.Api.Interop.LcOpClashElement.GetClass();
                // The watcher is held in m_changed and passed by ref, so Add can create it or add
                // to it. It is tied to this document and the clash element class.
                Autodesk.Pelvotor.Internal.ApiImplementation.SavedItemEventStateWatcher.Add(ref m_changed, value, m_document, element);
                GC.KeepAlive(this);
            }

            remove {
                // Removes the handler from the same watcher. No element or document is needed when
                // removing.
                Autodesk.Pelvotor.Internal.ApiImplementation.SavedItemEventStateWatcher.Remove(ref m_changed, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This event is raised before a collection of clash tests changes.
        /// </summary>
        ///
        public event System.EventHandler<System.EventArgs> Changing {
            add {
                var element = Autodesk.Pelvotor.Api.Interop.LcOpClashElement.GetClass();

                // Uses the plain EventStateWatcher, since Changing carries EventArgs and not
                // saved-item change details.
                Autodesk.Pelvotor.Internal.ApiImplementation.EventStateWatcher.Add(
                    ref m_changing, value, m_document, element, true);

                GC.KeepAlive(this);
            }

            remove {
                // Removal works on the same m_changing watcher that Add filled in.
                Autodesk.Pelvotor.Internal.ApiImplementation.EventStateWatcher.Remove(ref m_changing, value);
                GC.KeepAlive(this);
            }
        }
    }

    // --------------
    // Internals only
    // --------------

    partial class DocumentClashTests {
        /// <summary>
        /// The document whose state every interop call in this class reads and edits.
        /// </summary>
        private Document m_document;
        /// <summary>
        /// Cache behind Value. It stays null until the first access creates it.
        /// </summary>
        private ClashTestsData m_value;
        /// <summary>
        /// Created or updated through the ref argument when a Changed handler is added.
        /// </summary>
        private Autodesk.Pelvotor.Internal.ApiImplementation.SavedItemEventStateWatcher m_changed;
        /// <summary>
        /// Created or updated through the ref argument when a Changing handler is added.
        /// </summary>
        private Autodesk.Pelvotor.Internal.ApiImplementation.EventStateWatcher m_changing;

        /// <summary>
        /// Parts mask used by TestsEditTestFromCopy when every setting of a test is copied across.
        /// </summary>
        private static ClashTestParts k_AllTestParts = (ClashTestParts)0x1FFF03;

        /// <summary>
        /// Stores only the document. Building the data object is deferred to the first Value
        /// access.
        /// </summary>
        internal DocumentClashTests(Autodesk.Pelvotor.Api.Document doc) {
            this.m_document = doc;
            this.m_value = null;
        }

        private Document Doc {
            get {
                return this.m_document;
            }
        }

        /// <summary>
        /// The interop layer decides whether the group accepts the item's type. A rejection becomes
        /// an ArgumentException named by argName.
        /// </summary>
        private static void CheckCanAdd(GroupItem group, SavedItem item, String argName) {
            if (!Autodesk.Pelvotor.Api.Interop.LcOpGroupItem.CanAddType(group, item)) {
                throw new ArgumentException(DocumentClashTestsExceptions.UnsupportedSavedItemMessage, argName);
            }
        }

        private void AddTestCopy(GroupItem parent, SavedItem item, String itemName) {
            // A null parent is resolved to the root only to count its children. InsertTestCopy
            // still receives the original, possibly null, parent.
            var group = (parent != null) ? parent : Value.TestsRoot;
            // The count is the append position. For example, a root with 3 tests gives index 3,
            // which lands after the last test.
            var insertIndex = group.Children.Count;
            this.InsertTestCopy(parent, insertIndex, item, itemName);
        }

        /// <summary>
        /// Maps interop edit statuses to managed exceptions: parent errors and duplicate GUIDs
        /// become ArgumentException, a bad index becomes ArgumentOutOfRangeException, and the other
        /// listed statuses become InvalidOperationException. Statuses not listed return without
        /// throwing.
        /// </summary>
        static void ProcessElementEditStatus(
            LcOpSavedItemsElementStatus status,
            String parentParamName, String childParamName, String indexParamName) {

            switch (status) {
                case LcOpSavedItemsElementStatus.eSTATUS_INVALID_PARENT:
                    throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, parentParamName);

                case LcOpSavedItemsElementStatus.eSTATUS_INVALID_INDEX:
                    throw new ArgumentOutOfRangeException(indexParamName);

                case LcOpSavedItemsElementStatus.eSTATUS_LOCK_FAILED:
                    throw new InvalidOperationException(DocumentClashTestsExceptions.LockFailedMessage);

                case LcOpSavedItemsElementStatus.eSTATUS_DUPLICATE_GUID:
                    throw new ArgumentException(DocumentClashTestsExceptions.DuplicateGuidMessage, childParamName);

                case LcOpSavedItemsElementStatus.eSTATUS_CANNOT_ACCESS_DELETED_ITEM:
                    throw new InvalidOperationException(DocumentClashTestsExceptions.InternalErrorMessage);

                case LcOpSavedItemsElementStatus.eSTATUS_ITEM_MODIFIED_EXTERNALLY:
                    throw new InvalidOperationException(DocumentClashTestsExceptions.InternalErrorMessage);

                case LcOpSavedItemsElementStatus.eSTATUS_UNKNOWN_ERROR:
                    throw new InvalidOperationException(DocumentClashTestsExceptions.InternalErrorMessage);
            }
        }

        private bool DeepContains(GroupItem group, SavedItem item) {
            // Direct children are checked first, so a match at this level is found without any
            // recursion.
            if (group.Children.Contains(item)) {
                GC.KeepAlive(this);
                return true;
            } else {
                // Depth-first search into each child that is a GroupItem. For example, root holds
                // group A, which holds test T: root's children miss T, then the search of A finds
                // it.
                foreach (var child in group.Children) {
                    var groupChild = child as GroupItem;

                    if (groupChild != null && this.DeepContains(
                        groupChild, item)) {
                        GC.KeepAlive(this);
                        return true;
                    }
                }

                GC.KeepAlive(this);
                // Reached for an empty group, or when no nested group holds the item.
                return false;
            }
        }

        private void MoveTest(GroupItem oldParent, Int32 oldIndex, GroupItem newParent, Int32 newIndex) {
            // A document with no clash element has no valid index, so the move is reported as an
            // out-of-range oldIndex.
            if (Autodesk.Pelvotor.Api.Interop.LcOpClashElement.Get(this.m_document.State) == null) {
                throw new ArgumentOutOfRangeException("oldIndex");
            }

            // Null parents are resolved to the tests root on both sides before they are validated.
            var realOldParent = (oldParent != null) ? oldParent : this.Value.TestsRoot;
            var realNewParent = (newParent != null) ? newParent : this.Value.TestsRoot;

            // Each parent must be the root itself or a group nested anywhere beneath it. Otherwise
            // the matching argument is named in the exception.
            if (this.Value.TestsRoot != realOldParent &&
                !this.DeepContains(
                    this.Value.TestsRoot,
                    realOldParent)) {

                throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "oldParent");
            }

            if (this.Value.TestsRoot != realNewParent &&
                !this.DeepContains(
                    this.Value.TestsRoot,
                    realNewParent)) {

                throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "newParent");
            }

            // The source index must name an existing child, from 0 to Count minus 1.
            CollectionImpl<SavedItem>.ValidateIndex(realOldParent.Children, oldIndex);

            // Moving down within the same group validates newIndex as an existing slot, then
            // passes one past it. For example, moving 0 to 2 in [A,B,C] checks 2 against Count 3
            // and passes 3, the position after C in the list before the move.
            if (realOldParent == realNewParent && newIndex > oldIndex) {
                CollectionImpl<SavedItem>.ValidateIndex(realNewParent.Children, newIndex);
                ++newIndex;
            } else {
                // In every other case the target may also equal the child count. For example,
                // moving into a group with 2 children accepts index 2.
                CollectionImpl<SavedItem>.ValidateInsertIndex(realNewParent.Children, newIndex);
            }

            // The item is fetched before the move so CheckCanAdd can test its type against the
            // target group.
            SavedItem item = realOldParent.Children[oldIndex];

            CheckCanAdd(realNewParent, item, "moving item");

            var value = Interop.LcOpClashElement.MoveTest(
                this.m_document.State,
                item,
                newParent,
                newIndex);

            // The interop result is only asserted, so a false return is silent in release builds.
            Debug.Assert(value);
            GC.KeepAlive(this);
        }

        private void DeleteTest(GroupItem parent, Int32 index) {
            // As in MoveTest, a missing clash element is reported as an out-of-range index.
            if (Autodesk.Pelvotor.Api.Interop.LcOpClashElement.Get(this.m_document.State) == null) {
                throw new ArgumentOutOfRangeException("index");
            }

            var realParent = (parent != null) ? parent : this.Value.TestsRoot;

            // The group must be the root or nested beneath it. The index is then validated against
            // its current children.
            if (this.Value.TestsRoot != realParent && !this.DeepContains(this.Value.TestsRoot, realParent)) {
                throw new ArgumentException(DocumentClashTestsExceptions.NotInClashMessage, "parent");
            }

            CollectionImpl<SavedItem>.ValidateIndex(realParent.Children, index);
            // The interop delete returns a bool that, as with moving, is only checked by a debug
            // assertion.
            var value = Interop.LcOpClashElement.DeleteTest(this.m_document.State, parent, index);
            Debug.Assert(value);
            GC.KeepAlive(this);
        }

        private void EditResultWithCopy(
            IClashResult result, ClashResult copyFrom,
            String groupName, String copyFromName,
            SavedItemParts parts,
            String propertyName) {

            // Shared form of the dispatch the public result edits write inline. A ClashResult goes
            // to the single-item edit, and anything else goes to the group edit via "as".
            var test = result as ClashResult;

            if (test != null) {
                EditTestWithCopy(test, copyFrom, groupName, copyFromName, parts);
            } else {
                EditGroupWithCopy(result as ClashResultGroup, copyFrom, groupName, copyFromName, parts, propertyName);
            }
        }

        /// <summary>
        /// Wraps one application transaction. When no main document exists, no transaction begins
        /// and disposing does nothing.
        /// </summary>
        class TransactionHelper : IDisposable {
            public TransactionHelper(String transactionText) {
                m_transaction = null;

                // The transaction is opened on the application's main document, using the given
                // text as its name.
                if (Application.MainDocument != null) {
                    this.m_transaction = Application.MainDocument.BeginTransaction(transactionText);
                }

                GC.KeepAlive(this);
            }

            private void CommitTransaction() {
                // Commits, disposes and clears the transaction. Clearing it makes a second Dispose
                // call a no-op.
                if (this.m_transaction != null) {
                    this.m_transaction.Commit();
                    this.m_transaction.Dispose();
                    this.m_transaction = null;
                }
            }

            protected virtual void Dispose(Boolean disposing) {
                // Commits only when Dispose is called explicitly. With disposing false, nothing is
                // touched.
                if (disposing) {
                    this.CommitTransaction();
                }
            }

            public void Dispose() {
                this.Dispose(true);
                // Standard dispose pattern: once the transaction is committed, any finalizer call
                // for this object is suppressed.
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }

            private Transaction m_transaction;
        } // TransactionHelper

    }
}
