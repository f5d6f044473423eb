using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Defines file importing status result.
    /// </summary>
    public enum FileImportResult
    {
        #region Success from mit
        // 0 : Reserved for other file type.
        eDWFPackage = 1,  		// 1 : DWF.exe or EXE_DWFx marker.
        /// <summary>
        /// Success values are positive, except eRasterFile, which is 0.
        /// </summary>
        eDWFPackageEncrypted = 2,   // 2 : encrypted DWF.exe or EXE_DWFx marker.
        eW2DStream = 3,		// 3 : Sybase w2d markup sections.
        eDWFStream = 4,		// 4 : DWF stream.
        eZIPFile = 5,		// 5 : ZIP File (DWFx).
        eUnknown = 6,		// 6 : Unknow.

        eATOFile = 100,		// 100 : ATO(Autodesk Takeoff Object).
        eNotSupportedFile = 101,    // 101 : Not Supported File.
        eTemplateFileInvalid = 102, // 102 : Template Load Error.
        eImporterFile = 103,	// 103 : Importer File Type could not read.
        eOldVersion = 104,	// 104 : File Type is the Old Version(less than 4.1).
        eGreaterVersion = 105,	// 105 : File Type is the Greater Version Than Current.
        /// <summary>
        /// eRasterFile takes the value 0 that is otherwise reserved above.
        /// </summary>
        eRasterFile = 0,		// AEC/REVIT do it here due to silent.
        #endregion

        #region Failure from raster le

        /// <summary>
        /// Raster failures are negative; the gaps at -3 to -6 come from the skipped codes.
        /// </summary>
        kTempFileErr = -1,		// file open error.
        kStrConvErr = -2,		// error during font/string conversion.
        //skip 2: RSTR_POPUP/RSTR_ASSERT
        //skip 3: RSTR_RESET
        //skip 48: RSTR_OUTOFMEMORY
        kUnknownFormat = -7,	// unknown image format
        kUnSupportedFormat = -8,	// unsupported format
        kUnSpecified = -9,	// Unspecified error
        kInvalidFileDescriptor = -10,  // invalid filedescriptor
        kInvalidFileSpecifier = -11, // invalid filepath
        kNonReadable = -12,	// image source become non-readable during data fetch
        kCorrupted = -13,	// corrupted image data
        kMemAllocErr = -14,	// memory allocation error
        kTiffRawReadWriteErr = -15,    // read write error in RawTiff functions.


        /// <summary>
        /// Gaps are left between the failure groups: -40s for files, -50 for AOA/AEC, -100 for an
        /// unknown reason.
        /// </summary>
        FileNotExist = -40,		//  -40 :File not exist
        FileLoadFail = -41,		//  -41 : File load fail.
        #endregion

        #region Failure from AOA/AEC

        CorruptDWFFile = -50,
        #endregion

        #region Unknown reason
        UnknownReason = -100
        #endregion
    };
}
