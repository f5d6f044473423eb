/*
 * Static helpers over Inventor documents: type tests, parameter and mass lookups, finding open or
 * named documents, feature lookups by name, and updating documents with optional error checking.
 * Name arguments that may denote either a document or an occurrence path are resolved through
 * CadCompoOrDoc, and its Document is then searched. The feature lookups share a quiet flag that
 * turns not-found cases into a null result instead of an ArgumentException carrying a localized
 * message. The static constructor reads an environment variable once, and that setting decides for
 * the rest of the process whether UpdateDoc uses plain Update or the checked Update2 path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Inventor;

using Autodesk.iLogic.Core;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Common.InventorUtils;

namespace iLogic
{
  public static class CadDocUtil
  {
    /// <summary>
    /// Runs before any member is used, so the environment variable must be set before the process
    /// first touches this class; later changes to it are not seen.
    /// </summary>
    static CadDocUtil()
    {
      InitializeUpdateErrorCheckingEnabled();
    }

    #region Document and Component tests

    public static string DisplayNameExt(Inventor.Document doc)
    {
      return DocumentUtils.DisplayNameExt(doc);
    }

    /// <summary>
    /// Prefers the file-name part of the full document name, so a full name ending in \Bracket.ipt
    /// gives Bracket.ipt; falls back to the descriptor's display name when there is no full name.
    /// </summary>
    public static string DisplayNameDescExt(Inventor.DocumentDescriptor desc)
    {
        string fileName = desc.FullDocumentName;
        if (string.IsNullOrEmpty(fileName))
        {
            return desc.DisplayName;
        }
        else
        {
            return System.IO.Path.GetFileName(fileName);
        }
        
    }
    
    /// <summary>
    /// True for both an iPart factory and its members; IsiPartMember below excludes the factory.
    /// </summary>
    public static bool IsiPart(Inventor.Document doc)
    {
      if (doc.DocumentType != Inventor.DocumentTypeEnum.kPartDocumentObject) return false;

      Inventor.PartComponentDefinition ptCompDef = ((Inventor.PartDocument)doc).ComponentDefinition;
      return (ptCompDef.IsiPartFactory || ptCompDef.IsiPartMember);
    }

    public static bool IsiPartMember(Inventor.Document doc)
    {
      if (doc.DocumentType != Inventor.DocumentTypeEnum.kPartDocumentObject) return false;

      Inventor.PartComponentDefinition ptCompDef = ((Inventor.PartDocument)doc).ComponentDefinition;
      return ptCompDef.IsiPartMember;
    }

    public static bool IsiAssembly(Inventor.Document doc)
    {
      if (doc.DocumentType != Inventor.DocumentTypeEnum.kAssemblyDocumentObject) return false;

      Inventor.AssemblyComponentDefinition asCompDef = ((Inventor.AssemblyDocument)doc).ComponentDefinition;
      return (asCompDef.IsiAssemblyFactory || asCompDef.IsiAssemblyMember);
    }

    public static bool IsStandardContentCenterMember(Inventor.Document doc)
    {
      if (doc.DocumentType != Inventor.DocumentTypeEnum.kPartDocumentObject) return false;

      Inventor.PartComponentDefinition ptCompDef = ((Inventor.PartDocument)doc).ComponentDefinition;
      return ptCompDef.IsContentMember;
    }

    /// <summary>
    /// Returns null for any document that is neither a part nor an assembly, including drawings.
    /// </summary>
    public static Inventor.ComponentDefinition DocGetComponentDefinition(Document doc)
    {
      if (doc.DocumentType == Inventor.DocumentTypeEnum.kPartDocumentObject)
      {
        return (Inventor.ComponentDefinition)((Inventor.PartDocument)doc).ComponentDefinition;
      }
      else if (doc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
      {
        return (Inventor.ComponentDefinition)((Inventor.AssemblyDocument)doc).ComponentDefinition;
      }

      return null;
    }

    #endregion

    #region Parameters
    // doc - PartDocument, AssemblyDocument, DrawingDocument
    public static Inventor.Parameters DocGetParams(Inventor.Document doc)
    {
      // Parts and assemblies keep their parameters on the component definition, while drawings
      // keep them on the document itself; any other document type yields null.
      Inventor.Parameters Params = null;

      var docTyp = doc.DocumentType;
      if (docTyp == Inventor.DocumentTypeEnum.kPartDocumentObject)
      {
        Params = (Inventor.Parameters)((Inventor.PartDocument)doc).ComponentDefinition.Parameters;
      }
      else if (docTyp == Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
      {
        Params = (Inventor.Parameters)((Inventor.AssemblyDocument)doc).ComponentDefinition.Parameters;
      }
      else if (docTyp == Inventor.DocumentTypeEnum.kDrawingDocumentObject)
      {
        return ((Inventor.DrawingDocument)doc).Parameters;
      }

      return Params;
    }

    /// <summary>
    /// An iterator, so nothing is read until the caller enumerates it. With KeyParametersOnly only
    /// parameters marked IsKey are yielded, and any other option yields all of them; a document
    /// without parameters yields an empty sequence.
    /// </summary>
    internal static IEnumerable<Parameter> DocGetParams(Inventor.Document doc, XmlSaveOption saveOption)
    {
      var ms = DocGetParams(doc);
      if (ms != null)
      {
        foreach (Parameter param in ms) 
        {
          if (saveOption == XmlSaveOption.KeyParametersOnly)
          {
              if (param.IsKey)
              {
                  yield return param;
              }
          }
          else
          {
              yield return param;
          }
        }
      }
    }

    public static Inventor.Parameter DocGetParam(Inventor.Document doc, string paramName)
    {
      Inventor.Parameters ms = DocGetParams(doc);
      if (ms == null)
      {
        return null;
      }

      // A linear scan with an exact, case-sensitive match; the first parameter with that name
      // wins, and null means none was found.
      foreach (Inventor.Parameter param in ms)
      {
        if (param.Name == paramName)
        {
          return param;
        }
      }

      return null;
    }

    public static Inventor.Document ParamGetDoc(Inventor.Parameter param)
    {
      // A parameter's Parent is either the document itself or an intermediate object whose own
      // Parent is a component definition; the second case is walked by reflection.
      object parentDoc = param.Parent;

      Inventor.Document docAsDoc = parentDoc as Inventor.Document;
      if (docAsDoc != null)
      {
        return docAsDoc;
      }

      // GetPropertyValue throws ArgumentNullException when the parent is null and returns null on
      // any failed read; GetObjectType maps that null to its default, so the switch falls through
      // to the final null.
      var parentDocInternal = CadObjectUtil.GetPropertyValue(parentDoc, "Parent");

      switch (CadObjectUtil.GetObjectType(parentDocInternal))
      {
        // Only these four definition kinds lead to a document, which is read through their
        // Document property by reflection.
        case ObjectTypeEnum.kPartComponentDefinitionObject:
        case ObjectTypeEnum.kAssemblyComponentDefinitionObject:
        case ObjectTypeEnum.kSheetMetalComponentDefinitionObject:
        case ObjectTypeEnum.kWeldmentComponentDefinitionObject:
          var retDoc = CadObjectUtil.GetPropertyValue(parentDocInternal, "Document");
          return (Inventor.Document)retDoc;

        default:
          break;
      }
     
      return null;
    }

    #endregion

    /// <summary>
    /// Null for documents other than parts and assemblies.
    /// </summary>
    public static Inventor.MassProperties DocGetMassProps(Inventor.Document doc)
    {
      Inventor.MassProperties massProps = null;

      if (doc.DocumentType == Inventor.DocumentTypeEnum.kPartDocumentObject)
      {
        massProps = ((Inventor.PartDocument)doc).ComponentDefinition.MassProperties;
      }
      else if (doc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
      {
        massProps = ((Inventor.AssemblyDocument)doc).ComponentDefinition.MassProperties;
      }

      return massProps;
    }

    /// <summary>
    /// A null or empty name means the root document itself; any other name is looked up by display
    /// name under the root.
    /// </summary>
    public static Inventor.Document FindDocByNameOrBlank(Inventor.Document rootDoc, string fileName)
    {
      Document doc = null;
      if (String.IsNullOrEmpty(fileName))
      {
        // Its root doc
        doc = rootDoc;
      }
      else
      {
        doc = CadAssemblyUtil.DocFindDisplayName(rootDoc, fileName, true);
      }

      return doc;
    }

    public static Inventor.Document FindOpenDocFile(Application app, string fileName)
    {
        // Converts the application with as and forwards to the InventorServerObject overload.
        return FindOpenDocFile(app as InventorServerObject, fileName);
    }

    public static Inventor.Document FindOpenDocFile(InventorServerObject app, string fileName)
    {
      // Matches FullFileName ignoring case, so two paths that differ only in letter case find the
      // same document; FindOpenDoc below matches FullDocumentName instead.
      foreach (Document doc in app.Documents)
      {
        // Ignore case for now. Best ideal would be to normalise path and this would be consistent.
        if (string.Equals(doc.FullFileName, fileName, StringComparison.OrdinalIgnoreCase))
        {
          return doc;
        }
      }

      return null;
    }

    public static Inventor.Document FindOpenDoc(Application app, string docName)
    {
      foreach (Document doc in app.Documents)
      {
        // Ignore case for now. Best ideal would be to normalise path and this would be consistent.
        if (string.Equals(doc.FullDocumentName, docName, StringComparison.OrdinalIgnoreCase)) 
        {
          return doc;
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the document and a flag. The flag is false when an already open document is reused,
    /// and true whenever the file was not already open, including when opening failed and the
    /// document is null.
    /// </summary>
    public static System.Tuple<Inventor.Document, bool> FindOpenDocFileOrOpenInvisible(InventorServerObject app, string fileName)
    {
      bool isTemporaryLaunchedExternalDoc = false;

      Document doc = FindOpenDocFile(app, fileName);
      
      // if not found, attempt to open it invisibly 
      if (doc == null)
      {
        try
        {
          // The false argument opens the document without showing it; only ArgumentException is
          // treated as not found, and other exceptions propagate.
          doc = app.Documents.Open(fileName, false);

        }
        catch (ArgumentException)
        {
          // cannot open the document because it does not exist
          doc = null;    // return not found
        }

        isTemporaryLaunchedExternalDoc = true;
      }

      return Tuple.Create(doc, isTemporaryLaunchedExternalDoc);
    }


    #region Features
    // The compoOrDocName can be String, ArrayList, IList<string> or IList<object>
    // deprecated overload with default parameter values
    // Still needed for target framework 4 because this overload is used with named parameters.
    public static PartFeature GetFeature(Document rootDoc, object compoOrDocName, string featureName, bool quiet, string callerName)
    {
      // The occurrence or document resolved by the full overload is discarded here.
      CadCompoOrDoc compoOrDoc = null;
      return GetFeature(rootDoc, compoOrDocName, featureName, quiet, callerName, ref compoOrDoc, false);
    }

    public static PartFeature GetFeature(Document rootDoc, object compoOrDocName, string featureName, bool quiet, string callerName, ref CadCompoOrDoc compoOrDoc, bool needFactory = false)
    {
      // Handed back through ref so the caller can inspect the resolved occurrence or parent
      // document even when the lookup fails.
      compoOrDoc = new CadCompoOrDoc(rootDoc, compoOrDocName, needFactory);

      Document doc = compoOrDoc.Document;
      if (doc == null)
      {
        if (quiet)
        {
          return null;
        }
        throw new ArgumentException(compoOrDoc.DocumentNotFoundMessage(callerName, compoOrDocName));
      }

      // Any document that is not an assembly is treated as a part from here on.
      if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
      {
        return AssemGetPartFeature(doc, featureName, quiet, callerName);
      }

      // Part
      Inventor.PartFeatures features = ((PartDocument)doc).ComponentDefinition.Features;
      // The indexer reports a missing name with either a COMException or an ArgumentException;
      // both map to the same localized message, and only the ArgumentException path keeps the
      // inner exception.
      try
      {
        // if not found throws ArgumentException
        Inventor.PartFeature feat = features[featureName];
        return feat;
      }
      catch (COMException)  // API.. some internal Inventor messaging
      {
        if (!quiet)
        {
          throw new ArgumentException(string.Format(CultureInfo.CurrentCulture
                                      , ExceptionMsgs.NoFeatureFoundWithTheName
                                      , callerName, featureName));
        }
        return null;
      }
      catch (ArgumentException exAv)
      {
        if (!quiet)
        {
          throw new ArgumentException(string.Format(CultureInfo.CurrentCulture
                                      , ExceptionMsgs.NoFeatureFoundWithTheName
                                      , callerName, featureName), exAv);
        }
        return null;
      }
    }

    public static PartFeature AssemGetPartFeature(Document doc, string featureName, bool quiet, string callerName)
    {
      Inventor.Features features = ((AssemblyDocument)doc).ComponentDefinition.Features;
      if (features == null)
      {
        return null;
      }

      // Every exception is caught here, not just the not-found case, whereas a null Features
      // collection returns null even when quiet is false.
      try
      {
        Inventor.PartFeature feat = features[featureName];
        return feat;
      }
      catch (Exception exIgnored)
      {
        if (!quiet)
        {
          throw new ArgumentException(string.Format(CultureInfo.CurrentCulture
                                      , ExceptionMsgs.NoFeatureFoundWithTheName
                                      , callerName, featureName), exIgnored);
        }

        return null;
      }
    }

    // Hole and thread features are not Parameters objects in Inventor. Add them
    // where we look for other Features, in this method just for that purpose.
    // A separate method allows us to first search for the HoleThread object name
    // the 2016 way and then try Features.
    public static PartFeature GetHoleOrThreadFeature(Document rootDoc, object compoOrDocName, string featureName, bool quiet, string callerName)
    {
      // Uses the default needFactory of false.
      var compoOrDoc = new CadCompoOrDoc(rootDoc, compoOrDocName);
      Document doc = compoOrDoc.Document;
      if (doc == null)
      {
        if (!quiet)
        {
          throw new ArgumentException(compoOrDoc.DocumentNotFoundMessage(callerName, compoOrDocName));
        }
        return null;
      }

      if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject )
      {
        var ptDoc = (PartDocument)doc;
        // Names are compared ignoring case, unlike the Features indexer used by GetFeature; holes
        // are searched before threads, so a hole wins when both share a name.
        foreach (HoleFeature feat in ptDoc.ComponentDefinition.Features.HoleFeatures)
        {
          if (string.Equals(feat.Name, featureName, StringComparison.OrdinalIgnoreCase))
          {
            return (PartFeature)feat;
          }
        }

        foreach (ThreadFeature feat in ptDoc.ComponentDefinition.Features.ThreadFeatures)
        {
          if (string.Equals(feat.Name, featureName, StringComparison.OrdinalIgnoreCase))
          {
            return (PartFeature)feat;
          }
        }
      }
      else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject )
      {
        // Assemblies are searched for hole features only, and other document types go straight to
        // the not-found handling.
        var asmDoc = (AssemblyDocument)doc;
        foreach (HoleFeature feat in asmDoc.ComponentDefinition.Features.HoleFeatures)
        {
          if (string.Equals(feat.Name, featureName, StringComparison.OrdinalIgnoreCase))
          {
            return (PartFeature)feat;
          }
        }
      }

      if (!quiet)
      {
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture
                                    , ExceptionMsgs.NoHoleOrThreadFeatureFoundWithTheName
                                    , callerName, featureName));
      }

      return null;
    }



    #endregion


    public static Inventor.Parameter GetDocAndParameter(Inventor.Document rootDoc, string docName, string name, ref Document doc)
    {
      // doc is assigned before the null check, so the caller sees null when the document is not
      // found, and a non-null doc with a null result when only the parameter is missing.
      doc = FindDocByNameOrBlank(rootDoc, docName);
      if (doc == null)
      {
        return null;
      }

      return DocGetParam(doc, name);
    }

    public static bool ParamIsInFeature(Inventor.Parameter param, Inventor.PartFeature feat)
    {
      // Compares with ==, which on these interface types is a reference comparison rather than a
      // match by name or value.
      foreach (Inventor.Parameter paramFeat in feat.Parameters)
      {
        if (paramFeat == param)
        {
          return true;
        }
      }
      return false;
    }

    public static Inventor.Document GetActiveEditDoc(Inventor.Application app)
    {
      return app.ActiveEditDocument;
    }

    // Returns True if there were update errors.
    // Note: - the popup error dialog expects a *decision* when you accept the error, save it AND close, or discard, or continue editing.
    private static bool UpdateDocAndCheckErrors(Inventor.Document doc, Inventor.Application app)
    {
      // Update2(false) reports failure by returning false. The dialog is shown only when an
      // application is given, iLogic is not in silent mode and this document's dialog has not been
      // turned off.
      bool updateErrors = false;
      if (!doc.Update2(false))
      {
        updateErrors = true;
        if (app != null)
        {
          // Show a message to user only if errors and doc not already displayed a message.
          // Note: SilentOperation prevents the Error Message Dialog from being displayed to the user.
          if (!iLogicCentral.Instance.iLogicSilentOperation && !iLogicCentral.Instance.UpdateErrorMessageDisabler.IsDisabled(doc))
          {
            // Silent operation is switched off only while the dialog is open, so that it can
            // appear. Continue reruns Update2(true) and clears the error flag; any other choice
            // turns off the dialog for this document on later updates, and the flag stays true.
            using (new SetSilentOperation(app, false))
            {
              // Stop code execution until user decides what to do.
              if (app.ErrorManager.Show(Titles.Update, true, false) == ButtonTypeEnum.kContinueButton)
              {
                doc.Update2(true);
                updateErrors = false;
              }
              else
              {
                // No need to display the error dialog for this document when continuing.
                iLogicCentral.Instance.UpdateErrorMessageDisabler.Disable(doc);
              }
            }
          }
        }
      }

      return updateErrors;
    }

    private static void InitializeUpdateErrorCheckingEnabled()
    {
        // Any non-blank value enables checking, including values such as "0" or "false".
        _updateErrorCheckingEnabled = !string.IsNullOrWhiteSpace(System.Environment.GetEnvironmentVariable("iLogicUpdateErrorChecking"));
    }

    private static bool _updateErrorCheckingEnabled;

    public static void UpdateDoc(Inventor.Document doc, Inventor.Application app, bool updateView)
    {
      if (doc != null)
      {
        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
        {
          PartDocument ptDoc = doc as PartDocument;
          // A part being edited in an active sketch while rolled back is left untouched, and this
          // early return also skips the view refresh below.
          if (ptDoc.SketchActive && ptDoc.ComponentDefinition.RolledBackForEdit)
          {
            LoggerFactory.Logger.Log(NLog.LogLevel.Trace, LoggerMessages.UpdateNotDone, DisplayNameExt(doc));
            return;
          }
        }

        if (_updateErrorCheckingEnabled)
        {
            UpdateDocAndCheckErrors(doc, app);
        }
        else
        {
            doc.Update();
        }
      }

      // The view refresh runs even when doc is null, but only for a visible application that has
      // an active view.
      if (updateView == true && app != null && app.Visible == true)
      {
        if (app.ActiveView != null)
        {
          app.ActiveView.Update();
        }
      }
    }

    public static void UpdateDoc(Inventor.Document doc, Inventor.Application app)
    {
      UpdateDoc(doc, app, true);
    }

    /// <summary>
    /// Drawings are split into plain and DWG-based kinds by IsInventorDWG; every type other than
    /// assembly, part or drawing maps to Unknown.
    /// </summary>
    internal /*nonpublic*/ static InventorDocType GetInventorDocType(Document doc)
    {
      switch(doc.DocumentType)
      {
        default: break;
        case DocumentTypeEnum.kAssemblyDocumentObject:
          return InventorDocType.Assembly;
        case DocumentTypeEnum.kPartDocumentObject:
          return InventorDocType.Part;
        case DocumentTypeEnum.kDrawingDocumentObject:
          if (!((DrawingDocument)doc).IsInventorDWG)
          {
            return InventorDocType.Drawing;        
          }
          else
          {
            return InventorDocType.DrawingDWG;
          }
      }

      return InventorDocType.Unknown;
    }

    internal /*nonpublic*/ static string GetUniqueTemporaryItemName()
    {
      // A new GUID in its default 36-character hyphenated text form, so each call yields a fresh
      // name.
      return Guid.NewGuid().ToString();
    }
  }
}
