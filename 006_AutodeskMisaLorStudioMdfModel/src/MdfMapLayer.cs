/*
 * Wraps a native MapLayer, a map layer entry that adds a group name and visibility to the base map
 * layer settings. The constructor only sets the Dispose flag to false. Clone builds a new layer
 * from the name and resource ID and copies every setting through the public setters. Group and
 * Visible read and write the native layer and raise change events with the old value.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfMapLayer : MdfBaseMapLayer
    {
        public unsafe MdfMapLayer(MdfModel.MapLayer* mapLayer) : base((MdfModel.BaseMapLayer*)mapLayer)
        {
            bool bSuccess = false;
            try
            {
                Dispose = false;
                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                    Destroy();
            }
        }

        public override Object Clone()
        {
            // Name and resource ID are passed to the constructor and then set again through their
            // setters, so the new layer raises change events for them as well as for the other six
            // settings.
            MdfMapLayer l = new MdfMapLayer(Name, LayerResourceID);
            l.Name = Name;
            l.LayerResourceID = LayerResourceID;
            l.Selectable = Selectable;
            l.ShowInLegend = ShowInLegend;
            l.LegendLabel = LegendLabel;
            l.ExpandInLegend = ExpandInLegend;
            l.Group = Group;
            l.Visible = Visible;
            return l;
        }

        public unsafe string Group
        {
            get
            {
                MdfModel.MapLayer* pmml = GetInternalMapLayer();
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetMapLayerGroup(pmml)));
            }
            set
            {
                // The old group is read before the native write so it can be passed to the event.
                // A null value reaches the copier as a null pointer.
                string old = Group;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyMapLayerGroup(GetInternalMapLayer(), s);
                RaisePropertyChanged("Group", old);
            }
        }

        public unsafe bool Visible
        {
            get
            {
                MdfModel.MapLayer* pmml = GetInternalMapLayer();
                // Visibility is read through the BaseMapLayer overload but written through the
                // MapLayer overload in the setter below.
                return MdfModel.UnmanagedDataManager.IsVisible((MdfModel.BaseMapLayer*)pmml);
            }
            set
            {
                bool old = Visible;
                MdfModel.UnmanagedDataManager.CopyVisible(GetInternalMapLayer(), value);
                RaisePropertyChanged("Visible", old);
            }
        }

        public unsafe MdfModel.MapLayer* GetInternalMapLayer()
        {
            // Reads the base field m_pvUnmngdObject directly, where the other wrappers call
            // GetInternalObject.
            return (MdfModel.MapLayer*)m_pvUnmngdObject;
        }
    }
}
