using System.Windows;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.ComponentModel.Design;
using System.Security.Policy;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using System.Dynamic;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Win32.SafeHandles;
using System.Windows.Interop;
using Microsoft.VisualC;
namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// Defines the possible values for the View max image texture size option.
    /// </summary>
    public enum PresenterMaxImageTextureSize
    {
        /// <summary>
        /// Corresponds to the 'None' setting.
        /// </summary>
        None = -1,

        /// <summary>
        /// Maximum texture size of 16x16 pixels.
        /// </summary>
        Size16 = 0,

        /// <summary>
        /// Maximum texture size of 32x32 pixels.
        /// </summary>
        Size32,

        /// <summary>
        /// Maximum texture size of 64x64 pixels.
        /// </summary>
        Size64,

        /// <summary>
        /// Maximum texture size of 128x128 pixels.
        /// </summary>
        Size128,

        /// <summary>
        /// Maximum texture size of 256x256 pixels.
        /// </summary>
        Size256,

        /// <summary>
        /// Maximum texture size of 512x512 pixels.
        /// </summary>
        Size512,

        /// <summary>
        /// Maximum texture size of 1024x1024 pixels.
        /// </summary>
        Size1024,

        /// <summary>
        /// Maximum texture size of 2048x2048 pixels.
        /// </summary>
        Size2048,

        /// <summary>
        /// Maximum texture size of 4096x4096 pixels.
        /// </summary>
        Size4096,
    }
}
