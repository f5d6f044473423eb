/*
 * Imports layout values from .resx files into the dialog and control tables of the connected
 * database. Run scans the input directory and matches each file to a TB_GN_DIALOG row by the part
 * of the file name before the first dot. It then walks the file's data elements: a $this.Text
 * value becomes the dialog caption at once. Caption, Location and Size entries of other objects
 * are gathered per object and written to the matching TB_GN_CONTROL rows afterwards. GetValue
 * pulls the text out of one data element, and InputDirectory has to be set before Run is called.
 */
using System;
using System.Collections;
using System.Xml;

using Autodesk.Map.IM;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Batch;
using System.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Manager
{
  public class DialogResXImport : Autodesk.Map.IM.Batch.Client
  {
    /// <summary>
    /// Built from the same connection as the base client; Run uses it for single-value id lookups.
    /// </summary>
    private ConnectionTools mConnectionTools;
    /// <summary>
    /// Directory scanned for *.resx files; it starts empty, so a real path must be assigned through
    /// InputDirectory before Run.
    /// </summary>
    private string mInputDirectory;

    public string InputDirectory
    {
      get { return mInputDirectory; }
      set {mInputDirectory = value; }
    }

    public DialogResXImport(TBConnection tbConnection)
      : base(tbConnection)
    {
      mInputDirectory = "";
      mConnectionTools = new ConnectionTools(tbConnection);
    }

    public ConnectionTools ConnectionTools
    {
      get { return mConnectionTools; }
    }

    public override void Run()
    {
      string vFilePath;
      XmlNode vRootNode, vNode;
      XmlAttribute vNameAttribute;
      string value, vObjectName, vPropertyName;
      long id;
      // Both writers are reused for every record, and each use begins with Clear so values from
      // the previous record are not written again.
      RecordWriter vControlWriter = new RecordWriter(Connection, "TB_GN_CONTROL");
      RecordWriter vDialogWriter = new RecordWriter(Connection, "TB_GN_DIALOG");

      string[] vFilePathes = System.IO.Directory.GetFiles(
        InputDirectory, "*.resx");
      foreach (string vnavigateLoopVariable in vFilePathes)
      {
        vFilePath = vnavigateLoopVariable;

        System.IO.FileInfo vFileInfo = new System.IO.FileInfo(vFilePath);

        // Dialog name is the text before the first dot of the file name, so Pipe.de.resx and
        // Pipe.resx both map to dialog Pipe; names matched by *.resx contain a dot, so the length
        // passed to Left is not negative.
        vPropertyName = Strings.Left(vFileInfo.Name, Strings.InStr(vFileInfo.Name, ".", CompareMethod.Binary) - 1);
        Console.WriteLine("Import Dialog " + vPropertyName);

        // Case-insensitive lookup; single quotes are doubled so a name containing one stays inside
        // the SQL literal.
        id = ConnectionTools.LngValue("select id from tb_gn_dialog where upper(dialogname)='" + vPropertyName.ToUpper().Replace("'", "''") +
          "'");
        // A file whose lookup gives no positive id is skipped after its console line.
        if (id > 0)
        {
          XmlDocument vDoc = new XmlDocument();
          vDoc.Load(vFilePath);

          // The first root element; its data children carry the name/value pairs.
          vRootNode = vDoc.SelectNodes("/root").Item(0);

          //read record structure
          Hashtable vObjectProperties = new Hashtable();  //Hashtable ( objectname, Hashtable ( propertyname, value))
          Hashtable vPropertyTable;
          foreach (XmlNode vNavigateLoopVariable in vRootNode.ChildNodes)
          {
            vNode = vNavigateLoopVariable;

            if (Operators.CompareString(vNode.Name, "data", false) == 0)
            {
              vNameAttribute = (XmlAttribute)vNode.Attributes.GetNamedItem("name");
              // Entries with no dot in their name have no object part and are ignored.
              if (Strings.InStr(vNameAttribute.Value, ".", CompareMethod.Binary) == 0)
              {
                continue;
              }
              // Object name is the text before the first dot with every '>' removed and a leading
              // underscore turned into '$', so >>button1.Name gives button1 and _this.Text gives
              // $this.
              vObjectName = Strings.Left(vNameAttribute.Value, Strings.InStr(vNameAttribute.Value, ".", CompareMethod.Binary) - 1);
              vObjectName = vObjectName.Replace(">", "");
              if (Strings.Left(vObjectName, 1) == "_")
              {
                vObjectName = "$" + vObjectName.Substring(1);
              }
              // Property name is everything after the first dot.
              vPropertyName = Strings.Mid(vNameAttribute.Value, Strings.InStr(vNameAttribute.Value, ".", CompareMethod.Binary) + 1);

              // Only $this.Text reaches the dialog table, written at once; other $this properties
              // are dropped.
              if (Operators.CompareString(vObjectName, "$this", false) == 0)
              {
                if (Operators.CompareString(vPropertyName, "Text", false) == 0)
                {
                  value = GetValue(vNode);

                  vDialogWriter.Clear();
                  vDialogWriter.WriteKey("ID", id);
                  vDialogWriter.Write("Caption", value);
                  vDialogWriter.Update();
                }
              }
              else
              {
                if (!vObjectProperties.ContainsKey(vObjectName))
                {
                  vPropertyTable = new Hashtable();
                  vObjectProperties.Add(vObjectName, vPropertyTable);
                }
                else
                {
                  vPropertyTable = (Hashtable)vObjectProperties[vObjectName];
                }

                value = GetValue(vNode);
                // Only property names Caption, Location and Size are kept; Hashtable.Add throws if
                // one object lists the same property twice.
                switch (vPropertyName)
                {
                  case "Caption":
                    vPropertyTable.Add("Caption", value);
                    break;
                  case "Location":
                    string[] t = Strings.Split(value, ",", -1, CompareMethod.Binary);
                    long x = Conversions.ToLong(t[0]);
                    long y = Conversions.ToLong(t[1]);
                    // Top snaps to a 28-unit grid offset by 5: y=40 gives 35/28=1.25, rounded to
                    // 1, so 33; Math.Round rounds halves to even.
                    y = (long)System.Math.Round((y - 5) / 28d) * 28 + 5;
                    // Left snaps to a multiple of 10: 47 becomes 50, while 45 becomes 40 because
                    // 4.5 rounds to even.
                    x = (long)(System.Math.Round(x / 10d) * 10);
                    vPropertyTable.Add("Left", x);
                    vPropertyTable.Add("Top", y);
                    break;
                  case "Size":
                    t = Strings.Split(value, ",", -1, CompareMethod.Binary);
                    long w = Conversions.ToLong(t[0]);
                    long h = Conversions.ToLong(t[1]);
                    // Width below 10 is raised to 10 before rounding, so it never ends up 0; 123
                    // becomes 120. Height is stored as given.
                    if (w < 10)
                    {
                      w = 10;
                    }
                    w = (long)(System.Math.Round(w / 10d) * 10);
                    vPropertyTable.Add("Width", w);
                    vPropertyTable.Add("Height", h);
                    break;
                }
              }
            }
          }

          //write dialog control records
          IDictionaryEnumerator hashEnum = vObjectProperties.GetEnumerator();
          DictionaryEntry objectEntry;
          long controleId;
          while (hashEnum.MoveNext())
          {
            objectEntry = (DictionaryEntry)hashEnum.Current;
            vPropertyTable = (Hashtable)objectEntry.Value;

            // The control is matched inside this dialog by case-insensitive name; objects with no
            // positive id are not written.
            controleId = ConnectionTools.LngValue(Conversions.ToString(
              "select id from tb_gn_control where dialog_id=" + Conversions.ToString(id) +
              " and upper(name)='" + objectEntry.Key.ToString().ToUpper().Replace("'", "''") + "'"));

            if (controleId > 0)
            {
              Console.WriteLine(" - " + objectEntry.Key);
              
              vControlWriter.Clear();
              vControlWriter.WriteKey("ID", controleId);
              // Each collected property becomes a column of the same name; Hashtable order is
              // unspecified, so the column order varies.
              foreach (DictionaryEntry vPropertyEntry in vPropertyTable)
              {
                // The dynamic cast lets the Write overload be chosen at run time from the boxed
                // type: string for Caption, long for the numbers.
                vControlWriter.Write((string)vPropertyEntry.Key, (dynamic)vPropertyEntry.Value);
              }
              vControlWriter.Update();
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the node value of the first child of the data element's first child, which in a
    /// usual resx entry is the text inside &lt;value&gt;; gives an empty string when either child
    /// is missing or has no value.
    /// </summary>
    private string GetValue(XmlNode node)
    {
      string value = "";

      XmlNode vChild = node.FirstChild;
      if (vChild != null)
      {
        vChild = vChild.FirstChild;
        if (vChild != null)
        {
          value = vChild.Value ?? "";
        }
      }

      return value;
    }
  }
}
