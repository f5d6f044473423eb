using System.Collections;
using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The rule security mode: Off runs every rule unchecked; Normal checks rule code before it
    /// runs; HighSecurity also lets rules reference only assemblies from trusted folders or
    /// publishers.
    /// </summary>
    public enum iLogicSecurityMode
    {
        Off,
        Normal,
        HighSecurity,
    }

    /// <summary>
    /// Where a rule's AddReference resolves to in the trust policy.
    /// </summary>
    public enum DllReferenceTrust
    {
        Untrusted,
        TrustedFolder,
        TrustedPublisher,
    }

    /// <summary>
    /// The trust of one AddReference and the path it resolved to.
    /// </summary>
    [ComVisible(true)]
    public interface DllReferenceClassification
    {
        DllReferenceTrust Trust { get; }

        string ResolvedPath { get; }
    }

    /// <summary>
    /// The rule security policy, as the automation API shows it.
    /// </summary>
    [ComVisible(true)]
    public interface iLogicSecurityOptions
    {
        iLogicSecurityMode SecurityMode { get; }

        bool SecurityModeControlledByPolicy { get; }

        int TrustedAssemblyFolderCount { get; }

        IEnumerable TrustedAssemblyFolders { get; }

        int TrustedPublisherCount { get; }

        IEnumerable TrustedPublishers { get; }

        DllReferenceClassification ClassifyAddReference(Inventor.Document document, string addReference);
    }
}
