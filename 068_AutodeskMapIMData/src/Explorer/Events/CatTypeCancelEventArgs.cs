/*
 * Carries a TreeCatType to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, the other leaves the CancelEventArgs default of false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class CatTypeCancelEventArgs : CancelEventArgs
    {
        private TreeCatType _catType;

        public CatTypeCancelEventArgs(TreeCatType catType)
            : base()
        {
            _catType = catType;
        }

        public CatTypeCancelEventArgs(TreeCatType catType, bool cancel)
            : base(cancel)
        {
            _catType = catType;
        }

        public TreeCatType CatType
        {
            get { return _catType; }
        }
    }
}
