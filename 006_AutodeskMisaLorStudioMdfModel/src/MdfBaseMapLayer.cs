/*
 * Wraps a native base map layer and exposes its name, layer resource id, legend label and three
 * flags as properties that read and write the native record directly through UnmanagedDataManager.
 * Each setter reads the current value, writes the new one and then raises a property-changed
 * notification that carries the old value. Listeners are therefore told only after the native
 * record already holds the change. A new layer is created natively and given its name and resource
 * id by NewLayer before the base constructor receives the pointer. Clone builds a layer that way
 * and copies the remaining settings across.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>A layer of a base map group: the layer definition it draws and how the legend shows it.</summary>
    public partial class MdfBaseMapLayer : MdfObject
    {
        public unsafe MdfBaseMapLayer(MdfModel.BaseMapLayer* pLayer) : base(pLayer)
        {
        }

        /// <summary>
        /// NewLayer is evaluated as the argument of the this(...) call, so the native layer already
        /// carries its name and resource id when the pointer reaches the base constructor.
        /// </summary>
        public unsafe MdfBaseMapLayer(string name, string layerResourceId)
            : this(NewLayer(MdfModel.Native.New<MdfModel.BaseMapLayer>(), name, layerResourceId))
        {
        }

        public override Object Clone()
        {
            // The copy gets its own native layer. Each following assignment goes through the
            // copy's setter and raises that setter's notification.
            MdfBaseMapLayer l = new MdfBaseMapLayer(Name, LayerResourceID);
            l.Selectable = Selectable;
            l.ShowInLegend = ShowInLegend;
            l.LegendLabel = LegendLabel;
            l.ExpandInLegend = ExpandInLegend;
            return l;
        }

        public unsafe string Name
        {
            get
            {
                // Each read builds a new managed string from the native text, so two reads give
                // equal but distinct string objects.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetName(GetInternalBaseMapLayer())));
            }
            set
            {
                // The old value is read before the write, because the native copy call replaces
                // it; it is then passed on with the notification.
                string old = Name;
                // fixed pins the managed string so its characters can be passed as a pointer for
                // the length of the copy call; a null string gives a null pointer here.
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyName(GetInternalBaseMapLayer(), s);
                RaisePropertyChanged("Name", old);
            }
        }

        public unsafe string LayerResourceID
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetResourceId(GetInternalBaseMapLayer())));
            }
            set
            {
                string old = LayerResourceID;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyResourceId(GetInternalBaseMapLayer(), s);
                RaisePropertyChanged("LayerResourceID", old);
            }
        }

        public unsafe string LegendLabel
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetLegendLabel(GetInternalBaseMapLayer())));
            }
            set
            {
                string old = LegendLabel;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyLegendLabel(GetInternalBaseMapLayer(), s);
                RaisePropertyChanged("LegendLabel", old);
            }
        }

        public unsafe bool Selectable
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetSelectable(GetInternalBaseMapLayer());
            }
            set
            {
                bool old = Selectable;
                // The flags are plain booleans, so they are passed by value and need no pinning.
                MdfModel.UnmanagedDataManager.CopySelectable(GetInternalBaseMapLayer(), value);
                RaisePropertyChanged("Selectable", old);
            }
        }

        public unsafe bool ShowInLegend
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetShowInLegend(GetInternalBaseMapLayer());
            }
            set
            {
                bool old = ShowInLegend;
                MdfModel.UnmanagedDataManager.CopyShowInLegend(GetInternalBaseMapLayer(), value);
                RaisePropertyChanged("ShowInLegend", old);
            }
        }

        public unsafe bool ExpandInLegend
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetExpandInLegend(GetInternalBaseMapLayer());
            }
            set
            {
                bool old = ExpandInLegend;
                MdfModel.UnmanagedDataManager.CopyExpandInLegend(GetInternalBaseMapLayer(), value);
                RaisePropertyChanged("ExpandInLegend", old);
            }
        }

        /// <summary>
        /// Reinterprets the pointer held by the base wrapper as a BaseMapLayer. Both constructors
        /// of this class hand the base a BaseMapLayer pointer.
        /// </summary>
        internal unsafe MdfModel.BaseMapLayer* GetInternalBaseMapLayer()
        {
            return (MdfModel.BaseMapLayer*)GetInternalObject();
        }

        /// <summary>Names a new native layer and points it at its layer definition.</summary>
        protected static unsafe T* NewLayer<T>(T* pLayer, string name, string layerResourceId) where T : unmanaged
        {
            // Each string is pinned only for its own copy call. The same pointer is returned, so
            // the call can sit inside a constructor's this(...) chain.
            fixed (char* s = name)
                MdfModel.UnmanagedDataManager.CopyName(pLayer, s);
            fixed (char* s = layerResourceId)
                MdfModel.UnmanagedDataManager.CopyResourceId(pLayer, s);
            return pLayer;
        }
    }
}
