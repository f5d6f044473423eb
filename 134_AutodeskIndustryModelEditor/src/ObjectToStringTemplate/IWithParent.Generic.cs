using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// Signals a scaryness if used in collections. If a class implements this
    /// interface, it is probably (not always!) good to have a parent item so it
    /// can delete itself.
    /// </summary>
    public interface IWithParent<T> : IWithParent where T : IWithChildren
    {
        /// <summary>
        /// Gets or sets the parent collection if we have one. The parent MAY be
        /// <c>null</c> and MAY change while the object is alive.
        /// You might get a null value if you set an unsupported type, e.g. try to set
        /// <c>IAnchor</c> from a <c>CellAnchor</c>.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        T Parent { get; set; }
    }
}
