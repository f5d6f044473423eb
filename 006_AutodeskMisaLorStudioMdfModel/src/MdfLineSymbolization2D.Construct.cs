/*
 * Wraps a native 2D line symbolization together with an MdfStroke over its native stroke, and
 * clones it by copying the stroke's native fields into a fresh symbolization.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfLineSymbolization2D
    {
        public MdfLineSymbolization2D(MdfModel.LineSymbolization2D* pLineSymbolization) : base((MdfModel.Symbolization*)pLineSymbolization)
        {
            m_pstkStroke = new MdfStroke(pLineSymbolization->GetStroke());
            // Changes made through the stroke wrapper are passed on to this object's
            // OnModelChanged.
            m_pstkStroke.ModelChanged += new MapDefinitionChangedEventHandler(OnModelChanged);
        }

        public MdfLineSymbolization2D() : this(MdfModel.Native.New<MdfModel.LineSymbolization2D>())
        {
        }

        public override Object Clone()
        {
            MdfLineSymbolization2D mls = new MdfLineSymbolization2D();
            MdfModel.UnmanagedDataManager.Copy(mls.Stroke.GetInternalObject(), Stroke.GetInternalObject());
            return mls;
        }
    }
}
