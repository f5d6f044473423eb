/*
 * Builds a zip package of queued resource operations. Each operation's stream parameters become
 * their own zip entries as soon as they are added, and the operation list is written last as an
 * XML manifest entry. Callers run BeginPackage, then for each operation BeginRequest, any
 * AddParameter calls and EndRequest, and finally EndPackage. Parameters collect in
 * activeManifestOpParms until EndRequest folds them into the active operation and moves it to
 * completedManifestOps, whose count also numbers the entry names. EndPackage finishes the zip and
 * closes the caller's stream, so one instance writes one package.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using System.IO;


using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.Collections;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
    class PackageWriter
    {
        const string ManifestXmlFileName = "MgResourcePackageManifest.xml";
        /// <summary>
        /// SharpZipLib deflate level on its 0 to 9 scale, a middle setting between speed and size.
        /// </summary>
        protected const int ZipCompression = 6;

        private Stream stream;
        private string description;
        private bool active;
        private bool failed;
        /// <summary>
        /// Operation under construction between BeginRequest and EndRequest; AddParameter reads its
        /// Name, so BeginRequest must come first.
        /// </summary>
        private ResourcePackageManifestOperationsOperation activeManifestOp;
        private ArrayList activeManifestOpParms;
        /// <summary>
        /// Finished operations in call order; its count during AddParameter is the zero-based index
        /// of the operation being built.
        /// </summary>
        private ArrayList completedManifestOps;
        private ZipOutputStream zipStream;

        public PackageWriter(string description, Stream stream)
        {
            this.stream = stream;
            this.description = description;
            this.active = false;
            this.failed = false;
            this.activeManifestOpParms = new ArrayList();
            this.completedManifestOps = new ArrayList();
        }

        public string Description
        {
            get
            {
                return this.description;
            }
        }

        public void BeginPackage()
        {
            this.active = true;

            this.zipStream = new ZipOutputStream(this.stream);
            // Entries are written without Zip64 extensions.
            this.zipStream.UseZip64 = UseZip64.Off;

            // Set compression, default is 6
            this.zipStream.SetLevel(PackageWriter.ZipCompression);
        }

        public void BeginRequest(Operation op)
        {
            this.activeManifestOp = new ResourcePackageManifestOperationsOperation();
            // The manifest name is op.ToString() upper-cased with the invariant culture, so the
            // result does not depend on the current locale.
            this.activeManifestOp.Name = op.ToString().ToUpper(CultureInfo.InvariantCulture );
            this.activeManifestOp.Version = "1.0.0";
        }

        public void AddParameter(string name, object value, string contentType)
        {
            ResourcePackageManifestOperationsOperationParametersParameter opParm = new ResourcePackageManifestOperationsOperationParametersParameter();
            opParm.Name = name;

            Stream srcStream = value as Stream;
            if (srcStream != null)
            {
                // Stream values are copied into the zip right away under a name built from the
                // operation index and parameter name. For example, the third operation (two
                // completed) named SETRESOURCE with parameter Content of type text/xml gives
                // Op2_SETRESOURCE_Content.xml. The manifest stores that name as the value, and two
                // parameters with the same name in one request would give the same entry name
                // twice.
                string entryName = "Op" + this.completedManifestOps.Count + "_" + this.activeManifestOp.Name + "_" + name;
                if (contentType == "text/xml")
                    entryName += ".xml";

                this.AddToZipStream(entryName, srcStream);
                opParm.Value = entryName;
            }
            else
            {
                // Non-stream values are stored inline as text; a null value throws here at
                // ToString.
                opParm.Value = value.ToString();
            }

            // A null contentType leaves ContentType null, and XmlSerializer then omits that
            // element.
            if (contentType != null)
                opParm.ContentType = contentType;

            this.activeManifestOpParms.Add(opParm);
        }

        public void EndRequest()
        {
            // Copies the pending parameters into the typed array the serializer needs, then clears
            // the list so the next request starts empty.
            this.activeManifestOp.Parameters = new ResourcePackageManifestOperationsOperationParameters();
            this.activeManifestOp.Parameters.Parameter = new ResourcePackageManifestOperationsOperationParametersParameter[this.activeManifestOpParms.Count];
            for (int j = 0; j < this.activeManifestOpParms.Count; j++)
                this.activeManifestOp.Parameters.Parameter[j] = (ResourcePackageManifestOperationsOperationParametersParameter)this.activeManifestOpParms[j];
            this.activeManifestOpParms.Clear();
            this.completedManifestOps.Add(this.activeManifestOp);
            this.activeManifestOp = null;
        }

        public void EndPackage()
        {
            try
            {
                // Write the manifest file out to the stream
                ResourcePackageManifest manifest = new ResourcePackageManifest();
                manifest.Description = this.description;
                manifest.Operations = new ResourcePackageManifestOperations();
                manifest.Operations.Operation = new ResourcePackageManifestOperationsOperation[this.completedManifestOps.Count];
                for (int i = 0; i < this.completedManifestOps.Count; i++)
                    manifest.Operations.Operation[i] = (ResourcePackageManifestOperationsOperation)this.completedManifestOps[i];
                this.completedManifestOps.Clear();

                // The manifest is serialized into memory first because AddToZipStream rewinds its
                // source to position 0 and reads its Length.
                MemoryStream stream = new MemoryStream();
                XmlSerializer manifestSerializer = new XmlSerializer(typeof(ResourcePackageManifest));
                manifestSerializer.Serialize(stream, manifest);
                this.AddToZipStream(ManifestXmlFileName, stream);
            }
            finally
            {
                // Close the stream and return it
                this.zipStream.Finish();
                // Finish writes the zip central directory. This block runs even if building or
                // serializing the manifest throws, so both streams are always closed; clearing the
                // fields leaves the writer unable to write another package.
                this.zipStream.Close();
                this.zipStream = null;
                this.stream.Close();
                this.stream = null;
                this.active = false;
            }
        }

        public bool Active
        {
            get
            {
                return this.active;
            }
        }

        public bool Failed
        {
            get
            {
                return this.failed;
            }
        }

        /// <summary>
        /// Marks the package failed and inactive without closing anything; the streams are closed
        /// only in EndPackage.
        /// </summary>
        public void OnError()
        {
            this.failed = true;
            this.active = false;
        }
        /// <summary>
        /// Lists the operations accepted for packaging; any other value returns false.
        /// </summary>
        internal static bool CanPackage(Operation op)
        {
            return (op == Operation.SetResource
                || op == Operation.DeleteResource
                || op == Operation.MoveResource
                || op == Operation.CopyResource
                || op == Operation.SetResourceData
                || op == Operation.DeleteResourceData
                || op == Operation.UpdateRepository
                || op == Operation.ChangeResourceOwner
                || op == Operation.InheritPermissionsFrom
                || op == Operation.RenameResourceData);
        }

        private void AddToZipStream(string entryName, Stream stream)
        {
            // Rewinds so a stream that was already read or just written, such as the manifest
            // MemoryStream, is copied from its start; the source must be seekable.
            stream.Position = 0;
            ZipEntry entry = new ZipEntry(entryName);
            this.zipStream.PutNextEntry(entry);

            // Copy in chunks of at most 1 MB
            int bufferSize = (int)Math.Min(1048576L, stream.Length);
            byte[] buffer = new byte[bufferSize];
            int bytesRead = stream.Read(buffer, 0, bufferSize);
            while (bytesRead > 0)
            {
                this.zipStream.Write(buffer, 0, bytesRead);
                bytesRead = stream.Read(buffer, 0, bufferSize);
            }
        }
    }
}
