/*
 * Lets an ImageIds value be turned into its Image by passing it straight to Images.GetImage.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using System.Drawing;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    internal static class ImageExtensionMethods
    {
        public static Image GetImage(this ImageIds id)
        {
            return Images.GetImage(id);
        }
    }
}
