/*
 * Contract a web host uses to drive a client session: login and logout, setters for page form,
 * query-string, session and raw-URL values, execution, and getters for the text or byte response
 * and its content type. It also handles messages, shared values, timeout shutdown, uploads and
 * ApplicationLogic instances kept by id. IMap only links an object to its Application.
 */
using System.Security.Principal;
using Autodesk.Map.IM.Forms.Logic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.WebClient;

public interface IClient
{
    string WebClientInfo();
    string WebGetClientName();

    void WebSetMessage(string sender, string message);
    string WebGetMessageBody();
    string WebGetMessageTarget();

    /// <summary>
    /// Login takes the whole request context in one call: the session id, connection, credentials,
    /// client address, principal, browser type, map name, application key and two flags. It returns
    /// a string.
    /// </summary>
    string WebLogin(string sessionId, ConnectionIdentifier connectionIdentifier, string username, string password, string Info, string IpAddress, IPrincipal loginPrincipal, string browserType,string mapName, string applicationKey, bool showSource, bool externalLogin);

    void WebExecute();
    
    void WebLogOut();

    void WebFileUploaded();

    void WebMap();

    void WebTimeOutShutDown();    

    int WebPageSessionCount();
    string WebGetSessionId();

    /// <summary>
    /// Returns one session key and value for an index through ref parameters rather than a return
    /// value.
    /// </summary>
    void WebGetPageSession(int index, ref string key, ref string value);

    void WebSetPageSession(string key, string value);

    void WebSetPageForm(string key, string value);
    void WebSetPageQueryString(string key, string value);

    string WebGetPageResponse();
    byte[] WebGetPageBinaryResponse();
    string WebGetPageResponseContentType();
    void WebClearPageData();
    void WebSetPageRawUrl(string value);
   
    object WebCreateInstance(string assembyName, string typeName);
    void WebExternalWriteCode();

    string WebGetSharedValue(string key);
    void WebSetSharedValue(string key, string value);

    void WebReturnToInteraction(string value);

    /// <summary>
    /// Logic instances are addressed by id, so a WebUnloadLogic call with the same id matches a
    /// WebGetLogic call.
    /// </summary>
    ApplicationLogic WebGetLogic(string assemblyName, string typeName, string id);
    void WebUnloadLogic(string id);

    void WebSetLoginInfo(LoginInfo loginInfo);
}

public interface IMap
{
    Application Application { get; set; }
}
