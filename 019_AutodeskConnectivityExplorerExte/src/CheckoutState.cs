/*
 * Checkout status values for XML or binary serialization; an uninitialized value reads as Unknown.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    [Serializable]
    [XmlType]
    public enum CheckoutState
    {
        Unknown,
        NotCheckedOut,
        CheckedOutByCurrentUser,
        CheckedOutByOtherUser
    }
}
