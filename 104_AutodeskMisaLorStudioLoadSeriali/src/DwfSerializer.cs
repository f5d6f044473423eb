using System;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Xml;

namespace Autodesk.MisaLor.Studio.Load.Serializer
{
    /// <summary>
    /// DwfSerializer's purpose is to persist DWF load procedures.  Currently, there
    /// are no custom properties for DWF loads.
    /// </summary>
    public class DwfSerializer : LoadProcedureSerializer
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
            // WriteXml relies on this type so that Open classifies the saved file as DWF again.
            return new DwfLoadProcedureType();
        }

        /// <summary>
        /// restore any properties that are specific to this type of load procedure.
        /// </summary>
        public override void RestoreCustomProperties()
        {
        }

        /// <summary>
        /// save any properies that are specific to this load type.
        /// </summary>
        public override void SaveCustomProperties(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper)
        {
        }
        #endregion
    }
}
