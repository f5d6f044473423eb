/*
 * Exposes a native LcTlDataSourceItem as a SavedItem whose provider details, project identifier,
 * task fields, user fields and last sync time can be read and written. Each private getter or
 * setter runs NativeHandleImpl.RuntimeChecks (true for reads, false for writes), takes the pointer
 * from GetNativePtr and calls one Module1 function, and the public properties only forward to
 * these. Field wrappers and the available-field list are created with External ownership and with
 * this object as their parent. The internal CSV members read and write further settings of the
 * same native item.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public partial class TimelinerDataSource : SavedItem
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
        protected TimelinerDataSource(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // Same construction as the other wrappers: the object is built from the init block,
            // then GetOwnership claims it.
            TimelinerDataSource native = new TimelinerDataSource(ref reserved);
            NativeHandleImpl.GetOwnership(native);
            return native;
        }

        /// <summary>
        /// Derived from ownership on every read, so a data source handed out by another object can
        /// report read-only even though setters exist.
        /// </summary>
        public override bool IsReadOnly
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                return InternalIsReadOnlyByOwnership();
            }
        }

        /// <summary>
        /// Reinterprets the stored handle as the native item type without checks. The getters and
        /// setters call RuntimeChecks before using it.
        /// </summary>
        internal unsafe global::LcTlDataSourceItem* GetNativePtr()
        {
            return (global::LcTlDataSourceItem*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        private unsafe string GetDataSourceProviderId()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // The native text is copied into a new managed string, and the same copy happens in
            // every string getter in this class.
            return new string(global::Module1.abs(this.GetNativePtr()));
        }

        public string DataSourceProviderId
        {
            get
            {
                return GetDataSourceProviderId();
            }
            set
            {
                SetDataSourceProviderId(value);
            }
        }


        private unsafe string GetDataSourceProviderName()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            return new string(global::Module1.abu(this.GetNativePtr()));
        }

        public string DataSourceProviderName
        {
            get
            {
                return GetDataSourceProviderName();
            }
            set
            {
                SetDataSourceProviderName(value);
            }
        }


        private unsafe double GetDataSourceProviderVersion()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // The value is passed through as a double, with no rounding or range check on either
            // side.
            return (double)global::Module1.abw(this.GetNativePtr());
        }

        private unsafe void SetDataSourceProviderVersion(double val)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            global::Module1.abx(this.GetNativePtr(), val);
            System.GC.KeepAlive(this);
        }

        public double DataSourceProviderVersion
        {
            get
            {
                return GetDataSourceProviderVersion();
            }
            set
            {
                SetDataSourceProviderVersion(value);
            }
        }


        private unsafe string GetProjectIdentifier()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            return new string(global::Module1.aby(this.GetNativePtr()));
        }

        public string ProjectIdentifier
        {
            get
            {
                return GetProjectIdentifier();
            }
            set
            {
                SetProjectIdentifier(value);
            }
        }

        /// <summary>
        /// The ten Task*Field properties from here on only forward to their get and set methods and
        /// add no checks of their own.
        /// </summary>
        public TimelinerDataSourceField TaskTypeField
        {
            get
            {
                return GetTaskTypeField();
            }
            set
            {
                SetTaskTypeField(value);
            }
        }

        public TimelinerDataSourceField TaskSynchronizationIdField
        {
            get
            {
                return GetTaskSynchronizationIdField();
            }
            set
            {
                SetTaskSynchronizationIdField(value);
            }
        }

        public TimelinerDataSourceField TaskPlannedStartField
        {
            get
            {
                return GetTaskPlannedStartField();
            }
            set
            {
                SetTaskPlannedStartField(value);
            }
        }

        public TimelinerDataSourceField TaskPlannedEndField
        {
            get
            {
                return GetTaskPlannedEndField();
            }
            set
            {
                SetTaskPlannedEndField(value);
            }
        }

        public TimelinerDataSourceField TaskActualStartField
        {
            get
            {
                return GetTaskActualStartField();
            }
            set
            {
                SetTaskActualStartField(value);
            }
        }

        public TimelinerDataSourceField TaskActualEndField
        {
            get
            {
                return GetTaskActualEndField();
            }
            set
            {
                SetTaskActualEndField(value);
            }
        }

        public TimelinerDataSourceField TaskMaterialCostField
        {
            get
            {
                return GetTaskMaterialCostField();
            }
            set
            {
                SetTaskMaterialCostField(value);
            }
        }

        public TimelinerDataSourceField TaskLaborCostField
        {
            get
            {
                return GetTaskLaborCostField();
            }
            set
            {
                SetTaskLaborCostField(value);
            }
        }

        public TimelinerDataSourceField TaskEquipmentCostField
        {
            get
            {
                return GetTaskEquipmentCostField();
            }
            set
            {
                SetTaskEquipmentCostField(value);
            }
        }

        public TimelinerDataSourceField TaskSubcontractorCostField
        {
            get
            {
                return GetTaskSubcontractorCostField();
            }
            set
            {
                SetTaskSubcontractorCostField(value);
            }
        }

        private unsafe DateTime GetSyncTime()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            DateTime managedResult;
            // The native time passes through two Module1 calls, acu and then akn, and the result
            // is used as DateTime ticks. The constructor throws ArgumentOutOfRangeException if
            // that tick count is outside DateTime's range.
            long native0 = (long)global::Module1.acu(this.GetNativePtr());
            // The result is always labeled DateTimeKind.Utc, whatever Kind the value had when it
            // was set.
            managedResult = new DateTime((long)global::Module1.akn(native0), DateTimeKind.Utc);
            return managedResult;
        }

        private unsafe void SetSyncTime(DateTime val)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            global::LcTlDataSourceItem* input0 = this.GetNativePtr();
            // This is the reverse of GetSyncTime: MarshalToDateTimeTicks turns the DateTime into
            // ticks, and Module1.akm converts them before Module1.acv receives the value.
            long native0 = (long)global::Module1.akm(NativeHandleImpl.MarshalToDateTimeTicks(val));
            global::Module1.acv(input0, native0);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// A value that was set with a Local or Unspecified Kind is read back labeled Utc. Whether
        /// its ticks were shifted depends on MarshalToDateTimeTicks.
        /// </summary>
        public DateTime LastSyncTime
        {
            get
            {
                return GetSyncTime();
            }
            set
            {
                SetSyncTime(value);
            }
        }

        public unsafe void SetUserFieldByIndex(int index, TimelinerDataSourceField value)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            global::LcTlDataSourceItem* input0 = this.GetNativePtr();
            // value is validated before index. With a null value and a bad index, the caller gets
            // ArgumentNullException and not the range error.
            if ((NativeHandle)null == (NativeHandle)value)
            {
                throw new System.ArgumentNullException("value", "Argument 'value' is null");
            }
            if (value != null && value.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
            }
            global::LcTlField* h5 = ((global::LcTlField*)NativeHandleImpl.GetHandle(value).ToPointer());
            // The index is rejected whenever Module1.aau returns true for it, and the exception
            // text states the accepted range as 0 to 9.
            if (global::Module1.aau(index))
            {
                throw new System.ArgumentOutOfRangeException("index", "index not in the range 0 to 9");
            }
            // Only after both checks pass do the index and the field pointer reach Module1.akg.
            global::Module1.akg(input0, index, h5);
            System.GC.KeepAlive(this);
        }

        
        public unsafe TimelinerDataSourceField GetUserFieldByIndex(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            global::LcTlDataSourceItem* input0 = this.GetNativePtr();
            // Same index check as SetUserFieldByIndex. The returned field is External-owned with
            // this data source as parent, and it is null when Module1.akf returns a null pointer.
            if (global::Module1.aau(index))
            {
                throw new System.ArgumentOutOfRangeException("index", "index not in the range 0 to 9");
            }
            return TimelinerDataSourceField.InternalCreator(((IntPtr)global::Module1.akf(input0, index)), NativeHandleOwnership.External, (NativeHandle)this);
        }

        private unsafe TimelinerDataSourceFieldCollection GetAvailableFields()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // Every read of AvailableFields builds a new collection wrapper over the pointer from
            // Module1.acw. That wrapper is null when the pointer is null.
            return TimelinerDataSourceFieldCollection.InternalCreator(((IntPtr)global::Module1.acw(this.GetNativePtr())), NativeHandleOwnership.External, (NativeHandle)this);
        }

        public TimelinerDataSourceFieldCollection AvailableFields
        {
            get
            {
                return GetAvailableFields();
            }
        }
        internal static int GetSavedItemType()
        {
            // Static constant; it needs no instance and makes no native call.
            return 60;
        }


        internal unsafe void SetCSVNumRows(int num)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            // num is passed unchanged to Module1.acx, and no range check happens here, so zero or
            // negative counts reach native code as given.
            global::Module1.acx(this.GetNativePtr(), num);
            System.GC.KeepAlive(this);
        }

        internal unsafe string GetCSVInternalTaskName()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // The CSV getters from here on share one pattern: a read-mode RuntimeChecks, then a
            // single Module1 call on this item's pointer, then a managed copy for strings.
            return new string(global::Module1.acy(this.GetNativePtr()));
        }

        internal unsafe string GetCSVInternalDisplayId()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            return new string(global::Module1.acz(this.GetNativePtr()));
        }

        internal unsafe string GetCSVUserDateTimeFormat()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            return new string(global::Module1.ada(this.GetNativePtr()));
        }

        [return:MarshalAs(UnmanagedType.U1)]
        internal unsafe bool GetCSVUseUserDateTimeFormat()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            return global::Module1.adb(this.GetNativePtr());
        }

        [return:MarshalAs(UnmanagedType.U1)]
        internal unsafe bool GetCSVUseRow1AsHeader()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            return global::Module1.adc(this.GetNativePtr());
        }
    }
}
