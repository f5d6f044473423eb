using System;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Xml;

namespace Autodesk.MisaLor.Studio.Load.Serializer
{
    /// <summary>
    /// Persists SHP load procedures, whose extra settings are Generalization and ConvertToSdf. Open
    /// pairs it with a ShpLoadProcedure model and a wrapper whose Item is a ShpLoadProcedureType.
    /// </summary>
    public class ShpSerializer : LoadProcedureSerializer
    {
        #region Constructors

        #endregion

        #region Implementation

        /// <summary>
        /// Creates the LoadProcedureTypeType specific to this Load Type.  For instance, 
        /// DwgLoadProcedureType
        /// </summary>
        public override LoadProcedureType CreateLoadProcedureType()
        {
            return new ShpLoadProcedureType();
        }

        /// <summary>
        /// restore any properties that are specific to this type of load procedure.
        /// </summary>
        public override void RestoreCustomProperties()
        {
            // The as-cast yields null when Item is another kind, and the next line would then
            // throw, so this must only run on a wrapper Open recognised as SHP.
            ShpLoadProcedureType type = wrapper.Item as ShpLoadProcedureType;
            Model.Generalization = type.Generalization;
            Model.ConvertToSdf = type.ConvertToSdf;
        }

        /// <summary>
        /// save any properies that are specific to this load type.
        /// </summary>
        public override void SaveCustomProperties(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper)
        {
            // Item was already built by CreateLoadProcedureType in WriteXml, so this cast finds
            // the SHP type and assigning it back leaves Item unchanged.
            ShpLoadProcedureType type = wrapper.Item as ShpLoadProcedureType;
            wrapper.Item = type;

            type.Generalization = Model.Generalization;
            type.ConvertToSdf = Model.ConvertToSdf;
        }

        #endregion

        /// <summary>
        /// Type-specific model
        /// </summary>
        private ShpLoadProcedure Model
        {
            get
            {
                // Null when the model set through SetModel or Save is not a ShpLoadProcedure.
                ShpLoadProcedure model = this.model as ShpLoadProcedure;
                return model;
            }
        }
    }
}
