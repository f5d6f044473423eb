/*
 * Plain data classes describing a numbering scheme and its fields. The scheme holds an id, two
 * names, three flags and an array of NumSchmField entries. Separate classes hold the settings for
 * each kind of field: a length, a delimiter, fixed text, free-text bounds with a default, a
 * default with a list of code words, or a single value.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // A numbering scheme and its fields as the document server's numbering service reports them.
    public partial class NumSchm
    {
        public long SchmID { get; set; }

        public string SysName { get; set; }

        public string Name { get; set; }

        public bool IsAct { get; set; }

        public bool IsDflt { get; set; }

        public bool ToUpper { get; set; }

        public NumSchmField[] FieldArray { get; set; }
    }

    public partial class NumSchmField
    {
        public string Name { get; set; }

        public FieldType FieldTyp { get; set; }
    }

    public partial class AutogenField
    {
        public int Len { get; set; }
    }

    public partial class DelimField
    {
        public string DelimVal { get; set; }
    }

    public partial class FixedTxtField
    {
        public string FixedTxtVal { get; set; }
    }

    public partial class FreeTxtField
    {
        public int MinLen { get; set; }

        public int MaxLen { get; set; }

        public string DfltVal { get; set; }

        /// <summary>The value entered in the free-text field.</summary>
        public string FreeTxtVal { get; set; }
    }

    public partial class PredefListField
    {
        public string DfltVal { get; set; }

        public CodeWord[] CodeArray { get; set; }
    }

    public partial class WkgrpLabelField
    {
        public string Val { get; set; }
    }

    // One entry of a predefined-list field.
    [Serializable, XmlType]
    public partial class CodeWord
    {
        /// <summary>
        /// CodeWord is the only class in this file marked [Serializable] and [XmlType]. That lets
        /// BinaryFormatter copy it as declared, and without arguments XmlType keeps the class name
        /// as the XML type name.
        /// </summary>
        public string Code { get; set; }
        public string Descr { get; set; }
    }
}
