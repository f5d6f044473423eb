/*
 * Caches the loaded form dialogs of a document under their trimmed, upper-cased dialog names, and
 * links them to the dialog definitions stored in the connection's DialogList. Lookups return a
 * cached Dialog or build one through InitItem, which first shrinks the cache, then initializes the
 * dialog and raises DialogInitialized. Only one layout per dialog name is held at once, so asking
 * for another layout replaces the cached entry. Unload, UnloadAll and the Remove methods drop
 * names from both mItems and mCallStack. Other methods duplicate, remove and assign stored
 * definitions to user groups.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Tools;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.MyServices;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Forms
{
    public class Dialogs : IEnumerable
    {
        Document mDocument;
        /// <summary>
        /// Loaded Dialog objects keyed by the trimmed, upper-cased dialog name; a key holds one
        /// layout at a time.
        /// </summary>
        Hashtable mItems;
        /// <summary>
        /// Names of successfully initialized dialogs in load order; CleanUp decides from this
        /// count, not from mItems.
        /// </summary>
        List<string> mCallStack;
        TBConnection mConnection;

        public event Events.DialogInitializedEventHandler DialogInitialized;

        public Dialogs(Document document)
        {
            mItems = new();
            mCallStack = new();
            mDocument = document;
        }

        public int Count => mItems.Count;

        public Document Document => mDocument;

        /// <summary>
        /// Stored dialog definitions on the document's connection, used by the existence, ID and
        /// removal methods.
        /// </summary>
        public Data.Doc.Forms.DialogList DataDocFormsDialogs => Document.Connection.DialogList;

        public Dialog Item(FeatureClass featureClass)
        {
            return Item(featureClass.Name);
        }

        public Dialog Item(Feature feature)
        {
            return Item(feature.FeatureClass.Name);
        }

        [System.Runtime.CompilerServices.IndexerName("ItemByName")]
        public Dialog this[string name] => Item(name);

        [System.Runtime.CompilerServices.IndexerName("ItemByName")]
        public Dialog this[FeatureClass featureClass] => Item(featureClass);

        /// <summary>
        /// Returns the cached dialog whatever its layout. Otherwise the layout comes from the first
        /// user group of the current user, in UserGroups order, for which any stored definition of
        /// this name has an assignment. Each loop ends at the first hit. With no hit the layout
        /// stays "" and InitItem is called with useDefaultIfNotExist set to true.
        /// </summary>
        public Dialog Item(string name)
        {
            name = name.Trim().ToUpper();

            if (mItems.ContainsKey(name))
            {
                return (Dialog)mItems[name];
            }
            else
            {
                // Search for dialog layout name of any user group the current operator belongs to.
                // If found at least one, use this dialog layout name.
                // If none found, use the default ""
                string dialogLayout = "";
                bool found = false;
                var metaDataList = Document.Connection.DialogList;
                if (metaDataList[name] != null)
                {
                    foreach (Data.Sys.UserGroup ug in Document.ApplicationObject.User.UserGroups)
                    {
                        foreach (Data.Doc.Forms.Dialog d in metaDataList[name])
                        {
                            foreach (UsergroupDialog ugd in d.UsergroupDialogs)
                            {
                                if (ugd.UsergroupId == ug.ID.ToString())
                                {
                                    // A matching assignment on a definition with a null layout
                                    // name still counts as found and selects the empty layout.
                                    if (d.DialogLayoutName != null)
                                        dialogLayout = d.DialogLayoutName;
                                    else
                                        dialogLayout = "";
                                    found = true;
                                    break;
                                }
                            }
                            if (found)
                                break;
                        }
                        if (found)
                            break;
                    }
                }
                return InitItem(name, dialogLayout, true);
            }
        }

        /// <summary>
        /// Resolves the stored definition by ID and loads it by its name and layout; an unknown ID
        /// gives null.
        /// </summary>
        public Dialog Item(long dialogId)
        {
            Data.Doc.Forms.Dialog dialog = Document.Connection.DialogList[dialogId];
            if (dialog != null)
                return Item(dialog.DialogName, dialog.DialogLayoutName);
            else
                return null;
        }

        /// <summary>
        /// Unlike Item(name), a cached entry is reused only if its layout matches, with null and ""
        /// treated alike. On a mismatch, InitItem unloads the cached dialog and loads the requested
        /// layout in its place, with useDefaultIfNotExist set to false.
        /// </summary>
        public Dialog Item(string dialogName, string dialogLayoutName)
        {
            Dialog dialog = null;

            dialogName = dialogName.Trim().ToUpper();
            if (mItems.ContainsKey(dialogName))
            {
                dialog = (Dialog)mItems[dialogName];
                if (!string.Equals(dialog.DialogLayoutName ?? "", dialogLayoutName ?? ""))
                {
                    dialog = null;
                }
            }
            if (dialog == null)
            {
                dialog = InitItem(dialogName, dialogLayoutName, false);
            }
            return dialog;
        }

        /// <summary>
        /// Overwrites DIALOGLAYOUTNAME in every row of the TB_GN_DIALOG table and leaves other
        /// tables untouched, so the imported copy lands under the new layout; the table name is
        /// compared case-insensitively.
        /// </summary>
        private void ReplaceLayoutName(ref DataSet dialogDataSet, string newDialogLayoutName)
        {
            foreach (DataTable table in dialogDataSet.Tables)
            {
                string tableName = table.TableName.ToUpper();
                if (tableName == "TB_GN_DIALOG")
                {
                    foreach (DataRow row in table.Rows)
                    {
                        row["DIALOGLAYOUTNAME"] = newDialogLayoutName;
                    }
                }
            }
        }

        /// <summary>
        /// Copies a stored dialog to a new layout by exporting it, renaming the layout and
        /// importing it again. Returns null when dialogId is unknown or when the dialog already has
        /// a definition with newDialogLayoutName, since GetId returns 0 only when none matches.
        /// </summary>
        public Dialog Duplicate(long dialogId, string newDialogLayoutName)
        {
            Dialog dialog = Item(dialogId);
            if (dialog != null)
            {
                if (GetId(dialog.Name, newDialogLayoutName) == 0)
                {
                    string newDialogName = dialog.Name;
                    DataSet dialogDataSet = null;
                    List<long> dialogIdList = new();
                    dialogIdList.Add(dialogId);
                    DialogExport dialogExport = new(Document);
                    dialogExport.ExportDialog(dialogIdList, ref dialogDataSet);
                    // The export can report its own list of IDs, so the import receives that list
                    // instead of the single requested ID.
                    dialogIdList = dialogExport.ExportedDialogIds;
                    ReplaceLayoutName(ref dialogDataSet, newDialogLayoutName);

                    // Create a clone of the current dialog & layout
                    DialogImport dialogImport = new(Document.Connection);
                    // Both overwrite flags are false, so existing global or customer dialogs are
                    // kept.
                    dialogImport.ImportDialog(Document, dialogDataSet, dialogIdList,
                        bOverwriteGlobalDialog: false, bOverwriteCustomerDialog: false);

                    // Loads the copy by its name and new layout, which replaces any cached layout
                    // of the same name.
                    dialog = Document.Dialogs.Item(newDialogName, newDialogLayoutName);
                }
                else
                    dialog = null;
            }
            return dialog;
        }

        /// <summary>
        /// Checks loaded dialogs only, not stored definitions.
        /// </summary>
        public bool Contains(string name)
        {
            name = name.Trim().ToUpper();
            return mItems.ContainsKey(name);
        }

        /// <summary>
        /// With no layout, any stored definition of the name counts. Otherwise a definition must
        /// have exactly this layout, and a null stored layout, read as "", never matches a
        /// non-empty argument.
        /// </summary>
        public bool Exists(string dialogName, string dialogLayoutName)
        {
            if (string.IsNullOrEmpty(dialogLayoutName))
            {
                if (DataDocFormsDialogs[dialogName].Count > 0)
                    return true;
                else
                    return false;
            }
            else
            {
                bool exists = false;
                foreach (Data.Doc.Forms.Dialog dialog in DataDocFormsDialogs[dialogName])
                {
                    if (string.Equals(dialog.DialogLayoutName ?? "", dialogLayoutName))
                        exists = true;
                }
                return exists;
            }
        }

        /// <summary>
        /// Returns the ID of the stored definition with this name and layout, treating null and ""
        /// alike, or 0 when none matches; if several match, the last one wins. The checked cast
        /// throws OverflowException for an ID above int.MaxValue.
        /// </summary>
        public int GetId(string dialogName, string dialogLayoutName)
        {
            long id = 0;
            ICollection<Data.Doc.Forms.Dialog> list = this.Document.Connection.DialogList[dialogName];
            if (list != null)
            {
                foreach (Data.Doc.Forms.Dialog item in list)
                {
                    if (string.Equals(item.DialogLayoutName ?? "", dialogLayoutName ?? ""))
                        id = item.ID;
                }
            }
            return checked((int)id);
        }

        public bool Exists(string name)
        {
            // check for any Dialog definition with the given dialog name
            return Exists(name, null);
        }

        /// <summary>
        /// Searches loaded dialogs only, in Hashtable order; a null guid matches a dialog whose
        /// Guid is null or empty.
        /// </summary>
        public Dialog ItemByGuid(string guid)
        {
            foreach (Dialog dialog in mItems.Values)
            {
                if (string.Equals(dialog.Guid ?? "", guid ?? ""))
                {
                    return dialog;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.Values.GetEnumerator();
        }

        /// <summary>
        /// CleanUp runs before the new dialog is added, so it never counts toward the limit it
        /// checks. An existing entry of the same name is unloaded, then the new Dialog is added
        /// before InitDialog runs. If initialization fails, the entry is taken out again and null
        /// is returned, without touching the call stack or raising DialogInitialized.
        /// </summary>
        private Dialog InitItem(string name, string dialogLayoutName, bool useDefaultIfNotExist)
        {
            CleanUp();
            name = name.Trim().ToUpper();

            Dialog item = new(this);
            if (mItems.ContainsKey(name))
            {
                Unload(name);
            }
            mItems.Add(name, item);
            if (item.InitDialog(name, dialogLayoutName, useDefaultIfNotExist, true))
            {
                mCallStack.Add(name);
                DialogInitializedEventArgs dialogInitializedEventArgs = new();
                dialogInitializedEventArgs.Dialog = item;
                DialogInitialized?.Invoke(this, dialogInitializedEventArgs);
                return item;
            }
            else
            {
                mItems.Remove(name);
                return null;
            }
        }

        private void CleanUp()
        {
            // Each stage runs only while the call stack still holds more than 20 names: first all
            // invisible dialogs go, then up to 9000 dialogs in NoRecord mode, then at most 5 in
            // View mode. For example, with 22 names and 3 invisible dialogs, the first stage
            // leaves 19 and the other stages are skipped.
            int LIMIT = 20;

            if (mCallStack.Count > LIMIT)
                UnloadUnvisible();
            if (mCallStack.Count > LIMIT)
                Unload(DialogMode.NoRecord, 9000);
            if (mCallStack.Count > LIMIT)
                Unload(DialogMode.View, 5);
        }

        private void Unload(DialogMode mode, int limit)
        {
            // Names are gathered first because Unload removes entries from mItems, which must not
            // change while its values are being enumerated.
            List<string> names = new List<string>();
            foreach (Dialog d in mItems.Values)
            {
                if (d.Mode == mode)
                    names.Add(d.Name);
            }
            int count = 0;
            foreach (string name in names)
            {
                // The counter rises before the test, so exactly limit dialogs are unloaded; with
                // limit 5 the loop returns at the sixth name.
                count += 1;
                if (count > limit)
                    return;
                Unload(name);
            }
        }

        /// <summary>
        /// Drops every loaded dialog whose Visible is false, collecting the names first for the
        /// same enumeration reason as Unload(mode, limit).
        /// </summary>
        private void UnloadUnvisible()
        {
            List<string> names = new List<string>();
            foreach (Dialog d in mItems.Values)
            {
                if (!d.Visible)
                    names.Add(d.Name);
            }

            foreach (string name in names)
                Unload(name);
        }

        /// <summary>
        /// Requeries each loaded dialog and, when running in PropertiesManager, also refreshes its
        /// Web view.
        /// </summary>
        internal void RefreshAll()
        {
            foreach (Dialog dialog in mItems.Values)
            {
                dialog.Requery(true);
                if (ProductInfo.CurrentlyRunning == Product.PropertiesManager)
                {
                    dialog.Web.Refresh();
                }
            }
        }

        /// <summary>
        /// Closes, finishes and disposes each dialog but leaves mItems and mCallStack filled, so
        /// the cache still lists the disposed dialogs.
        /// </summary>
        internal void CloseAll()
        {
            foreach (Dialog dialog in mItems.Values)
            {
                dialog.Close();
                dialog.Done();
                dialog.Dispose();
            }
        }

        internal void CloseAllWithoutDispose()
        {
            foreach (Dialog dialog in mItems.Values)
            {
                dialog.Close();
            }
        }

        /// <summary>
        /// Copies the values into a list before tearing down. The desktop is destroyed only outside
        /// PropertiesManager, and the collections are not cleared.
        /// </summary>
        internal void DestroyAll()
        {
            List<Dialog> dialogs = new List<Dialog>();
            foreach (DictionaryEntry entry in mItems)
            {
                dialogs.Add((Dialog)entry.Value);
            }
            foreach (Dialog dialog in dialogs)
            {
                if (ProductInfo.CurrentlyRunning != Product.PropertiesManager)
                    dialog.Desktop.Destroy();
                dialog.Done();
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Shuts down one loaded dialog in this order: Close, desktop destroy (skipped in
        /// PropertiesManager), then Done, and finally drops it from both collections. Unknown names
        /// are ignored.
        /// </summary>
        public void Unload(string name)
        {
            name = name.Trim().ToUpper();
            if (mItems.ContainsKey(name))
            {
                Dialog dialog = (Dialog)mItems[name];
                dialog.Close();
                if (ProductInfo.CurrentlyRunning != Product.PropertiesManager)
                    dialog.Desktop.Destroy();
                dialog.Done();
                mItems.Remove(name);
                mCallStack.Remove(name);
                dialog = null;
            }
        }

        /// <summary>
        /// Tears down every dialog during enumeration without removing entries, then clears both
        /// collections at once and resets the connection's DialogList.
        /// </summary>
        public void UnloadAll()
        {
            foreach (Dialog dialog in mItems.Values)
            {
                dialog.Close();
                if (ProductInfo.CurrentlyRunning != Product.PropertiesManager)
                    dialog.Desktop.Destroy();
                dialog.Done();
            }
            mItems.Clear();
            mCallStack.Clear();
            Document.Connection.DialogList.Reset();
        }

        /// <summary>
        /// Removes every stored definition whose name matches case-insensitively. It passes false
        /// so the list is reset once after the loop rather than after each removal.
        /// </summary>
        public void Remove(string name)
        {
            name = name.Trim().ToUpper();
            foreach (Data.Doc.Forms.Dialog dialog in DataDocFormsDialogs)
            {
                if (string.Compare(dialog.DialogName.ToUpper(), name) == 0)
                {
                    Remove(dialog.ID, false);
                }
            }
            DataDocFormsDialogs.Reset();
        }

        public void Remove(long dialogId)
        {
            Remove(dialogId, true);
        }

        /// <summary>
        /// Acts only when the stored definition's layout equals dialogLayoutName, treating null and
        /// "" alike; an empty or missing name throws ArgumentException. Detail dialog names are
        /// read before the definition is removed. Then each detail definition with the same layout
        /// is removed through Remove(long), and finally the detail link records are removed. With
        /// ID 0, only the cached dialog is dropped.
        /// </summary>
        public void Remove(long dialogId, string dialogLayoutName)
        {
            List<string> dependencies = new List<string>();
            Data.Doc.Forms.Dialog ddfDialog = DataDocFormsDialogs[dialogId];
            string name = ddfDialog.DialogName;
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(string.Format("No Dialog for ID {0} found or DIALOGNAME field empty in table TB_GN_DIALOG at ID {0}", dialogId));
            }
            if (string.Equals(ddfDialog.DialogLayoutName ?? "", dialogLayoutName ?? ""))
            {
                name = name.Trim().ToUpper();
                if (mItems.ContainsKey(name))
                {
                    Dialog dialog = (Dialog)mItems[name];
                    dialog.Close();
                    dialog.Done();
                    mItems.Remove(name);
                    mCallStack.Remove(name);
                }
                if (dialogId != 0)
                {
                    // find detail dialogs
                    foreach (var detail in ddfDialog.DialogDetails)
                    {
                        dependencies.Add(detail.DetailDialogName);
                    }
                    DataDocFormsDialogs.Remove(dialogId, true);
                    foreach (string detail in dependencies)
                    {
                        foreach (Data.Doc.Forms.Dialog dd in DataDocFormsDialogs[detail])
                        {
                            if (string.Equals(dd.DialogLayoutName ?? "", dialogLayoutName ?? ""))
                                Remove(dd.ID);
                        }
                    }
                    foreach (var detail in ddfDialog.DialogDetails)
                    {
                        detail.Remove();
                    }
                }
            }

        }

        /// <summary>
        /// Drops the loaded dialog of that name without destroying its desktop, and deletes the
        /// stored definition unless the ID is 0; resetList is passed on to DialogList.Remove.
        /// </summary>
        internal void Remove(long dialogId, bool resetList)
        {
            string name = DataDocFormsDialogs[dialogId].DialogName;
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(string.Format("No Dialog for ID {0} found or DIALOGNAME field empty in table TB_GN_DIALOG at ID {0}", dialogId));
            }
            name = name.Trim().ToUpper();
            if (mItems.ContainsKey(name))
            {
                Dialog d = (Dialog)mItems[name];
                d.Close();
                d.Done();
                mItems.Remove(name);
                mCallStack.Remove(name);
            }
            if (dialogId != 0)
            {
                DataDocFormsDialogs.Remove(dialogId, resetList);
            }
        }

        /// <summary>
        /// The argument is split on '#' into a dialog name and a detail name, and the dialog is
        /// fetched or loaded and shown. The named detail becomes active only if the detail name is
        /// non-empty and found among the dialog's detail dialogs.
        /// </summary>
        public void Activate(string name)
        {
            string detailName = "";
            Tools.StrSplit(ref name, ref detailName, "#");
            Dialog dialog = this.Item(name);
            if (dialog != null)
            {
                dialog.Show();
                if (string.Compare(detailName, "") > 0 && dialog.DetailDialogs.Count > 0)
                {
                    Dialog item = dialog.DetailDialogs.Item(detailName);
                    if (item != null)
                    {
                        dialog.DetailDialogs.Active = item;
                    }
                }
            }
        }

        /// <summary>
        /// Searches every stored definition that shares the dialog's name for an assignment to
        /// userGroupId. The break leaves only the inner loop, so a match in a later definition
        /// replaces an earlier one. A found assignment is repointed to dialogId, otherwise a new
        /// one is created on it, and Update is called in both cases.
        /// </summary>
        public void AssignToUserGroup(long dialogId, string userGroupId)
        {
            Data.Doc.Forms.UsergroupDialog ugd = null;
            string dialogName = DataDocFormsDialogs[dialogId].DialogName;

            foreach (Data.Doc.Forms.Dialog dialog in DataDocFormsDialogs[dialogName])
            {
                foreach (Data.Doc.Forms.UsergroupDialog ugd1 in dialog.UsergroupDialogs)
                {
                    if (string.Equals(ugd1.UsergroupId ?? "", userGroupId ?? ""))
                    {
                        ugd = ugd1;
                        break;
                    }
                }
            }
            if (ugd == null)
            {
                ugd = new Data.Doc.Forms.UsergroupDialog(DataDocFormsDialogs[dialogId]);
                ugd.UsergroupId = userGroupId;
                ugd.DialogId = dialogId;
                DataDocFormsDialogs[dialogId].UsergroupDialogs.Add(ugd);
            }
            else
            {
                ugd.UsergroupId = userGroupId;
                ugd.DialogId = dialogId;
            }

            ugd.Update();
        }
    }
}
