/*
 * Wraps a native ImageSymbol, a symbol that holds content, an image library and an image name
 * alongside the general symbol settings of its base. The constructor upcasts the pointer for
 * MdfSymbol. Clone copies the three image fields through the ImageSymbol overloads, then copies
 * the eight general symbol settings through the Symbol overloads. The three properties read the
 * image fields back as managed strings.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfImageSymbol : MdfSymbol
    {
        public unsafe MdfImageSymbol(MdfModel.ImageSymbol* imageSymbol) : base((MdfModel.Symbol*)imageSymbol)
        {
        }

        public override unsafe Object Clone()
        {
            MdfImageSymbol mis = new MdfImageSymbol();
            MdfModel.ImageSymbol* pNewSymbol = mis.GetInternalImageSymbol();
            MdfModel.ImageSymbol* pOldSymbol = GetInternalImageSymbol();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyContent(pNewSymbol, MdfModel.UnmanagedDataManager.GetContent(pOldSymbol));
            MdfModel.UnmanagedDataManager.CopyImageLibrary(pNewSymbol, MdfModel.UnmanagedDataManager.GetImageLibrary(pOldSymbol));
            MdfModel.UnmanagedDataManager.CopyImageName(pNewSymbol, MdfModel.UnmanagedDataManager.GetImageName(pOldSymbol));
            // From here on the pointers are upcast to Symbol, because scale limit, point usage,
            // size context base, size context, width, height, size unit and rotation are read and
            // written through the base symbol overloads.
            MdfModel.UnmanagedDataManager.CopyScaleLimit((MdfModel.Symbol*)pNewSymbol, MdfModel.UnmanagedDataManager.GetScaleLimit((MdfModel.Symbol*)pOldSymbol));
            MdfModel.UnmanagedDataManager.CopyPointUsage((MdfModel.Symbol*)pNewSymbol, MdfModel.UnmanagedDataManager.GetPointUsage((MdfModel.Symbol*)pOldSymbol));
            MdfModel.UnmanagedDataManager.CopySizeContextBase((MdfModel.Symbol*)pNewSymbol, MdfModel.UnmanagedDataManager.GetSizeContextBase((MdfModel.Symbol*)pOldSymbol));
            MdfModel.UnmanagedDataManager.CopySizeContext((MdfModel.Symbol*)pNewSymbol, MdfModel.UnmanagedDataManager.GetSizeContext((MdfModel.Symbol*)pOldSymbol));
            MdfModel.UnmanagedDataManager.CopySizeX((MdfModel.Symbol*)pNewSymbol, MdfModel.UnmanagedDataManager.GetSizeX((MdfModel.Symbol*)pOldSymbol));
            MdfModel.UnmanagedDataManager.CopySizeY((MdfModel.Symbol*)pNewSymbol, MdfModel.UnmanagedDataManager.GetSizeY((MdfModel.Symbol*)pOldSymbol));
            MdfModel.UnmanagedDataManager.CopySizeUnits((MdfModel.Symbol*)pNewSymbol, MdfModel.UnmanagedDataManager.GetSizeUnit((MdfModel.Symbol*)pOldSymbol));
            MdfModel.UnmanagedDataManager.CopyRotation((MdfModel.Symbol*)pNewSymbol, MdfModel.UnmanagedDataManager.GetRotation((MdfModel.Symbol*)pOldSymbol));

            // Only native values are copied. This class keeps no managed fields that would need
            // separate cloning.
            return mis;
        }

        public unsafe string Content
        {
            get
            {
                // The property is read-only. Each call builds a new managed string from the native
                // content characters.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetContent(GetInternalImageSymbol())));
            }
        }


        public unsafe string ImageLibrary
        {
            get
            {
                // ImageLibrary and ImageName follow the same read-only conversion on every access.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetImageLibrary(GetInternalImageSymbol())));
            }
        }

        public unsafe string ImageName
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetImageName(GetInternalImageSymbol())));
            }
        }

        internal unsafe new MdfModel.ImageSymbol* GetInternalImageSymbol()
        {
            return (MdfModel.ImageSymbol*)GetInternalObject();
        }
    }
}
