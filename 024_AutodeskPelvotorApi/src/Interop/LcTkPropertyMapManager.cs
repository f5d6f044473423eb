/*
 * Exposes a native property map manager. Static members query validity, terminate state, release,
 * and fetch an instance, while instance methods pass model items and optional wrappers to native
 * calls. Each instance method turns every managed argument into a native pointer, makes one native
 * call, and then keeps every argument alive until that call returns. GetInputVariables passes a
 * model item, an optional mapped-property dictionary, the file units and an optional variable
 * collection, and returns the native integer result. IsTakeoffableGroup returns the native boolean
 * answer for one model item.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkPropertyMapManager : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        protected unsafe LcTkPropertyMapManager(ref NativeHandleInit init) : base(ref init)
        {
        }
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var __ret = new LcTkPropertyMapManager(ref reserved);
            NativeHandleImpl.GetOwnership(__ret);
            return __ret;
        }
        public override bool IsReadOnly => false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkPropertyMapManager InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            var handle = (global::LcTkPropertyMapManager*)handleIn.ToPointer();
            if (handle == null) { return null; }
            var init = new NativeHandleInit(handle, ownership, parent);
            return (LcTkPropertyMapManager)InternalFactory(ref init);
        }
        internal unsafe global::LcTkPropertyMapManager* GetNativePtr()
        {
            var __ret = (global::LcTkPropertyMapManager*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return __ret;
        }
        /// <summary>
        /// IsValid, TerminateState and Release call straight into native code without needing a
        /// wrapper instance.
        /// </summary>
        public static bool IsValid()
        {
            var __ret = global::Module1.cgi();
            return __ret;
        }
        public static void TerminateState()
        {
            global::Module1.cgg();
        }
        /// <summary>
        /// Each read of Instance calls this again and builds a new wrapper marked Copied with no
        /// parent. Two reads therefore give two distinct wrapper objects, and a null native result
        /// gives null.
        /// </summary>
        private static unsafe LcTkPropertyMapManager GetInstance()
        {
            var __ret = global::Module1.cgf();
            return InternalCreator(new IntPtr(__ret), NativeHandleOwnership.Copied, null);
        }
        public static LcTkPropertyMapManager Instance => GetInstance();
        public static void Release()
        {
            global::Module1.cge();
        }
        public unsafe int GetInputVariables(ModelItem model_item, LcTkMappedPropertyDic mapped_properties, TakeoffUnits file_units, TakeoffVariableCollection input_variables)
        {
            // RuntimeChecks is passed false here, whereas IsTakeoffableGroup and the readers in
            // the other wrappers pass true.
            NativeHandleImpl.RuntimeChecks(this, false);
            var __this = GetNativePtr();
            // model_item is mandatory: null throws ArgumentNullException and a disposed item
            // throws ArgumentException. For mapped_properties and input_variables only disposal is
            // checked, because null is accepted.
            if (null == (NativeHandle)model_item)
            {
                throw new ArgumentNullException("model_item", "Argument \'model_item\' is null");
            }
            if (model_item?.IsDisposed == true)
            {
                throw new ArgumentException("Argument \'model_item\' has been Disposed", "model_item");
            }
            if (mapped_properties?.IsDisposed == true)
            {
                throw new ArgumentException("Argument \'mapped_properties\' has been Disposed", "mapped_properties");
            }
            if (input_variables?.IsDisposed == true)
            {
                throw new ArgumentException("Argument \'input_variables\' has been Disposed", "input_variables");
            }
            var __local_model_item = (global::LcOaPathLink*)null;
            // The item's handle is passed to Module1.bvs, and its result, typed as a path link
            // pointer, is what the native call receives.
            __local_model_item = global::Module1.bvs((global::LcOaPathLinkHandle*)(void*)(IntPtr)NativeHandleImpl.GetHandle(model_item));
            var __local_mapped_properties = (global::LcTkMappedPropertyDic*)null;
            // When mapped_properties or input_variables is null, its local stays a null native
            // pointer, so the native call receives null for each omitted argument.
            if ((NativeHandle)mapped_properties != null)
            {
                __local_mapped_properties = (global::LcTkMappedPropertyDic*)(void*)(IntPtr)NativeHandleImpl.GetHandle(mapped_properties);
            }
            var __local_input_variables = (global::LcTkCellVector*)null;
            if ((NativeHandle)input_variables != null)
            {
                __local_input_variables = (global::LcTkCellVector*)(void*)(IntPtr)NativeHandleImpl.GetHandle(input_variables);
            }
            // file_units is cast directly to the native units enumeration, so the numeric values
            // of the two enumerations have to line up.
            var __ret = global::Module1.cgc(__this, __local_model_item, __local_mapped_properties, (global::LcTkUnit.Units)file_units, __local_input_variables);
            // The native call saw only raw pointers, so these KeepAlive calls stop the argument
            // wrappers and this manager from being collected before it returns.
            GC.KeepAlive(model_item);
            GC.KeepAlive(mapped_properties);
            GC.KeepAlive(file_units);
            GC.KeepAlive(input_variables);
            GC.KeepAlive(this);
            return __ret;
        }
        public unsafe bool IsTakeoffableGroup(ModelItem model_item)
        {
            // Validation of model_item matches GetInputVariables, and the path link pointer is
            // obtained the same way through Module1.bvs.
            NativeHandleImpl.RuntimeChecks(this, true);
            var __this = GetNativePtr();
            if (null == (NativeHandle)model_item)
            {
                throw new ArgumentNullException("model_item", "Argument \'model_item\' is null");
            }
            if (model_item?.IsDisposed == true)
            {
                throw new ArgumentException("Argument \'model_item\' has been Disposed", "model_item");
            }
            var __local_model_item = (global::LcOaPathLink*)null;
            __local_model_item = global::Module1.bvs((global::LcOaPathLinkHandle*)(void*)(IntPtr)NativeHandleImpl.GetHandle(model_item));
            var __ret = global::Module1.cgb(__this, __local_model_item);
            GC.KeepAlive(model_item);
            GC.KeepAlive(this);
            return __ret;
        }
    }
}
