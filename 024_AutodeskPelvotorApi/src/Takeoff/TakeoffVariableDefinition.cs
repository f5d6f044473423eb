using System;
using System.Data;
using System.Data.Common;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    /// <summary>
    /// Summary description for TakeoffVariableDefinition.
    /// </summary>
    public partial class TakeoffVariableDefinition : NativeHandle
    {
        #region Public Interface
        #region DbTypes
        //*************************************************************************

        /// <summary>
        /// The database type of the column that stores the units of the definition's value
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public System.Enum UnitsDbValueType
        {
            get
            {
                // The units column always stores an integer code, so this type does not depend on
                // the native definition.
                return DbType.Int64;
            }
        }

        /// <summary>
        /// The database type of the column that stores the definition's value
        /// </summary>
        public System.Enum ValueDbType
        {
            get
            {
                // The native call fills dataType by reference as a side effect; the returned
                // column name is discarded because only the type is needed here.
                LcUSQLiteDataType dataType = default(LcUSQLiteDataType);
                // This call must come before the enum name is read, otherwise dataType stays at
                // its default and the wrong column type is reported.
                GetValueTableFieldName(ref dataType);
                // Enum.GetName returns null when dataType matches no named member, and the
                // Substring call below would then throw.
                string typeName = System.Enum.GetName(typeof(LcUSQLiteDataType), dataType);
                // Drop the first character of the enum member name
                typeName = typeName.Substring(1);
                // The trimmed member name must match a type name that TypeNameToDbType recognises;
                // any rename of the native enum members changes the mapping.
                System.Enum dbType = Autodesk.Pelvotor.Internal.ApiImplementation.Data.NavisworksConvert.TypeNameToDbType(typeName);
                // Keeps this wrapper reachable until the native call has finished, so the
                // finalizer cannot release the handle while the pointer is in use.
                System.GC.KeepAlive(this);
                return dbType;
            }
        }

        /// <summary>
        /// The database type of the column that stores the formula of the definition
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public System.Enum FormulaDbValueType
        {
            get
            {
                // Formulas are always stored as text, whatever the value type of the definition.
                return DbType.String;
            }
        }

        /// <summary>
        /// The database type of the column that stores the error code of the definition
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public System.Enum ErrorDbType
        {
            get
            {
                // Error codes share the integer column type used for units.
                return DbType.Int64;
            }
        }

        #endregion

        #region Constructor
        //*************************************************************************

        /// <summary>
        /// Constructor for TakeoffVariableDefinition
        /// </summary>
        /// <param name="init">NativeHandleInit</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected TakeoffVariableDefinition(ref Navisworks.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
        {
        }

        #endregion

        #region TakeoffVariableDefinition.Factory

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory
                (ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            // The constructor only wraps the handle in reserved; taking ownership happens in the
            // next step.
            TakeoffVariableDefinition o = new TakeoffVariableDefinition(ref reserved);
            // Ownership is claimed straight after construction so that the handle's lifetime is
            // tied to this wrapper before it is returned to callers.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(o);
            return o;
        }

        #endregion

        #region IsReadOnly
        //*************************************************************************

        /// <summary>
        /// Derived from NativeHandle
        /// </summary>
        public override bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Read-only state follows from who owns the native handle, not from anything
                // stored on the definition.
                return InternalIsReadOnlyByOwnership();
            }
        }

        #endregion

        #region GetNativePtr
        //*************************************************************************

        /// <summary>
        /// Derived from NativeHandle
        /// </summary>
        internal unsafe global::LcTkConfigColumnDef* GetNativePtr()
        {
            // The raw pointer stays valid only while this wrapper is alive; callers must keep the
            // wrapper reachable for as long as they use the pointer.
            void* __result0 = ((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer());
            // Without this call the wrapper could be collected between reading the handle and
            // returning it, leaving a dangling pointer.
            System.GC.KeepAlive(this);
            return (global::LcTkConfigColumnDef*)__result0;
        }

        #endregion

        #region GetDataType
        //*************************************************************************

        /// <summary>
        /// Get the data type that the definition must hold
        /// </summary>
        /// <returns>The VariableTypes held by the definition</returns>
        private unsafe VariableType GetDataType()
        {
            // Validates the handle before it is dereferenced by the native accessor.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkConfigColumnDef.DataType __result0 = global::Module1.bqo(GetNativePtr());
            System.GC.KeepAlive(this);
            // The cast relies on VariableType sharing its numeric values with the native DataType
            // enum.
            return (VariableType)__result0;
        }

        /// <summary>
        /// Gets the type that this definition expects in its value field.
        /// </summary>
        public VariableType VariableType
        {
            get
            {
                return GetDataType();
            }
        }

        #endregion

        #region GetPurpose
        //*************************************************************************

        /// <summary>
        /// Get the purpose of the definition.
        /// The purpose identifies whether a definition has been created by the client or as part of mapping
        /// </summary>
        /// <returns>The Purpose of the definition</returns>
        private unsafe Purpose GetPurpose()
        {
            // Validates the handle before the native purpose lookup.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkConfigColumnDef.Purpose __result0 = global::Module1.bqp(GetNativePtr());
            System.GC.KeepAlive(this);
            // The cast relies on Purpose sharing its numeric values with the native enum.
            return (Purpose)__result0;
        }

        /// <summary>
        /// The purpose of the definition.
        /// The purpose identifies whether a definition has been created by the client or as part of mapping
        /// </summary>
        public Purpose Purpose
        {
            get
            {
                return GetPurpose();
            }
        }

        #endregion

        #region GetUnits
        //*************************************************************************

        /// <summary>
        /// Gets the fixed unit in which the definition displays its value (only valid when GetHasFixedUnits is true)
        /// </summary>
        /// <returns>The fixed unit for the definition</returns>
        private unsafe TakeoffUnits GetUnits()
        {
            // Validates the handle before the native units lookup.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkUnit.Units __result0 = global::Module1.bqq(GetNativePtr());
            System.GC.KeepAlive(this);
            // The result is only meaningful when HasFixedUnits is true; otherwise the native
            // default is returned as is.
            return (TakeoffUnits)__result0;
        }

        /// <summary>
        /// The fixed unit in which the definition displays its value (only valid when HasFixedUnits is true)
        /// </summary>
        public TakeoffUnits FixedUnits
        {
            get
            {
                // Check HasFixedUnits first; this getter does not check it.
                return GetUnits();
            }
        }

        #endregion

        #region GetUnitsGroup
        //*************************************************************************

        /// <summary>
        /// Gets the unit group that the definition can be displayed in
        /// </summary>
        /// <returns>The group that matches this definition's fixed unit</returns>
        private unsafe TakeoffUnitGroup GetUnitsGroup()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Compatible with the fixed units when they exist, otherwise the best available group.
            global::LcTkUnitGroup.UnitGroup __result0 = global::Module1.bqr(GetNativePtr());
            System.GC.KeepAlive(this);
            return (TakeoffUnitGroup)__result0;
        }

        /// <summary>
        /// Gets the unit group that the definition can be displayed in. This method will return the best available group
        /// if no units have been explicitly specified, otherwise the returned group is the one that is compatible
        /// with the definition's fixed units, @see HasFixedUnits, @see GetFixedUnits
        /// </summary>
        public TakeoffUnitGroup UnitsGroup
        {
            get
            {
                return GetUnitsGroup(); 
            }
        }

        #endregion

        #region GetHasFixedUnits
        //*************************************************************************

        /// <summary>
        /// Identifies whether the definition has a fixed unit in which it displays its value
        /// </summary>
        /// <returns>true when the definition has a fixed unit</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private unsafe bool GetHasFixedUnits()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Decides whether FixedUnits can be relied on.
            bool __result0 = global::Module1.bqs(GetNativePtr());
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// Identifies whether the definition has a fixed unit in which it displays its value
        /// </summary>
        /// <returns>true when the definition has a fixed unit</returns>
        public bool HasFixedUnits
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetHasFixedUnits();
            }
        }

        #endregion

        #region GetUnitsTableFieldName
        //*************************************************************************

        /// <summary>
        /// The name of the column used to store the units associated with a definition's value.
        /// </summary>
        public string UnitsDbColumnName
        {
            get
            {
                // The column name comes from the native definition, so it must be read again
                // rather than cached if the definition can change.
                return GetUnitsTableFieldName(); 
            }
        }

        #endregion

        #region GetValue
        //*************************************************************************

        /// <summary>
        /// The value of the definition
        /// </summary>
        public VariantData FixedValue
        {
            get
            {
                // Check HasFixedValue before relying on this value.
                return GetValue(); 
            }
        }

        #endregion

        #region GetHasFixedValue
        //*************************************************************************

        /// <summary>
        /// Identifies whether the definition has a fixed value
        /// </summary>
        /// <returns>true when the variable has a fixed value</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private unsafe bool GetHasFixedValue()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Decides whether FixedValue can be relied on.
            bool __result0 = global::Module1.bqu(GetNativePtr());
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// Identifies whether the definition has a fixed value
        /// </summary>
        public bool HasFixedValue
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetHasFixedValue();
            }
        }

        #endregion

        #region GetValueTableFieldName
        //*************************************************************************

        /// <summary>
        /// The column name used to store a value in the table that represents this definition
        /// </summary>
        /// <returns>The column name for the value</returns>
        private unsafe string GetValueTableFieldName()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // The native string is copied into a new managed string, so the result remains valid
            // after the native buffer changes.
            string __result0 = new global::System.String(global::Module1.cim(global::Module1.chc(GetNativePtr())));
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// The column name used to store a value in the table that represents this definition
        /// </summary>
        public string ValueDbColumnName
        {
            get
            {
                return GetValueTableFieldName();
            }
        }

        #endregion

        #region GetFormula
        //*************************************************************************

        /// <summary>
        /// Gets the formula of this definition.
        /// Note that the definition must be a Units Table definition.
        /// </summary>
        /// <returns>The formula string</returns>
        private unsafe string GetFormula()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Only meaningful for a Units Table definition, as the summary states.
            string __result0 = new global::System.String(global::Module1.cim(global::Module1.bqv(GetNativePtr())));
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// The formula of this definition.
        /// Note that the definition must be a Units Table definition.
        /// </summary>
        public string FixedFormula
        {
            get
            {
                return GetFormula();
            }
        }

        #endregion

        #region GetHasFixedFormula
        //*************************************************************************

        /// <summary>
        /// Identifies whether the definition has a fixed formula.
        /// Note that the definition must be a Units Table definition.
        /// </summary>
        /// <returns>true when the variable has a fixed formula</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private unsafe bool GetHasFixedFormula()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Only meaningful for a Units Table definition; check this before reading
            // FixedFormula.
            bool __result0 = global::Module1.bqw(GetNativePtr());
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// Identifies whether the definition has a fixed formula.
        /// Note that the definition must be a Units Table definition.
        /// </summary>
        public bool HasFixedFormula
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetHasFixedFormula();
            }
        }

        #endregion

        #region GetFormulaTableFieldName
        //*************************************************************************

        /// <summary>
        /// The name of the column used to store the formula associated with a definitions value.
        /// </summary>
        /// <returns>The name of the column</returns>
        private unsafe string GetFormulaTableFieldName()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Copied into a managed string so the returned name does not depend on native memory.
            string __result0 = new global::System.String(global::Module1.cim(global::Module1.chi(GetNativePtr())));
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// The name of the column used to store the formula associated with a definitions value.
        /// </summary>
        public string FormulaDbColumnName
        {
            get
            {
                return GetFormulaTableFieldName();
            }
        }

        #endregion

        #region GetOriginalValueTableFieldName
        //*************************************************************************

        /// <summary>
        /// The name of the column used to store the original value associated with a definition's value.
        /// </summary>
        /// <returns>The name of the column</returns>
        private unsafe string GetOriginalValueTableFieldName()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Copied into a managed string so the returned name does not depend on native memory.
            string __result0 = new global::System.String(global::Module1.cim(global::Module1.chh(GetNativePtr())));
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// The name of the column used to store the original value associated with a definitions value.
        /// </summary>
        public string OriginalValueDbColumnName
        {
            get
            {
                return GetOriginalValueTableFieldName(); 
            }
        }

        #endregion

        #region GetOriginalUnitsTableFieldName
        //*************************************************************************

        /// <summary>
        /// The name of the column used to store the original units associated with a definition's value.
        /// </summary>
        public string OriginalUnitsDbColumnName
        {
            get
            {
                // Relies on the GetOriginalUnitsTableFieldName member of this partial class.
                return GetOriginalUnitsTableFieldName(); 
            }
        }

        #endregion

        #region GetErrorTableFieldName
        //*************************************************************************

        /// <summary>
        /// The name of the column used to store an error code indicating whether value column for this definition is valid
        /// </summary>
        /// <returns>The name of the column</returns>
        private unsafe string GetErrorTableFieldName()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Copied into a managed string; the column it names holds the Int64 code described by
            // ErrorDbType.
            string __result0 = new global::System.String(global::Module1.cim(global::Module1.chf(GetNativePtr())));
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// The name of the column used to store an error code indicating whether value column for this definition is valid
        /// </summary>
        public string ErrorDbColumnName
        {
            get
            {
                return GetErrorTableFieldName();
            }
        }

        #endregion

        #region GetPropertyStatusTableFieldName
        //*************************************************************************

        /// <summary>
        /// The name of the column used to store the case status variable definition for mapped properties
        /// </summary>
        /// <returns>The name of the column</returns>
        private unsafe string GetPropertyStatusTableFieldName()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Copied into a managed string so the returned name does not depend on native memory.
            string __result0 = new global::System.String(global::Module1.cim(global::Module1.che(GetNativePtr())));
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// The name of the column used to store the case status variable definition for mapped properties
        /// </summary>
        public string PropertyStatusDbColumnName
        {
            get
            {
                return GetPropertyStatusTableFieldName();
            }
        }

        #endregion

        #region GetDisplayNameForFormulaUsage
        //*************************************************************************

        /// <summary>
        /// Gets the string representation of this variable used by the Takeoff study for inclusion in formulas,
        /// if the variable is allowed in a formula this won't be empty.
        /// </summary>
        /// <returns>The string representation of the variable's name, empty if the variable type is incompatible with formulas</returns>
        private unsafe string GetDisplayNameForFormulaUsage()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Unlike the other string getters, the native result is used directly without the cim
            // step; an empty result means the variable cannot be used in formulas.
            string __result0 = new global::System.String(global::Module1.chd(GetNativePtr()));
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// Gets the string representation of this variable used by the Takeoff study for inclusion in formulas,
        /// if the variable is allowed in a formula this won't be empty.
        /// </summary>
        public string DisplayNameForFormulaUsage
        {
            get
            {
                return GetDisplayNameForFormulaUsage();
            }
        }

        #endregion

        #region GetName
        //*************************************************************************

        /// <summary>
        /// Gets the name of the definition, this is the string used when creating instances
        /// </summary>
        /// <returns>The name of the definition</returns>
        private unsafe string GetName()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Copied into a managed string so the returned name does not depend on native memory.
            string __result0 = new global::System.String(global::Module1.cim(global::Module1.bqx(GetNativePtr())));
            System.GC.KeepAlive(this);
            return __result0;
        }

        /// <summary>
        /// Used to set the name of a user variable. Not allowed for pre-defined user variables or mapped variables
        /// </summary>
        public string Name
        {
            get
            {
                return GetName();
            }

            set
            {
                // Renaming is refused for pre-defined user variables and mapped variables, as the
                // property summary states.
                SetName(value);
            }
        }

        #endregion

        #region GetDisplayName
        //*************************************************************************

        /// <summary>
        /// The UI display name of the definition, must be set in constructor. Only settable if @see VARIABLETYPEATTR::PURPOSE_USER is set,
        /// i.e. user-created variable and @see VARIABLETYPEATTR::PREDEFINED_USER is not set
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Relies on the GetDisplayName member of this partial class.
                return GetDisplayName(); 
            }
        }

        #endregion
        #endregion
    }
}
