/*
 * Lets an ImageIds value fetch its image directly by passing the id to Images.GetImage and
 * returning that result.
 */
using System.Drawing;

using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.ExtensionMethods
{
    internal static class ImageExtensionMethods
    {
        public static Image GetImage(this ImageIds id)
        {
            return Images.GetImage(id);
        }
    }
}
