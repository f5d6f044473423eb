/*
 * Opens a browser window at UploadFileToSvr.aspx so a file can be sent to a server-side temporary
 * file named after this instance's Guid. The instance registers itself with Server under that Guid
 * when it is built. When internal code calls Execute with the client and server file names,
 * subscribers get a FileUploaded event. The two Show overloads build the target path from
 * different roots: InstallationInfo.TempDirectory, or Server.RootDirectory() followed by "Temp\\".
 */
using System;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Events;
using System.IO;

namespace Autodesk.Map.IM.Forms.Interaction;

public class FileUpload : GuidBase
{
    private FileUploadEventHandler FileUploadedEvent;

    public event FileUploadEventHandler FileUploaded
    {
        add
        {
            FileUploadEventHandler fileUploadEventHandler = FileUploadedEvent;
            FileUploadEventHandler comparand;
            do
            {
                comparand = fileUploadEventHandler;
                FileUploadEventHandler combined = (FileUploadEventHandler)Delegate.Combine(comparand, value);
                // Lock-free add: the CompareExchange is retried until no other thread changed the
                // handler list between read and write.
                fileUploadEventHandler = global::System.Threading.Interlocked.CompareExchange(ref FileUploadedEvent, combined, comparand);
            }
            while ((object)fileUploadEventHandler != comparand);
        }
        remove
        {
            FileUploadEventHandler fileUploadEventHandler = FileUploadedEvent;
            FileUploadEventHandler comparand;
            do
            {
                comparand = fileUploadEventHandler;
                FileUploadEventHandler remaining = (FileUploadEventHandler)Delegate.Remove(comparand, value);
                fileUploadEventHandler = global::System.Threading.Interlocked.CompareExchange(ref FileUploadedEvent, remaining, comparand);
            }
            while ((object)fileUploadEventHandler != comparand);
        }
    }

    public FileUpload()
    {
        // Registering under Guid, which comes from GuidBase, links this instance to the Guid
        // passed in the page's query string.
        Server.AddEvent(Guid, this);
    }

    public void Show()
    {
        // With Guid G the server file is TempDirectory\tmpG.dat, so each FileUpload instance
        // writes to its own file.
        string serverFilename = Path.Combine(InstallationInfo.TempDirectory, "tmp" + Guid + ".dat");
        serverFilename = Tools.ToJava(serverFilename);
        Application active = Application.Active;
        // With no active Application nothing is opened and FileUploaded is never raised.
        if (active != null)
        {
            // The window is named "w" plus the Guid, so calling Show again on the same instance
            // targets the same browser window instead of opening another.
            string script = "window.open('UploadFileToSvr.aspx?TBSID=" + active.SessionId + "&Guid=" + Guid + "&ServerFileName=" + serverFilename + "','w" + Guid + "','toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=no,resizable=yes,copyhistory=no, Left=10,Top=10,Height=150,Width=550');\r\n";
            active.Web.AddJavaScriptCode(script);
        }
    }

    public void Show(string title)
    {
        string serverFilename = Server.RootDirectory() + "Temp\\tmp" + Guid + ".dat";
        serverFilename = Tools.ToJava(serverFilename);
        Application active = Application.Active;
        if (active != null)
        {
            // A null title becomes "", and Uri.EscapeDataString percent-encodes it so spaces or
            // '&' cannot break the query string; the other query values are inserted as they are.
            active.Web.AddJavaScriptCode("window.open('UploadFileToSvr.aspx?TBSID=" + active.SessionId + "&Guid=" + Guid + "&ServerFileName=" + serverFilename + "&Title=" + Uri.EscapeDataString(title ?? "") + "','w" + Guid + "','toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=no,resizable=yes,copyhistory=no, Left=10,Top=10,Height=150,Width=550');\r\n");
        }
    }

    /// <summary>
    /// Copies both file names into the event arguments and invokes a snapshot of the handler list,
    /// so a handler removed during the call does not change who receives this event.
    /// </summary>
    internal void Execute(string clientFilename, string serverFilename)
    {
        FileUploadEventArgs fileUploadEventArgs = new FileUploadEventArgs();
        fileUploadEventArgs.ClientFilename = clientFilename;
        fileUploadEventArgs.ServerFilename = serverFilename;
        FileUploadEventHandler fileUploadedEvent = FileUploadedEvent;
        fileUploadedEvent?.Invoke(this, fileUploadEventArgs);
    }
}
