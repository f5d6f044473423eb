/*
 * Cut and copy actions with the same parameters as MenuItemHandler, so they can serve as menu
 * callbacks; both arguments are marked not null.
 */
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.Representation
{
    public interface ICopy
    {		
		void Cut([NotNull] object sender, [NotNull] MenuItemEventArgs args);
        void Copy([NotNull] object sender, [NotNull] MenuItemEventArgs args);
    }
}
