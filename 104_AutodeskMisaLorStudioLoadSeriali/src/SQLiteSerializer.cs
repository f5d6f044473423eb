using System;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Xml;

namespace Autodesk.MisaLor.Studio.Load.Serializer
{
    /// <summary>
    /// Persists SQLite load procedures. Their only extra setting is Generalization.
    /// </summary>
    public class SQLiteSerializer : LoadProcedureSerializer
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
            return new SQLiteLoadProcedureType();
        }

        /// <summary>
        /// restore any properties that are specific to this type of load procedure.
        /// </summary>
        public override void RestoreCustomProperties()
        {
            SQLiteLoadProcedureType type = wrapper.Item as SQLiteLoadProcedureType;
            // Throws when Item is not an SQLiteLoadProcedureType, because the cast then yields
            // null.
            Model.Generalization = type.Generalization;
        }

        /// <summary>
        /// save any properies that are specific to this load type.
        /// </summary>
        public override void SaveCustomProperties(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper)
        {
            SQLiteLoadProcedureType type = wrapper.Item as SQLiteLoadProcedureType;
            // Only this serializer sets the schema location, so SQLite procedures are written
            // pointing at the 2.2.0 schema.
            wrapper.noNamespaceSchemaLocationField = "LoadProcedure-2.2.0.xsd";
            wrapper.Item = type;

            type.Generalization = Model.Generalization;
        }

        #endregion

        /// <summary>
        /// Type-specific model
        /// </summary>
        private SQLiteLoadProcedure Model
        {
            get
            {
                // Null when the model is not an SQLiteLoadProcedure.
                SQLiteLoadProcedure model = this.model as SQLiteLoadProcedure;
                return model;
            }
        }
    }
}
