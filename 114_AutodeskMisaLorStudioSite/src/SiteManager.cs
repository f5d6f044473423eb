using System;
using System.IO;
using System.Net;

using Autodesk.MisaLor.Studio.Site.Comm;


namespace Autodesk.MisaLor.Studio.Site
{

    /// <summary>
    /// The manager to the sites.
    /// </summary>
    public class SiteManager
    {
        /// <summary>
        /// Fixed client version string; nothing in this class reads it.
        /// </summary>
        const string DEBUG_CLIENT_VERSION = "2.0.0.0";
        /// <summary>
        /// Lazily created singleton with no locking; two threads calling GetInstance at once can
        /// each build their own manager.
        /// </summary>
        private static SiteManager theSiteManager;
        private int defaultHttpTimeout;
        private bool allowWriteStreamBuffering;
        private string cachedSiteVersion;

        /// <summary>
        /// Constructs an instance of <see cref="SiteManager"/>.
        /// </summary>
        private SiteManager()
        {
            // Milliseconds: 300000 ms is 5 minutes. Copied into each RequestManager at connection
            // time, so changing it later does not affect existing connections.
            defaultHttpTimeout = 300000;    // 5 minutes
            allowWriteStreamBuffering = false;
        }

        /// <summary>
        /// Gets and sets the setting in the request to the limit it takes to wait for a response.
        /// </summary>
        public int DefaultHttpTimeout
        {
            get
            {
                return this.defaultHttpTimeout;
            }
            set
            {
                this.defaultHttpTimeout = value;
            }
        }

        /// <summary>
        /// Gets and sets the setting in the request which indicates whether the data stream buffering is allowed.
        /// </summary>
        public bool HttpAllowWriteStreamBuffering
        {
            get
            {
                return this.allowWriteStreamBuffering;
            }
            set
            {
                this.allowWriteStreamBuffering = value;
            }
        }


        /// <summary>
        /// Gets the instance of <see cref="SiteManager"/>.
        /// </summary>
        /// <returns>The instance of the manager.</returns>
        public static SiteManager GetInstance()
        {
            // Check-then-create is not atomic; callers on several threads can race here.
            if (theSiteManager == null)
            {
                theSiteManager = new SiteManager();
            }
            return theSiteManager;
        }


        /// <summary>
        /// Creats a connection to MisaLor studio server.
        /// </summary>
        /// <param name="siteUrl">The url to the studio server.</param>
        /// <param name="userName">The user name used to log onto the studio server.</param>
        /// <param name="password">The password used to log onto the studio server.</param>
        /// <param name="status">used to output the current status of the connection attempt.</param>
        /// <returns>If fails, the connection returned is null.</returns>
        public SiteConnection CreateConnection(string siteUrl, string userName, string password,
            out ConnectionStatus status)
        {
            // The detailed overload's extra outputs are discarded; callers only get the status.
            string dump; // ignore
            Exception unknown; // ignore
            return this.CreateConnection(siteUrl, userName, password, out status, out dump, out unknown);
        }

        /// <summary>
        /// Overloaded method for <see cref="CreateConnection(string, string, string, out ConnectionStatus)" />.
        /// </summary>
        /// <param name="siteUrl">The url to the studio server.</param>
        /// <param name="userName">The user name used to log onto the studio server.</param>
        /// <param name="password">The password used to log onto the studio server.</param>
        /// <param name="status">used to output the current status of the connection attempt.</param>
        /// <param name="siteVersion">Fills in the information about site version.</param>
        /// <returns>If fails, the connection returned is null.</returns>
        public SiteConnection CreateConnection(string siteUrl, string userName, string password,
            out ConnectionStatus status, out string siteVersion)
        {
            Exception e;
            return this.CreateConnection(siteUrl, userName, password, out status, out siteVersion, out e);
        }

