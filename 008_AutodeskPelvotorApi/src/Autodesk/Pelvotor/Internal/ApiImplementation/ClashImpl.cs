/*
 * Keeps the clash subsystems alive through a static reference count and binds them to at most one
 * document at a time. InitialiseApi sets up the shared subsystems on the first call and runs
 * per-document setup once a non-null document arrives. TerminateApi reverses this when the count
 * falls back to zero. The count and the bound document are static, so every caller shares them.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.DocumentParts;
using Debug = System.Diagnostics.Debug;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  using Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// Implementation of clash-related calls in *Navisworks.ApiImplementation* assembly.
  /// Must be called from the *NavisworksApplication* assembly.
  /// </summary>
  public class ClashImpl
  {
    /// <summary>
    /// Ref-counted init called from Document class during initialisation.
    /// </summary>
    public static void InitialiseApi(Document document)
    {
      // A second, different document is rejected, while null or the already bound document passes.
      if (null != m_document && document != m_document)
      {
        throw new NotSupportedException("Clash API only available for single document");
      }

      // Only the first call, with the count still at 0, sets up the shared subsystems; later calls
      // just raise the count.
      if (0 == m_api_initialised)
      {
        LcClClashUtils.Initialise();
        LcClClashReport.Initialise();
        ClashCurrentIssue.Initialise();

        LcClTestDefaultsStore.Initialise();
        LcClClashTestRunner.Initialise();

        LcClClashElementHelper.Initialise();
        LcClClashResultHighlighter.Initialise();
        LcClCurrentIssue.Initialise();
      }


      // Per-document setup runs once, so Initialise(null) then Initialise(doc) leaves the count at
      // 2 with doc bound.
      if (null != document && null == m_document)
      {
        InitialiseApi_Doc(document);
      }

      ++m_api_initialised;
    }

    /// <summary>
    /// Ref-counted termination called from Document class during destruction.
    /// </summary>
    public static void TerminateApi(Document document)
    {
      --m_api_initialised;

      if (null != document && document != m_document)
      {
        throw new NotSupportedException("Clash API only available for single document");
      }

      // Teardown waits for the last matching call: after two initialisations, the first terminate
      // goes 2→1 and does nothing, and the second goes 1→0 and tears down.
      if (0 == m_api_initialised)
      {
        ClashCurrentIssue.Terminate();

        if (null != m_document)
        {
          TerminateApi_Doc(m_document);
        }

        LcClClashUtils.Terminate();
        LcClClashReport.Terminate();
        LcClTestDefaultsStore.Terminate();

        LcClClashTestRunner.Terminate();

        LcClClashElementHelper.Terminate();
        LcClClashResultHighlighter.Terminate();

        LcClCurrentIssue.Terminate();

        m_document = null;
      }
    }

    private static void InitialiseApi_Doc(Document document)
    {
      Debug.Assert(document != null);

      // This clash part is registered on the document here and unregistered in TerminateApi_Doc.
      DocumentClash clash = new DocumentClash(document);

      ApplicationImpl.SetClashPart(document, clash);

      // initialize custom(External) tests
      LcClClashUtils.InitializeCustomTests(document.State);

      LcClClashElementHelper.InitialiseForState(document.State);
      LcClCurrentIssue.InitialiseForState(document.State);
      LcClClashTestRunner.InitialiseForState(document.State);
      LcClClashResultHighlighter.InitialiseForState(document.State);

      // The document is bound last, so if an earlier step throws, no document is bound.
      m_document = document;
    }

    private static void TerminateApi_Doc(Document document)
    {
      Debug.Assert(document != null);

      m_document = null;

      LcClClashElementHelper.TerminateForState(document.State);
      LcClCurrentIssue.TerminateForState(document.State);
      LcClClashTestRunner.TerminateForState(document.State);
      LcClClashResultHighlighter.TerminateForState(document.State);

      ApplicationImpl.SetClashPart(document, null);
    }

    /// <summary>
    /// Debug check to ensure that the Clash API is initialised.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private static bool IsApiInitialised()
    {
      // A nonzero count means at least one InitialiseApi call has not yet been matched by
      // TerminateApi.
      return 0 != m_api_initialised;
    }

    private static Document m_document = null;
    private static int m_api_initialised = 0;
  }
}
