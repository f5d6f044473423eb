namespace WCFExtrasPlus.Soap
{
    using System;

    /// <summary>
    /// A SOAP header an operation sends or receives: its element name, its type and its direction.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal sealed class SoapHeaderAttribute : Attribute
    {
        public SoapHeaderAttribute(string name, Type type)
        {
            Name = name;
            Type = type;
            Direction = SoapHeaderDirection.In;
        }

        public string Name { get; private set; }

        public Type Type { get; private set; }

        public SoapHeaderDirection Direction { get; set; }
    }
}
