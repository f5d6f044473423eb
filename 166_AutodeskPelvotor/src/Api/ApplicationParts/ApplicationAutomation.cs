using System;
using System.Drawing;
using System.Drawing.Imaging;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Api.ApplicationParts
{
    ///<summary>Provides access to various Application Automation Utilities</summary>
    public class ApplicationAutomation
    {
        #region Attributes
        #endregion

        #region Constructors
        internal ApplicationAutomation()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Open the Specified File
        /// </summary>
        /// <param name="fileName">Full Path Name of the File to Open.</param>
        /// <param name="moreFiles">More full path file names to open</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void OpenFile(String fileName, params String[] moreFiles)
        {
            // Opening replaces the current model; the extra files are then appended in array
            // order. Passing moreFiles as null throws on the Length check after the first file has
            // already opened.
            Application.MainDocument.OpenFile( fileName );
            // An empty array opens only the first file and skips the append call.
            if (moreFiles.Length > 0)
            {
                Application.MainDocument.AppendFiles( moreFiles );
            }
        }

        /// <summary>
        /// Excute the Specified Add-In Plugin
        /// </summary>
        /// <param name="pluginId">Plugin Id</param>
        /// <param name="parameters">Parameters to pass to the plugin</param>
        /// <returns>error code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public Int32 ExecuteAddInPlugin(String pluginId, params String[] parameters)
        {
            // The plugin's error code is passed through unchanged; zero means success.
            Int32 ret = Application.Plugins.ExecuteAddInPlugin( pluginId, parameters );
            GC.KeepAlive( this );
            return ret;
        }

        /// <summary>
        /// Add a binary that contains more Plugins
        /// </summary>
        /// <param name="fileName">Full Filename of the plugin assembly</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void AddPluginAssembly(string fileName)
        {
            Application.Plugins.AddPluginAssembly( fileName );
        }

        /// <summary>
        /// Save File
        /// </summary>
        /// <param name="fileName">Full Path Name of the File to Save to.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void SaveFile(String fileName)
        {
            Application.MainDocument.SaveFile( fileName );
        }

        /// <summary>
        /// Create a Cache of the Specified file
        /// </summary>
        /// <param name="fileNameToCache">Filename to Cache</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void CreateCache(String fileNameToCache)
        {
            // A false result is turned into an exception, so callers never see a silent failure.
            if (!Application.MainDocument.State.CreateCache( fileNameToCache ))
            {
                throw new InvalidOperationException( "CreateCache failed" );
            }
        }

        /// <summary>
        /// Print to the Specified Printer.
        /// </summary>
        /// <param name="printer">Printer to Print to</param>
        /// <param name="driver">Driver</param>
        /// <param name="port">Port</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void Print(String printer, String driver, String port)
        {
            // Printing needs the user interface; a headless session gets NotSupportedException
            // rather than a null dereference.
            if (ApplicationImpl.Gui == null)
            {
                throw new NotSupportedException( "Must have a Gui" );
            }
            // Null values are passed for any omitted driver or port, as in the overloads below.
            ApplicationImpl.Gui.Print( printer, driver, port );
        }

        /// <summary>
        /// Print to the Specified Printer.
        /// </summary>
        /// <param name="printer">Printer to Print to</param>
        /// <param name="driver">Driver</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void Print(String printer, String driver)
        {
            if (ApplicationImpl.Gui == null)
            {
                throw new NotSupportedException( "Must have a Gui" );
            }
            ApplicationImpl.Gui.Print( printer, driver, null );
        }

        /// <summary>
        /// Print to the Specified Printer.
        /// </summary>
        /// <param name="printer">Printer to Print to</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void Print(String printer)
        {
            if (ApplicationImpl.Gui == null)
            {
                throw new NotSupportedException( "Must have a Gui" );
            }
            ApplicationImpl.Gui.Print( printer, null, null );
        }

        /// <summary>
        /// Print to the Default Printer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void Print()
        {
            if (ApplicationImpl.Gui == null)
            {
                throw new NotSupportedException( "Must have a Gui" );
            }
            // Null printer, driver and port select the default printer.
            ApplicationImpl.Gui.Print( null, null, null );
        }

        /// <summary>
        /// Append File
        /// </summary>
        /// <param name="fileName">Full Path Name of the File to Append.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void AppendFile(String fileName)
        {
            Application.MainDocument.AppendFile( fileName );
        }

        /// <summary>
        /// Enable the display of progress when automated
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void EnableProgress()
        {
            // Progress display is owned by the GUI, so it is unavailable without one.
            if (ApplicationImpl.Gui == null)
            {
                throw new NotSupportedException( "Must have a Gui" );
            }
            ApplicationImpl.Gui.EnableProgressWhenAutomated();
        }

        /// <summary>
        /// Disable the display of progress when automated
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void DisableProgress()
        {
            if (ApplicationImpl.Gui == null)
            {
                throw new NotSupportedException( "Must have a Gui" );
            }
            ApplicationImpl.Gui.DisableProgressWhenAutomated();
        }

        /// <summary>
        /// Generate a Preview Thumbnail and save to the specified filename.
        /// </summary>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="fileName">Filename</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void GenerateThumbnail(int width, int height, String fileName)
        {
            // The scene is rendered at the requested size in pixels, for example 256 by 256, and
            // always written as PNG whatever extension fileName has.
            Image img = Application.MainDocument.GenerateImage( ImageGenerationStyle.Scene, width, height, false );
            img.Save( fileName, ImageFormat.Png );
        }

        /// <summary>
        /// Generate a RayTraced Preview Thumbnail and save to the specified filename.
        /// </summary>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="fileName">Filename</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void GenerateThumbnailByRayTrace(int width, int height, String fileName)
        {
            // Same as GenerateThumbnail, but the ray-traced style is used.
            Image img = Application.MainDocument.GenerateImage( ImageGenerationStyle.SceneUsingRayTrace, width, height, false );
            img.Save( fileName, ImageFormat.Png );
        }

        #endregion
    }
}
