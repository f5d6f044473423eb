/*
 * Bundles six independent state values for one local file into a single object. The constructor is
 * the only shown code that assigns them. The private setters stop outside code from changing them
 * afterwards, so each instance keeps the values it was built with.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    [Serializable]
    [XmlType]
    public class LocalFileStatus
    {
        public ErrorState ErrorState { get; private set; }

        public CheckoutState CheckoutState { get; private set; }

        public VersionState VersionState { get; private set; }

        public RevisionState RevisionState { get; private set; }

        public ConsumableState ConsumableState { get; private set; }

        public LockState LockState { get; private set; }

        /// <summary>
        /// Hidden from IDE completion by EditorBrowsable, but still public and callable; it stores
        /// each argument unchanged, without validation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LocalFileStatus(ErrorState errorState, CheckoutState checkoutState, VersionState versionState, RevisionState revisionState,
            ConsumableState consumableState, LockState lockState)
        {
            ErrorState = errorState;
            CheckoutState = checkoutState;
            VersionState = versionState;
            RevisionState = revisionState;
            ConsumableState = consumableState;
            LockState = lockState;
        }
    }
}
