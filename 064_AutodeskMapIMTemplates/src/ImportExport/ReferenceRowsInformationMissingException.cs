using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// Thrown by the template import when the XML content holds no reference record tables
    /// (TB_REF and TB_REF_FLD), as DictionaryNotFoundException is for TB_DICTIONARY.
    /// </summary>
    [Serializable]
    public class ReferenceRowsInformationMissingException : TableNodeNotFoundException
    {
        public ReferenceRowsInformationMissingException()
            : base("TB_REF")
        {
        }
    }
}
