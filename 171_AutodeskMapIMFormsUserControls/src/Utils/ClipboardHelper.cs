/*
 * Puts objects on the Windows clipboard twice, as a typed entry keyed by T and as XML text, and
 * reads them back by preferring the typed entry and falling back to deserializing the text. Every
 * entry point requires T to carry SerializableAttribute and throws InvalidOperationException
 * otherwise. When the clipboard is held by another process (ExternalException), the failure is
 * logged and the method returns false or null, or for a copy does nothing. Both directions create
 * XmlSerializer with an empty default namespace, so text written by AddToClipboard can be read
 * back by GetData.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Streams;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
  using Exception = System.Exception;
  /// <summary>
  /// Class for managing the application clipboard
  /// </summary>
  public class ClipboardHelper
  {
    private static readonly ILog logger =
      LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Checks whether the clipboard contains data of the given type
    /// </summary>
    public static bool ClipboardContainsData<T>() where T : class
    {
      // The result is discarded. The call is made for its exception when T is not marked
      // serializable.
      IsSerializable<T>(true);

      IDataObject dataObject;
      try
      {
        dataObject = Clipboard.GetDataObject();
      }
      catch(ExternalException e)
      {
        logger.Warn("Clipboard is used by another process. Cannot access it.", e);
        return false;
      }

      if (dataObject == null)
      {
        return false;
      }

      // A typed entry for T counts as present without being inspected.
      if (dataObject.GetDataPresent(typeof(T)))
      {
        return true;
      }
      try
      {
        var serializedObject = dataObject.GetData(DataFormats.StringFormat) as string;

        if (string.IsNullOrEmpty(serializedObject))
        {
          return false;
        }
        using (var strReader = new StringReader(serializedObject))
        using (var reader = XmlReader.Create(strReader))
        {
          // CanDeserialize only checks whether the reader is on an element this serializer can
          // read. It does not parse the whole text, so GetData can still fail on the same text and
          // return null.
          var serializer = new XmlSerializer(typeof(T), string.Empty);
          return serializer.CanDeserialize(reader);
        }
      }
      catch (Exception e)
      {
        logger.Info("Unable to deserialize data from the clipboard", e);
        return false;
      }
    }

    [CanBeNull]
    public static T GetData<T>() where T : class
    {
      IsSerializable<T>(true);

      IDataObject dataObject;
      try
      {
        dataObject = Clipboard.GetDataObject();
      }
      catch (ExternalException e)
      {
        logger.Warn("Clipboard is used by another process. Cannot access it.", e);
        return default(T);
      }

      if (dataObject == null)
      {
        return default(T);
      }

      // The "as" cast yields null when the entry is absent or of another type, which leads to the
      // XML fallback.
      var typedObject = dataObject.GetData(typeof(T)) as T;
      if (typedObject != null)
      {
        return typedObject;
      }

      try
      {
        var serializedObject = dataObject.GetData(DataFormats.StringFormat) as string;

        if (string.IsNullOrEmpty(serializedObject))
        {
          return default(T);
        }

        using (var strReader = new StringReader(serializedObject))
        {
          var serializer = new XmlSerializer(typeof(T), string.Empty);
          // Parse errors are caught below and logged, so malformed text yields null rather than an
          // exception.
          return serializer.Deserialize(strReader) as T;
        }
      }
      catch (Exception e)
      {
        logger.Info("Unable to deserialize data from the clipboard", e);
        return default(T);
      }
    }

    private static bool IsSerializable<T>(bool throwException) where T : class
    {
      // SerializableAttribute is looked up on T itself, not on the runtime type of a stored item.
      var isSerializable = typeof(T).IsDefined(typeof(SerializableAttribute), true);
      if (!isSerializable & throwException)
      {
        throw new InvalidOperationException(string.Format("{0} is not serializable", typeof(T).FullName));
      }

      return isSerializable;
    }

    /// <summary>
    /// Copies object to the clipboard
    /// </summary>
    public static void AddToClipboard<T>([CanBeNull] object item) where T : class
    {
      if (item == null)
      {
        return;
      }

      IsSerializable<T>(true);

      // A cloneable item is copied first, so the data placed on the clipboard is the clone.
      if (item is ICloneable)
      {
        item = ((ICloneable)item).Clone();
      }

      var data = new DataObject();

      if (!(item is string)) // If the string was directly set to the clipboard it would be pasted as raw string
      {
        data.SetData(typeof(T), item);
      }

      using (StringWriterWithEncoding txtWriter = new StringWriterWithEncoding(Encoding.UTF8))
      {
        try
        {
          XmlWriterSettings settings = new XmlWriterSettings
            {
              NewLineChars = Environment.NewLine,
              NewLineHandling = NewLineHandling.Replace,
              Indent = true,
              IndentChars = "\t"
            };

          using (var xmlWriter = XmlWriter.Create(txtWriter, settings))
          {
            var serializer = new XmlSerializer(typeof(T), string.Empty);
            serializer.Serialize(xmlWriter, item);
          }

          // The XML is stored only if serialization succeeds. On failure only the typed entry
          // remains, and for a string item the data object stays empty.
          data.SetData(DataFormats.StringFormat, txtWriter.ToString());
        }
        catch (Exception e)
        {
          logger.Debug("Unable to serialize data as XML to the clipboard", e);
        }
      }

      try
      {
        // Only ExternalException is caught here. Any other exception from SetDataObject reaches
        // the caller.
        Clipboard.SetDataObject(data, true); // COPY the data into the windows clipboard
      }
      catch (ExternalException e)
      {
        logger.Warn("Clipboard is used by another process. Cannot access it.", e);
      }
    }
  }
}
