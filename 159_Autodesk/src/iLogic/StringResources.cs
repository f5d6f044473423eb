using System;
using System.IO;
using System.Reflection;

namespace iLogic
{
  /// <summary>
  /// Methods for reading from our string resources.
  /// </summary>
  public static class StringResources
  {
    //---------------------------------------------------------
    // Read the string resource with the given manifest name
    // from this assembly.
    //
    // name - the full manifest name of the resource to be loaded.
    //
    // returns: the loaded resource.
    //
    public static string GetStringResource(string name)
    {
        // Throws if no resource has that name, since the stream is then null.
        using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
        {
            byte[] bytes = new byte[Convert.ToInt32(stream.Length)];
            stream.Read(bytes, 0, Convert.ToInt32(stream.Length));
            // Decodes as ASCII, so any byte above 127 becomes a replacement character; use
            // GetStringResourceDirect for UTF-8 text.
            return System.Text.Encoding.ASCII.GetString(bytes);
        }
    }


    public static string GetStringResourceDirect(string resourceName)
    {
        var assembly = Assembly.GetExecutingAssembly();
        return GetStringResourceDirect(assembly, resourceName);
    }

    public static string GetStringResourceDirect(Assembly assembly, string resourceName)
    {
        // StreamReader detects a byte-order mark and otherwise reads UTF-8.
        using (var stream = assembly.GetManifestResourceStream(resourceName))
        using (var reader = new StreamReader(stream))
        {
            return reader.ReadToEnd();
        }
    }
  }
}
