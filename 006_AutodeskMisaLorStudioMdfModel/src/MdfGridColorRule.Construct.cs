/*
 * Adds a constructor that wraps a new native grid color rule. It also adds a helper that wraps a
 * native grid color in the wrapper matching its runtime kind and subscribes the rule to that
 * wrapper's model changes.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridColorRule
    {
        /// <summary>Wraps a new, empty native GridColorRule.</summary>
        public MdfGridColorRule() : this(MdfModel.Native.New<MdfModel.GridColorRule>())
        {
        }

        /// <summary>Wraps the native grid color by its kind: a band, bands or an explicit color.</summary>
        private MdfGridColor CreateMdfGridColor(MdfModel.GridColor* pUmGridColor)
        {
            MdfGridColor gc = null;
            // The kinds are tested in order, band, then bands, then explicit. A pointer that
            // matches none of them yields null and no subscription, so callers must allow for a
            // null color.
            if (MdfModel.Native.Is<MdfModel.GridColorBand>(pUmGridColor))
                gc = new MdfGridColorBand((MdfModel.GridColorBand*)pUmGridColor);
            else if (MdfModel.Native.Is<MdfModel.GridColorBands>(pUmGridColor))
                gc = new MdfGridColorBands((MdfModel.GridColorBands*)pUmGridColor);
            else if (MdfModel.Native.Is<MdfModel.GridColorExplicit>(pUmGridColor))
                gc = new MdfGridColorExplicit((MdfModel.GridColorExplicit*)pUmGridColor);
            if (gc != null)
                gc.ModelChanged += new MapDefinitionChangedEventHandler(OnModelChanged);
            return gc;
        }
    }
}
