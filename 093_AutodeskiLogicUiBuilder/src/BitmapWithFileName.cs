using System;
using System.Drawing;
using System.IO;
using Autodesk.iLogic.UiBuilderCore.Data;

#pragma warning disable IDE0130

namespace Autodesk.iLogic.UiBuilder;

/// <summary>
/// Bitmap with its file name.
/// Used to display the file name in the property grid.
/// See:
///   BitmapPropertySelector
///   BitmapSerializableUtilities
/// </summary>
internal class BitmapWithFileName
{
    internal Bitmap Bitmap { get; }
    internal string FileName { get; }

    /// <summary>
    /// Leaves both Bitmap and FileName null.
    /// </summary>
    internal BitmapWithFileName()
    {
    }

    internal BitmapWithFileName(Bitmap bitmap, string fileName) : this()
    {
        Bitmap = bitmap;
        FileName = fileName;
    }

    /// <summary>
    /// Makes a copy of the image as it may be needed after its file has been closed
    /// and is no longer available - for example, after the user edits the user rule,
    /// that file has to be closed and we no longer need this instance to be tied to
    /// the file it was originally loaded from. Instead we save the directory name
    /// so if the user wants to edit the image they can find it, even if iLogic rule's
    /// recently loaded image files list pointed somewhere else.
    /// </summary>
    internal BitmapWithFileName(string fileName)
    {
      // Set before loading so a failed load still records which file was picked, except when the
      // file is not an image.
      FileName = fileName;

      if (string.IsNullOrEmpty(fileName))
        return;

      Image image;

      try
      {
        image = Image.FromFile(fileName);

        if (image is null)
          return;
      }
      catch (OutOfMemoryException)
      {
        // Image.FromFile gives this error e.g. if the file is not an image.
        // We could display an error message, but that just gets annoying
        // for end users if they're using an icon picker to add lots of icons.
        FileName = string.Empty;
        return;
      }
      // Copying into a new Bitmap lets the source image be disposed, which releases the lock on
      // the file.
      Bitmap = new Bitmap(image);
      image.Dispose();
    }

    /// <summary>
    /// Empty when there is no file name or its folder no longer exists, so callers can fall back to
    /// another folder.
    /// </summary>
    internal string DirectoryName
    {
      get
      {
        if (string.IsNullOrEmpty(FileName))
          return string.Empty;

        string directory = Path.GetDirectoryName(FileName);

        if (Directory.Exists(directory))
          return directory;
        else
          return string.Empty;
      }
    }

    public override string ToString()
    {
      // We could return Path.GetFileName(FileName) but as we can e.g. image
      // with no extension we just want to show "test" and not "test." which
      // has caused problems in testing.
      if (string.IsNullOrEmpty(FileName))
        return string.Empty;

      return Path.GetFileNameWithoutExtension(FileName);
    }

    #region Equality

    public override bool Equals(object obj)
    {
      return Equals(obj as BitmapWithFileName);
    }

    public bool Equals(BitmapWithFileName other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      if (GetType() != other.GetType())
        return false;

      // Bitmap is compared by object.Equals, so two loads of the same file give separate bitmaps
      // and are not equal.
      return string.Equals(FileName, other.FileName)
             && (object.Equals(Bitmap, other.Bitmap));
    }

    /// <summary>
    /// Hashes only the bitmap; objects equal under Equals share the same bitmap, so their hashes
    /// match.
    /// </summary>
    public override int GetHashCode()
    {
      return Bitmap?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Handles null on either side without calling Equals on a null reference.
    /// </summary>
    public static bool operator ==(BitmapWithFileName lhs, BitmapWithFileName rhs)
    {
      if (lhs is null)
      {
        if (rhs is null)
        {
          return true;
        }

        return false;
      }

      return lhs.Equals(rhs);
    }

    public static bool operator !=(BitmapWithFileName lhs, BitmapWithFileName rhs)
    {
      return !(lhs == rhs);
    }

    #endregion Equality
}
