/*
 * Resolves a name argument to either an Inventor document or a component occurrence under a root
 * document, and exposes the resulting document, occurrence, parent document and mass properties.
 * The constructor decides the kind from the argument's shape: a collection, or a string that is
 * not an Inventor filename, is treated as an occurrence path, while an empty value or an Inventor
 * filename is looked up as a document. When an occurrence is found, its document is fetched only
 * on the first read of Document. DocumentNotFoundMessage reads Document and then picks a localized
 * error text that says why no document could be reached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Inventor;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.Core.Resources;

namespace iLogic
{
  public class CadCompoOrDoc
  {
    private readonly Inventor.Document m_rootDoc;
    private readonly Inventor.Document m_parentDoc;     // optional

    private readonly Inventor.ComponentOccurrence m_compo;

    // needFactory set to true will open the iPart or iAssembly factory if not present otherwise, we load the member document
    private readonly bool m_needFactory;

    /// <summary>
    /// Set directly by the document branch of the constructor, or filled later by the Document
    /// getter from m_compo; stays null until one of those succeeds.
    /// </summary>
    private Inventor.Document m_doc = null;


    public CadCompoOrDoc(Inventor.Document rootDoc, object oName, bool needFactory = false)
    {
      m_needFactory = needFactory;
      m_rootDoc = rootDoc;

      // Null when oName is not a string, so an argument that is neither a string nor a collection
      // falls into the second branch below and resolves to the root document.
      string componentOrDocName = oName as string;

      // Collections are checked before strings; only the occurrence branches assign m_parentDoc,
      // so it stays null for documents found by name.
      if (oName is ArrayList || oName is ICollection<string> || oName is ICollection<object>)
      {
        // - parent               ArrayList["Child:111", "Mid-Child:1"]
        // - top Level            ArrayList["Child:111"]
        m_compo = CadAssemblyUtil.FindComponentOccurrence(m_rootDoc, oName, false, true, out m_parentDoc, needFactory);
      }
      else if (string.IsNullOrEmpty(componentOrDocName) || FileUtil.IsInventorFilename(componentOrDocName, iLogicCentral.Instance.InventorServerObject))
      {
        // - rootDoc              blank
        // - doc                  "DocName.ipt"
        m_doc = CadDocUtil.FindDocByNameOrBlank(m_rootDoc, componentOrDocName);
      }
      else
      {
        // - parent               "Child:111"
        // - parent               "Child:111/Mid-Child:1"
        // - top level            "Child:111"
        m_compo = CadAssemblyUtil.FindComponentOccurrence(m_rootDoc, oName, false, true, out m_parentDoc, needFactory);
      }
    }

    public Inventor.ComponentOccurrence Component
    {
      get { return m_compo; }
    }

    public Inventor.Document Document
    {
      get 
      {
        // The result is cached only when it is non-null, so a failed lookup is repeated on every
        // read.
        if (m_doc == null)
        {
          m_doc = CadAssemblyUtil.DocFromComponentOccurrence(m_compo, m_needFactory);
        }

        return m_doc; 
      }
    }

    public Inventor.Document ParentDoc
    {
      get { return m_parentDoc; }
    }

    public Inventor.MassProperties MassProps
    {
      get 
      {
        // Reads m_doc rather than Document, so for an occurrence the mass comes from the
        // occurrence itself and its document is not loaded here.
        if (m_compo != null)
        {
          if (m_compo.Suppressed)
          {
            // Will throw an exception if suppressed
            return null;
          }
          return m_compo.MassProperties;
        }
        else if (m_doc != null)
        {
          return CadDocUtil.DocGetMassProps(m_doc);
        }

        return null;
      }
    }

    /// <summary>
    /// For error messages: an Inventor filename is shown unchanged, and any other string or
    /// collection is formatted with the "MakePath" option.
    /// </summary>
    public static string DisplayName(object oName)
    {
      if (IsDocumentName(oName))
      {
        return (string)oName;
      }
      else
      {
        return StringArrayUtil.ArrayListEtc_ToString(oName, "MakePath");
      }
    }

    public static bool IsDocumentName(object oName)
    {
      string name = oName as string;
      return name != null && FileUtil.IsInventorFilename(name, iLogicCentral.Instance.InventorServerObject);
    }

    public string DocumentNotFoundMessage(string callerName, object name)
    {
      // Reading Document here triggers the load from the occurrence, so the suppressed and
      // not-loaded messages reflect the current state.
      Inventor.Document doc = Document;

      if (Component != null && doc == null)
      {
        if (Component.Suppressed)
        {
          return string.Format
            (CultureInfo.CurrentCulture
            , ExceptionMsgs.ComponentIsSuppressed
            , callerName, DisplayName(name));
        }
        else
        {
          return string.Format
            (CultureInfo.CurrentCulture
            , ExceptionMsgs.ComponentDocumentIsNotLoaded
            , callerName, DisplayName(name));
        }
      }
      else if (doc == null)
      {
        // Display document name
        string nm = DisplayName(name);
        if (IsDocumentName(name))
        {
          return string.Format(CultureInfo.CurrentCulture
                              , ExceptionMsgs.DocumentNotFound, callerName, nm);
        }
        else
        {
          return string.Format(CultureInfo.CurrentCulture
                              , ExceptionMsgs.ComponentNotFound, callerName, nm);
        }
      }

      // An empty string means a document was reached and there is nothing to report.
      return string.Empty;
    }

  }
}