        /// <summary>
        /// Creates a connection to MisaLor studio server.
        /// </summary>
        /// <param name="siteUrl">The url to the studio server.</param>
        /// <param name="userName">The user name used to log onto the studio server.</param>
        /// <param name="password">The password used to log onto the studio server.</param>
        /// <param name="status">used to output the current status of the connection attempt.</param>
        /// <param name="siteVersion">Fills in the information about site version.</param>
        /// <param name="unKnownError">Fills in the information about the unknown error if encountered.</param>
        /// <returns>If fails, the connection returned is null.</returns>
        public SiteConnection CreateConnection(string siteUrl, string userName, string password, 
            out ConnectionStatus status, out string siteVersion, out Exception unKnownError)
        {
            RequestManager requestManager = new RequestManager();
            // Settings are snapshotted per connection; the RequestManager keeps these values even
            // if the manager's properties change afterwards.
            requestManager.HttpRequestTimeout = this.defaultHttpTimeout;
            requestManager.AllowWriteStreamBuffering = this.HttpAllowWriteStreamBuffering;
            status = InitializeRequestManager(siteUrl, userName, password, requestManager,
                out siteVersion, out unKnownError);

            SiteConnection conn = null;
            if (status == ConnectionStatus.Success)
            {
                // Uses the field set during initialization rather than the siteVersion out value;
                // both hold the same string on success.
                conn = new SiteConnection(requestManager, this.cachedSiteVersion);
            }

            return conn;
        }

        /// <summary>
        /// A null password fails before any network call, so no request is sent without a
        /// credential. A null user name with a non-null password still proceeds.
        /// </summary>
        private ConnectionStatus InitializeRequestManager(string siteUrl, string userName, string password, RequestManager requestManager, out string siteVersion, out Exception unKnownError)
        {
            siteVersion = string.Empty;
            unKnownError = null;

            // Initial the web request container.
            NetworkCredential credential = null;
            if (password != null)
            {
                credential = new NetworkCredential(userName, password);
            }
            else
            {
                return ConnectionStatus.UnknownUserNameOrPassword;
            }
            return InitializeRequestManager(siteUrl, credential, requestManager, out siteVersion, out unKnownError);
        }
        
