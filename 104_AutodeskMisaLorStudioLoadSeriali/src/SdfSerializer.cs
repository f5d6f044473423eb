using System;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Xml;

namespace Autodesk.MisaLor.Studio.Load.Serializer
{
    /// <summary>
    /// Persists SDF load procedures, whose extra settings are Generalization and key treatment.
    /// </summary>
    public class SdfSerializer : LoadProcedureSerializer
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
            return new SdfLoadProcedureType();
        }

        /// <summary>
        /// restore any properties that are specific to this type of load procedure.
        /// </summary>
        public override void RestoreCustomProperties()
        {
            SdfLoadProcedureType type = wrapper.Item as SdfLoadProcedureType;
            Model.Generalization = type.Generalization;
            // Maps the XML key treatment to the model enum by name, so both enums must keep
            // matching member names or Enum.Parse throws.
            Model.SdfKeyTreatment = (SdfKeyTreatment)Enum.Parse(typeof(SdfKeyTreatment), type.SdfKeyTreatment.ToString());
        }

        /// <summary>
        /// save any properies that are specific to this load type.
        /// </summary>
        public override void SaveCustomProperties(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper)
        {
            // Item already holds the SdfLoadProcedureType made in WriteXml, so the reassignment
            // changes nothing.
            SdfLoadProcedureType type = wrapper.Item as SdfLoadProcedureType;
            wrapper.Item = type;

            type.Generalization = Model.Generalization;
            // The reverse mapping by name, with the same need for matching member names.
            type.SdfKeyTreatment = (SdfKeyTreatmentType)Enum.Parse(typeof(SdfKeyTreatmentType), Model.SdfKeyTreatment.ToString());
        }

        #endregion

        /// <summary>
        /// Type-specific model
        /// </summary>
        private SdfLoadProcedure Model
        {
            get
            {
                // Null when the model is not an SdfLoadProcedure.
                SdfLoadProcedure model = this.model as SdfLoadProcedure;
                return model;
            }
        }
    }
}
