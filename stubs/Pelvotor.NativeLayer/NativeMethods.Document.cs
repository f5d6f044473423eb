// Stands in for the host's document file functions behind Document.OpenFile, AppendFile, SaveFile
// and GenerateImage, and the state's cache writer. The host's file readers, its model formats and its
// renderer cannot be had. A file opens when it exists, and the document keeps the list of files it
// was opened and appended from, for real. Saving writes the first of them, as loaded, to the new
// path (a document with no file cannot be saved). A rendered image is the empty view: every pixel
// the background colour, white. No cache can be written.
using System;
using System.Collections.Generic;
using System.IO;

public static unsafe partial class NativeMethods
{
    private static readonly List<string> s_documentFiles = new List<string>();

    public static bool DocumentLoadFile(char* path, bool append)
    {
        string file = new string(path);
        if (!File.Exists(file)) return false;
        lock (s_documentFiles)
        {
            if (!append) s_documentFiles.Clear();
            s_documentFiles.Add(Path.GetFullPath(file));
        }
        return true;
    }

    public static bool DocumentSaveFile(char* path)
    {
        string target = new string(path);
        string source;
        lock (s_documentFiles)
        {
            if (0 == s_documentFiles.Count) return false;
            source = s_documentFiles[0];
        }
        try
        {
            if (!string.Equals(Path.GetFullPath(target), source, StringComparison.OrdinalIgnoreCase)) File.Copy(source, target, true);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
    }

    public static void DocumentRenderImage(int style, int width, int height, bool showProgress, int* pixels)
    {
        for (int i = 0; i < width * height; i++) pixels[i] = unchecked((int)0xFFFFFFFF);
    }

    public static bool StateCreateCache(LcOpState* state, char* path) { return false; }
}

/// <summary>
/// A document state's transactions (Document.BeginTransaction): each state keeps the names of those
/// still open, innermost last. The host's undo stack cannot be had, so ending one, committed or
/// not, only closes it.
/// </summary>
public static unsafe partial class NativeMethods
{
    private static readonly Dictionary<IntPtr, List<string>> s_openTransactions = new Dictionary<IntPtr, List<string>>();

    public static void StateBeginTransaction(LcOpState* state, char* name)
    {
        lock (s_openTransactions)
        {
            List<string> open;
            if (!s_openTransactions.TryGetValue((IntPtr)state, out open)) s_openTransactions[(IntPtr)state] = open = new List<string>();
            open.Add(new string(name));
        }
    }

    public static void StateEndTransaction(LcOpState* state, bool commit)
    {
        lock (s_openTransactions)
        {
            List<string> open;
            if (s_openTransactions.TryGetValue((IntPtr)state, out open) && open.Count > 0) open.RemoveAt(open.Count - 1);
        }
    }
}
