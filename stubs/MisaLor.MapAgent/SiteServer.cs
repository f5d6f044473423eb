// Stand-in for the map server's site (its map agent, <site>/mapagent/mapagent.fcgi), a whole server program
// that no registry serves. A plain stand-in that lets the studio (056, through 114's RequestManager) run:
// it answers over HTTP only the operations the studio's jobs send, keeps the repository in memory and gives
// back what the client stored. It renders nothing, reads no feature data and checks no licence.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace MisaLor.MapAgent
{
    public sealed class SiteServer : IDisposable
    {
        const string Root = "Library://";

        sealed class Resource
        {
            public byte[] Content, Header;
            public DateTime Created = DateTime.UtcNow, Modified = DateTime.UtcNow;
            public SortedDictionary<string, KeyValuePair<string, byte[]>> Data = new SortedDictionary<string, KeyValuePair<string, byte[]>>(StringComparer.Ordinal);
        }

        sealed class SiteException : Exception
        {
            public SiteException(string name) : base(name) { }
        }

        readonly HttpListener listener = new HttpListener();
        readonly SortedDictionary<string, Resource> repository = new SortedDictionary<string, Resource>(StringComparer.Ordinal);
        /// <summary>
        /// Sessions are only ever added here, never ended or timed out, while the real site expires
        /// a session after its timeout and discards that session's repository.
        /// </summary>
        readonly HashSet<string> sessions = new HashSet<string>();
        readonly object gate = new object();
        readonly string user, password, version, providers;

        /// <param name="providers">The site's feature provider registry (a FeatureProviderRegistry XML file, as the
        /// server reads its installed providers), or null for a site with no feature providers.</param>
        public SiteServer(string host, int port, string user, string password, string providers = null, string version = "2.2.0.0")
        {
            this.providers = providers;
            this.user = user;
            this.password = password;
            this.version = version;
            Port = port == 0 ? FreePort() : port;
            Url = "http://" + host + ":" + Port + "/misalor";
            repository[Root] = new Resource();
            listener.Prefixes.Add("http://" + host + ":" + Port + "/");
        }

        public int Port { get; }

        /// <summary>Where each answered operation is written, one line each (none when null).</summary>
        public TextWriter Log { get; set; }

        /// <summary>The site URL the studio logs in to; the agent answers under it at mapagent/mapagent.fcgi.</summary>
        public string Url { get; }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string operation = "";
            try
            {
                Dictionary<string, object> parms = ReadParameters(context.Request);
                operation = Text(parms, "OPERATION") ?? "";
                Log?.WriteLine(operation + " " + Text(parms, "RESOURCEID"));
                if (operation == "GETSITEVERSION" || operation == "GETSITEINFO" || operation == "CREATESESSION")
                {
                    if (!Authorized(context.Request))
                    {
                        response.StatusCode = 401;
                        response.AddHeader("WWW-Authenticate", "Basic realm=\"MisaLor\"");
                        response.Close();
                        return;
                    }
                }
                else
                {
                    // Only the three session-opening operations check the Basic credentials here;
                    // every other operation needs a SESSION parameter from this set, whereas the
                    // real map agent also accepts credentials on those operations.
                    lock (gate)
                    {
                        if (!sessions.Contains(Text(parms, "SESSION") ?? ""))
                            throw new SiteException("MgSessionExpiredException");
                    }
                }
                string contentType = "text/xml";
                byte[] body;
                lock (gate)
                {
                    body = Perform(operation, parms, ref contentType);
                }
                response.StatusCode = 200;
                response.ContentType = contentType;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
            catch (Exception e)
            {
                // The map agent reports a server exception as status 559 with the exception's name.
                response.StatusCode = 559;
                response.StatusDescription = e is SiteException ? e.Message : "MgException " + e.GetType().Name;
                Log?.WriteLine(operation + " -> 559 " + response.StatusDescription);
                response.Close();
            }
        }

        bool Authorized(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return false;
            string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            // One fixed user name and password pair is accepted here, unlike the real site, which
            // checks the credentials against the users stored in its own repository.
            return pair == user + ":" + password;
        }

        byte[] Perform(string operation, Dictionary<string, object> p, ref string contentType)
        {
            string id = Text(p, "RESOURCEID");
            switch (operation)
            {
                case "GETSITEVERSION":
                    return Xml("<SiteVersion><Version>" + version + "</Version></SiteVersion>");
                case "GETSITEINFO":
                    return Xml("<SiteInformation><SiteServer><DisplayName></DisplayName><Version>" + version +
                        "</Version><OperatingSystem><Version>" + Escape(Environment.OSVersion.ToString()) +
                        "</Version></OperatingSystem></SiteServer></SiteInformation>");
                case "CREATESESSION":
                    string session = Guid.NewGuid().ToString("N");
                    sessions.Add(session);
                    contentType = "text/plain; charset=UTF-8";
                    return Encoding.UTF8.GetBytes(session);
                // Only the configured user is listed here, and only one group below; the real site
                // lists every user and group it holds.
                case "ENUMERATEUSERS":
                    return Xml("<UserList><User><Name>" + Escape(user) + "</Name><FullName>" + Escape(user) +
                        "</FullName><Description></Description></User></UserList>");
                case "ENUMERATEGROUPS":
                    return Xml("<GroupList><Group><Name>Everyone</Name><Description></Description></Group></GroupList>");
                case "ENUMERATERESOURCES":
                    return Enumerate(id, Text(p, "TYPE"), int.Parse(Text(p, "DEPTH")), Text(p, "COMPUTECHILDREN") == "1");
                case "SETRESOURCE":
                case "UPDATEREPOSITORY":
                    Set(id, Bytes(p, "CONTENT"), Bytes(p, "HEADER"));
                    return new byte[0];
                case "GETRESOURCECONTENT":
                    return Find(id).Content ?? new byte[0];
                case "GETRESOURCEHEADER":
                    return Find(id).Header ?? DefaultHeader(id);
                case "DELETERESOURCE":
                    Find(id);
                    foreach (string key in Under(id).ToList())
                        repository.Remove(key);
                    return new byte[0];
                case "COPYRESOURCE":
                case "MOVERESOURCE":
                    Copy(Text(p, "SOURCE"), Text(p, "DESTINATION"), Text(p, "OVERWRITE") == "1", operation == "MOVERESOURCE");
                    return new byte[0];
                case "APPLYRESOURCEPACKAGE":
                    ApplyPackage(Bytes(p, "PACKAGE"));
                    return new byte[0];
                case "ENUMERATERESOURCEDATA":
                    StringBuilder list = new StringBuilder("<ResourceDataList>");
                    foreach (var data in Find(id).Data)
                        list.Append("<ResourceData><Name>" + Escape(data.Key) + "</Name><Type>" + data.Value.Key + "</Type></ResourceData>");
                    return Xml(list.Append("</ResourceDataList>").ToString());
                case "SETRESOURCEDATA":
                    Find(id).Data[Text(p, "DATANAME")] = new KeyValuePair<string, byte[]>(Text(p, "DATATYPE"), Bytes(p, "DATA") ?? new byte[0]);
                    return new byte[0];
                case "GETRESOURCEDATA":
                    KeyValuePair<string, byte[]> found;
                    if (!Find(id).Data.TryGetValue(Text(p, "DATANAME"), out found))
                        throw new SiteException("MgResourceDataNotFoundException");
                    contentType = "application/octet-stream";
                    return found.Value;
                case "DELETERESOURCEDATA":
                    if (!Find(id).Data.Remove(Text(p, "DATANAME")))
                        throw new SiteException("MgResourceDataNotFoundException");
                    return new byte[0];
                case "ENUMERATERESOURCEREFERENCES":
                    StringBuilder refs = new StringBuilder("<ResourceReferenceList>");
                    // A resource counts as referring to the id whenever its content text merely
                    // contains the id, so a longer id that begins with it also matches; the real
                    // site reports only resources whose content actually names the resource.
                    foreach (var r in repository.Where(r => r.Value.Content != null && Encoding.UTF8.GetString(r.Value.Content).Contains(id)))
                        refs.Append("<ResourceId>" + Escape(r.Key) + "</ResourceId>");
                    return Xml(refs.Append("</ResourceReferenceList>").ToString());
                case "GETFEATUREPROVIDERS":
                    return providers == null ? Xml("<FeatureProviderRegistry></FeatureProviderRegistry>") : File.ReadAllBytes(providers);
                case "ENUMERATEUNMANAGEDDATA":
                    return Xml("<UnmanagedDataList></UnmanagedDataList>");
                default:
                    throw new SiteException("MgNotImplementedException " + operation);
            }
        }

        /// <summary>Performs in order the operations a package's manifest lists; a parameter with a content type names the package entry that holds its value.</summary>
        void ApplyPackage(byte[] package)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(package), ZipArchiveMode.Read))
            {
                XmlDocument manifest = new XmlDocument();
                using (Stream stream = zip.GetEntry("MgResourcePackageManifest.xml").Open())
                    manifest.Load(stream);
                foreach (XmlElement operation in manifest.SelectNodes("/ResourcePackageManifest/Operations/Operation"))
                {
                    Dictionary<string, object> parms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    foreach (XmlElement parm in operation.SelectNodes("Parameters/Parameter"))
                    {
                        string value = parm["Value"]?.InnerText ?? "";
                        if (parm["ContentType"] == null)
                        {
                            parms[parm["Name"].InnerText] = value;
                            continue;
                        }
                        using (Stream entry = zip.GetEntry(value).Open())
                        using (MemoryStream copy = new MemoryStream())
                        {
                            entry.CopyTo(copy);
                            parms[parm["Name"].InnerText] = copy.ToArray();
                        }
                    }
                    string contentType = null;
                    Perform(operation["Name"].InnerText, parms, ref contentType);
                }
            }
        }

        Resource Find(string id)
        {
            Resource resource;
            if (id == null || !repository.TryGetValue(id, out resource))
                throw new SiteException("MgResourceNotFoundException");
            return resource;
        }

        IEnumerable<string> Under(string id)
        {
            return repository.Keys.Where(k => k == id || (id.EndsWith("/") && k.StartsWith(id, StringComparison.Ordinal))).ToList();
        }

        static string ParentOf(string id)
        {
            string trimmed = id.EndsWith("/") ? id.Substring(0, id.Length - 1) : id;
            int slash = trimmed.LastIndexOf('/');
            return slash < 0 || trimmed.Length <= Root.Length ? null : trimmed.Substring(0, slash + 1);
        }

        void EnsureFolders(string folder)
        {
            if (folder == null || repository.ContainsKey(folder))
                return;
            EnsureFolders(ParentOf(folder));
            repository[folder] = new Resource();
        }

        void Set(string id, byte[] content, byte[] header)
        {
            if (id == null || (!id.StartsWith(Root) && !id.StartsWith("Session:")))
                throw new SiteException("MgInvalidRepositoryTypeException");
            Resource resource;
            if (!repository.TryGetValue(id, out resource))
            {
                if (!id.EndsWith("/") && content == null)
                    throw new SiteException("MgResourceNotFoundException");
                EnsureFolders(ParentOf(id));
                repository[id] = resource = new Resource();
            }
            if (content != null)
                resource.Content = content;
            if (header != null)
                resource.Header = header;
            resource.Modified = DateTime.UtcNow;
        }

        void Copy(string source, string destination, bool overwrite, bool move)
        {
            Find(source);
            if (repository.ContainsKey(destination) && !overwrite)
                throw new SiteException("MgDuplicateResourceException");
            foreach (string key in Under(source))
            {
                Resource from = repository[key];
                Resource to = new Resource { Content = from.Content, Header = from.Header };
                foreach (var data in from.Data)
                    to.Data[data.Key] = data.Value;
                string target = destination + key.Substring(source.Length);
                EnsureFolders(ParentOf(target));
                repository[target] = to;
                if (move)
                    repository.Remove(key);
            }
        }

        byte[] Enumerate(string id, string type, int depth, bool computeChildren)
        {
            Find(id);
            StringBuilder list = new StringBuilder("<ResourceList>");
            foreach (string key in Under(id))
            {
                int level = Level(key) - Level(id);
                // The listed folder itself comes only at depth 0; deeper listings hold its contents.
                if ((depth >= 0 && level > depth) || (depth != 0 && key == id))
                    continue;
                Resource resource = repository[key];
                if (key.EndsWith("/"))
                {
                    if (type != null && type != "Folder")
                        continue;
                    int folders = repository.Keys.Count(k => k != key && ParentOf(k) == key && k.EndsWith("/"));
                    int documents = repository.Keys.Count(k => ParentOf(k) == key && !k.EndsWith("/"));
                    list.Append("<ResourceFolder>").Append(Entry(key, resource))
                        .Append("<NumberOfFolders>" + folders + "</NumberOfFolders><NumberOfDocuments>" + documents + "</NumberOfDocuments>")
                        .Append(Body(resource.Header ?? DefaultHeader(key))).Append("</ResourceFolder>");
                }
                else
                {
                    if (type != null && !key.EndsWith("." + type))
                        continue;
                    list.Append("<ResourceDocument>").Append(Entry(key, resource))
                        .Append(Body(resource.Header ?? DefaultHeader(key))).Append("</ResourceDocument>");
                }
            }
            return Xml(list.Append("</ResourceList>").ToString());
        }

        static int Level(string id)
        {
            return id.Substring(Root.Length).TrimEnd('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        string Entry(string key, Resource resource)
        {
            return "<ResourceId>" + Escape(key) + "</ResourceId><Owner>" + Escape(user) + "</Owner><CreatedDate>" +
                XmlConvert.ToString(resource.Created, XmlDateTimeSerializationMode.Utc) + "</CreatedDate><ModifiedDate>" +
                XmlConvert.ToString(resource.Modified, XmlDateTimeSerializationMode.Utc) + "</ModifiedDate>";
        }

        /// <summary>A header the client has not set: the folder's or document's security inherited from its folder (the root grants its user).</summary>
        byte[] DefaultHeader(string id)
        {
            string security = id == Root
                ? "<Security><Inherited>false</Inherited><Users><User><Name>" + Escape(user) + "</Name><Permissions>rw</Permissions></User></Users></Security>"
                : "<Security><Inherited>true</Inherited></Security>";
            return Xml(id.EndsWith("/") ? "<ResourceFolderHeader>" + security + "</ResourceFolderHeader>"
                : "<ResourceDocumentHeader><General><IconName></IconName></General>" + security + "</ResourceDocumentHeader>");
        }

        /// <summary>The stored header's root element, without its XML declaration, for embedding in a listing.</summary>
        static string Body(byte[] header)
        {
            XmlDocument document = new XmlDocument();
            using (MemoryStream stream = new MemoryStream(header))
                document.Load(stream);
            return document.DocumentElement.OuterXml;
        }

        static byte[] Xml(string body)
        {
            return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + body);
        }

        static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text ?? "");
        }

        static string Text(Dictionary<string, object> parms, string name)
        {
            object value;
            if (!parms.TryGetValue(name, out value))
                return null;
            return value as string ?? Encoding.UTF8.GetString((byte[])value);
        }

        static byte[] Bytes(Dictionary<string, object> parms, string name)
        {
            object value;
            if (!parms.TryGetValue(name, out value))
                return null;
            return value as byte[] ?? Encoding.UTF8.GetBytes((string)value);
        }

        /// <summary>The query string's parameters, and those of a multipart/form-data body.</summary>
        static Dictionary<string, object> ReadParameters(HttpListenerRequest request)
        {
            Dictionary<string, object> parms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
                parms[key] = request.QueryString[key];
            string type = request.ContentType ?? "";
            int at = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (request.HttpMethod != "POST" || at < 0)
                return parms;
            byte[] body;
            using (MemoryStream copy = new MemoryStream())
            {
                request.InputStream.CopyTo(copy);
                body = copy.ToArray();
            }
            byte[] boundary = Encoding.ASCII.GetBytes("--" + type.Substring(at + 9).Trim('"'));
            int start = IndexOf(body, boundary, 0);
            while (start >= 0)
            {
                int partStart = start + boundary.Length + 2;
                int next = IndexOf(body, boundary, partStart);
                if (next < 0)
                    break;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), partStart);
                string headers = Encoding.UTF8.GetString(body, partStart, headerEnd - partStart);
                int nameAt = headers.IndexOf("name=\"", StringComparison.Ordinal) + 6;
                string name = headers.Substring(nameAt, headers.IndexOf('"', nameAt) - nameAt);
                int valueStart = headerEnd + 4;
                byte[] value = new byte[Math.Max(0, next - 2 - valueStart)];
                Array.Copy(body, valueStart, value, 0, value.Length);
                parms[name] = headers.Contains("filename=") ? (object)value : Encoding.UTF8.GetString(value);
                start = next;
            }
            return parms;
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }
    }
}
