using System;
using System.Xml;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// An exporter receives the project as a walk of nodes: Prepare, then for each node BeginNode,
    /// SendData for its values, DataSendComplete, its child nodes, EndNode; finally Close.
    /// </summary>
    public abstract class TakeoffPluginExporterBase : ITakeoffPluginExporter, IDisposable
    {
        public abstract string Name { get; }

        public abstract string FileExtension { get; }

        public abstract string FileDescription { get; }

        public virtual TakeoffPluginComponentType PluginType
        {
            get { return TakeoffPluginComponentType.Exporter; }
        }

        /// <summary>
        /// Whether the exporter takes data of the given scope; all scopes unless overridden.
        /// </summary>
        public virtual bool AcceptDataForScope(TakeoffExporterScope scope, string name, bool current)
        {
            return true;
        }

        private object mOptions;

        /// <summary>
        /// The options the exporter is prepared with; what SetOptions stored unless overridden.
        /// </summary>
        public virtual object GetOptions()
        {
            return mOptions;
        }

        public virtual void SetOptions(object options)
        {
            mOptions = options;
        }

        public abstract void Prepare(string fileName, object options);

        public abstract void BeginNode(string name, TakeoffExporterNodeType type);

        public abstract void SendData(TakeoffExporterNodeDataItem id, double data);

        public abstract void SendData(TakeoffExporterNodeDataItem id, int data);

        public abstract void SendData(TakeoffExporterNodeDataItem id, bool data);

        public abstract void SendData(TakeoffExporterNodeDataItem id, string data);

        public abstract void SendData(TakeoffExporterNodeDataItem id, object data);

        public abstract void DataSendComplete();

        public abstract void EndNode();

        public abstract void Close();

        public abstract void Dispose();
    }

    /// <summary>
    /// Exporter writing an XML document.
    /// </summary>
    public abstract class TakeoffPluginExporterXMLBase : TakeoffPluginExporterBase
    {
        protected XmlDocument mXmlDoc;

        /// <summary>
        /// Selects a node by a path of element names, whatever namespace the document uses.
        /// </summary>
        protected XmlNode AutoSelectSingleNode(XmlNode parent, string path)
        {
            return TakeoffPluginXml.SelectSingleNode(parent, path);
        }
    }
}
