/*
 * Saves a symbol library by writing its resource document and DWF data into a package in a
 * temporary file, then applying that file through the site connection; GetDwf reads the DWF data
 * back. Save attaches a package writer to the RequestManager, and the calls between BeginPackage
 * and EndPackage are made while it is attached.
 */
using System;
using System.IO;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// The class which represents the information in a Symbol Library resource.
    /// </summary>
    public class SymbolLibraryInfo : ResourceInfo
    {
        /// <summary>
        /// Data name for the DWF; Save writes under it and GetDwf reads it, so both must use the
        /// same value.
        /// </summary>
        internal const string DwfDataId="symbols.dwf";

        internal SymbolLibraryInfo(SiteConnection connection, String fullName)
            : base(connection, fullName, ResourceType.SymbolLibrary)
        {
        }

        /// <summary>
        /// Saves the DWF and XML of the library.
        /// </summary>
        public void Save(Stream resourceDocument,Stream dwfStream)
        {
            Exception exception=null;
            FileInfo fi=null;
            Stream sourceStream=null;
            try
            {
                fi=new FileInfo(Path.GetTempFileName());
                sourceStream=fi.Create();
                RequestManager.PackageWriter=new Comm.PackageWriter("SymbolLibraryInfo.Save()",sourceStream);
                RequestManager.PackageWriter.BeginPackage();
                SaveResourceDocument(resourceDocument);
                RequestManager.SetResourceData(resourceId.AgentResourceIdentifier,DwfDataId,ResourceDataType.File,dwfStream.Length,dwfStream);
                dwfStream.Close();
                RequestManager.PackageWriter.EndPackage();
                // The finished package file is reopened for reading and applied as one unit.
                sourceStream=fi.OpenRead();
                this.SiteConnection.ApplyPackage(sourceStream);
                sourceStream.Close();
            }
            catch(Exception ex)
            {
                // Held so the cleanup in finally runs before the exception is thrown again.
                exception = ex;
            }
            finally
            {
                // Detached on every path, so the writer does not stay on the RequestManager after
                // Save ends.
                RequestManager.PackageWriter=null;
                if (sourceStream!=null)
                {
                    sourceStream.Close();
                }
                if (fi!=null)
                {
                    // The temporary package file is deleted whether or not saving succeeded.
                    fi.Delete();
                }
                if (exception!=null)
                {
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Gets the DWF file.
        /// </summary>
        public void GetDwf(Stream dwfStream)
        {
            // Copies the data stored under DwfDataId into the caller's stream.
            RequestManager.GetResourceData(resourceId.AgentResourceIdentifier,DwfDataId,dwfStream);
        }
    }
}
