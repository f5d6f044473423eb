/*
 * Exposes stereo viewing settings as instance properties that hold no state of their own. Each
 * accessor fetches the application object fresh from LcOwApplication.Application(), or the roamer
 * viewer for availability, and forwards the value unchanged. CA1822 is suppressed because no
 * accessor touches instance data; the CODE_ANALYSIS define makes those suppressions take effect.
 */
#define CODE_ANALYSIS
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api
{
    public class StereoOptions
    {
        /// <summary>
        /// Being internal, this constructor can only be called from within this assembly.
        /// </summary>
        internal StereoOptions()
        {
        }


        [SuppressMessage("Microsoft.Performance",
            "CA1822:MarkMembersAsStatic")]
        public bool StereoAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Availability is read from the roamer viewer rather than the application object,
                // and the property has no setter.
                LcOaRoamerViewer roamerViewer = LcOwApplication.GetRoamerViewer();
                bool rVal = roamerViewer.IsStereoAvailable();
                return rVal;
            }
        }


        [SuppressMessage("Microsoft.Performance",
            "CA1822:MarkMembersAsStatic")]
        public bool StereoEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                LcOpDispApplication application = LcOwApplication.Application();
                // Each read and write looks the application up again, so no value is cached
                // between calls.
                bool rVal = application.IsStereoEnabled();
                return rVal;
            }
            [param: MarshalAs(UnmanagedType.U1)] 
            set
            {
                LcOpDispApplication application = LcOwApplication.Application();
                // The value is passed on with no managed-side validation.
                application.SetStereoEnabled(value);
            }
        }

        [SuppressMessage("Microsoft.Performance",
            "CA1822:MarkMembersAsStatic")]
        public double StereoMagnitude
        {
            get
            {
                LcOpDispApplication application = LcOwApplication.Application();
                double rVal = application.GetStereoMagnitude();
                return rVal;
            }
            set
            {
                LcOpDispApplication application = LcOwApplication.Application();
                // No range check is made here, so any double, including NaN or a negative value,
                // reaches SetStereoMagnitude.
                application.SetStereoMagnitude(value);
            }
        }

        [SuppressMessage("Microsoft.Performance",
            "CA1822:MarkMembersAsStatic")]
        public double StereoBalance
        {
            get
            {
                LcOpDispApplication application = LcOwApplication.Application();
                double rVal = application.GetStereoBalance();
                return rVal;
            }
            set
            {
                LcOpDispApplication application = LcOwApplication.Application();
                // Balance is forwarded as given, with the same lack of range checking as
                // magnitude.
                application.SetStereoBalance(value);
            }
        }

        [SuppressMessage("Microsoft.Performance",
            "CA1822:MarkMembersAsStatic")]
        public StereoBehaviorMode StereoMode
        {
            get
            {
                LcOpDispApplication application = LcOwApplication.Application();
                // The application already returns a StereoBehaviorMode, so no cast is needed.
                StereoBehaviorMode rVal = application.GetStereoMode();
                return rVal;
            }
            set
            {
                LcOpDispApplication application = LcOwApplication.Application();
                application.SetStereoMode(value);
            }
        }

 
        [SuppressMessage("Microsoft.Performance",
            "CA1822:MarkMembersAsStatic")]
        public bool StereoSwapEyes
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                LcOpDispApplication application = LcOwApplication.Application();
                bool rVal = application.IsStereoSwapEyes();
                return rVal;
            }
            [param: MarshalAs(UnmanagedType.U1)] 
            set
            {
                LcOpDispApplication application = LcOwApplication.Application();
                // The swap flag is forwarded directly to the application object.
                application.SetStereoSwapEyes(value);
            }
        }
    }
}
