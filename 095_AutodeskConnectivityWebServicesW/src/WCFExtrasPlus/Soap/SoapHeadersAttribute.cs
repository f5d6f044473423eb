namespace WCFExtrasPlus.Soap
{
    using System;

    /// <summary>
    /// Marks a service contract whose operations carry SOAP headers named by SoapHeaderAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    internal sealed class SoapHeadersAttribute : Attribute
    {
    }
}
