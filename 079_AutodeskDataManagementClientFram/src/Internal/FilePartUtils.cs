using System;
using System.ComponentModel;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
  /// <summary>
  /// A utility class for file part uploading/downloading
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  public class FilePartUtils
  {
    /// <summary>
    /// Rebuilds a file from pieced parts in a temp dir
    /// </summary>
    /// <param name="numParts">The number of parts</param>
    /// <param name="fileReadBufferSizeInBytes">The number of bytes to be read at a time</param>
    /// <param name="downloadToFullPathWithFilename">The path to dump the downloaded file</param>
    /// <param name="tempDirPath">The path where all the downloaded file parts are located</param>
    /// <returns>File path of downloaded file</returns>
    public static FilePathAbsolute RebuildFileFromParts(int numParts,
                                                        long fileReadBufferSizeInBytes, 
                                                        FilePathAbsolute downloadToFullPathWithFilename, 
                                                        FolderPathAbsolute tempDirPath)
    {
      //the file download read buffer size needs to be an int since FileStream.Write requires an int.
      int fileReadBufferSize = (int) fileReadBufferSizeInBytes;
      // The long buffer size is cast to int; values above int.MaxValue overflow and end up
      // negative or truncated.
      int read = 0;
      FileSystemUtils.EnsureDirectoryExists(downloadToFullPathWithFilename);
        
      // Any existing file at the target is deleted before writing so no old bytes remain after a
      // shorter rebuild.
      if (File.Exists(downloadToFullPathWithFilename.FullPath))
      {
        File.Delete(downloadToFullPathWithFilename.FullPath);
      }

      using (var fs = new FileStream(downloadToFullPathWithFilename.FullPath, FileMode.Create))
      {
        byte[] buffer = new byte[fileReadBufferSize];

        // Parts are numbered from 1 to numParts and appended in that order; a missing part file
        // throws and leaves a partial output file.
        for (int i = 1; i <= numParts; i++)
        {
          using (var fs2 = File.OpenRead(BuildChunkFilePath(tempDirPath, i)))
          {
            while ((read = fs2.Read(buffer, 0, fileReadBufferSize)) > 0)
            {
              fs.Write(buffer, 0, read);
            }
          }
        }
      }

      return downloadToFullPathWithFilename;
    }

    /// <summary>
    /// Utility method to build the full path to a file chunk given the File chunk dir name and the chunk num
    /// </summary>
    /// <param name="dirName">The directory holding the chunk files</param>
    /// <param name="chunkNumber">The chunk number</param>
    /// <returns>The path and name of the chunk file</returns>
    public static string BuildChunkFilePath(FolderPathAbsolute dirName, int chunkNumber)
    {
      // No separator is added, so dirName must already end with a path separator, as
      // GetChunkingTempDir's trailing backslash provides.
      return dirName.FullPath + "Chunk_" + chunkNumber;
    }

    /// <summary>
    /// Centralized method to build the name of a file chunk given the File chunk dir name and the chunk num
    /// </summary>
    /// <param name="chunkNumber">The chunk number</param>
    /// <returns>The path and name of the file chunk file</returns>
    public static string BuildChunkFileName(int chunkNumber)
    {
      return "Chunk_" + chunkNumber;
    }
    
    /// <summary>
    /// Returns a new, uniquely named temp dir path used to create chunks for upload/download
    /// </summary>    
    /// <returns>The temp dir</returns>
    public static FolderPathAbsolute GetChunkingTempDir()
    {
      // A new GUID folder name keeps concurrent transfers from sharing chunk files; the folder
      // itself is not created here.
      return new FolderPathAbsolute(Path.GetTempPath() + Guid.NewGuid() + @"\");
    }

    /// <summary>
    /// Cleanup the tempDir after use
    /// </summary>
    /// <param name="tempDirName">The temp dir to be cleaned up</param>
    public static void CleanupTempDir(FolderPathAbsolute tempDirName)
    {
      try
      {
        // Deletes recursively; any failure, including a folder that does not exist, is swallowed.
        Directory.Delete(tempDirName.FullPath, true);
      }
      catch (Exception)
      {
        //Ignore
      }
    }
  }
}
