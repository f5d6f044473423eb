/*
 * Exposes strings from native code and two wrappers around native objects, all built on the
 * NativeHandle base. LcTkUtility pairs each private unsafe getter with a public static property
 * that forwards to it, so callers need no unsafe context. Each getter calls a native function on
 * Module1 and copies the null-terminated character buffer it returns into a new managed string.
 * Two static methods instead convert a managed LcTkConfigTableEnum value, or a parent and child
 * pair, to the native enum before fetching the string. Both classes share the same handle
 * plumbing: InternalCreator turns a raw pointer into a NativeHandleInit, InternalFactory builds
 * the wrapper and passes it to NativeHandleImpl.GetOwnership, and GetNativePtr reads the handle
 * back as a typed pointer. CODE_ANALYSIS is defined at the top of the file because
 * SuppressMessageAttribute is conditional on that symbol; without it, the attributes on these
 * members would be dropped at compile time.
 */
#define CODE_ANALYSIS

using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Main class for LcTkUtility.
    /// </summary>
    public class LcTkUtility: Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Constructor for NativeHandle
        /// </summary>
        [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTkUtility(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init)
        {
        }

        /// <summary>
        /// Internal Factory method used for dynamic type dispatch.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
        public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
          // Static calls bind at compile time, and InternalFactory is declared with new to hide
          // the base member of the same name. Any creation routed through
          // LcTkUtility.InternalFactory therefore builds an LcTkUtility. The init struct is passed
          // by ref straight into the protected constructor, which hands it on to the NativeHandle
          // base.
          LcTkUtility t = new LcTkUtility(ref reserved);
          // The wrapper is fully constructed before it is passed to NativeHandleImpl.GetOwnership,
          // and that same instance is what the factory returns. Code added between construction
          // and this call would see a wrapper that has not yet gone through GetOwnership.
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t);
          // The return type is NativeHandle rather than LcTkUtility, so callers that need the
          // concrete type cast the result, as InternalCreator does.
          return t;
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override bool IsReadOnly
        {
          // Marshals the bool as a single byte for native callers. The getter returns false
          // without consulting the handle, the ownership mode or the parent, so every LcTkUtility
          // instance reports itself as writable.
          [return: MarshalAs(UnmanagedType.U1)]
          get
          {
              return false;
          }
        }

        /// <summary>
        /// Do not use. Required though for correct compilation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkUtility InternalCreator(IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            // The IntPtr is reinterpreted as a typed native pointer with no validation of what it
            // points at; any non-null address is treated as an LcTkUtility object.
            global::LcTkUtility* ptr;
            ptr = (global::LcTkUtility*)((void*)handleIn);
            // A null handle yields a null wrapper instead of a NativeHandle around address zero.
            // Callers of InternalCreator must check for null before using the result.
            if (ptr == null)
            {
              return null;
            }
            // The pointer, the ownership mode and the parent are bundled into one
            // NativeHandleInit, which is the only input the factory and the constructor take. The
            // parent is stored exactly as given, including null.
            var reserved = new NativeHandleInit((void*)ptr, ownership, parent);
            // This binds to LcTkUtility.InternalFactory, which constructs an LcTkUtility every
            // time. The as-cast therefore does not turn a non-null handle into null; it only
            // narrows the static type from NativeHandle.
            return InternalFactory(ref reserved) as LcTkUtility;
        }

        /// <summary>
        /// Get pointer to native object
        /// </summary>
        internal unsafe global::LcTkUtility* GetNativePtr()
        {
            // Looks up the raw handle for this wrapper through NativeHandleImpl rather than
            // reading a field declared in this class.
            IntPtr _tmp = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            void* ptr = (void*)_tmp;
            // Keeps this wrapper reachable until the handle has been read, so the collector cannot
            // reclaim it partway through. Once the pointer is returned nothing here keeps the
            // wrapper alive, so callers must hold their own reference for as long as they use the
            // pointer.
            GC.KeepAlive(this);
            return (global::LcTkUtility*)ptr;
        }

        /// <summary>
        /// Every private getter in this class follows this pattern. A native call returns a char
        /// pointer, and new string(char*) copies characters up to the first null into a fresh
        /// managed string. The native buffer therefore does not need to stay valid after this
        /// method returns.
        /// </summary>
        unsafe private static string GetConfigTableIDColumnName()
        {
            return new string(Module1.brh());
        }
        /// <summary>
        /// The public property has no unsafe modifier, so callers read it from ordinary code. Each
        /// read calls the native function again and allocates a new string, and nothing is cached,
        /// so code that reads these properties in a loop should keep the value in a local.
        /// </summary>
        public static string ConfigTableIDColumnName
        {
          get
          {
            // Only the private getter touches pointers. Changing the native source of this value
            // means editing that one method while the public name stays the same.
            return GetConfigTableIDColumnName();
          }
        }

        unsafe private static string GetConfigTableNameColumnName()
        {
            return new string(Module1.bri());
        }
        public static string ConfigTableNameColumnName
        {
          get
          {
            return GetConfigTableNameColumnName();
          }
        }

        unsafe private static string GetConfigTableWBSColumnName()
        {
            return new string(Module1.brj());
        }
        public static string ConfigTableWBSColumnName
        {
          get
          {
            return GetConfigTableWBSColumnName();
          }
        }

        unsafe private static string GetConfigTableRBSColumnName()
        {
            return new string(Module1.brk());
        }
        public static string ConfigTableRBSColumnName
        {
          get
          {
            return GetConfigTableRBSColumnName();
          }
        }

        unsafe private static string GetConfigTableParentColumnName()
        {
            return new string(Module1.brl());
        }
        public static string ConfigTableParentColumnName
        {
          get
          {
            return GetConfigTableParentColumnName();
          }
        }

        unsafe private static string GetConfigTableDescriptionColumnName()
        {
            return new string(Module1.brm());
        }
        public static string ConfigTableDescriptionColumnName
        {
          get
          {
            return GetConfigTableDescriptionColumnName();
          }
        }

        unsafe private static string GetConfigTableCatalogIdColumnName()
        {
            return new string(Module1.brn());
        }
        public static string ConfigTableCatalogIdColumnName
        {
          get
          {
            return GetConfigTableCatalogIdColumnName();
          }
        }

        unsafe private static string GetConfigTableCommentColumnName()
        {
            return new string(Module1.bro());
        }
        public static string ConfigTableCommentColumnName
        {
          get
          {
            return GetConfigTableCommentColumnName();
          }
        }

        /// <summary>
        /// Properties ending in TableName start here, one per table. Most of those tables get their
        /// own group of column properties further down under the same prefix.
        /// </summary>
        unsafe private static string GetObjectResourceTableName()
        {
            return new string(Module1.brp());
        }
        public static string ObjectResourceTableName
        {
          get
          {
            return GetObjectResourceTableName();
          }
        }

        unsafe private static string GetStepResourceTableName()
        {
            return new string(Module1.brq());
        }
        public static string StepResourceTableName
        {
          get
          {
            return GetStepResourceTableName();
          }
        }

        unsafe private static string GetObjectStepTableName()
        {
            return new string(Module1.brr());
        }
        public static string ObjectStepTableName
        {
          get
          {
            return GetObjectStepTableName();
          }
        }

        unsafe private static string GetStepTableName()
        {
            return new string(Module1.brs());
        }
        public static string StepTableName
        {
          get
          {
            return GetStepTableName();
          }
        }

        unsafe private static string GetObjectTableName()
        {
            return new string(Module1.brt());
        }
        public static string ObjectTableName
        {
          get
          {
            return GetObjectTableName();
          }
        }

        unsafe private static string GetItemTableName()
        {
            return new string(Module1.bru());
        }
        public static string ItemTableName
        {
          get
          {
            return GetItemTableName();
          }
        }

        unsafe private static string GetItemGroupTableName()
        {
            return new string(Module1.brv());
        }
        public static string ItemGroupTableName
        {
          get
          {
            return GetItemGroupTableName();
          }
        }

        unsafe private static string GetResourceTableName()
        {
            return new string(Module1.brw());
        }
        public static string ResourceTableName
        {
          get
          {
            return GetResourceTableName();
          }
        }

        unsafe private static string GetResourceGroupTableName()
        {
            return new string(Module1.brx());
        }
        public static string ResourceGroupTableName
        {
          get
          {
            return GetResourceGroupTableName();
          }
        }

        unsafe private static string GetConfigFileTableName()
        {
            return new string(Module1.bry());
        }
        public static string ConfigFileTableName
        {
          get
          {
            return GetConfigFileTableName();
          }
        }

        /// <summary>
        /// ConfigFileColumnName stands alone; no other property carries the ConfigFileTable prefix
        /// apart from the table name just above.
        /// </summary>
        unsafe private static string GetConfigFileColumnName()
        {
            return new string(Module1.brz());
        }
        public static string ConfigFileColumnName
        {
          get
          {
            return GetConfigFileColumnName();
          }
        }

        /// <summary>
        /// The ColumnVisibilityTable members form one group: the table name, four column names and
        /// then two properties ending in ColumnValue. Each comes from its own native call.
        /// </summary>
        unsafe private static string GetColumnVisibilityTableName()
        {
            return new string(Module1.bsa());
        }
        public static string ColumnVisibilityTableName
        {
          get
          {
            return GetColumnVisibilityTableName();
          }
        }

        unsafe private static string GetColumnVisibilityTablePanelColumnName()
        {
            return new string(Module1.bsb());
        }
        public static string ColumnVisibilityTablePanelColumnName
        {
          get
          {
            return GetColumnVisibilityTablePanelColumnName();
          }
        }

        unsafe private static string GetColumnVisibilityTableColumnColumnName()
        {
            return new string(Module1.bsc());
        }
        public static string ColumnVisibilityTableColumnColumnName
        {
          get
          {
            return GetColumnVisibilityTableColumnColumnName();
          }
        }

        unsafe private static string GetColumnVisibilityTableWidthColumnName()
        {
            return new string(Module1.bsd());
        }
        public static string ColumnVisibilityTableWidthColumnName
        {
          get
          {
            return GetColumnVisibilityTableWidthColumnName();
          }
        }

        unsafe private static string GetColumnVisibilityTableVisibilityColumnName()
        {
            return new string(Module1.bse());
        }
        public static string ColumnVisibilityTableVisibilityColumnName
        {
          get
          {
            return GetColumnVisibilityTableVisibilityColumnName();
          }
        }

        /// <summary>
        /// This property's name ends in ColumnValue rather than ColumnName. It is fetched and
        /// copied exactly like its neighbours; the property name alone marks the difference.
        /// </summary>
        unsafe private static string GetColumnVisibilityTableWBSColumnValue()
        {
            return new string(Module1.bsf());
        }
        public static string ColumnVisibilityTableWBSColumnValue
        {
          get
          {
            return GetColumnVisibilityTableWBSColumnValue();
          }
        }

        unsafe private static string GetColumnVisibilityTableRBSColumnValue()
        {
            return new string(Module1.bsg());
        }
        public static string ColumnVisibilityTableRBSColumnValue
        {
          get
          {
            return GetColumnVisibilityTableRBSColumnValue();
          }
        }

        /// <summary>
        /// The Settings group is a table name followed by two column names, read through the same
        /// copy-on-read path.
        /// </summary>
        unsafe private static string GetSettingsTableName()
        {
            return new string(Module1.bsh());
        }
        public static string SettingsTableName
        {
          get
          {
            return GetSettingsTableName();
          }
        }

        unsafe private static string GetSettingsTableNameColumnName()
        {
            return new string(Module1.bsi());
        }
        public static string SettingsTableNameColumnName
        {
          get
          {
            return GetSettingsTableNameColumnName();
          }
        }

        unsafe private static string GetSettingsTableValueColumnname()
        {
            return new string(Module1.bsj());
        }
        public static string SettingsTableValueColumnName
        {
          get
          {
            return GetSettingsTableValueColumnname();
          }
        }

        /// <summary>
        /// The SheetIdTable group is a table name followed by three column names, each fetched and
        /// copied on every read.
        /// </summary>
        unsafe private static string GetSheetIdTableName()
        {
            return new string(Module1.bsk());
        }
        public static string SheetIdTableName
        {
          get
          {
            return GetSheetIdTableName();
          }
        }

        unsafe private static string GetSheetIdTableRowIdColumnName()
        {
            return new string(Module1.bsl());
        }
        public static string SheetIdTableRowIdColumnName
        {
          get
          {
            return GetSheetIdTableRowIdColumnName();
          }
        }

        unsafe private static string GetSheetIdTableSheetIdColumnName()
        {
            return new string(Module1.bsm());
        }
        public static string SheetIdTableSheetIdColumnName
        {
          get
          {
            return GetSheetIdTableSheetIdColumnName();
          }
        }

        unsafe private static string GetSheetIdTableNameColumnName()
        {
            return new string(Module1.bsn());
        }
        public static string SheetIdTableNameColumnName
        {
          get
          {
            return GetSheetIdTableNameColumnName();
          }
        }

        /// <summary>
        /// The two map rule table names and the ResourceHelperTableName property after them have no
        /// column properties in this class.
        /// </summary>
        unsafe private static string GetItemMapRuleTableName()
        {
            return new string(Module1.bso());
        }
        public static string ItemMapRuleTableName
        {
          get
          {
            return GetItemMapRuleTableName();
          }
        }

        unsafe private static string GetGlobalMapRuleTableName()
        {
            return new string(Module1.bsp());
        }
        public static string GlobalMapRuleTableName
        {
          get
          {
            return GetGlobalMapRuleTableName();
          }
        }

        unsafe private static string GetResourceHelperTableName()
        {
            return new string(Module1.bsq());
        }
        public static string ResourceHelperTableName
        {
          get
          {
            return GetResourceHelperTableName();
          }
        }

        /// <summary>
        /// Several public Markup properties end in ColumnColumnName while their private getters end
        /// in ColumnName. The private getters can be renamed freely inside this class, but renaming
        /// a public property breaks every caller bound to that name.
        /// </summary>
        unsafe private static string GetMarkupTableName()
        {
            return new string(Module1.bsr());
        }
        public static string MarkupTableName
        {
          get
          {
            return GetMarkupTableName();
          }
        }

        unsafe private static string GetMarkupTableTypeColumnName()
        {
            return new string(Module1.bss());
        }
        public static string MarkupTableTypeColumnColumnName
        {
          get
          {
            return GetMarkupTableTypeColumnName();
          }
        }

        unsafe private static string GetMarkupTableObjectIdColumnName()
        {
            return new string(Module1.bst());
        }
        public static string MarkupTableObjectIdColumnName
        {
          get
          {
            return GetMarkupTableObjectIdColumnName();
          }
        }

        unsafe private static string GetMarkupTableColorColumnName()
        {
            return new string(Module1.bsu());
        }
        public static string MarkupTableColorColumnColumnName
        {
          get
          {
            return GetMarkupTableColorColumnName();
          }
        }

        unsafe private static string GetMarkupTableTransparencyColumnName()
        {
            return new string(Module1.bsv());
        }
        public static string MarkupTableTransparencyColumnColumnName
        {
          get
          {
            return GetMarkupTableTransparencyColumnName();
          }
        }

        unsafe private static string GetMarkupTablePointsColumnName()
        {
            return new string(Module1.bsw());
        }
        public static string MarkupTablePointsColumnColumnName
        {
          get
          {
            return GetMarkupTablePointsColumnName();
          }
        }

        unsafe private static string GetMarkupTableVisibleColumnName()
        {
            return new string(Module1.bsx());
        }
        public static string MarkupTableVisibleColumnColumnName
        {
          get
          {
            return GetMarkupTableVisibleColumnName();
          }
        }

        unsafe private static string GetMarkupTableStyleColumnName()
        {
            return new string(Module1.bsy());
        }
        public static string MarkupTableStyleColumnColumnName
        {
          get
          {
            return GetMarkupTableStyleColumnName();
          }
        }

        /// <summary>
        /// LockItemVisibilityTable exposes its table name and a single column name, both through
        /// separate native calls.
        /// </summary>
        unsafe private static string GetLockItemVisibilityTableName()
        {
            return new string(Module1.bsz());
        }
        public static string LockItemVisibilityTableName
        {
          get
          {
            return GetLockItemVisibilityTableName();
          }
        }

        unsafe private static string GetLockItemVisibilityTableCatalogIdColumnName()
        {
            return new string(Module1.bta());
        }
        public static string LockItemVisibilityTableCatalogIdColumnName
        {
          get
          {
            return GetLockItemVisibilityTableCatalogIdColumnName();
          }
        }

        /// <summary>
        /// ProjectSettingMarkupFilter uses the same copy-on-read pattern even though its name
        /// mentions neither a table nor a column.
        /// </summary>
        unsafe private static string GetProjectSettingMarkupFilter()
        {
            return new string(Module1.btb());
        }
        public static string ProjectSettingMarkupFilter
        {
          get
          {
            return GetProjectSettingMarkupFilter();
          }
        }

        /// <summary>
        /// The ObjectResourceTable columns start here. Together with the StepResourceTable,
        /// ObjectStepTable, StepTable, ObjectTable, ItemTable, ItemGroupTable, ResourceTable and
        /// ResourceGroupTable groups below, these are one getter and one property per column.
        /// </summary>
        unsafe private static string GetObjectResourceTableIDColumnName()
        {
            return new string(Module1.btc());
        }
        public static string ObjectResourceTableIDColumnName
        {
          get
          {
            return GetObjectResourceTableIDColumnName();
          }
        }

        unsafe private static string GetObjectResourceTableObjectStepIDColumnName()
        {
            return new string(Module1.btd());
        }
        public static string ObjectResourceTableObjectStepIDColumnName
        {
          get
          {
            return GetObjectResourceTableObjectStepIDColumnName();
          }
        }

        unsafe private static string GetObjectResourceTableStepResourceIDColumnName()
        {
            return new string(Module1.bte());
        }
        public static string ObjectResourceTableStepResourceIDColumnName
        {
          get
          {
            return GetObjectResourceTableStepResourceIDColumnName();
          }
        }

        /// <summary>
        /// StepResourceTable has six column properties here, the most of the link-style groups.
        /// Each one makes its own native call, so reading all six costs six calls and six
        /// allocations.
        /// </summary>
        unsafe private static string GetStepResourceTableIDColumnName()
        {
            return new string(Module1.btf());
        }
        public static string StepResourceTableIDColumnName
        {
          get
          {
            return GetStepResourceTableIDColumnName();
          }
        }

        unsafe private static string GetStepResourceTableDescriptionColumnName()
        {
            return new string(Module1.btg());
        }
        public static string StepResourceTableDescriptionColumnName
        {
          get
          {
            return GetStepResourceTableDescriptionColumnName();
          }
        }

        unsafe private static string GetStepResourceTableStepIDColumnName()
        {
            return new string(Module1.bth());
        }
        public static string StepResourceTableStepIDColumnName
        {
          get
          {
            return GetStepResourceTableStepIDColumnName();
          }
        }

        unsafe private static string GetStepResourceTableResourceIDColumnName()
        {
            return new string(Module1.bti());
        }
        public static string StepResourceTableResourceIDColumnName
        {
          get
          {
            return GetStepResourceTableResourceIDColumnName();
          }
        }

        unsafe private static string GetStepResourceTableCatalogIDColumnName()
        {
            return new string(Module1.btj());
        }
        public static string StepResourceTableCatalogIDColumnName
        {
          get
          {
            return GetStepResourceTableCatalogIDColumnName();
          }
        }

        unsafe private static string GetStepResourceTableCommentColumnName()
        {
            return new string(Module1.btk());
        }
        public static string StepResourceTableCommentColumnName
        {
          get
          {
            return GetStepResourceTableCommentColumnName();
          }
        }

        /// <summary>
        /// ObjectStepTable exposes three column properties, each fetched from native code on every
        /// read.
        /// </summary>
        unsafe private static string GetObjectStepTableIDColumnName()
        {
            return new string(Module1.btl());
        }
        public static string ObjectStepTableIDColumnName
        {
          get
          {
            return GetObjectStepTableIDColumnName();
          }
        }

        unsafe private static string GetObjectStepTableObjectIDColumnName()
        {
            return new string(Module1.btm());
        }
        public static string ObjectStepTableObjectIDColumnName
        {
          get
          {
            return GetObjectStepTableObjectIDColumnName();
          }
        }

        unsafe private static string GetObjectStepTableStepIDColumnName()
        {
            return new string(Module1.btn());
        }
        public static string ObjectStepTableStepIDColumnName
        {
          get
          {
            return GetObjectStepTableStepIDColumnName();
          }
        }

        /// <summary>
        /// StepTable columns follow, six of them, each through its own native call.
        /// </summary>
        unsafe private static string GetStepTableIDColumnName()
        {
            return new string(Module1.bto());
        }
        public static string StepTableIDColumnName
        {
          get
          {
            return GetStepTableIDColumnName();
          }
        }

        unsafe private static string GetStepTableNameColumnName()
        {
            return new string(Module1.btp());
        }
        public static string StepTableNameColumnName
        {
          get
          {
            return GetStepTableNameColumnName();
          }
        }

        unsafe private static string GetStepTableDescriptionColumnName()
        {
            return new string(Module1.btq());
        }
        public static string StepTableDescriptionColumnName
        {
          get
          {
            return GetStepTableDescriptionColumnName();
          }
        }

        unsafe private static string GetStepTableItemIDColumnName()
        {
            return new string(Module1.btr());
        }
        public static string StepTableItemIDColumnName
        {
          get
          {
            return GetStepTableItemIDColumnName();
          }
        }

        unsafe private static string GetStepTableCatalogIDColumnName()
        {
            return new string(Module1.bts());
        }
        public static string StepTableCatalogIDColumnName
        {
          get
          {
            return GetStepTableCatalogIDColumnName();
          }
        }

        unsafe private static string GetStepTableCommentColumnName()
        {
            return new string(Module1.btt());
        }
        public static string StepTableCommentColumnName
        {
          get
          {
            return GetStepTableCommentColumnName();
          }
        }

        /// <summary>
        /// The ObjectTable group follows the same pattern for its columns, with one exception in
        /// naming noted below.
        /// </summary>
        unsafe private static string GetObjectTableIDColumnName()
        {
            return new string(Module1.btu());
        }
        public static string ObjectTableIDColumnName
        {
          get
          {
            return GetObjectTableIDColumnName();
          }
        }

        unsafe private static string GetObjectTableWBSColumnName()
        {
            return new string(Module1.btv());
        }
        public static string ObjectTableWBSColumnName
        {
          get
          {
            return GetObjectTableWBSColumnName();
          }
        }

        unsafe private static string GetObjectTableParentColumnName()
        {
            return new string(Module1.btw());
        }
        public static string ObjectTableParentColumnName
        {
          get
          {
            return GetObjectTableParentColumnName();
          }
        }

        unsafe private static string GetObjectTableModelItemIDColumnName()
        {
            return new string(Module1.btx());
        }
        public static string ObjectTableModelItemIDColumnName
        {
          get
          {
            return GetObjectTableModelItemIDColumnName();
          }
        }

        /// <summary>
        /// This getter backs ObjectTableSavedViewpointIDColumnName. The property name includes
        /// Saved while the getter's name does not, so a search for one name will not find the
        /// other.
        /// </summary>
        unsafe private static string GetObjectTableViewpointIDColumnName()
        {
            return new string(Module1.bty());
        }

        /// <summary>
        /// Public name for the value returned by GetObjectTableViewpointIDColumnName; callers must
        /// bind to this spelling.
        /// </summary>
        public static string ObjectTableSavedViewpointIDColumnName
        {
          get
          {
            return GetObjectTableViewpointIDColumnName();
          }
        }

        unsafe private static string GetObjectTableSheetIDColumnName()
        {
            return new string(Module1.btz());
        }

        public static string ObjectTableSheetIDColumnName
        {
          get
          {
            return GetObjectTableSheetIDColumnName();
          }
        }

        /// <summary>
        /// The status and comment columns of ObjectTable are read the same way as its other
        /// columns; the extra blank line after this property changes nothing.
        /// </summary>
        unsafe private static string GetObjectTableStatusColumnName()
        {
            return new string(Module1.bua());
        }
        public static string ObjectTableStatusColumnName
        {
          get
          {
            return GetObjectTableStatusColumnName();
          }
        }


        unsafe private static string GetObjectTableCommentColumnName()
        {
            return new string(Module1.bub());
        }
        public static string ObjectTableCommentColumnName
        {
          get
          {
            return GetObjectTableCommentColumnName();
          }
        }

        /// <summary>
        /// The ItemTable group is the largest column group in this class. Every property in it
        /// still maps to exactly one native call and one new string per read.
        /// </summary>
        unsafe private static string GetItemTableIDColumnName()
        {
            return new string(Module1.buc());
        }
        public static string ItemTableIDColumnName
        {
          get
          {
            return GetItemTableIDColumnName();
          }
        }

        unsafe private static string GetItemTableWBSColumnName()
        {
            return new string(Module1.bud());
        }
        public static string ItemTableWBSColumnName
        {
          get
          {
            return GetItemTableWBSColumnName();
          }
        }

        unsafe private static string GetItemTableNameColumnName()
        {
            return new string(Module1.bue());
        }
        public static string ItemTableNameColumnName
        {
          get
          {
            return GetItemTableNameColumnName();
          }
        }

        unsafe private static string GetItemTableDescriptionColumnName()
        {
            return new string(Module1.buf());
        }
        public static string ItemTableDescriptionColumnName
        {
          get
          {
            return GetItemTableDescriptionColumnName();
          }
        }

        unsafe private static string GetItemTableParentColumnName()
        {
            return new string(Module1.bug());
        }
        public static string ItemTableParentColumnName
        {
          get
          {
            return GetItemTableParentColumnName();
          }
        }

        unsafe private static string GetItemTableTransparencyColumnName()
        {
            return new string(Module1.buh());
        }
        public static string ItemTableTransparencyColumnName
        {
          get
          {
            return GetItemTableTransparencyColumnName();
          }
        }

        unsafe private static string GetItemTableColorColumnName()
        {
            return new string(Module1.bui());
        }
        public static string ItemTableColorColumnName
        {
          get
          {
            return GetItemTableColorColumnName();
          }
        }

        /// <summary>
        /// LineThickness, CountSymbol and CountSize are ItemTable columns with no counterpart in
        /// ItemGroupTable. Code that treats the two tables alike should not expect these three
        /// names there.
        /// </summary>
        unsafe private static string GetItemTableLineThicknessColumnName()
        {
            return new string(Module1.buj());
        }
        public static string ItemTableLineThicknessColumnName
        {
          get
          {
            return GetItemTableLineThicknessColumnName();
          }
        }

        unsafe private static string GetItemTableCountSymbolColumnName()
        {
            return new string(Module1.buk());
        }
        public static string ItemTableCountSymbolColumnName
        {
          get
          {
            return GetItemTableCountSymbolColumnName();
          }
        }

        unsafe private static string GetItemTableCountSizeColumnName()
        {
            return new string(Module1.bul());
        }
        public static string ItemTableCountSizeColumnName
        {
          get
          {
            return GetItemTableCountSizeColumnName();
          }
        }

        unsafe private static string GetItemTableCatalogIDColumnName()
        {
            return new string(Module1.bum());
        }
        public static string ItemTableCatalogIDColumnName
        {
          get
          {
            return GetItemTableCatalogIDColumnName();
          }
        }

        unsafe private static string GetItemTableStatusColumnName()
        {
            return new string(Module1.bun());
        }
        public static string ItemTableStatusColumnName
        {
          get
          {
            return GetItemTableStatusColumnName();
          }
        }

        unsafe private static string GetItemTableCommentColumnName()
        {
            return new string(Module1.buo());
        }
        public static string ItemTableCommentColumnName
        {
          get
          {
            return GetItemTableCommentColumnName();
          }
        }

        /// <summary>
        /// The ItemGroupTable group repeats the ItemTable layout minus the display-related columns,
        /// each name fetched separately.
        /// </summary>
        unsafe private static string GetItemGroupTableIDColumnName()
        {
            return new string(Module1.bup());
        }
        public static string ItemGroupTableIDColumnName
        {
          get
          {
            return GetItemGroupTableIDColumnName();
          }
        }

        unsafe private static string GetItemGroupTableWBSColumnName()
        {
            return new string(Module1.buq());
        }
        public static string ItemGroupTableWBSColumnName
        {
          get
          {
            return GetItemGroupTableWBSColumnName();
          }
        }

        unsafe private static string GetItemGroupTableNameColumnName()
        {
            return new string(Module1.bur());
        }
        public static string ItemGroupTableNameColumnName
        {
          get
          {
            return GetItemGroupTableNameColumnName();
          }
        }

        unsafe private static string GetItemGroupTableDescriptionColumnName()
        {
            return new string(Module1.bus());
        }
        public static string ItemGroupTableDescriptionColumnName
        {
          get
          {
            return GetItemGroupTableDescriptionColumnName();
          }
        }

        unsafe private static string GetItemGroupTableParentColumnName()
        {
            return new string(Module1.but());
        }
        public static string ItemGroupTableParentColumnName
        {
          get
          {
            return GetItemGroupTableParentColumnName();
          }
        }

        unsafe private static string GetItemGroupTableCatalogIDColumnName()
        {
            return new string(Module1.buu());
        }
        public static string ItemGroupTableCatalogIDColumnName
        {
          get
          {
            return GetItemGroupTableCatalogIDColumnName();
          }
        }

        unsafe private static string GetItemGroupTableStatusColumnName()
        {
            return new string(Module1.buv());
        }
        public static string ItemGroupTableStatusColumnName
        {
          get
          {
            return GetItemGroupTableStatusColumnName();
          }
        }

        unsafe private static string GetItemGroupTableCommentColumnName()
        {
            return new string(Module1.buw());
        }
        public static string ItemGroupTableCommentColumnName
        {
          get
          {
            return GetItemGroupTableCommentColumnName();
          }
        }

        /// <summary>
        /// The ResourceTable columns follow, using RBS where the item tables use WBS.
        /// </summary>
        unsafe private static string GetResourceTableIDColumnName()
        {
            return new string(Module1.bux());
        }
        public static string ResourceTableIDColumnName
        {
          get
          {
            return GetResourceTableIDColumnName();
          }
        }

        unsafe private static string GetResourceTableRBSColumnName()
        {
            return new string(Module1.buy());
        }
        public static string ResourceTableRBSColumnName
        {
          get
          {
            return GetResourceTableRBSColumnName();
          }
        }

        unsafe private static string GetResourceTableNameColumnName()
        {
            return new string(Module1.buz());
        }
        public static string ResourceTableNameColumnName
        {
          get
          {
            return GetResourceTableNameColumnName();
          }
        }

        unsafe private static string GetResourceTableDescriptionColumnName()
        {
            return new string(Module1.bva());
        }
        public static string ResourceTableDescriptionColumnName
        {
          get
          {
            return GetResourceTableDescriptionColumnName();
          }
        }

        unsafe private static string GetResourceTableParentColumnName()
        {
            return new string(Module1.bvb());
        }
        public static string ResourceTableParentColumnName
        {
          get
          {
            return GetResourceTableParentColumnName();
          }
        }

        unsafe private static string GetResourceTableCatalogIDColumnName()
        {
            return new string(Module1.bvc());
        }
        public static string ResourceTableCatalogIDColumnName
        {
          get
          {
            return GetResourceTableCatalogIDColumnName();
          }
        }

        unsafe private static string GetResourceTableCommentColumnName()
        {
            return new string(Module1.bvd());
        }
        public static string ResourceTableCommentColumnName
        {
          get
          {
            return GetResourceTableCommentColumnName();
          }
        }

        /// <summary>
        /// The ResourceGroupTable group mirrors the ResourceTable columns. Its catalog ID property
        /// has a public name that differs from its private getter's spelling, so search for the
        /// public name when tracing callers.
        /// </summary>
        unsafe private static string GetResourceGroupTableIDColumnName()
        {
            return new string(Module1.bve());
        }
        public static string ResourceGroupTableIDColumnName
        {
          get
          {
            return GetResourceGroupTableIDColumnName();
          }
        }

        unsafe private static string GetResourceGroupTableRBSColumnName()
        {
            return new string(Module1.bvf());
        }
        public static string ResourceGroupTableRBSColumnName
        {
          get
          {
            return GetResourceGroupTableRBSColumnName();
          }
        }

        unsafe private static string GetResourceGroupTableNameColumnName()
        {
            return new string(Module1.bvg());
        }
        public static string ResourceGroupTableNameColumnName
        {
          get
          {
            return GetResourceGroupTableNameColumnName();
          }
        }

        unsafe private static string GetResourceGroupTableDescriptionColumnName()
        {
            return new string(Module1.bvh());
        }
        public static string ResourceGroupTableDescriptionColumnName
        {
          get
          {
            return GetResourceGroupTableDescriptionColumnName();
          }
        }

        unsafe private static string GetResourceGroupTableParentColumnName()
        {
            return new string(Module1.bvi());
        }
        public static string ResourceGroupTableParentColumnName
        {
          get
          {
            return GetResourceGroupTableParentColumnName();
          }
        }

        unsafe private static string GetResourceGroupTableCtalogIDColumnName()
        {
            return new string(Module1.bvj());
        }
        public static string ResourceGroupTableCatalogIDColumnName
        {
          get
          {
            return GetResourceGroupTableCtalogIDColumnName();
          }
        }

        unsafe private static string GetResourceGroupTableCommentColumnName()
        {
            return new string(Module1.bvk());
        }
        public static string ResourceGroupTableCommentColumnName
        {
          get
          {
            return GetResourceGroupTableCommentColumnName();
          }
        }

        /// <summary>
        /// Unlike the properties above, this method takes an argument. The managed
        /// LcTkConfigTableEnum is cast straight to the native LcTkUtility.ConfigTableName, and the
        /// cast keeps the underlying integer, so the two enums must assign the same number to each
        /// table. C# does not validate enum casts, so a value with no defined member reaches the
        /// native call unchanged.
        /// </summary>
        unsafe public static string GetDatabaseViewName(LcTkConfigTableEnum table_enum)
        {
            // The cast and the native lookup happen in one expression. The resulting pointer is
            // held only in this local until it is copied below.
            char* namePtr = Module1.cgx((global::LcTkUtility.ConfigTableName)table_enum);
            GC.KeepAlive(table_enum);
            // The string is copied out immediately and the pointer is not kept, so nothing after
            // this line depends on how long the native buffer stays valid.
            return new string(namePtr);
        }
        /// <summary>
        /// The parent table comes first and the child table second, and that order is passed
        /// through unchanged to the native call. Swapping the arguments asks for the reference
        /// column of a different pair. The same integer-preserving cast applies to both arguments.
        /// </summary>
        unsafe public static string GetReferenceColumnName(LcTkConfigTableEnum parent_table, LcTkConfigTableEnum child_table)
        {
            // Both managed enum values are cast individually. If either enum changes its numbering
            // without the other, this call silently looks up a different pair.
            char* namePtr = Module1.cgv((global::LcTkUtility.ConfigTableName)parent_table, (global::LcTkUtility.ConfigTableName)child_table);
            GC.KeepAlive(parent_table);
            GC.KeepAlive(child_table);
            // As in GetDatabaseViewName, the pointer is copied into a managed string and
            // discarded, so the result does not point into native memory.
            return new string(namePtr);
        }
        /// <summary>
        /// This group returns prefixes rather than complete names. Each prefix is returned exactly
        /// as the native side supplies it, with no trimming or separator added, so callers that
        /// concatenate must add any separator themselves.
        /// </summary>
        unsafe private static string GetFixedColumnDisplayNamePrefix()
        {
            return new string(Module1.bvl());
        }
        public static string FixedColumnDisplayNamePrefix
        {
          get
          {
            return GetFixedColumnDisplayNamePrefix();
          }
        }

        unsafe private static string GetConfigColumnDisplayNamePrefix()
        {
            return new string(Module1.bvm());
        }
        public static string ConfigColumnDisplayNamePrefix
        {
          get
          {
            return GetConfigColumnDisplayNamePrefix();
          }
        }

        unsafe private static string GetColumnDisplayNameForFormulaPrefix()
        {
            return new string(Module1.bvn());
        }
        /// <summary>
        /// The public name ConfigColumnDisplayNameForFormulaPrefix differs from its getter,
        /// GetColumnDisplayNameForFormulaPrefix, which lacks Config. Search for both names when
        /// tracing this value.
        /// </summary>
        public static string ConfigColumnDisplayNameForFormulaPrefix
        {
          get
          {
            return GetColumnDisplayNameForFormulaPrefix();
          }
        }

        unsafe private static string GetPropertyGroupDisplayNamePrefix()
        {
            return new string(Module1.bvo());
        }
        public static string PropertyGroupDisplayNamePrefix
        {
          get
          {
            return GetPropertyGroupDisplayNamePrefix();
          }
        }

        unsafe private static string GetTakeoffPropertyNamePrefix()
        {
            return new string(Module1.bvp());
        }
        public static string TakeoffPropertyNamePrefix
        {
          get
          {
            return GetTakeoffPropertyNamePrefix();
          }
        }

        /// <summary>
        /// RemoveChangedAndDeletedStatusFunc and the property after it come from their own native
        /// calls and follow the same copy-on-read pattern as the table and column names.
        /// </summary>
        unsafe private static string GetRemoveChangedAndDeletedStatusFunc()
        {
            return new string(Module1.bvq());
        }
        public static string RemoveChangedAndDeletedStatusFunc
        {
          get
          {
            return GetRemoveChangedAndDeletedStatusFunc();
          }
        }

        unsafe private static string GetStepResourceItemIdFunc()
        {
            return new string(Module1.bvr());
        }
        /// <summary>
        /// Despite a name that reads like a method, GetStepResourceItemId is a read-only property
        /// backed by GetStepResourceItemIdFunc. Callers access it without parentheses.
        /// </summary>
        public static string GetStepResourceItemId
        {
          get
          {
            return GetStepResourceItemIdFunc();
          }
        }
    }
}
namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// This class has nothing beyond the NativeHandle plumbing it shares with LcTkUtility. Its
    /// members are a protected constructor, a factory, a fixed IsReadOnly, a creator from a raw
    /// pointer and a typed pointer accessor.
    /// </summary>
    public class LcTkConfigFileEnumeration: Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Constructor for NativeHandle
        /// </summary>
        [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTkConfigFileEnumeration(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init)
        {
        }

        /// <summary>
        /// Internal Factory method used for dynamic type dispatch.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
        public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
          // Same dispatch as LcTkUtility.InternalFactory, hiding the base member, but this one
          // always constructs an LcTkConfigFileEnumeration.
          LcTkConfigFileEnumeration t = new LcTkConfigFileEnumeration(ref reserved);
          // As in LcTkUtility, the wrapper is passed to NativeHandleImpl.GetOwnership only after
          // construction completes, and that same instance is returned.
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t);
          return t;
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override bool IsReadOnly
        {
          // Marshals the result as one byte. The value is false for every instance, independent of
          // the handle or the ownership mode it was created with.
          [return: MarshalAs(UnmanagedType.U1)]
          get
          {
              return false;
          }
        }

        /// <summary>
        /// Do not use. Required though for correct compilation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkConfigFileEnumeration InternalCreator(IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcTkConfigFileEnumeration* ptr;
            // The raw IntPtr is reinterpreted without any type check; a non-null address is
            // assumed to point at an LcTkConfigFileEnumeration.
            ptr = (global::LcTkConfigFileEnumeration*)((void*)handleIn);
            // A null handle produces a null result rather than a wrapper around address zero, so
            // callers must test the return value.
            if (ptr == null)
            {
              return null;
            }
            // The pointer, ownership mode and parent travel together in one NativeHandleInit into
            // the factory.
            var reserved = new NativeHandleInit((void*)ptr, ownership, parent);
            // This binds to this class's own InternalFactory, which constructs an
            // LcTkConfigFileEnumeration every time, so the as-cast only narrows the static type.
            return InternalFactory(ref reserved) as LcTkConfigFileEnumeration;
        }

        /// <summary>
        /// Get pointer to native object
        /// </summary>
        internal unsafe global::LcTkConfigFileEnumeration* GetNativePtr()
        {
            // Fetches the stored handle through NativeHandleImpl, the same lookup
            // LcTkUtility.GetNativePtr uses.
            IntPtr _tmp = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            void* ptr = (void*)_tmp;
            // Keeps the wrapper reachable until the handle has been read. After this method
            // returns, the caller must keep its own reference to the wrapper while using the raw
            // pointer.
            GC.KeepAlive(this);
            return (global::LcTkConfigFileEnumeration*)ptr;
        }

    }
} // end of root namespace
