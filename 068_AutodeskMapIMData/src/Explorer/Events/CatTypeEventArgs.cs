/*
 * Carries a TreeCatType to event handlers; it is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class CatTypeEventArgs : EventArgs
    {
        private TreeCatType _catType;

        public CatTypeEventArgs(TreeCatType catType)
            : base()
        {
            _catType = catType;
        }

        public TreeCatType CatType
        {
            get { return _catType; }
        }
    }
}
