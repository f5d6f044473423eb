/*
 * Provides helper routines for the saved-items element. They turn a SavedItem into a string path
 * reference or an index path, resolve an index path back to an item, and map native status codes
 * to .NET exceptions. Index-path conversions go through the single static native vector
 * m_index_path. Initialise must create that vector before use, and Terminate disposes it. Each
 * call overwrites the vector's contents, so results are copied out before they are returned.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public class SavedItemsElementImpl
    {
        public static void Initialise()
        {
            // Must run before CreateIndexPath or ResolveIndexPath, which use the vector without
            // creating it.
            m_index_path = new LcUInt32Vector();
        }

        public static void Terminate()
        {
            // Disposing releases the native vector, and setting the field to null makes a second
            // Terminate do nothing.
            LcUInt32Vector indexPath = m_index_path;
            if (indexPath != null)
            {
                indexPath.Dispose();
            }
            m_index_path = null;
        }

        /// <summary>
        /// Throws an ArgumentException naming "item" when the element is null or does not contain
        /// the item. Otherwise it returns a reference that pairs partId with the string path built
        /// by MakePath.
        /// </summary>
        public static SavedItemReference CreateReference(LcOpSavedItemsElement el, SavedItem item, string partId, string partName)
        {
            string path = null;
            if (el != null && el.Contains(item))
            {
                path = null;
                item.MakePath(out path);
                return new SavedItemReference(partId, path);
            }
            string str = "item";
            throw new ArgumentException($"Argument '{str}' is not in {partName}", str);
        }

        public static System.Collections.ObjectModel.Collection<int> CreateIndexPath(LcOpSavedItemsElement el, SavedItem item, string partName)
        {
            if (el == null || !el.Contains(item))
            {
                string str = "item";
                throw new ArgumentException($"Argument '{str}' is not in {partName}", str);
            }
            // MakePath fills the shared vector. Copying it into a fresh Collection means the
            // caller's result does not change when a later call reuses the vector.
            item.MakePath(m_index_path);
            System.Collections.ObjectModel.Collection<int> collection = new System.Collections.ObjectModel.Collection<int>();
            CollectionIntImpl.CopyFrom(collection, m_index_path);
            return collection;
        }

        public static SavedItem ResolveIndexPath(LcOpSavedItemsElement el, IEnumerable<int> path)
        {
            // A null path is an argument error, but a null element is treated as holding nothing
            // and yields null.
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (el == null)
            {
                return null;
            }
            // The indices are copied into the shared vector because el.Get takes the native vector
            // rather than the enumerable.
            CollectionIntImpl.CopyTo(path, m_index_path);
            return el.Get(m_index_path);
        }

        /// <summary>
        /// OK returns quietly. A duplicate GUID becomes an ArgumentException on parameter "value",
        /// and any other status becomes an InvalidOperationException reporting an internal error.
        /// </summary>
        public static void CheckCopyFromStatus(LcOpSavedItemsElementStatus status)
        {
            switch (status)
            {
                case LcOpSavedItemsElementStatus.eSTATUS_OK:
                    {
                        break;
                    }
                case LcOpSavedItemsElementStatus.eSTATUS_DUPLICATE_GUID:
                    {
                        throw new ArgumentException("Argument 'value' contains items with the same GUID", "value");
                    }
                default:
                    {
                        throw new InvalidOperationException("Internal error");
                    }
            }
        }

        /// <summary>
        /// Each failure is reported against the parameter it concerns. For example,
        /// eSTATUS_INVALID_INDEX throws ArgumentOutOfRangeException("index"), and
        /// eSTATUS_INVALID_PARENT throws "Argument 'parent' is not in " followed by partName.
        /// eSTATUS_MOVE_PARENT_TO_CHILD is not listed, so it falls to the internal-error default.
        /// </summary>
        public static void CheckItemStatus(LcOpSavedItemsElementStatus status, string partName)
        {
            switch (status)
            {
                case LcOpSavedItemsElementStatus.eSTATUS_OK:
                    {
                        break;
                    }
                case LcOpSavedItemsElementStatus.eSTATUS_INVALID_PARENT:
                    {
                        string str = "parent";
                        throw new ArgumentException(string.Concat("Argument 'parent' is not in ", partName), str);
                    }
                case LcOpSavedItemsElementStatus.eSTATUS_INVALID_INDEX:
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }
                case LcOpSavedItemsElementStatus.eSTATUS_DUPLICATE_GUID:
                    {
                        throw new ArgumentException("Argument 'item' contains a duplicate GUID", "item");
                    }
                case LcOpSavedItemsElementStatus.eSTATUS_ITEM_HAS_PARENT:
                    {
                        throw new ArgumentException("Argument 'item' already has a parent", "item");
                    }
                default:
                    {
                        throw new InvalidOperationException("Internal error");
                    }
            }
        }

        /// <summary>
        /// Uses the same mapping as CheckItemStatus but with the parameter names newParent and
        /// newIndex. eSTATUS_MOVE_PARENT_TO_CHILD means the target parent lies under the item being
        /// moved. Duplicate-GUID and item-has-parent statuses fall to the internal-error default.
        /// </summary>
        public static void CheckMoveStatus(LcOpSavedItemsElementStatus status, string partName)
        {
            switch (status)
            {
                case LcOpSavedItemsElementStatus.eSTATUS_OK:
                    {
                        break;
                    }
                case LcOpSavedItemsElementStatus.eSTATUS_INVALID_PARENT:
                    {
                        string str = "newParent";
                        throw new ArgumentException(string.Concat("Argument 'newParent' is not in ", partName), str);
                    }
                case LcOpSavedItemsElementStatus.eSTATUS_INVALID_INDEX:
                    {
                        throw new ArgumentOutOfRangeException("newIndex");
                    }
                case LcOpSavedItemsElementStatus.eSTATUS_MOVE_PARENT_TO_CHILD:
                    {
                        throw new ArgumentException("Argument 'newParent' is a child of the item being moved", "newParent");
                    }
                default:
                    {
                        throw new InvalidOperationException("Internal error");
                    }
            }
        }

        /// <summary>
        /// One scratch vector shared by every caller. It is null before Initialise and after
        /// Terminate.
        /// </summary>
        public static LcUInt32Vector m_index_path;
    }
}
