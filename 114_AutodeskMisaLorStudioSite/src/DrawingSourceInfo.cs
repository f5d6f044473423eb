using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
using System;
using System.IO;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// Provides management operations against a drawing source resource.
    /// Use SiteConnection.CreateResource to create a drawing source,
    /// or use SiteConnection.GetResource to retrieve a drawing source.
    /// </summary>
    public class DrawingSourceInfo : ResourceInfo
    {
        // constants

        private const string DEFAULTCOORDINATESPACE = "GEOGCS[\"LL84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.25722293287],TOWGS84[0,0,0,0,0,0,0]],PRIMEM[\"Greenwich\",0],UNIT[\"Degrees\",0.01745329252]]";
        private const string CredentialsTag = "MG_USER_CREDENTIALS";

        internal DrawingSourceInfo(SiteConnection connection, string fullName)
            : base(connection, fullName, ResourceType.DrawingSource)
        {
        }

        /// <summary>
        /// Save the drawing source. The dwfId is a MIME content identifier that is
        /// specified as the sheet source in the resource document. The dwfStream
        /// is a stream that contains the actual DWF file.
        /// </summary>
        /// <param name="resourceDocument"></param>
        /// <param name="dwfId"></param>
        /// <param name="dwfStream"></param>
        public void Save(Stream resourceDocument, string dwfId, Stream dwfStream)
        {
            // Any failure is held here and rethrown in finally, so cleanup always runs before the
            // caller sees it.
            Exception savedE = null;
            FileInfo packageFile = null;
            Stream packageStream = null;

            try
            {
                // The package is staged in a temporary file so every request below goes to the
                // server in one ApplyPackage call. The file is deleted on every path.
                packageFile = new FileInfo(Path.GetTempFileName());
                packageStream = packageFile.Create();

                // Set global request manager package writer
                RequestManager.PackageWriter = new Comm.PackageWriter("DrawingSourceInfo.Save()", packageStream);
                RequestManager.PackageWriter.BeginPackage();

                // The resource document is written before the DWF data, so the package creates the
                // resource before data is attached to it.
                this.SaveResourceDocument(resourceDocument);

                if (dwfStream != null)
                {
                    try
                    {
                        // If we do not do this, we end up with DWFs accumulating over time
                        ResourceDataList rdl = RequestManager.EnumerateResourceData(this.resourceId.AgentResourceIdentifier);
                        // Only the first listed data item is deleted, so this relies on a drawing
                        // source holding at most one DWF.
                        if (rdl.ResourceData != null)
                        {
                            RequestManager.DeleteResourceData(this.resourceId.AgentResourceIdentifier, rdl.ResourceData[0].Name);
                        }
                    }
                    catch (Exception) { } // No existing DWFs exist, so ignore

                    // Length requires a seekable stream. The DWF stream is closed here, so the
                    // caller must not reuse it after a save that passes this point.
                    RequestManager.SetResourceData(this.resourceId.AgentResourceIdentifier, dwfId, ResourceDataType.File, dwfStream.Length, dwfStream);
                    dwfStream.Close();
                }

                RequestManager.PackageWriter.EndPackage();

                packageStream = packageFile.OpenRead();
                this.SiteConnection.ApplyPackage(packageStream);
                packageStream.Close();
            }
            catch (Exception e)
            {
                savedE = e;
            }
            finally
            {
                // The package writer is shared by RequestManager, so it is cleared on every path
                // before any failure is rethrown.
                RequestManager.PackageWriter = null;
                if (packageStream != null)
                {
                    packageStream.Close();
                }
                if (packageFile != null)
                {
                    packageFile.Delete();
                }
                if (savedE != null)
                {
                    throw savedE;
                }
            }
        }

        /// <summary>
        /// Get the stream for the DWF identified by dwfId.
        /// </summary>
        /// <param name="dwfId"></param>
        /// <param name="dwfStream"></param>
        public void GetDwf(string dwfId, Stream dwfStream)
        {
            RequestManager.GetResourceData(this.resourceId.AgentResourceIdentifier, dwfId, dwfStream);
        }

        /// <summary>
        /// Gets the DWF to a file
        /// </summary>
        public void GetDwfFile(string dwfId, string filePath)
        {
            Stream dwfStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            this.GetDwf(dwfId, dwfStream);
            dwfStream.Close();
        }

        /// <summary>
        /// Get the DWF section list
        /// </summary>
        /// <returns></returns>
        public DrawingSection[] GetDrawingSections()
        {
            DrawingSectionList sectionList = RequestManager.EnumerateDrawingSections(resourceId.AgentResourceIdentifier);

            DrawingSection[] ds;
            // A null section list yields an empty array, never null.
            if (sectionList.Section != null)
            {
                ds = new DrawingSection[sectionList.Section.Length];
                for (int i = 0; i < ds.Length; i++)
                {
                    ds[i] = new DrawingSection(sectionList.Section[i]);
                }
            }
            else
            {
                ds = new DrawingSection[0];
            }
            return ds;
        }

        /// <summary>
        /// Get the layer list for a particular section
        /// </summary>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        public string[] GetDrawingLayers(string sectionName)
        {
            string[] layerNames = RequestManager.EnummerateDrawingLayers(resourceId.AgentResourceIdentifier, sectionName);
            // A null result becomes an empty array, so callers can iterate without a null check.
            if (layerNames == null)
            {
                layerNames = new string[0];
            }

            return layerNames;
        }
    }
}