        /// <summary>
        /// Runs three checks in order: reach and log in, author rights, version compatibility. The
        /// first failure decides the status; later checks never run after an earlier one fails.
        /// </summary>
        private ConnectionStatus InitializeRequestManager(string siteString, NetworkCredential credential, RequestManager requestManager, out string siteVersion, out Exception unKnownError)
        {
            siteVersion = string.Empty;
            unKnownError = null;

            // Cleared first so a failed attempt never leaves the previous site's version behind
            // for a later SiteConnection.
            this.cachedSiteVersion = null;

            // Validate the string syntax of the URL
            try
            {
                // Only checks that the string parses as an absolute URI. A relative or empty
                // string throws and is reported as bad syntax.
                new Uri(siteString);
            }
            catch (Exception)
            {
                return ConnectionStatus.InvalidSiteUrlSyntax;
            }

            // When we use the SiteVersion request instead of the login request to detect version
            // we need to append the URL with /mapagent/mapagent.fcgi
            // WE explicitly need the Mapagent keyword for the GetSiteVersion and InitializeSession
            // to work properly because the XML serializer needs this keyword for deserialization
            if (siteString.ToLowerInvariant().Contains("mapagent"))
            {
                return ConnectionStatus.InvalidSiteUrlSyntax;
            }


            // Step 1: Talk to server to make sure it is really the site
            // Connect to the site using the given credential to see
            // if the site validates
            try
            {
                requestManager.Credential = credential;
                requestManager.SiteUrl = siteString;
                // The version is read before the session starts, so siteVersion is filled even
                // when InitializeSession then fails.
                cachedSiteVersion = requestManager.GetSiteVersion().Version;
                siteVersion = cachedSiteVersion;
                requestManager.InitializeSession();
            }
            catch (Exception e)
            {
                // We got an exception trying to send a request and receive a response
                // so we try to analyze the situation

                // Web exception means that bad Url is an http related exception
                if (e is WebException)
                {
                    WebException we = e as WebException;

                    // Check the status for NameResolutionFailure error.
                    if ((we.Status == WebExceptionStatus.NameResolutionFailure) ||
                        // Check the status for ConnectFailure error
                        (we.Status == WebExceptionStatus.ConnectFailure))
                    {
                        return ConnectionStatus.UnreachableUrl;
                    }
                    else if (we.Status == WebExceptionStatus.ProtocolError)
                    {
                        // Check the status for 404 "not found" error
                        if (we.Message.Contains("(404)"))
                        {
                            return ConnectionStatus.UnreachableUrl;
                        }
                        else if (we.Message.Contains("(401)"))
                        {
                            // Check the status for 401 "access denied" error
                            // Wrong userName or password will cause access denied problem.
                            return ConnectionStatus.UnknownUserNameOrPassword;
                        }
                        else if (we.Message.Contains("(500)"))
                        {
                            // Check the status for 500 "incorrect fastcgi client"
                            // This is returned by mapagent.cgi when the URL is correct (right URL domain)
                            // but the cgi is not proper (e.g. 'localhost/misalor/mapagent/copy-mapagent.cgi')
                            return ConnectionStatus.FCGIFailed;
                        }
                        else if (we.Message.Contains("(503)"))
                        {
                            // Check the status for 503 "server too busy".
                            return ConnectionStatus.ServerUnavailable;
                        }
                        else if (we.Message.Contains("(559)"))
                        {
                            // A 559 reply whose message names neither exception falls through to
                            // UnknownError below.
                            if (we.Message.Contains("MgConnectionFailedException"))
                            {
                                return ConnectionStatus.UnreachableServer;
                            }
                            else if (we.Message.Contains("MgResourcesLoadFailedException"))
                            {
                                return ConnectionStatus.ResourcesFilesMissing;
                            }
                        }
                    }
                }
                else if (e is NotSupportedException)
                {
                    // Raised for URI schemes the web request layer cannot handle, such as a
                    // non-http prefix.
                    if ((e as NotSupportedException).Message.ToLower().Contains("uri prefix"))
                    {
                        return ConnectionStatus.InvalidSiteUrlSyntax;
                    }
                }

                // Unhandled exception
                unKnownError = e;
                return ConnectionStatus.UnknownError;
            }



            // Step 2: Check authorization level
            // We use EnumerateUsers() to check if this user has the author role.
            try
            {
                // Succeeds only for users allowed to list users; a 401 here means the login is
                // valid but lacks the author role, since Step 1 already accepted the credential.
                requestManager.EnumerateUsers(null);
            }
            catch (Exception exception)
            {
                if (exception is WebException)
                {
                    WebException we2 = exception as WebException;
                    if ((we2.Status == WebExceptionStatus.ProtocolError) && (we2.Message.Contains("(401)")))
                    {
                        return ConnectionStatus.NotAuthor;
                    }
                }
                unKnownError = exception;
                return ConnectionStatus.UnknownError;
            }



            // Step 3: Check for compatibility
            if (!IsCompatible(cachedSiteVersion))
            {
                return ConnectionStatus.IncompatibleVersion;
            }

            return ConnectionStatus.Success;
        }


        /// <summary>
        /// Expects exactly four numeric dot-separated parts; "3.2.0.43758" gives 3 + 2 * 0.1 = 3.2.
        /// int.Parse throws FormatException on non-numeric parts, and a minor version of 10 or more
        /// runs into the next major (e.g. 3.10 gives 4.0).
        /// </summary>
        private double GetScalarMajorMinorVersion(string versionString)
        {
            // examples: 3.2.0.43758
            // output: 3.2

            string[] tokens = versionString.Split('.');
            if (tokens.Length != 4)
            {
                throw new InvalidDataException();
            }

            int[] numericTokens = new int[tokens.Length];
            for (int i=0; i < numericTokens.Length; i++)
            {
                numericTokens[i] = int.Parse(tokens[i]);
            }

            return (numericTokens[0] * 1.0) + (numericTokens[1] * 0.1);
        }

        
        /// <summary>
        /// Accepts every version, so Step 3 never fails as written.
        /// </summary>
        private bool IsCompatible(string siteVersion)
        {
            return true;
        }


    }
}
