/*
 * Converts linear takeoff objects into InteropTakeoffInstanceLinear wrappers, writes them through
 * the active project's database connection, and routes resource-mapping requests to dimension
 * mapping. Store, Modify and GenerateInteropWrapper each build a fresh wrapper and fill it in a
 * fixed order: entity properties, then instance properties, then linear properties, using fill
 * helpers inherited from TakeoffObjectHelper. Store saves through _doStore and then saves markup,
 * while Modify writes directly to the native connection. Both storage paths read the active
 * project from the mTakeoffInstance given to the constructor.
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
    class TakeoffObjectLinearHelper : TakeoffObjectHelper
    {
        #region Constructor
        public TakeoffObjectLinearHelper(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        /// <summary>
        /// Serialization constructor; restoring the helper's state is left entirely to the base
        /// class.
        /// </summary>
        protected TakeoffObjectLinearHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion //Constructor

        #region protected functions
        protected void _updateInteropInstanceLinearProperty(ILinearTakeoffObject takeoffObject, InteropTakeoffInstanceLinear iLinearInstance)
        {
        }
        #endregion //protected functions


        #region ITakeoffEntityHelper members
        /// <summary>
        /// Returns the linear type name from the core project's resource strings.
        /// </summary>
        public override string GetNameOfEntityType()
        {
            return Autodesk.Takeoff.Core.Properties.Resources.STR_TYPENAME_LINEAR;
        }

        /// <summary>
        /// Returns false without touching the database when te is not an ITakeoffObject, because no
        /// wrapper is created; otherwise the result is whether _doStore succeeded.
        /// </summary>
        public override bool Store(ITakeoffEntity te)
        {
            InteropTakeoffEntity iWrapper = null;
            ITakeoffObject takeoffObject = te as ITakeoffObject;

            if (takeoffObject != null)
            { iWrapper = new InteropTakeoffInstanceLinear(); }
            
            if (iWrapper != null)
            {
                _updateInteropEntityProperty(te, iWrapper);
                _updateInteropInstanceProperty(te as ITakeoffObject, iWrapper as InteropTakeoffInstance);
                _updateInteropInstanceLinearProperty(te as ILinearTakeoffObject, iWrapper as InteropTakeoffInstanceLinear);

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
                InteropTakeoffEntity iWrapper = new InteropTakeoffInstanceLinear();

                _updateInteropEntityProperty(takeoffObject, iWrapper);
                _updateInteropInstanceProperty(takeoffObject, iWrapper as InteropTakeoffInstance);
                _updateInteropInstanceLinearProperty(takeoffObject as ILinearTakeoffObject, iWrapper as InteropTakeoffInstanceLinear);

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
            // Any entity that is not an ILinearTakeoffObject, including null, yields null instead
            // of a wrapper.
            if (!(entity is ILinearTakeoffObject)) { return null; }

            InteropTakeoffInstanceLinear interopWrapper = new InteropTakeoffInstanceLinear();
            _updateInteropEntityProperty(entity, interopWrapper);
            _updateInteropInstanceProperty(entity as ITakeoffObject, interopWrapper);
            _updateInteropInstanceLinearProperty(entity as ILinearTakeoffObject, interopWrapper);
            return interopWrapper;
        }

        /// <summary>
        /// Returns false only for a null object; every other path returns the result of the base
        /// mapping or DoDimensionMapping.
        /// </summary>
        public override bool DoMapping(ITakeoffObject takeoffObject, string dimensionName, string mappingValue, IList<InstanceDwfProperty> objProperties)
        {
            // Param check
            if (takeoffObject == null) { return false; }

            // Process
            if (string.IsNullOrEmpty(dimensionName))
            {
                // An empty dimension name with a non-empty value maps against "Length": for
                // example dimensionName "" and mappingValue "Width" becomes
                // DoDimensionMapping(takeoffObject, "Length", "Width", objProperties).
                if (string.IsNullOrEmpty(mappingValue))
                {
                    // This is for "None" option in resource mapping setting
                    return base.DoMapping(takeoffObject, dimensionName, mappingValue, objProperties);
                }
                else
                {
                    // This is for old version data. Pure dimension name will be stored as "mapping value"
                    return DoDimensionMapping(takeoffObject, "Length", mappingValue, objProperties);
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
