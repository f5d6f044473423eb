// Stands in for the document-server explorer host's shared document layer (namespaces
// Connectivity.ClientShared.Doc.*): its own folder and file types, the converters between them and
// the client framework's entities, and the shortcut control's view model. Each host object keeps
// the server's object it was made from; the converters hand it back.
using VDF = Autodesk.DataManagement.Client.Framework.Vault;
using WS = Autodesk.Connectivity.WebServices;

namespace Connectivity.ClientShared.Doc.Currency
{
    /// <summary>A folder as the host holds it.</summary>
    public class Folder
    {
        public Folder(WS.Folder folder)
        {
            WebServiceFolder = folder;
        }

        public WS.Folder WebServiceFolder { get; private set; }
    }

    /// <summary>One version of a file as the host holds it.</summary>
    public class FileVersion
    {
        public FileVersion(WS.File file)
        {
            WebServiceFile = file;
        }

        public WS.File WebServiceFile { get; private set; }
    }

    /// <summary>A file as the host holds it, at the version it shows.</summary>
    public class File
    {
        public File(FileVersion fileVersion)
        {
            FileVersion = fileVersion;
        }

        public FileVersion FileVersion { get; private set; }
    }
}

namespace Connectivity.ClientShared.Doc.Request.Util
{
    using Connectivity.ClientShared.Doc.Currency;

    /// <summary>From the host's objects to the client framework's entities.</summary>
    public static class VDFConverter
    {
        public static VDF.Currency.Entities.Folder ToVDFFolder(Folder folder, VDF.Currency.Connections.Connection connection)
        {
            return folder == null ? null : new VDF.Currency.Entities.Folder(connection, folder.WebServiceFolder);
        }

        public static VDF.Currency.Entities.FileIteration ToVDFFileIteration(FileVersion file, VDF.Currency.Connections.Connection connection)
        {
            return file == null ? null : new VDF.Currency.Entities.FileIteration(connection, file.WebServiceFile);
        }
    }

    /// <summary>From the client framework's entities to the host's objects.</summary>
    public static class CSDConverter
    {
        public static FileVersion ToCSDFileVersion(VDF.Currency.Entities.FileIteration file)
        {
            return file == null ? null : new FileVersion((WS.File)file);
        }

        public static Folder ToCSDFolder(VDF.Currency.Entities.Folder folder)
        {
            return folder == null ? null : new Folder((WS.Folder)folder);
        }
    }
}

namespace Connectivity.ClientShared.Doc.Presentation.WPF.ViewModel
{
    /// <summary>The view model of the host's shortcut control; the host shows it.</summary>
    public class ShortcutControlViewModel
    {
    }
}
