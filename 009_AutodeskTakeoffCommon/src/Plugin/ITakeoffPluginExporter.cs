namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// A component that writes the project, or part of it, to a file.
    /// </summary>
    public interface ITakeoffPluginExporter : ITakeoffPluginComponent
    {
        string FileExtension { get; }

        string FileDescription { get; }

        bool AcceptDataForScope(TakeoffExporterScope scope, string name, bool current);

        object GetOptions();

        void SetOptions(object options);

        void Prepare(string fileName, object options);

        void BeginNode(string name, TakeoffExporterNodeType type);

        void SendData(TakeoffExporterNodeDataItem id, double data);

        void SendData(TakeoffExporterNodeDataItem id, int data);

        void SendData(TakeoffExporterNodeDataItem id, bool data);

        void SendData(TakeoffExporterNodeDataItem id, string data);

        void SendData(TakeoffExporterNodeDataItem id, object data);

        void DataSendComplete();

        void EndNode();

        void Close();
    }

    /// <summary>
    /// A component that reads a template file into an import tree.
    /// </summary>
    public interface ITakeoffPluginImporter : ITakeoffPluginComponent
    {
        string FileExtension { get; }

        /// <summary>
        /// The only file name the importer reads, or empty for any name.
        /// </summary>
        string FileName { get; }

        bool Validate(string fileName);

        void Prepare(string fileName, object options);

        void Import(string fileName, TakeoffTemplateImportRoot root);

        void Close();
    }
}
