/*
 * Holds five true-or-false settings for an entity class's properties. XmlType marks the class for
 * XML serialization, and each setting is false until set.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // What the properties of an entity class support.
    [Serializable, XmlType]
    public partial class EntClassPropCfg
    {
        public bool Visible { get; set; }

        public bool CtntSrcMap { get; set; }

        public bool Policy { get; set; }

        public bool Equiv { get; set; }

        public bool Searchable { get; set; }
    }
}
