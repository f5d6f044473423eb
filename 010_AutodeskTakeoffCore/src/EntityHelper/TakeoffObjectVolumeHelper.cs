/*
 * Converts volume takeoff objects into InteropTakeoffInstanceVolume wrappers, writes them through
 * the active project's database connection, and routes resource-mapping requests to dimension
 * mapping. Store and GenerateInteropWrapper fill a fresh wrapper with entity properties, then
 * instance properties, then volume properties, using fill helpers from TakeoffObjectHelper. Modify
 * fills the entity and instance properties of its own fresh wrapper. Store saves through _doStore
 * and then saves markup, while Modify writes directly to the native connection. Both storage paths
 * read the active project from the mTakeoffInstance given to the constructor.
 */
namespace Autodesk.Takeoff.Core.EntityHelper
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core;
    using Autodesk.Takeoff.Core.EntityHelper;
    using Autodesk.Takeoff.DbService;
    using Autodesk.Takeoff.Utilities.Common;

    [Serializable]
    class TakeoffObjectVolumeHelper : TakeoffObjectHelper
    {
        #region Constructor
        public TakeoffObjectVolumeHelper(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        /// <summary>
        /// Serialization constructor; restoring the helper's state is left entirely to the base
        /// class.
        /// </summary>
        protected TakeoffObjectVolumeHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion //Constructor

        #region protected functions
        protected void _updateInteropInstanceVolumeProperty(IVolumeTakeoffObject takeoffObject, InteropTakeoffInstanceVolume iVolumeInstance)
        {
        }
        #endregion //protected functions


        #region ITakeoffEntityHelper members
        public override string GetNameOfEntityType()
        {
            // Returns the volume type name from the core project's resource strings.
            return Autodesk.Takeoff.Core.Properties.Resources.STR_TYPENAME_VOLUME;
        }

        /// <summary>
        /// Returns false without touching the database when te is not an ITakeoffObject, because no
        /// wrapper is created; otherwise the result is whether _doStore succeeded.
        /// </summary>
        public override bool Store(ITakeoffEntity te)
        {
            InteropTakeoffEntity iWrapper = null;
            ITakeoffObject takeoffObject = te as ITakeoffObject;

            if (takeoffObject != null) { iWrapper = new InteropTakeoffInstanceVolume(); }
            
            if (iWrapper != null)
            {
                _updateInteropEntityProperty(te, iWrapper);
                _updateInteropInstanceProperty(te as ITakeoffObject, iWrapper as InteropTakeoffInstance);
                _updateInteropInstanceVolumeProperty(te as IVolumeTakeoffObject, iWrapper as InteropTakeoffInstanceVolume);

                // Markup is saved only after the object itself is stored, so a failed store writes
                // no markup.
                if (_doStore(mTakeoffInstance.ActiveProject.ActiveDbConnection, te, iWrapper))
                {
                    _storeMarkup(takeoffObject);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        public override bool Modify(ITakeoffEntity te)
        {
            // Null entities and entities with a negative DatabaseID are rejected, so only entities
            // that already carry a non-negative ID are rewritten.
            if (te == null || te.DatabaseID < 0) { return false; }
            ITakeoffObject takeoffObject = te as ITakeoffObject;

            if (takeoffObject != null)
            {
                InteropTakeoffEntity iWrapper = new InteropTakeoffInstanceVolume();

                _updateInteropEntityProperty(takeoffObject, iWrapper);
                _updateInteropInstanceProperty(takeoffObject, iWrapper as InteropTakeoffInstance);

                // Unlike Store, this calls the wrapper's own Store on the native connection and
                // saves no markup.
                if (iWrapper.Store(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection))
                {
                    return true;
                }
            }

            return false;
        }

        public override object GenerateInteropWrapper(ITakeoffEntity entity)
        {
            // Any entity that is not an IVolumeTakeoffObject, including null, yields null instead
            // of a wrapper.
            if (!(entity is IVolumeTakeoffObject)) { return null; }

            InteropTakeoffInstanceVolume interopWrapper = new InteropTakeoffInstanceVolume();
            _updateInteropEntityProperty(entity, interopWrapper);
            _updateInteropInstanceProperty(entity as ITakeoffObject, interopWrapper);
            _updateInteropInstanceVolumeProperty(entity as IVolumeTakeoffObject, interopWrapper);
            return interopWrapper;
        }

        /// <summary>
        /// Returns false only for a null object; every other path returns the result of the base
        /// mapping or DoDimensionMapping.
        /// </summary>
        public override bool DoMapping(ITakeoffObject takeoffObject, string dimensionName, string mappingValue, IList<InstanceDwfProperty> objProperties)
        {
            // Param Check
            if (takeoffObject == null) { return false; }

            // Process
            if (string.IsNullOrEmpty(dimensionName))
            {
                // When both strings are empty the base class receives null for each, not the empty
                // strings. An empty dimension name with a value maps against "Volume": for example
                // dimensionName null and mappingValue "Area" becomes
                // DoDimensionMapping(takeoffObject, "Volume", "Area", objProperties).
                if (string.IsNullOrEmpty(mappingValue))
                {
                    // This is for "None" option in resource mapping setting
                    return base.DoMapping(takeoffObject, null, null, objProperties);
                }
                else
                {
                    // This is for old version data. Pure dimension name will be stored as "mapping value"
                    return DoDimensionMapping(takeoffObject, "Volume", mappingValue, objProperties);
                }
            }
            else
            {
                // This is normal case.
                return DoDimensionMapping(takeoffObject, dimensionName, mappingValue, objProperties);
            }
        }
        #endregion //ITakeoffEntityHelper members
    }
}
