using System;
using Autodesk.Pelvotor.Timeliner.Api;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// Describes information about a project activity and it's characteristics, how it is displayed
    /// and what field Primavera uses to store it internally
    /// </summary>
    public class ProjectFieldPrimaveraP6 : BaseProjectField
    {
        #region Private Members
        
        // Defines the fields in the Primavera database used to store activity information.
        private Primavera.Ws.P6.Activity.ActivityFieldType m_fieldTypeP6;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for ProjectFieldPrimaveraP6 objects
        /// </summary>
        /// <param name="fieldType">The .Net type describing data stored in this field</param>
        /// <param name="fieldUse">Designation on what form this data takes when it is stored</param>
        /// <param name="fieldName">Name to attribute to this field</param>
        /// <param name="legacyFlags">Backwards compatibility indicator</param>
        /// <param name="fieldTypeP6">The reference of this field in Primavera's terms</param>
        public ProjectFieldPrimaveraP6(Type fieldType, FieldUse fieldUse, string fieldName, Legacy_nwETLFieldFlags legacyFlags,
            Primavera.Ws.P6.Activity.ActivityFieldType fieldTypeP6) :
            base(fieldType, fieldUse, fieldName, legacyFlags)
        {
            // The Primavera activity field type is what RetrieveActivities sends to the server to
            // request this column.
            m_fieldTypeP6 = fieldTypeP6;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The field reference in Primavera's terms
        /// </summary>
        public Primavera.Ws.P6.Activity.ActivityFieldType FieldTypeP6
        {
            get { return m_fieldTypeP6; }
        }

        /// <summary>
        /// The unique identifier for this field, not visible to the end user
        /// </summary>
        public override string FieldKey
        {
            // The key is the enum member name, so renaming a member changes the key of stored
            // fields.
            get { return m_fieldTypeP6.ToString(); }
        }

        #endregion

    }

    /// <summary>
    /// A class describing information in a User Defined Field (UDF) used within Primavera
    /// </summary>
    public class ProjectUDFFieldPrimaveraP6 : BaseProjectField
    {
        #region Private Members

        /// <summary>
        /// Object ID of the UDF type in Primavera, used to match returned values to this field.
        /// </summary>
        private int m_fieldID;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for a user defined project field object
        /// </summary>
        /// <param name="fieldType">The .Net data type of the field's values</param>
        /// <param name="fieldUse">How TVtL is to use this field</param>
        /// <param name="fieldName">The name of the field as it appears in the Primavera database</param>
        /// <param name="legacyFlags">Backwards compatibility</param>
        /// <param name="fieldID">The field ID reference in the Primavera database</param>
        public ProjectUDFFieldPrimaveraP6(Type fieldType, Autodesk.Pelvotor.Timeliner.Api.FieldUse fieldUse,
            string fieldName, Legacy_nwETLFieldFlags legacyFlags, int fieldID)
        : base(fieldType, fieldUse, fieldName, legacyFlags)
        {
            m_fieldID = fieldID;
        }

        #endregion

        /// <summary>
        /// The field reference in the Primavera database
        /// </summary>
        public int UDFFieldID
        {
            get { return m_fieldID; }
        }

        /// <summary>
        /// The unique identifier for this field, not seen by the end user
        /// </summary>
        public override string FieldKey
        {
            // The key is the numeric UDF ID, so it remains stable if the field is renamed in
            // Primavera.
            get { return m_fieldID.ToString(); }
        }
    }
}
