/*
 * Handler for an exception from a menu item; the ref flag reports back whether it was handled.
 */
using System;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    public delegate void MenuItemAttributeExceptionHandler(System.Exception ex, ref bool handled);
}
