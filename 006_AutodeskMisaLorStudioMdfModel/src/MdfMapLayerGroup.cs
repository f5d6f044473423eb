/*
 * Wraps a native MapLayerGroup, adding a parent group name to the settings held by
 * MdfMapLayerGroupCommon. Clone casts the base Clone result to MdfMapLayerGroup and sets Group on
 * it. Create overrides the base method to return an instance of this type for a given name.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfMapLayerGroup : MdfMapLayerGroupCommon
    {
        public unsafe MdfMapLayerGroup(MdfModel.MapLayerGroup* mapLayerGroup) : base((MdfModel.MapLayerGroupCommon*)mapLayerGroup)
        {
        }

        public override Object Clone()
        {
            // The cast throws InvalidCastException if the base Clone returns any other type. Group
            // is set after the cast, so it is the last value written to the copy.
            MdfMapLayerGroup g = (MdfMapLayerGroup)base.Clone();
            g.Group = Group;
            return g;
        }

        protected override MdfMapLayerGroupCommon Create(string name)
        {
            return new MdfMapLayerGroup(name);
        }

        public unsafe string Group
        {
            get
            {
                MdfModel.MapLayerGroup* pMdfMapLayerDefinition = GetInternalMapLayerGroup();
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetMapLayerGroupGroup(pMdfMapLayerDefinition)));
            }
            set
            {
                // Pinned and written like the other string setters. A null value reaches the
                // native call as a null pointer.
                string old = Group;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyMapLayerGroupGroup(GetInternalMapLayerGroup(), s);
                RaisePropertyChanged("Group", old);
            }
        }

        internal new unsafe MdfModel.MapLayerGroup* GetInternalMapLayerGroup()
        {
            return (MdfModel.MapLayerGroup*)GetInternalObject();
        }
    }
}
