/*
 * Exposes iLogic security settings over COM. The mode and whether policy controls it come from
 * SecurityModeSite, and the trusted folders and publishers come from TrustedAssemblyPolicyApi each
 * time a property is read. ClassifyAddReference works only in high security mode: it resolves an
 * AddReference string against a document to a path, asks the policy how far that path is trusted,
 * and returns both in a DllReferenceClassificationResult.
 */
namespace Autodesk.iLogic.Core.Automation
{
  using System;
  using System.Collections;
  using System.Runtime.InteropServices;
  using Autodesk.iLogic.Common.Configuration;
  using Autodesk.iLogic.Core.RuleProcessing;
  using Autodesk.iLogic.Exec.Security;
  using Autodesk.iLogic.Interfaces;
  using Inventor;

  [ComVisible(true)]
  [Serializable]
  public sealed class iLogicSecurityOptionsImplementation : iLogicSecurityOptions
  {
    /// <summary>
    /// The field is excluded from serialization, so only an instance built by the constructor holds
    /// it.
    /// </summary>
    [NonSerialized]
    private readonly iLogicCentral m_iLogicCentral;

    internal iLogicSecurityOptionsImplementation(iLogicCentral iLogicCentral)
    {
      m_iLogicCentral = iLogicCentral ?? throw new ArgumentNullException(nameof(iLogicCentral));
    }

    public iLogicSecurityMode SecurityMode => SecurityModeSite.Mode;
    public bool SecurityModeControlledByPolicy => SecurityModeSite.ControlledByPolicy;
    /// <summary>
    /// Each count and each enumeration queries the policy again, so a count and a later enumeration
    /// are separate reads.
    /// </summary>
    public int TrustedAssemblyFolderCount => TrustedAssemblyPolicyApi.GetTrustedAssemblyFolders().Count;
    public IEnumerable TrustedAssemblyFolders => new Core.RuleProcessing.AutomationStringCollection(TrustedAssemblyPolicyApi.GetTrustedAssemblyFolders());
    public int TrustedPublisherCount => TrustedAssemblyPolicyApi.GetTrustedPublishers().Count;
    public IEnumerable TrustedPublishers => new Core.RuleProcessing.AutomationStringCollection(TrustedAssemblyPolicyApi.GetTrustedPublishers());

    public DllReferenceClassification ClassifyAddReference(Document document, string addReference)
    {
      // The mode is checked before the argument, so an empty string outside high security mode
      // raises InvalidOperationException, not ArgumentException.
      if (SecurityModeSite.Mode != ResolvedSecurityMode.HighSecurity)
        throw new InvalidOperationException("ClassifyAddReference is supported only in high security mode.");

      if (string.IsNullOrWhiteSpace(addReference))
        throw new ArgumentException("The AddReference string is empty.", nameof(addReference));

      var resolvedPath = AddReferencePathResolver.Resolve(m_iLogicCentral, document, addReference);
      var trust = TrustedAssemblyPolicyApi.ClassifyResolvedPath(resolvedPath);
      return new DllReferenceClassificationResult(trust, resolvedPath);
    }
  }

  /// <summary>
  /// A serializable COM-visible pair of trust level and resolved path, set once by the constructor.
  /// </summary>
  [Serializable]
  [ComVisible(true)]
  public sealed class DllReferenceClassificationResult : DllReferenceClassification
  {
    private readonly DllReferenceTrust m_trust;
    private readonly string m_resolvedPath;

    internal DllReferenceClassificationResult(DllReferenceTrust trust, string resolvedPath)
    {
      m_trust = trust;
      // A null path is stored as empty, so ResolvedPath never returns null.
      m_resolvedPath = resolvedPath ?? string.Empty;
    }

    public DllReferenceTrust Trust => m_trust;
    public string ResolvedPath => m_resolvedPath;
  }
}
